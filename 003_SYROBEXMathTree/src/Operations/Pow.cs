/*
 * Power node: two scalar constants fold through Math.Pow, so 2 ^ 10 gives 1024 and a negative base
 * with a fractional exponent gives NaN. Pow does not override CalcMatrix, so any matrix operand
 * leaves an unevaluated Pow.
 */
using System;
using System.Collections.Generic;

namespace SYROBEX.MathTree.Operations
{
    /// <summary>
    /// Степень (a ^ b)
    /// </summary>
    [Serializable()]
    public class Pow : BinaryOperation
    {
        public Pow() { }

        public Pow(IExpression left, IExpression right) : base(left, right) { }

        public Pow(List<IExpression> collect) : base(collect) { }

        public override string TypeName
        {
            get { return "pow"; }
        }

        protected override string Sign
        {
            get { return " ^ "; }
        }

        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Pow(collect);
        }

        protected override double Calc(double a, double b)
        {
            return Math.Pow(a, b);
        }
    }
}
