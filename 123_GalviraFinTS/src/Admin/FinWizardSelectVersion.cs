/*
 * Wizard page where the user picks the HBCI/FinTS protocol version and the security profile for
 * the contact being set up. On activation, each value comes from the contact, or from a wizard
 * suggestion when the contact has none, and is shown in one of two drop-down lists. On Next, both
 * selections are written back to the contact. Changing the version list resets the profile list to
 * the suggested profile, but only while the contact has no profile version of its own. If either
 * value differs from what the contact held on activation, the bank keys are deleted and the wizard
 * is marked as changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Galvira.FinTS.Forms;

namespace Galvira.FinTS.Admin
{
    public class FinWizardSelectVersion : FinWizardPanel
    {
        private Label m_aVersionLabel;
        private Label m_aVersionSubLabel;
        private ComboBox m_aVersionComboBox;
        private Label m_aProfileLabel;
        private Label m_aProfileSubLabel;
        private ComboBox m_aProfileComboBox;

        /// <summary>
        /// Contact values captured in OnPanelActivate and compared in OnPanelNext to detect an
        /// edit.
        /// </summary>
        private int m_nInitialFinTSVersion;
        private int m_nInitialSecProcVersion;

        public FinWizardSelectVersion()
            : base("HBCI/FinTS-Version und Sicherheitsprofil",
            "Wählen Sie die gewünschte HBCI/FinTS-Version und (wenn erforderlich) das HBCI Sicherheitsprofil. Übernehmen Sie im Zweifelsfall die Voreinstellung!")
        {
            m_aVersionLabel = new Label();
            m_aVersionSubLabel = new Label();
            m_aVersionComboBox = new ComboBox();
            m_aProfileLabel = new Label();
            m_aProfileSubLabel = new Label();
            m_aProfileComboBox = new ComboBox();
            m_aVersionLabel.Font = FinUI.SubHeadingTextFont; m_aVersionLabel.ForeColor = FinUI.SubHeadingTextColor;
            m_aVersionLabel.Bounds = new Rectangle(48, 80, 404, 24);
            m_aVersionLabel.Text = "HBCI/FinTS-Version des Banksystems";
            m_aVersionSubLabel.Font = FinUI.FormFont; m_aVersionSubLabel.ForeColor = FinUI.BodyTextColor;
            m_aVersionSubLabel.Bounds = new Rectangle(48, 104, 404, 32);
            m_aVersionSubLabel.Text = "Wählen Sie die HBCI- oder FinTS-Version des Banksystems Ihres Kreditinstituts.";
            m_aVersionComboBox.Font = FinUI.FormFont; m_aVersionComboBox.ForeColor = FinUI.ControlForeColor;
            m_aVersionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_aVersionComboBox.Bounds = new Rectangle(48, 136, 404, 20);
            // Item order is the index mapping used by _FillInVersion and _ReadOutVersion.
            // Inserting or reordering entries means changing both switches.
            m_aVersionComboBox.Items.AddRange(new object[] { "HBCI 2.0.1", "HBCI 2.1", "HBCI 2.2", "FinTS 3.0" });
            m_aProfileLabel.Font = FinUI.SubHeadingTextFont; m_aProfileLabel.ForeColor = FinUI.SubHeadingTextColor;
            m_aProfileLabel.Bounds = new Rectangle(48, 168, 404, 24);
            m_aProfileLabel.Text = "HBCI Sicherheitsprofil";
            m_aProfileSubLabel.Font = FinUI.FormFont; m_aProfileSubLabel.ForeColor = FinUI.BodyTextColor;
            m_aProfileSubLabel.Bounds = new Rectangle(48, 192, 404, 32);
            m_aProfileSubLabel.Text = "Wählen Sie (falls erforderlich) das gewünschte HBCI Sicherheitsprofil.";
            m_aProfileComboBox.Font = FinUI.FormFont; m_aProfileComboBox.ForeColor = FinUI.ControlForeColor;
            m_aProfileComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // The profile list stays empty here; _FillInSecProc fills it later, because its
            // entries depend on the contact's security procedure code.
            m_aProfileComboBox.Bounds = new Rectangle(48, 224, 404, 20);
            m_aVersionLabel.Parent = this;
            m_aVersionSubLabel.Parent = this;
            m_aVersionComboBox.Parent = this;
            m_aProfileLabel.Parent = this;
            m_aProfileSubLabel.Parent = this;
            m_aProfileComboBox.Parent = this;
            // Subscribed last, so nothing above fires the handler. It does fire on later index
            // changes, including the one made by _FillInVersion during activation.
            m_aVersionComboBox.SelectedIndexChanged += new EventHandler(VersionComboBox_SelectedIndexChanged);
        }

        // overrides:

        internal override void OnPanelActivate(FinWizardForm aWiz)
        {
            // Casting means this page works only inside a FinWizardNewContactForm; any other
            // wizard form raises InvalidCastException here.
            FinWizardNewContactForm aWizard = (FinWizardNewContactForm)aWiz;

            // update init values:
            m_nInitialFinTSVersion = aWiz.Contact.FinTSVersion;
            // Taken straight from the contact even when HaveFinTSVersion or
            // HaveSecurityProcVersion is false. Accepting a suggestion that differs from the
            // stored number therefore counts as a change in OnPanelNext.
            m_nInitialSecProcVersion = aWiz.Contact.SecurityProcVersion;

            int nFinTSVersion;
            if (aWiz.Contact.HaveFinTSVersion)
            {
                nFinTSVersion = aWiz.Contact.FinTSVersion;
            }
            else
            {
                nFinTSVersion = aWizard.SuggestFinTSVersion();
            }
            // Setting the index can run VersionComboBox_SelectedIndexChanged, which may already
            // fill the profile list. The explicit _FillInSecProc below then overwrites it with the
            // value chosen here.
            _FillInVersion(nFinTSVersion);

            int nSecProcVersion;
            if (aWiz.Contact.HaveSecurityProcVersion)
            {
                nSecProcVersion = aWiz.Contact.SecurityProcVersion;
            }
            else
            {
                // The suggestion depends on the version just chosen, so this step must follow the
                // version step.
                nSecProcVersion = aWizard.SuggestSecProcVersion(nFinTSVersion);
            }
            _FillInSecProc(aWiz.Contact.SecurityProcCode, nSecProcVersion);
            m_aVersionComboBox.Select();
            // Next is enabled unconditionally; every combination of selections is accepted.
            aWiz.NextEnabled = true;
        }

        internal override bool OnPanelNext(FinWizardForm aWiz)
        {
            FinWizardNewContactForm aWizard = (FinWizardNewContactForm)aWiz;

            // A version list with no selected item reads back as 220; see _ReadOutVersion.
            int nFinTSVersion = _ReadOutVersion();
            aWiz.Contact.FinTSVersion = nFinTSVersion;

            // Yields 0 when no profile is selected, for example when the procedure code is neither
            // DDV nor RDH.
            int nSecProcVersion = _ReadOutSecProc();
            aWiz.Contact.SecurityProcVersion = nSecProcVersion;

            // spot changes in contact:
            if (m_nInitialFinTSVersion != nFinTSVersion || m_nInitialSecProcVersion != nSecProcVersion)
            {
                // finanzdatenrelevante Kontaktdaten geändert:
                aWiz.Contact.DeleteBankKeys();
                // Bank keys are dropped whenever version or profile changed, e.g. moving from 220
                // to 300 with the same profile, and the change is recorded on the wizard.
                aWizard.ContactChanged = true;
            }

            // Never blocks navigation.
            return true;
        }

        private void VersionComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Uses the inherited WizardForm property rather than a parameter, with the same cast
            // requirement as OnPanelActivate.
            FinWizardNewContactForm aWizard = (FinWizardNewContactForm)WizardForm;

            // SecProc auf Standardwert voreinstellen:
            if (!aWizard.Contact.HaveSecurityProcVersion)
            {
                // Runs only while the contact has no stored profile version; a stored one is kept
                // across version changes. Example: switching to FinTS 3.0 refills the list with
                // the profile suggested for 300.
                int nSecProcVersion = aWizard.SuggestSecProcVersion(_ReadOutVersion());
                _FillInSecProc(aWizard.Contact.SecurityProcCode, nSecProcVersion);
            }
        }

        private void _FillInVersion(int nVersion)
        {
            // Unknown version numbers fall back to index 2 (HBCI 2.2). Example: 201 gives 0, 300
            // gives 3, 250 gives 2.
            int nSelInx = 2;
            switch (nVersion)
            {
                case 201:
                    nSelInx = 0; break;
                case 210:
                    nSelInx = 1; break;
                case 220:
                    nSelInx = 2; break;
                case 300:
                    nSelInx = 3; break;
            }
            m_aVersionComboBox.SelectedIndex = nSelInx;
        }

        private int _ReadOutVersion()
        {
            // Inverse of _FillInVersion. Index -1 (nothing selected) gives 220.
            int nVersion = 220;
            switch (m_aVersionComboBox.SelectedIndex)
            {
                case 0:
                    nVersion = 201; break;
                case 1:
                    nVersion = 210; break;
                case 2:
                    nVersion = 220; break;
                case 3:
                    nVersion = 300; break;
            }
            return nVersion;
        }

        private void _FillInSecProc(string sSecProcCode, int nSecProcVersion)
        {
            // Rebuilt from scratch on every call, so entries from an earlier procedure code never
            // remain.
            m_aProfileComboBox.Items.Clear();
            // Restores the list style, because the default branch below switches it to DropDown.
            m_aProfileComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            switch (sSecProcCode)
            {
                case "DDV":
                    m_aProfileComboBox.Items.Add("DDV-1");
                    m_aProfileComboBox.Enabled = true;
                    break;

                case "RDH":
                    // Adds RDH-1 through RDH-10, so item index n-1 holds RDH-n.
                    for (int iVers = 1; iVers <= 10; iVers++)
                    {
                        m_aProfileComboBox.Items.Add("RDH-" + iVers);
                    }
                    m_aProfileComboBox.Enabled = true;
                    break;

                default:
                    // DropDown style lets the box show free Text. For any other code the list
                    // stays empty and disabled.
                    m_aProfileComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                    m_aProfileComboBox.Text = "Nicht zutreffend";
                    m_aProfileComboBox.Enabled = false;
                    break;
            }
            // Profile version n selects index n-1 when n fits the list. Example: RDH with version
            // 4 selects "RDH-4" at index 3. Version 11, DDV with version 2, or version 0 all give
            // index -1 (no selection).
            if (nSecProcVersion <= m_aProfileComboBox.Items.Count)
            {
                m_aProfileComboBox.SelectedIndex = nSecProcVersion - 1;
            }
            else
            {
                m_aProfileComboBox.SelectedIndex = -1;
            }
        }

        private int _ReadOutSecProc()
        {
            // Index 3 reads as version 4; no selection (-1) reads as 0.
            return m_aProfileComboBox.SelectedIndex + 1;
        }
    }
}
