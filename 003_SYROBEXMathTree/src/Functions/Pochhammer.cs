using System;

using SYROBEX.MathTree.Types;
using SYROBEX.MathTree.Operations;

namespace SYROBEX.MathTree.Functions
{
	class Pochhammer
	{
		static double CalcM(double a, ulong n)
		{
			// The recursion depth is n, so large n can overflow the stack.
			if ( n == 0)
				return 1;
			return (1 - (a + n)) * Calc(a, n - 1);
		}

		/// <summary>
		/// Вычисляет значение символа Похаммера
		/// </summary>
		/// <param name="a"></param>
		/// <param name="n"></param>
		/// <returns></returns>
		public static double Calc(double a, ulong n)
		{
			// CalcM(a, n) is -(a)n for n above zero.
			return n == 0 ? 1 : -CalcM(a, n);
		}
	}
}
