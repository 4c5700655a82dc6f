/*
 * Represents a minimum over any number of operand expressions. Execute evaluates the operands in
 * order and folds them pairwise. Two integer scalars collapse to the smaller value, and any other
 * pair is wrapped in a new two-operand Min, so a partly evaluated result is a nested chain.
 * Operands can also be read and replaced as text, and each string is parsed back into an
 * expression.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Reflection;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Functions
{
    [Serializable()]
    public class Min : BaseExpression
    {
        /// <summary>
        /// Operands in insertion order; the first one sets the node's MathType.
        /// </summary>
        List<IExpression> operands = new List<IExpression>();

        /// <summary>
        /// Copies every item as is, with no null or type checks.
        /// </summary>
        public Min(System.Collections.Generic.List<IExpression> collect)
        {
            foreach (IExpression member in collect)
            {
                operands.Add(member);
            }
        }

        public Min()
        {
        }

        /// <summary>
        /// Overload resolution picks this constructor for exactly two operands; both must be
        /// non-null.
        /// </summary>
        public Min(IExpression left, IExpression right)
        {
            if (left == null || right == null)
            {
                throw new MathArgumentExeption("Missing operand!");
            }

            operands.Add(left);
            operands.Add(right);
        }

        /// <summary>
        /// Used for three or more operands. Every further operand must match left's MathType,
        /// otherwise an ArithmeticException is thrown.
        /// </summary>
        public Min(IExpression left, IExpression right, params IExpression[] others)
        {
            if (!left.MathType.Equals(right.MathType))
            {
                throw new Exception(String.Format("Types {0} and {1} incompatibility!",
                    left.MathType.ToString(), right.MathType.ToString()));
            }

            operands.Add(left);
            operands.Add(right);

            foreach (IExpression expr in others)
            {
                if (!expr.MathType.Equals(left.MathType))
                {
                    throw new ArithmeticException("Min operation can not be performed because of an incompatibility types!");
                }
                this.operands.Add(expr);
            }
        }

        public override string TypeName
        {
            get
            {
                return "min";
            }
        }
        
        /// <summary>
        /// The getter returns each operand's GetText. The setter parses each string with
        /// BaseExpression.Parse and replaces the whole list.
        /// </summary>
        public string[] Operands
        {
            get
            {
                List<string> inOperands = new List<string>();

                foreach(IExpression expr in operands)
                {
                    inOperands.Add(expr.GetText());
                }

                return inOperands.ToArray();
            }
            set
            {
                List<IExpression> inExpList = new List<IExpression>();
                foreach (string str in value)
                {
                    inExpList.Add(BaseExpression.Parse(str));
                }

                this.operands = inExpList;
            }
        }
        
        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Min(collect);
        }

        /// <summary>
        /// Rejects null, and rejects an operand of a different type when the node already reports a
        /// MathType; with a null MathType any type is accepted.
        /// </summary>
        public void Add(IExpression expression)
        {
            if (expression == null)
            {
                throw new MathArgumentExeption("Do not set the expression");
            }

            if (this.MathType != null && !this.MathType.Equals(expression.MathType))
            {
                throw new MathArgumentExeption("Types of expressions do not match");
            }

            operands.Add(expression);
        }

        /// <summary>
        /// Folds from the left. For min(3, x, 1) with x unbound this gives 3, then Min(x, 3), then
        /// Min(1, Min(x, 3)), because a Min result is not an integer scalar. With no operands the
        /// result is null.
        /// </summary>
        public override IExpression Execute(MathAttributeCollection attributes)
        {
            IExpression min = null;
            foreach(IExpression expr in operands)
            {
                if (min == null)
                {
                    min = expr.Execute(attributes);
                }
                else
                {
                    var res = expr.Execute(attributes);
                    if (res is ScalarConstInt && min is ScalarConstInt)
                    {
                        min = new ScalarConstInt(Math.Min((res as ScalarConstInt).Number, (min as ScalarConstInt).Number));
                    }
                    else
                    {
                        // The new operand goes first, so the nesting lists operands in reverse
                        // order.
                        min = new Min(res, min);
                    }
                }
            }

            return min;
        }

        public override List<IExpression> GetChilds()
        {
            List<IExpression> childs = new List<IExpression>();

            foreach (IExpression operand in operands)
            {
                childs.Add(operand);
            }

            return childs;
        }
        
        /// <summary>
        /// Null for an empty node; otherwise the first operand's type.
        /// </summary>
        protected override MathType GetMathType()
        {
            if (operands != null && operands.Count > 0)
            {
                return (operands[0]).MathType;
            }
            else
            {
                return null;
            }
        }

        public override MathAttributeCollection GetAttributes()
        {
            MathAttributeCollection att = new MathAttributeCollection();

            foreach (IExpression operand in operands)
            {
                att.Add(operand);
            }

            return att;
        }

        /// <summary>
        /// Builds the copy through Add, so each cloned operand passes the null and type checks
        /// again.
        /// </summary>
        public override IExpression Clone()
        {
            Min copy = new Min();

            foreach (IExpression expression in operands)
            {
                copy.Add(expression.Clone());
            }

            return copy;
        }

        /// <summary>
        /// Joins operands with ", " inside min(...), and an empty node gives min().
        /// </summary>
        public override string GetText()
        {
            string res = string.Empty;
            for (int i = 0; i < operands.Count; i++)
            {
                if (i == 0)
                {
                    res = operands[i].GetText();
                }
                else
                {
                    res = res + ", " + operands[i].GetText();
                }
            }
            return string.Format("min({0})", res);
        }
    }
}
