/*
 * Grid control that paints rows in alternating beige and white stripes, stops users from resizing
 * rows or columns, and marks the row of the clicked or current cell in dark salmon. Every click,
 * key release, row insert and row removal first repaints the stripes through DefaultGridSetings,
 * which clears the previous highlight before any new one is set. The constructor attaches the
 * handlers and creates the style objects, then InitializeComponent applies the grid settings and
 * the first striping.
 */
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace UserControls
{
	public partial class sfgGridEss: GridControl
	{
		#region All User Functions and Events
		public sfgGridEss()
		{
			this.CellClick += new GridCellClickEventHandler(sfgGridEss_CellClick);
			this.KeyUp += new KeyEventHandler(sfgGridEss_KeyUp);
			GridBaseStyle1 = new GridBaseStyle();
			GridBaseStyle2 = new GridBaseStyle();
			GridBaseStyle3 = new GridBaseStyle();
			GridBaseStyle4 = new GridBaseStyle();
			GridRangeStyle1 = new GridRangeStyle();
			GridRangeStyle2 = new GridRangeStyle();
			GridRangeStyle3 = new GridRangeStyle();
			GridRangeStyle4 = new GridRangeStyle();
			GridRangeStyle5 = new GridRangeStyle();
			GridRangeStyle6 = new GridRangeStyle();
			GridRangeStyle7 = new GridRangeStyle();
			GridRangeStyle8 = new GridRangeStyle();
			GridRangeStyle9 = new GridRangeStyle();
			GridRangeStyle10 = new GridRangeStyle();
			GridRangeStyle11 = new GridRangeStyle();
			GridRangeStyle12 = new GridRangeStyle();
			GridRangeStyle13 = new GridRangeStyle();
			GridRangeStyle14 = new GridRangeStyle();
			GridRangeStyle15 = new GridRangeStyle();
			GridRangeStyle16 = new GridRangeStyle();
			GridRangeStyle17 = new GridRangeStyle();
			GridRangeStyle18 = new GridRangeStyle();
			GridRangeStyle19 = new GridRangeStyle();
			GridRangeStyle20 = new GridRangeStyle();
			GridRangeStyle21 = new GridRangeStyle();
			GridRangeStyle22 = new GridRangeStyle();
			GridRangeStyle23 = new GridRangeStyle();
			GridRangeStyle24 = new GridRangeStyle();
			GridRangeStyle25 = new GridRangeStyle();
			GridRangeStyle26 = new GridRangeStyle();
			GridRangeStyle27 = new GridRangeStyle();
			GridRangeStyle28 = new GridRangeStyle();
			// Runs last, after the style objects above exist, and applies the grid settings and
			// the initial row stripes.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on an explicit dispose, but the base call runs in
			// both cases.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.InitGridSetings();
			this.DefaultGridSetings();
		}

		#region Cancel grids column width and row height changes
		protected override void OnResizingRows(GridResizingRowsEventArgs e)
		{
			// Cancelling here rejects every user drag of a row or column border, so sizes stay as
			// set in code.
			e.Cancel = true;
		}
		protected override void OnResizingColumns(GridResizingColumnsEventArgs e)
		{
			e.Cancel = true;
		}
		#endregion

		#region Regenerate grid look after rows deleted/added
		protected override void OnRowsInserted(GridRangeInsertedEventArgs e)
		{
			// Base handling runs first, so RowCount already reflects the change when the stripes
			// are reapplied.
			base.OnRowsInserted(e);
			this.DefaultGridSetings();
		}
		protected override void OnRowsRemoved(GridRangeRemovedEventArgs e)
		{
			base.OnRowsRemoved(e);
			this.DefaultGridSetings();
		}
		#endregion

		#region Data row manipulation
		private void sfgGridEss_CellClick(object sender, GridCellClickEventArgs e)
		{
			// Restriping first overwrites the earlier DarkSalmon highlight.
			this.DefaultGridSetings();

			// Row 0 or column 0 is a header, so selection is turned off and no row is highlighted.
			if (e.RowIndex == 0 | e.ColIndex == 0)
			{
				ListBoxSelectionMode = SelectionMode.None;
			}
			else
			{
				ListBoxSelectionMode = SelectionMode.One;
				RowStyles[e.RowIndex].BackColor = Color.DarkSalmon;
			}
		}

		private void sfgGridEss_KeyUp(object sender, KeyEventArgs e)
		{
			this.DefaultGridSetings();

			// Same rule as the click handler, but it uses the current cell, so arrow-key moves
			// keep the highlight on the cursor's row.
			if (this.CurrentCell.RowIndex == 0 | this.CurrentCell.ColIndex == 0)
			{
				ListBoxSelectionMode = SelectionMode.None;
			}
			else
			{
				ListBoxSelectionMode = SelectionMode.One;
				RowStyles[this.CurrentCell.RowIndex].BackColor = Color.DarkSalmon;
			}
		}
		#endregion
		#endregion

		#region My Own Functions
		/// <summary>
		/// Stripes rows 0 through RowCount inclusive by parity. With RowCount 3, rows 0 and 2
		/// become Beige and rows 1 and 3 become White. Because every row is rewritten, this also
		/// removes any highlight.
		/// </summary>
		private void DefaultGridSetings()
		{
			// Loop from first till last data row
			for (int i = 0; i <= RowCount; i += 2)
			{
				// set color of even row
				RowStyles[i].BackColor = Color.Beige;
			}
			for (int i = 1; i <= RowCount; i += 2)
			{
				// set color of odd row
				RowStyles[i].BackColor = Color.White;
			}
		}
		#endregion
	}
}
