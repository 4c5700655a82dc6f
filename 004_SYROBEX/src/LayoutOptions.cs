using System;
using System.Linq;
using System.ComponentModel;

namespace SYROBEX
{
    /// <summary>
    /// Visual customisation options of the TextEditor class.
    /// </summary>
    [Serializable]
    [TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class LayoutOptions
    {
        /// <summary>
        /// Shifts formulas on the TextEditor to values. Acceptable values are from 0 to 1000
        /// </summary>
        public int LeftIndent
        {
            get
            {
                return leftIndent;
            }
            set
            {
                // A value outside 0 to 999 is ignored without error and the old indent stays; 1000
                // itself is refused.
                if (value >= 0 && value < 1000)
                    leftIndent = value;
            }
        }
        private int leftIndent = 20;

        /// <summary>
        /// Sets spaces between lines. Acceptable values are from 0 to 500
        /// </summary>
        public int LineSpacing
        {
            get
            {
                return lineSpacing;
            }
            set
            {
                // Zero is refused here, unlike LeftIndent; the accepted range is 1 to 499, and
                // other values are ignored.
                if (value >0 && value < 500)
                  lineSpacing = value;
            }
        }
        private int lineSpacing = 20;

        /// <summary>
        /// Type of vertical block alignment
        /// </summary>
        public VerticalLayout Layout
        {
            get
            {
                return layout;
            }
            set
            {
                layout = value;
            }
        }
        private VerticalLayout layout;
        
        /// <summary>
        /// Type of line alignment
        /// </summary>
        [Serializable]
        public enum VerticalLayout
        {
            [Description("Center alignment")]
            Centor = 0,
            [Description("Top alignment")]
            Top = 1
        }
    }
}
