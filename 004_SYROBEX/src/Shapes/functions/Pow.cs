/*
 * Builds a power shape: a base edit box with a smaller exponent box above it, where the exponent
 * starts out holding the character '2'. The exponent gets its font from GetExtentFont through a
 * font handler. CalcItSize moves the base down by the exponent's height minus 5 pixels before the
 * base class computes the size.
 */
using System;
using System.Drawing;
using SYROBEX.BaseShape;
using System.Drawing.Drawing2D;
using SYROBEX.MathTree;
using SYROBEX.MathTree.Types;
using SYROBEX.MathTree.Functions;
using System.Windows.Forms;
using SYROBEX.Dialogs;

namespace SYROBEX.Shapes.functions
{
    [Serializable]
    class Pow : ShapeBase
    {
        private EditBox mainValue;
        private EditBox extendValue;
        // The exponent's smaller font, made again only when the shape's own font changes.
        [NonSerialized]
        private Font extentFont;

        public Pow()
        {
            this.VertLayout = VerticalLayout.Bottom;
            this.AlgVCentor = AlgCalcVCentor.MainAuto;

            mainValue = new EditBox();
            mainValue.VertLayout = VerticalLayout.None;
            this.Add(mainValue);

            extendValue = new EditBox();
            extendValue.VertLayout = VerticalLayout.TopInContainer;
            extendValue.Add(new CharShape('2'));
            this.Add(extendValue);
            extendValue.SetFontHandler(GetExtentFont);
        }

        /// <summary>
        /// Above 10 points the exponent font is 5 points smaller, for example 9 for a 14-point
        /// font. It is rebuilt only when the size or name no longer matches. At 10 points or less
        /// the shape's own font is returned.
        /// </summary>
        protected Font GetExtentFont()
        {
            if (Font.Size > 10)
            {
                if (extentFont == null || extentFont.Size != Font.Size - 5 || extentFont.Name != Font.Name)
                    extentFont = new Font(Font.FontFamily, Font.Size - 5);
                return extentFont;
            }
            else
            {
                return Font;
            }
        }

        protected override Size CalcItSize()
        {
            if(extendValue != null && mainValue != null )
            {
                // Example: an exponent 20 high puts the base at y 15, so the two boxes overlap by
                // 5 pixels.
                mainValue.Location = new Point(0, extendValue.Size.Height -5);
            }
            return base.CalcItSize();
        }

        protected override ShapeBase GetMainShape()
        {
            if (mainValue != null)
            {
                return mainValue;
            }
            return base.GetMainShape();
        }
    }

}
