/*
 * Draws one character and reports its size for layout. Until the first draw, the size is an
 * estimate from TextRenderer; after that, the size returned by DrawingHelper.DrawChar is cached
 * and reused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SYROBEX.BaseShape;

namespace SYROBEX.Shapes
{
    [Serializable]
    internal class CharShape : ShapeBase
    {
        #region ___data___
        char dataChar;
        /// <summary>
        /// Stays empty until Draw runs, and CalcItSize uses that to choose between the estimate and
        /// the measured size.
        /// </summary>
        Size charSize = Size.Empty;

        #endregion
        #region ___init___
        public CharShape(char ch)
        {
            dataChar = ch;
            VertLayout = VerticalLayout.Bottom;
        }
        #endregion

        /// <summary>
        /// Char field
        /// </summary>
        public char DataChar
        {
            get { return dataChar; }
        }

        public override string GetParsingKey(out Guid key)
        {
            key = Guid.Empty;
            return Convert.ToString(dataChar);
        }

        /// <summary>
        /// Draws the character before the base drawing, and in doing so updates the cached size.
        /// </summary>
        public override void DrawIt(Graphics g, bool toImg, Point spoint)
        {
            Draw(g, toImg, spoint);
            base.DrawIt(g, toImg, spoint);
        }

        private void Draw(Graphics g, bool toImg, Point spoint)
        {
            charSize = DrawingHelper.DrawChar(g, this.Font, spoint, this.dataChar,GetBrush(toImg));
        }

        protected override Size CalcItSize()
        {
            if (this.charSize.IsEmpty)
            {
                Size size = TextRenderer.MeasureText(Convert.ToString(this.dataChar), this.Font);
                // Width is cut by 40 percent, rounded, so a measured width of 20 becomes 20 - 8 =
                // 12.
                Size newsize = new Size(size.Width - Convert.ToInt32(size.Width * 0.4F), size.Height);

                return newsize;
            }
            return charSize;
        }

        public override void SetCursor(Point glocation)
        {
            base.SetCursor(glocation);
            // Sets the shared cursor's type from where the point falls within this shape's global
            // region.
            SYROBEX.BaseShape.MathCursor.Cursor.Type = GetCursorTypeByPoint(GetGlobalRegion(), glocation);
        }

        public override void OnMouseClick(object sender, MouseEventArgs e)
        {
            this.SetCursor(e.Location);
            base.OnMouseClick(sender, e);
        }

        public override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            base.OnMouseDoubleClick(sender, e);
        }
    }
}
