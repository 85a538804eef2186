/*
 * Editing is shut off by overriding Edit and Abort to do nothing and Commit to return true. The
 * height is pinned at 16 pixels, with a preferred size of 75 by 16. All three Paint overloads
 * ignore the grid's alignment flag and draw the text at the top-left corner of the cell in an 8.25
 * point sans-serif font.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{		
	// ColumnStyle
	//
	//	Read-only grid column of fixed height.
	//	Paint fills empty cells with a highlight color (coral, or cadet blue
	//	for database nulls) and other cells with white, and draws the text in black.
	public class ColumnStyle : DataGridTextBoxColumn 
	{
		private int column = 0;

		
		public ColumnStyle(PropertyDescriptor pcol) : base()
		{

		}

		public ColumnStyle(PropertyDescriptor pcol, int column) : base()
		{
			this.column = column;
		}

		protected override void Abort(int RowNum)
		{
		}

		protected override bool Commit(CurrencyManager DataSource, int RowNum)
		{
			// Returning true reports every commit as successful without writing anything back to
			// the source.
			return true;
		}

		protected override void Edit(CurrencyManager Source, int Rownum, Rectangle Bounds, bool ReadOnly, string InstantText, bool CellIsVisible)
		{

		}

		protected override int GetMinimumHeight()
		{
			return 16;
		}

		protected override int GetPreferredHeight(Graphics g, object Value)
		{
			return 16;
		}

		protected override Size GetPreferredSize(Graphics g, object Value)
		{
			Size size = new Size(75,16);
			return size;
		}

		// Overridden Paint which does not take a background or foreground color
		protected override void Paint(Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum)
		{
			// The white brush set here is replaced below in every case.
			Brush		cellbrush = Brushes.White; //Color.White

			object val = this.GetColumnValueAtRow(Source, RowNum);
			// The direct cast accepts only string or null; DBNull is read as null, and any other
			// value throws InvalidCastException.
			string str  = (val == DBNull.Value) ? null : (string) val;

			if(str ==  null)
				cellbrush = Brushes.Coral;
			else
				cellbrush = Brushes.White;
			 
			// fill in the rectangle
			g.FillRectangle(cellbrush, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);

			using (Font stringFont = new Font(FontFamily.GenericSansSerif, 8.25f))
				g.DrawString(str == null ? "" : str, stringFont, Brushes.Black, Bounds.X, Bounds.Y);
		}

		// Overridden Paint which takes a single alignmenet boolean, ignored
		protected override void Paint(Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum, bool AlignToRight)
		{
			Brush		cellbrush = Brushes.White; //Color.White

			object val = this.GetColumnValueAtRow(Source, RowNum);
			// Same steps as the four-argument overload; AlignToRight is not used.
			string str  = (val == DBNull.Value) ? null : (string) val;

			if(str ==  null)
				cellbrush = Brushes.Coral;
			else
				cellbrush = Brushes.White;
			 
			// fill in the rectangle
			g.FillRectangle(cellbrush, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);

			using (Font stringFont = new Font(FontFamily.GenericSansSerif, 8.25f))
				g.DrawString(str == null ? "" : str, stringFont, Brushes.Black, Bounds.X, Bounds.Y);
		}

		// Overridden Paint which handles background and foreground colors
		protected override void Paint(Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
		{
			bool IsNull;
			String my_obj_as_string="";
			
			// DBNull is matched by reference against DBNull.Value, and such a cell draws an empty
			// string. Any other value must be a string for the cast below.
			if(this.GetColumnValueAtRow(Source, RowNum) == DBNull.Value)
				IsNull = true;
			else
			{
				IsNull=false;
				my_obj_as_string = (string) this.GetColumnValueAtRow(Source, RowNum);
			}

			// The BackBrush passed in by the grid is overwritten here and ForeBrush is never used,
			// so the grid's own colors have no effect on this column.
			if(IsNull)
				BackBrush = Brushes.CadetBlue;
			else
				BackBrush = Brushes.White;

			 // Clear the cell.
			 g.FillRectangle(BackBrush, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
 
			 // Draw the string in the current cell bounds.
			 using (Font stringFont = new Font(FontFamily.GenericSansSerif, 8.25f))
			 g.DrawString(my_obj_as_string.ToString(), stringFont, Brushes.Black, Bounds.X, Bounds.Y);
		}
	}
}
