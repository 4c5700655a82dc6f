/*
 * Callback signature giving a Graphics and the rectangle in which to draw a border.
 */
using System.Drawing;

namespace SYROBEX
{
    public delegate void DrawBorderEventHandler(Graphics g, Rectangle rect);
}
