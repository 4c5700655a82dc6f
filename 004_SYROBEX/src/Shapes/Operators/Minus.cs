/*
 * Draws a minus sign as a short horizontal line centred in a box half as wide as the font height,
 * and parses as "-". A click moves the shared cursor to the left or right side of the shape,
 * depending on which half was hit.
 */
namespace SYROBEX.Shapes.Operators
{
    using System;
    using System.Drawing;
    using SYROBEX;
    using SYROBEX.BaseShape;
    using static SYROBEX.BaseShape.MathCursor;
    /// <summary>
	/// The class represents "-" operator. 
	/// </summary>
    [Serializable]
    class Minus : ShapeBase
    {
        public Minus()
        {
            this.VertLayout = VerticalLayout.Matrix;
        }
        protected override Size CalcItSize()
        {
            return new Size(this.Font.Height / 2, this.Font.Height);
        }
        protected override Pen GetPen(bool toImg)
        {
            // Fonts taller than 40 pixels use the base pen; smaller ones use the shared slim pens,
            // selected or not.
            if (this.Font.Height > 40)
            {
                return base.GetPen(toImg);
            }
            if (this.IsSelected && !toImg)
            {
                return Board.ContextDrawingOptions.FormulaSlimPenSelected;
            }
            return Board.ContextDrawingOptions.FormulaSlimPen;
        }
        public override string GetParsingKey(out Guid key)
        {
            key = Guid.Empty;
            return "-";
        }
        public override void SetCursor(Point glocation)
        {
            base.SetCursor(glocation);
            SYROBEX.BaseShape.MathCursor.Cursor.Type = GetCursorTypeByPoint(this.GetGlobalRegion(), glocation);
        }
        public override void OnMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            SetCursor(e.Location);
            base.OnMouseClick(sender, e);
        }

        private Cursors GetCursorTypeByPoint(Rectangle focusedShape, Point cursorLocation)
        {
            // Points left of the horizontal midpoint give Left; the midpoint itself and anything
            // to its right give Right.
            if (cursorLocation.X < (focusedShape.Left + focusedShape.Width / 2))
            {
                return Cursors.Left;
            }
            return Cursors.Right;
        }

        public override void DrawIt(Graphics g, bool toImg, Point spoint)
        {
            Point p = spoint;
            // Example with a font height of 30: the box is 15x30 and lineW is 10, so the line runs
            // from p.X+2 to p.X+12 at p.Y+15.
            int lineW = this.Font.Height / 3;
            g.DrawLine(GetPen(toImg), new Point(p.X + this.Size.Width / 2 - lineW / 2, p.Y + this.Size.Height / 2), new Point(p.X + this.Size.Width / 2 + lineW / 2, p.Y + this.Size.Height / 2));
            base.DrawIt(g, toImg, spoint);
        }
    }
}
