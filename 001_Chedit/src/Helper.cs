using System.Drawing;

namespace Chedit
{
    /// <summary>
    /// Conversions between screen and real coordinates of a chart.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The inverse of the mapping Chart.Draw and CPoint.Draw use: x on screen is
        /// rect.Left + (x + leftX) * dx and y is rect.Bottom - (y + downY) * dy, where a negative
        /// minimum is shifted to zero (leftX = -xMin, downY = -yMin) and any other gives no shift.
        /// </summary>
        public static PointF ScreenToReal(Point p, Rectangle rect, double dx, double dy, double xMin, double yMin)
        {
            double leftX = xMin < 0 ? -xMin : 0;
            double downY = yMin < 0 ? -yMin : 0;
            return new PointF((float)((p.X - rect.Left) / dx - leftX), (float)((rect.Bottom - p.Y) / dy - downY));
        }
    }
}
