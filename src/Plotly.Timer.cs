/*
 * Gives each Plotly a timer that, once enabled, switches itself off at its first tick, one
 * double-click time later.
 */
using System.Windows.Forms;

namespace plotlyns
{
	public partial class Plotly
	{
		/// <summary>Disables itself after the system's double-click time.</summary>
		readonly Timer dblclick = DoubleClickTimer();

		static Timer DoubleClickTimer()
		{
			var timer = new Timer { Interval = SystemInformation.DoubleClickTime };
			timer.Tick += delegate { timer.Enabled = false; };
			return timer;
		}
	}
}
