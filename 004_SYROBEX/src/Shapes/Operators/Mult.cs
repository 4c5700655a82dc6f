/*
 * Shows multiplication as a small filled dot in a box half a font height wide and one font height
 * tall. A click places the text cursor to the left or right of the dot, depending on which half of
 * the shape was hit. The parser sees it as "*" with an empty Guid key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SYROBEX.BaseShape;

namespace SYROBEX.Shapes.Operators
{
    [Serializable]
    class Mult : ShapeBase
    {
        public Mult()
        {
            VertLayout = VerticalLayout.Matrix;
        }

        protected override Size CalcItSize()
        {
            return new Size(Font.Height / 2,Font.Height);
        }
        public override void SetCursor(Point glocation)
        {
            base.SetCursor(glocation);
            MathCursor.Cursor.Type = this.GetCursorTypeByPoint(
                GetGlobalRegion(),
                glocation);
        }
        public override void OnMouseClick(object sender, MouseEventArgs e)
        {
            this.SetCursor(e.Location);
            base.OnMouseClick(sender, e);
        }
        /// <summary>
        /// Example: a region with Left 100 and Width 10 has its midpoint at 105, so x = 104 gives
        /// Left and x = 105 gives Right.
        /// </summary>
        private SYROBEX.BaseShape.MathCursor.Cursors GetCursorTypeByPoint(
            Rectangle focusedShape,
            Point cursorLocation)
        {
            if (cursorLocation.X < focusedShape.Left + (focusedShape.Width / 2))
            {
                return SYROBEX.BaseShape.MathCursor.Cursors.Left;
            }
            else
            {
                return SYROBEX.BaseShape.MathCursor.Cursors.Right;
            }
        }
        public override string GetParsingKey(out Guid key)
        {
            key = Guid.Empty;
            return "*";
        }
        /// <summary>
        /// The dot's diameter is Font.Height/8 and its top-left corner sits at the box centre. With
        /// font height 16, the box is 8×16 and the dot is 2 px wide, with its corner at (4, 8).
        /// </summary>
        public override void DrawIt(Graphics g, bool toImg, System.Drawing.Point spoint)
        {
            Point c = spoint;
            g.FillEllipse(this.GetBrush(toImg),
                c.X + Size.Width / 2,
                c.Y + Size.Height / 2,
                Font.Height / 8,
                Font.Height / 8
                );

            base.DrawIt(g, toImg, spoint);
        }
    }
}
