using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Vallalia.Kanzlei.Text20
{
    [DesignerCategory("code")]
    [Description("ContextMenuStrip für das TextControl")]
    public class VallaliaTextContextMenu20 : ContextMenuStrip
    {

        private Vallalia.Kanzlei.Text.ITxContextMenu internalControl;

        /// <summary>
        /// A failed load does not throw; the menu then shows a single item with the error text
        /// instead of the editor commands.
        /// </summary>
        public VallaliaTextContextMenu20()
        {
            bool complete = false;
            try
            {
                var ctrlType = Txt.RuntimeLoader.GetTypeContextMenu();
                if (ctrlType ==null)
                    return;

                // The instance is merged as a ContextMenuStrip and also used as ITxContextMenu, so
                // the loaded type must be both; otherwise the error item is shown.
                var menu = Activator.CreateInstance(ctrlType,true) as ContextMenuStrip;
                internalControl = menu as Vallalia.Kanzlei.Text.ITxContextMenu;
                if (internalControl == null)
                    return;


                // Moves the items of the loaded menu into this strip, so this strip is what
                // callers show and attach.
                ToolStripManager.Merge(menu, this);
                complete = true;
            }
            finally
            {
                if (!complete)
                    Items.Add("ContextMenu konnte nicht geladen werden.");
            }
        }


        internal Vallalia.Kanzlei.Text.ITxContextMenu InternalControl
        {
            get { return internalControl; }
        }


        private VallaliaTextControl20 textControl;
        public VallaliaTextControl20 TextControl
        {
            get { return textControl; }
            set
            {
                // Passes the inner editor of the wrapper on to the loaded menu, or null when the
                // editor is cleared; with no loaded menu only the local field is set.
                if (InternalControl!=null)
                    InternalControl.TextControl = value != null ? value.InternalControl : null;

                this.textControl = value;
            }
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // The IsDisposed check keeps a menu that is already disposed from being disposed a
                // second time.
                if (internalControl != null && !internalControl.IsDisposed)
                    ((IDisposable)internalControl).Dispose();
                internalControl = null;
                textControl = null;
            }
        }

    }
}
