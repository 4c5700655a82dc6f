/*
 * Hosts an editable math expression view as a WinForms control: the panel owns a Board holding
 * layout, drawing options, metadata, the window handle and a drag flag, and builds a MathTable
 * over it that stores, sizes, draws and parses the rows. Mouse, keyboard, clipboard and drag-drop
 * input is routed either to the table or to the shape under the shared MathCursor caret. Edits
 * reported by the table clear a cached parse result and re-raise the panel's own ValueChanged, and
 * the Expression getter parses lazily into that cache. Setting Expression or loading expressions
 * clears the table first and then inserts converted rows. Shift selection relies on an anchor
 * recorded at the first Shift KeyDown and cleared whenever the selection is disposed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;
using SYROBEX.BaseShape;

namespace SYROBEX
{
    /// <summary>
    /// エディタコントロール
    /// </summary>
    [ToolboxItem(false)]
    [DefaultEvent("ValueChanged")]
    public class MathPanel : UserControl
    {
        #region イベント

        /// <summary>
        /// 値変更イベント
        /// </summary>
        [Category("General")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public event EventHandler ValueChanged;

        /// <summary>
        /// ドラッグアンドドロッププラグインの値をセットするためのイベント
        /// </summary>
        [Category("Drag Drop")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public event DragEventHandler DragDropExpression;

        /// <summary>
        /// ドラッグアンドドロッププラグインの値をセットするためのイベント
        /// </summary>
        [Category("Drag Drop")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public event DragEventHandler DragOverExpression;

        #endregion

        /// <summary>
        /// IContainerインスタンス
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// クリックした座標値を取得するフィールド
        /// </summary>
        private Point mouseLeftClickPoint = Point.Empty;

        /// <summary>
        /// シフト押下時の座標
        /// </summary>
        private Point shiftPressLocation = Point.Empty;

        /// <summary>
        /// Shared with the table; its ControlHandle is set in the constructor and compared in
        /// CorrectScrolls to tell whether the caret's shape belongs to this panel.
        /// </summary>
        internal Board board = new Board();

        /// <summary>
        /// Built in the constructor from this panel and the board; nearly every public method
        /// delegates to it and then invalidates.
        /// </summary>
        [NonSerialized]
        private MathTable table;

        /// <summary>
        /// Set by a left press outside the current selection and cleared on MouseUp; while true,
        /// left-button moves extend a rectangle selection from mouseLeftClickPoint instead of
        /// dragging the existing selection.
        /// </summary>
        private bool onDragReady = false;

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null if designer code creates a container, so it is disposed
            // conditionally.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // MathCursor.Cursor is reached through the type and outlives the panel; without
                // this the caret's event would keep the panel alive and call CorrectScrolls on a
                // disposed control.
                MathCursor.Cursor.PositionChange -= new EventHandler(Cursor_PositionChange);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 画面を初期化します。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MathPanel
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.DoubleBuffered = true;
            this.Name = "MathPanel";
            this.Size = new System.Drawing.Size(230, 89);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.MathPanel_PreviewKeyDown);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.MathPanel_DragOver);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MathPanel_MouseMove);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MathPanel_MouseDoubleClick);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MathPanel_DragDrop);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MathPanel_KeyUp);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MathPanel_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MathPanel_MouseDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MathPanel_KeyPress);
            this.DragLeave += new System.EventHandler(this.MathPanel_DragLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MathPanel_MouseUp);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MathPanel_DragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MathPanel_KeyDown);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// コントロールを初期化します。
        /// </summary>
        public MathPanel()
        {
            // Sets the control properties and wires every input handler; setting Size here can
            // raise Resize before table exists, which is why OnResize checks for null.
            InitializeComponent();

            // The table receives both the panel and the same board instance the panel configures.
            table = new MathTable(this, board);

            // MathCursor.Cursor is one caret shared by every panel, so each panel subscribes here
            // and unsubscribes in Dispose, and CorrectScrolls drops the events whose focused shape
            // belongs to another panel's board.
            MathCursor.Cursor.PositionChange += new EventHandler(Cursor_PositionChange);

            // Edits inside the table reach the panel only through this subscription, which also
            // invalidates the cached parse.
            table.ValueChanged += new EventHandler(table_ValueChanged);

            // Reading Handle forces the window handle to be created here, so the board holds this
            // panel's identity before any caret event arrives.
            board.ControlHandle = this.Handle;

            // キャレット
            MathCursor.Cursor.IsShow = false;

            // Virtual calls from the constructor run before a derived constructor body, so
            // overrides must not depend on fields set there; this one needs board.Metadata to
            // already exist.
            InitializeTypeCollection();
            InitializeFunctionCollection();
        }

        private void table_ValueChanged(object sender, EventArgs e)
        {
            // The next Expression read re-parses the table instead of returning a stale result.
            cacheExpressionCollection = null;
            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }
        }

        /// <summary>
        /// カーソルバーが変更された場合の処理を実装します。
        /// </summary>
        private void Cursor_PositionChange(object sender, EventArgs e)
        {
            // Fired for every move of the shared caret, including moves in other panels;
            // CorrectScrolls filters those out.
            CorrectScrolls();
        }

        /// <summary>
        /// 数式を設定または取得します。
        /// </summary>
        [Category("Data")]
        public object Expression
        {
            // Returns the first parsed expression only; for example, after LoadExpressions with
            // three items this yields the first, while the others stay reachable only through
            // parsing.
            get
            {
                // An empty cache counts as no cache, so a table that parses to nothing is
                // re-parsed on every read.
                if (cacheExpressionCollection != null && cacheExpressionCollection.Count > 0)
                {
                    return cacheExpressionCollection[0];
                }

                // The result is cached even when empty; table_ValueChanged and the setter are what
                // reset it.
                cacheExpressionCollection = table.Parse();

                if (cacheExpressionCollection.Count < 1)
                {
                    return null;
                }

                return cacheExpressionCollection[0];
            }
            set
            {
                // null passes this check and is handed on to LoadExpression; any other
                // non-IExpression throws before the table is touched.
                if (value != null && (value is IExpression) == false)
                {
                    throw new Exception("value is not IExpression");
                }

                // LoadExpression appends a row, so clearing first makes assignment replace the
                // content rather than add to it.
                Clear();

                LoadExpression(value as IExpression, true);

                // Reset after loading so the next read parses the newly inserted rows.
                cacheExpressionCollection = null;

                // Recomputes shape sizes once for the whole inserted expression.
                table.UpdateSizes();

                // LoadExpression with true has already invalidated, so this extra repaint only
                // applies in the designer.
                if (DesignMode)
                {
                    this.Invalidate();
                }
            }
        }
        private ExpressionCollection cacheExpressionCollection = null;

        /// <summary>
        /// null要素の表示、非表示を表を設定または取得します。
        /// </summary>
        [Category("NullText")]
        public bool IsShowNullText
        {
            get
            {
                // Plain pass-through to the board; the NullText and LayoutOptions properties below
                // follow the same pattern.
                return board.IsShowNullText;
            }
            set
            {
                board.IsShowNullText = value;

                // Only the designer repaints immediately; at run time the new value shows on the
                // next repaint.
                if (DesignMode)
                {
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// 挿入データがnullの場合に表示する文字列を設定または取得します。
        /// </summary>
        [Category("NullText")]
        public string NullText
        {
            get
            {
                return board.NullText;
            }
            set
            {
                board.NullText = value;

                if (DesignMode)
                {
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// 数式レイアウトオプションを設定または取得します。
        /// </summary>
        [Category("Layout")]
        public LayoutOptions LayoutOptions
        {
            get
            {
                return board.LayoutOptions;
            }
            set
            {
                board.LayoutOptions = value;

                if (DesignMode)
                {
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// 各数式要素の描画オプションを設定します。
        /// </summary>
        public MathShapeOptions ContentDrawOptions
        {
            get
            {
                // Maps to the board's ContextDrawingOptions; no repaint is requested, and
                // CorrectScrolls reads TextFont from it for its scroll margin.
                return board.ContextDrawingOptions;
            }
            set
            {
                board.ContextDrawingOptions = value;
            }
        }

        /// <summary>
        /// Metadata インスタンスを取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MathTree.MetaData.Metadata Metadata
        {
            get
            {
                // Hidden from designer serialization; the same instance is used for expression
                // conversion and for clipboard and drag-drop data.
                return board.Metadata;
            }

            set
            {
                board.Metadata = value;
            }
        }

        /// <summary>
        /// テーブルへの参照を取得します。
        /// </summary>
        internal MathTable Table
        {
            get
            {
                return table;
            }
        }

        /// <summary>
        /// 数式コンポーネントで使われる関数情報の初期化を行います。
        /// </summary>
        protected virtual void InitializeFunctionCollection()
        {
        }

        /// <summary>
        /// 数式で使用される型情報の初期設定を行います。
        /// </summary>
        protected virtual void InitializeTypeCollection()
        {
            // Replaces the board metadata's type collection with the full set from MetadataHelper;
            // this runs once from the constructor.
            Metadata.TypeCollection = MetadataHelper.GetFullTypeCollection();
        }

        /// <summary>
        /// <see cref="IExpression"/>のデータをロードします。
        /// </summary>
        public void LoadExpression(IExpression expr)
        {
            // Clear already invalidates, so the row is inserted without a second invalidate.
            Clear();
            LoadExpression(expr, false);
        }

        /// <summary>
        /// <see cref="IExpression"/>のデータをロードします。
        /// </summary>
        public void LoadExpression(IExpression expr, bool isUpdate)
        {
            // Converts the expression tree into shapes using this panel's metadata, so type
            // information must be set up beforehand.
            var collection = Expression2ShapeConvertor.ConvertMathTree2MathView(expr, Metadata);
            // Appends the shapes as a new row after any existing rows; callers that want
            // replacement clear first.
            table.InsertNextRow(collection);

            if (isUpdate)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// <see cref="ExpressionCollection"/>のデータをロードします。
        /// </summary>
        public void LoadExpressions(ExpressionCollection collection)
        {
            // Each item becomes its own row, and layout and repaint run once after the loop rather
            // than once per item.
            Clear();
            foreach (IExpression item in collection)
            {
                LoadExpression(item, false);
            }

            table.Update();
            this.Invalidate();
        }

        /// <summary>
        /// サイズ変更時にスクロール領域を更新します。
        /// </summary>
        public void OnSizeChenged()
        {
            // Guards calls made before the constructor has created the table.
            if (table == null)
            {
                return;
            }

            Size size = table.CalcSize();
            // The left indent is added on both sides of each axis: with LeftIndent 10, content of
            // 200x50 becomes a scroll size of 220x70.
            int indent = board.LayoutOptions.LeftIndent * 2; //両端
            size = new Size(size.Width + indent, size.Height + indent);

            // Only a real change updates AutoScrollMinSize and notifies the table, so repeated
            // calls with the same size do nothing.
            if (this.AutoScrollMinSize != size)
            {
                this.AutoScrollMinSize = size;
                table.OnSizeChanged();
            }
        }

        /// <summary>
        /// スクロールを補正します。
        /// </summary>
        private void CorrectScrolls()
        {
            // Caret events for shapes on another panel's board are ignored.
            if (MathCursor.Cursor.FocusedShape.Board.ControlHandle != board.ControlHandle)
            {
                return;
            }

            Point p = MathCursor.Cursor.GetGlobalLocation();
            // One text-line height serves as the margin: the view scrolls once the caret comes
            // within that distance of an edge.
            int marginWidth = board.ContextDrawingOptions.TextFont.Height;

            if (p.X <= marginWidth)
            {
                // Steps left by two margins, clamped at 0: with a margin of 16 and a value of 100,
                // it becomes 68.
                this.HorizontalScroll.Value = Math.Max(0, (this.HorizontalScroll.Value - (marginWidth * 2)));

                // If the caret lies left of the display origin plus margin and indent, the view
                // jumps fully to the left, repeating the assignment until the scroll bar reports
                // 0.
                if (p.X < this.DisplayRectangle.X + marginWidth + board.LayoutOptions.LeftIndent)
                {
                    while (this.HorizontalScroll.Value > 0)
                    {
                        this.HorizontalScroll.Value = 0;
                    }
                }
            }

            if (p.X >= (this.ClientRectangle.Width - marginWidth))
            {
                // Rightward steps are one margin, half the leftward step, clamped at Maximum.
                this.HorizontalScroll.Value = Math.Min(this.HorizontalScroll.Maximum,
                    (this.HorizontalScroll.Value + (marginWidth)));

                // If the caret lies beyond the right edge of the display rectangle minus margin
                // and indent, the view jumps to the far right.
                if (p.X > this.DisplayRectangle.Width + this.DisplayRectangle.X
                    - marginWidth - board.LayoutOptions.LeftIndent)
                {
                    this.HorizontalScroll.Value = this.HorizontalScroll.Maximum;
                }
            }

            if (p.Y <= marginWidth)
            {
                // Vertical scrolling steps two margins in both directions and has no jump-to-end
                // case.
                this.VerticalScroll.Value = Math.Max(0, (this.VerticalScroll.Value - (marginWidth * 2)));
            }

            if (p.Y >= (this.ClientRectangle.Height - marginWidth))
            {
                this.VerticalScroll.Value = Math.Min(this.VerticalScroll.Maximum, (this.VerticalScroll.Value + (marginWidth * 2)));
            }
        }

        /// <summary>
        /// 表示します。
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Anti-aliasing is set before the table draws; base.OnPaint runs afterward, so Paint
            // subscribers draw on top of the expression.
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            table.Draw(e.Graphics);

            base.OnPaint(e);
        }

        /// <summary>
        /// サイズが変更された際の処理
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // Invalidate and base run even when table is still null during InitializeComponent;
            // only the table relayout needs the guard.
            this.Invalidate();
            base.OnResize(e);

            if (table != null)
            {
                table.Update();
            }
        }

        /// <summary>
        /// Focusを失った場合の処理
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            // The caret is shared, so it is shown only while this panel has focus, and the
            // invalidate redraws without it.
            MathCursor.Cursor.IsShow = false;
            base.OnLostFocus(e);

            this.Invalidate();
        }

        /// <summary>
        /// Focusを得た際の処理
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            MathCursor.Cursor.IsShow = true;
            base.OnGotFocus(e);

            this.Invalidate();
        }

        /// <summary>
        /// マウスクリック時の処理を実装します。
        /// </summary>
        private void MathPanel_MouseClick(object sender, MouseEventArgs e)
        {
            // When the table has a row but nothing in it, a click anywhere focuses the first row
            // so typing has a target.
            if (table.IsEmpty() && table.Rows.Count > 0)
            {
                MathCursor.Cursor.FocusedShape = table.Rows[0];
            }
        }

        private void MathPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click is delivered only to the shape under the pointer; clicks on empty
            // space are ignored.
            ShapeBase shape = table.FindShapeByPoint(e.Location);

            if (shape != null)
            {
                shape.OnMouseDoubleClick(sender, e);
            }
        }

        /// <summary>
        /// キーリリース時の処理を実装します。
        /// </summary>
        private void MathPanel_KeyUp(object sender, KeyEventArgs e)
        {
            // Shift released without a selection: the next Shift press anchors at the caret again.
            if (e.KeyCode == Keys.ShiftKey && !table.IsContainsSelectedShape)
            {
                shiftPressLocation = Point.Empty;
            }
            // Key release is forwarded to the focused shape whether or not Shift was involved.
            ShapeBase shape = MathCursor.Cursor.FocusedShape;
            if (shape != null)
            {
                shape.OnKeyUpMessage(sender, e);
            }
        }

        /// <summary>
        /// キー押下時の処理を実装します。
        /// </summary>
        private void MathPanel_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace and Enter stop here; they arrive through
            // PreviewKeyDown instead.
            if (char.IsControl(e.KeyChar))
            {
                return;
            }

            // With a selection, the first one is handed to its start shape together with the
            // character to replace it, and the rest are deleted; for three selections, the first
            // becomes the typed character and the other two disappear.
            if (table.IsContainsSelectedShape)
            {
                Selection[] selectedShapes = table.GetSelection();
                for (int i = 0; i < selectedShapes.Length; i++)
                {
                    Selection s = selectedShapes[i];
                    if (i == 0)
                    {
                        s.GetStartShape().OnKeyPressMessage(sender, e, s);
                        continue;
                    }
                    s.Delete();
                }
            }
            else
            {
                // With no selection, the character goes to the shape holding the caret.
                ShapeBase shape = MathCursor.Cursor.FocusedShape;
                if (shape != null)
                {
                    shape.OnKeyPressMessage(sender, e, null);
                }
            }

            // Any selection left after typing is cleared, which also resets the Shift anchor.
            DisposeSelection();
        }

        /// <summary>
        /// マウス移動の処理を行います。
        /// </summary>
        private void MathPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Armed by a press outside the selection: the rectangle spans from the press point
                // to the current pointer.
                if (onDragReady)
                {
                    table.SelectShapesByRectangle(this.mouseLeftClickPoint, e.Location);
                }
                else
                {
                    // A press inside an existing selection left onDragReady false, so moving with
                    // the button held starts dragging that selection.
                    Selection[] selections = table.GetSelection();
                    if (selections == null || selections.Length == 0)
                    {
                        return;
                    }

                    // DoDragDrop blocks until the drop finishes; a drop onto this same panel is
                    // handled by MathPanel_DragDrop, which detaches the dragged shapes from their
                    // parents.
                    this.DoDragDrop(
                        DataObjectHelper.ConvertToDataObject(selections, board.Metadata, board.LayoutOptions), DragDropEffects.Copy);
                }

                // Repaints the rectangle selection or the state left after the drag.
                this.Invalidate();
            }
        }

        /// <summary>
        /// マウスボタンが離された際の処理を実装します。
        /// </summary>
        private void MathPanel_MouseUp(object sender, MouseEventArgs e)
        {
            // A press inside a selection skipped the MouseDown shape call, so this is where the
            // shape under the pointer receives its click.
            ShapeBase shape = table.FindShapeByPoint(e.Location);

            if (shape != null)
            {
                shape.OnMouseClick(sender, e);
            }

            // Ends rectangle selection; the next left press decides again whether to select or
            // drag.
            onDragReady = false;
        }

        /// <summary>
        /// 数式表を取得します。
        /// </summary>
        private ExpressionCollection Parse()
        {
            // Parses directly, bypassing and not updating cacheExpressionCollection.
            return table.Parse();
        }

        /// <summary>
        /// 画像で保存します。
        /// </summary>
        public Image SaveToImage(Color backgraund)
        {
            // Renders every row with the current layout options and the given background,
            // independent of scroll position.
            ShapeCollection[] shapes = table.GetShapeCollections();

            return DataObjectHelper.ConvertShapes2Image(shapes, this.LayoutOptions, backgraund);
        }

        #region 編集メソッド

        /// <summary>
        /// テーブルを空にします。
        /// </summary>
        public void Clear()
        {
            table.Clear();

            this.Invalidate();
        }

        /// <summary>
        /// 表示している全ての要素を選択します。
        /// </summary>
        public void SelectAll()
        {
            table.SelectAll();

            this.Invalidate();
        }

        /// <summary>
        /// 選択した要素を削除します。
        /// </summary>
        public void Delete()
        {
            // An absent or empty selection leaves the table untouched and does not repaint.
            Selection[] selections = table.GetSelection();
            if (selections == null || selections.Length == 0)
            {
                return;
            }

            for (int i = 0; i < selections.Length; i++)
            {
                Selection s = selections[i];
                // The parent is taken before the delete so it can be resized afterwards.
                ShapeBase shape = s.TryGetParent();

                s.Delete();

                if (shape != null)
                {
                    // Each parent gets a light resize after each deletion, and a single full table
                    // update follows the loop.
                    shape.UpdateSizeLight();
                }
            }

            table.Update();
            this.Invalidate();
        }

        /// <summary>
        /// 切り取りのラッピングメソッドです。
        /// </summary>
        public void Cut()
        {
            Selection[] selections = table.GetSelection();
            if (selections == null || selections.Length == 0)
            {
                return;
            }

            // Conversion happens before any deletion; if it yields null nothing is removed, so a
            // cut never deletes what it could not copy.
            DataObject data = DataObjectHelper.ConvertToDataObject(selections, board.Metadata, board.LayoutOptions);
            if (data == null)
            {
                return;
            }
            DataObjectHelper.CopyToClipboard(data);

            for (int i = 0; i < selections.Length; i++)
            {
                Selection s = selections[i];
                ShapeBase shape = s.TryGetParent();

                s.Delete();

                if (shape != null)
                {
                    shape.UpdateSizeLight();
                }
            }

            table.Update();
            this.Invalidate();
        }

        /// <summary>
        /// コピーのラッピングメソッドです。
        /// </summary>
        public void Copy()
        {
            Selection[] selections = table.GetSelection();
            if (selections == null || selections.Length == 0)
            {
                return;
            }

            DataObject data = DataObjectHelper.ConvertToDataObject(selections, board.Metadata, board.LayoutOptions);
            // Copy leaves the selection and the table unchanged.
            if (data != null)
            {
                DataObjectHelper.CopyToClipboard(data);
            }
        }

        /// <summary>
        /// 貼り付けのラッピングメソッドです。
        /// </summary>
        public void Paste(ShapeCollection collection)
        {
            // Wraps the single collection so every paste route goes through the array overload.
            Paste(new ShapeCollection[] { collection });
        }

        /// <summary>
        /// 貼り付けを行います。
        /// </summary>
        private void Paste(ShapeCollection[] collections)
        {
            // Inserts through the table and repaints; the panel does not reset its cache here,
            // relying on the table's ValueChanged for that.
            table.Paste(collections);
            this.Invalidate();
        }

        /// <summary>
        /// クリップボードから貼り付けを行います。
        /// </summary>
        public void Paste()
        {
            // An empty clipboard, or data that converts to nothing, results in no change.
            DataObject data = DataObjectHelper.PasteFromClipboard();
            if (data == null)
            {
                return;
            }

            ShapeCollection[] collections = DataObjectHelper.ConvertToShapeCollection(data, board.Metadata);
            if (collections == null || collections.Length == 0)
            {
                return;
            }

            foreach (var item in collections)
            {
                // Shapes are cleared of the selected state they may carry from the copy, so pasted
                // content appears unselected, unlike a drop, which reselects it.
                item.SetSelected(false);
            }

            Paste(collections);
        }

        /// <summary>
        /// 貼り付けのラッピングメソッドです。
        /// </summary>
        public void Paste(IExpression expression)
        {
            // Null, or a conversion that yields null, pastes nothing.
            if (expression == null)
            {
                return;
            }

            ShapeCollection collection = Expression2ShapeConvertor.ConvertMathTree2MathView(expression, board.Metadata);

            if (collection == null)
            {
                return;
            }

            Paste(new ShapeCollection[] { collection });
        }

        /// <summary>
        /// 選択状態を解除します。
        /// </summary>
        private void DisposeSelection()
        {
            // Acts only when something is selected; clearing the Shift anchor lets the next Shift
            // press record a fresh one at the caret.
            if (table.IsContainsSelectedShape)
            {
                shiftPressLocation = Point.Empty;
                table.DisposeSelection();
                this.Invalidate();
            }
        }

        #endregion

        /// <summary>
        /// マウスボタンが押された際の処理を実装します。
        /// </summary>
        private void MathPanel_MouseDown(object sender, MouseEventArgs e)
        {


            // A left press on the selection returns before any shape click, keeping the selection
            // for dragging; elsewhere it arms a rectangle selection from this point and clears the
            // old one.
            if (e.Button == MouseButtons.Left)
            {
                if (!table.ContainsSelection(e.Location))
                {
                    onDragReady = true;
                }
                else
                {
                    return;
                }

                this.mouseLeftClickPoint = e.Location;

                this.DisposeSelection();
            }

            // Other buttons skip the selection logic and go straight to the shape under the
            // pointer.
            ShapeBase shape = table.FindShapeByPoint(e.Location);

            if (shape != null)
            {
                shape.OnMouseClick(sender, e);
            }
        }

        /// <summary>
        /// キーが押された際の処理を実装します。
        /// </summary>
        private void MathPanel_KeyDown(object sender, KeyEventArgs e)
        {
            // Key repeat fires KeyDown while Shift is held, so only the first press records the
            // anchor; it is cleared when the selection is disposed, or when Shift is released
            // without a selection.
            if (e.KeyCode == Keys.ShiftKey && shiftPressLocation == Point.Empty)
            {
                // The anchor uses the same caret coordinates that the Shift+arrow branch of
                // PreviewKeyDown compares against.
                shiftPressLocation = MathCursor.Cursor.GetGlobalLocation();
            }
        }

        /// <summary>
        /// 特殊キー押下時の処理を実装します。
        /// </summary>
        private void MathPanel_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Ctrl+A, Ctrl+C and Ctrl+V are handled here and stop; other Ctrl keys continue to the
            // filter below, so Ctrl+Left still reaches the shape.
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.A:
                        SelectAll();
                        return;
                    case Keys.C:
                        Copy();
                        return;
                    case Keys.V:
                        Paste();
                        return;
                }
            }

            // Only these seven keys go on to shapes; printable characters arrive through KeyPress.
            switch (e.KeyCode)
            {
                case Keys.Return:
                case Keys.Delete:
                case Keys.Back:
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    break;
                default:
                    return;
            }

            ShapeBase shape = MathCursor.Cursor.FocusedShape;
            if (shape != null)
            {
                // While Shift is held, no other key reaches the shape and the selection is not
                // disposed, so the anchor survives repeated presses.
                if (e.Shift)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Right:
                        case Keys.Left:
                            // A fresh argument built from KeyCode alone lets the shape move the
                            // caret as a plain Left or Right, without the Shift modifier.
                            shape.OnPreviewKeyDownMessage(sender, new PreviewKeyDownEventArgs(e.KeyCode), null);

                            Point tempPoint = MathCursor.Cursor.GetGlobalLocation();
                            int height = MathCursor.Cursor.GetShapeHeight();

                            Point tableEnd = new Point(tempPoint.X, tempPoint.Y + height);

                            // Selects between the anchor and the caret's bottom edge; with an
                            // anchor at (40,10), the caret moved to (70,10) and a height of 20,
                            // the rectangle spans (70,30) to (40,10).
                            table.SelectShapesByRectangle(tableEnd, this.shiftPressLocation);

                            break;
                        case Keys.Up:
                        case Keys.Down:
                            break;
                    }

                    return;
                }

                // With a selection, the key goes to every row rather than only the focused shape,
                // and the selection is then cleared.
                if (table.IsContainsSelectedShape)
                {
                    table.SendAll2Rows_PreviewKeyDown(sender, e);
                }
                else
                {
                    shape.OnPreviewKeyDownMessage(sender, e, null);
                }

                DisposeSelection();
            }
        }

        #region D&Dイベント（コントロールとして）

        private void MathPanel_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Raised on the board for any drag entering, before the data is known; every exit path
            // of DragDrop and DragLeave clears it.
            board.IsDragAnDrop = true;
        }

        /// <summary>
        /// ドロップした場合の処理を実装します。
        /// </summary>
        private void MathPanel_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Subscribers see the drop first with the same arguments, before the data is checked.
            if (this.DragDropExpression != null)
            {
                this.DragDropExpression(sender, e);
            }

            // Only a DataObject can be converted into shapes; anything else is refused.
            if (e.Data == null || (e.Data as DataObject) == null)
            {
                e.Effect = DragDropEffects.None;
                board.IsDragAnDrop = false;
                return;
            }

            ShapeCollection[] collections = DataObjectHelper.ConvertToShapeCollection(
                e.Data as DataObject, board.Metadata);
            if (collections == null || collections.Length == 0)
            {
                e.Effect = DragDropEffects.None;
                board.IsDragAnDrop = false;
                return;
            }

            // On a non-empty table, the drop needs a caret that DragOver placed, and not on a
            // selected shape, which refuses dropping a selection onto itself.
            if (table.IsEmpty() == false)
            {
                if (MathCursor.Cursor.FocusedShape == null || MathCursor.Cursor.FocusedShape.IsSelected)
                {
                    e.Effect = DragDropEffects.None;
                    board.IsDragAnDrop = false;
                    return;
                }
            }

            // ドラッグアンドドロップの元を削除します。
            foreach (var item in collections)
            {
                // The parent is taken before detaching so its size can be recomputed once the
                // shape is gone.
                var shape = item.TryGetParent();
                item.DisownOfParent();

                if (shape != null)
                {
                    shape.UpdateSize();
                }
            }

            // Drag & Dropの結果の数式を挿入する。
            this.Paste(collections);
            table.DisposeSelection();
            foreach (var item in collections)
            {
                table.SelectShapes(item);
            }

            e.Effect = DragDropEffects.Copy;

            board.IsDragAnDrop = false;
        }

        /// <summary>
        /// ドロップオーバー時の処理。
        /// </summary>
        private void MathPanel_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Drag coordinates are screen-based and are converted to client coordinates before
            // hit-testing.
            Point p = this.PointToClient(new Point(e.X, e.Y));
            ShapeBase shape = table.FindShapeByPoint(p);

            if (shape != null)
            {
                // The caret follows the pointer, so the drop lands at the last hovered shape,
                // which is the caret that DragDrop checks.
                shape.SetCursor(p);
                board.IsDragAnDrop = true;
                e.Effect = DragDropEffects.Copy;
            }
            else if (table.IsEmpty())
            {
                // An empty table accepts a drop anywhere, since no caret position is needed.
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }

            // Subscribers run after the default effect is chosen and may change it.
            if (DragOverExpression != null)
            {
                this.DragOverExpression(sender, e);
            }
        }

        /// <summary>
        /// ドラッグアンドドロップが出たら。
        /// </summary>
        private void MathPanel_DragLeave(object sender, EventArgs e)
        {
            // A drag leaving without a drop clears the flag that DragEnter and DragOver raised.
            board.IsDragAnDrop = false;
        }


        #endregion

    }
}
