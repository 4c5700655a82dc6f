/*
 * Shape for the plus sign in a formula, half a font height wide and one font height tall. It draws
 * a small cross in its centre and reports "+" as its parsing key. A click places the math cursor
 * to the left or right of the sign, depending on which half was hit.
 */
using System;
using System.Drawing;

using SYROBEX.BaseShape;
using SYROBEX.MathTree;

namespace SYROBEX.Shapes.Operators
{
    /// <summary>
    /// ‘ункци€ + сложени€ нескольких €чеек
    /// </summary>
    [Serializable]
    class Plus : ShapeBase
    {
        /// <summary>
        /// инициализаци€ класса
        /// </summary>
        public Plus()
        {
            VertLayout = VerticalLayout.Matrix;
        }

        /// <summary>
        /// считает размеры функции на основе Size €чеек аргументов
        /// </summary>
        protected override Size CalcItSize()
        {
            // Example: a 30-pixel font height gives a 15 by 30 shape.
            return new Size(Font.Height / 2, Font.Height);
        }

        /// <summary>
        /// Fonts taller than 40 pixels use the base pen; smaller ones get the slim pen, in its
        /// selected variant only on screen and never when rendering to an image.
        /// </summary>
        protected override Pen GetPen(bool toImg)
        {
            if (Font.Height > 40)
                return base.GetPen(toImg);

            return this.IsSelected && !toImg ? this.Board.ContextDrawingOptions.FormulaSlimPenSelected : this.Board.ContextDrawingOptions.FormulaSlimPen;
        }

        /// <summary>
        /// No guid identifies the operator; the string key alone does.
        /// </summary>
        public override string GetParsingKey(out Guid key)
		{
			key = Guid.Empty;
			return "+";
		}

        public override void SetCursor(Point glocation)
        {
            base.SetCursor(glocation);
            MathCursor.Cursor.Type = this.GetCursorTypeByPoint(this.GetGlobalRegion(), glocation);
        }

        public override void OnMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The cursor is placed before the base click handling runs.
            this.SetCursor(e.Location);
            base.OnMouseClick(sender, e);
        }

        private MathCursor.Cursors GetCursorTypeByPoint(Rectangle focusedShape, Point cursorLocation)
        {
            // Points strictly left of the midpoint give Left, others Right; for example, with left
            // 100 and width 15 the midpoint is 107, so x 106 is Left and x 107 is Right.
            return cursorLocation.X < focusedShape.Left + focusedShape.Width / 2 ? MathCursor.Cursors.Left : MathCursor.Cursors.Right;
        }

        public override void DrawIt(Graphics g, bool toImg, Point spoint)
        {
			Point DrawspacePoint = spoint;
			// Example: a font height of 30 gives step 10, so both strokes reach 5 pixels each way
			// from the shape's centre.
			int step = this.Font.Height / 3;

            g.DrawLine(this.GetPen(toImg), new Point(DrawspacePoint.X + this.Size.Width / 2 - step/2, DrawspacePoint.Y + this.Size.Height / 2), new Point(DrawspacePoint.X + this.Size.Width / 2 + step/2, DrawspacePoint.Y + this.Size.Height / 2));
            g.DrawLine(this.GetPen(toImg), new Point(DrawspacePoint.X + this.Size.Width / 2, DrawspacePoint.Y + this.Size.Height / 2 - step / 2), new Point(DrawspacePoint.X + this.Size.Width / 2, DrawspacePoint.Y + this.Size.Height / 2 + step / 2));

			base.DrawIt(g,toImg,spoint);
        }
    }
}
