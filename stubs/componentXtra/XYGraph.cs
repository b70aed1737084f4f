// Stand-in for the componentXtra graph control, which no registry serves. It keeps the points of
// each series and paints them as lines scaled to the data, with a grid when XtraShowGrid is set
// and the axis labels. Only the members that Option Tracker uses are here.
#region
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
#endregion

namespace componentXtra
{
	public class XYGraph : System.Windows.Forms.UserControl
	{
		private List<Pen> aPens = new List<Pen>();
		private List<List<PointF>> aPoints = new List<List<PointF>>();

		// Set by the designer; this stand-in always scales to the data and reads only the grid
		// flag, the axis labels, the left margin and the digits.
		public bool XtraAutoScale { get; set; }
		public bool XtraClassicLabels { get; set; }
		public string XtraLabelX { get; set; }
		public string XtraLabelY { get; set; }
		public bool XtraLogX { get; set; }
		public bool XtraLogY { get; set; }
		public int XtraMinLeftMargin { get; set; }
		public bool XtraSelectPoint { get; set; }
		public bool XtraShowGrid { get; set; }
		public bool XtraShowLegend { get; set; }
		public string XtraTitle { get; set; }
		public bool XtraUpdateCursor { get; set; }
		public int XtraXdigits { get; set; }
		public float XtraXmax { get; set; }
		public float XtraXmin { get; set; }
		public float XtraXstep { get; set; }
		public int XtraYdigits { get; set; }
		public float XtraYmax { get; set; }
		public float XtraYmin { get; set; }
		public float XtraYstep { get; set; }

		/// <summary>
		/// Adds an empty series; series are numbered from 0 in the order they are added. The last
		/// flag is not used by this stand-in.
		/// </summary>
		public void AddGraph(string sName, DashStyle dsStyle, Color cColor, int iWidth, bool bFlag)
		{
			Pen pen = new Pen(cColor, iWidth);
			pen.DashStyle = dsStyle;
			aPens.Add(pen);
			aPoints.Add(new List<PointF>());
		}

		public void AddValue(int iGraph, float fX, float fY)
		{
			aPoints[iGraph].Add(new PointF(fX, fY));
		}

		public void ClearGraph(int iGraph)
		{
			aPoints[iGraph].Clear();
		}

		public void DrawAll()
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;

			// The axes span the points of all series, or 0 to 1 while there are none.
			float fXmin = float.MaxValue, fXmax = float.MinValue, fYmin = float.MaxValue, fYmax = float.MinValue;
			foreach (List<PointF> aSeries in aPoints)
			{
				foreach (PointF pt in aSeries)
				{
					fXmin = Math.Min(fXmin, pt.X); fXmax = Math.Max(fXmax, pt.X);
					fYmin = Math.Min(fYmin, pt.Y); fYmax = Math.Max(fYmax, pt.Y);
				}
			}
			if (fXmin > fXmax) { fXmin = 0; fXmax = 1; fYmin = 0; fYmax = 1; }
			if (fXmax == fXmin) fXmax = fXmin + 1;
			if (fYmax == fYmin) { fYmin -= 1; fYmax += 1; }

			int iLeft = Math.Max(XtraMinLeftMargin, 48);
			RectangleF rPlot = new RectangleF(iLeft, Font.Height, Width - iLeft - 8, Height - 3 * Font.Height);
			if (rPlot.Width <= 0 || rPlot.Height <= 0) return;

			using (Brush brText = new SolidBrush(ForeColor))
			using (Pen penFrame = new Pen(ForeColor))
			{
				g.DrawString(XtraLabelY, Font, brText, 2, rPlot.Top + rPlot.Height / 2 - Font.Height / 2);
				g.DrawString(XtraLabelX, Font, brText, rPlot.Left + rPlot.Width / 2, Height - Font.Height);

				// Four divisions across and two up, each with its value.
				for (int i = 0; i <= 4; i++)
				{
					float fPx = rPlot.Left + rPlot.Width * i / 4;
					if (XtraShowGrid) g.DrawLine(Pens.LightGray, fPx, rPlot.Top, fPx, rPlot.Bottom);
					g.DrawString((fXmin + (fXmax - fXmin) * i / 4).ToString("F" + XtraXdigits), Font, brText, fPx - 8, rPlot.Bottom + 2);
				}
				for (int i = 0; i <= 2; i++)
				{
					float fPy = rPlot.Bottom - rPlot.Height * i / 2;
					if (XtraShowGrid) g.DrawLine(Pens.LightGray, rPlot.Left, fPy, rPlot.Right, fPy);
					string sValue = (fYmin + (fYmax - fYmin) * i / 2).ToString("F" + XtraYdigits);
					g.DrawString(sValue, Font, brText, iLeft - 2 - g.MeasureString(sValue, Font).Width, fPy - Font.Height / 2);
				}
				g.DrawRectangle(penFrame, rPlot.X, rPlot.Y, rPlot.Width, rPlot.Height);
			}

			for (int iGraph = 0; iGraph < aPoints.Count; iGraph++)
			{
				PointF[] aPx = new PointF[aPoints[iGraph].Count];
				for (int i = 0; i < aPx.Length; i++)
				{
					aPx[i] = new PointF(rPlot.Left + (aPoints[iGraph][i].X - fXmin) / (fXmax - fXmin) * rPlot.Width,
						rPlot.Bottom - (aPoints[iGraph][i].Y - fYmin) / (fYmax - fYmin) * rPlot.Height);
				}
				if (aPx.Length > 1) g.DrawLines(aPens[iGraph], aPx);
				else if (aPx.Length == 1) g.DrawRectangle(aPens[iGraph], aPx[0].X - 2, aPx[0].Y - 2, 4, 4);
			}
		}
	}
}
