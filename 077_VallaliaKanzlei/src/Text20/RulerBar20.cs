/*
 * Hosts a ruler bar whose type RuntimeLoader supplies at runtime. It falls back to a centered
 * error label when that type is missing, cannot be created or does not implement ITxRulerBar. The
 * Dock override keeps the loaded ruler's orientation in step with the side it is docked to, and
 * Dispose releases the loaded ruler after the base control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Txt;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// Die RulerBar für den Report
    /// </summary>
    [Description("Die RulerBar für den Report")]
    [DesignerCategory("code")]
    public class RulerBar20 : System.Windows.Forms.Control
    {
        #region "private vars"
        /// <summary>
        /// Null whenever loading failed; the Dock override checks for that before using it.
        /// </summary>
        private ITxRulerBar internalControl = null;
        #endregion "private vars"

        #region "Constructor"
        public RulerBar20()
        {
            // Remains false on early returns and exceptions, which triggers the fallback label in
            // finally.
            bool success = false;
            try
            {
                Type t = RuntimeLoader.GetTypeRulerBar();
                if (t == null) { return; }

                // The true argument permits a non-public parameterless constructor.
                Control control = Activator.CreateInstance(t, true) as Control;
                internalControl = control as ITxRulerBar;
                if (internalControl == null) { return; }

                Controls.Add(control);
                internalControl.Dock = DockStyle.Fill;

                success = true;

            }
            finally
            {
                // This also runs when an exception is thrown; the label is added and the exception
                // propagates.
                if (!success)
                {
                    Label label = new Label();
                    label.Text = "RulerBar konnte nicht geladen werden.";
                    label.TextAlign = ContentAlignment.MiddleCenter;
                    label.Dock = DockStyle.Fill;

                    Controls.Add(label);
                }
            }



		}
        #endregion "constructor"

        #region "properties"
        // -----------

        internal ITxRulerBar InternalControl
        {
            get
            {
                return internalControl;
            }
        }
        #endregion "properties"

        #region "override properties"

        public override DockStyle Dock
        {
            get { return base.Dock; }
            set
            {
                switch (value)
                {
                    case DockStyle.Top:
                    case DockStyle.Bottom:
                        // Horizontal docking at Top or Bottom sets RulerAlignmentLeft to false.
                        if (InternalControl != null) { InternalControl.RulerAlignmentLeft = false; }
                        break;

                    case DockStyle.Left:
                    case DockStyle.Right:
                        // Left or Right sets it to true, while Fill and None leave the current
                        // alignment unchanged.
                        if (InternalControl != null) { InternalControl.RulerAlignmentLeft = true; }
                        break;
                }

                // Base docking is applied even when no ruler was loaded.
                base.Dock = value;
            }
        }

        #endregion "override properties"

        #region "override methods"

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Runs after base.Dispose; the IsDisposed check keeps the ruler from being disposed a
            // second time.
            if (disposing && this.internalControl != null && this.internalControl.IsDisposed == false)
            {
                this.internalControl.Dispose();
                this.internalControl = null;
            }

        }

        #endregion "override methods"
    }
}
