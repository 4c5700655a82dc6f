/*
 * Division node: BinaryOperation evaluates both operands, and for two scalar constants Calc
 * divides doubles, so 7 / 2 gives 3.5 and dividing by zero gives infinity or NaN rather than an
 * exception. CalcMatrix handles only a matrix divided by a scalar constant; a scalar over a matrix
 * or two matrices returns null, so the base keeps an unevaluated Div.
 */
using System;
using System.Collections.Generic;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Operations
{
    /// <summary>
    /// Частное двух выражений (a / b)
    /// </summary>
    [Serializable()]
    public class Div : BinaryOperation
    {
        public Div() { }

        public Div(IExpression left, IExpression right) : base(left, right) { }

        public Div(List<IExpression> collect) : base(collect) { }

        public override string TypeName
        {
            get { return "div"; }
        }

        protected override string Sign
        {
            get { return " / "; }
        }

        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Div(collect);
        }

        protected override double Calc(double a, double b)
        {
            return a / b;
        }

        protected override IExpression CalcMatrix(IExpression a, IExpression b, MathAttributeCollection inAttributes)
        {
            if (a is Matrix && b is ScalarConstInt)
            {
                return Matrix.CalcDiv(a as Matrix, b as ScalarConstInt, inAttributes);
            }
            return null;
        }
    }
}
