/*
 * Holds the pens, brushes and fonts that shapes read when drawing formulas, and notifies listeners
 * through ValueChanged when a public option is replaced. Four formula pens are built lazily from
 * FormulaBrush and FormulsBrushSelected, at widths 0.5 and 2, and then cached. The cache is
 * cleared when either brush raises its own ValueChanged or is swapped, so the next read rebuilds
 * the pen from the current brush. Every public setter passes true as the second handler argument;
 * the first is true only for Multiline and TextFont. Subscribing and unsubscribing use a
 * compare-and-swap loop, so concurrent add and remove calls do not lose handlers.
 */
namespace SYROBEX
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.ComponentModel;
    using System.Drawing.Design;
    /// <summary>
	/// MathShapeOptions contains the graphical properties for the context, which is inside <see cref="SYROBEX.ControlBase.MathBoard" />.
	/// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MathShapeOptions
    {
        /// <summary>
        /// Backing delegate for ValueChanged. Setters invoke it only when it is non-null, so with
        /// no subscribers a change is stored without notification.
        /// </summary>
        OptionsChangeEventHandler onChanged;
        bool multiline;
        // pens
        Pen formulaPen;
        /// <summary>
        /// Cached pens, where null means the pen has not been built yet. The matching internal
        /// getter fills the field on its next read, from FormulsBrushSelected for the selected pens
        /// and from FormulaBrush for the others.
        /// </summary>
        Pen formulaPenSelected;
        Pen formulaSlimPen;
        Pen formulaSlimPenSelected;
        /// <summary>
        /// Set once in the constructor and not tied to any brush, so brush changes leave this pen
        /// untouched.
        /// </summary>
        Pen errorLinearPen;
        // brushes
        SYROBEX.Drawing.OCBrush formulsBrushSelected = new SYROBEX.Drawing.OCBrush(Color.White);
        /// <summary>
        /// The brushes start with fixed colours. Only formulaBrush and formulsBrushSelected get
        /// change handlers, attached in the constructor.
        /// </summary>
        SYROBEX.Drawing.OCBrush selectedBrush = new SYROBEX.Drawing.OCBrush(Color.LightBlue);
        SYROBEX.Drawing.OCBrush formulaBrush = new SYROBEX.Drawing.OCBrush(Color.Black);
        SYROBEX.Drawing.OCBrush nullTextBrush = new SYROBEX.Drawing.OCBrush(Color.Gray);
        // Cursors
        SYROBEX.Drawing.OCPen boundCursorPen = new SYROBEX.Drawing.OCPen(Color.Salmon, DashStyle.Dot);
        SYROBEX.Drawing.OCPen cursorPen = new SYROBEX.Drawing.OCPen(Color.Blue);
        SYROBEX.Drawing.OCPen cursorPen2 = new SYROBEX.Drawing.OCPen(Color.Green, DashStyle.Dot);
        SYROBEX.Drawing.OCPen dragCursorPen = new SYROBEX.Drawing.OCPen(Color.Gray, DashStyle.Dash);
        SYROBEX.Drawing.OCPen dragCursorBound = new SYROBEX.Drawing.OCPen(Color.LightGray, DashStyle.Dot);

        /// <summary>
        /// Both fonts are created in the constructor as italic 17-point faces.
        /// </summary>
        Font textFont;
        Font nullTextFont;
		/// <summary>
		/// Is raised when changes was happened
		/// </summary>
        public event OptionsChangeEventHandler ValueChanged
        {
            add
            {
                // Lock-free add: take a snapshot of the delegate, combine the new handler into a
                // fresh delegate, and publish it only if onChanged still equals the snapshot.
                // CompareExchange returns the value it found. If another thread published a
                // different delegate in the meantime, that value differs from the snapshot and the
                // loop retries against it, so neither subscription overwrites the other.
                OptionsChangeEventHandler curentHandler = onChanged;
                OptionsChangeEventHandler previousHandler;
                do
                {
                    previousHandler = curentHandler;
                    OptionsChangeEventHandler newHandler =
                        (OptionsChangeEventHandler)System.Delegate.Combine(previousHandler, value);
                    // Example: thread A takes snapshot H1, and thread B publishes H1+H2 first. A's
                    // exchange then fails and returns H1+H2, so A retries and publishes H1+H2+H3.
                    curentHandler = System.Threading.Interlocked.CompareExchange(ref onChanged, newHandler, previousHandler);
                }
                while (curentHandler != previousHandler);
            }
            remove
            {
                // Remove mirrors add, using Delegate.Remove on the snapshot inside the same retry
                // loop. Removing a handler that was never subscribed leaves the invocation list
                // unchanged.
                OptionsChangeEventHandler currentHandler = onChanged;
                OptionsChangeEventHandler previousHandler;
                do
                {
                    previousHandler = currentHandler;
                    OptionsChangeEventHandler newHandler =
                        (OptionsChangeEventHandler)System.Delegate.Remove(previousHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref onChanged, newHandler, previousHandler);
                }
                while (currentHandler != previousHandler);
            }
        }
		/// <summary>
		/// Initializes the MathShapeOptions
		/// </summary>
        public MathShapeOptions()
        {
            // The gradient for the error pen runs from white at (0,0) to red at (5,5).
            // LinearGradientBrush tiles beyond that square by default, so the colour pattern
            // repeats along the diagonal.
            this.textFont = new Font("Times New Roman", 17, FontStyle.Italic);
            this.nullTextFont = new Font("Calibri", 17, FontStyle.Italic);
            this.errorLinearPen = new Pen(new LinearGradientBrush(new Point(0, 0), new Point(5, 5), Color.White, Color.Red), 1.5f);
            // attach
            this.formulaBrush.ValueChanged += new SYROBEX.Drawing.PropertyChangedEventHandler(this.formulaBrush_ValueChanged);
            // These subscriptions keep the cached pens in step with in-place edits of the two
            // brushes. Without them, a colour change on a brush would leave previously built pens
            // in use.
            this.formulsBrushSelected.ValueChanged += new SYROBEX.Drawing.PropertyChangedEventHandler(formulsBrushSelected_ValueChanged);
        }
		/// <summary>
		/// Event cursor pen changed
		/// </summary>
        void cursorPen_ValueChanged()
        {
        }

        void formulsBrushSelected_ValueChanged()
        {
            // Dropping both selected pens makes FormulaSlimPenSelected and FormulaPenSelected
            // rebuild from the edited brush on their next read.
            this.formulaSlimPenSelected = null;
            this.formulaPenSelected = null;
        }

        void formulaBrush_ValueChanged()
        {
            // The same invalidation for the unselected pens, which rebuild from FormulaBrush.
            this.formulaSlimPen = null;
            this.formulaPen = null;
        }
		/// <summary>
		/// multi-line mode
		/// </summary>
        [DefaultValue(false)]
        [Description("multi-line mode")]
        public bool Multiline
        {
            get { return this.multiline; }
            // Multiline is one of only two setters that pass true as the first handler argument;
            // the other is TextFont.
            set { this.multiline = value; if (this.onChanged != null) { this.onChanged(true, true); } }
        }
        internal Pen ErrorLinePen
        {
            get { return this.errorLinearPen; }
            set { this.errorLinearPen = value; }
        }

        internal Pen FormulaSlimPenSelected
        {
            get
            {
                // On the first read, or after invalidation, the pen is built from the selected
                // brush at width 0.5 and stored, so later reads reuse the same Pen instance.
                if (this.formulaSlimPenSelected != null)
                {
                    return this.formulaSlimPenSelected;
                }
                else
                {
                    this.formulaSlimPenSelected = FormulsBrushSelected.GetPen(0.5f);
                    return this.formulaSlimPenSelected;
                }
            }

            set
            {
                // A directly assigned pen stays in use until the selected brush changes or is
                // replaced, which resets this field to null.
                this.formulaSlimPenSelected = value;
            }
        }
        internal Pen FormulaSlimPen
        {
            get
            {
                if (this.formulaSlimPen != null)
                {
                    return this.formulaSlimPen;
                }
                else
                {
                    // For example, right after FormulaBrush is replaced this field is null, so the
                    // next read builds a fresh 0.5-wide pen from the new brush.
                    this.formulaSlimPen = FormulaBrush.GetPen(0.5f);
                    return this.formulaSlimPen;
                }
            }

            set
            {
                this.formulaSlimPen = value;
            }
        }

        internal Pen FormulaPenSelected
        {
            get
            {
                if (this.formulaPenSelected != null)
                {
                    return this.formulaPenSelected;
                }
                else
                {
                    // The 2-pixel counterpart for selected shapes, built from the same brush as
                    // the slim selected pen.
                    this.formulaPenSelected = FormulsBrushSelected.GetPen(2);
                    return this.formulaPenSelected;
                }
            }

            set
            {
                this.formulaPenSelected = value;
            }
        }
        internal Pen FormulaPen
        {
            get
            {
                if (this.formulaPen != null)
                {
                    return this.formulaPen;
                }
                else
                {
                    // The 2-pixel unselected pen, built from FormulaBrush.
                    this.formulaPen = FormulaBrush.GetPen(2);
                    return this.formulaPen;
                }
            }

            set { this.formulaPen = value; }
        }
		/// <summary>
		/// The pen using for drawing the edit cursor inside the EditBox
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Drawing.OCPen CursorPen
        {
            get { return this.cursorPen; }
            // The cursor pen setters report (false, true). The new OCPen is stored as given with
            // no change handler attached, so later edits inside it raise nothing here.
            set { this.cursorPen = value; if (this.onChanged != null) { this.onChanged(false, true); } }
        }
		/// <summary>
		/// The pen using for drawing the cursor inside the EqualityBox and FractionBox boxes. 
		/// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Drawing.OCPen CursorPen2
        {
            get { return this.cursorPen2; }
            set { this.cursorPen2 = value; if (this.onChanged != null) { this.onChanged(false, true); } }
        }
		/// <summary>
		/// The pen using for drawing bounds of the edit cursor inside the EditBox. 
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Drawing.OCPen BoundCursorPen
        {
            get { return this.boundCursorPen; }
            set { this.boundCursorPen = value; if (this.onChanged != null) { this.onChanged(false, true); } }
        }
		/// <summary>
		/// The pen using for drawing the cursor when the formula shape is draging. 
		/// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Drawing.OCPen DragCursorPen
        {
            get { return this.dragCursorPen; }
            set { this.dragCursorPen = value; if (this.onChanged != null) { this.onChanged(false, true); } }
        }
		/// <summary>
		/// The pen using for drawing bounds of the cursor when the formula shape is draging. 
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Drawing.OCPen DragCursorBound
        {
            get { return this.dragCursorBound; }
            set { this.dragCursorBound = value; if (this.onChanged != null) { this.onChanged(false, true); } }
        }
		/// <summary>
		/// The brash using for drawing the selected shape inside the MathBoard. 
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Drawing.OCBrush FormulsBrushSelected
        {
            get { return this.formulsBrushSelected; }
            set
            {
                // The change handler moves to the new brush, and the selected pens cached from the
                // old brush are dropped.
                this.formulsBrushSelected.ValueChanged -= new SYROBEX.Drawing.PropertyChangedEventHandler(formulsBrushSelected_ValueChanged);
                this.formulsBrushSelected = value;
                this.formulsBrushSelected.ValueChanged += new SYROBEX.Drawing.PropertyChangedEventHandler(formulsBrushSelected_ValueChanged);
                this.formulaSlimPenSelected = null;
                this.formulaPenSelected = null;
                if (this.onChanged != null) { this.onChanged(false, true); }
            }
        }
		/// <summary>
		/// The brash using for drawing when the null text is displaying. 
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Drawing.OCBrush NullTextBrush
        {
            get { return this.nullTextBrush; }
            set { this.nullTextBrush = value; if (this.onChanged != null) { this.onChanged(false, true); } }
        }
		/// <summary>
		/// The brash using for drawing all formulas inside the MathBoard. 
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Drawing.OCBrush FormulaBrush
        {
            get { return this.formulaBrush; }
            set
            {
                // Detaching with a newly created delegate works because delegates with the same
                // target and method compare equal. The handler then moves to the new brush, and
                // both unselected cached pens are cleared so they rebuild from it. The value must
                // be non-null, or the re-attach throws.
                this.formulaBrush.ValueChanged -= new SYROBEX.Drawing.PropertyChangedEventHandler(this.formulaBrush_ValueChanged);
                this.formulaBrush = value;
                this.formulaBrush.ValueChanged += new SYROBEX.Drawing.PropertyChangedEventHandler(this.formulaBrush_ValueChanged);
                this.formulaSlimPen = null;
                this.formulaPen = null;
                if (this.onChanged != null) { this.onChanged(false, true); }
            }
        }
		/// <summary>
		/// The brash using for drawing the selected shape inside the math board, If the SelectedMode is set to Background. 
		/// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Drawing.OCBrush SelectedBrush
        {
            get { return this.selectedBrush; }
            set
            {
                // Replacing this brush also clears the two selected formula pens, which are built
                // from FormulsBrushSelected. No change handler is attached to this brush.
                this.selectedBrush = value;
                this.formulaSlimPenSelected = null;
                this.formulaPenSelected = null;
                if (this.onChanged != null) { this.onChanged(false, true); }
            }
        }

		/// <summary>
		/// The font using for drawing all formulas inside the math board.
		/// </summary>
        public Font TextFont
        {
            get { return this.textFont; }
            // Like Multiline, TextFont passes true as the first argument, whereas NullTextFont
            // below passes false.
            set { this.textFont = value; if (this.onChanged != null) { this.onChanged(true, true); } }
        }
		/// <summary>
		/// The font using for drawing the null text inside the math board.
		/// </summary>
        public Font NullTextFont
        {
            get { return this.nullTextFont; }
            set { this.nullTextFont = value; if (this.onChanged != null) { this.onChanged(false, true); } }
        }
    }
}
