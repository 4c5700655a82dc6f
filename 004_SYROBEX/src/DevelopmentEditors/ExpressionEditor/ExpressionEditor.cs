/*
 * Property-grid editor for IExpression values. GetEditStyle asks for a modal style, so the grid
 * shows a button that calls EditValue. EditValue opens ExpressionEditorForm through the grid's
 * editor service and returns the edited expression.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SYROBEX.MathTree;

namespace SYROBEX.DevelopmentEditors.ExpressionEditor
{
    /// <summary>
    /// Редактор выражения в окне свойств
    /// </summary>
    public class ExpressionEditor : UITypeEditor
    {
        /// <summary>
        /// Открыть диалог редактирования выражения
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context, a provider or the editor service, the incoming value is passed on
            // unchanged.
            if (context != null && provider != null)
            {
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (editorService != null)
                {
                    // A non-null value that is not an IExpression makes this cast throw, while
                    // null passes. The form is disposed once the dialog closes.
                    using (ExpressionEditorForm form = new ExpressionEditorForm((IExpression)value))
                    {
                        // On any result other than OK, the original value is kept.
                        if (editorService.ShowDialog(form) == DialogResult.OK)
                            value = form.ExpressionValue;
                    }
                }
            }
            return base.EditValue(context, provider, value);
        }

        /// <summary>
        /// Стиль редактирования - модальный диалог
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
                return UITypeEditorEditStyle.Modal;
            return base.GetEditStyle(context);
        }
    }
}
