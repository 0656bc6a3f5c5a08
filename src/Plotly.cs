/*
 * Hosts a plot inside a worksheet region. On evaluation it reads the region's expression as a
 * numeric matrix and pairs the first column with each later column, as one JSON trace per pair. It
 * hands that trace array to the canvas, asks the canvas to plot, then repaints. Saving and loading
 * go through the canvas before the base region. The format dialog edits the canvas in a property
 * grid and replots once it closes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using SMath.Controls;
using SMath.Manager;
using SMath.Math;

namespace plotlyns
{
	public partial class Plotly : RegionHolder<Canvas>
	{
		public Plotly(SessionProfile sessionProfile) : base(sessionProfile)
		{
			Initialize();
		}

		public Plotly(Plotly region) : base(region)
		{
			Initialize();

			// Copied after Initialize, since Initialize resets DescriptionLocation to Bottom.
			DescriptionLocation = region.DescriptionLocation;
		}

		void Initialize()
		{
			BackColor = Color.Transparent;
			Border = false;

			DescriptionLocation = ElementPosition.Bottom;

			math.BackColor = Color.Transparent;
			canv.Form = new HiddenForm();
			canv.Form.Show();
		}

		/// <summary>
		/// Plots each further column of the input matrix against its first.
		/// </summary>
		void ParseInput(Entry entry, Store store)
		{
			double[,] matrix = store.Evaluate(entry) as double[,];
			// A null result means the evaluated value was not a double matrix. With fewer than two
			// columns there would be no y series.
			if (matrix == null || matrix.GetLength(1) < 2)
				throw new ArgumentException("The input must be a matrix of two or more columns.");

			string x = Column(matrix, 0);
			// A 2x3 matrix [[0,1,2],[1,4,5]] gives [{"x":[0,1],"y":[1,4]},{"x":[0,1],"y":[2,5]}].
			// The x text is built once and reused for every trace.
			canv.Traces = "[" + string.Join(",", Enumerable.Range(1, matrix.GetLength(1) - 1)
				.Select(c => "{\"x\":" + x + ",\"y\":" + Column(matrix, c) + "}")) + "]";
			canv.Plot();
		}

		static string Column(double[,] matrix, int column)
		{
			// The "R" format with the invariant culture writes round-trippable numbers with a dot
			// as the decimal separator, whatever the user's locale.
			return "[" + string.Join(",", Enumerable.Range(0, matrix.GetLength(0))
				.Select(r => matrix[r, column].ToString("R", CultureInfo.InvariantCulture))) + "]";
		}



		#region Методы

		public override RegionBase Clone()
		{
			return new Plotly(this);
		}

		public void Refresh() { }

		public void Update()
		{
			Invalidate();
		}
		public void Evaluate(Store store)
		{
			ParseInput(Entry.Create(this.Terms), store);
		}

		public void ShowFormatDialog()
		{
			using (Form dialog = new Form { Text = "Format" })
			{
				dialog.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = canv });
				dialog.ShowDialog();
			}
			// Replots only after the modal dialog closes, so edits made in the grid take effect
			// together.
			canv.Plot();
			Update();
		}




		#endregion


		#region Переопределяемые методы

		public override void FromXml(StorageReader storage, FileParsingContext parsingContext)
		{
			// The canvas reads its part before the base region, mirroring the write order in
			// ToXml.
			canv.FromXml(storage, parsingContext);
			base.FromXml(storage, parsingContext);
		}

		public override void ToXml(StorageWriter storage, FileParsingContext parsingContext)
		{
			canv.ToXml(storage, parsingContext);
			base.ToXml(storage, parsingContext);
		}

		public override void OnEvaluation(Store store)
		{
			base.OnEvaluation(store);
			Evaluate(store);
			Update();
		}

		public override void OnKeyDown(KeyEventOptions e)
		{
			base.OnKeyDown(e);
			canv.OnKeyDown(e);
		}

		public override void OnKeyUp(KeyEventOptions e)
		{
			canv.OnKeyUp(e);
			base.OnKeyUp(e);
		}

		public override void OnMouseDown(MouseEventOptions e)
		{
			base.OnMouseDown(e);
		}

		public override void OnMouseUp(MouseEventOptions e)
		{
			base.OnMouseUp(e);
			
			// Every mouse-up enables dblclick, so a mouse-up that finds it still enabled is
			// handled as a double click.
			if (dblclick.Enabled)
			{
				OnDoubleClick(e);
			}
			dblclick.Enabled = true;
		}
		
		public void OnDoubleClick(MouseEventOptions e)
		{			
			Update();
		}


		public override void OnPaint(PaintEventOptions e)
		{
			// The base drawing is turned off and the backgrounds are made transparent before the
			// base paint. The canvas shows its border only while the region has focus.
			DrawBase = false;
			
			math.BackColor = Color.Transparent;
			canv.Border = Focused;
			canv.BackColor = Color.Transparent;
			base.OnPaint(e);
		}
		#endregion


	}
	
}
