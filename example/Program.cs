/*
 * Plays the host for one region: the plug-in's menu button inserts a Plotly region, the
 * command-line matrix is bound to M and evaluated, and the traces and saved XML are printed. The
 * region is then shown in a window that forwards painting, mouse and key events to it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using plotlyns;
using SMath.Controls;
using SMath.Manager;
using SMath.Math;

/// <summary>
/// Does the host's part for a region whose input M is the matrix on the command line, a row an argument.
/// </summary>
static class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		PlotlyRegion plugin = new PlotlyRegion();
		plugin.Initialize();
		// With only GUI string 151 set, the tests find the menu group captioned "Insert".
		SessionProfile profile = new SessionProfile { CurrentLanguage = { StringsGUI = { [151] = "Insert" } } };
		MenuButton group = plugin.GetMenuItems(profile)[0];
		Console.WriteLine(group.Text + " > " + group.Children[0].Text);
		MenuButtonArgs menuArgs = new MenuButtonArgs { SessionProfile = profile };
		// The action leaves the new region in menuArgs.CurrentRegion.
		group.Children[0].Action(menuArgs);
		Plotly region = (Plotly)menuArgs.CurrentRegion;

		// Each argument is one row, split on spaces and commas with empty pieces dropped, so "1 2"
		// "3,4" gives rows {1,2} and {3,4}.
		string[][] rows = args.Select(a => a.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
		// The first row sets the column count, and no arguments give a 0 by 0 matrix. A later row
		// shorter than the first leaves zeros at its end.
		double[,] matrix = new double[rows.Length, rows.Length == 0 ? 0 : rows[0].Length];
		for (int r = 0; r < rows.Length; r++)
			for (int c = 0; c < rows[r].Length; c++)
				matrix[r, c] = double.Parse(rows[r][c], CultureInfo.InvariantCulture);
		region.Terms = new[] { new Term("M") };
		// Store.Evaluate joins the term texts into "M" and finds the matrix under that key.
		region.OnEvaluation(new Store { ["M"] = matrix });
		Console.WriteLine(region.canv.Traces);

		using (XmlWriter writer = XmlWriter.Create(Console.Out, new XmlWriterSettings { OmitXmlDeclaration = true }))
		{
			// ToXml writes into an element the caller has already opened; disposing the writer
			// closes it.
			writer.WriteStartElement(plugin.TagName);
			region.ToXml(new StorageWriter { Writer = writer }, new FileParsingContext());
		}
		Console.WriteLine();

		Form window = new Form { Text = "Plotly", ClientSize = region.canv.Size };
		window.Paint += (s, e) => region.OnPaint(new PaintEventOptions { Graphics = e.Graphics });
		window.MouseUp += (s, e) =>
		{
			// A right click runs the first context-menu command on this region, and any other
			// button goes to OnMouseUp.
			if (e.Button != MouseButtons.Right)
				region.OnMouseUp(new MouseEventOptions());
			else
				plugin.GetContextMenuItems(new MenuContext { SessionProfile = profile })[0].Action(new MenuButtonArgs { CurrentRegion = region });
		};
		window.KeyDown += (s, e) => region.OnKeyDown(new KeyEventOptions());
		window.KeyUp += (s, e) => region.OnKeyUp(new KeyEventOptions());
		// Forwarding Invalidated makes the window repaint and so call OnPaint again.
		region.Invalidated += (s, e) => window.Invalidate();
		Application.Run(window);
	}
}
