/*
 * Shows a fixed grid of edit boxes between a pair of rounded brackets and parses it into a
 * math-tree Matrix of the same dimensions. CalcItSize hands layout to LayoutEditBoxs, which sizes
 * each row and column, positions every cell and returns the total size. DrawIt draws only the two
 * bracket outlines. Bracket width and line thickness are read from the shape's current Size, so
 * each layout uses the size left by the previous one.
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
    #region
    [Serializable]
    class MatrixShape : ShapeBase
    {
        #region
        /// <summary>
        /// The first index is the row and the second the column; the dimensions are set once, in
        /// the constructor.
        /// </summary>
        EditBox[,] matrixValue;
        #endregion

        #region
        /// <summary>
        /// x is the row count and y the column count. The cells are added as children row by row.
        /// </summary>
        public MatrixShape(int x, int y)
        {
            this.VertLayout = VerticalLayout.Matrix;
            this.AlgVCentor = AlgCalcVCentor.Auto;



            matrixValue = new EditBox[x, y];

            List<ShapeBase> childs = new List<ShapeBase>();

            for (int i = 0; i < x; i++)
            {
                for (int j = 0; j < y; j++)
                {
                    matrixValue[i, j] = new EditBox();
                    matrixValue[i, j].VertLayout = VerticalLayout.None;
                    matrixValue[i, j].IsDeletable = false;
                    childs.Add(matrixValue[i, j]);
                }
            }
           

            AddRange(childs);
        }
        #endregion

        #region
        protected override Size CalcItSize()
        {
            return LayoutEditBoxs();
        }

        public override IExpression Parse(MathAttributeCollection attributeCache)
        {
            // The matrix takes its dimensions from the array, and each cell is parsed on its own
            // into the same row and column.
            SYROBEX.MathTree.Types.Matrix expr = new SYROBEX.MathTree.Types.Matrix(matrixValue.GetLength(0), matrixValue.GetLength(1));

            for (int row = 0; row < expr.RowsCount; row++)
            {
                for (int column = 0; column < expr.ColumnsCount; column++)
                {
                    expr[row,column] = matrixValue[row, column].Parse(attributeCache);
                }
            }

            return expr;
        }

        #endregion

        private Size LayoutEditBoxs()
        {

            int brecketWidth = CalcBrecketWidth();
            int VertInterval = Font.Height / 2;
            int HorzInterval = Font.Height / 2;

            // One height per row and one width per column. Each is at least the font height, so
            // empty cells still keep a usable size.
            int[] hrow = new int[matrixValue.GetLength(0)];
            int[] wcol = new int[matrixValue.GetLength(1)];

            for (int row = 0; row < matrixValue.GetLength(0); row++)
            {
                for (int col = 0; col < matrixValue.GetLength(1); col++)
                {
                    // Example: with font height 16 and cells 10 and 24 high in a row, the row
                    // height becomes 24.
                    hrow[row] = Math.Max(Math.Max(hrow[row], matrixValue[row, col].Size.Height), Font.Height);
                    wcol[col] = Math.Max(Math.Max(wcol[col], matrixValue[row, col].Size.Width),Font.Height);
                }
            }
            int totalWidth = 0;
            int totalHeith = 0;
            int locationX=0;
            // Columns are placed left to right, each one starting after the previous column's
            // width plus a half-font gap. Rows are placed the same way, and every cell is pinned
            // to the top-left of its slot. Example: widths 20 and 30 with font 16 put the columns
            // at x 0 and 28.
            for (int col = 0; col < wcol.Length; col++)
            {
                if (col > 0)
                {
                    locationX += wcol[col - 1] + HorzInterval;
                }
                int locationY=0;
                for (int row = 0; row < hrow.Length; row++)
                {
                    if (row > 0)
                    {
                        locationY += hrow[row - 1] + VertInterval;
                    }
                    matrixValue[row, col].Location = new Point(locationX + brecketWidth, locationY);
                }
                // Overwritten on every column, so only the last column's values count: the bottom
                // of the last row and the right edge of the last column.
                totalHeith = locationY + hrow[hrow.Length - 1];
                totalWidth = locationX + wcol[wcol.Length - 1];
            }

            // The cells start after the left bracket; the right bracket's width follows them, plus
            // 4 pixels for the 2-pixel insets on each side.
            return new Size(totalWidth + 2 * brecketWidth + 4, totalHeith);
        }

        #region Рисовальщик

        /// <summary>
        /// Above 100 pixels of height the width is fixed at 20; otherwise it is one fifth of the
        /// height, for example 12 for a height of 60.
        /// </summary>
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

        /// <summary>
        /// The integer division gives 0 below a height of 100 and 1 at exactly 100; above 100 the
        /// thickness is 2.
        /// </summary>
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

        /// <summary>
        /// The selected pen is used only on screen, never when drawing to an image.
        /// </summary>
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

        public override void DrawIt(Graphics g, bool toImg, Point spoint)
        {

            Point LocetionPoint = spoint;

            int heith = Size.Height;

            // The corner arcs use the bracket width as both width and height.
            int radius = CalcBrecketWidth();
            int lineWidth = CalcBrecketLineWidth();

            GraphicsPath pathLeft = new GraphicsPath();

            // The first two arcs trace the outer edge from top to bottom. The next two, shifted
            // right by lineWidth + 1, trace the inner edge back up. The path links them with
            // straight lines, so the filled stroke is lineWidth + 1 thick.
            pathLeft.AddArc(LocetionPoint.X + 2, LocetionPoint.Y, radius, radius, 270, -90);
            pathLeft.AddArc(LocetionPoint.X + 2, heith - radius + LocetionPoint.Y, radius, radius, 180, -90);
            pathLeft.AddArc(LocetionPoint.X + 2 + lineWidth + 1, heith - radius + LocetionPoint.Y, radius, radius, 90, 90);
            pathLeft.AddArc(LocetionPoint.X + 2 + lineWidth + 1, LocetionPoint.Y, radius + lineWidth, radius, 180, 90);

            g.FillPath(GetBrush(toImg), pathLeft);
            g.DrawPath(GetBrecketPen(toImg), pathLeft);
            pathLeft.Dispose();

            GraphicsPath pathRight = new GraphicsPath();


            // The right bracket starts radius pixels before the shape's right edge and mirrors the
            // left one, inset 2 pixels.
            int s = Size.Width - radius;

            pathRight.AddArc(LocetionPoint.X - 2 + s, LocetionPoint.Y, radius, radius, 270, 90);



            pathRight.AddArc(LocetionPoint.X - 2 + s, heith - radius + LocetionPoint.Y, radius, radius, 0, 90);
            // The inner edge is shifted left by lineWidth + 1 so the outline closes back at the
            // top.
            pathRight.AddArc(LocetionPoint.X - 2 + s, heith - radius + LocetionPoint.Y, radius - lineWidth - 1, radius, 90, -90);
            pathRight.AddArc(LocetionPoint.X - 2 + s - lineWidth - 1, LocetionPoint.Y, radius, radius, 0, -90);

            g.FillPath(GetBrush(toImg), pathRight);
            g.DrawPath(GetBrecketPen(toImg), pathRight);
            pathRight.Dispose();
        }

        #endregion

    }
    #endregion

}
