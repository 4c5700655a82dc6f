using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;
using SYROBEX.Shapes;

namespace SYROBEX.BaseShape
{
    /// <summary>
    /// Editable slot: a line of shapes that takes typed characters, hot characters of the
    /// catalogue and pasted shapes at the caret, and parses into one expression. An empty slot
    /// shows a placeholder frame.
    /// </summary>
    [Serializable]
    public class EditBox : ShapeBase
    {
        /// <summary>
        /// Gives the font of the box's content, for example a smaller one for exponents.
        /// </summary>
        public delegate Font FontHandler();

        private FontHandler fontHandler;

        public void SetFontHandler(FontHandler handler)
        {
            fontHandler = handler;
            // Callers set the handler after adding content, so the content is measured again.
            UpdateSize();
        }

        protected override Font GetFont()
        {
            if (fontHandler != null)
                return fontHandler();
            return base.GetFont();
        }

        protected override Size CalcItSize()
        {
            // An empty box keeps the size of one operator cell, so it can be seen and clicked.
            if (Childs.Count == 0)
                return new Size(Font.Height / 2, Font.Height);
            return base.CalcItSize();
        }

        public override void DrawIt(Graphics g, bool toImg, Point spoint)
        {
            // Rows are roots and show no frame; images show none either.
            if (Childs.Count == 0 && Parent != null && !toImg)
                g.DrawRectangle(Board.ContextDrawingOptions.BoundCursorPen.GetPen(), spoint.X, spoint.Y, Size.Width - 1, Size.Height - 1);
            base.DrawIt(g, toImg, spoint);
        }

        /// <summary>
        /// A click on a box with content puts the caret beside the nearest child, so the arrow
        /// keys work from there.
        /// </summary>
        public override void SetCursor(Point glocation)
        {
            if (Childs.Count == 0)
            {
                base.SetCursor(glocation);
                return;
            }
            foreach (ShapeBase child in Childs)
            {
                if (glocation.X < child.GetGlobalLocation().X + child.Size.Width / 2)
                {
                    MathCursor.Cursor.FocusedShape = child;
                    MathCursor.Cursor.Type = MathCursor.Cursors.Left;
                    return;
                }
            }
            MathCursor.Cursor.FocusedShape = Childs[Childs.Count - 1];
            MathCursor.Cursor.Type = MathCursor.Cursors.Right;
        }

        /// <summary>
        /// The caret is on the box itself.
        /// </summary>
        protected override void OnKeyPress(object sender, KeyPressEventArgs e, Selection selection)
        {
            InsertTyped(e.KeyChar, null, selection);
        }

        /// <summary>
        /// The caret is on a child of the box; a child box has taken the key itself.
        /// </summary>
        public override void ChildOnKeyPress(ShapeBase child, object sender, KeyPressEventArgs e, Selection selection)
        {
            if (child is EditBox)
                return;
            InsertTyped(e.KeyChar, child, selection);
        }

        /// <summary>
        /// Inserts the given shapes at the caret and puts the caret after them; child is the
        /// child the caret is on, null for the box itself.
        /// </summary>
        public override void Paste(ShapeCollection shapes, Selection selection, ShapeBase child)
        {
            if (shapes == null || shapes.isEmpty())
                return;
            Insert(shapes, CaretIndex(child));
            UpdateSize();
            InvalidateRow();
            MathCursor.Cursor.FocusedShape = shapes.GetEndShape();
            MathCursor.Cursor.Type = MathCursor.Cursors.Right;
        }

        /// <summary>
        /// Joins the children's parsing keys into one text, with the composite children parsed
        /// under their keys, and parses it. Content that does not parse gives null.
        /// </summary>
        public override IExpression Parse(MathAttributeCollection attributeCache)
        {
            try
            {
                string text = string.Empty;
                Dictionary<Guid, IExpression> lib = new Dictionary<Guid, IExpression>();
                foreach (ShapeBase child in Childs)
                {
                    Guid key;
                    text += child.GetParsingKey(out key);
                    if (key != Guid.Empty)
                        lib.Add(key, child.Parse(attributeCache));
                }
                return BaseExpression.Parse(text, lib, Board.Metadata.FunctionDictionary, attributeCache);
            }
            catch
            {
                return null;
            }
        }

        private int CaretIndex(ShapeBase child)
        {
            bool left = MathCursor.Cursor.Type == MathCursor.Cursors.Left;
            if (child == null)
                return left ? 0 : Childs.Count;
            int i = Childs.IndexOf(child);
            return left ? i : i + 1;
        }

        /// <summary>
        /// The shown function whose hot character is c, looked up as FunctionDictionary.ContainsKeyChar does.
        /// </summary>
        private BaseFunction GetHotCharFunction(char c)
        {
            foreach (IFunctionCollection item in Board.Metadata.FunctionDictionary)
                if (item is BaseFunctionCollection)
                    foreach (BaseFunction func in (item as BaseFunctionCollection).GetList())
                        if (func.IsUsed != BaseFunction.UsedStatus.Hide && func.HotChar == c.ToString())
                            return func;
            return null;
        }

        /// <summary>
        /// A typed character: the empty template of the function with that hot character, else a
        /// plain character, goes in at the caret or in place of the selection. What the template
        /// accepts (the selection, or for a fraction or root the whole box) moves into its first
        /// slot. The caret ends after the new shape.
        /// </summary>
        private void InsertTyped(char c, ShapeBase child, Selection selection)
        {
            if (selection != null && selection.isEmpty())
                selection = null;
            int index = selection != null ? Childs.IndexOf(selection.GetStartShape()) : -1;
            if (index == -1)
                index = CaretIndex(child);

            ShapeCollection shapes = null;
            BaseFunction function = GetHotCharFunction(c);
            if (function != null)
            {
                try
                {
                    shapes = Expression2ShapeConvertor.CreateEmptyFunction(function);
                }
                catch
                {
                    shapes = null;
                }
            }
            if (shapes == null || shapes.isEmpty() || shapes.GetList().Contains(null))
                shapes = new ShapeCollection(new CharShape(c));

            ShapeBase main = shapes.GetEndShape();
            Selection accepted = main.GetExceptedShapes(selection, child, this);
            EditBox slot = main.Childs.Find(delegate(ShapeBase s) { return s is EditBox; }) as EditBox;
            if (accepted != null && slot != null)
            {
                foreach (ShapeBase shape in accepted)
                    shape.Parent.Childs.Remove(shape);
                slot.RemoveAllChilds();
                slot.AddRange(new List<ShapeBase>(accepted.GetList()));
                if (accepted == selection)
                    selection = null;
            }
            Insert(shapes, Math.Min(index, Childs.Count));
            if (selection != null)
                selection.Delete();
            UpdateSize();
            InvalidateRow();
            MathCursor.Cursor.FocusedShape = main;
            MathCursor.Cursor.Type = MathCursor.Cursors.Right;
        }
    }
}
