/*
 * Natural logarithm node on UnaryFunction: Calc uses Math.Log, so 0 gives negative infinity and a
 * negative argument NaN, and FillAttributes rebuilds an Ln for clones and for arguments that stay
 * symbolic.
 */
using System;
using System.Collections.Generic;

namespace SYROBEX.MathTree.Functions
{
	/// <summary>
	/// Ln(expression) - натуральный логарифм
	/// </summary>
	[Serializable]
	public class Ln : UnaryFunction
	{
		public Ln(IExpression expr) : base(expr) {}

		public Ln(List<IExpression> collect) : base(collect) {}

		public Ln() {}

		public override string TypeName
		{
			get { return "ln"; }
		}

		public override BaseExpression FillAttributes(List<IExpression> collect)
		{
			return new Ln(collect);
		}

		protected override double Calc(double x)
		{
			return Math.Log(x);
		}
	}
}
