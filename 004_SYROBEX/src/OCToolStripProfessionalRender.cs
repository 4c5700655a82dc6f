/*
 * Renders tool strips in the professional style without rounded corners or the default border. For
 * the one MathToolBox passed in, it replaces the background with the toolbox's own brush and
 * border, then draws a single line along the edge that faces the docking side's interior. Any
 * other tool strip that uses this renderer gets the base background.
 */
namespace SYROBEX
{
	public class OCToolStripProfessionalRender : System.Windows.Forms.ToolStripProfessionalRenderer
	{
		private MathToolBox toolBox;

        public OCToolStripProfessionalRender( MathToolBox toolbox) : base()
        {
            // Square corners keep the professional renderer from clipping corner pixels, so the
            // custom border stays intact.
            RoundedEdges = false;
            toolBox = toolbox;
        }

        protected override void OnRenderToolStripBorder(System.Windows.Forms.ToolStripRenderEventArgs e)
        {
            // переопределение, которое позволяет не рисовать рамку
        }

        protected override void OnRenderToolStripBackground(System.Windows.Forms.ToolStripRenderEventArgs e)
        {
            // The renderer may be shared by other strips, so only the toolbox it was built for
            // gets the custom painting.
            if (e.ToolStrip != toolBox)
            {
                base.OnRenderToolStripBackground(e);
                return;
            }
            e.Graphics.FillRectangle(toolBox.BackgaundBrush.GetBrush(e.AffectedBounds.Size), e.AffectedBounds);

            // The border rectangle covers the whole control starting at 0,0, not only
            // AffectedBounds.
            toolBox.DrawBorder(e.Graphics, new System.Drawing.Rectangle(0,0,toolBox.Width,toolBox.Height));


            // With Top docking the line runs along the bottom row at Height-1, from x=1 to
            // Width-2. With a width of 200 that is 1 to 198. With Fill or None no separating line
            // is drawn.
            switch (toolBox.Dock)
             {
                case System.Windows.Forms.DockStyle.Top:
                    e.Graphics.DrawLine( toolBox.BorderBrush.GetPen( toolBox.Size),
                    new System.Drawing.Point(1,e.AffectedBounds.Height-1), new System.Drawing.Point(e.AffectedBounds.Width-2,e.AffectedBounds.Height-1));
                    break;

                case System.Windows.Forms.DockStyle.Left:
                    e.Graphics.DrawLine( toolBox.BorderBrush.GetPen( toolBox.Size),
                    new System.Drawing.Point(e.AffectedBounds.Right-2 ,0), new System.Drawing.Point(e.AffectedBounds.Right-2,e.AffectedBounds.Bottom-1));
                    break;

                case System.Windows.Forms.DockStyle.Right:
                    e.Graphics.DrawLine( toolBox.BorderBrush.GetPen( toolBox.Size),
                    new System.Drawing.Point(e.AffectedBounds.Left+1,0), new System.Drawing.Point(e.AffectedBounds.Left+1,e.AffectedBounds.Bottom-1));
                    break;
                case System.Windows.Forms.DockStyle.Bottom:
                    e.Graphics.DrawLine( toolBox.BorderBrush.GetPen( toolBox.Size),
                    new System.Drawing.Point(1,e.AffectedBounds.Top+1), new System.Drawing.Point(e.AffectedBounds.Right-2,e.AffectedBounds.Top+1));
                    break;

            }
        }
	}
}
