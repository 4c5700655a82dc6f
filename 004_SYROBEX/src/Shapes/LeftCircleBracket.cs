/*
 * Draws an opening round bracket whose height follows its matching RightCircleBracket, found by
 * scanning the shapes to its right. Once found, the partner is kept in rightBracket. Selecting
 * this bracket marks the partner through SomeSelect, and removing it removes the partner too.
 * Short brackets are drawn as a "(" character, taller ones as a filled arc path.
 */
namespace SYROBEX.Shapes
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime;
    using SYROBEX;
    using SYROBEX.BaseShape;
	/// <summary>
	/// Front Cirle Bracket, which consisting of LeftCircleBracket and RightCircleBracket. 
	/// </summary>
    [Serializable]
    class LeftCircleBracket : ShapeBase
    {
        RightCircleBracket rightBracket;
        bool someSelect;
        /// <summary>
        /// Creates 
        /// </summary>
        public LeftCircleBracket()
        {
            this.VertLayout = VerticalLayout.Matrix;
            this.AlgVCentor = AlgCalcVCentor.Auto;
        }

        public RightCircleBracket RightBracket
        {
            get { return rightBracket; }
            set { rightBracket = value; }
        }

        public bool SomeSelect
        {
            get { return someSelect; }
            set { someSelect = value; }
        }

        /// <summary>
        /// The height comes from the linked right bracket, or from one found by FindRightBrecket. A
        /// bracket found that way is linked and told to update its size before its height is read.
        /// With no match, the font height is used. The width derives from the shape's current
        /// height, so it follows the height of the previous layout.
        /// </summary>
        protected override Size CalcItSize()
        {
            int brecketHeight = this.Font.Height;
            if (rightBracket != null)
            {
                brecketHeight = rightBracket.Size.Height;
            }
            else
            {
                RightCircleBracket rBracket = FindRightBrecket();
                if (rBracket != null)
                {
                    this.rightBracket = rBracket;
                    this.rightBracket.UpdateSizeLight();
                    brecketHeight = rBracket.Size.Height;
                }
            }
            return new Size(CalcBrecketWidth(), brecketHeight);
        }

        private RightCircleBracket FindRightBrecket()
        {
            // Walks the right siblings with a nesting counter: each nested LeftCircleBracket
            // lowers depth, and each RightCircleBracket met while depth is non-zero raises it.
            // Tracing "( ( a ) )" from the first bracket: the inner "(" makes depth -1, the inner
            // ")" brings it back to 0, and the outer ")" is returned. Returns null when the chain
            // ends without a match.
            ShapeBase rightNext = Right;
            int depth = 0;
            while (rightNext != null)
            {
                if (rightNext is RightCircleBracket)
                {
                    if (depth == 0)
                    {
                        return rightNext as RightCircleBracket;
                    }
                    else
                    {
                        depth++;
                    }
                }
                if (rightNext is LeftCircleBracket)
                {
                    depth--;
                }
                rightNext = rightNext.Right;
            }
            return null;
        }

        protected override bool GetIsSelected()
        {
            return this.someSelect || base.GetIsSelected();
        }

        public override string GetParsingKey(out Guid key)
        {
            key = Guid.Empty;
            return "(";
        }

        protected override void SetSelected(bool isSelect, object tag)
        {
            base.SetSelected(isSelect, tag);
            if (this.rightBracket != null)
            {
                // The partner is invalidated only when its flag actually changes, which avoids
                // redundant repaints.
                bool isSeklect1 = rightBracket.SomeSelect;
                this.rightBracket.SomeSelect = isSelect;
                if (isSeklect1 != isSelect)
                {
                    rightBracket.Invalidate();
                }
            }
        }

        protected override void OnRemove()
        {
            if (rightBracket != null)
            {
                rightBracket.Remove();
            }
            base.OnRemove();
        }

        private Pen GetBrecketPen(bool toImg)
        {
            if (this.IsSelected && !toImg)
            {
                return Board.ContextDrawingOptions.FormulaPenSelected;
            }
            else
            {
                return Board.ContextDrawingOptions.FormulaSlimPen;
            }
        }
        
        private int CalcBrecketWidth()
        {
            // For example, a height of 60 gives a width of 12; any height above 100 is capped at
            // 20.
            if (this.Size.Height > 100)
            {
                return 20;
            }
            return this.Size.Height / 5;
        }

        private int CalcBrecketLineWidth()
        {
            // Because of integer division, heights below 100 give 0 and exactly 100 gives 1; above
            // 100 the value is 2.
            if (this.Size.Height > 100)
            {
                return 2;
            }
            return this.Size.Height / 100;
        }

        public override void DrawIt(Graphics g, bool toImg, Point spoint)
        {
            Point p = spoint;
            // Below the font height plus 10 pixels, a "(" glyph is drawn in the default font
            // family at this shape's font size instead of the path. The temporary Font is disposed
            // right after.
            if (this.Size.Height < this.Font.Height + 10)
            {
                Font font = new Font(SystemFonts.DefaultFont.FontFamily, this.Font.Size);
                DrawingHelper.DrawChar(g, font, p, '(', GetBrush(toImg));
                font.Dispose();
            }
            else
            {
                int height = this.Size.Height;
                int arcWidth = this.CalcBrecketWidth();
                int lineWidth = this.CalcBrecketLineWidth();
                GraphicsPath path = new GraphicsPath();
                // Two outer arcs at the top-left and bottom-left, then two inner arcs shifted
                // right by lineWidth + 1, form a closed crescent outline. That outline is filled
                // first and then stroked.
                path.AddArc(p.X, p.Y, arcWidth, arcWidth, 270, -90);
                path.AddArc(p.X, p.Y + height - arcWidth, arcWidth, arcWidth, 180, -90);
                path.AddArc(p.X + lineWidth + 1, p.Y + height - arcWidth, arcWidth, arcWidth, 90, 90);
                path.AddArc(p.X + lineWidth + 1, p.Y, arcWidth + lineWidth, arcWidth, 180, 90);

                g.FillPath(GetBrush(toImg), path);
                g.DrawPath(GetBrecketPen(toImg), path);
                path.Dispose();
            }
            base.DrawIt(g, toImg, spoint);
        }
    }
}
