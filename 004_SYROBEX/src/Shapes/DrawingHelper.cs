/*
 * Draws one character so that the visible edge of its glyph, not the font's padded text box,
 * starts at the given point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SYROBEX.Shapes
{
    class DrawingHelper
    {
        /// <summary>
        /// Returns the measured glyph width with the full font height.
        /// </summary>
        public static Size DrawChar( Graphics g, Font font, Point startPoint, char text, Brush brush  )
        {
            CharacterRange[] characterRanges = {new CharacterRange(0,1)};
            StringFormat    stringFormat = new StringFormat();
            stringFormat.SetMeasurableCharacterRanges(characterRanges);
            Size size = System.Windows.Forms.TextRenderer.MeasureText(System.Convert.ToString(text), font);
            RectangleF textBounds = new RectangleF(startPoint,size);
  
            // MeasureCharacterRanges gives the real bounds of the single range 0..1 inside the
            // TextRenderer-measured box.
            Region[] regions = g.MeasureCharacterRanges( System.Convert.ToString(text),font,textBounds,stringFormat);

            RectangleF charRect = regions[0].GetBounds(g);
            regions[0].Dispose();
            stringFormat.Dispose();

            // If the glyph starts 3 pixels right of startPoint, the text is drawn 3 pixels further
            // left so the glyph lands on startPoint.
            float leftOffset = charRect.Location.X-startPoint.X;
            float topOffset = charRect.Location.Y-startPoint.Y;

            g.DrawString(System.Convert.ToString(text),font,brush, new PointF(startPoint.X-leftOffset, startPoint.Y-topOffset));

            // Convert.ToInt32 rounds the float width to the nearest whole number, with ties going
            // to the even value.
            size = new Size( System.Convert.ToInt32( charRect.Width), font.Height );

            return size;
        }
    }
}
