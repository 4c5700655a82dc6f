/*
 * Superscript shape that holds a one-character '2' exponent in a non-deletable edit box at the top
 * of its container, which SetChilds can refill. When the base font is over 10 pt, the exponent is
 * drawn in a font 5 pt smaller. The shape's size and vertical centre are worked out from the shape
 * to its left, and parsing yields only the exponent's expression.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYROBEX.BaseShape;
using SYROBEX.MathTree;

namespace SYROBEX.Shapes.functions
{
    [Serializable]
    class Pow2 : ShapeBase
    {
        private EditBox extendValue;
        // The exponent's smaller font, made again only when the shape's own font changes.
        [NonSerialized]
        private Font extentFont;

        public Pow2()
        {
            VertLayout = VerticalLayout.Bottom;

            AlgVCentor = AlgCalcVCentor.Hendel;
            extendValue = new EditBox();
            extendValue.Add(new CharShape('2'));

            extendValue.VertLayout = VerticalLayout.TopInContainer;
            extendValue.IsDeletable = false;

            Add(extendValue);
            extendValue.SetFontHandler(GetExtentFont);
        }

        protected Font GetExtentFont()
        {
            if (Font.Size > 10)
            {
                // The exponent font is rebuilt only when the base size or family changes, so
                // repeated layout reuses one Font; for a 14 pt base it is 9 pt.
                if (extentFont == null || extentFont.Size != Font.Size - 5 || extentFont.Name != Font.Name)
                    extentFont = new Font(Font.FontFamily, Font.Size - 5);
                return extentFont;
            }
            else return Font;
        }

        public override void SetChilds(List<ShapeCollection> newChilds)
        {
            // Only the first collection becomes the exponent; any further ones are ignored, and an
            // empty list throws.
            if (newChilds.Count < 1) throw new Exception("Недостаточно аргументов");
            extendValue.Childs.Clear();
            extendValue.AddRange(newChilds[0]);
        }

        public override string GetParsingKey(out Guid key)
        {
            // Each call makes a fresh Guid and hands it back through the out parameter, so the
            // caller can match the "^{key}" text to this shape.
            key = Guid.NewGuid();
            return "^{" + key.ToString() + "}";
        }

        public override IExpression Parse(MathAttributeCollection attributeCache)
        {
            IExpression extendExp = extendValue.Parse(attributeCache);
            return extendExp;
        }

        protected override System.Drawing.Size CalcItSize()
        {
            ShapeBase left = Left;
            if (left != null)
            {
                int width = extendValue.Size.Width;

                int height = extendValue.Size.Height + left.Size.Height;
                VertLayout = left.VertLayout;

                int baseSize = Convert.ToInt32(Font.Size);
                // Example: exponent height 10, left shape height 20, font 12 gives VCentor 10 + 10
                // - 12 = 8 and a returned height of 30 - 12 = 18.
                VCentor = extendValue.Size.Height + left.Size.Height / 2 - baseSize;

                return new Size(width, height - baseSize);
            }
            else
                return base.CalcItSize();
        }
    }
}
