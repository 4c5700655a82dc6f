/*
 * Shapes a square root. One non-deletable EditBox child holds the radicand, and parsing yields a
 * Sqrt of that box's parsed content. Layout places the box to the right of the drawn radical sign.
 * Drawing traces the sign and its top bar as one closed path that is stroked and filled.
 */
namespace SYROBEX.Shapes.functions
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Collections.Generic;
    using System.Resources;
    using System.Drawing.Design;
    using SYROBEX;
    using SYROBEX.BaseShape;
    using SYROBEX.Shapes;
    using SYROBEX.MathTree;
    using SYROBEX.MathTree.Operations;

    /// <summary>
	/// Represents the expression of root with degree 2. 
	/// </summary>
    [Serializable]
    class Sqrt2 : ShapeBase
    {
        private EditBox mainValue;
		/// <summary>
		/// Creates
		/// </summary>
        public Sqrt2()
            : base()
        {
            this.VertLayout = VerticalLayout.Matrix;
            this.AlgVCentor = AlgCalcVCentor.Auto;
            // The radicand box cannot be deleted on its own, and GetMainShape returns it.
            mainValue = new EditBox();
            mainValue.VertLayout = VerticalLayout.None;
            mainValue.IsDeletable = false;
            this.Add(mainValue);
        }

        public override IExpression Parse(MathAttributeCollection attributeCache)
        {
            return new Sqrt(mainValue.Parse(attributeCache));
        }
        protected override ShapeBase GetMainShape()
        {
            return this.mainValue;
        }
        public override void SetCursor(Point glocation)
        {
            base.SetCursor(glocation);
            SYROBEX.BaseShape.MathCursor.Cursor.Type = GetCursorTypeByPoint(this.GetGlobalRegion(), glocation);
        }
        public override Selection GetExceptedShapes(Selection selection, ShapeBase child, EditBox parentBox)
        {
            // With no selection and no child given, a non-empty parent box yields a selection of
            // all its children; every other case defers to the base.
            if (child == null && selection == null && parentBox != null && parentBox.Childs.Count > 0)
            {
                Selection result = new Selection();
                result.AddRange(parentBox.Childs);
                return result;
            }
            return base.GetExceptedShapes(selection, child, parentBox);
        }
        protected override Size CalcItSize()
        {
            Size cSize = CalcChildSize();
            // The offsets scale with the larger of the previous height and the font height. For
            // example, s = 40 places the box at (26, 1), and a child size of 60x40 gives a total
            // size of 64x42.
            int s = Math.Max(this.Size.Height, this.Font.Height);
            if (this.mainValue != null)
            {
                this.mainValue.Location = new Point((Convert.ToInt32(0.65f * s)),  s / 50 + 1);
            }
            return new Size((Convert.ToInt32(cSize.Width + 0.1f * s)), cSize.Height + 2);
        }
        private Pen GetLinePen(bool toImg)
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

        /// <summary>
        /// Sets values of fields 
        /// </summary>
        /// <param name="newChilds">
        ///  Collection of expressions to define values of fields 
        /// </param>
        public override void SetChilds(List<ShapeCollection> newChilds)
        {
            // Only the first collection is used. An empty list throws before the radicand box is
            // touched.
            if (newChilds.Count < 1)
            {
                throw new Exception("Недостаточно параметров");
            }
            this.mainValue.AddRange(newChilds[0]);
        }

        public override void DrawIt(Graphics g, bool toImg, Point spoint)
        {
            GraphicsPath path = new GraphicsPath();
            Point p = spoint;
            Size s = this.Size;
            // lineHeight is the stroke thickness, 1 for any height under 100. The segments trace
            // the short left tick, the stroke down to the bottom, the rise to the top bar at 0.65
            // of the height, and the bar out to the right edge. The path then returns along the
            // inner edges to its start.
            int lineHeight = s.Height / 100 + 1;
            int tailHeight = 2;
            path.AddLine(p.X, p.Y + 0.70f * s.Height, s.Height * 0.15f + p.X,  p.Y + s.Height * 0.65f);
            path.AddLine(p.X + s.Height * 0.35f, p.Y + s.Height - lineHeight, p.X + 0.65f * s.Height, p.Y + tailHeight);
            path.AddLine(p.X + s.Width, p.Y + tailHeight, p.X + s.Width, p.Y + tailHeight + lineHeight);
            path.AddLine(p.X + 0.65f * s.Height + lineHeight, p.Y + tailHeight + lineHeight, p.X + s.Height * 0.35f + lineHeight, p.Y + s.Height);
            path.AddLine(p.X + s.Height * 0.35f - lineHeight * 1.5f, p.Y + s.Height, s.Height * 0.15f + p.X - lineHeight, p.Y + s.Height * 0.65f + lineHeight * 1.5f);
            path.AddLine(p.X + lineHeight, p.Y + 0.70f * s.Height + lineHeight, p.X, p.Y + 0.70f * s.Height);
            g.DrawPath(GetLinePen(toImg), path);
            g.FillPath(GetBrush(toImg), path);
            path.Dispose();
            base.DrawIt(g, toImg, spoint);
        }
    }
}
