/*
 * Builds expression-tree nodes for integrals. IndefiniteIntegral holds an integrand and an
 * integration variable, and when executed it only returns a copy of itself. DefiniteIntegral adds
 * upper and lower limits and its Execute evaluates all four children first. For a constant
 * integrand it returns a product. When the limits are integer scalars and the evaluated integrand
 * equals the evaluated variable, it returns a trapezoid-rule sum. Otherwise the base Execute
 * returns a copy of the unevaluated node. Children are kept and listed as integrand, variable,
 * upper limit, lower limit, and the list constructors and FillAttributes rely on that order.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using SYROBEX.MathTree.Types;
using SYROBEX.MathTree;

namespace SYROBEX.MathTree.Functions
{
    [Serializable()]
    public class IndefiniteIntegral : BaseExpression
    {
        /// <summary>
        /// Integrand; the integral's MathType is taken from it.
        /// </summary>
        protected IExpression mainValue;
        protected BaseAttribute integrVar;

        /// <summary>
        /// Both arguments are required; a null for either throws before any field is set.
        /// </summary>
        public IndefiniteIntegral(IExpression expression, BaseAttribute variable)
        {
            if (expression == null)
            {
                throw new MathArgumentExeption("Expression not set");
            }

            if (variable == null)
            {
                throw new MathArgumentExeption("Variable not set");
            }

            this.mainValue = expression;
            this.integrVar = variable;
        }

        /// <summary>
        /// Reads the integrand from index 0 and the variable from index 1, ignoring further items.
        /// If item 1 is not a BaseAttribute, the as cast stores null as the variable. A list with
        /// fewer than two items throws.
        /// </summary>
        public IndefiniteIntegral(List<IExpression> collect)
        {
            if (collect.Count < 2)
            {
                throw new MathArgumentExeption("Insufficient attributes!");
            }

            this.mainValue = collect[0];
            this.integrVar = collect[1] as BaseAttribute;
        }

        /// <summary>
        /// Fills both slots with AbstractAttribute placeholders so the node has non-null children
        /// before real ones are supplied.
        /// </summary>
        public IndefiniteIntegral()
        {
            this.mainValue = new AbstractAttribute();
            this.integrVar = new AbstractAttribute();
        }

        public override string TypeName
        {
            get
            {
                return "indefiniteIntegral";
            }
        }

        public IExpression Expression
        {
            get
            {
                return this.mainValue;
            }
        }

        public BaseAttribute Variable
        {
            get
            {
                return this.integrVar;
            }
        }

        public override List<IExpression> GetChilds()
        {
            List<IExpression> childs = new List<IExpression>();
            childs.Add(mainValue);
            childs.Add(integrVar);
            return childs;
        }

        /// <summary>
        /// Only the integrand is reported here; the variable appears in GetChilds but is left out
        /// of the attributes.
        /// </summary>
        public override MathAttributeCollection GetAttributes()
        {
            MathAttributeCollection att = new MathAttributeCollection();
            att.Add(this.mainValue);
            return att;
        }

        protected override MathType GetMathType()
        {
            return mainValue.MathType;
        }

        public override string GetText()
        {
            return "indefiniteIntegral(" + this.mainValue.GetText() + "," + this.integrVar.GetText() + ")";
        }

        /// <summary>
        /// Builds a fresh node from the list rather than changing this one, so the list must follow
        /// the GetChilds order.
        /// </summary>
        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new IndefiniteIntegral(collect);
        }

        public override IExpression Clone()
        {
            return new IndefiniteIntegral(mainValue.Clone(), integrVar.Clone() as BaseAttribute);
        }

        /// <summary>
        /// No symbolic integration happens: the result is a new node built from clones of both
        /// children, and the attributes are not used.
        /// </summary>
        public override IExpression Execute(MathAttributeCollection attributes)
        {
            return Clone();
        }
    }

    [Serializable()]
    public class DefiniteIntegral : IndefiniteIntegral
    {
        /// <summary>
        /// The limits are kept as upper then lower, and GetChilds, GetText and the list constructor
        /// all keep that order.
        /// </summary>
        private IExpression upperLimit;
        private IExpression lowerLimit;

        public DefiniteIntegral(IExpression expression, BaseAttribute variable, IExpression upperLim, IExpression lowerLim)
            : base(expression, variable)
        {
            if (upperLim == null || lowerLim == null)
            {
                throw new MathArgumentExeption("Argument can`t be null");
            }

            this.upperLimit = upperLim;
            this.lowerLimit = lowerLim;
        }

        /// <summary>
        /// The parameterless base constructor runs first and sets placeholders, which the four
        /// assignments below replace. Items are read as integrand, variable, upper limit, lower
        /// limit; a non-BaseAttribute at index 1 becomes a null variable.
        /// </summary>
        public DefiniteIntegral(List<IExpression> collect)
        {
            if (collect.Count < 4)
            {
                throw new MathArgumentExeption("Insufficient attributes!");
            }

            this.mainValue = collect[0];
            this.integrVar = collect[1] as BaseAttribute;
            this.upperLimit = collect[2];
            this.lowerLimit = collect[3];
        }

        /// <summary>
        /// The base parameterless constructor supplies placeholders for the integrand and variable,
        /// and this one adds them for the two limits.
        /// </summary>
        public DefiniteIntegral()
        {
            this.upperLimit = new AbstractAttribute();
            this.lowerLimit = new AbstractAttribute();
        }

        public IExpression UpperLimit
        {
            get
            {
                return this.upperLimit;
            }
        }

        public IExpression LowerLimit
        {
            get
            {
                return this.lowerLimit;
            }
        }

        public override string TypeName
        {
            get
            {
                return "integral";
            }
        }

        public override List<IExpression> GetChilds()
        {
            List<IExpression> childs = new List<IExpression>();
            childs.Add(mainValue);
            childs.Add(integrVar);
            childs.Add(upperLimit);
            childs.Add(lowerLimit);
            return childs;
        }

        /// <summary>
        /// Writes the upper limit before the lower, matching the order the list constructor reads
        /// them in.
        /// </summary>
        public override string GetText()
        {
            return "integral(" + this.mainValue.GetText() + "," + this.integrVar.GetText() + "," + this.upperLimit.GetText() + ", " + this.lowerLimit.GetText() + ")";
        }

        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new DefiniteIntegral(collect);
        }

        public override IExpression Clone()
        {
            return new DefiniteIntegral(mainValue.Clone(), integrVar.Clone() as BaseAttribute, upperLimit.Clone(), lowerLimit.Clone());
        }

        public override IExpression Execute(MathAttributeCollection attributes)
        {
            MathAttributeCollection att = new MathAttributeCollection();

            // All four children are evaluated against the caller's attributes before any case is
            // chosen, so limits given as expressions are reduced first.
            IExpression execMainVal = this.mainValue.Execute(attributes);
            IExpression varExec     = this.integrVar.Execute(attributes);
            IExpression upperExec   = this.upperLimit.Execute(attributes);
            IExpression lowerExec   = this.lowerLimit.Execute(attributes);

            // A constant integrand over constant limits is the constant times the interval length.
            if (execMainVal is ScalarConstInt && upperExec is ScalarConstInt && lowerExec is ScalarConstInt)
            {
                // For integrand 3 with upper 5 and lower 1 this gives 3*(5-1)=12; swapping the
                // limits gives -12.
                return new ScalarConstInt((execMainVal as ScalarConstInt).Number * ((upperExec as ScalarConstInt).Number - (lowerExec as ScalarConstInt).Number));
            }

            att.Add(execMainVal);

            // The numeric path runs only when both limits are integer scalars and the evaluated
            // integrand equals the evaluated variable.
            if (upperExec is ScalarConstInt && lowerExec is ScalarConstInt && att.Count == 1 && att[0].Equals(varExec))
            {
                double area = 0;
                double trapezoid = 0;
                double x = 0;

                double b = (upperExec as ScalarConstInt).Number;
                double a = (lowerExec as ScalarConstInt).Number;
                // About 1000 steps per unit of interval length, so each step is at most 0.001
                // wide. For a=0 and b=2 that gives steps=2000 and h=0.001; for b below a the steps
                // go down, and the result is negated.
                double steps = Math.Ceiling(Math.Abs(1000 * (b - a)));

                // На сколько маленький промежуток dx
                double h = (b - a) / steps;
                x = a;

                double y = 0;
                double yPlusDx = 0;
                
                // Holds the caller's attributes plus a variable named after integrVar. The loop
                // changes only that variable's Value, so each Execute call below sees the current
                // x.
                MathAttributeCollection collect = new MathAttributeCollection();
                collect.AddRange(attributes);
                ScalarAttrInt variable = new ScalarAttrInt(integrVar.Name);
                collect.Add(variable);

                // Each step moves x forward by h, evaluates y there and adds the trapezoid area
                // h*(y_prev+y)/2. y starts at f(a).
                variable.Value = new ScalarConstInt(x);
                // When a equals b, steps is 0, the loop never runs and the result is 0. For a=0
                // and b=2 with integrand x, the 2000 trapezoids sum to about 2.
                y = (execMainVal.Execute(collect) as ScalarConstInt).Number;
                for (int i = 0; i < steps; i++)
                {
                    x = x + h;

                    variable.Value = new ScalarConstInt(x);

                    // If the integrand does not evaluate to an integer scalar, the as cast gives
                    // null and reading Number throws.
                    yPlusDx = (execMainVal.Execute(collect) as ScalarConstInt).Number;
                    trapezoid = h * (yPlusDx + y) / 2;
                    area = area + trapezoid;
                    y = yPlusDx;
                }
                return new ScalarConstInt(area);
            }
            else
            {
                // IndefiniteIntegral.Execute calls the virtual Clone, so this returns a
                // DefiniteIntegral copy of the unevaluated node and drops the evaluated children
                // computed above.
                return base.Execute(attributes);
            }
        }
    }
}
