/*
 * Represents the remainder of one expression divided by another and folds it to a constant when it
 * can. The dividend and the divisor are two fields that the constructors set and that GetChilds,
 * GetAttributes, GetText and Clone use in that order, dividend first. Execute evaluates both
 * operands, and when they carry values of the same scalar integer type it hands the constants to
 * the static Calc. In every other case it returns a new Mod over the evaluated operands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SYROBEX.MathTree;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Functions
{

    /// <summary>
    /// Mod(integer expr, integer n) - Возвращает остаток от деления на n
    /// </summary>
    [global ::System.Serializable]
    public class Mod:BaseExpression
    {
        #region Члены класса

        /// <summary>
        /// Выражение Expr
        /// </summary>
        private IExpression expression;

        /// <summary>
        /// Делитель n
        /// </summary>
        private IExpression n;

        #endregion

        #region Конструкторы
       
        /// <summary>
        /// Both slots start as AbstractAttribute placeholders, so GetText, Clone and GetMathType
        /// have non-null operands to work on.
        /// </summary>
        public Mod():base()
        {
            this.expression = new AbstractAttribute();
            this.n = new AbstractAttribute();
        }
        
        public Mod(IExpression expr, IExpression n)
        {
            this.expression = expr;
            this.n = n;
        }

        /// <summary>
        /// Takes the first two items as dividend and divisor; fewer than two throws, and extra
        /// items are ignored. FillAttributes relies on this.
        /// </summary>
        public Mod(List<IExpression> collect)
        {
            if (collect.Count < 2)
            {
                throw new MathArgumentExeption("Insufficient attributes!");
            }
            this.expression = collect[0];
            this.n = collect[1];
        }

        #endregion

        #region Свойства, переименывающие функции

        public override string TypeName
        {
            get { return "mod"; }
        }
        #endregion
    
        #region Методы

         #region членные методы

        /// <summary>
        /// Выражение Expr
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IExpression Expression 
        {
            get 
            {
                return expression;
            }
        }
        /// <summary>
        /// Делитель n
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IExpression Modulus 
        {
            get
            {
                return n;
            }
        }
        #endregion

        #region Переписанные методы
        public override List<IExpression> GetChilds()
        {
            List<IExpression> childIExpressions=new List<IExpression>();
            childIExpressions.Add(this.expression);
            childIExpressions.Add(this.n);
            return childIExpressions;
        }
        #endregion

        #region Добавление некоторой функциональности

        public override MathAttributeCollection GetAttributes()
        {
            MathAttributeCollection res=new MathAttributeCollection();
            res.Add(this.expression);
            res.Add(this.n);
            return res;
        }

        /// <summary>
        /// The node's type is the dividend's type; the divisor's type plays no part here.
        /// </summary>
        protected override MathType GetMathType()
        {
            return this.expression.MathType;
        }

        public override string GetText()
        {
            return "mod("+this.expression.GetText()+", "+ this.n.GetText()+")";
        }

        #endregion

        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Mod(collect);
        }

        #region IExpression Members

        public override IExpression Clone()
        {
            return new Mod(this.expression.Clone(), this.n.Clone());
        }

        public override IExpression Execute(MathAttributeCollection inAttributes)
        {
            MathAttributeCollection attrCollect=new MathAttributeCollection();
            MathType resType=null;

            // Both operands are evaluated first; the result type is taken from the divisor, the
            // last one evaluated, and folds only when the value has the same type.
            IExpression exec1 = this.expression.Execute(inAttributes);
            attrCollect.Add(exec1);
            
            resType = exec1.MathType;

            IExpression exec2 = this.n.Execute(inAttributes);
            resType = exec2.MathType;
            attrCollect.Add(exec2);

            // Folding needs every collected value to be present. resType falls back to this node's
            // own type, and a type that is still unknown throws. The fold also requires resType to
            // be a scalar integer equal to the dividend's type; any other combination keeps a
            // symbolic Mod.
            if (attrCollect.IfAllAttributesHaveValues())
            {
                if (resType == null)
                {
                    resType = this.MathType;
                }
                if (resType == null)
                {
                    throw new Exception("Type mismatch");
                }
                if (resType.IsScalar && resType.PhisicalType == PhisicalMathTypes.Integer && resType.Equals(exec1.MathType))
                {
                    return Calc(exec1 as ScalarConstInt, exec2 as ScalarConstInt);
                }
            }
            else
            {
                return new Mod(exec1, exec2);
            }

            return new Mod(exec1, exec2);
        }

        #endregion
        
        /// <summary>
        /// Uses the C# % operator, whose result takes the dividend's sign: 17 mod 5 gives 2, and -7
        /// mod 3 gives -1.
        /// </summary>
        public static ScalarConstInt Calc(ScalarConstInt expr,ScalarConstInt n)
        {
            return new ScalarConstInt(expr.Number%n.Number);
        }

        #endregion
    
    }
}
