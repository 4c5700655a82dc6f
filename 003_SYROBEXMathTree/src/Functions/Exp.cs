using System;
using System.Collections.Generic;
using System.ComponentModel;

using SYROBEX.MathTree.Types;
using SYROBEX.MathTree.Operations;

using Math = System.Math;

namespace SYROBEX.MathTree.Functions
{
	/// <summary>
	/// Exp(expression).
	/// Exp(x) - число e в степени x. Обычно записывается e^x.
	/// </summary>
	[Serializable]
	public class Exp : BaseExpression
	{
		/// <summary>
		/// Создает новый экземпляр класса Exp, содержащий число e в степени expr
		/// </summary>
		/// <param name="expr"></param>
		public Exp(IExpression expr)
		{
			if (expr == null)
				throw new MathArgumentExeption("Expression not set!");
			this.expression = expr;
		}

		/// <summary>
		/// Создает новый экземпляр класса Exp, содержащий число e в степени в степени, 
		/// которая описывается коллекцией аргументов collect.
		/// <br />Первый элемент коллекции является основной "степенью", остальные
		/// элементы коллекции игнорируются.
		/// </summary>
		/// <param name="collect">Коллекция аргументов</param>
		public Exp(List<IExpression> collect)
		{
			if (collect.Count < 1)
				throw new MathArgumentExeption("Insufficient attributes!");
			this.expression = collect[0];
		}

		/// <summary>
		/// Создает новый объект класса Exp, содержащий абстрактный аргумент
		/// </summary>
		public Exp()
		{
			this.expression = new AbstractAttribute();
		}

		/// <summary><see cref="BaseExpression.TypeName"/></summary>
		public override string TypeName
		{
			get
			{
				return "exp";
			}
		}

		IExpression expression;
		/// <summary>
		/// Доступ к выражению используемого в качестве степени.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IExpression Expression
		{
			get { return this.expression; }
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

		/// <summary> <see cref="BaseExpression.GetAttributes"/>
		///</summary>
		/// <returns></returns>
		public override MathAttributeCollection GetAttributes()
		{
			MathAttributeCollection mac = new MathAttributeCollection();
			mac.Add(expression);
			return mac;
		}

		/// <summary><see cref="BaseExpression.GetMathType"/></summary>
		/// <returns></returns>
		protected override MathType GetMathType()
		{
			return this.expression.MathType;
		}

		/// <summary><see cref="BaseExpression.GetText"/></summary>
		/// <returns></returns>
		public override string GetText()
		{
			return "exp(" + this.expression.GetText() + ")";
		}

		/// <summary> <see cref="BaseExpression.FillAttributes"/>
		///</summary>
		/// <param name="collect"></param>
		/// <returns></returns>
		public override BaseExpression FillAttributes(List<IExpression> collect)
		{
			return new Exp(collect);
		}

		/// <summary><see cref="BaseExpression.Clone"/></summary>
		/// <returns></returns>
		public override IExpression Clone()
		{
			return new Exp(expression.Clone());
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
			// As in Sqrt, the evaluated argument's type decides whether a numeric result is
			// computed.
			IExpression exprExecutedValue = expression.Execute(inAttributes);
			resultType = exprExecutedValue.MathType;
			expressionAttribures.Add(exprExecutedValue);

			if (expressionAttribures.IfAllAttributesHaveValues())
			{
				if (resultType == null)
					resultType = this.MathType;

				if (resultType == null)
					throw new Exception("Type mismatch!");
				else if (resultType.IsScalar && resultType.PhisicalType == PhisicalMathTypes.Integer)
					return Calc(exprExecutedValue as ScalarConstInt);
			}
			else
			{
				// Partially evaluated: free attributes remain inside the exponent.
				return new Exp(exprExecutedValue);
			}
			// A type other than a scalar Integer is returned over the evaluated argument.
			return new Exp(exprExecutedValue);
		}

		/// <summary>
		/// Вычислят число Exp из числа expr.
		/// </summary>
		/// <param name="expr"></param>
		/// <returns></returns>
		public static ScalarConstInt Calc(ScalarConstInt expr)
		{
			// A null argument, for example a value that is not a ScalarConstInt, throws on access
			// to Number.
			return new ScalarConstInt(Math.Exp(expr.Number));
		}
	}
}
