using System;
using System.Collections.Generic;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Operations
{
    /// <summary>
    /// Two-operand node: the common part of Subtraction, Mult, Div and Pow.
    /// </summary>
    [Serializable()]
    public abstract class BinaryOperation : BaseExpression
    {
        private IExpression left;
        private IExpression right;

        protected BinaryOperation()
        {
            this.left = new AbstractAttribute();
            this.right = new AbstractAttribute();
        }

        protected BinaryOperation(IExpression left, IExpression right)
        {
            if (left == null || right == null)
            {
                throw new MathArgumentExeption("Missing operand!");
            }
            this.left = left;
            this.right = right;
        }

        protected BinaryOperation(List<IExpression> collect)
        {
            if (collect.Count < 2)
            {
                throw new MathArgumentExeption("Insufficient attributes!");
            }
            this.left = collect[0];
            this.right = collect[1];
        }

        /// <summary>
        /// Operator sign used by GetText, for example " - ".
        /// </summary>
        protected abstract string Sign { get; }

        /// <summary>
        /// Result for two numbers.
        /// </summary>
        protected abstract double Calc(double a, double b);

        /// <summary>
        /// Result when an operand is a matrix; null when the pair is not handled.
        /// </summary>
        protected virtual IExpression CalcMatrix(IExpression a, IExpression b, MathAttributeCollection inAttributes)
        {
            return null;
        }

        /// <summary>
        /// Two scalar constants are folded into one. Matrix operands are handed to the Matrix
        /// helpers. Any other pair gives a new node of the same kind over the evaluated operands.
        /// </summary>
        public override IExpression Execute(MathAttributeCollection inAttributes)
        {
            IExpression a = this.left.Execute(inAttributes);
            IExpression b = this.right.Execute(inAttributes);

            if (a is ScalarConstInt && b is ScalarConstInt)
            {
                return new ScalarConstInt(Calc((a as ScalarConstInt).Number, (b as ScalarConstInt).Number));
            }
            IExpression res = CalcMatrix(a, b, inAttributes);
            if (res != null)
            {
                return res;
            }
            return FillAttributes(new List<IExpression> { a, b });
        }

        public override List<IExpression> GetChilds()
        {
            return new List<IExpression> { this.left, this.right };
        }

        public override MathAttributeCollection GetAttributes()
        {
            MathAttributeCollection att = new MathAttributeCollection();
            att.Add(this.left);
            att.Add(this.right);
            return att;
        }

        protected override MathType GetMathType()
        {
            return this.left.MathType;
        }

        public override IExpression Clone()
        {
            return FillAttributes(new List<IExpression> { this.left.Clone(), this.right.Clone() });
        }

        /// <summary>
        /// Renders in brackets, for example (a - b).
        /// </summary>
        public override string GetText()
        {
            return string.Format("({0}{1}{2})", this.left.GetText(), Sign, this.right.GetText());
        }
    }
}
