using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYROBEX.BaseShape;
using SYROBEX.MathTree;

namespace SYROBEX
{
    /// <summary>
    /// The rows of a math panel, one formula each: layout and drawing, hit tests, selection,
    /// paste at the caret and parsing. There is always at least one row; row locations are in
    /// the panel's content coordinates.
    /// </summary>
    internal class MathTable
    {
        private MathPanel panel;
        private Board board;
        private List<Row> rows = new List<Row>();

        /// <summary>
        /// Raised for every change of a row, and when rows are added or removed.
        /// </summary>
        public event EventHandler ValueChanged;

        public MathTable(MathPanel panel, Board board)
        {
            this.panel = panel;
            this.board = board;
            rows.Add(CreateRow());
            LayoutRows();
        }

        public List<Row> Rows
        {
            get { return rows; }
        }

        public bool IsContainsSelectedShape
        {
            get { return GetSelection().Length > 0; }
        }

        private Row CreateRow()
        {
            Row row = new Row(panel, board);
            row.VertLayout = ShapeBase.VerticalLayout.None;
            row.ValueChanged += new EventHandler(OnRowValueChanged);
            row.UpdateSizeLight();
            return row;
        }

        private void OnRowValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(sender, e);
        }

        /// <summary>
        /// Rows follow each other LineSpacing apart, LeftIndent in from the left and the top, or
        /// vertically centred in the panel.
        /// </summary>
        private void LayoutRows()
        {
            LayoutOptions lo = board.LayoutOptions;
            int y = lo.LeftIndent;
            if (lo.Layout == LayoutOptions.VerticalLayout.Centor)
                y = Math.Max(lo.LeftIndent, (panel.ClientSize.Height - CalcSize().Height) / 2);
            foreach (Row row in rows)
            {
                row.Location = new Point(lo.LeftIndent, y);
                y += row.Size.Height + lo.LineSpacing;
            }
        }

        private void OnRowsChanged()
        {
            LayoutRows();
            panel.OnSizeChenged();
            panel.Invalidate();
            OnRowValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The caret is shared by all panels; true when it is in one of these rows.
        /// </summary>
        private bool CaretInTable()
        {
            ShapeBase focused = MathCursor.Cursor.FocusedShape;
            return focused != null && rows.Exists(delegate(Row r) { return r.Contains(focused); });
        }

        public Row FindRowUp(Row row)
        {
            int i = rows.IndexOf(row);
            return i > 0 ? rows[i - 1] : null;
        }

        public Row FindRowDown(Row row)
        {
            int i = rows.IndexOf(row);
            return i >= 0 && i < rows.Count - 1 ? rows[i + 1] : null;
        }

        /// <summary>
        /// Puts the shapes into the last row if it is empty, else into a new row after it.
        /// </summary>
        public void InsertNextRow(ShapeCollection collection)
        {
            Row row = rows[rows.Count - 1];
            if (row.Childs.Count > 0)
            {
                row = CreateRow();
                rows.Add(row);
            }
            if (!collection.isEmpty())
                row.AddRange(new List<ShapeBase>(collection.GetList()));
            OnRowsChanged();
        }

        /// <summary>
        /// Enter: a new row after the given one, taking the selected tail of that row.
        /// </summary>
        public void InsertNewRow(Row row, Selection selection)
        {
            Row newRow = CreateRow();
            rows.Insert(rows.IndexOf(row) + 1, newRow);
            if (selection != null && !selection.isEmpty())
            {
                // Moved without RemoveChild, which would delete a bracket's partner.
                foreach (ShapeBase shape in selection)
                    shape.Parent.Childs.Remove(shape);
                newRow.SetContent(selection);
                row.UpdateSize();
            }
            MathCursor.Cursor.FocusedShape = newRow.Main;
            MathCursor.Cursor.Type = MathCursor.Cursors.Left;
            OnRowsChanged();
        }

        /// <summary>
        /// Back or Delete on a row: an empty row goes, unless it is the only one, and the caret
        /// moves to the end of the row before it.
        /// </summary>
        public void RemoveRow(Row row)
        {
            int i = rows.IndexOf(row);
            if (i < 0 || row.Childs.Count > 0 || rows.Count == 1)
                return;
            rows.RemoveAt(i);
            row.ValueChanged -= new EventHandler(OnRowValueChanged);
            if (i > 0)
            {
                Row previous = rows[i - 1];
                MathCursor.Cursor.FocusedShape = previous.Childs.Count > 0 ? previous.Childs[previous.Childs.Count - 1] : previous;
                MathCursor.Cursor.Type = MathCursor.Cursors.Right;
            }
            else
            {
                MathCursor.Cursor.FocusedShape = rows[0].Main;
                MathCursor.Cursor.Type = MathCursor.Cursors.Left;
            }
            OnRowsChanged();
        }

        /// <summary>
        /// Size of the content, without the indents.
        /// </summary>
        public Size CalcSize()
        {
            int width = 0;
            int height = board.LayoutOptions.LineSpacing * (rows.Count - 1);
            foreach (Row row in rows)
            {
                width = Math.Max(width, row.Size.Width);
                height += row.Size.Height;
            }
            return new Size(width, height);
        }

        public void UpdateSizes()
        {
            foreach (Row row in rows)
                row.UpdateSizeLight();
            LayoutRows();
            panel.OnSizeChenged();
            panel.Invalidate();
        }

        public void Update()
        {
            UpdateSizes();
        }

        public void OnSizeChanged()
        {
            LayoutRows();
            panel.Invalidate();
        }

        public void Draw(Graphics g)
        {
            // Rows below a row that changed height are placed again here.
            LayoutRows();
            MathShapeOptions options = board.ContextDrawingOptions;
            if (IsEmpty() && board.IsShowNullText && !string.IsNullOrEmpty(board.NullText))
                g.DrawString(board.NullText, options.NullTextFont, options.NullTextBrush.GetBrush(), rows[0].GetGlobalLocation());
            foreach (Row row in rows)
                row.Draw(g, false, row.GetGlobalLocation());
        }

        public bool IsEmpty()
        {
            return rows.TrueForAll(delegate(Row r) { return r.Childs.Count == 0; });
        }

        /// <summary>
        /// The deepest shape at the point, else the row whose band holds it, else null.
        /// </summary>
        public ShapeBase FindShapeByPoint(Point p)
        {
            foreach (Row row in rows)
            {
                ShapeBase shape = row.FindByScreenCoordinats(p);
                if (shape != null)
                    return shape;
            }
            foreach (Row row in rows)
            {
                int top = row.GetGlobalLocation().Y;
                if (p.Y >= top && p.Y < top + row.Size.Height)
                    return row;
            }
            return null;
        }

        /// <summary>
        /// One selection for each row that has selected shapes.
        /// </summary>
        public Selection[] GetSelection()
        {
            List<Selection> result = new List<Selection>();
            foreach (Row row in rows)
            {
                Selection selection = row.GetSelected();
                if (!selection.isEmpty())
                    result.Add(selection);
            }
            return result.ToArray();
        }

        public void SelectShapesByRectangle(Point a, Point b)
        {
            Rectangle rect = Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
            foreach (Row row in rows)
                foreach (ShapeBase child in row.Childs)
                    child.SelectShapesByRect(rect);
        }

        public void SelectAll()
        {
            foreach (Row row in rows)
                foreach (ShapeBase child in row.Childs)
                    child.IsSelected = true;
        }

        public void SelectShapes(ShapeCollection collection)
        {
            collection.SetSelected(true);
        }

        public void DisposeSelection()
        {
            foreach (Row row in rows)
                row.DisposeSelection();
        }

        public bool ContainsSelection(Point p)
        {
            foreach (Selection selection in GetSelection())
                foreach (ShapeBase shape in selection)
                    if (shape.GetGlobalRegion().Contains(p))
                        return true;
            return false;
        }

        public void SendAll2Rows_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            foreach (Selection selection in GetSelection())
                selection.GetStartShape().OnPreviewKeyDownMessage(sender, e, selection);
        }

        /// <summary>
        /// Pastes the collections one after another at the caret, or at the end of the last row
        /// when the caret is not in this table.
        /// </summary>
        public void Paste(ShapeCollection[] collections)
        {
            if (collections == null)
                return;
            if (!CaretInTable())
                MathCursor.Cursor.FocusedShape = rows[rows.Count - 1];
            foreach (ShapeCollection collection in collections)
                if (collection != null && !collection.isEmpty())
                    MathCursor.Cursor.FocusedShape.Paste(collection, null, null);
        }

        /// <summary>
        /// One expression for each row with content, null where it does not parse; variables of
        /// the same name are one attribute across the rows.
        /// </summary>
        public ExpressionCollection Parse()
        {
            MathAttributeCollection attributes = new MathAttributeCollection();
            ExpressionCollection result = new ExpressionCollection();
            foreach (Row row in rows)
                if (row.Childs.Count > 0)
                    result.Add(row.Parse(attributes));
            return result;
        }

        public ShapeCollection[] GetShapeCollections()
        {
            List<ShapeCollection> result = new List<ShapeCollection>();
            foreach (Row row in rows)
            {
                if (row.Childs.Count > 0)
                {
                    ShapeCollection collection = new ShapeCollection();
                    collection.AddRange(row.Childs);
                    result.Add(collection);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Leaves one empty row, with the caret in it if the caret was in the table.
        /// </summary>
        public void Clear()
        {
            bool caret = CaretInTable();
            foreach (Row row in rows)
                row.ValueChanged -= new EventHandler(OnRowValueChanged);
            rows.Clear();
            rows.Add(CreateRow());
            if (caret)
                MathCursor.Cursor.FocusedShape = rows[0];
            OnRowsChanged();
        }
    }
}
