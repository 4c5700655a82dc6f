/*
 * Supplies the design-time smart-tag actions for a MathControl: a command that hands control back
 * to the owning designer to edit metadata, and a Multiline toggle bound to the control's draw
 * options. The designer host lists the items returned by GetSortedActionItems and binds them to
 * these members by name.
 */
using System.ComponentModel;
using System.ComponentModel.Design;

namespace SYROBEX.DevelopmentEditors
{
    public class MathControlRunDesigner : DesignerActionList
    {
        private MathControlDesigner m_owner;
        /// <summary>
        /// Passing owner.Component ties this list to the component the owner designs, so GetService
        /// and Multiline both act on that control.
        /// </summary>
        public MathControlRunDesigner(MathControlDesigner owner) : base(owner.Component)
        {
            m_owner = owner;
        }

        public void RunMetaDataDesigner()
        {
            m_owner.RunDesigner(this);
        }

        public bool Multiline
        {
            get
            {
                return ((MathControl)m_owner.Component).ContenttDrawOptions.Multiline;
            }
            set
            {
                // Writes only when the value changes, leaving an unchanged option untouched. The
                // change service is told, so the designer saves the change and can undo it.
                if (value != Multiline)
                {
                    IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                    PropertyDescriptor options = TypeDescriptor.GetProperties(m_owner.Component)["ContenttDrawOptions"];
                    service.OnComponentChanging(m_owner.Component, options);
                    ((MathControl)m_owner.Component).ContenttDrawOptions.Multiline = value;
                    service.OnComponentChanged(m_owner.Component, options, null, null);
                }
            }
        }

        public override DesignerActionItemCollection  GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            // The member-name strings must match the public members exactly; true also exposes the
            // command as a designer verb.
            items.Add(new DesignerActionMethodItem(this,"RunMetaDataDesigner", "Edit Metadata..", true));
            items.Add(new DesignerActionPropertyItem("Multiline","Multiline"));

            return items;
        }
      }
    }
