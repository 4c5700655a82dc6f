/*
 * Base-10 logarithm node on UnaryFunction: Calc uses Math.Log10, so 1000 gives 3, 0 gives negative
 * infinity and a negative argument NaN. FillAttributes makes a new Log when evaluation stops short
 * of a number.
 */
using System;
using System.Collections.Generic;

namespace SYROBEX.MathTree.Functions
{
	/// <summary>
	/// Log(expression) - десятичный логарифм
	/// </summary>
	[Serializable]
	public class Log : UnaryFunction
	{
		public Log(IExpression expr) : base(expr) {}

		public Log(List<IExpression> collect) : base(collect) {}

		public Log() {}

		public override string TypeName
		{
			get { return "log"; }
		}

		public override BaseExpression FillAttributes(List<IExpression> collect)
		{
			return new Log(collect);
		}

		protected override double Calc(double x)
		{
			return Math.Log10(x);
		}
	}
}
