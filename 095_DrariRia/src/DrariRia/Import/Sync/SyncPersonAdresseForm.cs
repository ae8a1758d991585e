using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;

namespace DrariRia.Import.Sync
{
    /// <summary>
    /// Gleicht eine Person mit ihrer Adresse des Vorprogramms ab (der Adresscode ihrer Importinformation): "Alt nach Neu"
    /// übernimmt die Adresse in die Person (<see cref="PersonImporter.UpdatePerson(string, bool, bool)"/>), "Neu nach Alt"
    /// schreibt die Person in die Adresse (113 <see cref="PersonSyncManager.UpdateAdresse(Person, bool, out Vallalia.Stamm.Adresse, Vallalia.Stamm.AdressenSelektion[])"/>).
    /// Mit OK wird abgeglichen; <see cref="Direction"/> sagt, in welche Richtung.
    /// </summary>
    internal sealed class SyncPersonAdresseForm : Form
    {
        public enum SyncDirection
        {
            AltNachNeu,
            NeuNachAlt
        }

        private readonly string _laufwerk;
        private readonly Person _person;
        private RadioButton altNachNeuRadioButton;
        private RadioButton neuNachAltRadioButton;
        private Button okButton;
        private Button abbrechenButton;
        private Label hinweisLabel;

        public SyncPersonAdresseForm(string laufwerk, Person person)
        {
            _laufwerk = laufwerk ?? throw new ArgumentNullException(nameof(laufwerk));
            _person = person ?? throw new ArgumentNullException(nameof(person));
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            hinweisLabel.Text = $"Die Person {person.GetFullName()} wird mit der Adresse {person.ImportInformation?.Adresscode} abgeglichen.";
        }

        /// <summary>Die Richtung, in die abgeglichen wurde.</summary>
        public SyncDirection Direction
        {
            get { return altNachNeuRadioButton.Checked ? SyncDirection.AltNachNeu : SyncDirection.NeuNachAlt; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            string adresscode = _person.ImportInformation?.Adresscode;
            if (string.IsNullOrEmpty(adresscode))
            {
                MessageBox.Show(this, "Die Person ist mit keiner Adresse verknüpft.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                using (var pool = new ManagerPool(_laufwerk))
                {
                    if (Direction == SyncDirection.AltNachNeu)
                    {
                        pool.Firmen.TryGetValue(_person.ImportInformation.ImportFirmaId, out Firma firma);
                        using (var importer = new PersonImporter(_laufwerk, pool.Connection, firma))
                        {
                            importer.UpdatePerson(adresscode, false, true);
                        }
                    }
                    else
                    {
                        using (var sync = new PersonSyncManager(pool))
                        {
                            sync.UpdateAdresse(_person, false, adresscode, out _);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            hinweisLabel = new Label();
            altNachNeuRadioButton = new RadioButton();
            neuNachAltRadioButton = new RadioButton();
            okButton = new Button();
            abbrechenButton = new Button();
            SuspendLayout();
            // 
            // hinweisLabel
            // 
            hinweisLabel.Location = new Point(12, 9);
            hinweisLabel.Name = "hinweisLabel";
            hinweisLabel.Size = new Size(360, 32);
            // 
            // altNachNeuRadioButton
            // 
            altNachNeuRadioButton.AutoSize = true;
            altNachNeuRadioButton.Checked = true;
            altNachNeuRadioButton.Location = new Point(15, 48);
            altNachNeuRadioButton.Name = "altNachNeuRadioButton";
            altNachNeuRadioButton.TabIndex = 0;
            altNachNeuRadioButton.TabStop = true;
            altNachNeuRadioButton.Text = "Adresse in die Person übernehmen (alt nach neu)";
            // 
            // neuNachAltRadioButton
            // 
            neuNachAltRadioButton.AutoSize = true;
            neuNachAltRadioButton.Location = new Point(15, 72);
            neuNachAltRadioButton.Name = "neuNachAltRadioButton";
            neuNachAltRadioButton.TabIndex = 1;
            neuNachAltRadioButton.Text = "Person in die Adresse übernehmen (neu nach alt)";
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.Location = new Point(216, 106);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 2;
            okButton.Text = "OK";
            okButton.Click += okButton_Click;
            // 
            // abbrechenButton
            // 
            abbrechenButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            abbrechenButton.DialogResult = DialogResult.Cancel;
            abbrechenButton.Location = new Point(297, 106);
            abbrechenButton.Name = "abbrechenButton";
            abbrechenButton.Size = new Size(75, 23);
            abbrechenButton.TabIndex = 3;
            abbrechenButton.Text = "Abbrechen";
            // 
            // SyncPersonAdresseForm
            // 
            AcceptButton = okButton;
            CancelButton = abbrechenButton;
            ClientSize = new Size(384, 141);
            Controls.Add(hinweisLabel);
            Controls.Add(altNachNeuRadioButton);
            Controls.Add(neuNachAltRadioButton);
            Controls.Add(okButton);
            Controls.Add(abbrechenButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SyncPersonAdresseForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Person und Adresse abgleichen";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
