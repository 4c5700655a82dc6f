/*
 * Represents the cotangent of one argument expression, computed as 1 divided by Math.Tan. Execute
 * evaluates the argument. When the result is an integer scalar with all values known, it returns a
 * number. Otherwise it returns a new Ctg over the evaluated argument. The other members expose the
 * single child for listing, cloning, text and rebuilding from a list.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Functions.Trigonometry
{
    [Serializable()]
    public class Ctg : BaseExpression
    {
        /// <summary>
        /// The only child; the node's MathType comes from it.
        /// </summary>
        private IExpression expression;

        public Ctg(IExpression expr)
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
        public Ctg(List<IExpression> collect)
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
        public Ctg()
        {
            expression = new AbstractAttribute();
        }

        public override string TypeName
        {
            get
            {
                return "ctg";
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
            return "ctg(" + this.expression.GetText() + ")";
        }

        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Ctg(collect);
        }

        public override IExpression Clone()
        {
            return new Ctg(expression.Clone());
        }

        /// <summary>
        /// The argument is evaluated first. If it still lacks values, a new Ctg wraps the partly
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
                return new Ctg(execExpr);
            }

            // Reached for non-scalar types and for scalar types other than Integer.
            return new Ctg(execExpr);
        }

        /// <summary>
        /// Works in radians. For 0, Math.Tan returns 0 and the double division gives positive
        /// infinity instead of throwing.
        /// </summary>
        public static ScalarConstInt Calc(ScalarConstInt expr)
        {
            return new ScalarConstInt((1.0 / Math.Tan(expr.Number)));
        }
    }
}
