/*
 * Exposes the four trigonometric functions sin, cos, tg and ctg as a function collection named
 * "Trigonometry". The constructor builds each BaseFunction once with its image index and hot
 * character. GetList and the read-only properties hand out those same instances, so a caller that
 * changes one sees the change everywhere.
 */
using SYROBEX.MathTree.Functions.Trigonometry;
using SYROBEX.MathTree;

namespace SYROBEX.MetaData
{
    public class Trigonometry : SYROBEX.MathTree.MetaData.BaseFunctionCollection
    
    {
        /// <summary>
        /// Created in the constructor and never replaced, so each is non-null for the life of the
        /// collection.
        /// </summary>
        private SYROBEX.MathTree.BaseFunction sin;
        private SYROBEX.MathTree.BaseFunction cos;
        private SYROBEX.MathTree.BaseFunction tg;
        private SYROBEX.MathTree.BaseFunction ctg;

        public Trigonometry()
        {
            name = "Trigonometry";
            // The collection's own image index is 12, the same index sin uses.
            base.ImageIndex = 12;

            sin = new SYROBEX.MathTree.BaseFunction("sin",new Sin());
            sin.ImageIndex = 12;
            // Every function here gets the literal "none" as its hot character.
            sin.HotChar = "none";

            cos = new SYROBEX.MathTree.BaseFunction("cos",new Cos());
            cos.ImageIndex = 13;
            cos.HotChar = "none";

            tg = new SYROBEX.MathTree.BaseFunction("tg",new Tg());
            tg.ImageIndex = 14;
            tg.HotChar = "none";

            ctg = new SYROBEX.MathTree.BaseFunction("ctg",new Ctg());
            ctg.ImageIndex = 15;
            ctg.HotChar = "none";
        }

        /// <summary>
        /// Builds a new array on each call in the fixed order sin, cos, tg, ctg, so changing the
        /// array does not affect the collection.
        /// </summary>
        public override MathTree.BaseFunction[] GetList()
        {
            MathTree.BaseFunction[] ret = {sin,cos,tg,ctg};
            return ret;
        }

        /// <summary>
        /// Content visibility makes the Windows Forms designer serialize the properties of the
        /// function object instead of assigning a new reference to this read-only property.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SYROBEX.MathTree.BaseFunction Sin
        {
            get
            {
                return sin;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SYROBEX.MathTree.BaseFunction Cos
        {
            get
            {
                return cos;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SYROBEX.MathTree.BaseFunction Tg
        {
            get
            {
                return tg;
            }
        }
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SYROBEX.MathTree.BaseFunction Ctg
        {
            get
            {
                return ctg;
            }
        }

    }
}
