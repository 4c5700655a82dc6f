using System.Drawing;
using System.Windows.Forms;

namespace SYROBEX.Dialogs
{
    /// <summary>
    /// Tells the user that this is a trial copy; shown by the licence provider on a trial key.
    /// </summary>
    public class TrialForm : Form
    {
        public TrialForm()
        {
            Label label = new Label();
            label.Text = "This is a trial copy.";
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Dock = DockStyle.Fill;

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Dock = DockStyle.Bottom;

            this.Controls.Add(label);
            this.Controls.Add(ok);
            this.AcceptButton = ok;
            this.ClientSize = new Size(280, 100);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Trial";
        }
    }
}
