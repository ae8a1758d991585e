/*
 * Design-time support for BaseReportControl: it makes the control's ExtendedPanel editable on the
 * design surface and accepts any non-null control or designer as a child.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Rechnungswesen.View
{
    internal class BaseReportControlDesigner : ParentControlDesigner
    {
        public override void Initialize(IComponent component)
        {
            // Runs first so that this.Control refers to the component being designed.
            base.Initialize(component);
            var control = this.Control as BaseReportControl;
            // If the control is not a BaseReportControl, the cast gives null and no panel is
            // exposed.
            if (control != null)
            {
                // The panel is exposed under the name "ExtendedPanel", so controls can be dropped
                // onto it at design time.
                this.EnableDesignMode(control.ExtendedPanel, "ExtendedPanel");
            }
        }

        public override bool CanParent(Control control)
        {
            if (control == null)
            {
                return false;
            }
            return true;
        }

        public override bool CanParent(ControlDesigner controlDesigner)
        {
            if (controlDesigner == null || controlDesigner.Control == null)
            {
                return false;
            }

            return true;
        }
    }
}
