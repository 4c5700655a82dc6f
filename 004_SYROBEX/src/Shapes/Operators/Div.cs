/*
 * Draws a fraction as two non-deletable edit boxes, numerator above denominator, with a horizontal
 * bar between them. Layout centres both boxes across a shared width. The bar is drawn at the
 * numerator's height, which is also where the denominator starts, so the two stay aligned. Parsing
 * turns the two boxes into a MathTree Div operation with the numerator as left operand.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using SYROBEX.MathTree;
using SYROBEX.BaseShape;

namespace SYROBEX.Shapes.Operators
{
    [Serializable]
    class Div : ShapeBase
    {
        EditBox mainValue;
        EditBox denominatorValue;

        /// <summary>
        /// Both boxes are marked IsDeletable = false, so the fraction keeps exactly two operand
        /// slots.
        /// </summary>
        public Div()
        {
            this.VertLayout = VerticalLayout.Matrix;
            this.AlgVCentor = AlgCalcVCentor.Hendel;
            
            mainValue = new EditBox();
            mainValue.VertLayout = VerticalLayout.None;
            mainValue.IsDeletable = false;
            
            denominatorValue = new EditBox();
            denominatorValue.VertLayout = VerticalLayout.None;
            denominatorValue.IsDeletable = false;

            this.Add(mainValue);
            this.Add(denominatorValue);
        }
        /// <summary>
        /// Fonts up to 40 pixels high use the slim formula pen, with the selected variant only on
        /// screen and never when rendering to an image. Larger fonts use the base pen.
        /// </summary>
        protected override Pen GetPen(bool toImg)
        {
            if (this.Font.Height <= 40)
            {
                if (this.IsSelected == true && toImg == false)
                {
                    return this.Board.ContextDrawingOptions.FormulaSlimPenSelected;
                }
                else
                {
                    return this.Board.ContextDrawingOptions.FormulaSlimPen;
                }
            }
            else
            {
                return base.GetPen(toImg);
            }
        }
        public override IExpression Parse(MathAttributeCollection attributeCache)
        {
            IExpression lValue = this.mainValue.Parse(attributeCache);
            IExpression rValue = this.denominatorValue.Parse(attributeCache);
            return new SYROBEX.MathTree.Operations.Div(lValue, rValue);
        }

        /// <summary>
        /// Throws when fewer than two shape collections are given; any extra collections are
        /// ignored. The first collection fills the numerator and the second the denominator.
        /// </summary>
        public override void SetChilds(List<ShapeCollection> newChilds)
        {
            if (newChilds.Count < 2)
            {
                throw new Exception("Недостаточно параметров");
            }
            this.mainValue.AddRange(newChilds[0]);
            this.denominatorValue.AddRange(newChilds[1]);
        }
        /// <summary>
        /// With no selection and no child given, and a non-empty parentBox, returns a selection
        /// holding all of the box's children. Every other case goes to the base class.
        /// </summary>
        public override Selection GetExceptedShapes(Selection selection, ShapeBase child, EditBox parentBox)
        {
            if (child == null && selection == null && parentBox != null)
            {
                if (parentBox.Childs.Count > 0)
                {
                    Selection lResult = new Selection();
                    lResult.AddRange(parentBox.Childs);
                    return lResult;
                }
            }
            return base.GetExceptedShapes(selection, child, parentBox);
        }
        protected override void OnSizeChanged(Size newSize, Size oldSize)
        {
        }
        protected override ShapeBase GetMainShape()
        {
            if (mainValue != null)
            {
                return mainValue;
            }
            else
            {
                return base.GetMainShape();
            }
        }

        /// <summary>
        /// Example with font height 20, numerator 40×20 and denominator 60 wide: denominator Y
        /// becomes 20 and newWidth is 60 + 5 = 65. The numerator X becomes (65−40)/2 = 12 and the
        /// denominator X becomes (65−60)/2 = 2. VCentor becomes 20, the bar's height. The returned
        /// width adds another quarter font height to the children's bounds.
        /// </summary>
        protected override Size CalcItSize()
        {
            if (this.denominatorValue != null)
            {
                this.denominatorValue.Location = new Point(this.denominatorValue.Location.X, this.mainValue.Size.Height);
            }

          int newWidth = Math.Max(this.mainValue.Size.Width, this.denominatorValue.Size.Width) + this.Font.Height / 4;

            if (this.mainValue.Size.Width < newWidth)
            {
                this.mainValue.Location = new Point((newWidth - this.mainValue.Size.Width) / 2, this.mainValue.Location.Y);
            }

            if (this.denominatorValue.Size.Width < newWidth)
            {
                this.denominatorValue.Location = new Point((newWidth - this.denominatorValue.Size.Width) / 2, this.denominatorValue.Location.Y);
            }

            this.VCentor = this.mainValue.Size.Height;

            Size childMaxSize = CalcChildSize();
            return new Size(childMaxSize.Width + this.Font.Height / 4, childMaxSize.Height);
        }
        /// <summary>
        /// The bar runs the full shape width at the numerator's height, then the base class draws
        /// the children.
        /// </summary>
        public override void DrawIt(Graphics g, bool toImg, System.Drawing.Point spoint)
        {
            Point c = spoint;
            g.DrawLine(
                this.GetPen(toImg),
                new Point(
                      c.X,
                      this.mainValue.Size.Height + c.Y),
                new Point(
                    c.X + this.Size.Width,
                    c.Y + this.mainValue.Size.Height));

            base.DrawIt(g, toImg, spoint);
        }
    }
}
