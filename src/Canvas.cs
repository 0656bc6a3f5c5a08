/*
 * Displays a Plotly chart drawn by a web page in a hidden form's browser. Setting Form hooks Plot
 * to the browser's page-load event and then navigates to the plug-in's page. Plot passes the
 * Traces and Layout JSON strings to the page's plot script, and OnPaint copies the browser's
 * picture into the region. Properties marked XmlSerializable are gathered once into Settings,
 * which drives cloning, saving and loading. Traces lacks that mark, so it is copied by the copy
 * constructor but never written to XML.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SMath.Controls;
using SMath.Manager;

namespace plotlyns
{
	/// <summary>
	/// Shows the plot that index.html draws in the browser of a hidden form.
	/// </summary>
	[TypeConverter(typeof(TypeConverterOf<Canvas>))]
	public class Canvas : RegionBase
	{
		/// <summary>
		/// Stays null until Form is set, and Plot and OnPaint both dereference it.
		/// </summary>
		HiddenForm form;

		/// <summary>The Plotly traces as JSON.</summary>
		public string Traces { get; set; } = "[]";

		[Browsable(true), XmlSerializable]
		public string Layout { get; set; } = "{}";

		public Canvas(SessionProfile sessionProfile) : base(sessionProfile)
		{
			// Plot gives the form this client size, and OnPaint captures exactly this area.
			Size = new Size(400, 300);
		}

		public Canvas(Canvas canvas) : base(canvas)
		{
			Traces = canvas.Traces;
			// Form is not copied, so a clone has no browser until a form is assigned.
			foreach (PropertyInfo setting in Settings)
				setting.SetValue(this, setting.GetValue(canvas));
		}

		/// <summary>
		/// Collects the public properties marked XmlSerializable; here that is only Layout.
		/// </summary>
		static readonly PropertyInfo[] Settings = typeof(Canvas).GetProperties().Where(p => p.IsDefined(typeof(XmlSerializable))).ToArray();

		public HiddenForm Form
		{
			get { return form; }
			set
			{
				form = value;
				// Each assignment adds a handler, so the plot is redrawn every time a page
				// finishes loading.
				form.Browser.DocumentCompleted += delegate { Plot(); };
				PlotlyRegion plugin = new PlotlyRegion();
				// Navigation is asynchronous; the plot appears only after DocumentCompleted runs
				// Plot.
				form.Browser.Navigate(Path.Combine(plugin.CurrentDir, plugin.Page));
			}
		}

		/// <summary>
		/// Hands the traces and layout to the page's plot(data, layout) once the page is loaded.
		/// </summary>
		public void Plot()
		{
			form.ClientSize = Size;
			// A call made before loading finishes is skipped, and the load handler plots later.
			if (form.Browser.ReadyState == WebBrowserReadyState.Complete)
				form.Browser.Document.InvokeScript("plot", new object[] { Traces, Layout });
		}

		public override RegionBase Clone()
		{
			return new Canvas(this);
		}

		public override void ToXml(StorageWriter storage, FileParsingContext parsingContext)
		{
			foreach (PropertyInfo setting in Settings)
				storage.Writer.WriteAttributeString(setting.Name, (string)setting.GetValue(this));
		}

		public override void FromXml(StorageReader storage, FileParsingContext parsingContext)
		{
			foreach (PropertyInfo setting in Settings)
				setting.SetValue(this, storage.Reader.GetAttribute(setting.Name) ?? setting.GetValue(this));
		}

		public override void OnPaint(PaintEventOptions e)
		{
			using (Bitmap snapshot = new Bitmap(Size.Width, Size.Height))
			{
				form.Browser.DrawToBitmap(snapshot, new Rectangle(Point.Empty, Size));
				e.Graphics.DrawImage(snapshot, 0, 0);
			}
			// The minus one keeps the right and bottom edges inside the bitmap.
			if (Border)
				e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Size.Width - 1, Size.Height - 1);
		}
	}
}
