/*
 * Builds a function collection for the exponent and two logarithms. The constructor creates exp,
 * ln and log from MathTree.Functions operations using the two-argument BaseFunction constructor.
 * It gives each one an image index and the literal hot char "none". GetList returns the three
 * functions in that order.
 */
using SYROBEX.Shapes.Operators;
using SYROBEX.Shapes.functions;
using SYROBEX.BaseShape;
using SYROBEX.Properties;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;

namespace SYROBEX.MetaData
{
    /// <summary>
    /// Экспоненциальные и логарифмические функции
    /// </summary>
    public class Exponential : BaseFunctionCollection
    {
        /// <summary>
        /// Assigned only in the constructor. The Content serialization attribute on the getter-only
        /// property lets the designer write out the inner properties of this function.
        /// </summary>
        private BaseFunction exp;           //Экспонента
        /// <summary>
        /// Экспонента
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Exp
        {
            get { return exp; }
        }
        private BaseFunction ln;            //Натуральный логарифм
        /// <summary>
        /// Натуральный логарифм
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Ln
        {
            get { return ln; }
        }
        private BaseFunction log;           //Логарифм
        /// <summary>
        /// Логарифм
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BaseFunction Log
        {
            get { return log; }
        }
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary> 
        public Exponential()
        {
            // The collection's own image index, 18, is the same as the one given to exp below.
            this.name = "Exponential";
            base.ImageIndex = 18;  
            exp = new BaseFunction(
                    "exp",
                    new MathTree.Functions.Exp());
            exp.ImageIndex = 18;
            exp.HotChar = "none";

            ln = new BaseFunction(
                    "ln",
                    new MathTree.Functions.Ln());
            ln.ImageIndex = 19;
            ln.HotChar = "none";

            log = new BaseFunction(
                    "log",
                    new MathTree.Functions.Log());
            log.ImageIndex = 20;
            log.HotChar = "none";
        }

        public override BaseFunction[] GetList()
        {
            // Returns a new array on each call, so changing it does not replace the fields.
            return new BaseFunction[3]{exp, ln, log};
        }

    }
}
