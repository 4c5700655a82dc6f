using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace SYROBEX.DevelopmentEditors
{
    /// <summary>
    /// Designer of MathControl: the smart-tag actions, the support verb and the metadata editor.
    /// </summary>
    public class MathControlDesigner : ControlDesigner
    {
        public override DesignerActionListCollection ActionLists
        {
            get { return new DesignerActionListCollection(new DesignerActionList[] { new MathControlRunDesigner(this) }); }
        }

        public override DesignerVerbCollection Verbs
        {
            get { return new MathControlGetSupport(this.Component); }
        }

        /// <summary>
        /// Opens the metadata editor on the control's functions, then rebuilds its palette.
        /// </summary>
        public void RunDesigner(MathControlRunDesigner sender)
        {
            MathControl control = (MathControl)this.Component;
            using (MetadataEditorForm form = new MetadataEditorForm(control.ContentMetadata.FunctionDictionary, control.Palette))
                form.ShowDialog();
            control.UpdatePalette();
        }
    }
}
