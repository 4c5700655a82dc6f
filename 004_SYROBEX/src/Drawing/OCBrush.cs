/*
 * Describes a fill that is either an image texture, a two-color linear gradient or a solid color,
 * and turns it into a GDI+ Brush or Pen on demand. GetBrush builds the brush once and keeps it in
 * a cache field. Every property setter goes through OnPropertyChanged, which disposes and drops
 * that cache before raising ValueChanged, so the next GetBrush rebuilds from the current settings.
 * All Pen overloads funnel into GetPen(Size, float), which wraps GetBrush. The overloads without a
 * size use a 20x20 area.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace SYROBEX.Drawing
{
    public class OCBrush
    {
        private Color color1 = Color.Empty;
        private Color color2 = Color.Empty;
        private Image image;
        private GradientMode gradientMode;
        /// <summary>
        /// Every GetBrush and GetPen call shares this one instance until a setter clears it, so
        /// callers all receive the same brush object.
        /// </summary>
        private Brush cachedBrush;

        public event PropertyChangedEventHandler ValueChanged;

        public OCBrush()
        {
        }

        /// <summary>
        /// Setting both colors equal makes GetBrush and ToString treat the fill as solid, whatever
        /// the gradient mode.
        /// </summary>
        public OCBrush(Color color)
        {
            this.color1 = color;
            this.color2 = color;
        }

        public OCBrush(Color color1, Color color2)
        {
            this.color1 = color1;
            this.color2 = color2;
            // Only this constructor assigns gradientMode explicitly.
            this.gradientMode = GradientMode.Horizontal;
        }

        /// <summary>
        /// Disposes and clears the cached brush before raising the event, so a handler that calls
        /// GetBrush gets one built from the new settings. A null property name reports that every
        /// property may have changed.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (cachedBrush != null) { cachedBrush.Dispose(); }
            cachedBrush = null;
            if (ValueChanged != null) { ValueChanged(); }
        }

        public Color Color1
        {
            get { return this.color1; }
            set { this.color1 = value; OnPropertyChanged(); }
        }

        public Color Color2
        {
            get { return this.color2; }
            set { this.color2 = value; OnPropertyChanged(); }
        }

        [DefaultValue(null)]
        public Image Image
        {
            get { return this.image; }
            set { this.image = value; OnPropertyChanged(); }
        }

        [DefaultValue(GradientMode.Horizontal)]
        public GradientMode GradientMode
        {
            get { return this.gradientMode; }
            set { this.gradientMode = value; OnPropertyChanged(); }
        }

        public override string ToString()
        {
            if (image != null) { return "Custom image"; }
            // This is the same test GetBrush uses to choose a gradient, so the text matches the
            // brush kind, and an image takes precedence over the colors.
            if (color1 != color2 && color1 != Color.Empty && color2 != Color.Empty)
                return string.Format("Color1:{0}, Color2:{1}", color1, color2);
            return color1.ToString();
        }

        public Brush GetBrush()
        {
            return GetBrush(new Size(20, 20));
        }

        public Pen GetPen()
        {
            return GetPen(new Size(20, 20), 1f);
        }

        public Pen GetPen(float width)
        {
            return GetPen(new Size(20, 20), width);
        }

        public Pen GetPen(System.Drawing.Size placeSize)
        {
            return GetPen(placeSize, 1f);
        }

        public Pen GetPen(System.Drawing.Size placeSize, float width)
        {
            return new Pen(GetBrush(placeSize), width);
        }

        public Brush GetBrush(System.Drawing.Size placeSize)
        {
            // A cached brush is returned whatever placeSize is, so the size only shapes the first
            // call after a change.
            if (cachedBrush != null) { return cachedBrush; }
            // The order of precedence is the image, then a gradient when both colors are set and
            // differ, otherwise solid Color1. For example, Color1 Red with Color2 Empty gives a
            // solid red brush.
            if (image != null)
            {
                cachedBrush = new TextureBrush(image);
            }
            else if (color1 != color2 && color1 != Color.Empty && color2 != Color.Empty)
            {
                Point p1 = Point.Empty, p2 = Point.Empty;
                switch (gradientMode)
                {
                    // Horizontal runs the gradient from the top edge to the bottom edge, while
                    // Vertical below runs it from left to right.
                    case GradientMode.Horizontal:
                        p1 = new Point(0, 0);
                        p2 = new Point(0, placeSize.Height);
                        break;
                    case GradientMode.Vertical:
                        p1 = new Point(0, 0);
                        p2 = new Point(placeSize.Width, 0);
                        break;
                    case GradientMode.BackwardDiagonal:
                        p1 = new Point(0, 0);
                        p2 = new Point(placeSize.Width, placeSize.Height);
                        break;
                    // ForwardDiagonal runs from the top-right corner to the bottom-left one; with
                    // the default 20x20 size that is (20,0) to (0,20).
                    case GradientMode.ForwardDiagonal:
                        p1 = new Point(placeSize.Width, 0);
                        p2 = new Point(0, placeSize.Height);
                        break;
                }
                cachedBrush = new LinearGradientBrush(p1, p2, color1, color2);
            }
            else
            {
                // After the parameterless constructor, Color1 is Color.Empty, whose alpha is zero,
                // so this brush paints nothing visible.
                cachedBrush = new SolidBrush(color1);
            }
            return cachedBrush;
        }
    }
}
