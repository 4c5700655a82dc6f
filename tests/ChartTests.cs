/*
 * Tests a chart's function, its editable points and the polynomial built from them, using
 * Helper.ScreenToReal to map screen pixels to real values over one fixed plot area. After points
 * are added, the chart's formula becomes the polynomial through those points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Chedit;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;
using Xunit;

namespace SYROBEX.Tests
{
    public class ChartTests
    {
        /// <summary>
        /// The shift test maps the bottom-left pixel of this area, (10, 110), to the minima.
        /// </summary>
        private static readonly Rectangle Area = new Rectangle(10, 10, 200, 100);

        /// <summary>
        /// The assertions agree with 20 and 10 being pixels per unit on x and y. (30, 100) maps to
        /// (1, 1), which lies on x^2, and (30, 60) maps to (1, 5), which does not.
        /// </summary>
        private static PointF Real(int x, int y)
        {
            return Helper.ScreenToReal(new Point(x, y), Area, 20, 10, 0, 0);
        }

        [Fact]
        public void CheditNeedsALicence()
        {
            Assert.Throws<LicenseException>(() => new Chedit.Chedit());
        }

        [Fact]
        public void ChartEvaluatesAndEditsPointsOnScreenCoordinates()
        {
            Chart chart = new Chart(BaseExpression.Parse("x^2"));
            Assert.Equal(9, chart.F(3));
            Assert.True(chart.Contains(Real(30, 100), 0.1));
            Assert.False(chart.Contains(Real(30, 60), 0.1));

            chart.AddPoint(2);
            CPoint point = chart.FindPoint(52, 72, Area, 20, 10, 0, 0);
            Assert.Equal(new PointF(2, 4), point.Point);
            Assert.Null(chart.FindPoint(60, 70, Area, 20, 10, 0, 0));

            chart.AddPoint(4, 4);
            chart.AddPoint(2.4, 4.8);
            CPoint near = chart.FindPoint(58, 62, Area, 20, 10, 0, 0);
            // At 20 and 10 pixels per unit, (2.4, 4.8) lies 8 pixels from (2, 4) on each axis,
            // which is close enough to count as the same point.
            Assert.Same(point, chart.GetEqualsPoint(near, 20, 10));
            // After removal, (2, 4) and (4, 4) remain, so the rebuilt polynomial is the constant 4
            // and F(3) is 4.
            chart.RemovePoint(near);
            chart.Update();
            Assert.Null(chart.FindPoint(58, 62, Area, 20, 10, 0, 0));
            Assert.Equal(4, chart.F(3), 6);
        }

        [Fact]
        public void ScreenToRealShiftsOnlyNegativeMinima()
        {
            Assert.Equal(new PointF(-5, -2), Helper.ScreenToReal(new Point(10, 110), Area, 20, 10, -5, -2));
            Assert.Equal(new PointF(0, 0), Helper.ScreenToReal(new Point(10, 110), Area, 20, 10, 3, 1));
        }

        [Fact]
        public void LagrangePolynomialPassesThroughThePoints()
        {
            // (0, 1), (1, 3) and (2, 7) fit x² + x + 1, so checking at 1.5 and -1 shows one
            // polynomial between and beyond the nodes.
            IExpression f = LagranjInterpolation.GetFunction(new List<PointF> { new PointF(0, 1), new PointF(1, 3), new PointF(2, 7) });
            foreach (double x in new double[] { 0, 1, 2, 1.5, -1 })
                Assert.Equal(x * x + x + 1, TestPanel.Evaluate(f, x), 6);

            Assert.Null(LagranjInterpolation.GetFunction(new List<PointF>()));
            Assert.Equal(5, TestPanel.Evaluate(LagranjInterpolation.GetFunction(new List<PointF> { new PointF(3, 5) }), 0));
        }

        [Fact]
        public void AddPointRebuildsTheExpressionThroughThePoints()
        {
            Chart chart = new Chart(BaseExpression.Parse("x^3"));
            // A single point gives a constant, so F(5) is 1. With (2, 4) and (3, 9) added, the
            // curve becomes x², which gives 6.25 at 2.5.
            chart.AddPoint(1);
            Assert.Equal(1, chart.F(5));
            chart.AddPoint(2, 4);
            chart.AddPoint(3, 9);
            Assert.Equal(6.25, chart.F(2.5), 6);
        }
    }
}
