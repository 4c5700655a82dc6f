using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;
using SYROBEX.ToolBox;
using SYROBEX.Drawing;
using SYROBEX.BaseShape;

namespace SYROBEX
{
    /// <summary>
    /// Drag and drop panel. You can add common buttons or use standard.
    /// If you use your own buttons, not forget draw them.
    /// </summary>
    [Serializable,
    TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)),
    DefaultProperty("Items")]
    public class Palette : IDisposable
    {
        /// <summary>
        /// Requires a non-null MathControl; pasting and drag and drop go through it, so a null
        /// parent throws at once instead of failing on the first click.
        /// </summary>
        public Palette(MathControl parent)
        {
            if (parent == null)
                throw new ArgumentNullException("MathControl parent can not be null");
            this.parent = parent;
            // Item collection changes and brush value changes all raise CollectionItemsChanged, so
            // the owner can rebuild the palette; Dispose removes these same handlers.
            Items.CollectionItemsChange += Items_collectionItemsChange;

            borderBrush = new OCBrush(Color.White, Color.WhiteSmoke);
            borderBrush.ValueChanged += Items_collectionItemsChange;

            backgaundBrush = new OCBrush(Color.WhiteSmoke, Color.White);
            backgaundBrush.ValueChanged += Items_collectionItemsChange;

            // Palette items are sized from this 24x24 image size, so images added later are scaled
            // to it by the ImageList.
            images.ImageSize = new Size(24, 24);
            images.ColorDepth = ColorDepth.Depth32Bit;
            images.TransparentColor = Color.White;
            // Runs after ImageSize and ColorDepth are set, so the standard icons are stored at
            // this size and depth.
            LoadStandardImages();
        }

        /// <summary>
        /// Event triger, if palette item are clicked
        /// </summary>
        [Browsable(true),
        Category("General")]
        public event OnMathPaletteEventHandler Click;

        /// <summary>
        /// Event triger, if palette item are draged and topped on MEML control
        /// </summary>
        [Browsable(true),
        Category("General")]
        public event OnMathPaletteEventHandler DragDrop;

        /// <summary>
        /// Choose if DragDrop action is allowed
        /// </summary>
        [Description("Allow DragDrop")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool AllowDragDrop
        {
            get
            {
                return allowDragDrop;
            }
            set
            {
                allowDragDrop = value;
            }
        }

        /// <summary>
        /// Icons, that is used in the palette
        /// </summary>
        [Category("Appearance"),
        Description("The collection of icons for palette")]
        public ImageList Images
        {
            get
            {
                return images;
            }
            set
            {
                images = value;
                UpdateSettings();
            }
        }

        /// <summary>
        /// Get or Set the mode of dock math palette.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets which control borders are docked to SYROBEX"),
        DefaultValue(typeof(DockStyle), "Top")]
        public DockStyle Dock
        {
            get
            {
                return dock;
            }
            set
            {
                // The value is checked before it is stored, so a refused value leaves Dock as it was.
                if (value == DockStyle.None || value == DockStyle.Fill)
                    throw new InvalidEnumArgumentException("can not set DockStyle.None or DockStyle.Fill");
                dock = value;
                UpdateSettings();
            }
        }

        /// <summary>
        /// Get or Set the mode of showen tolltips on the MathPalette.
        /// </summary>
        [Category("Appearance"),
        Description("Show tips on math palette"),
        DefaultValue(true)]
        public bool ShowItemToolTips
        {
            get
            {
                return showItemToolTips;
            }
            set
            {
                showItemToolTips = value;
                UpdateSettings();
            }
        }

        /// <summary>
        /// Get or Set the mode of enable control
        /// </summary>
        [Category("Layout"),
        DefaultValue(true),
        Description("Gets or sets a value indicating whether the control can respond to user interaction")]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
                UpdateSettings();
            }
        }

        /// <summary>
        /// Get or Set the mode of visible math palette.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(true),
        Description("Get or Set. If display math palette")]
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
                UpdateSettings();
            }
        }

        /// <summary>
        /// The collection of buttons, places on the math palette
        /// </summary>
        [Category("Behavior"),
        Browsable(true),
        Description("Your collection of controls (buttons) are added to the math palette"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor(typeof(ToolStripMathItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ToolStripMathItemCollection Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// Display the math palette on the SYROBEX basing on user functions
        /// </summary>
        [Category("Behavior"),
        DefaultValue(true),
        Description("Allow to generate math palette from the metadata")]
        public bool ShowMetadata
        {
            get
            {
                return showMetadata;
            }
            set
            {
                showMetadata = value;
                UpdateSettings();
            }
        }

        /// <summary>
        /// Raised by UpdateSettings and by item or brush changes; with no subscriber, nothing is
        /// rebuilt.
        /// </summary>
        public event CollectionItemsChanges CollectionItemsChanged;

        /// <summary>
        /// How and where build math palette
        /// </summary>
        [Category("Appearance"),
        DefaultValue(typeof(PaletteStyle), "Groups"),
        Description("Display Style Palette")]
        public PaletteStyle PaletteStyle
        {
            get
            {
                return paletteStyle;
            }
            set
            {
                paletteStyle = value;
                UpdateSettings();
            }
        }

        /// <summary>
        /// Represente border brush of Syrobex
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public OCBrush BorderBrush
        {
            get
            {
                return borderBrush;
            }
            set
            {
                // The rebuild handler moves from the old brush to the new one.
                if (borderBrush != null)
                    borderBrush.ValueChanged -= Items_collectionItemsChange;
                borderBrush = value;
                if (borderBrush != null)
                    borderBrush.ValueChanged += Items_collectionItemsChange;
                UpdateSettings();
            }
        }

        /// <summary>
        /// Represente backgaund brush of Syrobex
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public OCBrush BackgaundBrush
        {
            get
            {
                return backgaundBrush;
            }
            set
            {
                // The rebuild handler moves from the old brush to the new one.
                if (backgaundBrush != null)
                    backgaundBrush.ValueChanged -= Items_collectionItemsChange;
                backgaundBrush = value;
                if (backgaundBrush != null)
                    backgaundBrush.ValueChanged += Items_collectionItemsChange;
                UpdateSettings();
            }
        }
        protected OCBrush backgaundBrush;
        private OCBrush borderBrush;

        // Private fields
        private bool allowDragDrop = true;
        protected bool showMetadata = true;
        protected ToolStripMathItemCollection items = new ToolStripMathItemCollection();

        protected bool visible = true;
        private PaletteStyle paletteStyle;
        private bool enabled = true;
        private bool showItemToolTips = true;
        private DockStyle dock = DockStyle.Top;
        private ImageList images = new ImageList();
        protected MathControl parent;

        /// <summary>
        /// Load standard image for math palette
        /// </summary>
        protected virtual void LoadStandardImages()
        {
            // The order sets the index of each icon; a function's ImageIndex points into this
            // list, so inserting or reordering shifts every later icon.
            images.Images.Add(Properties.Resources.empty);
            images.Images.Add(Properties.Resources.fx);
            images.Images.Add(Properties.Resources.plus);
            images.Images.Add(Properties.Resources.minus);
            images.Images.Add(Properties.Resources.mult);
            images.Images.Add(Properties.Resources.div);
            images.Images.Add(Properties.Resources.pow);
            images.Images.Add(Properties.Resources.sqrt);
            images.Images.Add(Properties.Resources.max);
            images.Images.Add(Properties.Resources.min);
            images.Images.Add(Properties.Resources.fact);
            images.Images.Add(Properties.Resources.mod);
            images.Images.Add(Properties.Resources.sin);
            images.Images.Add(Properties.Resources.cos);
            images.Images.Add(Properties.Resources.tn);
            images.Images.Add(Properties.Resources.ctg);
            images.Images.Add(Properties.Resources.integral_param);
            images.Images.Add(Properties.Resources.integral);
            images.Images.Add(Properties.Resources.exp);
            images.Images.Add(Properties.Resources.ln);
            images.Images.Add(Properties.Resources.log);
        }

        /// <summary>
        /// Refarash math palette if Collection was changed.
        /// </summary>
        private void Items_collectionItemsChange()
        {
            if (CollectionItemsChanged != null)
                CollectionItemsChanged();
        }

        /// <summary>
        /// Update math palette.
        /// </summary>
        public void UpdateSettings()
        {
            if (CollectionItemsChanged != null)
                CollectionItemsChanged();
        }

        /// <summary>
        /// The method, rendering matrh palette using groups options.
        /// You may override it if you are going to add your own presentation style on the "Enum PaletteStyle". 
        /// Than you can make your own realisation to simple paint your new palette on the MathToolBox
        /// </summary>
        /// <param name="metadata">Metadata for get functions</param>
        /// <param name="menu">MathToolBox for get solution</param>
        public virtual void UpdatePalette_Groups(Metadata metadata, MathToolBox menu)
        {
            // Each ToolStripM drawn here is one visual group; single functions and user items are
            // gathered into group until a separator or the end closes it.
            List<ToolStripM> groups = new List<ToolStripM>();
            List<MItem> group = new List<MItem>();

            if (ShowMetadata)
            {
                foreach (IFunctionCollection fn in metadata.FunctionDictionary)
                {
                    if (fn != null)
                    {
                        if (fn is BaseFunction)
                        {
                            BaseFunction func = fn as BaseFunction;

                            if (func.ShowInPalette)
                            {
                                // Only this path passes the image size to MItem; items in function
                                // collections and user items use the parameterless constructor.
                                MItem itm = new MItem(Images.ImageSize);
                                // A negative ImageIndex means no icon; an index at or past the
                                // image count makes the indexer throw.
                                if (func.ImageIndex >= 0)
                                    itm.Image = Images.Images[func.ImageIndex];
                                itm.Name = func.Name;
                                itm.OriginFunc = func;

                                group.Add(itm);
                            }
                        }
                        else if (fn is BaseFunctionCollection)
                        {
                            BaseFunctionCollection cs = fn as BaseFunctionCollection;
                            List<MItem> grp = new List<MItem>();

                            foreach (BaseFunction item in cs.GetList())
                            {
                                if (item.IsUsed != BaseFunction.UsedStatus.Hide)
                                {
                                    MItem itm = new MItem();
                                    if (item.ImageIndex >= 0)
                                        itm.Image = Images.Images[item.ImageIndex];
                                    itm.Name = item.Name;
                                    itm.OriginFunc = item;

                                    grp.Add(itm);
                                }
                            }

                            // Every function collection becomes its own group, even if all of its
                            // functions are hidden and the group is empty.
                            groups.Add(new ToolStripM(grp.ToArray(), MGroupStatus.CenterGroup, this));
                        }
                    }
                }
            }

            // User items are copied as image-only MItems with no OriginFunc; clicking or dragging
            // one calls OnClickEvent or OnDragDropEvent with a null function, which does nothing.
            foreach (ToolStripItem i in Items)
            {
                // A separator closes the current group; two separators in a row, or one first, add
                // an empty group.
                if (i.GetType() == typeof(ToolStripSeparator))
                {
                    groups.Add(new ToolStripM(group.ToArray(), MGroupStatus.CenterGroup, this));
                    group = new List<MItem>();
                    continue;
                }
                MItem userItem = new MItem();
                userItem.Image = i.Image;

                group.Add(userItem);
            }

            // Adds the last open group, which has no separator after it.
            if (group.Count > 0)
                groups.Add(new ToolStripM(group.ToArray(), MGroupStatus.CenterGroup, this));

            menu.Items.Clear();

            // Group status picks how the edge is drawn: with two or more groups the first and last
            // get their own ends, and a single group is drawn round on both sides.
            if (groups.Count > 1)
            {
                groups[0].GroupStatus = MGroupStatus.FirstGroup;
                groups[groups.Count - 1].GroupStatus = MGroupStatus.LastGroup;
            }
            else if (groups.Count == 1)
                groups[0].GroupStatus = MGroupStatus.Round;
            // The menu is cleared first, so the groups from the last rebuild are replaced and not
            // added twice.
            menu.Items.AddRange(groups.ToArray());
        }

        /// <summary>
        /// The method, rendering matrh palette using menu options. 
        /// You may override it if you are going to add your own presentation style on the "Enum PaletteStyle".
        /// Than you can make your own realisation to simple paint your new palette on the MathToolBox
        /// </summary>
        /// <param name="metadata">Metadata for get functions</param>
        /// <param name="menu">MathToolBox for get solution</param>
        public virtual void UpdatePalette_Menu(Metadata metadata, MathToolBox menu)
        {
            List<ToolStripItem> groups = new List<ToolStripItem>();

            if (ShowMetadata)
            {
                foreach (IFunctionCollection fn in metadata.FunctionDictionary)
                {
                    if (fn != null)
                    {
                        if (fn is BaseFunction)
                        {
                            BaseFunction func = fn as BaseFunction;

                            if (func.ShowInPalette)
                            {
                                ToolStripButton button = new ToolStripButton(func.Name);
                                button.Name = func.Name;
                                button.DisplayStyle = ToolStripItemDisplayStyle.Image;
                                if (func.ImageIndex >= 0)
                                    button.Image = Images.Images[func.ImageIndex];
                                button.Click += bFunc_Click;
                                button.Tag = func;
                                groups.Add(button);
                            }
                        }
                        else if (fn is BaseFunctionCollection)
                        {
                            BaseFunctionCollection cs = fn as BaseFunctionCollection;
                            List<ToolStripButton> grp = new List<ToolStripButton>();

                            foreach (BaseFunction item in cs.GetList())
                            {
                                if (item.IsUsed != BaseFunction.UsedStatus.Hide)
                                {
                                    ToolStripButton btn = new ToolStripButton(item.Name);
                                    btn.Name = item.Name;
                                    if (item.ImageIndex >= 0)
                                        btn.Image = Images.Images[item.ImageIndex];
                                    btn.Click += bFunc_Click;
                                    btn.Tag = item;
                                    grp.Add(btn);
                                }
                            }

                            // A collection whose functions are all hidden adds no drop-down
                            // button.
                            if (grp.Count > 0)
                            {
                                ToolStripDropDownButton dropDown = new ToolStripDropDownButton(cs.Name);
                                if (cs.ImageIndex >= 0)
                                    dropDown.Image = Images.Images[cs.ImageIndex];
                                dropDown.DropDownItems.AddRange(grp.ToArray());
                                groups.Add(dropDown);
                            }
                        }
                    }
                }
            }

            menu.Items.Clear();
            foreach (ToolStripItem t in groups)
            {
                menu.Items.Add(t);
            }
            // User items are added to the menu itself after the metadata buttons; they are not
            // copied.
            foreach (ToolStripItem t in Items)
            {
                menu.Items.Add(t);
            }
        }

        /// <summary>
        /// The method, rendering matrh palette using user style. 
        /// You must override it if you are going to add your own presentation style on the "Enum PaletteStyle".
        /// Than you can make your own realisation to simple paint your new palette on the MathToolBox
        /// </summary>
        /// <param name="metadata">Metadata for get functions</param>
        /// <param name="menu">MathToolBox for get solution</param>
        public virtual void UpdatePalette_UserStyle1(Metadata metadata, MathToolBox menu)
        {
            throw new NotImplementedException("This method is not implemented. Please, override it or select another style");
        }

        /// <summary>
        /// Handler for the Menu style buttons; the Tag holds the BaseFunction set when the button
        /// was built.
        /// </summary>
        private void bFunc_Click(object sender, EventArgs e)
        {
            // Checking if arguments are null values
            if (sender == null) return;

            // attempting to get tag of sended sender 
            ToolStripItem button = sender as ToolStripItem;
            object item = button.Tag;
            if (item == null) return;

            // determining of type of tag (is it BaseFunction?)
            if (item is BaseFunction)
            {
                // in this case, we placing our function on the MathContol
                BaseFunction func = item as BaseFunction;
                // No mouse arguments exist for a button click, so handlers and OnClick get null
                // for e.
                OnClickEvent(null, func, button.Name);
            }
           
        }

        /// <summary>
        /// The method, rendering calling method math palette. 
        /// </summary>
        /// <param name="metadata">Metadata for get functions</param>
        /// <param name="menu">MathToolBox for get solution</param>
        public virtual void UpdatePalette(Metadata metadata, MathToolBox menu)
        {
            // A hidden palette hides the menu and skips the rebuild, so its items and look stay as
            // they were.
            if (!Visible)
            {
                menu.Visible = false;
                return;
            }
            else
                menu.Visible = true;

            switch (PaletteStyle)
            {
                case PaletteStyle.Groups:
                    UpdatePalette_Groups(metadata, menu);
                    break;

                case PaletteStyle.Menu:
                    UpdatePalette_Menu(metadata, menu);
                    break;
                // UserStyle1 is built by an override of UpdatePalette_UserStyle1.
                case PaletteStyle.UserStyle1:
                    UpdatePalette_UserStyle1(metadata, menu);
                    break;
            }

            // Appearance is copied to the menu after the items are built, for every style.
            menu.BackgaundBrush = BackgaundBrush;
            menu.BorderBrush = BorderBrush;
            menu.Enabled = Enabled;
            menu.ShowItemToolTips = ShowItemToolTips;
            menu.Dock = Dock;
        }

        /// <summary>
        /// click event
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        /// <param name="expression">Expression, that corresponde to palette item</param>
        protected virtual void OnClick(MouseEventArgs e, IExpression expression)
        {
        }

        /// <summary>
        /// clickdrag drop event
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        /// <param name="expression">Expression, that corresponde to palette item</param>
        protected virtual void OnDragDrop(MouseEventArgs e, IExpression expression)
        {
        }

        /// <summary>
        /// Puste content in the editor
        /// </summary>
        /// <param name="func">Function, finding in metadata</param>
        protected void Paste(BaseFunction func)
        {
            ShapeCollection result = Expression2ShapeConvertor.CreateEmptyFunction(func);
            parent.Paste(result);
        }

        /// <summary>
        /// Call Click function on the SYROBEX control
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        internal void OnClickEvent(MouseEventArgs e, BaseFunction func, string itemname)
        {
            if (func == null)
                return;
            // A function with no Expression is taken as a user function: its UserFunction is
            // pasted as it is, instead of an empty template built from the function.
            IExpression expression = func.Expression;
            // Handling, determinig if this function is logical user function and calling it
            if (expression == null)
            {
                expression = func.UserFunction as IExpression;
                parent.Paste(expression);
            }
            else
                Paste(func);
            
            // Click and OnClick run after the paste, and get the expression that was pasted.
            if (Click != null)
                Click(this, expression, itemname, e);
            OnClick(e, expression);
        }

        /// <summary>
        /// Call DragDrop function on the SYROBEX control
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        internal void OnDragDropEvent(MouseEventArgs e, BaseFunction func, string itemname)
        {
            // When drag and drop is off, the event and OnDragDrop are not raised either; nor for a
            // user item, which has no function.
            if (!allowDragDrop || func == null)
                return;

            //Generate palette item and draw it on the SYROBEX control
            ShapeCollection result = null;
            IExpression expression = null;
            if (func.Expression != null)
            {
                result = Expression2ShapeConvertor.CreateEmptyFunction(func);
                expression = func.Expression;
            }
            else
            {
                // A function with neither Expression nor UserFunction has nothing to drag, so it
                // returns quietly.
                if (func.UserFunction == null)
                {
                    return;
                }

                result = Expression2ShapeConvertor.ConvertMathTree2MathView(func.UserFunction as IExpression, parent.ContentMetadata);
                expression = func.UserFunction as IExpression;
            }
                
            DataObject data = DataObjectHelper.ConvertToDataObject(new ShapeCollection[] { result }, parent.ContentMetadata, parent.LayoutOptions);
            // DoDragDrop blocks until the drop ends, so DragDrop and OnDragDrop run after the drop
            // has finished.
            parent.DoDragDrop(data, System.Windows.Forms.DragDropEffects.Copy);

            if (DragDrop != null)
                DragDrop(this, expression, itemname, e);
            OnDragDrop(e, expression);
        }

        /// <summary>
        /// Only removes the event handlers added in the constructor; the ImageList is not disposed
        /// here.
        /// </summary>
        public void Dispose()
        {
            Items.CollectionItemsChange -= Items_collectionItemsChange;
            if (borderBrush != null)
                borderBrush.ValueChanged -= Items_collectionItemsChange;
            if (backgaundBrush != null)
                backgaundBrush.ValueChanged -= Items_collectionItemsChange;
        }

        public override string ToString()
        {
            return string.Format("{0}; {1}; ", Dock.ToString(), PaletteStyle.ToString());
        }
    }
}
