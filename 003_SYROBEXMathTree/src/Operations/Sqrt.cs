using System;
using System.Collections.Generic;
using System.ComponentModel;

using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Operations
{
	/// <summary>
	/// Sqrt(expression).
	/// Квадратный корень
	/// </summary>
	[Serializable]
	public class Sqrt : BaseExpression
	{
		/// <summary>
		/// Создает новый объект, который содержит квадратный корень
		/// выражения expr
		/// </summary>
		/// <param name="expr"></param>
		public Sqrt(IExpression expr)
		{
			// This constructor rejects null; the list constructor does not check its element.
			if (expr == null)
				throw new Exception("Expression not set!");
			this.expression = expr;
		}

		/// <summary>
		/// создает новый абстрактный объект
		/// </summary>
		public Sqrt()
		{
			this.expression = new AbstractAttribute();
		}

		public Sqrt(System.Collections.Generic.List<IExpression> collect)
		{
			// Only the first element is used, and further elements are ignored. A null list throws
			// before the count check.
			if (collect.Count < 1)
				throw new MathArgumentExeption("Insufficient attributes");
			this.expression = collect[0];
		}

		/// <summary> <see cref="BaseExpression.TypeName"/> </summary>
		public override string TypeName
		{
			get
			{
				return "sqrt";
			}
		}

		IExpression expression;
		/// <summary>
		/// Выражение под знаком корня
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IExpression Expression { get { return this.expression; } set { this.expression = value; } }

		/// <summary> <see cref="BaseExpression.Clone"/>
		///</summary>
		/// <returns></returns>
		public override IExpression Clone()
		{
			return new Sqrt(expression.Clone());
		}

		/// <summary> <see cref="BaseExpression.FillAttributes"/>
		///</summary>
		/// <param name="collect"></param>
		/// <returns></returns>
		public override BaseExpression FillAttributes(List<IExpression> collect)
		{
			return new Sqrt(collect);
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

		/// <summary> <see cref="BaseExpression.GetChilds"/>
		///</summary>
		/// <returns></returns>
		public override List<IExpression> GetChilds()
		{
			List<IExpression> expressions = new List<IExpression>();
			expressions.Add(this.expression);
			return expressions;
		}

		/// <summary> <see cref="BaseExpression.GetMathType"/>
		///</summary>
		/// <returns></returns>
		protected override MathType GetMathType()
		{
			return this.expression.MathType;
		}

		/// <summary> <see cref="BaseExpression.GetText"/> </summary>
		/// <returns></returns>
		public override string GetText()
		{
			return "sqrt(" + this.expression.GetText() + ")";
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
			// The argument is evaluated first so that its type, not the stored expression's type,
			// decides whether a numeric result is possible.
			IExpression exprExecutedValue = expression.Execute(inAttributes);
			resultType = exprExecutedValue.MathType;
			expressionAttribures.Add(exprExecutedValue);

			if (expressionAttribures.IfAllAttributesHaveValues())
			{
				// Falls back to the type of the stored argument when the evaluated value has none.
				if (resultType == null)
					resultType = this.MathType;

				if (resultType == null)
					throw new Exception("Type mismatch");
				else if (resultType.IsScalar && resultType.PhisicalType == PhisicalMathTypes.Integer)
					return ScalarConstInt.Sqrt(exprExecutedValue as ScalarConstInt);
			}
			else
			{
				// The argument still has free attributes, so a new partially evaluated Sqrt is
				// returned.
				return new Sqrt(exprExecutedValue);
			}
			return new Sqrt(exprExecutedValue);
		}

		/// <summary>
		/// Вычисляет квадратный корень из примитивных типов чисел
		/// </summary>
		/// <param name="expr"></param>
		/// <returns></returns>
		public static ScalarConstInt Calc(ScalarConstInt expr)
		{
			return ScalarConstInt.Sqrt(expr);
		}
	}
}
