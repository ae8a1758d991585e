/*
 * Shows the address stored under one Adresscode, lets the user choose the Mandantentyp, checks the
 * address and then imports it as a Person on a BackgroundWorker through a PersonImporter. OnShown
 * loads and displays the address, then requires any pending master-data update to be applied, or
 * the dialog closes. The import button sets the type and runs CheckAdressen. If the check fails,
 * the dialog switches to an error view from which the user may still import. The worker's result
 * is a dictionary; the completion handler looks up the Adresscode in it, fills ImportedPerson and
 * ImportSuccessful, and always closes the form, so callers read both properties after the dialog
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Vallalia.Common;
using Vallalia.Stamm;
using DrariRia.Update;

namespace DrariRia.Import
{
    /// <summary>
    /// Asynchronous importer of a person (Mandant) for a given Adresscode
    /// </summary>
    public sealed class MandantUebernahmeDialog : PositionedForm
    {
        readonly string _laufwerk;
        readonly string _adresscode;
        readonly Firma _firma;

        /// <summary>
        /// Created once in the constructor and owned by the dialog; Dispose releases it.
        /// </summary>
        readonly PersonImporter _pi;
        /// <summary>
        /// Filled by LoadAdresscode in OnShown; importButton_Click overwrites its Mandantentyp
        /// before checking and importing it.
        /// </summary>
        MandantenAdresse _mdAdr;
        /// <summary>
        /// Set only by the completion handler, through TryGetValue, so it stays null when the
        /// result has no entry for _adresscode.
        /// </summary>
        Person _importedPerson;
        bool _importSuccessful;

        IContainer components;
        Panel buttonPanel;
        Button abbrechenBN;
        Button importBN;
        RadioButton personRadioButton;
        RadioButton unternehmenRadioButton;
        Panel auswahlPanel;
        Panel selectAdressPanel;
        FehlerControl fehlerControl;
        Panel errorButtonPanel;
        Button errorAbbrechenBN;
        Button errorImportBN;
        BackgroundWorker importBW;
        BackgroundWorker createLinkBW;
        AdressenPanel adressenPanel;
        Label uebernehmenalsLB;
        RadioButton einzelunternehmenRadioButton;
        
        public MandantUebernahmeDialog(string laufwerk, Firma firma, string adresscode)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            _laufwerk = laufwerk;
            _firma = firma;
            _adresscode = adresscode;

            if (_pi == null)
            {
                _pi = new PersonImporter(laufwerk, firma);
            }
        }
        
        public Person ImportedPerson
        {
            get { return _importedPerson; }
            set { _importedPerson = value; }
        }
        
        public bool ImportSuccessful
        {
            get { return _importSuccessful; }
            set { _importSuccessful = value; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Throws ArgumentException when no address exists, which leaves OnShown before the
            // update check runs.
            LoadAdresscode();            

            if (Updater.IstUpdateNotwendig(_laufwerk))
            {
                var antwort = MessageBox.Show(this, @"Es liegen geänderte Stammdaten vor (Banken, Finanzämter...). Bevor die Übernahme gestartet werden kann, müssen diese aktualisiert werden. Möchten Sie die Aktualisierung jetzt starten?", @"Update verfügbar", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (antwort == DialogResult.Yes)
                {
                    Updater.ShowUpdateDialog(_laufwerk);
                    // Checked again because the update dialog may end without applying the update,
                    // for example when it is cancelled; the import cannot start until it is
                    // applied.
                    if (Updater.IstUpdateNotwendig(_laufwerk))
                    {
                        Close();
                    }
                }
                else
                {
                    Close();
                }
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Prevents closing while a worker runs. The completion handler calls Close itself once
            // the worker is no longer busy.
            if (importBW.IsBusy || createLinkBW.IsBusy)
            {
                MessageBox.Show("Eine Person wird aktualisiert/importiert. Sobald der Prozess endet, schließt sich das Fenster automatisch.", "Mandanten- und Adressenübernahme", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }

            base.OnClosing(e);
        }

        // loads MandantenAdresse for given Adresscode
        void LoadAdresscode()
        {
            _mdAdr = _pi.LoadMandantenAdresse(_adresscode, false);
            if (_mdAdr == null)
            {
                throw new ArgumentException("Zu dem angegebenen Adresscode: " + _adresscode + " wurde keine Adresse gefunden.");
            }

            adressenPanel.DisplayAdresse(_mdAdr);
        }

        public void StartImport()
        {
            try
            {
                // _mdAdr is null only before OnShown has loaded it, because LoadAdresscode throws
                // instead of leaving it null; in that case this public method does nothing.
                if (_mdAdr != null)
                {
                    UseWaitCursor = true;
                    
                    // The worker argument is an object array whose first element is this list, and
                    // importBW_DoWork unpacks exactly that shape.
                    var collection = new AdressenList<MandantenAdresse> { _mdAdr };

                    importBW.RunWorkerAsync(new object[] { collection });
                    DisableControls();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(ex);
            }
        }
        
        void importBW_DoWork(object sender, DoWorkEventArgs e)
        {
            var collection = (AdressenList<MandantenAdresse>)((object[])e.Argument)[0];
            // Runs on the worker thread with no progress delegate. The returned Dictionary<string,
            // Person> becomes e.Result for the completion handler.
            e.Result = _pi.CreatePerson(collection, true, (ProgressChangedDelegate)null);
        }

        void importBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ExceptionHandler.Show(e.Error);
            }
            else
            {
                var kolek = (Dictionary<string, Person>)e.Result;
                // With a result keyed {"A1": p} and _adresscode "A1", the import succeeds and
                // ImportedPerson is p; with any other key, success is false and ImportedPerson is
                // null.
                _importSuccessful = kolek.TryGetValue(_adresscode, out _importedPerson);
                EnableControls();
            }

            UseWaitCursor = false;
            // Reached after both success and error, so the dialog never stays open after an import
            // attempt.
            Close();
        }

        /// <summary>
        /// Replaces the address view and its buttons with the error list and the error buttons,
        /// which start hidden.
        /// </summary>
        void ShowErrorPanel()
        {
            selectAdressPanel.Visible = false;
            fehlerControl.Visible = true;
            errorButtonPanel.Visible = true;
            buttonPanel.Visible = false;
        }

        void importButton_Click(object sender, EventArgs e)
        {
            // The three radio buttons share auswahlPanel, so at most one is checked, but none is
            // checked when the dialog opens.
            if (!personRadioButton.Checked && !unternehmenRadioButton.Checked && !einzelunternehmenRadioButton.Checked)
            {
                MessageBox.Show(@"Um den Import starten zu können, müssen Sie zuerst 'Übernehmen als' ('Person', 'Unternehmen' oder Einzelunternehmen) festlegen.", "Mandanten- und Adressenübernahme", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (personRadioButton.Checked == true)
            {
                _mdAdr.Mandantentyp = Mandantentyp.Person;
            }
            else if (unternehmenRadioButton.Checked == true)
            {
                _mdAdr.Mandantentyp = Mandantentyp.Unternehmen;
            }
            else if (einzelunternehmenRadioButton.Checked == true)
            {
                _mdAdr.Mandantentyp = Mandantentyp.Einzelunternehmen;
            }

            if (_mdAdr.Mandantentyp == Mandantentyp.Keine)
            {
                MessageBox.Show(this, @"Kein Mandantentyp angegeben. Wählen Sie einen Mandantentyp aus.", "Mandantentyp", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            
            var collection = new List<MandantenAdresse>() { _mdAdr };

            // On failure the problems are listed, but errorImportBN can still start the import,
            // which skips this check.
            if (_pi.CheckAdressen(collection) == false)
            {
                ShowErrorPanel();
                fehlerControl.ShowFehler(collection);

                // When the address is a Mandant whose folder is not reachable, importing is
                // blocked and only cancelling remains.
                if (_mdAdr.IsMandant && _mdAdr.MdOrdnerErreichbar == false)
                {
                    errorImportBN.Enabled = false;
                }
            }
            else
            {
                StartImport();
            }
        }

        void errorImportBN_Click(object sender, EventArgs e)
        {
            // Imports without calling CheckAdressen again, despite the errors that were listed.
            StartImport();
        }

        void abbrechenBN_Click(object sender, EventArgs e)
        {
            Close();
        }

        void DisableControls()
        {
            // Everything stays disabled until the worker completes, because the dialog closes
            // right after that.
            selectAdressPanel.Enabled = false;
            fehlerControl.Enabled = false;
            buttonPanel.Enabled = false;
            errorButtonPanel.Enabled = false;
        }

        void EnableControls()
        {
            selectAdressPanel.Enabled = true;
            fehlerControl.Enabled = true;
            buttonPanel.Enabled = true;
            errorButtonPanel.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (_pi != null)
            {
                _pi.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both Abbrechen buttons share abbrechenBN_Click. Only importBW gets DoWork and
        /// RunWorkerCompleted handlers here.
        /// </summary>
        void InitializeComponent()
        {
            auswahlPanel = new Panel();
            uebernehmenalsLB = new Label();
            personRadioButton = new RadioButton();
            unternehmenRadioButton = new RadioButton();
            buttonPanel = new Panel();
            abbrechenBN = new Button();
            importBN = new Button();
            selectAdressPanel = new Panel();
            adressenPanel = new AdressenPanel();
            errorButtonPanel = new Panel();
            errorAbbrechenBN = new Button();
            errorImportBN = new Button();
            importBW = new BackgroundWorker();
            createLinkBW = new BackgroundWorker();
            fehlerControl = new FehlerControl();
            einzelunternehmenRadioButton = new RadioButton();
            auswahlPanel.SuspendLayout();
            buttonPanel.SuspendLayout();
            selectAdressPanel.SuspendLayout();
            errorButtonPanel.SuspendLayout();
            SuspendLayout();
            // 
            // auswahlPanel
            // 
            auswahlPanel.AutoSize = true;
            auswahlPanel.Controls.Add(uebernehmenalsLB);
            auswahlPanel.Controls.Add(personRadioButton);
            auswahlPanel.Controls.Add(einzelunternehmenRadioButton);
            auswahlPanel.Controls.Add(unternehmenRadioButton);
            auswahlPanel.Dock = DockStyle.Top;
            auswahlPanel.Location = new Point(0, 128);
            auswahlPanel.Name = "auswahlPanel";
            auswahlPanel.Size = new Size(474, 83);
            auswahlPanel.TabIndex = 6;
            // 
            // uebernehmenalsLB
            // 
            uebernehmenalsLB.AutoSize = true;
            uebernehmenalsLB.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            uebernehmenalsLB.Location = new Point(4, 19);
            uebernehmenalsLB.Name = "uebernehmenalsLB";
            uebernehmenalsLB.Size = new Size(102, 13);
            uebernehmenalsLB.TabIndex = 9;
            uebernehmenalsLB.Text = "Übernehmen als:";
            // 
            // personRadioButton
            // 
            personRadioButton.AutoSize = true;
            personRadioButton.Location = new Point(112, 17);
            personRadioButton.Name = "personRadioButton";
            personRadioButton.Size = new Size(58, 17);
            personRadioButton.TabIndex = 2;
            personRadioButton.Text = "Person";
            personRadioButton.UseVisualStyleBackColor = true;
            // 
            // unternehmenRadioButton
            // 
            unternehmenRadioButton.AutoSize = true;
            unternehmenRadioButton.Location = new Point(112, 40);
            unternehmenRadioButton.Name = "unternehmenRadioButton";
            unternehmenRadioButton.Size = new Size(89, 17);
            unternehmenRadioButton.TabIndex = 7;
            unternehmenRadioButton.Text = "Unternehmen";
            unternehmenRadioButton.UseVisualStyleBackColor = true;
            // 
            // buttonPanel
            // 
            buttonPanel.AutoSize = true;
            buttonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonPanel.Controls.Add(abbrechenBN);
            buttonPanel.Controls.Add(importBN);
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.Location = new Point(0, 215);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Size = new Size(474, 37);
            buttonPanel.TabIndex = 6;
            // 
            // abbrechenBN
            // 
            abbrechenBN.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            abbrechenBN.Location = new Point(296, 7);
            abbrechenBN.Name = "abbrechenBN";
            abbrechenBN.Size = new Size(80, 23);
            abbrechenBN.TabIndex = 1;
            abbrechenBN.Text = "Abbrechen";
            abbrechenBN.UseVisualStyleBackColor = true;
            abbrechenBN.Click += abbrechenBN_Click;
            // 
            // importBN
            // 
            importBN.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            importBN.Location = new Point(382, 7);
            importBN.Name = "importBN";
            importBN.Size = new Size(80, 23);
            importBN.TabIndex = 0;
            importBN.Text = "Übernehmen";
            importBN.UseVisualStyleBackColor = true;
            importBN.Click += importButton_Click;
            // 
            // selectAdressPanel
            // 
            selectAdressPanel.AutoSize = true;
            selectAdressPanel.Controls.Add(auswahlPanel);
            selectAdressPanel.Controls.Add(adressenPanel);
            selectAdressPanel.Dock = DockStyle.Fill;
            selectAdressPanel.Location = new Point(0, 0);
            selectAdressPanel.Name = "selectAdressPanel";
            selectAdressPanel.Size = new Size(474, 215);
            selectAdressPanel.TabIndex = 9;
            // 
            // adressenPanel
            // 
            adressenPanel.AutoSize = true;
            adressenPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            adressenPanel.Dock = DockStyle.Top;
            adressenPanel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            adressenPanel.Location = new Point(0, 0);
            adressenPanel.MinimumSize = new Size(200, 128);
            adressenPanel.Name = "adressenPanel";
            adressenPanel.Size = new Size(474, 128);
            adressenPanel.TabIndex = 7;
            // 
            // errorButtonPanel
            // 
            errorButtonPanel.AutoSize = true;
            errorButtonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            errorButtonPanel.Controls.Add(errorAbbrechenBN);
            errorButtonPanel.Controls.Add(errorImportBN);
            errorButtonPanel.Dock = DockStyle.Bottom;
            errorButtonPanel.Location = new Point(0, 252);
            errorButtonPanel.Name = "errorButtonPanel";
            errorButtonPanel.Size = new Size(474, 37);
            errorButtonPanel.TabIndex = 7;
            errorButtonPanel.Visible = false;
            // 
            // errorAbbrechenBN
            // 
            errorAbbrechenBN.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            errorAbbrechenBN.Location = new Point(296, 7);
            errorAbbrechenBN.Name = "errorAbbrechenBN";
            errorAbbrechenBN.Size = new Size(80, 23);
            errorAbbrechenBN.TabIndex = 1;
            errorAbbrechenBN.Text = "Abbrechen";
            errorAbbrechenBN.UseVisualStyleBackColor = true;
            errorAbbrechenBN.Click += abbrechenBN_Click;
            // 
            // errorImportBN
            // 
            errorImportBN.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            errorImportBN.Location = new Point(382, 7);
            errorImportBN.Name = "errorImportBN";
            errorImportBN.Size = new Size(80, 23);
            errorImportBN.TabIndex = 0;
            errorImportBN.Text = "Übernehmen";
            errorImportBN.UseVisualStyleBackColor = true;
            errorImportBN.Click += errorImportBN_Click;
            // 
            // importBW
            // 
            importBW.WorkerReportsProgress = true;
            importBW.DoWork += importBW_DoWork;
            importBW.RunWorkerCompleted += importBW_RunWorkerCompleted;
            // 
            // fehlerControl
            // 
            fehlerControl.Dock = DockStyle.Top;
            fehlerControl.Location = new Point(0, 0);
            fehlerControl.Name = "fehlerControl";
            fehlerControl.Size = new Size(474, 95);
            fehlerControl.TabIndex = 2;
            fehlerControl.Visible = false;
            fehlerControl.VisibleFehlerHandling = false;
            // 
            // einzelunternehmenRadioButton
            // 
            einzelunternehmenRadioButton.AutoSize = true;
            einzelunternehmenRadioButton.Location = new Point(112, 63);
            einzelunternehmenRadioButton.Name = "einzelunternehmenRadioButton";
            einzelunternehmenRadioButton.Size = new Size(115, 17);
            einzelunternehmenRadioButton.TabIndex = 7;
            einzelunternehmenRadioButton.Text = "Einzelunternehmen";
            einzelunternehmenRadioButton.UseVisualStyleBackColor = true;
            // 
            // MandantUebernahmeDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(474, 289);
            Controls.Add(fehlerControl);
            Controls.Add(selectAdressPanel);
            Controls.Add(buttonPanel);
            Controls.Add(errorButtonPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimumSize = new Size(480, 150);
            Name = "MandantUebernahmeDialog";
            ShowIcon = false;
            Text = "Mandanten- und Adressenübernahme";
            auswahlPanel.ResumeLayout(false);
            auswahlPanel.PerformLayout();
            buttonPanel.ResumeLayout(false);
            selectAdressPanel.ResumeLayout(false);
            selectAdressPanel.PerformLayout();
            errorButtonPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
