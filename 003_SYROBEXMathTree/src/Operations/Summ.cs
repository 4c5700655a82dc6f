/*
 * Represents the sum of any number of operands. Execute evaluates them in order and folds each
 * into a running result. Integer scalars are added, matrices combine with scalars or with other
 * matrices through Matrix.CalcSumm, and any other pair becomes a nested two-operand Summ. Operator
 * overloads let a Summ be combined with expressions or plain numbers in C# code. Adding an
 * expression extends a copy of the operand list, while the other overloads build a Subtraction,
 * Mult, Div or Pow node with this Summ on the left.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Operations
{
    [Serializable()]
    public class Summ : BaseExpression
    {
        /// <summary>
        /// Untyped list of operands. Each item is cast to IExpression when read, and the first
        /// operand sets the node's MathType.
        /// </summary>
        ArrayList operands = new ArrayList();
        
        public Summ(){}

        /// <summary>
        /// Copies every item as is, with no null or type checks.
        /// </summary>
        public Summ(List<IExpression> collect)
        {
            foreach (IExpression member in collect)
            {
                this.operands.Add(member);
            }
        }

        /// <summary>
        /// Overload resolution picks this constructor for exactly two operands; both must be
        /// non-null.
        /// </summary>
        public Summ(IExpression left, IExpression right)
        {
            if (left == null || right == null)
            {
                throw new MathArgumentExeption("Missing operand!");
            }

            this.operands.Add(left);
            this.operands.Add(right);
        }

        /// <summary>
        /// Used for three or more operands. Every operand must match left's MathType, otherwise an
        /// exception is thrown.
        /// </summary>
        public Summ(IExpression left, IExpression right, params IExpression[] others)
        {
            if (!left.MathType.Equals(right.MathType))
            {
                throw new Exception(String.Format("Types {0} and {1} incompatibility!",
                    left.MathType.ToString(), right.MathType.ToString()));
            }

            this.operands.Add(left);
            this.operands.Add(right);

            foreach (IExpression expr in others)
            {
                if (!expr.MathType.Equals(left.MathType))
                {
                    throw new ArithmeticException("Addition operation can not be performed because of an incompatibility types!");
                }
                this.operands.Add(expr);
            }
        }

        //Свойства

        public override string TypeName
        {
            get
            {
                return "summ";
            }
        }

        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Summ(collect);
        }

        /// <summary>
        /// For 2 + x + 3 with x unbound this gives 2, then Summ(2, x), then Summ(Summ(2, x), 3).
        /// Once a step yields a Summ, later constants are no longer folded into a number. With no
        /// operands the result is null.
        /// </summary>
        public override IExpression Execute(MathAttributeCollection inAttributes)
        {
            IExpression summ = null;

            foreach (IExpression expr in operands)
            {
                if (summ == null)
                {
                    summ = expr.Execute(inAttributes);
                }
                else
                {
                    var execVal = expr.Execute(inAttributes);
                    if (summ is ScalarConstInt && execVal is ScalarConstInt)
                    {
                        // Both sides are integer scalars, so the running result collapses to one
                        // number.
                        summ = ScalarConstInt.Summ(execVal as ScalarConstInt, summ as ScalarConstInt);
                    }
                    else if (summ is Matrix && execVal is ScalarConstInt)
                    {
                        // A matrix and a scalar go to Matrix.CalcSumm with the matrix first,
                        // whichever side it came from.
                        summ = Matrix.CalcSumm(summ as Matrix, execVal as ScalarConstInt, inAttributes);
                    }
                    else if (execVal is Matrix && summ is ScalarConstInt)
                    {
                        summ = Matrix.CalcSumm(execVal as Matrix, summ as ScalarConstInt, inAttributes);
                    }
                    else if (execVal is Matrix && summ is Matrix)
                    {
                        // For two matrices the newly evaluated one is passed first.
                        summ = Matrix.CalcSumm(execVal as Matrix, summ as Matrix, inAttributes);
                    }
                    else
                    {
                        // Keeps a pair that cannot be reduced as a new two-operand node, with the
                        // running result nested on the left.
                        summ = new Summ(summ, execVal);
                    }
                }
            }

            return summ;
        }

        /// <summary>
        /// Rejects null, and rejects an operand of a different type when the node already reports a
        /// MathType.
        /// </summary>
        public void Add(IExpression expression)
        {
            if (expression == null)
            {
                throw new MathArgumentExeption("Do not set the summed expression");
            }

            if (this.MathType != null && !this.MathType.Equals(expression.MathType))
            {
                throw new MathArgumentExeption("Types of expressions do not match");
            }

            this.operands.Add(expression);
        }
        
        /// <summary>
        /// GetChilds and GetAttributes both list every operand in order.
        /// </summary>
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
                return (operands[0] as IExpression).MathType;
            }
            else
            {
                return null;
            }
        }
        public override MathAttributeCollection GetAttributes()
        {
            MathAttributeCollection att = new MathAttributeCollection();

            foreach(IExpression operand in operands)
            {
                att.Add(operand);
            }

            return att;
        }

        /// <summary>
        /// Rebuilt through Add, so each cloned operand passes the null and type checks again.
        /// </summary>
        public override IExpression Clone()
        {
            Summ addition = new Summ();

            foreach(IExpression expression in operands)
            {
                addition.Add(expression.Clone());
            }

            return addition;
        }

        /// <summary>
        /// String concatenation and formatting show the same expression text as GetText.
        /// </summary>
        public override string ToString()
        {
            return this.GetText();
        }

        /// <summary>
        /// Joins operands with " + " inside parentheses, e.g. (a + b + c), and an empty node gives
        /// ().
        /// </summary>
        public override string GetText()
        {
            string res = string.Empty;
            for (int i = 0; i < operands.Count; i++)
            {
                if (i == 0)
                {
                    res = (operands[i] as IExpression).GetText();
                }
                else
                {
                    res = res + " + " + (operands[i] as IExpression).GetText();
                }
            }
            return string.Format("({0})", res);
        }

        #region operator overloading

        /// <summary>
        /// Appends right to a flat copy of the operands, so the original Summ is unchanged. Add
        /// throws if right is null or of another type.
        /// </summary>
        public static Summ operator +(Summ left, IExpression right)
        {
            Summ res = left.Clone() as Summ;
            res.Add(right);
            return res;
        }

        /// <summary>
        /// The number is wrapped in a ScalarConstInt, and left becomes one operand of a new
        /// two-item Summ. The result nests instead of extending the list, and it shares left
        /// instead of copying it.
        /// </summary>
        public static Summ operator +(Summ left, int right)
        {
            return new Summ(left, new ScalarConstInt(right));
        }

        public static Summ operator +(Summ left, long right)
        {
            return new Summ(left, new ScalarConstInt(right));
        }

        public static Summ operator +(Summ left, double right)
        {
            return new Summ(left, new ScalarConstInt(right));
        }

        public static Summ operator +(Summ left, float right)
        {
            return new Summ(left, new ScalarConstInt(right));
        }

        public static Summ operator +(Summ left, decimal right)
        {
            return new Summ(left, new ScalarConstInt(right));
        }


        /// <summary>
        /// None of the overloads below clone left; each new node refers to this Summ directly.
        /// </summary>
        public static Subtraction operator -(Summ left, IExpression right)
        {
            return new Subtraction(left, right);
        }

        public static Subtraction operator -(Summ left, int right)
        {
            return new Subtraction(left, new ScalarConstInt(right));
        }

        public static Subtraction operator -(Summ left, long right)
        {
            return new Subtraction(left, new ScalarConstInt(right));
        }

        public static Subtraction operator -(Summ left, float right)
        {
            return new Subtraction(left, new ScalarConstInt(right));
        }

        public static Subtraction operator -(Summ left, double right)
        {
            return new Subtraction(left, new ScalarConstInt(right));
        }

        public static Subtraction operator -(Summ left, decimal right)
        {
            return new Subtraction(left, new ScalarConstInt(right));
        }


        public static Mult operator *(Summ left, IExpression right)
        {
            return new Mult(left, right);
        }

        public static Mult operator *(Summ left, int right)
        {
            return new Mult(left, new ScalarConstInt(right));
        }

        public static Mult operator *(Summ left, long right)
        {
            return new Mult(left, new ScalarConstInt(right));
        }

        public static Mult operator *(Summ left, float right)
        {
            return new Mult(left, new ScalarConstInt(right));
        }

        public static Mult operator *(Summ left, double right)
        {
            return new Mult(left, new ScalarConstInt(right));
        }

        public static Mult operator *(Summ left, decimal right)
        {
            return new Mult(left, new ScalarConstInt(right));
        }


        public static Div operator /(Summ left, IExpression right)
        {
            return new Div(left, right);
        }

        public static Div operator /(Summ left, int right)
        {
            return new Div(left, new ScalarConstInt(right));
        }

        public static Div operator /(Summ left, long right)
        {
            return new Div(left, new ScalarConstInt(right));
        }

        public static Div operator /(Summ left, float right)
        {
            return new Div(left, new ScalarConstInt(right));
        }

        public static Div operator /(Summ left, double right)
        {
            return new Div(left, new ScalarConstInt(right));
        }

        public static Div operator /(Summ left, decimal right)
        {
            return new Div(left, new ScalarConstInt(right));
        }


        /// <summary>
        /// C# ^ binds more loosely than + and *, so s + 1 ^ 2 builds a Pow of (s + 1) and 2.
        /// </summary>
        public static Pow operator ^(Summ left, IExpression right)
        {
            return new Pow(left, right);
        }

        public static Pow operator ^(Summ left, int right)
        {
            return new Pow(left, new ScalarConstInt(right));
        }

        public static Pow operator ^(Summ left, long right)
        {
            return new Pow(left, new ScalarConstInt(right));
        }

        public static Pow operator ^(Summ left, float right)
        {
            return new Pow(left, new ScalarConstInt(right));
        }

        public static Pow operator ^(Summ left, double right)
        {
            return new Pow(left, new ScalarConstInt(right));
        }

        public static Pow operator ^(Summ left, decimal right)
        {
            return new Pow(left, new ScalarConstInt(right));
        }

        #endregion
    }
}
