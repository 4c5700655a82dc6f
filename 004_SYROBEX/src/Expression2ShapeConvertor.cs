/*
 * Turns an expression tree into a flat, left-to-right ShapeCollection for display.
 * ConvertMathTree2MathView starts a recursive walk at the root. ConvertExprNode2ShapeNode looks up
 * each node's function in metadata by TypeName and chooses a converter from its ViewType. Each
 * converter recurses into the node's children and appends their shapes. Converters take the
 * collection built so far, append to it and return it, so order is kept; for example, an opening
 * bracket added earlier stays before the node's content. CreateEmptyFunction builds a placeholder
 * view for a function whose arguments are not yet filled in.
 */
using System;
using System.Collections.Generic;
using SYROBEX.MathTree;
using SYROBEX.MathTree.Operations;
using SYROBEX.BaseShape;
using SYROBEX.MathTree.MetaData;
using SYROBEX.Shapes;
using SYROBEX.Shapes.Operators;


namespace SYROBEX
{
    class Expression2ShapeConvertor
    {
        /// <summary>
        /// Root entry: the tree is converted with isroot true, so a root attribute that has a value
        /// renders as name = value.
        /// </summary>
        public static ShapeCollection ConvertMathTree2MathView(IExpression expression, Metadata metadata)
        {
            ShapeCollection collection = new ShapeCollection();
            ShapeCollection subCollect = ConvertExprNode2ShapeNode(expression, metadata, true);
            collection.AddRange(subCollect);
            return collection;
        }

        /// <summary>
        /// A Default function named f with three params gives f(a,b,c). Graphic, Operator and
        /// Attachment give one shape built from the function's ShapeType, Hard gives a fixed
        /// symbol, and any other view type throws.
        /// </summary>
        public static ShapeCollection CreateEmptyFunction(BaseFunction func)
        {
            ShapeCollection collection = new ShapeCollection();

            if (func.ViewType == BaseFunction.ViewTypes.Graphic ||
                func.ViewType == BaseFunction.ViewTypes.Operator ||
                func.ViewType == BaseFunction.ViewTypes.Attachment)
            {
                ShapeBase shape = GetShapeByFunction(func);

                collection.Add(shape);
            }
            else
            if (func.ViewType == BaseFunction.ViewTypes.Hard)
                return CreateEmptyHardFunction(func);
            else if(func.ViewType == BaseFunction.ViewTypes.Default)
            {
                collection = ConvertText2Shapes(collection, func.Name);
                collection.Add(new LeftCircleBracket());
                for (int i = 0; i < func.Mparams.Count; i++)
                {
                    collection = ConvertText2Shapes(collection, GenerateAttrName(i));
                    if (i != func.Mparams.Count - 1)
                    {
                        collection.Add(new Comma());
                    }
                }
                collection.Add(new RightCircleBracket());
            }
            else
            {
                throw new Exception("Can not convert to empty fuction");
            }
            return collection;
        }

        /// <summary>
        /// The letter comes from i mod 20, counting from 'a', so 0 gives a and 2 gives c. Above 96
        /// a number is appended: 100 gives 'a' plus 100 mod 96 + 1 = 5, that is a5.
        /// </summary>
        private static string GenerateAttrName(int i)
        {
            string result = Convert.ToChar(i%20 + 97).ToString();
            if (i > 96)
            {
                result += i % 96 + 1;
            }
            return result;
        }

        /// <summary>
        /// Only negation (a Minus) and factorial (one '!') are handled; any other name yields an
        /// empty collection.
        /// </summary>
        private static ShapeCollection CreateEmptyHardFunction(BaseFunction func)
        {
            ShapeCollection retCollection = new ShapeCollection();

            switch (func.Name)
            {
                case "negation":
                    retCollection.Add(new Minus());
                    break;

                case "factorial":
                    retCollection.Add(new CharShape('!'));
                    break;
            }

            return retCollection;
        }
        /// <summary>
        /// A null node yields an empty collection. isroot matters only to attributes, and every
        /// recursive call passes false.
        /// </summary>
        private static ShapeCollection ConvertExprNode2ShapeNode(IExpression expression, Metadata metadata, bool isroot)
        {
            ShapeCollection collection = new ShapeCollection();

            #region Convert

            if (expression == null)
                return collection;
            if (expression is BaseExpression)
            {
                BaseExpression node = (expression as BaseExpression);

                #region add left bracket
                if (node.IsBrecketed)
                {
                    collection.Add(new LeftCircleBracket());
                }
                #endregion

                // If no function with this TypeName is found in metadata, or its view type has no
                // case, only the brackets are emitted, if the node has them.
                BaseFunction mdFunction = metadata.FunctionDictionary.GetFunctionByName(node.TypeName);
                if (mdFunction != null)
                {
                    switch (mdFunction.ViewType)
                    {
                        case BaseFunction.ViewTypes.Operator:
                            collection = ConvertBynaryOperator2Shapes(collection, node, metadata, mdFunction);
                            break;
                        case BaseFunction.ViewTypes.Default:
                            collection = ConvertFunction2Shapes(collection, node, metadata);
                            break;
                        case BaseFunction.ViewTypes.Graphic:
                            collection = ConvertFunction2GraphicView(collection, node, mdFunction, metadata);
                            break;
                        case BaseFunction.ViewTypes.Attachment:
                            collection = ConvertFunction2AttachmentShape(collection, node, mdFunction, metadata);
                            break;
                        case BaseFunction.ViewTypes.OverrideToGraphic:
                            collection = ConvertOverrrideConvert2ShapeView(collection, node, mdFunction, metadata);
                            break;
                        case BaseFunction.ViewTypes.Hard:
                            collection = ConvertFunction2HardView(collection, node, mdFunction, metadata);
                            break;
                        default:
                            break;
                    }
                }
                #region add right bracket
                if (node.IsBrecketed)
                {
                    collection.Add(new RightCircleBracket());
                }
                #endregion
            }
            else
            if (expression is BaseConst)
            {
                collection = ConvertConst2ShapeView(collection, (expression as BaseConst), metadata);
            }
            else
            if (expression is BaseAttribute)
            {
                collection = ConvertAttr2ShapeView(collection, (expression as BaseAttribute), metadata, isroot);
            }
            #endregion

            return collection;
        }

        /// <summary>
        /// Adds nothing when the attribute's MathType is not registered. At the root, an attribute
        /// with a value renders as its text, then an Assign shape, then the value's shapes;
        /// anywhere else only its text appears.
        /// </summary>
        private static ShapeCollection ConvertAttr2ShapeView(ShapeCollection collection, BaseAttribute attribute, Metadata metadata, bool isRoot)
        {
            if (metadata.TypeCollection.IsContains(attribute.MathType))
            {
                if(attribute.Value!=null)
                {
                    if (isRoot)
                    {
                        collection.AddRange(ConvertText2Shapes(new ShapeCollection(), attribute.GetText()));
                        collection.Add(new Assign());
                        collection.AddRange(ConvertExprNode2ShapeNode(attribute.Value, metadata, false));
                        return collection;
                    }
                }

                return ConvertText2Shapes(collection, attribute.GetText());
            }
            return collection;
        }

        /// <summary>
        /// A constant appears as its text, one CharShape per character, only when its MathType is
        /// registered.
        /// </summary>
        private static ShapeCollection ConvertConst2ShapeView(ShapeCollection collection, BaseConst constant, Metadata metadata)
        {
            if (metadata.TypeCollection.IsContains(constant.MathType))
            {
                return ConvertText2Shapes(collection, constant.GetText());
            }
            return collection;
        }

        /// <summary>
        /// Negation puts a Minus before its operands. Factorial puts its operands first, then N
        /// exclamation marks, so N = 2 over 5 gives 5!!. A node named factorial that is not a
        /// Factorial adds nothing.
        /// </summary>
        private static ShapeCollection ConvertFunction2HardView(ShapeCollection collection, BaseExpression expression, BaseFunction mdFunction, Metadata metadata)
        {
            switch (mdFunction.Name)
            {
                case "negation":
                    collection.Add(new Minus());
                    foreach (IExpression child in expression.GetChilds())
                    {
                        collection.AddRange(ConvertExprNode2ShapeNode(child, metadata, false));
                    }
                    break;

                case "factorial":
                    if (expression is Factorial)
                    {
                        Factorial fact = expression as Factorial;

                        foreach (IExpression child in expression.GetChilds())
                        {
                            collection.AddRange(ConvertExprNode2ShapeNode(child, metadata, false));
                        }
                        for (int i = 0; i < fact.N; i++)
                        {
                            collection.Add(new CharShape('!'));
                        }
                    }
                    break;
                default:
                    break;
            }
            return collection;
        }

        private static ShapeCollection ConvertOverrrideConvert2ShapeView(ShapeCollection collection, BaseExpression expression, BaseFunction mdFunction, Metadata metadata)
        {
            return collection;
        }

        /// <summary>
        /// The first child's shapes go inline before the shape, and each later child becomes one of
        /// the shape's child collections; for children x and 2 the result is x, followed by the
        /// shape holding [2].
        /// </summary>
        private static ShapeCollection ConvertFunction2AttachmentShape(ShapeCollection collection, BaseExpression expression, BaseFunction mdFunction, Metadata metadata)
        {
            ShapeBase shape = GetShapeByFunction(mdFunction);

            List<IExpression> childs = expression.GetChilds();
            List<ShapeCollection> shapes = new List<ShapeCollection>();
            for (int i = 0; i < childs.Count; i++)
            {
                IExpression child = childs[i];
                ShapeCollection subCollect = ConvertExprNode2ShapeNode(child, metadata, false);

                if (i == 0)
                {
                    collection.AddRange(subCollect);
                }
                else
                {
                    shapes.Add(subCollect);
                }
            }

            shape.SetChilds(shapes);

            collection.Add(shape);

            return collection;
        }

        /// <summary>
        /// Each child becomes one child collection of a single shape, so none of the children's
        /// shapes are inline.
        /// </summary>
        private static ShapeCollection ConvertFunction2GraphicView(ShapeCollection collection, BaseExpression expression, BaseFunction mdFunction, Metadata metadata)
        {
            ShapeBase shape = GetShapeByFunction(mdFunction);

            List<ShapeCollection> shapes = new List<ShapeCollection>();
            foreach (IExpression child in expression.GetChilds())
            {
                ShapeCollection subCollect = ConvertExprNode2ShapeNode(child, metadata, false);
                shapes.Add(subCollect);
            }

            shape.SetChilds(shapes);

            collection.Add(shape);

            return collection;
        }

        /// <summary>
        /// Appends one CharShape per character to the given collection and returns that same
        /// collection.
        /// </summary>
        private static ShapeCollection ConvertText2Shapes(ShapeCollection collection, string text)
        {
            foreach (char ch in text)
            {
                CharShape charShape = new CharShape(ch);
                collection.Add(charShape);
            }
            return collection;
        }
        private static ShapeCollection ConvertText2Shapes(ShapeCollection collection, IExpression expression)
        {
            string text = expression.GetText();
            return ConvertText2Shapes(collection, text);
        }

        /// <summary>
        /// Puts an operator shape between consecutive operands, so children a, b, c give a op b op
        /// c, with none after the last.
        /// </summary>
        private static ShapeCollection ConvertBynaryOperator2Shapes(ShapeCollection collection, BaseExpression expression, Metadata metadata, BaseFunction mdFunction)
        {
            List<IExpression> childs = expression.GetChilds();

            for (int i = 0; i < childs.Count; i++)
            {
                IExpression child = childs[i];
                ShapeCollection subCollect = ConvertExprNode2ShapeNode(child, metadata, false);
                collection.AddRange(subCollect);
                if (i != childs.Count - 1)
                {
                    // Called once per gap, so each separator is a separate object.
                    collection.Add(GetShapeByFunction(mdFunction));
                }
            }

            return collection;
        }

        /// <summary>
        /// Creates the shape through its parameterless constructor via TypeDescriptor. Returns null
        /// when the function or its ShapeType is null, or when the created object is not a
        /// ShapeBase.
        /// </summary>
        private static ShapeBase GetShapeByFunction(BaseFunction mdFunction)
        {
            if (mdFunction != null)
            {
                Type type = mdFunction.ShapeType;

                if (type != null)
                {
                    return System.ComponentModel.TypeDescriptor.CreateInstance(null, type, null, null) as ShapeBase;
                }
            }
            return null;
        }

        /// <summary>
        /// Renders name(arg1,arg2,...), with a Comma before every argument except the first; a node
        /// with no children gives name().
        /// </summary>
        private static ShapeCollection ConvertFunction2Shapes(ShapeCollection collection, BaseExpression expression, Metadata metadata)
        {
            string funcName = expression.TypeName;
            collection = ConvertText2Shapes(collection, funcName);
            collection.Add(new LeftCircleBracket());

            List<IExpression> childs = expression.GetChilds();
            for (int i = 0; i < childs.Count; i++)
            {
                if (i > 0)
                {
                    collection.Add(new Comma());
                }
                IExpression child = childs[i];
                ShapeCollection subCollect = ConvertExprNode2ShapeNode(child, metadata, false);
                collection.AddRange(subCollect);
            }

            collection.Add(new RightCircleBracket());
            return collection;
        }
    }
}
