/*
 * Represents a two-dimensional grid of expression nodes that is itself an expression, so matrices
 * can be nested in expression trees and evaluated like scalars. The arithmetic operators only
 * build unevaluated operation nodes. The Calc methods instead walk the grid element by element,
 * build scalar Subtraction, Div, Mult or Summ nodes and usually call Execute with the supplied
 * attribute collection. The symbolic flag on some of them keeps the built nodes instead. Clone,
 * Execute and GetText each visit every cell, so every cell must hold an element before any of them
 * is called.
 */
using System;

namespace SYROBEX.MathTree.Types
{
    public class Matrix : IExpression
    {
        /// <summary>
        /// Backing storage indexed [row, column]; its dimensions are fixed when it is allocated,
        /// and RowsCount and ColumnsCount read them directly.
        /// </summary>
        protected IExpression[,] matrix = null;

        /// <summary>
        /// Allocates an m-by-n grid with every cell null; callers must fill all cells through the
        /// indexer before using MathType, GetText, Clone or Execute.
        /// </summary>
        public Matrix(int m, int n)
        {
            this.matrix = new IExpression[m, n];
        }

        /// <summary>
        /// Wraps each integer in a ScalarConstInt, keeping the source layout: a 2x3 int array gives
        /// a 2-row, 3-column matrix.
        /// </summary>
        public Matrix(int[,] values)
        {
            int n = values.GetLength(0);
            int m = values.GetLength(1);
            matrix = new IExpression[n, m];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    this[i, j] = new ScalarConstInt(values[i, j]);
                }
            }
        }

        #region IExpression Members
        public MathType MathType
        {
            get { return GetMathType(); }
        }

        public int RowsCount
        {
            get { return this.matrix.GetLength(0); }
        }

        public int ColumnsCount
        {
            get { return this.matrix.GetLength(1); }
        }

        public IExpression this[int i, int j]
        {
            get { return matrix[i, j]; }
            set { matrix[i, j] = value; }
        }

        /// <summary>
        /// Takes the physical type from cell [0, 0] alone and pairs it with the dimensions, so an
        /// empty matrix or a null first cell throws here.
        /// </summary>
        private MathType GetMathType()
        {
            return new MathType(this[0, 0].MathType.PhisicalType, new int[] { this.RowsCount, this.ColumnsCount });
        }
        #endregion

        public override string ToString()
        {
            return GetText();
        }
        /// <summary>
        /// The three operators return operation nodes over the two matrices without computing
        /// anything; call Execute on the result, or use the Calc methods, to get numbers.
        /// </summary>
        static public IExpression operator *(Matrix a, Matrix b)
        {
            return new SYROBEX.MathTree.Operations.Mult(a, b);
        }
        static public IExpression operator +(Matrix a, Matrix b)
        {
            return new SYROBEX.MathTree.Operations.Summ(a, b);
        }
        static public IExpression operator -(Matrix a, Matrix b)
        {
            return new SYROBEX.MathTree.Operations.Subtraction(a, b);
        }
        /// <summary>
        /// The result row holds the same element objects as this matrix, not copies.
        /// </summary>
        public Matrix CalcGetRow(int index)
        {
            Matrix result = new Matrix(1, this.ColumnsCount);
            for (int j = 0; j < this.ColumnsCount; j++)
                result[0, j] = this[index, j];
            return result;
        }
        /// <summary>
        /// Like CalcGetRow, the column shares its element objects with the source.
        /// </summary>
        public Matrix CalcGetColumn(int index)
        {
            Matrix result = new Matrix(this.RowsCount, 1);
            for (int i = 0; i < this.RowsCount; i++)
                result[i, 0] = this[i, index];
            return result;
        }

        static public Matrix CalcMult(Matrix a, Matrix b, MathAttributeCollection collection)
        {
            return a.ClacMult(b, collection, false);
        }

        static public Matrix CalcSub(Matrix a, Matrix b, MathAttributeCollection collection)
        {
            return a.CalcSub(b, collection);
        }
        /// <summary>
        /// Builds a new matrix sized from this one and evaluates each cell difference at once; b
        /// must have at least as many rows and columns, or indexing throws.
        /// </summary>
        public Matrix CalcSub(Matrix b, MathAttributeCollection collection)
        {
            Matrix result = new Matrix(this.RowsCount, this.ColumnsCount);
            for (int i = 0; i < this.RowsCount; i++)
            {
                for (int j = 0; j < this.ColumnsCount; j++)
                {
                    IExpression subt = new Operations.Subtraction(this[i, j], b[i, j]);
                    result[i, j] = subt.Execute(collection);
                }
            }
            return result;
        }
        static public Matrix CalcSub(Matrix a, ScalarConstInt b, MathAttributeCollection collection)
        {
            return a.CalcSub(b, collection);
        }
        /// <summary>
        /// Subtracts the same scalar from every cell, evaluating each result with the given
        /// collection.
        /// </summary>
        public Matrix CalcSub(ScalarConstInt b, MathAttributeCollection collection)
        {
            Matrix result = new Matrix(this.RowsCount, this.ColumnsCount);
            for (int i = 0; i < this.RowsCount; i++)
            {
                for (int j = 0; j < this.ColumnsCount; j++)
                {
                    IExpression subt = new Operations.Subtraction(this[i, j], b);
                    result[i, j] = subt.Execute(collection);
                }
            }
            return result;
        }
        static public Matrix CalcDiv(Matrix a, ScalarConstInt b, MathAttributeCollection collection)
        {
            return a.CalcDiv(b, collection);
        }
        /// <summary>
        /// Divides every cell by one scalar; each Div node is executed immediately, so the result
        /// holds evaluated values.
        /// </summary>
        public Matrix CalcDiv(ScalarConstInt b, MathAttributeCollection collection)
        {
            Matrix result = new Matrix(this.RowsCount, this.ColumnsCount);
            for (int i = 0; i < this.RowsCount; i++)
            {
                for (int j = 0; j < this.ColumnsCount; j++)
                {
                    IExpression div = new Operations.Div(this[i, j], b);
                    result[i, j] = div.Execute(collection);
                }
            }
            return result;
        }
        static public Matrix CalcMult(Matrix a, ScalarConstInt b, MathAttributeCollection collection)
        {
            return a.CalcMult(b, collection);
        }
        /// <summary>
        /// Scales every cell by one scalar, executing each product immediately.
        /// </summary>
        public Matrix CalcMult(ScalarConstInt b, MathAttributeCollection collection)
        {
            Matrix result = new Matrix(this.RowsCount, this.ColumnsCount);
            for (int i = 0; i < this.RowsCount; i++)
            {
                for (int j = 0; j < this.ColumnsCount; j++)
                {
                    IExpression mult = new Operations.Mult(this[i, j], b);
                    result[i, j] = mult.Execute(collection);
                }
            }
            return result;
        }

        /// <summary>
        /// Standard row-by-column product: result is this.RowsCount by b.ColumnsCount, and
        /// this.ColumnsCount must not exceed b.RowsCount. For a 2x3 times a 3x2, each of the four
        /// cells becomes Summ(Summ(Mult, Mult), Mult) over k = 0..2.
        /// </summary>
        public Matrix ClacMult(Matrix b, MathAttributeCollection collection, bool symbolic)
        {
            Matrix result = new Matrix(this.RowsCount, b.ColumnsCount);
            for (int i = 0; i < this.RowsCount; i++)
            {
                for (int j = 0; j < b.ColumnsCount; j++)
                {
                    // Starts null so the first product becomes the sum itself without an added
                    // zero term.
                    IExpression sum = null;
                    for (int k = 0; k < this.ColumnsCount; k++)
                    {
                        IExpression mult = new Operations.Mult(this[i, k], b[k, j]);
                        if (sum == null)
                            sum = mult;
                        else if (mult != new ScalarConstInt())
                            sum = new Operations.Summ(sum, mult);
                    }

                    // With symbolic true the unevaluated tree is stored; otherwise it is executed.
                    // If this matrix has zero columns the sum stays null, and the non-symbolic
                    // branch then throws.
                    if (symbolic)
                        result[i, j] = sum;
                    else
                        result[i, j] = sum.Execute(collection);
                }
            }
            return result;
        }
        static public Matrix CalcSumm(Matrix a, Matrix b, MathAttributeCollection collection)
        {
            return a.CalcSumm(b, collection, false);
        }
        static public Matrix CalcSumm(Matrix a, ScalarConstInt b, MathAttributeCollection collection)
        {
            return a.CalcSumm(b, collection);
        }
        /// <summary>
        /// Works on a clone of this matrix and overwrites each cell with the evaluated sum of its
        /// copied element and b.
        /// </summary>
        public Matrix CalcSumm(ScalarConstInt b, MathAttributeCollection collection)
        {
            Matrix result = this.Clone() as Matrix;
            for (int i = 0; i < this.RowsCount; i++)
            {
                for (int j = 0; j < this.ColumnsCount; j++)
                {
                    IExpression summ = new Operations.Summ(result[i, j], b);
                    result[i, j] = summ.Execute(collection);
                }
            }
            return result;
        }
        /// <summary>
        /// Result dimensions follow this matrix because it starts from a clone; b must be at least
        /// as large. With symbolic true each cell keeps its Summ node, whose left operand is the
        /// cloned element.
        /// </summary>
        public Matrix CalcSumm(Matrix b, MathAttributeCollection collection, bool symbolic)
        {
            Matrix result = this.Clone() as Matrix;
            for (int i = 0; i < this.RowsCount; i++)
            {
                for (int j = 0; j < this.ColumnsCount; j++)
                {
                    IExpression summ = new Operations.Summ(result[i, j], b[i, j]);
                    if (symbolic)
                        result[i, j] = summ;
                    else
                        result[i, j] = summ.Execute(collection);
                }
            }
            return result;
        }
        /// <summary>
        /// Same pattern as CalcSumm with Subtraction nodes: the clone fixes the size, and symbolic
        /// decides whether the nodes are executed.
        /// </summary>
        public Matrix CalcSubtraction(Matrix b, MathAttributeCollection collection, bool symbolic)
        {
            Matrix result = this.Clone() as Matrix;
            for (int i = 0; i < this.RowsCount; i++)
            {
                for (int j = 0; j < this.ColumnsCount; j++)
                {
                    IExpression difference = new Operations.Subtraction(result[i, j], b[i, j]);
                    if (symbolic)
                        result[i, j] = difference;
                    else
                        result[i, j] = difference.Execute(collection);
                }
            }
            return result;
        }

        #region IExpression Members

        /// <summary>
        /// Writes rows as nested braces separated by commas; if the cells render as 1, 2, 3, 4, a
        /// 2x2 matrix gives "{ { 1, 2 }, { 3, 4 } }".
        /// </summary>
        public virtual string GetText()
        {
            String result = "{ ";
            for(int i = 0; i < this.RowsCount; i++)
            {
                result += "{ ";
                for(int j = 0; j < this.ColumnsCount; j++)
                {
                    result += this[i, j].GetText();
                    if (j < this.ColumnsCount - 1)
                        result += ", ";
                }
                result += " }";
                if (i < this.RowsCount - 1)
                    result += ", ";
            }
            result += " }";
            return result;
        }

        /// <summary>
        /// Copies the grid shape and calls each element's own Clone, so no cell object is shared
        /// with the source unless an element's Clone returns itself.
        /// </summary>
        public virtual IExpression Clone()
        {
            Matrix clone = new Matrix(this.matrix.GetLength(0), this.matrix.GetLength(1));
            for (int i = 0; i < this.matrix.GetLength(0); i++)
                for (int j = 0; j < this.matrix.GetLength(1); j++)
                {
                    clone[i, j] = this[i, j].Clone();
                }

            return clone;
        }

        /// <summary>
        /// Evaluates every cell into a new matrix of the same size, leaving this matrix unchanged.
        /// </summary>
        public virtual IExpression Execute(MathAttributeCollection collection)
        {
            Matrix result = new Matrix(this.RowsCount, this.ColumnsCount);
            for(int i = 0; i < this.RowsCount; i++)
                for (int j = 0; j < this.ColumnsCount; j++)
                {
                    result[i, j] = this[i, j].Execute(collection);
                }

            return result;
        }

        /// <summary>
        /// Evaluates with a new, empty attribute collection.
        /// </summary>
        public virtual IExpression Execute()
        {
            return Execute(new MathAttributeCollection());
        }

        #endregion
    }
}
