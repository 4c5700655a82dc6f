/*
 * Represents the unary minus of one child expression. The child is held in one field that the
 * constructors and the NegativeExpression setter replace, and that GetChilds, GetAttributes,
 * GetMathType, Clone and GetText read. Execute evaluates the child and negates integer constants
 * and matrices directly, leaving any other result wrapped in a new Negation.
 */
using System;
using System.Collections.Generic;
using SYROBEX.MathTree;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Operations
{

    /// <summary>
    /// (-expression) - Отрицание. Описывает логику работы отрицания
    /// </summary>
    [global ::System.Serializable]
    public class Negation:BaseExpression
    {
        #region Члены класса

        /// <summary>
        /// Отрицаемое выражение
        /// </summary>
        private IExpression negativeExpression;
        #endregion

        #region Конструкторы

        /// <summary>
        /// Создает новый экземпляр класса, описывающий логику работы отрицания
        /// objecta (-expression)
        /// </summary>
        /// <param name="expression">Отрицаемое выражение.</param>
        public Negation(IExpression expression)
        {
            if (expression == null)
            {
                throw new MathArgumentExeption("- Excpression not set!");
            }
            this.negativeExpression = expression;
        }

        /// <summary>
        /// The placeholder AbstractAttribute gives the default node a non-null child, so members
        /// that read it work before a real operand is assigned.
        /// </summary>
        public Negation()
            : base()
        {
            this.negativeExpression = new AbstractAttribute();
        }

        /// <summary>
        /// Uses only the first item; an empty list throws, and a null first item is accepted,
        /// unlike in the single-expression constructor.
        /// </summary>
        public Negation(List<IExpression> collect)
        {
            
            if (collect.Count < 1)
            {
                throw new MathArgumentExeption("Insufficient attributes");
            }
            this.negativeExpression = collect[0];
        }

        #endregion

        #region Свойства, переименывающие функции

        public override string TypeName
        {
            get { return "negation"; }
        }
        #endregion

        #region IExpression Members

        /// <summary>
        /// Берёт исходное выражение
        /// </summary>
        public IExpression NegativeExpression
        {
            get
            {
                return negativeExpression;
            }
            set
            {
                negativeExpression = value;
            }
        }
        /// <summary>
        /// Создаёт и возвращает копию объект данного типа
        /// </summary>
        /// <returns></returns>
        public override IExpression Clone()
        {
            return new Negation(this.negativeExpression.Clone());
        }

        #endregion


        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Negation(collect);
        }

        #region Переписанные методы

        public override List<IExpression> GetChilds()
        {
            List<IExpression> res = new List<IExpression>();

            res.Add(this.negativeExpression);

            return res;
        }

        public override MathAttributeCollection GetAttributes()
        {
             MathAttributeCollection res=new MathAttributeCollection();

             res.Add(this.negativeExpression);
             return res;
        }

        protected override MathType GetMathType()
        {
            return this.negativeExpression.MathType;
        }

        #endregion

        #region IExpression Members

        public override IExpression Execute(MathAttributeCollection inAttributes)
        {
            IExpression value = this.negativeExpression.Execute(inAttributes);

            // Sets Number on the object that the child's Execute returned and returns that same
            // object, so 5 becomes -5 without a new node being created.
            if (value is ScalarConstInt)
            {
                ScalarConstInt constant = value as ScalarConstInt;
                constant.Number = constant.Number * (-1);
                return constant;
            }
            // Matrices are negated by multiplying them by the constant -1 and evaluating the
            // product with the same attributes.
            if (value is Matrix)
            {
                Matrix matrix = Matrix.CalcMult(value as Matrix, new ScalarConstInt(-1), inAttributes);
                return matrix.Execute(inAttributes);
            }
            // Any other result stays symbolic, wrapping the evaluated child rather than the
            // original one.
            return new Negation(value);
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Prefixes the child's text with a minus and adds no brackets of its own.
        /// </summary>
        public override string GetText()
        {
            return "-" + this.negativeExpression.GetText();
        }

        #endregion
    }
}
