/*
 * Base for one-argument function nodes: a subclass supplies TypeName, Calc and FillAttributes, and
 * this class handles construction, children, text, cloning and evaluation. Execute evaluates the
 * argument first. When that yields a value of integer scalar type, Calc folds it into a
 * ScalarConstInt; otherwise FillAttributes wraps the evaluated argument in a new node of the same
 * kind. Clone and GetText recurse into the argument in the same way.
 */
using System;
using System.Collections.Generic;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Functions
{
	/// <summary>
	/// Function of one argument, evaluated like Exp: a number when the argument evaluates to an
	/// integer-typed scalar, else a node of the same kind over the partly evaluated argument.
	/// The common part of Ln, Log and Tg.
	/// </summary>
	[Serializable]
	public abstract class UnaryFunction : BaseExpression
	{
		private IExpression expression;

		protected UnaryFunction(IExpression expr)
		{
			if (expr == null)
				throw new MathArgumentExeption("Expression not set!");
			this.expression = expr;
		}

		protected UnaryFunction(List<IExpression> collect)
		{
			// An empty list throws; only the first element is used, and any further elements are
			// ignored.
			if (collect.Count < 1)
				throw new MathArgumentExeption("Insufficient attributes!");
			this.expression = collect[0];
		}

		protected UnaryFunction()
		{
			// The parameterless form holds an AbstractAttribute as a placeholder, so the node has
			// an argument before a real one is set.
			this.expression = new AbstractAttribute();
		}

		public IExpression Expression
		{
			get { return this.expression; }
		}

		/// <summary>Value of the function at x</summary>
		protected abstract double Calc(double x);

		public override List<IExpression> GetChilds()
		{
			return new List<IExpression> { this.expression };
		}

		public override MathAttributeCollection GetAttributes()
		{
			MathAttributeCollection mac = new MathAttributeCollection();
			mac.Add(this.expression);
			return mac;
		}

		protected override MathType GetMathType()
		{
			return this.expression.MathType;
		}

		public override string GetText()
		{
			return this.TypeName + "(" + this.expression.GetText() + ")";
		}

		public override IExpression Clone()
		{
			return FillAttributes(new List<IExpression> { this.expression.Clone() });
		}

		public override IExpression Execute(MathAttributeCollection inAttributes)
		{
			MathAttributeCollection expressionAttribures = new MathAttributeCollection();
			IExpression exprExecutedValue = this.expression.Execute(inAttributes);
			MathType resultType = exprExecutedValue.MathType;
			expressionAttribures.Add(exprExecutedValue);

			// A constant, or an attribute whose final value is a constant, counts as a value;
			// anything else, such as an expression over x, stays symbolic.
			if (!expressionAttribures.IfAllAttributesHaveValues())
				return FillAttributes(new List<IExpression> { exprExecutedValue });

			// When the evaluated argument reports no type, the node's own type, taken from the
			// unevaluated argument, is used instead.
			if (resultType == null)
				resultType = this.MathType;
			if (resultType == null)
				throw new Exception("Type mismatch!");
			// Only integer-typed scalars are folded; for example, a constant 100 under Log becomes
			// the constant 2.
			if (resultType.IsScalar && resultType.PhisicalType == PhisicalMathTypes.Integer)
				return new ScalarConstInt(Calc((exprExecutedValue as ScalarConstInt).Number));
			// Matrices and other element types are not computed here; the evaluated argument is
			// kept inside a new node.
			return FillAttributes(new List<IExpression> { exprExecutedValue });
		}
	}
}
