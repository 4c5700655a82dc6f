using System.Collections.Generic;
using System.Drawing;
using SYROBEX.MathTree;
using SYROBEX.MathTree.Operations;
using SYROBEX.MathTree.Types;

namespace Chedit
{
    /// <summary>
    /// Lagrange interpolation polynomial through the reference points of a chart.
    /// </summary>
    public static class LagranjInterpolation
    {
        /// <summary>
        /// The polynomial in the variable "x" through every point: the sum over i of
        /// y_i / prod(x_i - x_j) * prod(x - x_j), j != i. No points give null, one point a constant.
        /// </summary>
        public static IExpression GetFunction(List<PointF> points)
        {
            if (points == null || points.Count == 0)
                return null;
            ScalarAttrInt x = new ScalarAttrInt("x");
            IExpression result = null;
            for (int i = 0; i < points.Count; i++)
            {
                double coefficient = points[i].Y;
                IExpression term = null;
                for (int j = 0; j < points.Count; j++)
                {
                    if (j == i)
                        continue;
                    coefficient /= points[i].X - points[j].X;
                    Subtraction factor = new Subtraction(x, new ScalarConstInt((double)points[j].X));
                    factor.IsBrecketed = true;
                    term = term == null ? (IExpression)factor : new Mult(term, factor);
                }
                term = term == null ? new ScalarConstInt(coefficient) : (IExpression)new Mult(new ScalarConstInt(coefficient), term);
                result = result == null ? term : new Summ(result, term);
            }
            return result;
        }
    }
}
