/*
 * Draws a right parenthesis whose height follows the content back to its matching left bracket.
 * When the shape has a parent, CalcItSize walks leftward to find that bracket, skipping nested
 * pairs, links the two both ways, and sizes itself from the tallest item between them. Selection
 * is passed to the partner through SomeSelect, and removing this bracket also removes the partner.
 * A low bracket is drawn as a ')' character and a taller one as a filled curve.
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

namespace SYROBEX.Shapes
{
    [Serializable]
    class RightCircleBracket : ShapeBase
    {

        #region Данные
        /// <summary>
        /// Set from outside by the partner bracket, so this bracket shows as selected whenever its
        /// partner is.
        /// </summary>
        bool someSelect;
        LeftCircleBracket leftBrecket;
        #endregion

        #region Конструктор

        public RightCircleBracket()
        {
            this.VertLayout = VerticalLayout.Matrix;
            this.AlgVCentor = AlgCalcVCentor.Auto;
         
        }

        #endregion

        #region Свойства
        public bool SomeSelect
        {
            get { return someSelect; }
            set { someSelect = value; }
        }

        public LeftCircleBracket LeftBrecket
        {
            get { return leftBrecket; }
            set { leftBrecket = value; }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Walks the Left chain, counting nested right brackets in skip. Example: from the last ")"
        /// in "( a ( b ) c )", the inner ")" raises skip to 1, the inner "(" lowers it back to 0,
        /// and the outer "(" is returned. Returns null if the start of the chain is reached first.
        /// </summary>
        private LeftCircleBracket FindLeftBrecket()
        {
            ShapeBase cur = this.Left;
            int skip = 0;
            while (cur != null)
            {
                if (cur is LeftCircleBracket)
                {
                    if (skip == 0)
                    {
                        return cur as LeftCircleBracket;
                    }
                    else
                    {
                        skip--;
                    }
                }
                if (cur is RightCircleBracket)
                {
                    skip++;
                }
                cur = cur.Left;
            }

            return null;
        }

        protected override void SetSelected(bool isSelect, object tag)
        {
            if (leftBrecket != null)
            {
                // The partner is redrawn only when its state actually changes; the base selection
                // runs afterwards either way.
                bool old = leftBrecket.SomeSelect;
                leftBrecket.SomeSelect = isSelect;
                if (old != isSelect)
                {
                    leftBrecket.Invalidate();
                }
            }
            base.SetSelected(isSelect, tag);
        }

        protected override bool GetIsSelected()
        {
            return someSelect || base.GetIsSelected();
        }

        private int CalcBracketHeith()
        {
            // Starts at one font height, which is also the result when there is no partner.
            int max = Font.Height;
            if (leftBrecket != null)
            {
                ShapeBase item = this.Left;
                while (item != null)
                {
                    if (item.Equals(leftBrecket))
                    {
                        break;
                    }
                    // Each item between the brackets counts as twice its larger half around its
                    // centre, so a bracket centred on the line covers it. Example: height 30 with
                    // VCentor 10 gives max(20, 40) = 40.
                    max = Math.Max(Math.Max(item.VCentor * 2,
                        (item.Size.Height - item.VCentor) * 2), max);

                    item = item.Left;
                }
            }
            return max;
        }

        protected override Size CalcItSize()
        {
            // Without a parent the search is skipped and the earlier link is kept.
            if (Parent != null)
            {
                leftBrecket = FindLeftBrecket();
                if (leftBrecket != null)
                {
                    leftBrecket.RightBracket = this;
                }
            }

            // The width comes from the current Size, which is the previous layout's height. For
            // example, a previous height of 60 gives a width of 12.
            int width = CalcBrecketWidth();
            int heith = CalcBracketHeith();

            Size newSize = new Size(width, heith);

            return newSize;
        }


        protected override void OnRemove()
        {
            if (leftBrecket != null)
            {
                // The partner is removed together with this bracket.
                leftBrecket.Remove();
            }
            base.OnRemove();
        }

        private System.Drawing.Pen GetBrecketPen(bool toImg)
        {
            if (IsSelected && !toImg)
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
            Size s = Size;
            if (s.Height > 100)
            {
                return 20;
            }
            else
            {
                return Size.Height / 5;
            }
        }

        private int CalcBrecketLineWidth()
        {
            Size s = Size;
            if (s.Height > 100)
            {
                return 2;
            }
            else
            {
                return Size.Height / 100;
            }
        }

        public override string GetParsingKey(out Guid key)
        {
            key = Guid.Empty;
            return ")";
        }

       
        public override void DrawIt(Graphics g, bool toImg, Point spoint)
        {
            Point LocetionPoint = spoint;

            Size s = Size;

            // Example: with font height 16, any height under 26 draws a plain ')' in a temporary
            // default-family font, which is disposed straight after use.
            if (s.Height < this.Font.Height + 10)
            {
                Font f = new Font(SystemFonts.DefaultFont.FontFamily, Font.Size);
                DrawingHelper.DrawChar(g, f, LocetionPoint, ')', GetBrush(toImg));
                f.Dispose();
            }
            else
            {

                int heith = Size.Height;

                int lineWidth = CalcBrecketLineWidth();

                int radius = CalcBrecketWidth();

                GraphicsPath path = new GraphicsPath();

                // Outer edge from top to bottom, then the inner edge, shifted left by lineWidth +
                // 1, back up. The result is filled and then outlined.
                path.AddArc(LocetionPoint.X, LocetionPoint.Y, radius, radius, 270, 90);
                path.AddArc(LocetionPoint.X, heith - radius + LocetionPoint.Y, radius, radius, 0, 90);
                path.AddArc(LocetionPoint.X, heith - radius + LocetionPoint.Y, radius - lineWidth - 1, radius, 90, -90);
                path.AddArc(LocetionPoint.X - lineWidth - 1, LocetionPoint.Y, radius, radius, 0, -90);

                g.FillPath(GetBrush(toImg), path);
                g.DrawPath(GetBrecketPen(toImg), path);
                path.Dispose();

            }
            // The base class draws after the bracket itself.
            base.DrawIt(g, toImg, spoint);

        }

        #endregion

    }
}
