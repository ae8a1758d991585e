using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.EmbeddedProcess
{
    /// <summary>
    /// Borderless, icon-less child form that runs inside the host process's panel; it tells the
    /// host its window handle once it loads.
    /// </summary>
    [DesignerCategoryAttribute("code")]
    public class EmbeddedBaseForm : Form
    {

        #region "Konstruktoren"
        /// <summary>
        /// Only reachable through the protected constructor, so every instance has a host process
        /// and message handle.
        /// </summary>
        private EmbeddedBaseForm() {
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;

            // Standarteinstellungen:
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            // TopLevel false lets the host reparent this window into its own panel instead of
            // treating it as a separate top-level window.
            this.TopLevel = false;

            Text = "eingebetteter vallalia.rewe Prozess";
        }
        /// <summary>
        /// The process and handle identify the host; the handle is the window that receives
        /// MsgEmmbeddedMainWindow on load.
        /// </summary>
        protected EmbeddedBaseForm(System.Diagnostics.Process embeddedInProcess, IntPtr embeddedInMsgHandle)
            : this() {
            if (embeddedInProcess == null) throw new ArgumentNullException("embeddedInProcess");
            this.EmbeddedInProcess = embeddedInProcess;
            this.EmbeddedInMsgHandle = embeddedInMsgHandle;

            // Windows-Botschaften sollten auf jeden Fall registriert sein, da diese beim Laden des Fensters verschickt werden,
            // Falls die Registrierung noch nicht erfolgt ist, wird diese jetzt nachgeholt…
            if(EmbeddedMessageKeys.RegisteredMessages == false)
            {
                // Registration must happen before OnLoad, because OnLoad sends the registered
                // message id.
                EmbeddedMessageKeys.RegisterMessages();
            }

            // Windows-Botschaften sollten auf jeden Fall registriert sein, da MsgEmmbeddedMainWindow versendet beim Laden des Fensters werden soll.
            if (EmbeddedMessageKeys.MsgEmmbeddedMainWindow == 0) {
                // A zero id means registration failed; sending message 0 would not reach the
                // host's handler, so construction stops here.
                throw new InvalidOperationException("Windowsnachricht für die Anforderung des eingebetteten MainWindow wurde nicht erfolgreich registriert.");
            }
        }
        #endregion


        #region "Eigenschaften + Variablen"
        protected System.Diagnostics.Process EmbeddedInProcess {
            get;
            private set;
        }
        protected IntPtr EmbeddedInMsgHandle {
            get;
            private set;
        }
        #endregion


        #region "API-Defs"

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        protected static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        #endregion


        #region "Konstanten"

        protected const int WM_COPYDATA = 0x4A;

        #endregion


        #region "Methoden"

        // (Plausible) Delegates und Events einsetzen, falls spezielle Aktionen beim "empfangen" von Windows-Nachrichten erfolgen sollen.
        // Ansonsten (Standardfall) überschreiben, wenn Windows-Botschaften empfangen werden.
        protected virtual void MessageReceived(ref System.Windows.Forms.Message msg) {}

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // Sendet beim Laden des Fensters eine Botschaft mit EmmbeddedMainWindow-Meldung
            if (!DesignMode) {
                // wParam carries this form's handle so the host can reparent and resize it;
                // skipped in the designer, where no host exists.
                SendMessage(this.EmbeddedInMsgHandle, EmbeddedMessageKeys.MsgEmmbeddedMainWindow, this.Handle, IntPtr.Zero);
            }
        }


        /// <summary>
        /// Passes everything to the base class, then to MessageReceived.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m) {
            base.WndProc(ref m);
            MessageReceived(ref m);
        }
        #endregion


    }

}
