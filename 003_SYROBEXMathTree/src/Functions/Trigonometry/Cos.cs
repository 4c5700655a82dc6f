/*
 * Represents the cosine of one argument expression. Execute evaluates the argument. When the
 * result is an integer scalar with all values known, it returns the number from Math.Cos.
 * Otherwise it returns a new Cos over the evaluated argument. The other members expose the single
 * child for listing, cloning, text and rebuilding from a list.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Functions.Trigonometry
{
    [Serializable()]
    public class Cos : BaseExpression
    {
        /// <summary>
        /// The only child; the node's MathType comes from it.
        /// </summary>
        private IExpression expression;

        public Cos(IExpression expr)
        {
            if (expr == null)
            {
                throw new MathArgumentExeption("Expression not set");
            }
            this.expression = expr;
        }

        /// <summary>
        /// Takes the first item and ignores any others. An empty list throws, and a null first item
        /// is stored as is.
        /// </summary>
        public Cos(List<IExpression> collect)
        {
            if (collect.Count < 1)
            {
                throw new MathArgumentExeption("Insufficient attributes!");
            }

            this.expression = collect[0];
        }

        /// <summary>
        /// Uses an AbstractAttribute placeholder so the node never starts with a null argument.
        /// </summary>
        public Cos()
        {
            expression = new AbstractAttribute();
        }

        public override string TypeName
        {
            get
            {
                return "cos";
            }
        }

        public IExpression Expression
        {
            get
            {
                return this.expression;
            }
        }

        public override List<IExpression> GetChilds()
        {
            List<IExpression> childs = new List<IExpression>();
            childs.Add(expression);
            return childs;
        }

        public override MathAttributeCollection GetAttributes()
        {
            MathAttributeCollection att = new MathAttributeCollection();
            att.Add(this.expression);
            return att;
        }

        protected override MathType GetMathType()
        {
            return expression.MathType;
        }

        public override string GetText()
        {
            return "cos(" + this.expression.GetText() + ")";
        }

        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Cos(collect);
        }

        public override IExpression Clone()
        {
            return new Cos(expression.Clone());
        }

        /// <summary>
        /// The argument is evaluated first. If it still lacks values, a new Cos wraps the partly
        /// evaluated argument. If it has values, an integer scalar is computed and any other type
        /// returns a new node over the evaluated argument.
        /// </summary>
        public override IExpression Execute(MathAttributeCollection inAttributes)
        {
            MathAttributeCollection att = new MathAttributeCollection();
            MathType attrType = null;
            // Evaluating first lets the value check below look at the reduced argument rather than
            // the original one.
            var execExpr = expression.Execute(inAttributes);
            attrType = execExpr.MathType;
            att.Add(execExpr);

            if (att.IfAllAttributesHaveValues())
            {
                // Falls back to the MathType of the unevaluated argument when the evaluated one
                // has none.
                if (attrType == null)
                {
                    attrType = this.MathType;
                }

                if (attrType == null)
                {
                    throw new Exception("Type mismatch");
                }

                if (attrType.IsScalar)
                {
                    switch (attrType.PhisicalType)
                    {
                        case PhisicalMathTypes.Integer:
                            // If the evaluated argument is not a ScalarConstInt, the as cast
                            // passes null and Calc throws when it reads Number.
                            return Calc(execExpr as ScalarConstInt);
                    }
                }
            }
            else
            {
                return new Cos(execExpr);
            }

            // Reached for non-scalar types and for scalar types other than Integer.
            return new Cos(execExpr);
        }

        /// <summary>
        /// Math.Cos works in radians, so an argument of 0 gives 1.
        /// </summary>
        public static ScalarConstInt Calc(ScalarConstInt expr)
        {
            return new ScalarConstInt(Math.Cos(expr.Number));
        }
    }
}
