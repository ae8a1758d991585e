/*
 * Shows a dialog that hosts an edit control for a Mandant's MandantElster data. The constructor
 * records the current Changed flag of that data, and OnShown then hands the drive path and the
 * Mandant to the edit control. Pressing save does one of two things: it writes the data at once
 * through a MandantElsterManager when the form was built with saveDirectly, or it only sets
 * Changed to true for the caller to handle. Cancel puts back the Changed value recorded at
 * construction.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Config;
using DrariRia.Controls.Edit;
using Vallalia;

namespace DrariRia.Design
{
    /// <summary>
    /// Zeigt die Stammdaten für den Elster-Versand an.
    /// </summary>
    public class MandantElsterForm : Form
    {
        private System.ComponentModel.IContainer components;
        private EditMandantElsterControl editMandantElsterControl;
        private Button saveButton;
        private Button cancelButton;
        private readonly string laufwerk;
        private readonly Mandant mandant;
        /// <summary>
        /// Changed value of MandantElster at construction; stays false when MandantElster was null
        /// then.
        /// </summary>
        private readonly bool oldChanged;
        private HelpProvider helpProvider;
        /// <summary>
        /// True only through the three-argument constructor with saveDirectly set; otherwise saving
        /// only marks the data as changed.
        /// </summary>
        private readonly bool saveHere;



        /// <summary>
        /// Kontruktor
        /// </summary>
        public MandantElsterForm(string laufwerk, Mandant mandant)
        {
            InitializeComponent();

            // Work around -- Fonts funktioniert im Designer nicht
            Font = SystemFonts.MessageBoxFont;

            BackColor = VallaliaColorTable.StammBackColor;
            this.laufwerk = laufwerk;
            this.mandant = mandant;

            // MandantElster may be null, but mandant itself is dereferenced here and must not be.
            if (mandant.MandantElster != null)
            {
                oldChanged = mandant.MandantElster.Changed;
            }
        }

        /// <summary>
        ///     Konstruktor
        /// </summary>
        public MandantElsterForm(string laufwerk, Mandant mandant, bool saveDirectly)
        {
            InitializeComponent();

            // Work around -- Fonts funktioniert im Designer nicht
            Font = SystemFonts.MessageBoxFont;

            BackColor = VallaliaColorTable.StammBackColor;
            this.laufwerk = laufwerk;
            this.mandant = mandant;

            if (mandant.MandantElster != null)
            {
                oldChanged = mandant.MandantElster.Changed;
            }
            // The button persists immediately in this mode, so its label changes from the
            // designer's "&Übernehmen" to "Speichern".
            if (saveDirectly) saveButton.Text = "Speichern";
            saveHere = saveDirectly;
        }

        #region Events

         /// <summary>
        /// Öffnet das Fenster.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The control is filled when the form first appears, with the same laufwerk and
            // mandant that saveButton_Click later uses.
            editMandantElsterControl.Initialize(laufwerk, mandant);

            //damit die Hilfe auch im Demo-Programm aufgerufen werden kann
            if (AppDomain.CurrentDomain.BaseDirectory != Winmenue.LocalAssemblyDir)
            {
                helpProvider.HelpNamespace = Path.Combine(Winmenue.LocalAssemblyDir, "Elsterzertifikat.chm");
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            if (mandant.MandantElster != null)
            {
                if (saveHere)
                {
                    // A ManagerPool is opened for this single update and disposed right after it.
                    using (ManagerPool managers = new ManagerPool(laufwerk))
                    {
                        MandantElsterManager mem = managers.GetManager<MandantElsterManager>();
                        mem.UpdateExisting(mandant.MandantElster);
                    }
                }
                else
                {
                    // Nothing is written here; the flag tells the caller that the data needs
                    // saving.
                    mandant.MandantElster.Changed = true;
                }
            }

            // OK is returned even when MandantElster is null and nothing was saved or marked.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (mandant.MandantElster != null)
            {
                // Reverts whatever set Changed while the dialog was open, so cancelling leaves the
                // flag as it was before.
                mandant.MandantElster.Changed = oldChanged;
            }
            
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion

        #region Windows Form Designer generated code

         /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.saveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.editMandantElsterControl = new DrariRia.Controls.Edit.EditMandantElsterControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.saveButton.Location = new System.Drawing.Point(226, 472);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(87, 23);
            this.saveButton.TabIndex = 13;
            this.saveButton.Text = "&Übernehmen";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(319, 472);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 12;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // editMandantElsterControl
            // 
            this.editMandantElsterControl.Location = new System.Drawing.Point(0, 0);
            this.editMandantElsterControl.Name = "editMandantElsterControl";
            this.editMandantElsterControl.Size = new System.Drawing.Size(404, 495);
            this.editMandantElsterControl.TabIndex = 0;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Elsterzertifikat.chm";
            // 
            // MandantElsterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(248)))));
            this.ClientSize = new System.Drawing.Size(406, 507);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.editMandantElsterControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "1002");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(412, 532);
            this.Name = "MandantElsterForm";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Angaben zum Elster-Versand";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
