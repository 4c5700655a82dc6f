namespace SYROBEX
{
    using System;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using SYROBEX;
    using SYROBEX.BaseShape;
    using SYROBEX.Shapes;
	
	/// <summary>
	/// Board, with contexts and formulas. Actually there is not any used. Obsolete soon. 
	/// </summary>
    public class Board
    {
        /// <summary>
        /// Only stored and exposed here, for drag-and-drop use.
        /// </summary>
        bool isDragAnDrop;
        SYROBEX.MathTree.MetaData.Metadata metadata;
        MathShapeOptions contextDrawingOptions;
        LayoutOptions layoutOptions;
        bool isShowNullText = true;
        string nullText = "no expressions for display. Click here to add it";
        /// <summary>
        /// The hosting control is kept as a window handle and resolved again on each lookup.
        /// </summary>
        IntPtr controlHandle = IntPtr.Zero;
		/// <summary>
		/// Initializes Board object 
		/// </summary>
        public Board()
        {
            // Every board owns its own options, metadata and layout settings from the start, so
            // the getters do not return null until something sets them to null.
            this.contextDrawingOptions = new MathShapeOptions();
            this.metadata = new SYROBEX.MathTree.MetaData.Metadata();
            this.layoutOptions = new LayoutOptions();
        }
        /// <summary>
        /// Returns null when no handle is set or the handle no longer maps to a live control.
        /// </summary>
        public Form GetForm()
        {
            if (controlHandle == IntPtr.Zero)
                return null;
            Control control = Control.FromHandle(controlHandle);
            if (control == null)
                return null;
            return control.FindForm();
        }
		/// <summary>
		/// The handle of control (MathBoard), working through the Board object 
		/// </summary>
        public IntPtr ControlHandle
        {
            get { return this.controlHandle; }
            set { this.controlHandle = value; }
        }
		/// <summary>
		/// This used in ddevelopement-level for drad and drop operations. Is obsolete now since it was the part of IDE. 
		/// </summary>
        public bool IsDragAnDrop
        {
            get { return this.isDragAnDrop; }
            set { this.isDragAnDrop = value; }
        }
		/// <summary>
		/// The collection of funtions, using by formulas
		/// </summary>
        public SYROBEX.MathTree.MetaData.Metadata Metadata
        {
            get { return this.metadata; }
            set { this.metadata = value; }
        }
		/// <summary>
		/// Graphical properties of objects
		/// </summary>
        public MathShapeOptions ContextDrawingOptions
        {
            get { return this.contextDrawingOptions; }
            set { this.contextDrawingOptions = value; }
        }
		/// <summary>
		/// Layout options
		/// </summary>
        public LayoutOptions LayoutOptions
        {
            get { return this.layoutOptions; }
            set { this.layoutOptions = value; }
        }
		/// <summary>
		/// The text, that is displaing when the board is empty and IsShowNullText is set true. 
		/// </summary>
        public string NullText
        {
            get { return this.nullText; }
            set { this.nullText = value; }
        }
		/// <summary>
		/// Default Board a context for all MathBoards
		/// </summary>
        public static Board StandartBoard = new Board();
		/// <summary>
		/// specifies whether the null text will drawing or not
		/// </summary>
        public bool IsShowNullText
        {
            get { return this.isShowNullText; }
            set { this.isShowNullText = value; }
        }
    }
}
