/*
 * Comma character shape whose size is TextRenderer's measurement of a single ',' in the shape's
 * current font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SYROBEX.Shapes
{
    /// <summary>
    /// Comma character shape.
    /// </summary>
    [Serializable]
    class Comma : CharShape
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Comma()
            : base(',') { }

        protected override Size CalcItSize()
        {
            Size size = TextRenderer.MeasureText(Convert.ToString(','), Font);
            return new Size(size.Width, size.Height);
        }
    }
}
