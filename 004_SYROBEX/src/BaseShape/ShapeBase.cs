/*
 * Holds one node of a tree of formula shapes: it lays itself out, draws itself with its caret and
 * selection marks, and moves the shared caret or edits its children when keys arrive. Each node
 * stores a Location relative to its parent and a cached Size. UpdateSize recomputes sizes from the
 * leaves upward, places siblings left to right by their vertical layout mode, and then repeats
 * that pass at every ancestor. Convert2Screen turns local points into screen points by adding each
 * Location up to the root plus the root's client offset, and drawing, hit testing, invalidation
 * and caret navigation all use it. Change, invalidation and paste requests are passed upward
 * through virtual hooks, while key messages reach the shape itself and its direct parent. Every
 * shape reads one static MathCursor, so focus and caret side are global state that the navigation
 * and delete handlers read and overwrite.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SYROBEX.Shapes;
using System.Windows.Forms;
using SYROBEX.MathTree;
using Cursors = SYROBEX.BaseShape.MathCursor.Cursors;

namespace SYROBEX.BaseShape
{
    /// <summary>
    /// Marked Serializable, so the runtime serializer writes every instance field, including the
    /// parent link and the child list, and serializing one shape this way carries along the whole
    /// tree it is connected to.
    /// </summary>
    [Serializable]
    public class ShapeBase
    {
        /// <summary>
        /// Reads the static MathCursor.Cursor, so every shape in every tree sees the same focused
        /// shape, caret side and visibility flag.
        /// </summary>
        private static MathCursor Cursor { get { return MathCursor.Cursor; } }
        /// <summary>
        /// New shapes default to vertical centring inside the parent. Location can be assigned only
        /// after this is switched to None.
        /// </summary>
        private VerticalLayout vertLayout = VerticalLayout.CentorInConainer;
        /// <summary>
        /// Set by InvalidateCursor. When drag and drop is not active, DrawSelection draws the caret
        /// bar only while this is true.
        /// </summary>
        private bool b;
        /// <summary>
        /// Stored selection flag. The IsSelected getter also reports true when a parent is
        /// selected, and it writes true into this flag when that happens.
        /// </summary>
        private bool isSelected;
        /// <summary>
        /// Back link used by every upward walk: coordinates, font, board, change notices and key
        /// routing. A null value marks a root.
        /// </summary>
        private ShapeBase parent;
        /// <summary>
        /// Children in left-to-right order. Layout, the Left and Right sibling lookups and caret
        /// navigation all depend on this order.
        /// </summary>
        private List<ShapeBase> childs = new List<ShapeBase>();
        /// <summary>
        /// Position inside the parent. UpdateSizeLight rewrites it from the layout mode in every
        /// mode except None.
        /// </summary>
        private Point location = new Point(0, 0);
        /// <summary>
        /// Cached extent, rewritten only by UpdateSizeLight. It stays 0×0 until the first size pass
        /// runs.
        /// </summary>
        private Size size = new Size(0, 0);
        /// <summary>
        /// Read only when AlgVCentor is Hendel. The other modes compute the centre on each read.
        /// </summary>
        private int vCentor;
        private AlgCalcVCentor algVCentor = AlgCalcVCentor.Auto;
        private bool isDeletable = true;

        /// <summary>
        /// Resolved on every read. Without overrides it walks up to the root, so a subclass that
        /// overrides GetFont changes the font of its whole subtree unless a descendant overrides it
        /// again.
        /// </summary>
        protected Font Font
        {
            get
            {
                return GetFont();
            }
        }

        /// <summary>
        /// In the base class every shape in a tree ends up with the root board's TextFont.
        /// </summary>
        protected virtual Font GetFont()
        {
            if (Parent != null)
                return Parent.Font;
            return Board.ContextDrawingOptions.TextFont;
        }

        /// <summary>
        /// Convert2Screen calls this only on the root, after adding all Locations. The base root
        /// returns the origin, and overrides supply the offset of the drawing area.
        /// </summary>
        protected virtual Point GetClientTopClientPoint()
        {
            if (Parent != null)
                return Parent.GetClientTopClientPoint();
            return Point.Empty;
        }

        /// <summary>
        /// The rectangle is already in screen coordinates. It is handed upward through Invalidae
        /// until a shape that overrides Invalidae acts on it. With only the base class the request
        /// reaches the root and is dropped.
        /// </summary>
        public void Invalidate()
        {
            Invalidae(GetGlobalRegion());    
        }

        /// <summary>
        /// Delete and Backspace call this after resizing. The base version only forwards upward, so
        /// some ancestor must override it for anything to be repainted.
        /// </summary>
        protected virtual void InvalidateRow()
        {
            if(Parent != null)
                Parent.InvalidateRow();
        }

        /// <summary>
        /// Ancestors pass the screen rectangle on unchanged. No coordinate conversion happens on
        /// the way up.
        /// </summary>
        protected virtual void Invalidae(Rectangle rect)
        {
            if (Parent != null)
                Parent.Invalidae(rect);
        }



        /// <summary>
        /// The order sets the stacking: the selection fill is painted first, so children and the
        /// shape's own content lie over it. When toImg is true, selection and caret are skipped,
        /// which keeps export rendering free of editing marks.
        /// </summary>
        public void Draw(Graphics g, bool toImg, Point spoint)
        {

            // Drawing uses spoint, the origin accumulated by DrawChilds, while DrawSelection
            // computes its own screen position through Convert2Screen.
            if (!toImg)
                DrawSelection(g, spoint);
            DrawChilds(g, toImg, spoint);
            // The shape's own content is drawn after its children, so for overlapping pixels the
            // parent's content ends up on top.
            DrawIt(g, toImg, spoint);
            
        }

        /// <summary>
        /// Override to paint the shape's content with spoint as its top-left corner. The base draws
        /// nothing, so a plain container shows only its children.
        /// </summary>
        public virtual void DrawIt(Graphics g, bool toImg, Point spoint) 
        {
        }
        public virtual void SetChilds(List<ShapeCollection> newChilds) 
        {
            OnValueChanged(this);
            throw new Exception("Метод не реализован у родительского класса"); 
        }
        /// <summary>
        /// A selected shape gets a filled and outlined global region. An unselected shape draws a
        /// caret only when it is the focused shape and the caret is visible, and the shape of that
        /// caret depends on Cursor.Type.
        /// </summary>
        public virtual void DrawSelection(Graphics g, Point spoint)
        {
            if (IsSelected)
            {
                Rectangle global = GetGlobalRegion();
                g.FillRectangle(Board.ContextDrawingOptions.SelectedBrush.GetBrush(), global);
                g.DrawRectangle(Board.ContextDrawingOptions.SelectedBrush.GetPen(), global);
            }
            else
            {
                // These three guards mean only one shape in the whole tree draws the caret on any
                // repaint.
                if (Cursor.FocusedShape == null)
                    return;
                if (!Cursor.FocusedShape.Equals(this))
                    return;
                if (!Cursor.IsShow) 
                    return;

                switch (Cursor.Type)
                {
                    case Cursors.None:
                        break;
                    // Outlines the whole shape. Using Width - 1 and Height - 1 keeps the line
                    // inside the region: a 20×10 shape is outlined from (0,0) to (19,9) local.
                    case Cursors.Bound:
                        g.DrawLines(Board.ContextDrawingOptions.BoundCursorPen.GetPen(), new Point[]
                        {
                            Convert2Screen(
                                new Point(0 , 0)), 
                            Convert2Screen(
                                new Point(Size.Width - 1, 0)),
                             Convert2Screen(
                                new Point(Size.Width - 1, Size.Height - 1)),
                             Convert2Screen(
                                new Point(0, Size.Height - 1)),
                             Convert2Screen(
                                new Point(0, 0))
                        });
                        break;
                    // When the caret is on the left side of a composite shape, the shape first
                    // gets an outline: the drag pen during drag and drop, otherwise CursorPen2. A
                    // simple shape gets no outline.
                    case Cursors.Left:
                        if (!IsSimple())
                        {
                            if (Board.IsDragAnDrop)
                                g.DrawLines(Board.ContextDrawingOptions.DragCursorBound.GetPen(), new Point[]
                                {
                                    Convert2Screen(
                                        new Point(0 , 0)), 
                                    Convert2Screen(
                                        new Point(Size.Width - 1, 0)),
                                     Convert2Screen(
                                        new Point(Size.Width - 1, Size.Height - 1)),
                                     Convert2Screen(
                                        new Point(0, Size.Height - 1)),
                                     Convert2Screen(
                                        new Point(0, 0))
                                });
                            else
                                g.DrawLines(Board.ContextDrawingOptions.CursorPen2.GetPen(), new Point[]
                                {
                                    Convert2Screen(
                                        new Point(0 , 0)), 
                                    Convert2Screen(
                                        new Point(Size.Width - 1, 0)),
                                     Convert2Screen(
                                        new Point(Size.Width - 1, Size.Height - 1)),
                                     Convert2Screen(
                                        new Point(0, Size.Height - 1)),
                                     Convert2Screen(
                                        new Point(0, 0))
                                });
                        }
                        // The vertical bar on the left edge is always drawn during drag and drop,
                        // with a 1.2 pen width. Otherwise it is drawn only while the flag from
                        // InvalidateCursor is true.
                        if (Board.IsDragAnDrop)
                            g.DrawLines(Board.ContextDrawingOptions.DragCursorPen.GetPen(1.2f), new Point[]
                            {
                                   Convert2Screen(
                                        new Point(0 , 0)), 
                                    Convert2Screen(
                                        new Point(0, Size.Height - 1))
                            });
                        else if (b)
                            g.DrawLines(Board.ContextDrawingOptions.CursorPen.GetPen(), new Point[]
                            {
                                   Convert2Screen(
                                        new Point(0 , 0)), 
                                    Convert2Screen(
                                        new Point(0, Size.Height - 1))
                            });
                        break;
                    // Mirrors the Left case. The outline is the same, and the bar sits on the
                    // right edge at x = Width - 1.
                    case Cursors.Right:
                        if (!IsSimple())
                        {
                            if (Board.IsDragAnDrop)
                                g.DrawLines(Board.ContextDrawingOptions.DragCursorBound.GetPen(), new Point[]
                                {
                                    Convert2Screen(
                                        new Point(0 , 0)), 
                                    Convert2Screen(
                                        new Point(Size.Width - 1, 0)),
                                     Convert2Screen(
                                        new Point(Size.Width - 1, Size.Height - 1)),
                                     Convert2Screen(
                                        new Point(0, Size.Height - 1)),
                                     Convert2Screen(
                                        new Point(0, 0))
                                });
                            else
                                g.DrawLines(Board.ContextDrawingOptions.CursorPen2.GetPen(), new Point[]
                                {
                                    Convert2Screen(
                                        new Point(0 , 0)), 
                                    Convert2Screen(
                                        new Point(Size.Width - 1, 0)),
                                     Convert2Screen(
                                        new Point(Size.Width - 1, Size.Height - 1)),
                                     Convert2Screen(
                                        new Point(0, Size.Height - 1)),
                                     Convert2Screen(
                                        new Point(0, 0))
                                });
                        }
                        if (Board.IsDragAnDrop)
                            g.DrawLines(Board.ContextDrawingOptions.DragCursorPen.GetPen(1.2f), new Point[]
                            {

                                    Convert2Screen(
                                        new Point(Size.Width - 1, 0)),
                                     Convert2Screen(
                                        new Point(Size.Width - 1, Size.Height - 1))
                            });
                        else if (b)
                            g.DrawLines(Board.ContextDrawingOptions.CursorPen.GetPen(), new Point[]
                            {
                                    Convert2Screen(
                                        new Point(Size.Width - 1, 0)),
                                     Convert2Screen(
                                        new Point(Size.Width - 1, Size.Height - 1))
                            });
                        break;
                }
            }
        }
        /// <summary>
        /// Показать видимую рамку объекта. 
        /// </summary>
        public void InvalidateCursor(bool flag)
        {
            // Stores the flag first and then repaints the shape's whole region, so the next
            // DrawSelection sees the new value.
            b = flag;
            Invalidate();
        }

        /// <summary>
        /// Gives each child its absolute origin. Children are drawn in list order, so later
        /// children paint over earlier ones where they overlap.
        /// </summary>
        private void DrawChilds(Graphics g, bool toImg, Point spoint)
        {
            foreach (ShapeBase child in Childs)
            {
                // Example: spoint (100,50) and a child at Location (12,3) give the child the
                // origin (112,53).
                Point location = new Point(spoint.X + child.Location.X, spoint.Y + child.Location.Y);

                child.Draw(g, toImg, location);
            }
        }

        /// <summary>
        /// Only the top-left corner is translated. The size is kept, since no scaling happens
        /// between levels.
        /// </summary>
        protected Rectangle Convert2Screen(Rectangle rectangle)
        {
            return new Rectangle(Convert2Screen(new Point(rectangle.Left, rectangle.Top)), rectangle.Size); 
        }

        /// <summary>
        /// Works recursively. Each level adds its own Location, and the root also adds its client
        /// offset. Example: point (2,3) in a shape at (10,4), whose parent is a root at (0,0) with
        /// client offset (5,5), becomes (12,7), then (12,7), then (17,12).
        /// </summary>
        protected Point Convert2Screen(Point point)
        {
            Point newresult = new Point(point.X + Location.X, point.Y + Location.Y);
            if (parent != null)
                return parent.Convert2Screen(newresult);
            Point clientTopPoint = GetClientTopClientPoint();
            return new Point(newresult.X + clientTopPoint.X, newresult.Y + clientTopPoint.Y);
        }

        /// <summary>
        /// The shape's own top-left corner in screen coordinates.
        /// </summary>
        public Point GetGlobalLocation()
        {
            return Convert2Screen(new Point(0,0));
        }

        /// <summary>
        /// Uses x = Size.Width, which is one pixel past the right edge, in screen coordinates.
        /// </summary>
        public Point GetGlobalLocationRight()
        {
            return Convert2Screen(new Point(Size.Width, 0));
        }

        /// <summary>
        /// Local rectangle (0,0,Width,Height) translated to the screen. Selection, hit testing and
        /// invalidation all use it.
        /// </summary>
        public Rectangle GetGlobalRegion()
        {
            return Convert2Screen(GetRectandle());
        }
        /// <summary>
        /// Обновить размер, срабатывает после изменения.
        /// </summary>
        public virtual void UpdateSize()
        {
            // Relays out this whole subtree and then calls the parent's UpdateSize. Each ancestor
            // reruns UpdateSizeLight over its entire subtree, so one change recomputes the subtree
            // once per level up to the root.
            UpdateSizeLight();

            if (Parent != null)
                Parent.UpdateSize();
        }

        /// <summary>
        /// Works in post-order, children first, so CalcChildSize sees fresh child sizes. Siblings
        /// are handled in list order, so the left sibling has already been placed when GetLocation
        /// reads it. A child's vertical position uses Parent.Size as it stood before the parent
        /// recalculates, and the new parent height shows only on a later pass.
        /// </summary>
        public void UpdateSizeLight()
        {
            foreach (ShapeBase child in Childs)
                child.UpdateSizeLight();

            // The size is set before the location because the layout methods read the shape's own
            // Size.
            size = CalcSize();
            location = GetLocation();
        }

        /// <summary>
        /// The result is the larger of the shape's own content and the far edges of its children,
        /// per axis. Example: content 10×20 with children reaching (30,15) gives 30×20.
        /// </summary>
        protected Size CalcSize()
        {
            // вычисляем размер элемента
            Size sSize = CalcItSize();

            //вычисляяем размер зависимых элементов
            Size cSize = CalcChildSize();

            // проверяем не длинее ли ректа ктото
            int width = Math.Max(sSize.Width, cSize.Width);
            int height = Math.Max(sSize.Height, cSize.Height);

            // результат 
            Size result = new Size(width, height);
            // OnSizeChanged runs before the size field is assigned, so Size still returns the old
            // value inside the hook.
            if (!result.Equals(Size))
                OnSizeChanged(result, Size);
            return result;
        }

        protected virtual void OnSizeChanged(Size newSize, Size oldSize)
        {

        }

        /// <summary>
        /// Size of the shape's own content, not counting children. The base returns 0×0, so a plain
        /// container is exactly as large as the extent of its children.
        /// </summary>
        protected virtual Size CalcItSize() 
        {
            return new Size(0, 0);
        }

        /// <summary>
        /// Measures the extent from this shape's origin to each child's far edge. Example: a child
        /// at x=0 with width 10 and one at x=10 with width 15 give width 25. Because both values
        /// start at 0, children at negative positions never make the result smaller than 0.
        /// </summary>
        protected Size CalcChildSize()
        {
            int width = 0;
            int height = 0;
            foreach (ShapeBase child in Childs)
            {
                width = Math.Max(width, child.Location.X + child.Size.Width);
                height = Math.Max(height, child.Location.Y + child.Size.Height);
            }

            return new Size(width, height);
        }

        /// <summary>
        /// A shape is selected when the rectangle overlaps it and either the shape is simple or the
        /// rectangle does not fit entirely inside it. A drag inside a composite therefore descends
        /// to its children instead of selecting the container. Returns true when this shape or any
        /// descendant got selected.
        /// </summary>
        public bool SelectShapesByRect(Rectangle rect)
        {
            bool selectParent = false;

            // Example: a rectangle lying fully inside a composite leaves the composite unselected
            // and tests its children. A rectangle that crosses the composite's edge selects the
            // composite and all of its direct children.
            if (rect.IntersectsWith(GetGlobalRegion()) && (IsSimple() || !GetGlobalRegion().Contains(rect)))
            {
                IsSelected = true;
                selectParent = true;
            }
            else IsSelected = false;

            bool selectOut = selectParent;

            foreach (ShapeBase shape in Childs)
            {
                // A selected shape marks its direct children without recursing into them. Deeper
                // descendants report selected through the IsSelected getter's parent check.
                if (selectParent)
                    shape.IsSelected = true;
                else if (shape.SelectShapesByRect(rect))
                    selectOut = true;
            }

            return selectOut;
        }

        /// <summary>
        /// Отменяет все выделения графического документа.
        /// </summary>
        public void DisposeSelection()
        {                                      
            // Clears the flag recursively over the subtree. The setter calls SetSelected only
            // where the stored flag was true.
            IsSelected = false;
            foreach (ShapeBase shape in Childs)
                shape.DisposeSelection();
            
        }

        /// <summary>
        /// Dispatches on the layout mode. Bottom and Matrix share one rule. Under None the stored
        /// location is returned unchanged, so the value assigned through the Location setter
        /// survives size passes.
        /// </summary>
        private Point GetLocation()
        {
            switch(VertLayout)
            {
                case VerticalLayout.TopInContainer:
                    return GetLocation_TopInContainer();
                case VerticalLayout.CentorInConainer:
                    return GetLocation_CentorInContainer();
                case VerticalLayout.DownInContainer:
                    return GetLocation_DownInContainer();
                case VerticalLayout.Bottom:
                case VerticalLayout.Matrix:
                    return GetLocation_Bottom();
                default:
                    return location;
            }
        }

        /// <summary>
        /// Places the shape right after its left sibling with its top at 0. A first child sits at
        /// (0,0).
        /// </summary>
        private Point GetLocation_TopInContainer()
        {
            if (Parent == null)
                return new Point(0, 0);
            ShapeBase left = Left;
            if (left == null)
                return new Point(0, 0);
            return new Point(left.Location.X + left.Size.Width, 0); 
             
        }

        /// <summary>
        /// Centres vertically with integer division. Example: parent height 30 and own height 11
        /// give y = 9. x comes from the left sibling's right edge, or 0 for the first child.
        /// </summary>
        private Point GetLocation_CentorInContainer()
        {
            if (Parent == null)
                return new Point(0, 0);
            ShapeBase left = Left;
            if (left == null)
                return new Point(0, (Parent.Size.Height - Size.Height) / 2);
            return new Point(left.Location.X + left.Size.Width, (Parent.Size.Height - Size.Height) / 2);

        }

        /// <summary>
        /// Only a shape with a left sibling is pushed to the parent's bottom edge. A first child
        /// stays at (0,0).
        /// </summary>
        private Point GetLocation_DownInContainer()
        {
            if (Parent == null)
                return new Point(0, 0);
            ShapeBase left = Left;
            if (left == null)
                return new Point(0, 0);
            return new Point(left.Location.X + left.Size.Width, Parent.Size.Height - Size.Height);

        }

        /// <summary>
        /// When both this shape and its left sibling use Bottom, their bottom edges are aligned.
        /// Every other case, including Matrix, aligns vertical centre lines instead.
        /// </summary>
        private Point GetLocation_Bottom()
        {
            ShapeBase left = Left;
            if (left != null)
                if (VertLayout == VerticalLayout.Bottom && left.VertLayout == VerticalLayout.Bottom)
                {
                    // Example: a left sibling at Y=5 with height 20 and an own height of 10 give y
                    // = 15. A taller shape would get a negative y and is clamped to 0.
                    int y = left.Location.Y + left.Size.Height - Size.Height;
                    if (y < 0)
                        y = 0;
                    return new Point(left.Location.X + left.Size.Width, y);
                }


            // Example: a left sibling with VCentor 8 at Y=2 puts the centre line at 10. With an
            // own VCentor of 4 the shape goes to y = 6. Results below 0 are clamped to 0.
            int centor = GetVCentor(left);
            int up = centor - VCentor;
            int right = 0;
            if (left != null)
                right = left.Location.X + left.Size.Width;
            if (up < 0)
                up = 0;
            return new Point(right, up);
        }

        /// <summary>
        /// With a left sibling, the target centre line is that sibling's VCentor moved into parent
        /// coordinates. A first child instead uses the largest VCentor among all siblings, its own
        /// included, taken in each shape's own coordinates. Example: own 5 with siblings at 8 and
        /// 12 gives 12.
        /// </summary>
        private int GetVCentor(ShapeBase left)
        {
            if (left != null)
                return left.VCentor + left.Location.Y;
            if (Parent == null)
                return VCentor;
            int max = VCentor;
            foreach (ShapeBase shape in Parent.Childs)
                if (!Equals(shape))
                {
                    max = Math.Max(max, shape.VCentor);
                }
            return max;
        }

        /// <summary>
        /// The local rectangle anchored at the origin. GetGlobalRegion and FindByScreenCoordinats
        /// translate it to the screen.
        /// </summary>
        public Rectangle GetRectandle()
        {
            return new Rectangle(0, 0, Size.Width, Size.Height);
        }

        /// <summary>
        /// Halves use integer division: a 7×5 shape gives (3,2).
        /// </summary>
        protected Point CalcCentor()
        {
            return new Point(Size.Width / 2, Size.Height / 2);
        }

        /// <summary>
        /// Straight-line distance between globalPoint and the point Convert2Screen returns for
        /// Location. FindNextShape_Down and FindNextShape_Up use it to rank candidates.
        /// </summary>
        public float CalcLenghtTop(Point globalPoint)
        {
            Point point = Convert2Screen(Location);
            float dx = point.X - globalPoint.X;
            float dy = point.Y - globalPoint.Y;
            
            return (float)Math.Sqrt(Math.Pow(dx,2) + Math.Pow(dy,2));
        }

        /// <summary>
        /// In the base class a shape is simple exactly when it has no children. Caret drawing,
        /// rectangle selection and arrow navigation all branch on this.
        /// </summary>
        public virtual bool IsSimple()
        {
            return Childs.Count == 0;
        }

        public float CalcLenght(Point globalPoint)
        {
             // The distance is measured from the shape's centre. CalcCentor gives it in the
             // shape's own coordinates, and Convert2Screen adds Location.
             Point point = Convert2Screen(CalcCentor());
            float dx = point.X - globalPoint.X;
            float dy = point.Y - globalPoint.Y;

            return (float)Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
        }

        /// <summary>
        /// Chooses the shape to focus and the caret side for the Left arrow. The choice depends on
        /// the shared Cursor.Type and on whether this shape and its left sibling are simple.
        /// Returns null with the caret side unchanged when no case applies, which happens at the
        /// start of a Row.
        /// </summary>
        protected virtual ShapeBase FindNextShape_Left(out Cursors cursorType)
        {
            ShapeBase shape = Left;

            // простая формула
            if (Cursor.Type == Cursors.Left)
            {
                // Example with the caret left of simple b in "a b": a simple a puts the caret on
                // the left of a, while a composite a puts it on the right side of a's box.
                if (IsSimple())
                {
                    // если нет ничего слева
                    if (shape == null)
                    {                  
                        // курсор выше уровня
                        cursorType = Cursors.Left;

                        // если главный объект не ряд
                        if (!(Parent is Row))
                            return Parent;
                    }
                    else // если есть какие-то элементы слева
                    {
                        // если элемент слева сложный, то подходим к нему справа
                        if (!shape.IsSimple())
                        {
                            cursorType = Cursors.Right;
                            return shape;
                        }

                        // иначе встаем слева от него
                        cursorType = Cursors.Left;
                        return shape;
                    }



                }
                else // если элемент сложный
                {
                    // если нет ничего слева
                    if (shape == null)
                    {
                        // курсор выше уровня
                        cursorType = Cursors.Left;

                        // если главный объект не ряд
                        if (!(Parent is Row))
                            return Parent;
                    }
                    else // если есть какие-то элементы слева
                    {
                        // и подходим в углуб
                        cursorType = Cursors.Right;
                        return shape;
                    }
                }
            }
            else // если формула справаа
            {
                // если сам элемент простой
                if (IsSimple())
                {
                    // если нет ничего слева
                    if (shape == null)
                    {
                        // A caret on the right of a simple first child moves to the left side of
                        // the same shape.
                        cursorType = Cursors.Left;
                        return this;
                    }
                    // если есть какие-то элементы слева
                    else
                    {
                        // если элемент слева сложный, то встаем слева от текущего
                        if (!shape.IsSimple())
                        {                            
                            cursorType = Cursors.Left;
                            return this;
                        }

                        // иначе подходим справа и всатем в конец
                        cursorType = Cursors.Right;
                        // With a simple left sibling, the caret jumps from this shape's right side
                        // to that sibling's right side.
                        return shape;
                    }
                }
                else // если элемент сложный
                {
                    // если нет ничего слева
                    if (shape == null)
                    {
                        // курсор выше уровня
                        cursorType = Cursors.Right;
                        // A caret on the right of a composite enters it at its last child, on that
                        // child's right. Indexing is safe under the base IsSimple, where a
                        // non-simple shape has at least one child.
                        return Childs[Childs.Count - 1];
                    }
                    else // если есть какие-то элементы слева
                    {
                        // и подходим в углуб
                        cursorType = Cursors.Right;
                        return Childs[Childs.Count - 1];
                    }
                }
            }
            // Reached when there is no left sibling and the parent is a Row, so focus does not
            // leave the row.
            cursorType = Cursor.Type;
            return null;
        }

        /// <summary>
        /// Mirrors FindNextShape_Left for the Right arrow, choosing from the shared caret side and
        /// the simplicity of this shape and its right sibling. Returns null when no case applies.
        /// </summary>
        protected virtual ShapeBase FindNextShape_Right(out Cursors cursorType)
        {
            ShapeBase shape = Right;

            // простая формула
            if (Cursor.Type == Cursors.Left)
            {
                if (IsSimple())
                {
                    // если нет ничего справа
                    if (shape == null)
                    {
                        // курсор выше уровня
                        cursorType = Cursors.Right;

                        // если главный объект не ряд
                        if (!(Parent is Row))
                            return Parent;
                        // At the end of a Row, a caret on the left of a simple shape moves to the
                        // right side of the same shape.
                        return this;
                    }
                    else // если есть какие-то элементы справа
                    {                        
                        // по флагу курсора встаем слева
                        cursorType = Cursors.Left;
                        return shape;
                    }



                }
                else // если элемент сложный
                {
                    // если нет ничего справа
                    if (shape == null)
                    {
                        // курсор спарава
                        cursorType = Cursors.Left;
                        // A caret on the left of a composite enters it at its first child, on that
                        // child's left, whether or not a right sibling exists.
                        return Childs[0];
                    }
                    else // если есть какие-то элементы справа
                    {
                        // и подходим в углуб (первую дочку)
                        cursorType = Cursors.Left;
                        return Childs[0];
                    }
                }
            }
            else // если формула справаа
            {
                // если сам элемент простой
                if (IsSimple())
                {
                    // если нет ничего справа
                    if (shape == null)
                    {
                        cursorType = Cursors.Right;
                        if (!(Parent is Row))
                            return Parent;
                    }
                    // если есть какие-то элементы справа
                    else
                    {
                        // если элемент справа сложный, то встаем слева от него
                        if (!shape.IsSimple())
                            cursorType = Cursors.Left;
                        else cursorType = Cursors.Right;

                        // Moving onto a composite right sibling lands on its left side. Moving
                        // onto a simple right sibling lands on its right side, past that shape.
                        return shape;
                    }
                }
                else // если элемент сложный
                {
                    // если нет ничего справа
                    if (shape == null)
                    {
                        // курсор выше уровня
                        cursorType = Cursors.Right;
                        if (!(Parent is Row))
                            return Parent;
                    }
                    else // если есть какие-то элементы справа
                    {
                        // Right is the same sibling that was already read into shape.
                        cursorType = Cursors.Left;
                        return Right;
                    }
                }
            }
            cursorType = Cursor.Type;
            return null;
        }

        /// <summary>
        /// Called on the parent with findShape set to the focused child. Among the other children
        /// whose global top lies strictly below findShape's, it picks the nearest one by
        /// CalcLenghtTop, and on a tie the later child wins because of the &lt;= test. When none
        /// qualifies, the search moves up a level. A parent that is not a Row is returned itself
        /// when its own search also finds nothing.
        /// </summary>
        protected virtual ShapeBase FindNextShape_Down(ShapeBase findShape, out Cursors cursorType)
        {
            cursorType = Cursor.Type;
            // сначала просчитываем все длины
            float minLenght = float.MaxValue;
            ShapeBase resultShape = null;
            foreach (ShapeBase item in Childs)
                
                if (!findShape.Equals(item))
                {
                    Point itemPoint = item.GetGlobalLocation();
                    // Only a strictly greater Y counts, so siblings on the same top line are never
                    // candidates.
                    if (itemPoint.Y > findShape.GetGlobalLocation().Y)
                    {
                        float lenght = findShape.CalcLenghtTop(findShape.Convert2Screen(item.Location));
                        if (lenght <= minLenght)
                        {
                            minLenght = lenght;
                            resultShape = item;
                        }

                    }
                }
            if (resultShape != null)
                return resultShape;

            // The climb stops at a Row parent or at the root, and the result can then be null.
            if (Parent != null)
                if(!(Parent is Row))
            {
                resultShape = Parent.FindNextShape_Down(findShape, out cursorType);
                if (resultShape == null)
                    return Parent;
            }

            return resultShape;
        }

        /// <summary>
        /// Mirror of FindNextShape_Down. It takes children whose global top lies strictly above
        /// findShape's, keeps the nearest, and climbs the same way.
        /// </summary>
        protected virtual ShapeBase FindNextShape_Up(ShapeBase findShape, out Cursors cursorType)
        {
            cursorType = Cursor.Type;
            // сначала просчитываем все длины
            float minLenght = float.MaxValue;
            ShapeBase resultShape = null;
            foreach (ShapeBase item in Childs)

                if (!findShape.Equals(item))
                {
                    Point itemPoint = item.GetGlobalLocation();
                    if (itemPoint.Y < findShape.GetGlobalLocation().Y)
                    {
                        float lenght = findShape.CalcLenghtTop(findShape.Convert2Screen(item.Location));
                        if (lenght <= minLenght)
                        {
                            minLenght = lenght;
                            resultShape = item;
                        }

                    }
                }
            if (resultShape != null)
                return resultShape;

            if (Parent != null)
                if (!(Parent is Row))
            {
                resultShape = Parent.FindNextShape_Up(findShape, out cursorType);
                if (resultShape == null)
                    return Parent;
            }

            return resultShape;
        }


        /// <summary>
        /// Resolves the board at the root. The base root returns the static Board.StandartBoard,
        /// and overrides can supply another.
        /// </summary>
        protected virtual Board GetBoard()
        {
            if (Parent != null)
                return parent.GetBoard();
            return Board.StandartBoard;
        }

        /// <summary>
        /// Scans the parent's children from the end. Once this shape is found, the next child
        /// visited, which is the previous sibling, is returned. Example: in [a,b,c], c gives b.
        /// Returns null for the first child and for a shape with no parent.
        /// </summary>
        private ShapeBase GetLeftShape() 
        {
            if (Parent == null)
                return null;
            bool found = false;
            for (int i = Parent.Childs.Count - 1; i >= 0; i--)
            {
                ShapeBase child = Parent.Childs[i];
                if (found)
                    return child;
                if (Equals(child))
                    found = true;
            }
            return null;
        }

        /// <summary>
        /// Forward scan with the same rule: in [a,b,c], a gives b. Returns null for the last child
        /// and for a shape with no parent.
        /// </summary>
        private ShapeBase GetRightShape()
        {
            if (Parent == null)
                return null;
            bool found = false;
            foreach (ShapeBase child in Parent.Childs)
            {
                if (found)
                    return child;
                if (Equals(child))
                    found = true;
            }
            return null;
        }

        /// <summary>
        /// Auto uses half the height. MainAuto follows the main shape's centre in this shape's
        /// coordinates. Example: Main at Y=4 with VCentor 6 gives 10. Any other mode yields 0.
        /// </summary>
        protected int CalcVCentor()
        {
            switch (algVCentor)
            {
                case AlgCalcVCentor.Auto:
                    return Size.Height / 2;
                case AlgCalcVCentor.MainAuto:
                    // The base GetMainShape returns null, so MainAuto behaves like Auto unless a
                    // subclass names a main shape.
                    if (Main == null) return Size.Height / 2;
                    return Main.Location.Y + Main.VCentor;
                    
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Selection colours are used only when drawing to the screen. An export with toImg set
        /// uses the normal pen even for selected shapes.
        /// </summary>
        protected virtual Pen GetPen(bool toImg)
        {
            if (!toImg && IsSelected)
                return Board.ContextDrawingOptions.FormulaPenSelected;
            return Board.ContextDrawingOptions.FormulaPen;
        }

        /// <summary>
        /// Follows the same toImg and selection rule as GetPen, for brushes.
        /// </summary>
        protected virtual Brush GetBrush(bool toImg)
        {
            if (!toImg && IsSelected)
                return Board.ContextDrawingOptions.FormulsBrushSelected.GetBrush();
            return Board.ContextDrawingOptions.FormulaBrush.GetBrush();
        }

        /// <summary>
        /// Hit testing is depth-first with children before the shape itself, and siblings are tried
        /// in list order. The deepest shape containing the point wins. A child can be hit even
        /// where it reaches outside its parent's rectangle.
        /// </summary>
        public ShapeBase FindByScreenCoordinats(Point screenCordinats)
        {
            foreach (ShapeBase item in Childs)
            {
                ShapeBase finditem = item.FindByScreenCoordinats(screenCordinats);
                if (finditem != null)
                    return finditem;
            }
            Rectangle region = Convert2Screen(GetRectandle());

            if (region.Contains(screenCordinats))
                return this;
            return null;
        }
        /// <summary>
        /// Вставить в конец.
        /// </summary>
        /// <param name="child"></param>
        public void Add(ShapeBase child)
        {
            // The parent link is set before the notice and the resize, so both already see the new
            // child in place. UpdateSize then lays out the child and every ancestor.
            child.Parent = this;
            Childs.Add(child);
            OnValueChanged(this);
            UpdateSize();
        }

        public bool Contains(ShapeBase childshape)
        {
            // Counts the shape itself and any descendant at any depth, compared with Equals.
            if (Equals(childshape))
                return true;
            foreach (ShapeBase item in childs)
            {
                if (item.Equals(childshape))
                    return true;
                if (item.Contains(childshape))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Goes through Add for each item, so every item triggers its own change notice and full
        /// resize pass.
        /// </summary>
        public void AddRange(ShapeCollection collection)
        {
            foreach (ShapeBase item in collection)
                Add(item);
        }

        /// <summary>
        /// Links all items first and then adds them in one step, so the whole batch gets one change
        /// notice and one resize.
        /// </summary>
        public void AddRange(List<ShapeBase> childsRange)
        {
            foreach (ShapeBase child in childsRange)
                child.Parent = this;
            Childs.AddRange(childsRange);
            OnValueChanged(this);
            UpdateSize();
        }

        /// <summary>
        /// Passes the originating shape unchanged all the way to the root. An override that wants
        /// ancestors to hear the notice has to call the base.
        /// </summary>
        protected virtual void OnValueChanged(ShapeBase sender)
        {
            if(Parent != null)
                Parent.OnValueChanged(sender);
        }

        /// <summary>
        /// By default a removal is reported as a value change that travels up from the removed
        /// shape.
        /// </summary>
        protected virtual void OnRemove()
        {
            OnValueChanged(this);
        }

        /// <summary>
        /// Runs after the stored flag changes through SetSelected. The base does nothing.
        /// </summary>
        protected virtual void OnSelectedChanged(bool isCurentSelected)
        {
        }

        /// <summary>
        /// Убрать ребенка.
        /// </summary>
        /// <param name="child"></param>
        public virtual bool RemoveChild(ShapeBase child)
        {
            // Removes the first child equal to the argument. OnRemove runs before the parent link
            // is cleared, so its notice can still travel upward. Returns false, with no notice,
            // when the shape is not a direct child. No resize happens here, so callers resize
            // afterwards.
            bool result =  Childs.Remove(child);
            if (result)
            {
                child.OnRemove();
                child.Parent = null;
            }
            return result;
        }

        public bool Remove()
        {
            // A root has nothing to detach from and returns false.
            if (parent == null)
                return false;
            return parent.RemoveChild(this);
        }

        public void RemoveAllChilds()
        {
            foreach (ShapeBase child in Childs)
            {
                // OnRemove runs while the parent link is still set, so the base OnRemove sends the
                // change notice up, as RemoveChild does. No resize follows.
                child.OnRemove();           
                child.Parent = null;
            }
            Childs.Clear();            
        }

        public void Insert(ShapeBase item, int index)
        {           
            // The index must lie in 0..Count, otherwise List.Insert throws
            // ArgumentOutOfRangeException. Resizing goes through Parent.UpdateSize, which reruns
            // this subtree, so a root with no parent gets no resize.
            item.Parent = this;
            childs.Insert(index, item);
            OnValueChanged(this);
            if (Parent != null)
                Parent.UpdateSize();
        }

        /// <summary>
        /// The collection's shapes are reparented and then spliced in at index, in collection
        /// order. The index and resize rules of the single-item Insert apply.
        /// </summary>
        public void Insert(ShapeCollection items, int index)
        {
            items.SetParent(this);
            childs.InsertRange(index, items.GetList());
            OnValueChanged(this);
            if (Parent != null)
                Parent.UpdateSize();
        }

        /// <summary>
        /// The base forwards the request upward, passing itself as the child, until a shape that
        /// overrides Paste handles it.
        /// </summary>
        public virtual void Paste(ShapeCollection shapes, Selection selection, ShapeBase child)
        {
            if (Parent != null)
                parent.Paste(shapes, selection, this);
        }

        public void InsertBefore(ShapeCollection items, ShapeBase before)
        {
            // When the anchor is not a child, the items are appended at the end.
            for (int i = 0; i < childs.Count; i++)
            {
                ShapeBase child = childs[i];
                // Matches the first child equal to the anchor. Example: inserting x, y before b in
                // [a,b,c] gives [a,x,y,b,c].
                if (child.Equals(before))
                {
                    items.SetParent(this);
                    childs.InsertRange(i, items.GetList());
                    OnValueChanged(this);
                    if (Parent != null)
                        Parent.UpdateSize();
                    return;
                }
            }
            items.SetParent(this);
            childs.AddRange(items.GetList());
            OnValueChanged(this);
            if (Parent != null)
                Parent.UpdateSize();
        }

        /// <summary>
        /// Single-item form of the same rule: the item goes before the first child equal to the
        /// anchor, or at the end when no child matches.
        /// </summary>
        public void InsertBefore(ShapeBase item, ShapeBase before)
        {
            for (int i = 0; i < childs.Count; i++)
            {
                ShapeBase child = childs[i];
                if (child.Equals(before))
                {
                    item.Parent = this;
                    // Example: inserting x before b in [a,b,c] gives [a,x,b,c].
                    childs.Insert(i, item);
                    OnValueChanged(this);
                    if (Parent != null)
                        Parent.UpdateSize();
                    return;
                }
            }
            item.Parent = this;
            childs.Add(item);
            OnValueChanged(this);
            if (Parent != null)
                Parent.UpdateSize();
        }

        public void InsertAfter(ShapeBase item, ShapeBase after)
        {
            // Insertion is right after the first child equal to the anchor. When no child matches,
            // the item goes to the end.
            for (int i = 0; i < childs.Count; i++)
            {
                ShapeBase child = childs[i];
                if (child.Equals(after))
                {
                    item.Parent = this;
                    // Example: inserting x after a in [a,b] gives [a,x,b].
                    childs.Insert(i + 1, item);
                    OnValueChanged(this);
                    // When the anchor is found, this shape's own UpdateSize runs, which also
                    // updates the ancestors. The fallback path resizes only through the parent.
                    UpdateSize();
                    return;
                }
            }
            item.Parent = this;
            childs.Add(item);
            OnValueChanged(this);
            if (Parent != null)
                Parent.UpdateSize();
        }

        /// <summary>
        /// Puts the collection right after the first child equal to the anchor, or at the end when
        /// nothing matches. Example: x, y after a in [a,b] give [a,x,y,b].
        /// </summary>
        public void InsertAfter(ShapeCollection items, ShapeBase after)
        {
            for (int i = 0; i < childs.Count; i++)
            {
                ShapeBase child = childs[i];
                if (child.Equals(after))
                {
                    items.SetParent(this);
                    childs.InsertRange(i + 1, items.GetList());
                    OnValueChanged(this);
                    UpdateSize();
                    return;
                }
            }
            items.SetParent(this);
            childs.AddRange(items.GetList());
            OnValueChanged(this);
            if (Parent != null)
                Parent.UpdateSize();
        }


        //-----------------------------------------------------------------------
        #region Свойства
        //-----------------------------------------------------------------------

        /// <summary>
        /// Вертикально главный объект
        /// </summary>
        protected virtual ShapeBase GetMainShape()
        {
            // The base has no main shape, so Main is null and MainAuto falls back to half the
            // height.
            return null;
        }
        /// <summary>
        /// Можно ли удалить объект путем нажатия д клавиши(плохо).
        /// </summary>
        public bool IsDeletable 
        {
            // OnBreckPress and OnDeletePress check this flag before removing a shape. On Delete, a
            // focused shape that is not deletable has its children cleared instead.
            get { return isDeletable; }
            set { isDeletable = value; }
        }

        public ShapeBase Main
        {
            // Evaluated on every read through the virtual GetMainShape.
            get{ return GetMainShape();}
        }
                
        /// <summary>
        /// Родительский объект.
        /// </summary>
        public ShapeBase Parent
        {
            // The setter changes only the link and does not touch any child list. Add, Insert and
            // RemoveChild keep both sides consistent.
            get { return parent; }
            set { parent = value; }
        }
        
        /// <summary>
        /// Размер объекта/
        /// </summary>
        public Size Size
        {
            // Read-only from outside. Only UpdateSizeLight changes it.
            get { return size; }            
        }

        /// <summary>
        /// Доска пренадлежщит объекту.
        /// </summary>
        public Board Board
        {
            // Resolved through GetBoard on every access, so moving a shape into another tree
            // changes the board it reports.
            get { return GetBoard(); }            
        }

        /// <summary>
        /// координаты объекта в родительском объекте.
        /// </summary>
        public Point Location
        {
            get { return location; }
            set 
            {
                // Only shapes in None mode accept a position, so set VertLayout to None before
                // assigning Location. In every other mode this throws.
                if(VertLayout != VerticalLayout.None)
                    throw new Exception("Невозмодно задать координаты физичеки! Выберите другой тип размещения");
                location = value; 
            }
        }

        /// <summary>
        /// Список дочерний объектов.
        /// </summary>
        public List<ShapeBase> Childs
        {
            // Returns the live list. Editing it directly skips parent links, change notices and
            // resizing.
            get { return childs; }
        }

        /// <summary>
        /// Вертикально линейка.
        /// </summary>
        public VerticalLayout VertLayout
        {
            // Changing the mode does not relayout the shape. The new mode takes effect at the next
            // UpdateSizeLight.
            get { return vertLayout; }
            set { vertLayout = value; }
        }

        /// <summary>
        /// выбран ли объект.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return GetIsSelected();
     
            }
            set 
            { 
                // Compares with the stored flag, not with the inherited value, so a shape seen as
                // selected through its parent still gets SetSelected(true) when set.
                if (isSelected != value) 
                    SetSelected(value, null); 
            }
        }

        protected virtual bool GetIsSelected()
        {
            // Once a selected parent has been seen, the flag is written and stays true after the
            // parent is deselected. It is cleared only by an explicit false, as DisposeSelection
            // and SelectShapesByRect do.
            if (isSelected)
                return true;
            if (Parent != null)
                if(Parent.IsSelected)
                    return (isSelected = true);
            return false;
        }

        /// <summary>
        /// Ивент. вызываеться когда объект получает курсор.
        /// </summary>
        public virtual void SetCursor(Point glocation)
        {
            // The base ignores the point and changes only the focus, leaving the caret side as it
            // was.
            Cursor.FocusedShape = this;
        }

        public virtual Selection GetExceptedShapes(Selection selection, ShapeBase child, EditBox parentBox)
        {
            // Returns the selection when it holds something, and null when it is missing or empty.
            if(selection != null)
                if (!selection.isEmpty())
                    return selection;
            return null;
        }

        /// <summary>
        /// Collects the topmost selected shapes. A selected shape adds itself and stops the
        /// descent, so its descendants are not listed twice. A selected EditBox is not listed, and
        /// its children are searched instead.
        /// </summary>
        public virtual Selection GetSelected()
        {
            Selection result = new Selection();
            if (IsSelected)
                if (!(this is EditBox))
                {
                    result.Add(this);
                    return result;
                }

            foreach (ShapeBase child in childs)
            {
                Selection item = child.GetSelected();
                if (item != null)
                if (item.Count > 0)
                    result.AddRange(item);
            }

            return result;
        }

        /// <summary>
        /// A shape that is not an EditBox returns just itself. An EditBox is flattened through
        /// nested EditBoxes until shapes of other types are reached.
        /// </summary>
        public ShapeCollection GetChildShapes()
        {
            ShapeCollection result = new ShapeCollection();
            if (!(this is EditBox))
            {
                result.Add(this);
                return result;
            }
            
            foreach (ShapeBase child in childs)
            {
                ShapeCollection item = child.GetChildShapes();
                if (item != null)
                    if (item.Count > 0)
                        result.AddRange(item);
            }

            return result;
        }

        protected virtual void SetSelected(bool isSelect, object tag)
        {
            // The tag is not read by the base. Overrides receive it.
            isSelected = isSelect;
            OnSelectedChanged(isSelected);
        }

        /// <summary>
        /// Recomputed on every read by scanning the parent's child list.
        /// </summary>
        public ShapeBase Left { get { return GetLeftShape(); } }
        public ShapeBase Right { get { return GetRightShape(); } }
        public int VCentor
        {
            
            get 
            {
                // Hendel returns the stored value. Every other mode computes the centre from the
                // current size or the main shape on each read.
                if (AlgVCentor != AlgCalcVCentor.Hendel)
                    return CalcVCentor();
                return vCentor;
            }

            set 
            {
                // To assign a centre, set AlgVCentor to Hendel first. In the other modes this
                // throws.
                if (AlgVCentor != AlgCalcVCentor.Hendel)
                    throw new Exception("Невозмодно задать центор в автоматическом редиме!");    
                vCentor = value; 
            }
        }

        public AlgCalcVCentor AlgVCentor
        {
            get { return algVCentor; }
            // Switching the mode does not relayout. Positions change at the next size pass.
            set { algVCentor = value; }
        }
        #endregion
        
        #region Перехватчики сообщений
        /// <summary>
        /// Получает сообщение, что нажата определяющая клавиша.
        /// </summary>
        public virtual void ChildOnKeyPress(ShapeBase child, object sender, KeyPressEventArgs e, Selection selection)
        {        
        }

        /// <summary>
        /// The shape's own key-press hook, which the base leaves empty.
        /// </summary>
        protected virtual void OnKeyPress(object sender, KeyPressEventArgs e, Selection selection)
        {
        }

        /// <summary>
        /// Entry point for key presses. The shape's own hook runs first, then the direct parent's
        /// child hook. The base child hook is empty, so nothing travels further up unless a
        /// subclass passes it on.
        /// </summary>
        public void OnKeyPressMessage(object sender, KeyPressEventArgs e, Selection selection)
        {
            OnKeyPress(sender, e, selection);
            if (Parent != null)
                Parent.ChildOnKeyPress(this, sender, e, selection);
        }

        protected virtual void ChildOnKeyUp(ShapeBase child, object sender, KeyEventArgs e)
        {
        }

        protected virtual void OnKeyUp(object sender, KeyEventArgs e)
        {
        }

        protected virtual void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e, Selection selection)
        {
        }

        /// <summary>
        /// A new GUID is made on every call, so two calls on the same shape return different keys.
        /// The string is the GUID in default hyphenated form wrapped in braces.
        /// </summary>
        public virtual string GetParsingKey(out Guid key)
        {
            key = Guid.NewGuid();
            return "{" + key.ToString() + "}";
        }

        /// <summary>
        /// The base produces no expression. Subclasses that take part in parsing override this.
        /// </summary>
        public virtual IExpression Parse(MathAttributeCollection attributeCache)
        {
            return null;
        }

        /// <summary>
        /// Backspace handling. With a selection, the caret goes to the left of the shape after the
        /// selection, else to the right of the shape before it, else to the left of the end shape's
        /// parent. The selection is then deleted and the child resized. Example: deleting b..c in
        /// [a,b,c,d] leaves the caret left of d.
        /// </summary>
        protected virtual void OnBreckPress(Selection selection, ShapeBase child, object sender)
        {
            if (selection != null)
            {
                ShapeBase endshape = selection.GetEndShape();
                ShapeBase target = endshape.Right;
                Cursors targetType = Cursors.Left;
                if (target == null)
                {
                    ShapeBase startShape = selection.GetStartShape();
                    target = startShape.Left;
                    targetType = Cursors.Right;
                }
                if (target == null)
                    if (endshape.Parent != null)
                    {
                        target = endshape.Parent;
                        targetType = Cursors.Left;
                    }

                Cursor.FocusedShape = target;
                Cursor.Type = targetType;
                selection.Delete();

                child.UpdateSize();
                return;
            }

            // Without a selection, a caret on the left side removes the focused shape's left
            // sibling, and removal succeeds only if that sibling is a direct child of this shape.
            // A caret on the right side removes the focused shape itself.
            ShapeBase focused = Cursor.FocusedShape;

            switch (Cursor.Type)
            {
                case Cursors.Left:
                    {
                        ShapeBase left = focused.Left;
                        if (left == null)
                            return;
                        // Keeps focus on the same shape with the caret on its left, which is now
                        // next to the gap left by the removed sibling.
                        if (left.IsDeletable)
                        {
                            bool result = RemoveChild(left);
                            if (result)
                            {
                                Cursor.FocusedShape = focused;
                                Cursor.Type = Cursors.Left;
                            }
                        }
                    }
                    break;
                case Cursors.Right:
                    if (focused != null)
                        if (focused.IsDeletable)
                        {
                            // The caret target is chosen before removal: the left side of the
                            // right sibling, else the right side of the left sibling, else the
                            // left side of this container.
                            ShapeBase target = focused.Right;
                            Cursors targetType = Cursors.Left;
                            if (target == null)
                            {
                                target = focused.Left;
                                targetType = Cursors.Right;
                            }

                            if (target == null)
                            {
                                target = this;
                                targetType = Cursors.Left;
                            }

                            bool result = RemoveChild(focused);
                            if (result)
                            {
                                Cursor.FocusedShape = target;
                                Cursor.Type = targetType;
                            }
                        }
                    break;
            }


        }

        /// <summary>
        /// Delete handling. With a selection, the caret is placed and the selection removed exactly
        /// as in OnBreckPress.
        /// </summary>
        protected virtual void OnDeletePress(Selection selection, ShapeBase child, object sender)
        {
            if (selection != null)
            {
                ShapeBase endshape = selection.GetEndShape();
                ShapeBase target = endshape.Right;
                Cursors targetType = Cursors.Left;
                if (target == null)
                {
                    ShapeBase startShape = selection.GetStartShape();
                    target = startShape.Left;
                    targetType = Cursors.Right;
                }
                if (target == null)
                    if (endshape.Parent != null)
                    {
                        target = endshape.Parent;
                        targetType = Cursors.Left;
                    }

                Cursor.FocusedShape = target;
                Cursor.Type = targetType;
                selection.Delete();

                child.UpdateSize();
                return;
            }

            ShapeBase focused = Cursor.FocusedShape;

            switch (Cursor.Type)
            {
                case Cursors.Left:
                    {
                        // With the caret on the left, the focused shape itself is deleted, and the
                        // caret target is chosen beforehand: the right sibling's left side, then
                        // the left sibling's right side, then this container.
                        ShapeBase target = focused.Right;
                        Cursors targetType = Cursors.Left;
                        if (target == null)
                        {
                            target = focused.Left;
                            targetType = Cursors.Right;
                        }

                        if (target == null)
                        {
                            target = this;
                            targetType = Cursors.Left;
                        }
                        

                        if (focused.IsDeletable)
                        {
                            bool result = RemoveChild(focused);
                            if (result)
                            {
                                Cursor.FocusedShape = target;
                                Cursor.Type = targetType;
                            }
                        }
                        else
                        {
                            // A shape that cannot be deleted is emptied instead. It keeps focus
                            // with the caret on its left.
                            focused.RemoveAllChilds();
                            Cursor.FocusedShape = focused;
                            Cursor.Type = Cursors.Left;
                        }
                    }
                    break;
                case Cursors.Right:
                    {
                        // With the caret on the right, the next sibling is deleted. The shape
                        // after it, read before removal, receives the caret on its left.
                        ShapeBase next = focused.Right;
                        if (next != null)
                            if (next.IsDeletable)
                            {
                        
                                ShapeBase right = next.Right;
                        bool result = RemoveChild(next);
                        if (result)
                        {
                            if (right != null)
                            {
                                Cursor.FocusedShape = right;
                                Cursor.Type = Cursors.Left;
                            }
                            else
                            {
                                // When no shape follows, focus moves to this container and the
                                // caret side is left unchanged.
                                Cursor.FocusedShape = this;
                            }
                        }
                            }
                    }
                    break;
            }


        }

        /// <summary>
        /// Handles keys forwarded from a child. Left and Right ask the child for the next shape, Up
        /// and Down search among this shape's children, and Delete and Backspace edit and then
        /// resize and repaint the row. The returned shape becomes the focus even when it is null.
        /// </summary>
        public virtual void ChildOnPreviewKeyDown(ShapeBase child, object sender, PreviewKeyDownEventArgs e, Selection selection)
        {
            switch (e.KeyData)
            {
                case System.Windows.Forms.Keys.Left:
                    // The callee must assign the out parameter, so this starting value is always
                    // overwritten.
                    Cursors leftType = Cursor.Type;
                    Cursor.FocusedShape = child.FindNextShape_Left(out leftType);
                    Cursor.Type = leftType;
                    break;
                case System.Windows.Forms.Keys.Right:
                    Cursors rightType = Cursor.Type;
                    Cursor.FocusedShape = child.FindNextShape_Right(out rightType);
                    Cursor.Type = rightType;
                    break;
                case System.Windows.Forms.Keys.Down:
                    Cursors downType = Cursor.Type;
                    Cursor.FocusedShape = FindNextShape_Down(child, out downType);
                    Cursor.Type = downType;
                    break;
                case System.Windows.Forms.Keys.Up:
                    Cursors upType = Cursor.Type;
                    Cursor.FocusedShape = FindNextShape_Up(child, out upType);
                    Cursor.Type = upType;
                    break;
                case Keys.Delete:

                    OnDeletePress(selection, child, sender);                   
                    // Resizes from this shape upward and then repaints the row, so the removal
                    // shows on screen.
                    UpdateSize();
                    InvalidateRow();

                    break;
                case Keys.Return:
                    // With no selection, Return builds one from the focused child to the last
                    // child. The child itself is included only when the caret is on its left.
                    // Example: in [a,b,c] with b focused, a caret on the left gives b,c and a
                    // caret on the right gives c.
                    if (selection == null)
                        if (child != null)
                        {
                            selection = new Selection();
                            bool startShape = false;
                            foreach (ShapeBase shape in childs)
                            {
                                if (shape == child)
                                {
                                    startShape = true;
                                    if (Cursor.Type != Cursors.Left)
                                        continue;
                                }
                                if (startShape)
                                    selection.Add(shape);
                            }
                                
                        }
                    // The built or passed selection goes to this shape's own hook, not to the
                    // child's.
                    OnPreviewKeyDown(sender, e, selection);
                    break;
                case Keys.Back:
                    OnBreckPress(selection, child, sender);
                    UpdateSize();
                    InvalidateRow();
                    break;
            }
        }

        /// <summary>
        /// Entry point for key-down messages. The shape's own hook runs first, then the direct
        /// parent handles navigation and editing for it through ChildOnPreviewKeyDown.
        /// </summary>
        public void OnPreviewKeyDownMessage(object sender, PreviewKeyDownEventArgs e, Selection selection)
        {
            OnPreviewKeyDown(sender, e, selection);
            if (Parent != null)
                Parent.ChildOnPreviewKeyDown(this, sender, e, selection);
        }

        public void OnKeyUpMessage(object sender, KeyEventArgs e)
        {
            // Runs the shape's own key-up hook, then the direct parent's child hook. Both are
            // empty in the base.
            OnKeyUp(sender, e);
            if (Parent != null)
                Parent.ChildOnKeyUp(this, sender, e);
        }

        protected virtual Cursors GetCursorTypeByPoint(Rectangle focusedShape, Point cursorLocation)
        {
            // Uses the midpoint with integer division. Example: a rectangle at x=10 with width 20
            // gives Left for x below 20 and Right from 20 on.
            if (cursorLocation.X < focusedShape.Left + focusedShape.Width / 2) return Cursors.Left;
            return Cursors.Right;
        }

        public virtual void OnMouseClick(object sender, MouseEventArgs e)
        {
            // A click focuses this shape through SetCursor. The caret side is not changed here.
            SetCursor(e.Location);
        }

        public virtual void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Only None lets Location be assigned by hand. Every other mode is recomputed by
        /// GetLocation on each size pass.
        /// </summary>
        public enum VerticalLayout
        {
            /// <summary>
            /// Задана абсолютная координата
            /// </summary>
            None,
            /// <summary>
            /// Привязка к верхней части контейнера
            /// </summary>
            TopInContainer,
            /// <summary>
            /// Привязка к цетру контейнера
            /// </summary>
            CentorInConainer,
            /// <summary>
            /// Привязка к нижней части контейнера.
            /// </summary>
            DownInContainer,
            /// <summary>
            /// Привязка у нижней части объекта слева.
            /// </summary>
            Bottom,
            /// <summary>
            /// Привязка к сетке.
            /// </summary>
            Matrix,
        }

        /// <summary>
        /// Способ вычисления вертикального центра.
        /// </summary>
        public enum AlgCalcVCentor
        {
            /// <summary>
            /// Задается вручную.
            /// </summary>
            Hendel,
            /// <summary>
            /// Страндартный по центру.
            /// </summary>
            Auto,
            /// <summary>
            /// Центор задается базовым объектом.
            /// </summary>
            MainAuto,
        }
    }
}
