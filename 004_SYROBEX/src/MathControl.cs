/*
 * Provides a Windows Forms control for editing math expressions. It wraps a MathPanel, which holds
 * and draws the expression, below a MathToolBox strip, and passes most of its API and appearance
 * properties straight to the panel. The panel's ValueChanged, DragDropExpression and
 * DragOverExpression events are raised again to this control's own subscribers. Expressions come
 * in as binary bytes or parsed text and go through LoadExpression to the panel; they go out as
 * bytes, text or an image. The palette fills the toolbox from the content metadata when layout
 * starts and whenever its items change.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using SYROBEX.Shapes;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;
using SYROBEX.DevelopmentEditors;
using SYROBEX.DevelopmentEditors.ExpressionEditor;

using SYROBEX.BaseShape;

namespace SYROBEX
{
    [ToolboxBitmap(typeof(MathControl), "MathControl.bmp")]
    [Designer(typeof(MathControlDesigner))]
    [DefaultProperty("Expression")]
    [ToolboxItem(true)]
    [LicenseProvider(typeof(MyLicenseProvider))]
    public class MathControl : Control
    {
        /// <summary>
        /// Backing delegate for ValueChanged; it is only replaced whole, through the
        /// compare-and-swap loops in the accessors.
        /// </summary>
        private System.EventHandler valueChanged;

        [Category("General")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(true)]
        public event System.EventHandler ValueChanged
        {
            // Lock-free subscribe: builds a combined delegate from a snapshot and stores it only
            // if the field still holds that snapshot; if another thread changed it in between, the
            // loop retries with the newer value, so no subscription is lost.
            add
            {
                EventHandler previousHandler;
                EventHandler currentHandler = this.valueChanged;
                do
                {
                    previousHandler = currentHandler;
                    currentHandler = Interlocked.CompareExchange<EventHandler>(
                        ref this.valueChanged, 
                        (EventHandler)Delegate.Combine(previousHandler, value), previousHandler);
                }
                while (currentHandler != previousHandler);
            }
            // Same retry loop as add, with Delegate.Remove; removing a handler that was never
            // added leaves the field unchanged.
            remove
            {
                EventHandler currentHandler = this.valueChanged;
                EventHandler previousHandler;
                do
                {
                    previousHandler = currentHandler;
                    EventHandler newHandler = (EventHandler)
                        Delegate.Remove(previousHandler, value);
                    currentHandler = Interlocked.CompareExchange(
                        ref this.valueChanged,
                        newHandler,
                        previousHandler);
                }
                while (currentHandler != previousHandler);
            }
        }

        /// <summary>
        /// Backing delegate for DragDropExpression, swapped atomically like valueChanged.
        /// </summary>
        private System.Windows.Forms.DragEventHandler dragDropExpression;
        [Category("Drag Drop")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(true)]
        public event DragEventHandler DragDropExpression
        {
            // Compare-and-swap retry loop, as for ValueChanged, so concurrent subscribers do not
            // overwrite each other.
            add
            {
                DragEventHandler previousHandler;
                DragEventHandler currentHandler = this.dragDropExpression;
                do
                {
                    previousHandler = currentHandler;
                    currentHandler = Interlocked.CompareExchange<DragEventHandler>(
                        ref this.dragDropExpression, 
                        (DragEventHandler)Delegate.Combine(previousHandler,
                        value), previousHandler);
                }
                while (currentHandler != previousHandler); 
            }
            remove
            {
                DragEventHandler previousHandler;
                DragEventHandler currentHandler = this.dragDropExpression;
                do
                {
                    previousHandler = currentHandler;
                    DragEventHandler newHandler = (DragEventHandler)
                        Delegate.Remove(previousHandler, value);
                    currentHandler = Interlocked.CompareExchange<DragEventHandler>(
                        ref this.dragDropExpression, 
                        newHandler,
                        previousHandler);
                } while (currentHandler != previousHandler);
            }
        }

        /// <summary>
        /// Backing delegate for DragOverExpression, swapped atomically like the other two events.
        /// </summary>
        private System.Windows.Forms.DragEventHandler dragOverExpression;
        [Category("Drag Drop")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(true)]
        public event DragEventHandler DragOverExpression
        {
            add 
            {
                DragEventHandler previousHandler;
                DragEventHandler currentHandler = this.dragOverExpression;
                do
                {
                    previousHandler = currentHandler;
                    currentHandler = Interlocked.CompareExchange<DragEventHandler>(
                        ref this.dragOverExpression, 
                        (DragEventHandler)Delegate.Combine(previousHandler, value), 
                        previousHandler);
                } while (currentHandler != previousHandler); 
            }
            remove 
            {
                DragEventHandler previousHandler;
                DragEventHandler currentHandler = this.dragOverExpression;
                do
                {
                    previousHandler = currentHandler;
                    DragEventHandler newHandler = (DragEventHandler)
                        Delegate.Remove(previousHandler, value);
                    currentHandler = Interlocked.CompareExchange<DragEventHandler>(
                        ref this.dragOverExpression,
                        newHandler,
                        previousHandler);
                } while (currentHandler != previousHandler); 
            }
        }
        private Border3DStyle borderStyle = Border3DStyle.Flat;

        /// <summary>
        /// InitializeComponent must run first, because the handlers below attach to the menu and
        /// mathPanel1 it creates. LicenseManager.Validate throws a LicenseException when no valid
        /// license is granted, so construction stops there. The license kept here is released in
        /// Dispose.
        /// </summary>
        public MathControl()
        {
            InitializeComponent();

            this.license = LicenseManager.Validate(this.GetType(), this);

            this.menu.OnBorderDraw += new DrawBorderEventHandler(menu_OnBorderDraw);

            this.mathPanel1.ContentDrawOptions.ValueChanged += new OptionsChangeEventHandler(ContentDrawOptions_ValueChanged);

            this.mathPanel1.ValueChanged += new EventHandler(mathPanel1_ValueChanged);
            this.mathPanel1.DragDropExpression += new DragEventHandler(mathPanel1_DragDropExpression);
            this.mathPanel1.DragOverExpression += new DragEventHandler(mathPanel1_DragOverExpression);

            // The palette is built last; it takes this control and is refilled through
            // UpdatePalette when its items change.
            this.palette = new Palette(this);
            this.palette.CollectionItemsChanged += new CollectionItemsChanges(palette_CollectionItemsChanged);
        }
        void palette_CollectionItemsChanged()
        {
            this.UpdatePalette();
        }
        /// <summary>
        /// Hands the current content metadata and the toolbox strip to the palette, so the toolbox
        /// reflects the metadata as it is at the time of the call.
        /// </summary>
        public void UpdatePalette()
        {
            this.palette.UpdatePalette(
                this.ContentMetadata, 
                this.menu);
        }
        /// <summary>
        /// InitLayout runs once the control sits in a container, after any designer-set properties
        /// such as ContentMetadata, so the palette is filled from those values.
        /// </summary>
        protected override void InitLayout()
        {
            base.InitLayout();
            this.UpdatePalette();
        }

        /// <summary>
        /// Passes the panel's sender and the same DragEventArgs object on, so any change a
        /// subscriber makes to the args is made on the object the panel raised.
        /// </summary>
        void mathPanel1_DragOverExpression(object sender, DragEventArgs e)
        {
            if (this.dragOverExpression != null)
            {
                this.dragOverExpression(sender, e);
            }
        }
        void mathPanel1_DragDropExpression(object sender, DragEventArgs e)
        {
            if (this.dragDropExpression != null)
            {
                this.dragDropExpression(sender, e);
            }
        }
        /// <summary>
        /// Unlike the drag events, this re-raises with this control as sender and a new EventArgs,
        /// so subscribers never see the inner panel.
        /// </summary>
        void mathPanel1_ValueChanged(object sender, EventArgs e)
        {
            if (this.valueChanged != null)
            {
                this.valueChanged(
                    this,
                    new EventArgs());
            }
        }
        /// <summary>
        /// The ExpressionBinder limits what may be built from the bytes, and a disallowed type
        /// throws a SerializationException. A root object that is not an IExpression becomes null
        /// through the as cast, and LoadExpression then receives null.
        /// </summary>
        public void Load(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new ExpressionBinder();
                // Save writes no data for an empty control, and that loads as an empty control.
                IExpression newRoot = data.Length == 0 ? null : formatter.Deserialize(stream) as IExpression;
                this.LoadExpression(newRoot);
                stream.Close();
            }

        }
        /// <summary>
        /// Returns a zero-length array, not null, when there is no expression; otherwise the array
        /// holds the serialized graph of the whole Expression object.
        /// </summary>
        public byte[] Save()
        {
            byte[] result = null;
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formater = new BinaryFormatter();
                if (this.Expression != null)
                    formater.Serialize(stream, this.Expression);

                result = stream.ToArray();

                stream.Close();
            }

            return result;
        }

        /// <summary>
        /// Lets Load read only what Save writes: the types of the expression tree and the lists
        /// that hold them. Any other type in the data stops the load.
        /// </summary>
        private class ExpressionBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the assembly-qualified name; a name that resolves to nothing is treated
            /// like a foreign type and rejected.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsExpressionType(type))
                    throw new SerializationException("The data holds a type that is not part of an expression: " + typeName);
                return type;
            }

            /// <summary>
            /// Unwraps arrays and List&lt;T&gt; down to their element type, then accepts only types
            /// from the expression assembly, plus ArrayList. Example: List&lt;X[]&gt; checks X[],
            /// then X, then X's assembly; a Dictionary of expression types is rejected because only
            /// List&lt;&gt; is unwrapped.
            /// </summary>
            private static bool IsExpressionType(Type type)
            {
                if (type.IsArray)
                    return IsExpressionType(type.GetElementType());
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    return IsExpressionType(type.GetGenericArguments()[0]);
                return type.Assembly == typeof(IExpression).Assembly || type == typeof(System.Collections.ArrayList);
            }
        }

        /// <summary>
        /// Parses the text with the function dictionary of the current content metadata. When the
        /// parser returns null, the shown content stays as it was rather than being cleared.
        /// </summary>
        public void LoadFromString(string strExpression, MathAttributeCollection attributeCollection)
        {
            IExpression newRoot = BaseExpression.Parse(
                strExpression,
                null,
                this.ContentMetadata.FunctionDictionary,
                attributeCollection);

            if (newRoot != null)
            {
                this.LoadExpression(newRoot);
            }
        }
        /// <summary>
        /// Same parse with a fresh, empty attribute collection.
        /// </summary>
        public void LoadFromString(string strExpression)
        {
            this.LoadFromString(
                strExpression,
                new MathAttributeCollection());
        }
        /// <summary>
        /// Empty string when there is no expression; otherwise the text form the root expression
        /// produces, which LoadFromString can read back.
        /// </summary>
        public string SaveToString()
        {
            if (this.Expression == null)
                return String.Empty;

            IExpression root = this.Expression as IExpression;
            return root.GetText();
        }

        public void LoadExpression(IExpression root)
        {
            this.mathPanel1.LoadExpression(root);
        }
        public void LoadExpressions(
            ExpressionCollection collection)
        {
            this.mathPanel1.LoadExpressions(
                collection);
        }
        public Image SaveToImage(Color backgraund)
        {
            return this.mathPanel1.SaveToImage(backgraund);
        }

        /// <summary>
        /// The 3D border is drawn over the full control rectangle after the base background, so
        /// BorderStyle applies to the outer edge of the control.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);

            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            ControlPaint.DrawBorder3D(pevent.Graphics, rect, this.borderStyle);
        }
        /// <summary>
        /// The toolbox draws its border with the same Border3DStyle, so both edges change together
        /// when BorderStyle is set.
        /// </summary>
        void menu_OnBorderDraw(Graphics g, Rectangle rect)
        {
            ControlPaint.DrawBorder3D(g, rect, this.borderStyle);
        }

        /// <summary>
        /// Context-menu paste goes to the panel, which does the actual clipboard work.
        /// </summary>
        private void toolStripMenuPaste_Click(object sender, EventArgs e)
        {
            this.mathPanel1.Paste();
        }
        private void toolStripMenuCopy_Click(object sender, EventArgs e)
        {
            this.mathPanel1.Copy();
        }

        public void Clear()
        {
            this.mathPanel1.Clear();
        }
        public void Copy()
        {
            this.mathPanel1.Copy();
        }
        public void Paste()
        {
            this.mathPanel1.Paste();
        }
        public void Paste(IExpression expression)
        {
            this.mathPanel1.Paste(expression);
        }
        internal void Paste(ShapeCollection shapes)
        {
            this.mathPanel1.Paste(shapes);
        }
        /// <summary>
        /// The colour lives on the panel, not on this control; Invalidate repaints the outer border
        /// area as well.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(System.Drawing.Color), "White")]
        public override System.Drawing.Color BackColor
        {
            get
            {
                return this.mathPanel1.BackColor;
            }
            set
            {
                this.mathPanel1.BackColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Changing the style only repaints; the toolbox picks up the new value the next time it
        /// draws its border.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(System.Windows.Forms.Border3DStyle), "Flat")]
        public Border3DStyle BorderStyle
        {
            get
            {
                return this.borderStyle;
            }
            set
            {
                this.borderStyle = value;
                this.Invalidate();
            }
        }
        [Category("Appearance")]
        public override System.Drawing.Image BackgroundImage
        {
            get
            {
                return this.mathPanel1.BackgroundImage;
            }
            set
            {
                this.mathPanel1.BackgroundImage = value;
            }
        }
        [Category("Appearance")]
        public override System.Windows.Forms.ImageLayout BackgroundImageLayout
        {
            get
            {
                return this.mathPanel1.BackgroundImageLayout;
            }
            set
            {
                this.mathPanel1.BackgroundImageLayout = value;
            }
        }
        /// <summary>
        /// Read-only; the designer serializes the palette's contents rather than replacing the
        /// object.
        /// </summary>
        [Category("Palette")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Palette Palette
        {
            get
            {
                return this.palette;
            }
        }

        /// <summary>
        /// Typed as object for the designer's ExpressionEditor; SaveToString and Save treat the
        /// value as an IExpression.
        /// </summary>
        [Category("Data")]
        [Editor(
            typeof(ExpressionEditor),
            typeof(System.Drawing.Design.UITypeEditor))]
        public object Expression
        {
            get
            {
                return this.mathPanel1.Expression;
            }
            set
            {
                this.mathPanel1.Expression = value;
            }
        }

        [Category("Layout")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public LayoutOptions LayoutOptions
        {
            get
            {
                return this.mathPanel1.LayoutOptions;
            }
            set
            {
                this.mathPanel1.LayoutOptions = value;
            }
        }

        /// <summary>
        /// In design mode the panel is invalidated here so the designer shows the change at once;
        /// at run time repainting is left to the panel.
        /// </summary>
        [Category("NullText")]
        [DefaultValue(true)]
        public bool IsShowNullText
        {
            get
            {
                return this.mathPanel1.IsShowNullText;
            }
            set
            {
                this.mathPanel1.IsShowNullText = value;
                if (this.DesignMode == true)
                {
                    this.mathPanel1.Invalidate();
                }
            }
        }

        [Category("NullText")]
        [DefaultValue("no expressions for display. Click here to add it")]
        [Localizable(true)]
        public string NullText
        {
            get
            {
                return this.mathPanel1.NullText;
            }
            set
            {
                this.mathPanel1.NullText = value;
                if (this.DesignMode == true)
                {
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// The options' ValueChanged event is wired in the constructor, so changes made through
        /// this property still drive ContentDrawOptions_ValueChanged.
        /// </summary>
        [Description("Content drawing options")]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SYROBEX.MathShapeOptions ContenttDrawOptions
        {
            get
            {
                return this.mathPanel1.ContentDrawOptions;
            }
            set
            {
                this.mathPanel1.ContentDrawOptions = value;
            }
        }

        /// <summary>
        /// The flags come from the options object. needResizeShapes makes the panel's table
        /// recompute its shape sizes before anything is repainted, and needValidate only schedules
        /// a repaint; both can be set at once.
        /// </summary>
        private void ContentDrawOptions_ValueChanged(bool needResizeShapes, bool needValidate)
        {
            if (needResizeShapes == true)
            {
                this.mathPanel1.Table.UpdateSizes();
            }
            if (needValidate == true)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// The metadata's FunctionDictionary drives both text parsing and the toolbox menu, so
        /// setting it changes what LoadFromString and menuItem_Click accept.
        /// </summary>
        [Category("Metadata")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SYROBEX.MathTree.MetaData.Metadata ContentMetadata
        {
            get
            {
                return this.mathPanel1.Metadata;
            }
            set
            {
                this.mathPanel1.Metadata = value;
            }
        }

        public virtual void LoadMenuFunctions()
        {
            if (this.ContentMetadata != null)
            {
                FunctionDictionary dictns = this.ContentMetadata.FunctionDictionary;
            }
        }
        /// <summary>
        /// A menu item's Name is the function key. Each guard returns quietly: a wrong sender,
        /// missing metadata or dictionary, an empty name, an unknown function, or an empty shape
        /// set. Otherwise an empty template of that function is pasted into the panel at its
        /// current position.
        /// </summary>
        private void menuItem_Click(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            if (sender is ToolStripMenuItem == false)
                return;

            if (this.ContentMetadata == null)
                return;
            if (this.ContentMetadata.FunctionDictionary == null)
                return;

            ToolStripMenuItem item = sender as ToolStripMenuItem;
            String strKey = item.Name;
            if (String.IsNullOrEmpty(strKey))
                return;

            BaseFunction function = this.ContentMetadata.FunctionDictionary.GetFunctionByName(strKey);
            if (function != null)
            {
                ShapeCollection shapes = Expression2ShapeConvertor.CreateEmptyFunction(function);
                
                if (shapes != null)
                {
                    if (shapes.isEmpty() == false)
                    {
                        this.mathPanel1.Paste(shapes);
                    }
                }
            }
        }

        public new void Dispose()
        {
            base.Dispose();
        }


        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            this.mathPanel1.Copy();
        }
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            this.mathPanel1.Paste();
        }
        /// <summary>
        /// The license is set to null after disposal, so a second Dispose call does not release it
        /// again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing && this.license != null)
            {
                this.license.Dispose();
                this.license = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbox strip and a one-cell table that fills the control and holds the
        /// panel, and sets the panel's default draw and layout options. Layout is suspended while
        /// the children are set up and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            MathShapeOptions options1 = new MathShapeOptions();
            LayoutOptions options2 = new LayoutOptions();

            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mathPanel1 = new SYROBEX.MathPanel();
            this.menu = new SYROBEX.MathToolBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
                        
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(
                    System.Windows.Forms.SizeType.Percent,
                    50F));
            this.tableLayoutPanel1.Controls.Add(this.mathPanel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 25);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(
                new System.Windows.Forms.RowStyle(
                    System.Windows.Forms.SizeType.Percent,
                    50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(244, 151);
            this.tableLayoutPanel1.TabIndex = 1;
            
            this.mathPanel1.AllowDrop = true;
            this.mathPanel1.AutoScroll = true;
            this.mathPanel1.AutoScrollMinSize = new System.Drawing.Size(270, 129);
            this.mathPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mathPanel1.BackColor = System.Drawing.SystemColors.Window;
            options1.BoundCursorPen.Color = System.Drawing.Color.Salmon;
            options1.BoundCursorPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            options1.CursorPen.Color = System.Drawing.Color.Blue;
            options1.CursorPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            options1.CursorPen2.Color = System.Drawing.Color.Green;
            options1.CursorPen2.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            options1.DragCursorBound.Color = System.Drawing.Color.LightGray;
            options1.DragCursorBound.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            options1.DragCursorPen.Color = System.Drawing.Color.Gray;
            options1.DragCursorPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            options1.FormulaBrush.Color1 = System.Drawing.Color.Black;
            options1.FormulaBrush.Color2 = System.Drawing.Color.Black;
            options1.FormulsBrushSelected.Color1 = System.Drawing.Color.White;
            options1.FormulsBrushSelected.Color2 = System.Drawing.Color.White;
            options1.NullTextBrush.Color1 = System.Drawing.Color.Gray;
            options1.NullTextBrush.Color2 = System.Drawing.Color.Gray;
            options1.NullTextFont = new System.Drawing.Font(
                "Microsoft Sans Serif",
                17F, 
                System.Drawing.FontStyle.Italic);
            options1.SelectedBrush.Color1 = System.Drawing.Color.LightBlue;
            options1.SelectedBrush.Color2 = System.Drawing.Color.LightBlue;
            options1.TextFont = new System.Drawing.Font(
                "Times New Roman",
                17F, 
                System.Drawing.FontStyle.Italic);
            this.mathPanel1.ContentDrawOptions = options1;
            this.mathPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mathPanel1.Expression = null;
            this.mathPanel1.IsShowNullText = true;
            options2.Layout = SYROBEX.LayoutOptions.VerticalLayout.Centor;
            options2.LeftIndent = 20;
            options2.LineSpacing = 20;
            this.mathPanel1.LayoutOptions = options2;
            this.mathPanel1.Location = new System.Drawing.Point(2, 2);
            this.mathPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.mathPanel1.Name = "mathPanel1";
            this.mathPanel1.NullText = "no expressions for display. Click here to add it";
            this.mathPanel1.Size = new System.Drawing.Size(240, 147);
            this.mathPanel1.TabIndex = 0;
            
            this.menu.BackgaundBrush.Color1 = System.Drawing.Color.WhiteSmoke;
            this.menu.BackgaundBrush.Color2 = System.Drawing.Color.White;
            this.menu.BorderBrush.Color1 = System.Drawing.Color.White;
            this.menu.BorderBrush.Color2 = System.Drawing.Color.WhiteSmoke;
            this.menu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.menu.Location = new System.Drawing.Point(0, 0);
            this.menu.Name = "menu";
            this.menu.Padding = new System.Windows.Forms.Padding(5, 1, 5, 0);
            this.menu.Size = new System.Drawing.Size(244, 25);
            this.menu.TabIndex = 0;
            this.menu.Text = "toolStrip1";

            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.menu);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "MathControl";
            this.Size = new System.Drawing.Size(550, 450);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// License granted in the constructor, held so that Dispose can release it.
        /// </summary>
        private System.ComponentModel.License license;

        private Palette palette;

        #region Designer Members
        /// <summary>
        /// Disposed in Dispose(bool) only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Toolbox strip above the panel; the palette fills it and its border drawing is routed to
        /// menu_OnBorderDraw.
        /// </summary>
        private MathToolBox menu;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// The editing surface that holds the expression; most public members of this control
        /// forward to it.
        /// </summary>
        private SYROBEX.MathPanel mathPanel1;
        #endregion
    }
}
