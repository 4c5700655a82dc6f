/*
 * Difference node on BinaryOperation: two scalar constants fold through Calc. CalcMatrix sends a
 * matrix minus a matrix to CalcSubtraction and a matrix minus a scalar constant to Matrix.CalcSub.
 * A scalar minus a matrix returns null, so the base keeps a new Subtraction over the evaluated
 * operands. LagranjInterpolation builds its bracketed (x - x_j) factors from this node.
 */
using System;
using System.Collections.Generic;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Operations
{
    /// <summary>
    /// Разность двух выражений (a - b)
    /// </summary>
    [Serializable()]
    public class Subtraction : BinaryOperation
    {
        public Subtraction() { }

        public Subtraction(IExpression left, IExpression right) : base(left, right) { }

        public Subtraction(List<IExpression> collect) : base(collect) { }

        public override string TypeName
        {
            get { return "diff"; }
        }

        protected override string Sign
        {
            get { return " - "; }
        }

        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Subtraction(collect);
        }

        protected override double Calc(double a, double b)
        {
            return a - b;
        }

        protected override IExpression CalcMatrix(IExpression a, IExpression b, MathAttributeCollection inAttributes)
        {
            if (a is Matrix && b is Matrix)
            {
                return (a as Matrix).CalcSubtraction(b as Matrix, inAttributes, false);
            }
            if (a is Matrix && b is ScalarConstInt)
            {
                return Matrix.CalcSub(a as Matrix, b as ScalarConstInt, inAttributes);
            }
            return null;
        }
    }
}
