/*
 * Builds expression tree nodes on request for a parser: numeric constants, named attributes,
 * function calls, precomputed sub-expressions and binary operators. The three collections passed
 * to the constructor are kept by reference and shared with the caller. Attributes are cached by
 * name, so once created a name maps to one shared object; functions are looked up by name, and
 * sub-expressions by a Guid key. Binary operators are chosen by small integer flags, and unknown
 * flags give null.
 */
using System;
using System.Collections.Generic;

using SYROBEX.MathTree.Functions;
using SYROBEX.MathTree.Types;
using SYROBEX.MathTree.Operations;

using SYROBEX.MathTree.MetaData;



namespace SYROBEX.MathTree.Parser
{
    public class EditBoxparserHelper
    {
        public IExpression root;
        private Dictionary<Guid, IExpression> childExpressionDictionary;
        private FunctionDictionary functionCollection;
        private MathAttributeCollection globalAttributesCache;

        public EditBoxparserHelper(Dictionary<Guid, IExpression> childExpressions, FunctionDictionary funcCollect, MathAttributeCollection controlAttrCache)
        {
            childExpressionDictionary = childExpressions;
            functionCollection = funcCollect;
            globalAttributesCache = controlAttrCache;
        }

        public ScalarConstInt CreateScalarConstInt(string number, bool minus)
        {
            if (minus)
            {
                number = "-" + number;
            }
            return new ScalarConstInt(number);
        }

        /// <summary>
        /// When the number text equals the attribute name, only the constant is returned; otherwise
        /// the result is the constant times the attribute.
        /// </summary>
        public IExpression CreateMult(string number, string attributeName, bool minus)
        {
            if (number.Equals(attributeName))
            {
                return this.CreateScalarConstInt(number, minus);
            }
            return new Mult(this.CreateScalarConstInt(number, minus), this.CreateAttribute(attributeName));
        }

        public void Test()
        {
        }

        /// <summary>
        /// The attribute may come from the shared cache, so assigning Value here changes it for
        /// every expression that uses that name.
        /// </summary>
        public BaseAttribute CreateAssignedAttribute(string attributeName, IExpression value)
        {
            BaseAttribute attribute = this.CreateAttribute(attributeName);
            attribute.Value = value;
            return attribute;
        }

        public BaseAttribute CreateAttribute(string identName)
        {
            BaseAttribute cached = globalAttributesCache.GetAttributeByName(identName);
            if (cached != null)
            { 
                return cached; 
            }

            AbstractAttribute attribute = new AbstractAttribute(identName);
            globalAttributesCache.Add(attribute);            
            return attribute;
        }

        /// <summary>
        /// With no parameters the name is read as an attribute, even if a function has that name.
        /// Otherwise the built-in Expression is preferred over UserFunction. A missing name throws
        /// InvalidNameException, and a function with neither gives null.
        /// </summary>
        public IExpression CreateAttributeOrFunction(string identName, List<IExpression> functionParams,int flag)
        {
            if (functionParams == null || functionParams.Count == 0)
            {
                return this.CreateAttribute(identName);
            }

            BaseFunction func = functionCollection.GetFunctionByName(identName);
            if (func == null)
            {
                throw new InvalidNameException("Function is not found! Function name: " + identName);
            }

            IExpression expr = func.Expression;
            if (func.Expression == null)
            {
                expr = func.UserFunction as IExpression;
            }
            if(expr==null)
            {
                return null;
            }

            if (!(expr is BaseExpression))
            {
                return expr.Clone();
            }


            BaseExpression functionExpr = expr as BaseExpression;
            // Берем параметры функции из коллекции аттрибутов
            MathAttributeCollection functionAttrCollect = functionExpr.GetAttributes();

            // Built-in functions build a new node from the arguments through FillAttributes. User
            // functions instead substitute the arguments for the function's own attributes
            // pairwise: attributes a, b with arguments (1) replace only a, and arguments past the
            // attribute count are ignored.
            if (func.Expression != null)
            {
                return functionExpr.FillAttributes(functionParams);
            }
            for (int z = 0; z < Math.Min(functionAttrCollect.Count, functionParams.Count); z++)
            {
                functionExpr = functionExpr.Change(functionAttrCollect[z], functionParams[z]);
            }
            return functionExpr;


        }



        public IExpression GetFunction(string functionStrKey,bool minus)
        {
            // The key must be Guid text or the Guid constructor throws; an unknown key gives null,
            // and the minus flag is then ignored.
            Guid functionKey = new Guid(functionStrKey);
                
            IExpression retExpression = null;
            
            if (childExpressionDictionary.ContainsKey(functionKey))
            {
                retExpression=childExpressionDictionary[functionKey];
            }
            if (retExpression != null)
            {
                if (minus)
                {
                    retExpression = new Negation(retExpression);
                }
            }
            return retExpression;
        }



        /// <summary>
        /// Flag 1 builds Summ and 2 builds Subtraction; any other value returns null.
        /// </summary>
        public IExpression CreateExpr(int flag, IExpression val1, IExpression val2)
        {
            switch (flag)
            {
                case 1:
                    return new Summ(val1, val2);
                case 2:
                    return new Subtraction(val1, val2);
                default:
                    break;
            }
            return null;
        }


        /// <summary>
        /// Flag 1 builds Mult, 2 builds Div and 3 builds Pow; any other value returns null.
        /// </summary>
        public IExpression CreateTerm(int flag, IExpression val1, IExpression val2)
        {
            switch (flag)
            {
                case 1:
                    return new Mult(val1, val2); 
                case 2:
                    return new Div(val1, val2);
                case 3:
                    return new Pow(val1, val2);
                default: 
                    break;
            }
            return null;
        }
    }
}
