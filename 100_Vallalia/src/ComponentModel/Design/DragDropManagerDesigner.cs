/*
 * Designer that, when a DragDropManager is placed on or loaded into a design surface, sets its
 * ParentControl to the surface's root component. Nothing is set when there is no designer host,
 * the root is not a Control, or the component is not a DragDropManager.
 */
using Vallalia.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace Vallalia.ComponentModel.Design
{
    class DragDropManagerDesigner : ComponentDesigner
    {
        private void SetHostControl()
        {
            IDesignerHost h = DesignerHost;
            if (h == null)
            {
                return;
            }

            Control control = h.RootComponent as Control;
            if (control == null)
            {
                return;
            }

            DragDropManager ddm = Component as DragDropManager;
            if (ddm == null)
            {
                return;
            }

            ddm.ParentControl = control;
        }

        /// <summary>
        /// Null when the site offers no IDesignerHost service.
        /// </summary>
        private IDesignerHost DesignerHost
        {
            get
            {
                return GetService(typeof(IDesignerHost)) as IDesignerHost;
            }
        }

        /// <summary>
        /// Runs for components loaded from existing code, while InitializeNewComponent below covers
        /// newly added ones; both run only after base initialization.
        /// </summary>
        public override void InitializeExistingComponent(System.Collections.IDictionary defaultValues)
        {
            base.InitializeExistingComponent(defaultValues);

            SetHostControl();
        }
        public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);

            SetHostControl();
        }
    }
}
