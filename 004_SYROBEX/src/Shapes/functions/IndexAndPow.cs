/*
 * Places a superscript box (initially '2') and a subscript box (initially 'i') in one column
 * beside the shape to its left, so they overlap that shape's top and bottom. Both boxes take their
 * font from this shape through font handlers. Above size 10, the handlers return a shared cached
 * font 5 points smaller.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using SYROBEX.BaseShape;

namespace SYROBEX.Shapes.functions
{
    [Serializable()]
    class IndexAndPow : SYROBEX.BaseShape.ShapeBase
    {
        /// <summary>
        /// Both boxes are non-deletable children. The superscript is added first, then the
        /// subscript.
        /// </summary>
        public IndexAndPow() : base()
        {
            VertLayout = VerticalLayout.Matrix;
            this.AlgVCentor = AlgCalcVCentor.Hendel;

            extendValue = new EditBox();
            extendValue.Add(new SYROBEX.Shapes.CharShape('2'));
            extendValue.VertLayout = VerticalLayout.None;
            extendValue.IsDeletable = false;

            indexValue = new EditBox();
            indexValue.Add(new SYROBEX.Shapes.CharShape('i'));
            indexValue.VertLayout = VerticalLayout.None;
            indexValue.IsDeletable = false;

            Add(extendValue);
            Add(indexValue);

            indexValue.SetFontHandler( new EditBox.FontHandler( GetIndexFont));
            extendValue.SetFontHandler( new EditBox.FontHandler( GetExtentFont ));
        }

        private EditBox indexValue;

        private EditBox extendValue;

        // The smaller font of both boxes, made again only when the shape's own font changes.
        [NonSerialized]
        private Font extentFont;

        /// <summary>
        /// halfoffset is 40% of the left shape's height. If left is 20 high and each box is 15
        /// high, halfoffset is 8, height is 15+15+20-16=34, the subscript sits at y=19, and VCentor
        /// is 17. With no left shape, the base calculation is used.
        /// </summary>
        protected override Size  CalcItSize()
        {
            ShapeBase left = Left;
            if (  left != null)
            {
                int halfoffset = Convert.ToInt32( 0.4*left.Size.Height);

                int width = extendValue.Size.Width;
                int height = extendValue.Size.Height+indexValue.Size.Height+left.Size.Height-halfoffset*2;

                // The layout is copied from the left shape, which replaces the Matrix layout set
                // in the constructor.
                VertLayout = left.VertLayout;
                VCentor = height/2;

                extendValue.Location = new Point(0,0);

                indexValue.Location = new Point(0, extendValue.Size.Height+left.Size.Height-halfoffset*2);

                return new Size(width, height);
            }
            return base.CalcItSize();
        }

       
        /// <summary>
        /// Both handlers share the same extentFont field, so the two boxes always get the same font
        /// object. Because the field is not serialized, it is null after deserialization and gets
        /// rebuilt on the first call. Only the size and the name are compared, so a change of style
        /// alone keeps the old font.
        /// </summary>
        protected Font GetExtentFont()
        {
            if (Font.Size > 10)
            {
                if (extentFont == null || extentFont.Size != Font.Size - 5.0F || extentFont.Name != Font.Name)
                    extentFont = new Font(Font.FontFamily, Font.Size-5.0F);
                return extentFont;
            }
            else
                return this.Font;
        }

        /// <summary>
        /// The body is the same as GetExtentFont, so the subscript size always matches the
        /// superscript size.
        /// </summary>
        protected Font GetIndexFont()
        {
            if (Font.Size > 10)
            {
                if (extentFont == null || extentFont.Size != Font.Size - 5.0F || extentFont.Name != Font.Name)
                    extentFont = new Font(Font.FontFamily, Font.Size-5.0F);
                return extentFont;
            }
            else
                return this.Font;
        }
    }
}
