/*
 * Design-time designer for a DragDropManager component. When the component is created or reloaded
 * on a design surface, it sets the component's ParentControl to the designer host's root
 * component, if that root is a Control. Both initialization overrides run the base logic first and
 * then SetHostControl. If the host, the root control or the component cast is missing, nothing is
 * assigned.
 */
using System.ComponentModel.Design;

namespace Vallalia.ComponentModel.Design
{
    /// <summary>
    /// Designer für den Drag &amp; Drop Manager.
    /// </summary>
    internal class DragDropManagerDesigner : ComponentDesigner
    {
        private void SetHostControl()
        {
            IDesignerHost host = this.DesignerHost;

            if (host != null)
            {
                System.Windows.Forms.Control ctrl = host.RootComponent as System.Windows.Forms.Control;

                if (ctrl != null)
                {
                    DragDropManager ddm = this.Component as DragDropManager;

                    if (ddm != null)
                    {
                        ddm.ParentControl = ctrl;
                    }
                }
            }
        }

        private IDesignerHost DesignerHost
        {
            get
            {
                // The as cast yields null when no IDesignerHost service is offered, which
                // SetHostControl treats as nothing to do.
                return base.GetService(typeof(IDesignerHost)) as IDesignerHost;
            }
        }

        public override void InitializeExistingComponent(System.Collections.IDictionary defaultValues)
        {
            base.InitializeExistingComponent(defaultValues);

            this.SetHostControl();
        }

        public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);

            this.SetHostControl();
        }
    }
}
