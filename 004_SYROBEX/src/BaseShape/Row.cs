/*
 * Row is an editable line of a formula hosted in a MathPanel and tied to a Board. It sends
 * repaint, resize and origin requests to the panel instead of handling them itself. For vertical
 * movement and row keys it asks the panel's Table for the neighbouring row, or for a row to be
 * inserted or removed. When no row exists above or below, it falls back to the EditBox behaviour.
 * The panel and board come only from the constructor, so methods that null-check parentControl
 * still work on a deserialized row, where those fields are null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYROBEX.Shapes;
using SYROBEX.MathTree;

namespace SYROBEX.BaseShape
{
    [Serializable]
    class Row : EditBox
    {
        /// <summary>
        /// Kept out of serialization so subscribers are not written with the row; the explicit
        /// add/remove below store handlers here.
        /// </summary>
        [NonSerialized]
        private EventHandler valueChanged;
        [NonSerialized]
        private MathPanel parentControl;
        [NonSerialized]
        private Board board;

        public event EventHandler ValueChanged
        {
            add
            {
                valueChanged += value;
            }
            remove
            {
                valueChanged -= value;
            }
        }

        public Row(MathPanel parent, Board myBoard)
        {
            parentControl = parent;
            board = myBoard;
        }

        protected override void Invalidae(Rectangle rect)
        {
            parentControl.Invalidate(rect);
        }

        /// <summary>
        /// Raises the row's own event before the base notification, passing the shape that changed
        /// as sender rather than the row.
        /// </summary>
        protected override void OnValueChanged(ShapeBase sender)
        {
            if (valueChanged != null)
                valueChanged(sender, new EventArgs());
            base.OnValueChanged(sender);
        }

        public bool IsEmpty()
        {
            return this.Childs.Count > 0;
        }

        public void SetContent(Selection selection)
        {
            this.AddRange(selection.GetList());
        }

        protected override void InvalidateRow()
        {
            parentControl.Invalidate();
        }

        protected override Board GetBoard()
        {
            return board;
        }

        /// <summary>
        /// The panel is told about the size change before the base recomputes the row's size.
        /// </summary>
        public override void UpdateSize()
        {
            parentControl.OnSizeChenged();
            base.UpdateSize();
        }
        /// <summary>
        /// The panel's display rectangle origin is the drawing origin when a panel is attached;
        /// otherwise the base origin is used.
        /// </summary>
        protected override Point GetClientTopClientPoint()
        {
            if (parentControl != null)
                return parentControl.DisplayRectangle.Location;
            return base.GetClientTopClientPoint();
        }

        public override void DrawIt(Graphics g, bool toImg, Point spoint)
        {
            base.DrawIt(g, toImg, spoint);
        }

        public override bool RemoveChild(ShapeBase child)
        {
            if (base.RemoveChild(child))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// An empty row returns itself, so the cursor always has a shape to land on.
        /// </summary>
        protected override ShapeBase GetMainShape()
        {
            if (Childs.Count > 0)
                return Childs[0];

            return this;
        }

        /// <summary>
        /// If the table has a row above, the cursor is placed at the left of that row's main shape;
        /// with no panel or no row above, base navigation decides and assigns cursorType.
        /// </summary>
        protected override ShapeBase FindNextShape_Up(ShapeBase findShape, out MathCursor.Cursors cursorType)
        {
            if (parentControl != null)
            {
                Row row = parentControl.Table.FindRowUp(this);
                if (row != null)
                {
                    cursorType = MathCursor.Cursors.Left;
                    return row.Main;
                }
            }
            return base.FindNextShape_Up(findShape, out cursorType);
        }

        protected override ShapeBase FindNextShape_Down(ShapeBase findShape, out MathCursor.Cursors cursorType)
        {
            if (parentControl != null)
            {
                Row row = parentControl.Table.FindRowDown(this);
                if (row != null)
                {
                    cursorType = MathCursor.Cursors.Left;
                    return row.Main;
                }
            }
            return base.FindNextShape_Down(findShape, out cursorType);
        }

        /// <summary>
        /// The switch only adds table-level actions; the base handler still runs afterwards for
        /// every key, including Right, which adds nothing here.
        /// </summary>
        protected override void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e, Selection selection)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    // Enter creates a new row only when the board's drawing options allow multiple
                    // lines.
                    if (board.ContextDrawingOptions.Multiline && parentControl != null)
                        parentControl.Table.InsertNewRow(this, selection);
                    break;
                case Keys.Back:
                case Keys.Delete:
                    // The table receives the removal request for this row on Backspace or Delete.
                    if (parentControl != null)
                        parentControl.Table.RemoveRow(this);
                    break;
                case Keys.Down:
                    Row row = parentControl.Table.FindRowDown(this);
                    if (row != null)
                    {
                        MathCursor.Cursor.FocusedShape = row.Main;
                        MathCursor.Cursor.Type = MathCursor.Cursors.Left;
                    }
                    break;
                case Keys.Up:
                    row = parentControl.Table.FindRowUp(this);
                    if (row != null)
                    {
                        MathCursor.Cursor.FocusedShape = row.Main;
                        MathCursor.Cursor.Type = MathCursor.Cursors.Left;
                    }
                    break;
                case Keys.Right:
                    break;
            }
            base.OnPreviewKeyDown(sender, e, selection);
        }
    }
}
