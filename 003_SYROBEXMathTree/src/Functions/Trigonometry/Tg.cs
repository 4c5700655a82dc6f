/*
 * Tangent node on UnaryFunction: Calc passes radians to Math.Tan, so tg(0) is 0 and an argument
 * near pi/2 gives a very large number rather than an error. FillAttributes returns a new Tg, which
 * Clone uses and Execute uses when the argument stays symbolic.
 */
using System;
using System.Collections.Generic;

namespace SYROBEX.MathTree.Functions.Trigonometry
{
    /// <summary>
    /// Tangent node, in radians.
    /// </summary>
    [Serializable()]
    public class Tg : UnaryFunction
    {
        public Tg(IExpression expr) : base(expr) { }

        public Tg(List<IExpression> collect) : base(collect) { }

        public Tg() { }

        public override string TypeName
        {
            get { return "tg"; }
        }

        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Tg(collect);
        }

        protected override double Calc(double x)
        {
            return Math.Tan(x);
        }
    }
}
