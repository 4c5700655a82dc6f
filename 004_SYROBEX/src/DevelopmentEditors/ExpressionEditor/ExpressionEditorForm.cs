/*
 * Modal dialog that shows the given expression in a MathPanel stocked with every function
 * collection from MetadataHelper. OK and Cancel only set the DialogResult, and the caller reads
 * ExpressionValue after the dialog closes.
 */
using System.Drawing;
using System.Windows.Forms;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;

namespace SYROBEX.DevelopmentEditors.ExpressionEditor
{
    /// <summary>
    /// Dialog that edits an expression in a MathPanel with the full function catalogue.
    /// </summary>
    public class ExpressionEditorForm : Form
    {
        private MathPanel panel = new MathPanel();

        public ExpressionEditorForm(IExpression value)
        {
            foreach (IFunctionCollection item in MetadataHelper.GetFullFunctionDictionary())
                this.panel.Metadata.FunctionDictionary.Add(item);
            this.panel.Dock = DockStyle.Fill;
            this.panel.AutoScroll = true;
            this.panel.Expression = value;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            // Right-to-left flow puts the first added button, Cancel, at the right edge and OK to
            // its left.
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 34;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            // The Fill panel is added before the bottom-docked buttons, so docking gives the
            // buttons their strip first and the panel takes the rest.
            this.Controls.Add(this.panel);
            this.Controls.Add(buttons);
            // Esc presses Cancel. No AcceptButton is set, so the form does not take Enter.
            this.CancelButton = cancel;
            this.ClientSize = new Size(480, 240);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Expression";
        }

        /// <summary>
        /// The expression of the panel's first line.
        /// </summary>
        public object ExpressionValue
        {
            // Reads the panel at call time, so it gives the edited expression whether the dialog
            // ended with OK or Cancel.
            get { return this.panel.Expression; }
        }
    }
}
