/*
 * OCPen stores a color and a dash style. Setting either one raises ValueChanged and drops the
 * cached Pen. GetPen returns one cached Pen, shared between callers, and rebuilds it only when the
 * requested width differs or after a property change. For example, GetPen(1) then GetPen(2) builds
 * two pens, and a further GetPen(2) returns the second unchanged. A new OCPen starts with
 * Color.Empty and DashStyle.Solid, the enum's default value.
 */
using System.Drawing;

namespace SYROBEX.Drawing
{
    public class OCPen
    {

        public event PropertyChangedEventHandler ValueChanged;

        #region Drawing

        private Color color = Color.Empty;
        private System.Drawing.Drawing2D.DashStyle dashStyle;
        private Pen cachedPen = null;

        public OCPen()
        {
        }

        public OCPen(Color color)
        {
            this.color = color;
        }

        public OCPen(Color color, System.Drawing.Drawing2D.DashStyle ds)
            : this(color)
        {
            dashStyle = ds;
        }

        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
                OnValueChanged();
            }
        }

        public System.Drawing.Drawing2D.DashStyle DashStyle
        {
            get
            {
                return dashStyle;
            }
            set
            {
                dashStyle = value;
                OnValueChanged();
            }
        }

        /// <summary>
        /// Clearing the cache first means handlers that call GetPen see the new color or dash
        /// style.
        /// </summary>
        private void OnValueChanged()
        {
            cachedPen = null;
            if (ValueChanged != null)
                ValueChanged();
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}", color.ToString(), dashStyle.ToString());
        }

        public Pen GetPen()
        {
            return GetPen(1);
        }

        /// <summary>
        /// Only width is compared, because the color and dash-style setters already clear the
        /// cache.
        /// </summary>
        public Pen GetPen(float width)
        {
            if (cachedPen != null && cachedPen.Width == width)
                return cachedPen;

            cachedPen = new Pen(color);
            cachedPen.Width = width;
            cachedPen.DashStyle = dashStyle;
            return cachedPen;
        }

        #endregion
    }
}
