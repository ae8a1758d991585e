/*
 * Login form that sends a number and password to UserAgent.LogInUser and closes with
 * DialogResult.OK on success. It also listens to agent.UserChanged, so a login made elsewhere
 * while it is open closes it with OK. Around its own attempt it detaches that handler,
 * re-attaching it unless the result is OK. In etlMode a bound combo box replaces the text box, is
 * filled when the form is shown and is preselected from a registry value.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Security.Principal;
using System.Windows.Forms;
using Vallalia.Interop;
using Microsoft.Win32;

namespace Vallalia.Security
{
    internal partial class UserLoginDialog : Form
    {
        /// <summary>
        /// Set once from IsETLLizenz; it decides which input control is visible and how
        /// loginButton_Click reads the number.
        /// </summary>
        private readonly bool etlMode;
        private UserAgent agent;
        /// <summary>
        /// Counts AccessDeniedException failures; the third one cancels the dialog.
        /// </summary>
        private int retries;
        /// <summary>
        /// Current Windows user; it stays null when the identity could not be read and is sent only
        /// when the auto-login box is checked.
        /// </summary>
        private SecurityIdentifier sid;

        private UserLoginDialog()
        {
            InitializeComponent();

            // Replaces the designer font after InitializeComponent with the system message box
            // font.
            Font = SystemFonts.MessageBoxFont;

            WindowsIdentity id;
            try
            {
                id = WindowsIdentity.GetCurrent();
                sid = id.User;
                toolTip.SetToolTip(autoLoginCheckBox, String.Format("Windows Benutzer {0} mit dem Sachbearbeiter verknüpfen", id.Name));
            }
            catch (Exception x)
            {
                Trace.TraceError("Windows-Benutzer konnte nicht ermittelt werden: {0}", x);
                // Any failure reading the identity leaves sid null and disables auto-login.
                autoLoginCheckBox.Enabled = false;
            }
        }

        internal UserLoginDialog(UserAgent agent, IWin32Window parent)
            : this()
        {
            this.agent = agent;
            // Dispose in the designer file detaches this handler.
            agent.UserChanged += OnLoggedInUserChanged;

            bool showInTaskbar;
            FormStartPosition startPosition;
            NativeMethods.CheckOwner(parent, out showInTaskbar, out startPosition);
            StartPosition = startPosition;
            ShowInTaskbar = showInTaskbar;

            // The box stays disabled when the Windows identity could not be read, leaving
            // sid null.
            autoLoginCheckBox.Enabled = agent.IsUserLoginActive && sid != null;
            Text += " (" + agent.Laufwerk + ")";

            // The wrapper is disposed right after the single licence query.
            using (var cs = new VallaliaMenueWrapper())
            {
                etlMode = cs.IsETLLizenz(agent.Laufwerk);
            }
            // Both controls sit at the same position, so exactly one of them is visible.
            userTextBox.Visible = !etlMode;
            sbComboBox.Visible = etlMode;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Refresh();

            // Loading runs after Refresh, so the form is already painted while the list is
            // fetched.
            if (etlMode)
                LoadSachbearbeiter();

            Activate();
        }

        private void LoadSachbearbeiter()
        {
            try
            {
                var sbList = agent.Client.GetSachbearbeiterList();
                // sort ascending by Nummer
                sbList.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
                bindingSource.DataSource = sbList;

                // Clearing text and index after binding leaves no entry selected unless the
                // registry value matches one.
                sbComboBox.Text = String.Empty;
                sbComboBox.SelectedIndex = -1;

                var regNr = GetSbFromRegistry();
                // 0 means no stored number; a number not in the list makes FindIndex return -1,
                // which leaves nothing selected.
                if (regNr > 0)
                    sbComboBox.SelectedIndex = sbList.FindIndex(x => x.Nummer == regNr);

                sbComboBox.SelectAll();
                // Focus moves to the password box only when an entry was preselected.
                if (sbComboBox.SelectedIndex > -1)
                    passwordTextBox.Focus();
            }
            catch (Exception x)
            {
                // On failure the list stays empty, but a typed number is still parsed on login.
                MessageBox.Show(this, x.Message, "Sachbearbeiter einlesen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void OnLoggedInUserChanged(object sender, UserChangedEventArgs e)
        {
            // Only an event carrying an account closes the dialog; a null account leaves it open.
            if (e.Account != null)
                DialogResult = DialogResult.OK;
        }

        [DebuggerNonUserCode]
        private void buttonPanel_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawLine(SystemPens.ButtonShadow, 0, 0, buttonPanel.Width, 0);
        }

        private void loginButton_Click(object sender, EventArgs e)
        {
            int sbnr;
            if (etlMode)
            {
                // SelectedValue holds the selected entry's Nummer; without a selection the typed
                // text is parsed, e.g. "12" gives 12, and unparsable text leaves 0, which fails
                // the check below.
                if (sbComboBox.SelectedValue is int)
                    sbnr = (int)sbComboBox.SelectedValue;
                else
                    Int32.TryParse(sbComboBox.Text, out sbnr);

                if (sbnr < 1)
                {
                    MessageBox.Show(this, "Geben Sie bitte Ihre Sachbearbeiternummer ein oder wählen Sie einen Sachbearbeiter aus.", "Anmelden", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            else
            {
                // Only a failed parse is rejected here; zero or negative numbers are passed on to
                // LogInUser.
                if (!Int32.TryParse(userTextBox.Text, out sbnr))
                {
                    MessageBox.Show(this, "Geben Sie bitte Ihre Sachbearbeiternummer ein.", "Anmelden", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                // Detached during the attempt so only the code below decides the result; finally
                // re-attaches it unless the result is OK.
                agent.UserChanged -= OnLoggedInUserChanged;

                bool saved;
                var user = agent.LogInUser(
                    sbnr,
                    passwordTextBox.Text,
                    (autoLoginCheckBox.Checked ? sid : null),
                    out saved);

                if (user == null)
                {
                    // A null user goes through the AccessDeniedException path and counts as a
                    // retry.
                    throw new AccessDeniedException("Sachbearbeiternummer oder Kennwort falsch.");
                }
                else if (autoLoginCheckBox.Checked && !saved)
                {
                    // The login succeeded but the Windows link was not saved, so the dialog still
                    // closes with OK.
                    MessageBox.Show(this,
                        @"Sie wurden erfolgreich angemeldet, die automatische Anmeldung kann jedoch erst verwendet werden, nach dem eine Basiseinrichtung durchgeführt wurde.",
                        "Automatische Anmeldung nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                DialogResult = DialogResult.OK;
            }
            catch (LicenceExhaustedException x)
            {
                MessageBox.Show(this, x.Message, "Zugriff verweigert", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // An exhausted licence closes the dialog at once, without retries.
                DialogResult = DialogResult.Cancel;
            }
            catch (AccessDeniedException x)
            {
                MessageBox.Show(this, x.Message, "Zugriff verweigert", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Pre-increment: failures one and two keep the dialog open, and the third sets
                // retries to 3 and cancels.
                if (++retries > 2)
                    DialogResult = DialogResult.Cancel;
            }
            catch (Exception x)
            {
                // Other errors neither count as a retry nor close the dialog.
                MessageBox.Show(this, x.Message, "Anmeldung kann nicht durchgeführt werden", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                if (DialogResult != DialogResult.OK)
                    agent.UserChanged += OnLoggedInUserChanged;

                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns 0 when the key or value is missing, not a string, empty or not an integer; a
        /// stored "0042" gives 42.
        /// </summary>
        private static int GetSbFromRegistry()
        {
            using (var key = Registry.CurrentUser.OpenSubKey("Software\\vallalia\\Allgemein"))
            {
                if (key == null)
                    return 0;

                var value = key.GetValue("Sachbearbeiter") as string;
                if (String.IsNullOrEmpty(value))
                    return 0;

                int sbnr;
                return (Int32.TryParse(value, out sbnr) ? sbnr : 0);
            }
        }
    }
}
