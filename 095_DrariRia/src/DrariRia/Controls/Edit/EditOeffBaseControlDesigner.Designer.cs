namespace DrariRia.Controls.Edit
{
    using System.Windows.Forms.Design;

    /// <summary>
    /// Designer Class
    /// </summary>
    internal class EditOeffBaseControlDesigner : ParentControlDesigner
    {
        #region Public-Methods
        /// <summary>
        /// Implementation
        /// </summary>
        /// <param name="component"></param>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            EditOeffBaseControl designerClass = this.Control as EditOeffBaseControl;

            if(designerClass != null)
            {
                this.EnableDesignMode(designerClass.PanelAllgemein, "PanelAllgemein");
                this.EnableDesignMode(designerClass.TabControl, "TabControl");
            }
        }
        /// <summary>
        /// Overwritten to return true if control is not null
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public override bool CanParent(System.Windows.Forms.Control control)
        {
            return control == null ? false : true;
        }
        /// <summary>
        /// Overwrirtten to return if controlDesigner is not null
        /// </summary>
        /// <param name="controlDesigner"></param>
        /// <returns></returns>
        public override bool CanParent(System.Windows.Forms.Design.ControlDesigner controlDesigner)
        {
            if(controlDesigner == null)
            {
                return false;
            }

            if(controlDesigner.Control == null)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
