/*
 * Represents a max over any number of operand expressions and folds it during evaluation. The
 * operands sit in one list that every member reads. The constructors and Add fill it, some of them
 * checking each operand's MathType against the first, and GetMathType reports the first operand's
 * type. Execute evaluates the operands in turn, collapsing integer constants into a single
 * ScalarConstInt and wrapping anything else in nested Max nodes. GetText and the Operands property
 * turn the list into text and back.
 */
using System;
using System.Collections.Generic;
using SYROBEX.MathTree;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Functions
{
    /// <summary>
    /// Max(exprssion1, expression2,expression3,...) - Вычисляет максимальное значение из всех перечисленных expressions
    /// </summary>
    [global ::System.Serializable]
    public class Max: BaseExpression
    {
        #region Члены класса

        /// <summary>
        /// Список выражений для которых необходимо определить максимальное значение
        /// </summary>
        private List<IExpression> operands=new List<IExpression>();
        #endregion


        #region Конструкторы

        /// <param name="collect">Коллекция параметров f(arg,arg,arg)</param>
        public Max(List<IExpression> collect)
        {
            // Copies the references into this node's own list, so later changes to collect do not
            // alter the operands; no type check is made here.
            foreach (IExpression expr in collect)
            {
                this.operands.Add(expr);
            }
        }

        public Max()
            : base()
        { }

        /// <summary>
        /// Two-operand form that Execute uses to build nested nodes; it rejects null but does not
        /// compare the operands' types.
        /// </summary>
        public Max(IExpression left, IExpression right)
        {
            if (left == null || right == null)
            {
                throw new MathArgumentExeption("Missing operand!");
            }

            this.operands.Add(left);
            this.operands.Add(right);
        }

        public Max(IExpression left, IExpression right, params IExpression[] others)
        {
            // Every later operand must share left's MathType; a mismatch between left and right
            // throws Exception, while a mismatch among others throws ArithmeticException.
            if (!left.MathType.Equals(right.MathType))
            {
                throw new Exception(string.Format("Types {0} and {1} incompatibility!", left.MathType.ToString(), right.MathType.ToString()));
            }

            this.operands.Add(left);
            this.operands.Add(right);
            foreach (IExpression expr in others)
            {
                if (!expr.MathType.Equals(left.MathType))
                {
                    throw new ArithmeticException("Max operation can not be performed because of an incompatibility types!");
                }
                this.operands.Add(expr);
            }
        }

        #endregion


        #region IExpression Members

        public override string TypeName
        {
            get { return "max"; }
        }


        /// <summary>
        /// Exposes the operands as text: reading gives each operand's GetText, and assigning parses
        /// each string and replaces the whole list.
        /// </summary>
        public string[] Operands
        {
            get
            {
                List<String> res = new List<string>();
                foreach (IExpression expr in operands)
                {
                    res.Add(expr.GetText());
                }
                return res.ToArray();
            }
            set
            {
                List<IExpression> res = new List<IExpression>();
                foreach (string s in value)
                {
                    res.Add(Parse(s));
                }
                operands = res;
            }
        }

        #endregion


        /// <summary>
        /// Builds a fresh Max from the supplied arguments through the list constructor, so no type
        /// check applies.
        /// </summary>
        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Max(collect);
        }

        public void Add(IExpression expression)
        {
            if (expression == null)
            {
                throw new MathArgumentExeption("Do not set the expression");
            }

            // Compares against this node's MathType, which GetMathType takes from the first
            // operand; a null MathType skips the check.
            if (this.MathType != null && !this.MathType.Equals(expression.MathType))
            {
                throw new MathArgumentExeption("Types of expressions do not match");
            }

            this.operands.Add(expression);
        }

        #region IExpression Members

        /// <summary>
        /// Evaluates the operands left to right, keeping a running result. With operands 3, x, 5
        /// where x stays symbolic, max is 3, then Max(x, 3), then 5 meets a non-constant, so the
        /// result is Max(5, Max(x, 3)). Operands 4, 9 fold to ScalarConstInt 9. No operands give
        /// null, and a single operand gives its evaluated value.
        /// </summary>
        public override IExpression Execute(MathAttributeCollection attributes)
        {

            IExpression max = null;

            foreach (IExpression expr in operands)
            {
                if (max == null)
                {
                    max = expr.Execute(attributes);
                }
                else
                {
                    IExpression exprExecute = expr.Execute(attributes);

                    if (exprExecute is ScalarConstInt && max is ScalarConstInt)
                    {
                        max = new ScalarConstInt(Math.Max((exprExecute as ScalarConstInt).Number, (max as ScalarConstInt).Number));
                    }
                    else
                    {
                        max = new Max(exprExecute, max);
                    }
                }
            }
            return max;
        }

        public override List<IExpression> GetChilds()
        {
            List<IExpression> res = new List<IExpression>();

            foreach (IExpression expr in this.operands)
            {
                res.Add(expr);
            }
            return res;
        }

        #endregion

        protected override MathType GetMathType()
        {
            if (operands != null && operands.Count > 0)
            {
                return operands[0].MathType;
            }
            return null;
        }

        public override MathAttributeCollection GetAttributes()
        {
            MathAttributeCollection res = new MathAttributeCollection();
            foreach (IExpression expr in this.operands)
            {
                res.Add(expr);
            }

            return res;
        }

        #region IExpression Members


        /// <summary>
        /// Rebuilds the copy through Add, so each cloned operand is type-checked against the first
        /// cloned one.
        /// </summary>
        public override IExpression Clone()
        {
            Max max = new Max();
            foreach (IExpression expr in this.operands)
            {
                max.Add(expr.Clone());
            }
            return max;
        }

        /// <summary>
        /// Joins the operand texts with a comma and a space; an empty list yields "max()".
        /// </summary>
        public override string GetText()
        {
            String res = string.Empty;
            for (int i = 0; i < operands.Count; i++)
            {
                if (i == 0)
                {
                    res = operands[i].GetText();
                }
                else
                {
                    res += ", " + operands[i].GetText();
                }
            }

            return String.Format("max({0})", res);
        }

        #endregion
    }
}
