/*
 * Groups the two integral functions into one collection. Each BaseFunction pairs a MathTree
 * function object with the shape type that draws it, using ViewTypes.Auto. Both are built once in
 * the constructor, and GetList and the two properties return those same instances.
 */
namespace SYROBEX.MetaData
{
    using System.Drawing.Design;
    using System.ComponentModel;
    using SYROBEX;
    using SYROBEX.Shapes;
    using SYROBEX.Shapes.Calculus;
    using SYROBEX.MathTree;
    using SYROBEX.MathTree.Functions;
    using SYROBEX.MathTree.MetaData;
	/// <summary>
	/// The collection of SYROBEX.MathTree.BaseFunction
	/// </summary>
    public class Integrals : SYROBEX.MathTree.MetaData.BaseFunctionCollection
    {
        BaseFunction indefiniteIntegral;
        BaseFunction integral;
        

        public Integrals()
        {
            // The collection's ImageIndex of 16 is also given to the definite integral below,
            // while the indefinite integral uses 17.
            this.name = "Integrals";
            this.ImageIndex = 16;
            indefiniteIntegral = new BaseFunction("indefiniteIntegral", new SYROBEX.MathTree.Functions.IndefiniteIntegral(), typeof(SYROBEX.Shapes.Calculus.IndefiniteIntegral), BaseFunction.ViewTypes.Auto);
            indefiniteIntegral.ImageIndex = 17;
            // The two functions get distinct HotChar values, "@" here and "#" for the definite
            // integral.
            indefiniteIntegral.HotChar = "@";

            integral = new BaseFunction("integral", new SYROBEX.MathTree.Functions.DefiniteIntegral(), typeof(SYROBEX.Shapes.Calculus.DefiniteIntegral), BaseFunction.ViewTypes.Auto);
            integral.ImageIndex = 16;
            integral.HotChar = "#";
        }
		/// <summary>
		/// returns the list of function
		/// </summary>
        public override BaseFunction[] GetList()
        {
            // A new array is created on each call, with the indefinite integral first and the
            // definite one second. Callers can change the array without affecting the fields.
            return new BaseFunction[] {indefiniteIntegral, integral};
        }
        /// <summary>
		/// returns indefinite integral function
		/// </summary>
        [Description("indefinite integral")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SYROBEX.MathTree.BaseFunction IndefiniteIntegral
        {
            get { return indefiniteIntegral; }
        }
        /// <summary>
		/// returns the definite integral. 
		/// </summary>
        [Description("The definite integral. ")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SYROBEX.MathTree.BaseFunction Integral
        {
            get { return integral; }
        }

    }
}
