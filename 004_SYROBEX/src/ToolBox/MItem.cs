/*
 * Toolbox entry holding an image, a name and the BaseFunction it stands for, plus a rectangle made
 * from Location and Size that is used for hit testing. The default size is 24 by 24 pixels, and
 * IsMouseOn is a hover flag this class only stores.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel.Design;

using SYROBEX.MathTree;
using SYROBEX.BaseShape;

namespace SYROBEX.ToolBox
{
    public class MItem
    {
        private BaseFunction originFunc;
        private bool isMouseOn = false;

        public Image Image = null;

        private Size size = Size.Empty;
        public Size Size
        {
            get { return size; }
            set { size = value;}
        }

        private Point location = Point.Empty;
        public Point Location
        {
            get { return location; }
            set { location = value;}
        }
		
		public BaseFunction OriginFunc
        {
            get { return originFunc; }
			set { originFunc = value;}
        }

        private String name = String.Empty;

		public String Name
        {
            get { return name;}
            set { name = value; }
        }

        public MItem(Size size)
        {
            this.size = size;
        }

        public MItem()
        {
            this.size = new Size(24, 24);
        }

		public bool IsMouseOn
		{
			get { return this.isMouseOn; }
			set { this.isMouseOn = value;}
		}
			
		/// <summary>
		/// Rectangle.Contains counts the left and top edges but not the right and bottom; at (0,0)
		/// with size 24, the point (23,23) hits and (24,0) misses.
		/// </summary>
		public bool Contains(Point point)
        {
            Rectangle rect = new Rectangle(location, size);
            if(rect.Contains(point))
                return true;

            return false;
        }
    }
}
