using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DrariRia.Controls.Edit
{
    #region EditPersonendatenControlDesigner

    /// <summary>
    /// Designerklasse von EditPersonendatenControl 
    /// </summary>
    internal class EditPersonendatenControlDesigner : ParentControlDesigner
    {
        /// <summary>
        /// Für diese Komponente einen Designer zuordnen
        /// </summary>
        /// <param name="component">Die betroffene Komponente</param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            if (this.Control is EditPersonendatenControl pdEdit)
                base.EnableDesignMode(pdEdit.PanelBottom, "PanelBottom");
        }

        public override bool CanParent(Control control)
        {
            return control != null;
        }

        public override bool CanParent(ControlDesigner controlDesigner)
        {
            if (controlDesigner.Control != null)
            {
                return true;
            }
            return false;
        }
    }

    #endregion
}
