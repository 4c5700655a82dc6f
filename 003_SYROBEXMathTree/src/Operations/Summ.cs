using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Operations
{
    /// <summary>
    /// Sum node over any number of operands that share the first operand's type.
    /// </summary>
    [Serializable()]
    public class Summ : BaseExpression
    {
        ArrayList operands = new ArrayList();
        
        public Summ(){}

        public Summ(List<IExpression> collect)
        {
            foreach (IExpression member in collect)
            {
                this.operands.Add(member);
            }
        }

        /// <summary>
        /// Both operands are required; null throws before anything is stored.
        /// </summary>
        public Summ(IExpression int1, IExpression int2)
        {
            if (int1 == null || int2 == null)
            {
                throw new MathArgumentExeption("Missing operand!");
            }

            this.operands.Add(int1);
            this.operands.Add(int2);
        }

        /// <summary>
        /// Extra operands must all have the first operand's MathType or the constructor throws.
        /// </summary>
        public Summ(IExpression int1, IExpression int2, params IExpression[] intParams)
        {
            if (!int1.MathType.Equals(int2.MathType))
            {
                throw new Exception(String.Format("Types {0} and {1} incompatibility!",
                    int1.MathType.ToString(), int2.MathType.ToString()));
            }

            this.operands.Add(int1);
            this.operands.Add(int2);

            foreach (IExpression expr in intParams)
            {
                if (!expr.MathType.Equals(int1.MathType))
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
        /// Folds operands left to right. Two scalar constants are added together, for example 2 and
        /// 3 give 5. A matrix combined with a scalar or another matrix is handed to
        /// Matrix.CalcSumm. Any other pair is wrapped in a new two-operand Summ. With no operands
        /// the result is null.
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
                        summ = ScalarConstInt.Summ(execVal as ScalarConstInt, summ as ScalarConstInt);
                    }
                    else if (summ is Matrix && execVal is ScalarConstInt)
                    {
                        summ = Matrix.CalcSumm(summ as Matrix, execVal as ScalarConstInt, inAttributes);
                    }
                    else if (execVal is Matrix && summ is ScalarConstInt)
                    {
                        summ = Matrix.CalcSumm(execVal as Matrix, summ as ScalarConstInt, inAttributes);
                    }
                    else if (execVal is Matrix && summ is Matrix)
                    {
                        summ = Matrix.CalcSumm(execVal as Matrix, summ as Matrix, inAttributes);
                    }
                    else
                    {
                        summ = new Summ(summ, execVal);
                    }
                }
            }

            return summ;
        }

        public void Add(IExpression expression)
        {
            if (expression == null)
            {
                throw new MathArgumentExeption("Do not set the summed expression");
            }

            // The type check only starts once an operand exists; the first operand sets the type.
            if (this.MathType != null && !this.MathType.Equals(expression.MathType))
            {
                throw new MathArgumentExeption("Types of expressions do not match");
            }

            this.operands.Add(expression);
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

        protected override MathType GetMathType()
        {
            if (operands != null && operands.Count > 0)
            {
                IExpression expres = operands[0] as IExpression;
                return expres.MathType;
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
        /// Deep copy through Add, so the type check runs again on each cloned operand.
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

        public override string ToString()
        {
            return this.GetText();
        }

        /// <summary>
        /// Renders in brackets with " + " between operands, for example (a + b); an empty sum gives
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
        /// Appends the operand to a clone, so the left Summ is never changed. Add's type check
        /// applies to the new operand.
        /// </summary>
        public static Summ operator +(Summ int1, IExpression int2)
        {
            Summ res = int1.Clone() as Summ;
            res.Add(int2);
            return res;
        }

        /// <summary>
        /// Numeric right-hand operands nest the whole sum as a single operand instead of flattening
        /// it.
        /// </summary>
        public static Summ operator +(Summ int1, int int2)
        {
            return new Summ(int1, new ScalarConstInt(int2));
        }

        public static Summ operator +(Summ int1, long int2)
        {
            return new Summ(int1, new ScalarConstInt(int2));
        }

        public static Summ operator +(Summ int1, double int2)
        {
            return new Summ(int1, new ScalarConstInt(int2));
        }

        public static Summ operator +(Summ int1, float int2)
        {
            return new Summ(int1, new ScalarConstInt(int2));
        }

        public static Summ operator +(Summ int1, decimal int2)
        {
            return new Summ(int1, new ScalarConstInt(int2));
        }


        public static Subtraction operator -(Summ int1, IExpression int2)
        {
            return new Subtraction(int1, int2);
        }

        public static Subtraction operator -(Summ int1, int int2)
        {
            return new Subtraction(int1, new ScalarConstInt(int2));
        }

        public static Subtraction operator -(Summ int1, long int2)
        {
            return new Subtraction(int1, new ScalarConstInt(int2));
        }

        public static Subtraction operator -(Summ int1, float int2)
        {
            return new Subtraction(int1, new ScalarConstInt(int2));
        }

        public static Subtraction operator -(Summ int1, double int2)
        {
            return new Subtraction(int1, new ScalarConstInt(int2));
        }

        public static Subtraction operator -(Summ int1, decimal int2)
        {
            return new Subtraction(int1, new ScalarConstInt(int2));
        }


        public static Mult operator *(Summ int1, IExpression int2)
        {
            return new Mult(int1, int2);
        }

        public static Mult operator *(Summ int1, int int2)
        {
            return new Mult(int1, new ScalarConstInt(int2));
        }

        public static Mult operator *(Summ int1, long int2)
        {
            return new Mult(int1, new ScalarConstInt(int2));
        }

        public static Mult operator *(Summ int1, float int2)
        {
            return new Mult(int1, new ScalarConstInt(int2));
        }

        public static Mult operator *(Summ int1, double int2)
        {
            return new Mult(int1, new ScalarConstInt(int2));
        }

        public static Mult operator *(Summ int1, decimal int2)
        {
            return new Mult(int1, new ScalarConstInt(int2));
        }


        public static Div operator /(Summ int1, IExpression int2)
        {
            return new Div(int1, int2);
        }

        public static Div operator /(Summ int1, int int2)
        {
            return new Div(int1, new ScalarConstInt(int2));
        }

        public static Div operator /(Summ int1, long int2)
        {
            return new Div(int1, new ScalarConstInt(int2));
        }

        public static Div operator /(Summ int1, float int2)
        {
            return new Div(int1, new ScalarConstInt(int2));
        }

        public static Div operator /(Summ int1, double int2)
        {
            return new Div(int1, new ScalarConstInt(int2));
        }

        public static Div operator /(Summ int1, decimal int2)
        {
            return new Div(int1, new ScalarConstInt(int2));
        }


        public static Pow operator ^(Summ int1, IExpression int2)
        {
            return new Pow(int1, int2);
        }

        public static Pow operator ^(Summ int1, int int2)
        {
            return new Pow(int1, new ScalarConstInt(int2));
        }

        public static Pow operator ^(Summ int1, long int2)
        {
            return new Pow(int1, new ScalarConstInt(int2));
        }

        public static Pow operator ^(Summ int1, float int2)
        {
            return new Pow(int1, new ScalarConstInt(int2));
        }

        public static Pow operator ^(Summ int1, double int2)
        {
            return new Pow(int1, new ScalarConstInt(int2));
        }

        public static Pow operator ^(Summ int1, decimal int2)
        {
            return new Pow(int1, new ScalarConstInt(int2));
        }

        #endregion
    }
}
