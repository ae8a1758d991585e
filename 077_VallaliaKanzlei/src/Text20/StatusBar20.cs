/*
 * Hosts a status bar whose type RuntimeLoader supplies at runtime, or a centered error label when
 * it cannot be loaded. SetText and SetVisibility pass their arguments unchanged to the loaded
 * ITxStatusBar and do nothing when loading failed, so callers need no null check of their own.
 * Dispose releases the loaded bar after the base control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Txt;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// Die StatusBar für den Report
    /// </summary>
    [Description("Die StatusBar für den Report")]
    [DesignerCategory("code")]
    public class StatusBar20 : System.Windows.Forms.Control
    {
        #region "private vars"
        /// <summary>
        /// Stays null when the type was missing, could not be created as a Control, or was not an
        /// ITxStatusBar.
        /// </summary>
        private ITxStatusBar internalControl = null;
        #endregion "private vars"

        #region "Constructor"

        /// <summary>
        /// Constructor
        /// </summary>
        public StatusBar20()
        {
            // Set to true only after the control is added and docked; any early return or
            // exception leaves it false.
            bool success = false;

            try
            {
                Type t = RuntimeLoader.GetTypeStatusBar();
                if (t == null) { return; }

                // The true argument lets Activator call a non-public parameterless constructor,
                // and a created object that is not a Control yields null here, which then fails
                // the interface check below.
                Control control = Activator.CreateInstance(t, true) as Control;

                internalControl = control as ITxStatusBar;
                if (internalControl == null) { return; }

                Controls.Add(control);
                control.Dock = DockStyle.Fill;

                success = true;



            }
            finally
            {
                // This runs on exceptions as well; the label is shown and the exception still
                // propagates.
                if (!success)
                {
                    Label label = new Label();
                    label.Text = "StatusBar konnte nicht geladen werden.";
                    label.TextAlign = ContentAlignment.MiddleCenter;
                    label.Dock = DockStyle.Fill;

                    Controls.Add(label);
                }
            }



		}
        #endregion "constructor"

        #region "properties"
        // -----------

        internal ITxStatusBar InternalControl
        {
            get
            {
                return internalControl;
            }
        }
        #endregion "properties"

        #region "methods"
        public void SetText(string columnText, string lineText, string pageCounterText, string pageText, string sectionCounterText, string sectionText)
        {
            // A silent no-op when the status bar did not load.
            if (internalControl == null) { return; }

            internalControl.SetText(columnText, lineText, pageCounterText, pageText, sectionCounterText, sectionText);
        }

        /// <summary>
        /// Each nullable flag is forwarded exactly as given, null included; nothing happens when no
        /// status bar was loaded.
        /// </summary>
        public void SetVisibility(bool? showColumn, bool? showKeyStates, bool? showLanguage, bool? showLine, bool? showPage, bool? showSection, bool? showSectionCounter, bool? showZoom, bool? showZoomTrackBar)
        {
            if (internalControl == null) { return; }

            internalControl.SetVisibility(showColumn, showKeyStates, showLanguage, showLine, showPage, showSection, showSectionCounter, showZoom, showZoomTrackBar);
        }

        #endregion "methods"

        #region "override methods"

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Runs after base.Dispose; the IsDisposed check keeps the bar from being disposed
            // twice, and the field is cleared only when this branch disposes it.
            if (disposing && this.internalControl != null && this.internalControl.IsDisposed == false)
            {
                this.internalControl.Dispose();
                this.internalControl = null;
            }

        }

        #endregion "override methods"
    }
}
