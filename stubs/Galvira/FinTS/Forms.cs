// Stand-in for the Windows Forms dialogs of the Galvira FinTS library's core (not served by any registry): the
// TAN procedure / TAN medium chooser, the optical TAN (HHD) challenge window, the contact wizard host and the trace
// listener that writes into the docket window. Plain working forms written from what 123_GalviraFinTS calls.
// Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Galvira.FinTS.Online;

namespace Galvira.FinTS.Forms
{
    /// <summary>Lets the user choose one item of a list (TAN procedure or TAN medium).</summary>
    public class FinTanProcForm : IFinTanProcForm, IFinTanMediaForm
    {
        public FinTanProcInfo GetTanProc(object aOwnerWindow, FinContact aContact, FinTanProcInfo[] vTanProcs)
        {
            if (vTanProcs == null || vTanProcs.Length == 0)
                return null;
            if (vTanProcs.Length == 1)
                return vTanProcs[0];
            int n = _Choose(aOwnerWindow as IWin32Window, "TAN-Verfahren wählen", Array.ConvertAll(vTanProcs, p => (object)p));
            return n < 0 ? null : vTanProcs[n];
        }

        public FinTanMedia GetTanMedia(object aOwnerWindow, FinContact aContact, FinTanMedia[] vTanMedias)
        {
            if (vTanMedias == null || vTanMedias.Length == 0)
                return null;
            if (vTanMedias.Length == 1)
                return vTanMedias[0];
            int n = _Choose(aOwnerWindow as IWin32Window, "TAN-Medium wählen", Array.ConvertAll(vTanMedias, p => (object)p));
            return n < 0 ? null : vTanMedias[n];
        }

        private static int _Choose(IWin32Window aOwner, string sCaption, object[] vItems)
        {
            using (var aForm = new Form { Text = sCaption, Width = 360, Height = 260, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
            {
                var aList = new ListBox { Dock = DockStyle.Fill };
                aList.Items.AddRange(vItems);
                aList.SelectedIndex = 0;
                var aOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                aForm.Controls.Add(aList);
                aForm.Controls.Add(aOk);
                aForm.AcceptButton = aOk;
                return aForm.ShowDialog(aOwner) == DialogResult.OK ? aList.SelectedIndex : -1;
            }
        }
    }

    /// <summary>An optical TAN challenge (HHD/UC): its start code and data as the TAN generator reads them.</summary>
    public class FinChallengeHHDUC
    {
        private FinChallengeHHDUC(string sData, string sVersion)
        {
            Data = sData;
            Version = sVersion;
        }

        public string Data { get; }
        public string Version { get; }

        public static FinChallengeHHDUC FromString(string sChallenge, string sVersion)
        {
            return sChallenge == null ? null : new FinChallengeHHDUC(sChallenge, sVersion);
        }

        public override string ToString() { return Data; }
    }

    /// <summary>The window beside the credential form that shows the optical TAN challenge.</summary>
    public class FinTanBeamerForm : Form
    {
        private readonly Label m_aLabel = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericMonospace, 11f) };
        private FinChallengeHHDUC m_aChallenge;

        public FinTanBeamerForm()
        {
            Text = "TAN-Generator";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(320, 140);
            ShowInTaskbar = false;
            Controls.Add(m_aLabel);
        }

        public FinChallengeHHDUC ChallengeHHDUC
        {
            get { return m_aChallenge; }
            set
            {
                m_aChallenge = value;
                m_aLabel.Text = value == null ? string.Empty : value.Data;
            }
        }
    }

    /// <summary>Writes trace output of the process into the docket window.</summary>
    public class FinDocketTraceListener : TraceListener
    {
        private readonly IFinDocket m_aDocket;

        public FinDocketTraceListener(IFinDocket aDocket)
        {
            m_aDocket = aDocket ?? throw new ArgumentNullException("aDocket");
        }

        public override void Write(string sMessage) { m_aDocket.TraceAppend(sMessage); }
        public override void WriteLine(string sMessage) { m_aDocket.TraceAppendLine(sMessage); }
    }
}

namespace Galvira.FinTS.Admin
{
    /// <summary>A wizard window: shows one panel at a time with Back/Next/Cancel, working on one contact.</summary>
    public class FinWizardForm : Form
    {
        private readonly Button m_aBack = new Button { Text = "< Zurück" };
        private readonly Button m_aNext = new Button { Text = "Weiter >" };
        private readonly Button m_aCancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
        private readonly FinWizardPanel[] m_vPanels;
        private int m_nPanel = -1;

        public FinWizardForm(FinContact aContact, params FinWizardPanel[] vPanels)
        {
            Contact = aContact ?? throw new ArgumentNullException("aContact");
            m_vPanels = vPanels;
            Text = "HBCI/FinTS Bankzugang";
            ClientSize = new Size(520, 380);
            var aButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            aButtons.Controls.AddRange(new Control[] { m_aCancel, m_aNext, m_aBack });
            Controls.Add(aButtons);
            CancelButton = m_aCancel;
            m_aBack.Click += (s, e) => _Show(m_nPanel - 1);
            m_aNext.Click += (s, e) =>
            {
                if (m_nPanel >= 0 && !m_vPanels[m_nPanel].OnPanelNext(this))
                    return;
                if (m_nPanel + 1 < m_vPanels.Length)
                    _Show(m_nPanel + 1);
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };
            Load += (s, e) => _Show(0);
        }

        public FinContact Contact { get; }

        public bool NextEnabled
        {
            get { return m_aNext.Enabled; }
            set { m_aNext.Enabled = value; }
        }

        private void _Show(int nPanel)
        {
            if (nPanel < 0 || nPanel >= m_vPanels.Length)
                return;
            if (m_nPanel >= 0)
            {
                m_vPanels[m_nPanel].OnPanelDeactivate(this);
                Controls.Remove(m_vPanels[m_nPanel]);
            }
            m_nPanel = nPanel;
            FinWizardPanel aPanel = m_vPanels[nPanel];
            aPanel.Dock = DockStyle.Fill;
            Controls.Add(aPanel);
            aPanel.BringToFront();
            aPanel.OnPanelEnter(this);
            aPanel.OnPanelActivate(this);
            m_aBack.Enabled = nPanel > 0;
            m_aNext.Text = nPanel + 1 < m_vPanels.Length ? "Weiter >" : "Fertig stellen";
        }
    }

    /// <summary>The wizard that sets up a new bank contact; it suggests protocol versions for the contact's medium.</summary>
    public class FinWizardNewContactForm : FinWizardForm
    {
        public FinWizardNewContactForm(FinContact aContact, params FinWizardPanel[] vPanels) : base(aContact, vPanels)
        {
        }

        /// <summary>Set when data that the bank keys depend on were changed.</summary>
        public bool ContactChanged { get; set; }

        /// <summary>FinTS 3.0 for PIN/TAN and chip cards; HBCI 2.2 for older RDH key files.</summary>
        public int SuggestFinTSVersion()
        {
            if (Contact.IsRDH && Contact.SecurityMediaType == FinSecurityMediaType.KeyFile && Contact.SecurityProcVersion > 0 && Contact.SecurityProcVersion < 3)
                return 220;
            return 300;
        }

        /// <summary>The security procedure version that goes with a FinTS version and the contact's procedure.</summary>
        public int SuggestSecProcVersion(int nFinTSVersion)
        {
            if (Contact.IsPinTan)
                return nFinTSVersion >= 300 ? 2 : 1;
            if (Contact.IsDDV)
                return 1;
            return nFinTSVersion >= 300 ? 10 : 2;
        }
    }
}
#endif
