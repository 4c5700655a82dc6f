/*
 * Tool strip item that paints one palette group of MItems as a grid two cells deep, two rows when
 * docked top or bottom and two columns when docked left or right. Layout and GetPreferredSize both
 * read the owner's dock. Mouse-up over a cell is passed to the owning Palette's OnClickEvent.
 * Moving with a button held over a highlighted cell is passed to OnDragDropEvent. Moving with no
 * button held sets the hover highlight and the tooltip text.
 */
using SYROBEX.MathTree;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace SYROBEX.ToolBox
{
    public class ToolStripM : ToolStripItem
    {
        private MGroupStatus groupStatus;
        private SolidBrush glassButtonBrush;
        private MItem[] items = new MItem[0];
        private Palette parent;

        public ToolStripM(MItem[] items, MGroupStatus status, Palette parent)
        {
            this.items = items;
            this.groupStatus = status;
            this.AutoToolTip = true;
            this.parent = parent;
            
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Cell positions are recomputed from the owner's current dock before the base layout
            // runs.
            Layout();
            base.OnLayout(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            MItem itm = GetItemByPoint(e.Location);
            // Releasing the mouse between cells does nothing. Cells without an OriginFunc reach
            // OnClickEvent with null, which returns at once.
            if (itm != null)
                parent.OnClickEvent(e, itm.OriginFunc, itm.Name);
            base.OnMouseUp(e);
        }

        private MItem GetItemByPoint(Point location)
        {
            foreach (MItem i in items)
            {
                // The first cell whose bounds contain the point wins.
                if (i.Contains(location))
                    return i;
            }
            return null;
        }

        public MGroupStatus GroupStatus
        {
            get
            {
                return groupStatus;
            }
            set
            {
                groupStatus = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DockStyle dock = DockStyle.Top;
            if (this.Owner!=null)
                dock = this.Owner.Dock;

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle rect = ContentRectangle;

            // Only centre and last groups get a separator, drawn on their leading edge: the top
            // edge for side docks and the left edge otherwise. First and Round groups get none.
            if (groupStatus == MGroupStatus.CenterGroup ||
                groupStatus == MGroupStatus.LastGroup)
            {
                Pen p = new Pen(Color.FromArgb(255, 212, 211, 206), 1F);
                if (dock == DockStyle.Left || dock == DockStyle.Right)
                    g.DrawLine(p, rect.Left, rect.Top, rect.Right, rect.Top);
                else
                    g.DrawLine(p, rect.Left, rect.Top, rect.Left, rect.Bottom);
                p.Dispose();
            }

            // The translucent highlight brush is created once, on first paint, and reused
            // afterwards.
            if (glassButtonBrush == null)
                glassButtonBrush = new SolidBrush(Color.FromArgb(25, Color.LightGoldenrodYellow));

            foreach (MItem i in items)
            {
                Rectangle itmrect = new Rectangle(i.Location, i.Size);
                if (i.Image != null)
                {
                    GraphicsUnit units = GraphicsUnit.Pixel;
                    // The whole image, in pixels, is scaled into the cell rectangle.
                    g.DrawImage(i.Image, itmrect, i.Image.GetBounds(ref units), units);
                }

                if (i.IsMouseOn)
                {
                    g.DrawRectangle(Pens.Gray, itmrect);
                    g.FillRectangle(glassButtonBrush, itmrect);
                }
            }

            base.OnPaint(e);
        }

        public override Size GetPreferredSize(Size constrainingSize)
        {
            if (items.Length == 0)
                return new Size(0, 0);

            // Both dimensions use the first item's width plus a 5 px gap. For example, 5 items 24
            // wide give a width of 29 and 3 columns, so a top dock gets 5 + 87 = 92 by 5 + 58 + 2
            // = 65.
            int width = items[0].Size.Width + 5;

            int columns = Convert.ToInt32(Math.Ceiling(items.Length / 2F));

            DockStyle dock = DockStyle.Top;
            if (this.Owner != null)
                dock = this.Owner.Dock;

            if (dock == DockStyle.Right || dock == DockStyle.Left)
                return new Size(5 + width * Math.Min(2, items.Length) + 8, 5 + width * columns);

            return new Size(5 + width * columns, 5 + width * Math.Min(2, items.Length) + 2);
        }

        protected override void OnMouseMove(MouseEventArgs mea)
        {
            // A drag starts only over a cell already highlighted by a button-less move. Its
            // highlight is cleared first, so holding the button starts no second drag until the
            // mouse hovers without a button again.
            if (mea.Button == MouseButtons.Left || mea.Button == MouseButtons.Right)
            {
                MItem itm = GetItemByPoint(mea.Location);
                if (itm != null && itm.IsMouseOn)
                {
                    itm.IsMouseOn = false;
                    parent.OnDragDropEvent(mea, itm.OriginFunc, itm.Name);
                }
            }
            else
            {
                foreach (MItem i in items)
                {
                    if (i.Contains(mea.Location))
                    {
                        // The tooltip text changes only when the pointer enters a cell, and only
                        // if the palette shows tooltips.
                        if (!i.IsMouseOn && parent.ShowItemToolTips == true)
                            this.ToolTipText = i.Name;
                        i.IsMouseOn = true;
                    }
                    else
                        i.IsMouseOn = false;
                }
            }
            // Every move repaints, so the highlight follows the pointer.
            this.Invalidate();
            base.OnMouseMove(mea);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            foreach (MItem i in items)
                i.IsMouseOn = false;
            base.OnMouseLeave(e);
        }


        protected override Padding DefaultMargin
        {
            get
            {
                // A zero margin lets adjacent groups touch, with only the painted separator line
                // between them.
                return new Padding(0);
            }
        }

        private void Layout()
        {
            DockStyle dock = DockStyle.Top;
            if (this.Owner != null)
                dock = this.Owner.Dock;

            int column = 0;
            for (int i = 0; i < items.Length; i++)
            {
                MItem itm = items[i];
                // Items fill two slots per column. With 24 px cells: item 0 goes to (5,5), item 1
                // to (5,34), item 2 to (34,5). For side docks x and y are swapped.
                int slot = (i % 2);

                int x = 5 + column * (itm.Size.Width + 5);
                int y = 5 + slot * (itm.Size.Height + 5);
                if (dock == DockStyle.Left || dock == DockStyle.Right)
                {
                    x = 5 + slot * (itm.Size.Width + 5);
                    y = 5 + column * (itm.Size.Height + 5);
                }

                itm.Location = new Point(x, y);
                if (slot + 1 == 2)
                    column++;
            }
        }
    }
}
