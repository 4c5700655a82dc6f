/*
 * Groups ten basic arithmetic functions into one function collection. The constructor builds each
 * BaseFunction from a name and an operation object, and for some of them a shape type and a view
 * type. It then sets each function's image index, and a hot char for the first seven. Read-only
 * properties expose each function to the designer, and GetList returns all ten in a fixed order.
 */
using SYROBEX.BaseShape;
using SYROBEX.Shapes.functions;
using System.Windows.Forms.Design;
using SYROBEX.Shapes.Operators;
using SYROBEX.Properties;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;

namespace SYROBEX.MetaData
{
    /// <summary>
    /// Базовые математические функции
    /// </summary>
    public class BaseMathFunctions : BaseFunctionCollection
    {
        /// <summary>
        /// Each function field is assigned only in the constructor and has no setter, so it is set
        /// for the whole life of the object.
        /// </summary>
        private BaseFunction summ;                          //Сложение summ(a,b)
        /// <summary>
        /// Сложение summ(a,b)
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Summ
        {
            // With DesignerSerializationVisibility.Content the designer writes out the properties
            // of the returned object instead of assigning this getter-only property.
            get { return summ; }
        }
        private BaseFunction diff;                          //Вычитание diff(a,b)
        /// <summary>
        /// Вычитание diff(a,b)
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Diff
        {
            get { return diff; }
        }
        private BaseFunction mult;                          //Умножение Mult(a,b)
        /// <summary>
        /// Умножение Mult(a,b)
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Mult
        {
            get { return mult; }
        }
        private BaseFunction div;                           //Девление div(a,b)
        /// <summary>
        /// Девление div(a,b)
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Div
        {
            get { return div; }
        }
        private BaseFunction sqrt;                          //Корень sqrt(a,b)
        /// <summary>
        /// Корень sqrt(a,b)
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Sqrt
        {
            get { return sqrt; }
        }
        private BaseFunction pow;                           //Степень
        /// <summary>
        /// Степень
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Pow
        {
            get { return pow; }
        }
        private BaseFunction fact;                          //Факториал
        /// <summary>
        /// Факториал
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Fact
        {
            get { return fact; }
        }
        private BaseFunction min;                           //Минимум
        /// <summary>
        /// Минимум
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Min
        {
            get { return min; }
        }
        private BaseFunction max;                           //Максимум
        /// <summary>
        /// Максимум
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Max
        {
            get { return max; }
        }
        private BaseFunction mod;                           //Модуль от числа
        /// <summary>
        /// Модуль от числа
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Mod
        {
            get { return mod; }
        }

        /// <summary>
        /// Sets the inherited name and image index of the collection itself, then builds the
        /// functions. The entries from summ to pow use the four-argument constructor with a shape
        /// type and a view type.
        /// </summary>
        public BaseMathFunctions()
        {
            this.name = "Base";
            base.ImageIndex = 7;

            // summ, diff and mult use the Line view type, and div and sqrt use Breaking.
            summ = new BaseFunction (
                "summ",
                new MathTree.Operations.Summ(),
                typeof(Plus),
                BaseFunction.ViewTypes.Line);
            summ.ImageIndex = 2;
            summ.HotChar = "+";

            diff = new BaseFunction (
                "diff",
                new MathTree.Operations.Subtraction(),
                typeof(Minus),
                BaseFunction.ViewTypes.Line);
            diff.ImageIndex = 3;
            diff.HotChar = "-";

            // The operation is named by its full namespace, MathTree.Operations.Mult, while the
            // bare typeof(Mult) names a different type, reached through the using directives.
            mult = new BaseFunction(
                "mult",
                new MathTree.Operations.Mult(),
                typeof(Mult),
                BaseFunction.ViewTypes.Line);
            mult.ImageIndex = 4;
            mult.HotChar = "*";

            div = new BaseFunction(
                "div",
                new MathTree.Operations.Div(),
                typeof(Div),
                BaseFunction.ViewTypes.Breaking);
            div.ImageIndex = 5;
            div.HotChar = "/";

            // sqrt gets ImageIndex 7, the same value the collection sets for itself above. Its hot
            // char is a single backslash, written as an escaped C# string.
            sqrt = new BaseFunction(
                "sqrt",
                new MathTree.Operations.Sqrt(),
                typeof(Sqrt2),
                BaseFunction.ViewTypes.Breaking);
            sqrt.ImageIndex = 7;
            sqrt.HotChar = "\\";

            // pow is the only entry with the SolidBreakingRight view type.
            pow = new BaseFunction(
                    "pow",
                    new MathTree.Operations.Pow(),
                    typeof(Pow2),
                    BaseFunction.ViewTypes.SolidBreakingRight);
            pow.ImageIndex = 6;
            pow.HotChar = "^";

            // fact, min, max and mod use the two-argument constructor with no shape type. fact
            // alone sets its view type afterwards, to SolidRight, and its name string is
            // "factorial" rather than the field name.
            fact = new BaseFunction(
                    "factorial",
                    new MathTree.Operations.Factorial());
            fact.ViewType = BaseFunction.ViewTypes.SolidRight;
            fact.ImageIndex = 10;
            fact.HotChar = "!";

            // min, max and mod come from MathTree.Functions instead of MathTree.Operations, and
            // none of them sets a hot char.
            min = new BaseFunction(
                   "min",
                   new MathTree.Functions.Min());
            min.ImageIndex = 9;

            max = new BaseFunction(
                   "max",
                   new MathTree.Functions.Max());
            max.ImageIndex = 8;

            mod = new BaseFunction(
                   "mod",
                   new MathTree.Functions.Mod());
            mod.ImageIndex = 11;
        }

        /// <summary>
        /// Builds a new array on each call, so a caller that changes the array leaves the fields
        /// untouched. The order matches the field order, from summ to mod.
        /// </summary>
        public override BaseFunction[] GetList()
        {
            BaseFunction[] res =
                                new BaseFunction[10]{
                                        summ,
                                        diff,
                                        mult,
                                        div,
                                        sqrt,
                                        pow,
                                        fact,
                                        min,
                                        max,
                                        mod
                                    };
            return res;
        }
    }
}
