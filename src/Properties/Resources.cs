using System.Drawing;

namespace plotlyns.Properties
{
	internal static class Resources
	{
		/// <summary>The toolbar icon: a blank placeholder.</summary>
		internal static Bitmap icon
		{
			get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("plotlyns.icon.png")); }
		}
	}
}
