/*
 * Callback signature for palette mouse events, carrying sender, expression, item name and mouse
 * arguments.
 */
using System.Windows.Forms;

using SYROBEX.MathTree;


namespace SYROBEX
{
    public delegate void OnMathPaletteEventHandler(object sender, IExpression expression, string itemName, MouseEventArgs e);
}
