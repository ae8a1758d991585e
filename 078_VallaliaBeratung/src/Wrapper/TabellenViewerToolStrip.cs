/*
 * Hosts a tool strip loaded by reflection from TabellenManager.GetAssembly, with
 * ShowOpenFrozenButton and ShowSaveFrozenButton set to false, and links it to a
 * TabellenViewerControl. Setting TabellenViewer hands the viewer's inner control, not the wrapper,
 * to the tool strip's own TabellenViewer property, so the two reflected controls are connected
 * directly. If loading fails, an error label fills the control instead.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Vallalia.Beratung.Wrapper
{
    /// <summary>
    /// Wrapper TabellenViewerToolStrip
    /// </summary>
    [DesignerCategory("code")]
    internal sealed class TabellenViewerToolStrip : Control
    {
        #region Fields (3)

        private ToolStrip internalToolStrip;
        private Type internalType;
        private TabellenViewerControl tabellenViewer;

        #endregion Fields
        #region Constructors (1)

        public TabellenViewerToolStrip()
        {
            bool initialized = false;
            string initializeError = "TabellenViewerToolStrip konnte nicht geladen werden.";

            try
            {
                Assembly asm = TabellenManager.GetAssembly();
                if (asm == null)
                    return;

                this.internalType = asm.GetType("Vallalia.Beratung.Manager.Viewer.TabellenViewerToolStrip");
                if (this.internalType == null)
                    return;

                // The as cast treats an instance that is not a ToolStrip like a missing type.
                this.internalToolStrip = Activator.CreateInstance(this.internalType) as ToolStrip;
                if (this.internalToolStrip == null)
                    return;

                this.Controls.Add(this.internalToolStrip);
                this.internalToolStrip.Dock = DockStyle.Fill;

                // Both properties are looked up by name. If either is missing, the resulting
                // exception lands in the catch block and the error label is shown.
                PropertyInfo showOpenFrozenButtonProp = this.internalType.GetProperty("ShowOpenFrozenButton");
                showOpenFrozenButtonProp.SetValue(this.internalToolStrip, false, null);

                PropertyInfo showSaveFrozenButtonProp = this.internalType.GetProperty("ShowSaveFrozenButton");
                showSaveFrozenButtonProp.SetValue(this.internalToolStrip, false, null);

                initialized = true;
            }
            catch (Exception ex)
            {
                // Unlike the viewer control, only the exception type name goes into the label
                // text, not its message.
                initializeError = "TabellenViewerToolStrip konnte nicht geladen werden. (" + ex.GetType().Name + ")";
            }
            finally
            {
                if (!initialized)
                {
                    Label errorLabel = new Label();
                    errorLabel.BorderStyle = BorderStyle.FixedSingle;
                    errorLabel.Text = initializeError;
                    errorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    errorLabel.Dock = DockStyle.Fill;
                    this.Controls.Add(errorLabel);
                }
            }
        }

        #endregion Constructors
        #region Properties (1)

        /// <summary>
        /// TabellenViewerControl fürs das das ToolStrip gilt
        /// </summary>
        [Description("TabellenViewerControl fürs das das ToolStrip gilt")]
        public TabellenViewerControl TabellenViewer
        {
            get { return this.tabellenViewer; }
            set
            {
                // Assigning the same viewer again does nothing; only a change is forwarded.
                if (this.tabellenViewer != value)
                {
                    this.tabellenViewer = value;
                    // Without a loaded tool strip the viewer is still stored and returned by the
                    // getter, but it is never forwarded.
                    if (this.internalToolStrip != null)
                    {
                        PropertyInfo tabellenViewerProp = this.internalType.GetProperty("TabellenViewer");
                        // A null viewer clears the link. A viewer whose own load failed supplies a
                        // null InternalControl, which also leaves the tool strip unlinked.
                        tabellenViewerProp.SetValue(this.internalToolStrip, value != null ? value.InternalControl : null, null);
                    }
                }
            }
        }

        #endregion Properties
        #region Methods (1)

        // Protected Methods (1) 

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" />, and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the tool strip is disposed here; the viewer reference is just dropped and
                // the viewer itself stays alive.
                if (this.internalToolStrip != null && !this.internalToolStrip.IsDisposed)
                    this.internalToolStrip.Dispose();

                this.internalToolStrip = null;
                this.internalType = null;
                this.tabellenViewer = null;
            }
            base.Dispose(disposing);
        }

        #endregion Methods
    }
}
