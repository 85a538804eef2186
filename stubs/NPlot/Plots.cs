/*
 * Stand-in for the plot items of the NPlot charting library (replaces NPlot, which no package
 * registry serves). Written from the program's calls in frmDiveLogEntry*.cs only. A LinePlot joins
 * its points in array order; its data are arrays of any numeric type, and without AbscissaData
 * each value sits at its index. A Grid draws light lines at the axes' tick positions. Axis holds a
 * world range, which the surface (NPlot.Windows.PlotSurface2D) sets from the plots, and a label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace NPlot
{
	/// <summary>
	/// Anything that PlotSurface2D.Add accepts.
	/// </summary>
	public interface IDrawable
	{
	}

	/// <summary>
	/// One axis: the range it spans in data units and the label drawn beside it.
	/// </summary>
	public class Axis
	{
		internal double Min, Max;

		internal Axis(double min, double max)
		{
			Min = min;
			Max = max;
		}

		public string Label { get; set; } = "";
	}

	public class LinePlot : IDrawable
	{
		public object OrdinateData { get; set; }
		public object AbscissaData { get; set; }
		public Pen Pen { get; set; } = new Pen(Color.Black);

		/// <summary>
		/// The points to join, in array order. Without abscissa data x is the value's index.
		/// </summary>
		internal void GetPoints(out double[] xs, out double[] ys)
		{
			ys = ToDoubles(OrdinateData);
			xs = AbscissaData == null ? null : ToDoubles(AbscissaData);
			if (xs == null)
			{
				xs = new double[ys.Length];
				for (int i = 0; i < ys.Length; i++)
					xs[i] = i;
			}
			int count = Math.Min(xs.Length, ys.Length);
			Array.Resize(ref xs, count);
			Array.Resize(ref ys, count);
		}

		private static double[] ToDoubles(object data)
		{
			List<double> values = new List<double>();
			if (data != null)
				foreach (object value in (IEnumerable)data)
					values.Add(Convert.ToDouble(value));
			return values.ToArray();
		}
	}

	public class Grid : IDrawable
	{
		/// <summary>
		/// None draws no lines, Coarse a line at each large tick, Fine at large and small ticks.
		/// </summary>
		public enum GridType { None, Coarse, Fine }

		/// <summary>
		/// Lines running across, at the vertical axis' ticks.
		/// </summary>
		public GridType HorizontalGridType { get; set; } = GridType.Coarse;

		/// <summary>
		/// Lines running up, at the horizontal axis' ticks.
		/// </summary>
		public GridType VerticalGridType { get; set; } = GridType.Coarse;
	}
}
