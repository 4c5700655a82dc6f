/*
 * Lays out and draws an indefinite integral: an integrand edit box, then a "d" and a variable edit
 * box, with a filled S-shaped sign on the left. SetChilds refills the two boxes, and Parse turns
 * their contents into a math-tree integral node. CalcItSize places both boxes and returns the
 * shape's size. DrawIt calls CalcItSize again, draws the sign and the "d" from the resulting
 * sizes, and then lets the base class draw the children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SYROBEX.BaseShape;
using System.Drawing.Drawing2D;
using SYROBEX.MathTree;
using SYROBEX.MathTree.Types;
using SYROBEX.MathTree.Functions;
using System.Windows.Forms;
using SYROBEX.Dialogs;

namespace SYROBEX.Shapes.Calculus
{
    [Serializable]
    class IndefiniteIntegral : ShapeBase
    {
        /// <summary>
        /// The integrand box. It is used as the main shape, and both boxes are marked non-deletable
        /// so they cannot be removed.
        /// </summary>
        protected EditBox mainValue;
        protected EditBox varIntegral;

        public IndefiniteIntegral()
        {
            this.VertLayout = VerticalLayout.Matrix;
            this.AlgVCentor = AlgCalcVCentor.Hendel;

            mainValue = new EditBox();
            mainValue.VertLayout = VerticalLayout.None;
            mainValue.IsDeletable = false;
            varIntegral = new EditBox();
            varIntegral.VertLayout = VerticalLayout.None;
            varIntegral.IsDeletable = false;
          
            // The integrand is added first and the variable second, matching indexes 0 and 1 in
            // SetChilds.
            Add(mainValue);
            Add(varIntegral);
        }

        public override void SetChilds(List<ShapeCollection> newChilds)
        {
            // At least two collections are needed: the first replaces the integrand and the second
            // replaces the variable. Any further collections are ignored, and earlier contents of
            // both boxes are cleared.
            if (newChilds.Count < 2)
            {
                throw new Exception("Недостаточно аргументов");
            }
            mainValue.Childs.Clear();
            mainValue.AddRange(newChilds[0]);
            varIntegral.Childs.Clear();
            varIntegral.AddRange(newChilds[1]);

        }

        public override IExpression Parse(MathAttributeCollection attributeCache)
        {
            IExpression main = mainValue.Parse(attributeCache);
            // If the variable box does not parse to a BaseAttribute, `as` yields null and that
            // null is passed to the integral node.
            BaseAttribute variable = varIntegral.Parse(attributeCache) as BaseAttribute;

            return new SYROBEX.MathTree.Functions.IndefiniteIntegral(main, variable);
        }

        protected override ShapeBase GetMainShape()
        {
            return mainValue;
        }

        protected override Size CalcItSize()
        {
            // Falls back to a font-height square when there is no integrand box.
            int valueHeith = Font.Height;
            int valueWidth = Font.Height;
            if (mainValue != null)
            {
                valueHeith = mainValue.Size.Height;
                valueWidth = mainValue.Size.Width;
            }

            Size sizeOfchild = CalcChildSize();

            int maxAbovecenter = 0;
            if (mainValue != null)
            {
                int heightBetweenCenter = mainValue.Size.Height / 2;
                // Keeps the largest rise of a MainAuto child above the integrand's middle, used to
                // shift the integrand down and enlarge the height symmetrically.
                foreach (ShapeBase shape in mainValue.Childs)
                {
                    if (shape.AlgVCentor == AlgCalcVCentor.MainAuto)
                    {
                        // Example: an integrand 40 high has its middle at 20, so a MainAuto child
                        // with VCentor 26 rises 6 above it.
                        maxAbovecenter = Math.Max(maxAbovecenter, shape.VCentor - heightBetweenCenter);
                    }
                }
            }

            // Example: with font height 16 and integrand height 40, VCentor is 28. With no rise,
            // the integrand sits at y 8, so its middle is also at 8 + 20 = 28.
            VCentor = (Font.Height + valueHeith) / 2;
            if (mainValue != null)
            {
                // The three-quarter font-height offset leaves room on the left for the integral
                // sign.
                mainValue.Location = new Point(Font.Height * 3 / 4, -maxAbovecenter + Font.Height / 2);
            }
            if (varIntegral != null)
            {
                // Placed 1.4 font heights past the integrand's width to leave a gap for the "d".
                // Its y is (integrand height + font height − own height) / 2, so with 40, 16 and
                // 16 the box starts at 20 and is centred on 28.
                varIntegral.Location = new Point(Convert.ToInt32(Font.Height * 1.4) + valueWidth, (mainValue.Size.Height + Font.Height - varIntegral.Size.Height) / 2);
            }

            int heith = valueHeith;
            // Example: integrand 40, font 16 and no rise give a height of 56. A rise of 6 adds 12,
            // since the space is added above and below.
            return new Size(sizeOfchild.Width + Font.Height / 4, heith + Font.Height + 2 * maxAbovecenter);
        }

        public override void DrawIt(Graphics g, bool toImg, Point spoint)
        {
            Brush brush = GetBrush(toImg);

            // A quarter of the font height, used as the inset from every edge of the shape.
            int line = Font.Height / 4;

            // Recalculated so the drawing uses the current child sizes; this also re-sets the two
            // box locations.
            Size s = CalcItSize();

            Pen pen = GetPen(toImg);

            int left = spoint.X + line;
            int right = spoint.X + s.Width - line;
            int top = spoint.Y + line;
            int bottom = spoint.Y + s.Height - line;

            // With font height 16 the inset is 4, so the sign's rectangle is 8 wide and spans the
            // shape's height minus 8.
            DrawS(g, new Rectangle(left - line, top, Font.Height - 2 * line, bottom - top), pen, brush);

            // Drawn just left of the variable box, at the same y that CalcItSize gives that box.
            g.DrawString("d", Font, brush, right - varIntegral.Size.Width - 3 * line, (mainValue.Size.Height + Font.Height - varIntegral.Size.Height) / 2 + spoint.Y);

            // The base class draws the children after the sign and the "d".
            base.DrawIt(g, toImg, spoint);
        }

        public override void SetCursor(Point glocation)
        {
            base.SetCursor(glocation);

            // After the base handling, the cursor type is chosen by where the point falls in the
            // shape's global region.
            MathCursor.Cursor.Type = GetCursorTypeByPoint(GetGlobalRegion(), glocation);
        }

        /// <summary>
        /// Builds one closed outline from four cubic Beziers: down one side of the stroke through
        /// the bottom hook, then back up the other side through the top hook. The path joins the
        /// curve ends in the middle with straight lines. The two sides sit s.Width / 20 left and
        /// right of the centre, so a rectangle under 20 wide makes them coincide. Example: height
        /// 80 gives heith 8, and the straight middle runs from top + 24 to bottom − 24.
        /// </summary>
        private void DrawS(Graphics g, Rectangle s, Pen pen, Brush brush)
        {
            int width = s.Width / 20;
            int heith = s.Height / 10;

            int topInMiddle = s.Top + 3 * heith;
            int bottomInMiddle = s.Bottom - 3 * heith;

            GraphicsPath spath = new GraphicsPath();
            spath.AddBeziers(new Point[]{
            new Point(s.Right, s.Top + heith), 
            new Point(s.Left + s.Width / 2 + heith, s.Top), 
            new Point(s.Left + s.Width / 2, s.Top + heith), 
            new Point(s.Left + s.Width / 2 - width, topInMiddle)});
            spath.AddBeziers(new Point[]{
            new Point(s.Left + s.Width / 2 - width, bottomInMiddle), 
            new Point(s.Left + s.Width / 2, s.Bottom - heith), 
            new Point(s.Left + s.Width / 2 - heith, s.Bottom), 
            new Point(s.Left, s.Bottom - heith)});
            spath.AddBeziers(new Point[]{
            new Point(s.Left, s.Bottom - heith), 
            new Point(s.Left + s.Width / 2 - heith, s.Bottom), 
            new Point(s.Left + s.Width / 2, s.Bottom - heith), 
            new Point(s.Left + s.Width / 2 + width, bottomInMiddle)});
            spath.AddBeziers(new Point[]{
            new Point(s.Left + s.Width / 2 + width, topInMiddle), 
            new Point(s.Left + s.Width / 2, s.Top + heith), 
            new Point(s.Left + s.Width / 2 + heith, s.Top), 
            new Point(s.Right, s.Top + heith)});

            g.DrawPath(pen, spath);
            g.FillPath(brush, spath);
            spath.Dispose();


        }
    }

}
