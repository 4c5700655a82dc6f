using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace Chedit
{
    /// <summary>
    /// A reference point in real coordinates belonging to one chart. Changing Point rebuilds that
    /// chart's interpolation.
    /// </summary>
    public class CPoint : System.IDisposable
    {
        bool selected;
        Chart chart;
        /// <summary>
        /// Координаты выбранной точки.
        /// </summary>
        PointF point = PointF.Empty;
        bool visible = true;
        
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="CPoint"/>.
        /// </summary>
        /// <param name="chart">Чарт к которому приналежит данная точка</param>
        /// <param name="x">Координаты по оси X</param>
        /// <param name="y">Координаты по оси Y</param>
        public CPoint(Chart chart, float x, float y)
        {
            this.chart = chart;
            point = new PointF(x, y);
        }

        internal bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// Определяет является ли точка выделенной
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        /// <summary>
        /// Устанавливает координаты точки в реальном выражении.
        /// </summary>
        public PointF Point
        {
            get { return point; }
            set
            {
                // Assigning an equal value skips the rebuild.
                if (point != value)
                {
                    this.point = value;
                    chart.Update();
                }
            }
        }

        internal void Draw(Graphics g, Rectangle rect, double dx, double dy, double leftX, double downY)
        {
            if (!visible)return;
            // This is a 12×12 box centred on the point, using the same mapping as Chart.Draw. For
            // example, X = 2, leftX = 0, dx = 50 and rect.Left = 10 give a centre of 110 and a box
            // left edge of 104.
            Rectangle shape = new Rectangle(Convert.ToInt32((point.X + leftX) * dx + rect.Left - 6), Convert.ToInt32(rect.Bottom - ((this.point.Y + downY) * dy) - 6), 12, 12);
            // CpointOptions is assigned in Chart.Draw before the points are drawn, which is the
            // only caller.
            switch (chart.CpointOptions.Style)
            {
                case CPointStyle.Circle:
                    Rectangle shape1 = new Rectangle(Convert.ToInt32((point.X + leftX) * dx + rect.Left - 3), Convert.ToInt32(rect.Bottom - ((point.Y + downY) * dy) - 3), 6, 6);
                    g.FillEllipse(Brushes.Olive, shape);
                    g.DrawEllipse(Pens.LightGray, shape);
                    g.FillEllipse(Brushes.Orange, shape1);
                    break;
                case CPointStyle.RedBox:
                    g.DrawRectangle(Pens.Red, shape);
                    break;
                case CPointStyle.Icon:                    
                    // The Icon style with no icon set draws nothing.
                    if(chart.CpointOptions.PointIcon != null)
                        g.DrawIconUnstretched(chart.CpointOptions.PointIcon, shape);
                    break;
                case CPointStyle.light:
                    Rectangle shape2 = new Rectangle(Convert.ToInt32((point.X + leftX) * dx + rect.Left - 3), Convert.ToInt32(rect.Bottom - ((point.Y + downY) * dy) - 3), 6, 6);
                    if(chart.LinePen != null)
                        g.DrawEllipse(chart.LinePen, shape2);
                    else
                        g.DrawEllipse(Pens.Red, shape2);
                    g.FillEllipse(Brushes.White, shape2);
                    break;
            }
        }

        internal bool Contains(PointF realPoint, float dx, float dy)
        {            
            int hitSize = 9;
            // The hit box is 9 pixels on a side, converted to real units and centred on the point.
            // For example, dx = 30 gives a width of 0.3, or ±0.15 around X.
            RectangleF shape = new RectangleF(point.X - hitSize / (dx * 2), point.Y - hitSize / (dy * 2), hitSize / dx, hitSize / dy);
            return shape.Contains(realPoint);
        }

        /// <summary>
        /// Order is preserved, and the result feeds the interpolation.
        /// </summary>
        public static List<PointF> ConvertList(List<CPoint> cpoints)
        {
            List<PointF> points = new List<PointF>();
            foreach (CPoint p in cpoints)
                points.Add(p.point);
            return points;
        }
        #region IDisposable Members

        public void Dispose()
        {
            // Only the chart link is dropped. After this, setting Point throws a
            // NullReferenceException through chart.Update.
            chart = null;
        }

        #endregion
    }

    public enum CpointStatus
    {
        Free,
        XFixed,
        Fixed,
        /// <summary>
        /// Points move freely but stay inside the chart's range.
        /// </summary>
        NeedCommonRange
    }
}
