/*
 * Checks two paths through the program: building Form1 fails at the licence check while its
 * resources stay readable, and an expression moves between the editor panel and a chart in both
 * directions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Chedit;
using Sample1;
using SYROBEX.MathTree;
using Xunit;

namespace SYROBEX.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void Form1StopsAtTheLicenceWithItsResourceInPlace()
        {
            Assert.Throws<LicenseException>(() => new Form1());
            // The resource is read directly from Form1's resources, so it can be checked even
            // though the constructor throws.
            Assert.Equal(new MathType(PhisicalMathTypes.Integer),
                new ComponentResourceManager(typeof(Form1)).GetObject("resource.TypeCollection"));
        }

        [Fact]
        public void ExpressionToChartAndChartToExpression()
        {
            // button1: the typed expression becomes a chart.
            Chart chart = new Chart((IExpression)new TestPanel(true).Type("x^+1").Expression);
            Assert.Equal(5, chart.F(2));

            // button2: the chart's interpolated expression goes back into the editor.
            chart = new Chart(new CPoint[0]);
            chart.AddPoint(0, 1);
            chart.AddPoint(1, 0);
            chart.AddPoint(3, 4);
            TestPanel panel = new TestPanel(true);
            panel.Expression = chart.Expression;
            // Point 2 was never added, so it checks the interpolated curve between points, not
            // only the stored points.
            foreach (double x in new double[] { 0, 1, 2, 3 })
                Assert.Equal(chart.F(x), panel.Value(x), 6);
        }
    }
}
