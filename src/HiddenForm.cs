using System.Drawing;
using System.Windows.Forms;

namespace plotlyns
{
	/// <summary>
	/// A form that is shown but never seen, holding the browser that draws the plot.
	/// </summary>
	public class HiddenForm : Form
	{
		public readonly WebBrowser Browser = new WebBrowser { Dock = DockStyle.Fill };

		public HiddenForm()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Location = new Point(-32000, -32000);
			Controls.Add(Browser);
		}
	}
}
