/*
 * Holds a numeric constant of the expression tree as a double, though it is typed as Integer, so
 * fractional values such as 2.71828 are kept as they are. Every constructor passes its value on to
 * the double constructor. Summ, Diff, Mult and Sqrt each return a new constant and leave their
 * arguments unchanged. The comparison operators compare the stored double with a plain double; the
 * left operand must not be null, or reading its number throws.
 */
using System;
using System.Globalization;

namespace SYROBEX.MathTree.Types
{
	/// <summary>
	/// Числовая константа (скаляр типа Integer)
	/// </summary>
	[Serializable]
	public class ScalarConstInt : BaseConst
	{
		private double number;

		public ScalarConstInt() : this(0.0) {}

		/// <summary>Число в инвариантной записи, например "2.71828"</summary>
		public ScalarConstInt(string number) : this(double.Parse(number, CultureInfo.InvariantCulture)) {}

		public ScalarConstInt(long number) : this((double)number) {}

		public ScalarConstInt(decimal number) : this((double)number) {}

		public ScalarConstInt(double number)
			: base(new MathType(PhisicalMathTypes.Integer))
		{
			this.number = number;
		}

		public double Number
		{
			get { return this.number; }
			set { this.number = value; }
		}

		/// <summary>Целое число больше нуля</summary>
		public bool IsNatural
		{
			// 3.0 gives true; 2.5 gives false because Floor gives 2; 0 and negative values give
			// false.
			get { return this.number >= 1 && Math.Floor(this.number) == this.number; }
		}

		public double ToDouble()
		{
			return this.number;
		}

		public override string GetText()
		{
			// Invariant culture always writes a dot, for example "2.5" rather than "2,5", so the
			// text parses back through the string constructor.
			return this.number.ToString(CultureInfo.InvariantCulture);
		}

		public override IExpression Clone()
		{
			return new ScalarConstInt(this.number);
		}

		public static ScalarConstInt Summ(ScalarConstInt a, ScalarConstInt b)
		{
			return new ScalarConstInt(a.number + b.number);
		}

		public static ScalarConstInt Diff(ScalarConstInt a, uint b)
		{
			// The uint is widened to double, so 5 minus 2 gives 3.0, and 1 minus 3 gives -2.0
			// without unsigned wraparound.
			return new ScalarConstInt(a.number - b);
		}

		public static ScalarConstInt Mult(ScalarConstInt a, ScalarConstInt b)
		{
			return new ScalarConstInt(a.number * b.number);
		}

		public static ScalarConstInt Sqrt(ScalarConstInt a)
		{
			// A negative number gives NaN, which Math.Sqrt returns.
			return new ScalarConstInt(Math.Sqrt(a.number));
		}

		public static bool operator ==(ScalarConstInt a, double b) { return a.number == b; }
		public static bool operator !=(ScalarConstInt a, double b) { return a.number != b; }
		public static bool operator <(ScalarConstInt a, double b) { return a.number < b; }
		public static bool operator >(ScalarConstInt a, double b) { return a.number > b; }
		public static bool operator <=(ScalarConstInt a, double b) { return a.number <= b; }
		public static bool operator >=(ScalarConstInt a, double b) { return a.number >= b; }
	}
}
