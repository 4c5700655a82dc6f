using System;
using System.Collections.Generic;

using SYROBEX.MathTree.Functions;
using SYROBEX.MathTree.Types;
using SYROBEX.MathTree.Operations;

using SYROBEX.MathTree.MetaData;



namespace SYROBEX.MathTree.Parser
{
    /// <summary>
    /// Builds expression nodes for the parser from literals, names and child expressions already
    /// stored by Guid.
    /// </summary>
    public class EditBoxparserHelper
    {
        public IExpression root;
        private Dictionary<Guid, IExpression> childExpressionDictionary;
        private FunctionDictionary functionCollection;
        private MathAttributeCollection globalAttributesChache;

        public EditBoxparserHelper(Dictionary<Guid, IExpression> childExpressions, FunctionDictionary funcCollect, MathAttributeCollection controlAttrChace)
        {
            childExpressionDictionary = childExpressions;
            functionCollection = funcCollect;
            globalAttributesChache = controlAttrChace;
        }

        public ScalarConstInt CreateScalarConstInt(string number, bool minus)
        {
            if (minus)
            {
                number = "-" + number;
            }
            ScalarConstInt v1 = new ScalarConstInt(number);
            return v1;
        }

        public IExpression CreateMult(string number, string attributeName, bool minus)
        {
            // When the token is only a number with no identifier, a constant is produced instead
            // of a product.
            if (number.Equals(attributeName))
            {
                return this.CreateScalarConstInt(number, minus);
            }
            ScalarConstInt v1 = this.CreateScalarConstInt(number, minus);
            BaseAttribute v2 = this.CreateAttribute(attributeName);
            IExpression res = new Mult(v1, v2);

            return res;
        }

        public void Test()
        {
        }

        public BaseAttribute CreateAssignedAttribute(string attributeName, IExpression value)
        {
            BaseAttribute ats = this.CreateAttribute(attributeName);
            ats.Value = value;
            return ats;
        }

        public BaseAttribute CreateAttribute(string IdentName)
        {
            // Attributes are shared by name through the cache, so the same name always gives the
            // same object.
            BaseAttribute ats = globalAttributesChache.GetAttributeByName(IdentName) as BaseAttribute;
            if (ats != null)
            { 
                return ats; 
            }

            AbstractAttribute attr1 = new AbstractAttribute(IdentName);
            // An unknown name is added to the shared cache, and later lookups of the same name
            // return it.
            globalAttributesChache.Add(attr1);            
            return attr1;
        }

        public IExpression CreateAttributeOrFunction(string IdentName, List<IExpression> functionParams,int flag)
        {
            // A name with no arguments is read as an attribute, not as a function call.
            if (functionParams == null || functionParams.Count == 0)
            {
                return this.CreateAttribute(IdentName);
            }

            BaseFunction func = functionCollection.GetFunctionByName(IdentName);
            if (func == null)
            {
                throw new InvalidNameException("Function is not found! Function name: " + IdentName);
            }

            IExpression expr = func.Expression;
            // When there is no Expression, the user-defined function stands in for it.
            if (func.Expression == null)
            {
                expr = func.UserFunction as IExpression;
            }
            if(expr==null)
            {
                return null;
            }

            // Expressions that are not BaseExpression cannot take arguments, so a clone is
            // returned and the arguments are ignored.
            if (!(expr is BaseExpression))
            {
                return expr.Clone();
            }


            BaseExpression nFunctionExpr = expr as BaseExpression;
            // Берем параметры функции из коллекции аттрибутов
            MathAttributeCollection functionAttrCollect = nFunctionExpr.GetAttributes();

            // Built-in expressions create a new node from the arguments; user functions instead
            // have their parameters substituted.
            if (func.Expression != null)
            {
                return nFunctionExpr.FillAttributes(functionParams);
            }
            // Extra arguments or extra parameters beyond the shorter list are left out without an
            // error.
            for (int z = 0; z < Math.Min(functionAttrCollect.Count, functionParams.Count); z++)
            {
                nFunctionExpr = (BaseExpression)nFunctionExpr.Change(functionAttrCollect[z], functionParams[z]);
            }
            return nFunctionExpr;


        }



        public IExpression GetFunction(string functionStrKey,bool minus)
        {
            // Throws FormatException if the key is not a valid Guid text.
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
        /// flag 1 is addition and 2 is subtraction; any other value returns null.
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
        /// flag 1 multiplies, 2 divides, 3 raises to a power; any other value returns null.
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
