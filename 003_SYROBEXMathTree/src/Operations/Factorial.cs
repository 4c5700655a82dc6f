using System;
using System.Collections.Generic;

using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Operations
{
	/// <summary>
	/// Expression!
	/// Факториал
	/// </summary>
	[Serializable]
	public class Factorial : BaseExpression
	{
		IExpression expression;
		/// <summary>
		/// Создает новый базовый класс который содержит выражение x!
		/// </summary>
		/// <param name="expr"></param>
		public Factorial(IExpression expr)
			: this(expr, 1)
		{ }

		/// <summary>
		/// Создает новый базовый класс который содержит выражение x factR!
		/// </summary>
		/// <param name="expr"></param>
		/// <param name="factR"></param>
		public Factorial(IExpression expr, uint factR)
		{
			if (expr == null)
				throw new MathArgumentExeption("Expression not set");
			// Higher orders are split into nested single and double factorials. Example: factR 5
			// gives num = 5 - (2 - 1) = 4, and a Factorial of order 4 then nests once more.
			if (factR > 2)
			{
				uint num = factR - (2 - (factR % 2));
				expr = new Factorial(expr, num);
			}
			this.expression = expr;
			// Order 1 or any odd order gives n = 1; order 2 or any even order gives n = 2.
			this.n = 2 - factR % 2;
		}

		/// <summary>
		/// Создает новый объект с абстрактным параметром,
		/// то есть пустой объект с возможностью заполнения в последствии
		/// </summary>
		public Factorial()
			: this(new AbstractAttribute())
		{ }

		/// <summary>
		/// Создает новый объект с коллекцией аргументов
		/// Что-бы избежать ошибки необходимо чтобы в коллекции находился по крайней
		/// мере один объект.
		/// </summary>
		/// <param name="collect">Первый элемент в коллекции есть аргумент нашего объекта</param>
		public Factorial(List<IExpression> collect)
		{
			// Leaves n at its default of 1; FillAttributes carries a double factorial's order over.
			if (collect.Count < 1)
				throw new MathArgumentExeption("Insufficient attributes!");
			this.expression = collect[0];
		}

		private uint n = 1;
		/// <summary>
		/// Получает значение факториала.
		/// <br/>Значение 1 - факториал
		/// <br/>Значение 2 - двойной факториал
		/// </summary>
		public uint N
		{
			get { return n; }
		}

		/// <summary>
		/// Получает выражение возведенное в факториал
		/// </summary>
		public IExpression Expression
		{
			get { return expression; }
		}

		/// <summary> <see cref="BaseExpression.FillAttributes"/>
		///</summary>
		/// <param name="collect"></param>
		/// <returns></returns>
		public override BaseExpression FillAttributes(List<IExpression> collect)
		{
			Factorial result = new Factorial(collect);
			result.n = this.n;
			return result;
		}

		/// <summary><see cref="BaseExpression.GetText"/></summary>
		/// <returns></returns>
		public override string GetText()
		{
			// A double factorial is wrapped in brackets so that "x!!" is not read back as (x!)!.
			if (n == 2)
				return "(" + expression.GetText() + "!!)";
			return expression.GetText() + "!";
		}

		/// <summary> <see cref="BaseExpression.GetAttributes"/>
		///</summary>
		/// <returns></returns>
		public override MathAttributeCollection GetAttributes()
		{
			MathAttributeCollection mac = new MathAttributeCollection();
			mac.Add(expression);
			return mac;
		}

		/// <summary> <see cref="BaseExpression.GetMathType"/></summary>
		/// <returns></returns>
		protected override MathType GetMathType()
		{
			return this.expression.MathType;
		}

		/// <summary> <see cref="BaseExpression.GetChilds"/></summary>
		/// <returns></returns>
		public override List<IExpression> GetChilds()
		{
			List<IExpression> expressions = new List<IExpression>();
			expressions.Add(this.expression);
			return expressions;
		}

		/// <summary> <see cref="BaseExpression.Clone"/></summary>
		/// <returns></returns>
		public override IExpression Clone()
		{
			return new Factorial(expression.Clone(), n);
		}

		/// <summary>
		/// <see cref="BaseExpression.Execute(MathAttributeCollection)"/>
		/// </summary>
		/// <param name="inAttributes"></param>
		/// <returns></returns>
		public override IExpression Execute(MathAttributeCollection inAttributes)
		{
			MathAttributeCollection expressionAttribures = new MathAttributeCollection();
			MathType resultType = null;
			IExpression exprExecutedValue = expression.Execute(inAttributes);
			resultType = exprExecutedValue.MathType;
			expressionAttribures.Add(exprExecutedValue);

			if (expressionAttribures.IfAllAttributesHaveValues())
			{
				if (resultType == null)
					resultType = this.MathType;

				if (resultType == null)
					throw new Exception("Type mismatch");
				else if (resultType.IsScalar && resultType.PhisicalType == PhisicalMathTypes.Integer)
					return Calc(exprExecutedValue as ScalarConstInt, n);
			}
			else
			{
				return new Factorial(exprExecutedValue, n);
			}
			return new Factorial(exprExecutedValue, n);
		}

		/// <summary> <see cref="BaseExpression.TypeName" /></summary>
		public override string TypeName { get { return "factorial"; } }

		/// <summary>
		/// Calculate
		/// </summary>
		/// <param name="x"></param>
		/// <param name="n"></param>
		/// <returns></returns>
		public static ScalarConstInt Calc(ScalarConstInt x, uint n)
		{
			// n is the step: 1 for a factorial, 2 for a double factorial.
			if (n == 0 || n > 2)
				throw new Exception("n: 1 or 2");
			if (x == null)
				throw new MathArgumentExeption("argument x");
			// Zero is allowed explicitly and gives 1 at the check below.
			if (x != 0 && !x.IsNatural)
				throw new MathException(x.GetText() + " is not natural number");

			if (x <= 1)
				return new ScalarConstInt(1);

			ScalarConstInt res = new ScalarConstInt(1);
			ScalarConstInt factor = x.Clone() as ScalarConstInt;
			// Example with x = 7 and n = 2: 7 * 5 * 3 = 105, and the loop stops when factor reaches 1.
			while (factor > 1UL)
			{
				res = ScalarConstInt.Mult(res, factor);
				factor = ScalarConstInt.Diff(factor, n);
			}
			return res;
		}

		/// <summary>
		/// Вычисляет факториал заданного числа x
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static ScalarConstInt Calc(ScalarConstInt x)
		{
			return Factorial.Calc(x, 1);
		}

		/// <summary>
		/// Вычисляет факториал заданного числа x
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static long Calc(long x)
		{
			return Factorial.Calc(x, 1);
		}

		/// <summary>
		/// Вычсиляет факториал(двойной факториал) заданного числа x
		/// </summary>
		/// <param name="x"></param>
		/// <param name="n">1 - обычный факториал, 2 - двойной</param>
		/// <returns></returns>
		public static long Calc(long x, uint n)
		{
			// Negative input gives 1. There is no overflow check, so the result wraps once it
			// passes the range of long.
			if (x <= 1)
				return 1;
			long factor = x;
			long res = 1;
			// With n = 0 the loop never ends, because factor never decreases; this overload does
			// not reject n = 0 the way the ScalarConstInt overload does.
			while (factor > 1)
			{
				res *= factor;
				factor -= n;
			}
			return res;
		}
	}
}
