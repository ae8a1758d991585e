/*
 * Design-time support that makes BuchungMaskeControl's ContainerPanel a drop target in the Windows
 * Forms designer under the name ContainerPanel, and allows any non-null control or control
 * designer to be parented.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Rechnungswesen.Maske
{
    class BuchungMaskeControlDesigner : ParentControlDesigner
    {
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);

            var control = Control as BuchungMaskeControl;
            if (control != null)
            {
                this.EnableDesignMode(control.ContainerPanel, "ContainerPanel");
            }
        }

        public override bool CanParent(Control control)
        {
            return control != null;
        }

        public override bool CanParent(ControlDesigner controlDesigner)
        {
            return controlDesigner != null && controlDesigner.Control != null;
        }
    }
}
