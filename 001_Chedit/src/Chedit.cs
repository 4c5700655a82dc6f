/*
 * Hosts a Chart in a Windows Forms control and lets the user edit it with the mouse. OnPaint fills
 * the background, draws ten grid and scale divisions placed by RealToScreen, lets the chart draw
 * itself and then adds the border. Xmin with GetXmax and Ymin with GetYmax set the visible range;
 * together with GraphicArea they give the pixel scales Dx and Dy, which painting and every hit
 * test share. A mouse press stores the picked point in dragged, each move updates it under the
 * CPointStatus rule, and the release clears it, removing the point when the chart reports an equal
 * point. Most property setters and the pens' and brushes' ValueChanged events request a repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SYROBEX.Drawing;

namespace Chedit
{
    /// <summary>
    /// Chart editor: draws a Chart over a grid and scales, and edits its reference points with the
    /// mouse. A press on a point picks it and dragging moves it as CPointStatus allows; dropping
    /// it onto another point removes it; a click on the curve adds a point there.
    /// </summary>
    [LicenseProvider(typeof(MyLicenseProvider))]
    public class Chedit : Control
    {
        /// <summary>
        /// Span used when a set maximum is not above its minimum.
        /// </summary>
        private const double DefaultSpan = 10;
        /// <summary>
        /// Distance in pixels within which a click counts as on the curve.
        /// </summary>
        private const int Corridor = 5;

        /// <summary>
        /// Result of the license check in the constructor; Dispose releases it.
        /// </summary>
        private License license;
        private Chart chart = new Chart();
        /// <summary>
        /// GetXmax and GetYmax replace a maximum that is not above its minimum, and scaling goes
        /// through them rather than through xmax or ymax directly.
        /// </summary>
        private double xmin, xmax, ymin, ymax;
        private bool grid, xScale, yScale;
        private CpointStatus cpointStatus = CpointStatus.Free;
        private CpointOptions pointOptions = new CpointOptions();
        private OCChart.OCBorderStyle borderStyle = OCChart.OCBorderStyle.Single;
        private OCPen line = new OCPen(Color.Red);
        private OCPen border = new OCPen(Color.Black);
        private OCPen gridColor = new OCPen(Color.LightGray);
        private OCPen scaleColor = new OCPen(Color.Black);
        private OCBrush background = new OCBrush(Color.White);
        private OCBrush textColor = new OCBrush(Color.Black);
        /// <summary>
        /// The point picked by the last press, or null; only OnMouseDown sets it and OnMouseUp
        /// clears it.
        /// </summary>
        private CPoint dragged;

        public Chedit()
        {
            // LicenseManager.Validate throws a LicenseException when no license is granted, so
            // construction stops before any handler is attached.
            this.license = LicenseManager.Validate(this.GetType(), this);

            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            // The pens and brushes are exposed read-only and edited in place, so their
            // ValueChanged events, not a property setter, trigger the repaint.
            foreach (OCPen pen in new OCPen[] { line, border, gridColor, scaleColor })
                pen.ValueChanged += Invalidate;
            background.ValueChanged += Invalidate;
            textColor.ValueChanged += Invalidate;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Chart Chart
        {
            get { return chart; }
            // Null is accepted; OnPaint then skips drawing the chart and OnMouseDown returns at
            // once.
            set { chart = value; Invalidate(); }
        }

        public double Xmin { get { return xmin; } set { xmin = value; Invalidate(); } }
        public double Xmax { get { return xmax; } set { xmax = value; Invalidate(); } }
        public double Ymin { get { return ymin; } set { ymin = value; Invalidate(); } }
        public double Ymax { get { return ymax; } set { ymax = value; Invalidate(); } }
        public bool Grid { get { return grid; } set { grid = value; Invalidate(); } }
        public bool XScale { get { return xScale; } set { xScale = value; Invalidate(); } }
        public bool YScale { get { return yScale; } set { yScale = value; Invalidate(); } }

        /// <summary>
        /// How dragging may move a point.
        /// </summary>
        public CpointStatus CPointStatus { get { return cpointStatus; } set { cpointStatus = value; } }

        public OCChart.OCBorderStyle BorderStyle { get { return borderStyle; } set { borderStyle = value; Invalidate(); } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CpointOptions PointOptions { get { return pointOptions; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public OCPen Line { get { return line; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public OCPen Border { get { return border; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public OCPen GridColor { get { return gridColor; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public OCPen ScaleColor { get { return scaleColor; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public OCBrush Background { get { return background; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public OCBrush TextColor { get { return textColor; } }

        public double GetXmax()
        {
            // With xmin 5, an xmax of 5 or of 3 both give 15, so the range never has zero or
            // negative width.
            return xmax > xmin ? xmax : xmin + DefaultSpan;
        }

        public double GetYmax()
        {
            return ymax > ymin ? ymax : ymin + DefaultSpan;
        }

        /// <summary>
        /// The client area less room for the scale labels.
        /// </summary>
        [Browsable(false)]
        public Rectangle GraphicArea
        {
            get
            {
                // The left margin is three font heights when y labels are shown, else 10 pixels;
                // the top and right margins are fixed at 10.
                int left = yScale ? Font.Height * 3 : 10;
                int bottom = xScale ? Font.Height * 2 : 10;
                // Math.Max keeps at least one pixel of width and height, so Dx and Dy stay
                // positive on a tiny control. Example: ClientSize 200 by 100, Font.Height 13 and
                // both scales on give left 39, top 10, right 190 and bottom 74.
                return Rectangle.FromLTRB(left, 10, Math.Max(left + 1, ClientSize.Width - 10), Math.Max(11, ClientSize.Height - bottom));
            }
        }

        /// <summary>Pixels per unit along x.</summary>
        [Browsable(false)]
        public double Dx
        {
            // Integer width over a double range gives a fractional scale; width 151 over a range
            // of 0 to 10 gives 15.1 pixels per unit.
            get { return GraphicArea.Width / (GetXmax() - xmin); }
        }

        /// <summary>Pixels per unit along y.</summary>
        [Browsable(false)]
        public double Dy
        {
            get { return GraphicArea.Height / (GetYmax() - ymin); }
        }

        /// <summary>
        /// The mapping of Chart.Draw: a negative minimum is shifted to the area's edge.
        /// </summary>
        private Point RealToScreen(double x, double y)
        {
            Rectangle rect = GraphicArea;
            // Only a negative minimum moves the origin; a minimum of zero or more gives no shift.
            // Example: xmin -2 and Dx 15.1 put x = 0 at 2 * 15.1 + 39 = 69.2, which rounds to 69.
            double leftX = xmin < 0 ? -xmin : 0;
            double downY = ymin < 0 ? -ymin : 0;
            // Screen y grows downward, so the scaled y is subtracted from rect.Bottom;
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even one.
            return new Point(Convert.ToInt32((x + leftX) * Dx + rect.Left), Convert.ToInt32(rect.Bottom - (y + downY) * Dy));
        }

        private PointF ScreenToReal(Point p)
        {
            // Helper.ScreenToReal inverts RealToScreen with the same area, scales and minima, so a
            // pressed pixel maps back to real units, up to rounding.
            return Helper.ScreenToReal(p, GraphicArea, Dx, Dy, xmin, ymin);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = GraphicArea;
            // The background goes first because every later step draws over it.
            g.FillRectangle(background.GetBrush(ClientSize), ClientRectangle);

            // Ten divisions give eleven lines and labels per axis, since i runs from 0 to count
            // inclusive; a range of 0 to 10 puts them at 0, 1, up to 10.
            const int count = 10;
            Brush text = textColor.GetBrush();
            for (int i = 0; i <= count; i++)
            {
                double x = xmin + i * (GetXmax() - xmin) / count;
                double y = ymin + i * (GetYmax() - ymin) / count;
                // Screen positions of the i-th division on the bottom and left edges, shared by
                // the grid lines, ticks and labels.
                Point px = RealToScreen(x, ymin);
                Point py = RealToScreen(xmin, y);
                if (grid)
                {
                    g.DrawLine(gridColor.GetPen(), px.X, rect.Top, px.X, rect.Bottom);
                    g.DrawLine(gridColor.GetPen(), rect.Left, py.Y, rect.Right, py.Y);
                }
                if (xScale)
                {
                    g.DrawLine(scaleColor.GetPen(), px.X, rect.Bottom, px.X, rect.Bottom + 4);
                    // The label is moved half a font height left to sit roughly under its tick and
                    // shows at most two decimals, such as 2.5 or 3.33.
                    g.DrawString(x.ToString("0.##"), Font, text, px.X - Font.Height / 2, rect.Bottom + 5);
                }
                if (yScale)
                {
                    g.DrawLine(scaleColor.GetPen(), rect.Left - 4, py.Y, rect.Left, py.Y);
                    g.DrawString(y.ToString("0.##"), Font, text, 2, py.Y - Font.Height / 2);
                }
            }
            if (xScale)
                g.DrawLine(scaleColor.GetPen(), rect.Left, rect.Bottom, rect.Right, rect.Bottom);
            if (yScale)
                g.DrawLine(scaleColor.GetPen(), rect.Left, rect.Top, rect.Left, rect.Bottom);

            // The chart is drawn after the grid and scales, so its curve lies over them and under
            // the border.
            if (chart != null)
                chart.Draw(g, this);

            if (borderStyle == OCChart.OCBorderStyle.Single)
                g.DrawRectangle(border.GetPen(), 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            else if (borderStyle == OCChart.OCBorderStyle.Fixed3D)
                ControlPaint.DrawBorder3D(g, ClientRectangle, Border3DStyle.Sunken);
            // base.OnPaint raises the Paint event, so handlers draw over everything above.
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (chart == null)
                return;
            // The hit test uses the same area, scales and minima as painting; a null result means
            // no point was hit.
            dragged = chart.FindPoint(e.X, e.Y, GraphicArea, Dx, Dy, xmin, ymin);
            if (dragged != null)
            {
                dragged.Selected = true;
            }
            else if (chart.Expression != null && chart.Contains(ScreenToReal(e.Location), Corridor / Dy))
            {
                // A press within Corridor pixels of the curve adds a point at the pressed x;
                // Corridor / Dy turns 5 pixels into units, for example 5 / 6.4 = 0.78 when a
                // height of 64 spans a range of 10. The new point is not picked, so this press
                // does not drag it.
                chart.AddPoint(ScreenToReal(e.Location).X);
            }
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // A Fixed point can still be picked and highlighted but never moves.
            if (dragged == null || cpointStatus == CpointStatus.Fixed)
                return;
            PointF p = ScreenToReal(e.Location);
            if (cpointStatus == CpointStatus.XFixed)
                p.X = dragged.Point.X;
            if (cpointStatus == CpointStatus.NeedCommonRange)
                p = new PointF((float)Math.Min(Math.Max(p.X, xmin), GetXmax()), (float)Math.Min(Math.Max(p.Y, ymin), GetYmax()));
            // Any other status, such as Free, takes the pointer position unchanged.
            dragged.Point = p;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragged == null)
                return;
            dragged.Selected = false;
            // Dropping the point onto another one, as GetEqualsPoint judges at the current scales,
            // deletes the dragged point, and chart.Update is called after the removal.
            if (chart.GetEqualsPoint(dragged, Dx, Dy) != null)
            {
                chart.RemovePoint(dragged);
                chart.Update();
            }
            // Clearing the pick means moves made without a press leave every point alone.
            dragged = null;
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            // The null check makes a second Dispose call skip the license that was already
            // released.
            if (disposing && license != null)
            {
                license.Dispose();
                license = null;
            }
            base.Dispose(disposing);
        }
    }
}
