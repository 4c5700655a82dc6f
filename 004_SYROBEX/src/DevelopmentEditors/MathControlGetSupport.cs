/*
 * Adds one designer verb to a component's designer menu, which opens a support web page in the
 * default handler.
 */
using System;
using System.ComponentModel.Design;

namespace SYROBEX.DevelopmentEditors
{
	public class MathControlGetSupport : DesignerVerbCollection
	{
		public MathControlGetSupport(System.ComponentModel.IComponent component)
		{
			// The component argument is not used; the collection always holds exactly this one
			// verb.
			Add(new DesignerVerb("Get SUPPORT",new System.EventHandler(OnGetTechSupport)));
		}

        private void OnGetTechSupport(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start("http://vendor.example/en/support/");
        }
	}
}
