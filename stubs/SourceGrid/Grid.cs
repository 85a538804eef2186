/*
 * Stand-in for the SourceGrid grid control (replaces the SourceGrid library, which no package
 * registry serves). Written from the program's calls in formDiveTableLookup.cs only: a Grid control
 * of Rows x Cols cells, each a Cell holding a value, its colours and four border objects. Redim
 * resizes and keeps the cells that still fit; the [row, col] indexer throws outside the grid. The
 * first FixedRows rows and FixedCols columns stay in view while the rest scrolls under scroll bars.
 * AutoSizeAll fits each column and row to its text, not below AutoSizeMinWidth/AutoSizeMinHeight.
 * Cells left empty show the control's BackColor. The remaining designer properties are stored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid
{
	public enum GridSelectionMode { Cell, Row, Column }

	/// <summary>
	/// One side of a cell's frame. A side is drawn only when it has a colour and a width above 0.
	/// </summary>
	public class Border
	{
		public Color Color { get; set; } = Color.Empty;
		public int Width { get; set; } = 1;
	}

	/// <summary>
	/// A cell shows its value's text in ForeColor on BackColor, framed by its four borders.
	/// </summary>
	public class Cell
	{
		internal readonly string Text;

		public Cell(object value)
		{
			Text = value == null ? "" : value.ToString();
		}

		public Color BackColor { get; set; } = Color.White;
		public Color ForeColor { get; set; } = Color.Black;
		public Border TopBorder { get; } = new Border();
		public Border BottomBorder { get; } = new Border();
		public Border LeftBorder { get; } = new Border();
		public Border RightBorder { get; } = new Border();
	}

	public class Grid : Control
	{
		private const int DefaultWidth = 50, DefaultHeight = 20;
		private Cell[,] cells = new Cell[0, 0];
		private int[] colWidths = new int[0];
		private int[] rowHeights = new int[0];
		private int fixedRows, fixedCols;
		private readonly HScrollBar hScroll = new HScrollBar();
		private readonly VScrollBar vScroll = new VScrollBar();

		public Grid()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			hScroll.Visible = false;
			vScroll.Visible = false;
			hScroll.ValueChanged += delegate { Invalidate(); };
			vScroll.ValueChanged += delegate { Invalidate(); };
			Controls.Add(hScroll);
			Controls.Add(vScroll);
		}

		public bool AllowAutoSize { get; set; }
		public bool AllowChangeCellHeight { get; set; }
		public bool AllowChangeCellWidth { get; set; }
		public int AutoSizeMinHeight { get; set; }
		public int AutoSizeMinWidth { get; set; }
		public string CellsContainerToolTipText { get; set; }
		public Size CustomScrollArea { get; set; }
		public Point CustomScrollPosition { get; set; }
		public Point GridScrollPosition { get; set; }
		public GridSelectionMode SelectionMode { get; set; }
		public bool ToolTipActive { get; set; }

		public Cursor CellsContainerCursor
		{
			get { return Cursor; }
			set { Cursor = value; }
		}

		public int Rows
		{
			get { return cells.GetLength(0); }
			set { Redim(value, Cols); }
		}

		public int Cols
		{
			get { return cells.GetLength(1); }
			set { Redim(Rows, value); }
		}

		/// <summary>
		/// Rows and columns kept in view while the rest scrolls. A value above the grid's size
		/// freezes all there is.
		/// </summary>
		public int FixedRows
		{
			get { return fixedRows; }
			set { fixedRows = value; UpdateScrollBars(); Invalidate(); }
		}

		public int FixedCols
		{
			get { return fixedCols; }
			set { fixedCols = value; UpdateScrollBars(); Invalidate(); }
		}

		/// <summary>
		/// Replaces the cell at [row, col]; an index outside the grid throws IndexOutOfRangeException.
		/// </summary>
		public Cell this[int row, int col]
		{
			set { cells[row, col] = value; Invalidate(); }
		}

		/// <summary>
		/// Resizes the grid, keeping every cell whose position still fits and its column width and
		/// row height. New columns and rows start at the default size.
		/// </summary>
		public void Redim(int rows, int cols)
		{
			Cell[,] resized = new Cell[rows, cols];
			for (int r = 0; r < Math.Min(rows, Rows); r++)
				for (int c = 0; c < Math.Min(cols, Cols); c++)
					resized[r, c] = cells[r, c];
			cells = resized;
			colWidths = ResizeSizes(colWidths, cols, DefaultWidth);
			rowHeights = ResizeSizes(rowHeights, rows, DefaultHeight);
			UpdateScrollBars();
			Invalidate();
		}

		private static int[] ResizeSizes(int[] sizes, int count, int fill)
		{
			int[] resized = new int[count];
			for (int i = 0; i < count; i++)
				resized[i] = i < sizes.Length ? sizes[i] : fill;
			return resized;
		}

		/// <summary>
		/// Sizes each column to its widest text and each row to its tallest, not below the minimums.
		/// </summary>
		public void AutoSizeAll()
		{
			for (int c = 0; c < Cols; c++)
				colWidths[c] = AutoSizeMinWidth;
			for (int r = 0; r < Rows; r++)
			{
				rowHeights[r] = AutoSizeMinHeight;
				for (int c = 0; c < Cols; c++)
				{
					if (cells[r, c] == null)
						continue;
					Size text = TextRenderer.MeasureText(cells[r, c].Text, Font);
					colWidths[c] = Math.Max(colWidths[c], text.Width + 6);
					rowHeights[r] = Math.Max(rowHeights[r], text.Height + 4);
				}
			}
			UpdateScrollBars();
			Invalidate();
		}

		private static int Sum(int[] sizes, int count)
		{
			int total = 0;
			for (int i = 0; i < count; i++)
				total += sizes[i];
			return total;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateScrollBars();
		}

		/// <summary>
		/// Shows a scroll bar for each direction in which the cells do not fit, its range covering
		/// the scrolling part only.
		/// </summary>
		private void UpdateScrollBars()
		{
			int width = Sum(colWidths, Cols), height = Sum(rowHeights, Rows);
			bool needH = false, needV = false;
			for (int pass = 0; pass < 2; pass++)
			{
				needH = width > ClientSize.Width - (needV ? vScroll.Width : 0);
				needV = height > ClientSize.Height - (needH ? hScroll.Height : 0);
			}
			int viewW = ClientSize.Width - (needV ? vScroll.Width : 0);
			int viewH = ClientSize.Height - (needH ? hScroll.Height : 0);
			hScroll.Bounds = new Rectangle(0, viewH, Math.Max(0, viewW), hScroll.Height);
			vScroll.Bounds = new Rectangle(viewW, 0, vScroll.Width, Math.Max(0, viewH));
			int fixedW = Sum(colWidths, Math.Min(fixedCols, Cols)), fixedH = Sum(rowHeights, Math.Min(fixedRows, Rows));
			SetRange(hScroll, needH, width - fixedW, viewW - fixedW);
			SetRange(vScroll, needV, height - fixedH, viewH - fixedH);
		}

		private static void SetRange(ScrollBar bar, bool needed, int content, int page)
		{
			bar.Visible = needed;
			if (!needed)
			{
				bar.Value = 0;
				return;
			}
			page = Math.Max(1, page);
			bar.Maximum = Math.Max(0, content - 1);
			bar.LargeChange = page;
			bar.SmallChange = DefaultHeight;
			bar.Value = Math.Max(0, Math.Min(bar.Value, content - page));
		}

		/// <summary>
		/// Draws the scrolling cells first, then the frozen header row band, column band and corner
		/// over them, each clipped to its own part of the control.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int fr = Math.Min(fixedRows, Rows), fc = Math.Min(fixedCols, Cols);
			int[] xs = Positions(colWidths, fc, hScroll.Value);
			int[] ys = Positions(rowHeights, fr, vScroll.Value);
			int fixedW = Sum(colWidths, fc), fixedH = Sum(rowHeights, fr);
			int viewW = ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0);
			int viewH = ClientSize.Height - (hScroll.Visible ? hScroll.Height : 0);
			PaintPart(e.Graphics, xs, ys, fr, Rows, fc, Cols, new Rectangle(fixedW, fixedH, viewW - fixedW, viewH - fixedH));
			PaintPart(e.Graphics, xs, ys, 0, fr, fc, Cols, new Rectangle(fixedW, 0, viewW - fixedW, fixedH));
			PaintPart(e.Graphics, xs, ys, fr, Rows, 0, fc, new Rectangle(0, fixedH, fixedW, viewH - fixedH));
			PaintPart(e.Graphics, xs, ys, 0, fr, 0, fc, new Rectangle(0, 0, fixedW, fixedH));
		}

		/// <summary>
		/// Left (or top) edge of every column (or row), plus the end edge; the scrolling ones are
		/// shifted back by the scroll offset.
		/// </summary>
		private static int[] Positions(int[] sizes, int fixedCount, int offset)
		{
			int[] pos = new int[sizes.Length + 1];
			for (int i = 0; i < sizes.Length; i++)
				pos[i + 1] = pos[i] + sizes[i];
			for (int i = fixedCount; i <= sizes.Length; i++)
				pos[i] -= offset;
			return pos;
		}

		private void PaintPart(Graphics g, int[] xs, int[] ys, int r0, int r1, int c0, int c1, Rectangle clip)
		{
			if (clip.Width <= 0 || clip.Height <= 0)
				return;
			g.SetClip(clip);
			for (int r = r0; r < r1; r++)
				for (int c = c0; c < c1; c++)
				{
					Rectangle rc = new Rectangle(xs[c], ys[r], colWidths[c], rowHeights[r]);
					if (cells[r, c] != null && rc.IntersectsWith(clip))
						PaintCell(g, cells[r, c], rc);
				}
			g.ResetClip();
		}

		private void PaintCell(Graphics g, Cell cell, Rectangle rc)
		{
			using (SolidBrush brush = new SolidBrush(cell.BackColor))
				g.FillRectangle(brush, rc);
			TextRenderer.DrawText(g, cell.Text, Font, rc, cell.ForeColor,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
			PaintBorder(g, cell.TopBorder, rc.Left, rc.Top, rc.Right - 1, rc.Top);
			PaintBorder(g, cell.BottomBorder, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
			PaintBorder(g, cell.LeftBorder, rc.Left, rc.Top, rc.Left, rc.Bottom - 1);
			PaintBorder(g, cell.RightBorder, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
		}

		private static void PaintBorder(Graphics g, Border border, int x1, int y1, int x2, int y2)
		{
			if (border.Width <= 0 || border.Color.IsEmpty)
				return;
			using (Pen pen = new Pen(border.Color, border.Width))
				g.DrawLine(pen, x1, y1, x2, y2);
		}
	}
}
