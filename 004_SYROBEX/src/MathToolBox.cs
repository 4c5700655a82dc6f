/*
 * ToolStrip used as the math toolbox, painted by a professional renderer that receives the strip
 * itself and uses two OCBrush gradients for the border and the background. When either brush
 * reports a change, the strip is invalidated and repaints. Docking to the top or bottom edge turns
 * the background gradient horizontal, and any other dock turns it vertical. Drawing the border is
 * left to subscribers of OnBorderDraw, reached through DrawBorder.
 */
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Xml.Serialization;

using SYROBEX.Dialogs;
using SYROBEX.BaseShape;
using SYROBEX.Drawing;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;
using SYROBEX.Shapes.Operators;
using SYROBEX.ToolBox;

namespace SYROBEX
{
	/// <summary>
	/// Keeps the control out of the designer's toolbox list.
	/// </summary>
	[ToolboxItem(false)]
	public class MathToolBox : ToolStrip
	{
		public event DrawBorderEventHandler OnBorderDraw;

		public MathToolBox()
		{
			InitializeComponent();

			this.RenderMode = ToolStripRenderMode.Professional;
            this.Renderer = new OCToolStripProfessionalRender(this);

			this.borderBrush = new OCBrush( Color.White, Color.WhiteSmoke);
            this.borderBrush.ValueChanged += new SYROBEX.Drawing.PropertyChangedEventHandler(borderBrush_ValueChanged);
            
            this.backgaundBrush = new OCBrush(Color.WhiteSmoke, Color.White);
            // Both brushes share one handler, because a change to either one only needs a repaint.
            this.backgaundBrush.ValueChanged += new SYROBEX.Drawing.PropertyChangedEventHandler(borderBrush_ValueChanged);
		}


        private void borderBrush_ValueChanged()
        {
            this.Invalidate();
        }

		/// <summary>
		/// Raises OnBorderDraw with the graphics and bounds; with no subscriber nothing is drawn.
		/// </summary>
		public void DrawBorder( Graphics g,  Rectangle toolBoxBorder)
		{
			if(OnBorderDraw != null)
				OnBorderDraw( g, toolBoxBorder );
		}
		#region Overrides

        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
                // Only a real change of dock sets base.Dock and resets the gradient.
                if (base.Dock != value)
                {
                    base.Dock = value;

                    // Skips the gradient update when the setter runs before the constructor has
                    // created the background brush.
                    if(this.backgaundBrush == null)
                        return;

                    if (value == DockStyle.Top || value == DockStyle.Bottom)
                    {
                        backgaundBrush.GradientMode = GradientMode.Horizontal;
                    }
                    else
                    {
                        backgaundBrush.GradientMode = GradientMode.Vertical;
                    }
                }
            }
        }

        private OCBrush borderBrush;
        /// <summary>
        /// граница ToolBoxa
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public OCBrush BorderBrush
        {
            get
            {
                return this.borderBrush;
            }
            // Setting a new brush triggers a single repaint.
            set
            {
                this.borderBrush = value;
                this.Invalidate();
            }
        }

        private OCBrush backgaundBrush;
        /// <summary>
        /// фон ToolBoxa
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public OCBrush BackgaundBrush
        {
            get
            {
                return this.backgaundBrush;
            }
            set
            {
                this.backgaundBrush = value;
                this.Invalidate();
            }
        }

		/// <summary>
		/// Освобождение ресурсов
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on an explicit Dispose, not from a
			// finalizer.
			if(disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #endregion

        #region Windows Form Designer generated code
		/// <summary>
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Требуемый метод для поддержки конструктора - не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

	}
}
