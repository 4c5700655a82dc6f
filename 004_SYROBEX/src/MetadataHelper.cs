using SYROBEX.BaseShape;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;

namespace SYROBEX
{
    /// <summary>
    /// Содержит методы для статического создания компонентов разработки приложений рабочих сред
    /// </summary>
    public class MetadataHelper
    {
        /// <summary>
        /// Получить полный каталог функций
        /// </summary> 
        public static FunctionDictionary GetFullFunctionDictionary()
        {
            // The catalogs are added in this order. A new dictionary and new catalog instances are
            // created on every call, so callers never share function objects.
            FunctionDictionary res = new FunctionDictionary();
            res.Add(new MetaData.BaseMathFunctions());
            res.Add(new MetaData.Trigonometry());
            res.Add(new MetaData.Integrals());
            res.Add(new MetaData.Exponential());
            return res;
        }

        /// <summary>
        /// Получить весь каталог типов рабочей среды
        /// </summary> 
        public static TypeCollection GetFullTypeCollection()
        {
            // Only the Int type is registered.
            TypeCollection res = new TypeCollection();
            res.Add(new MathType(PhisicalMathTypes.Int));
            return res;
        }
    }
}
