/*
 * Hosts an EditBmelvNaturalbestandControl in a dialog for entering stock bookings of a Mandant.
 * Once the form is shown, it initialises the control with drive, Mandant and current
 * Wirtschaftsjahr, then displays the entry for the given code. The OK button saves through the
 * control and closes the dialog with OK only if saving does not throw. On an error the message is
 * shown and the dialog stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DrariRia.Controls.Edit;


namespace DrariRia.Design
{
    /// <summary>
    /// Formular zur Erfassung von Bestandsbuchungen
    /// </summary>
    public class BmelvBestandsbuchungForm : Vallalia.Common.PositionedForm
    {
        private readonly string laufwerk;
        /// <summary>
        /// Nullable; passed unchanged to Display, so null reaches the control as is.
        /// </summary>
        private readonly int? code;
        private readonly Mandant mandant;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private Panel panel1;
        private BindingSource bindingSourceMenu;
        private EditBmelvNaturalbestandControl editBmelvNaturalbestandControl;

        /// <summary>
        /// Erstellt ein neues Formular
        /// </summary>
        /// <param name="laufwerk">Laufwerk</param>
        /// <param name="mandant">Mandant</param>
        /// <param name="code">Code</param>
        [Obsolete("Nicht mehr benutzen, wird nur noch für Tests benutzt.", false)]
        public BmelvBestandsbuchungForm(string laufwerk, Mandant mandant, int? code)
        {
            this.InitializeComponent();
            this.BackColor = Vallalia.Common.VallaliaColorTable.StammBackColor;
            this.Font = SystemFonts.MessageBoxFont;

            // The check runs after InitializeComponent but before any field is stored.
            if (mandant == null) { throw new ArgumentNullException("mandant"); }

            this.laufwerk = laufwerk;
            this.mandant = mandant;
            this.code = code;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Init is called before Display, with the year read from AktuellesWirtschaftsjahr at
            // show time rather than at construction.
            this.editBmelvNaturalbestandControl.Init(this.laufwerk, this.mandant, this.mandant.AktuellesWirtschaftsjahr);
            this.editBmelvNaturalbestandControl.Display(this.code);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Both UseWaitCursor and Cursor are set here and reset in finally, so the wait
                // cursor is cleared whether saving succeeds or fails.
                this.UseWaitCursor = true;
                this.Cursor = Cursors.WaitCursor;
                this.editBmelvNaturalbestandControl.Save();
                // Reached only if Save returned without throwing; setting DialogResult closes a
                // modal dialog.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Any exception from Save is shown to the user, and the form stays open for
                // corrections.
                Vallalia.Common.ExceptionHandler.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Disposes the designer container, which holds the BindingSource, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Von Windows Form Designer generierter Code
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.bindingSourceMenu = new System.Windows.Forms.BindingSource(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.editBmelvNaturalbestandControl = new DrariRia.Controls.Edit.EditBmelvNaturalbestandControl();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMenu)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(1034, 10);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Location = new System.Drawing.Point(952, 10);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(76, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "Übernehmen";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonOk);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 479);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1119, 45);
            this.panel1.TabIndex = 3;
            // 
            // editBmelvNaturalbestandControl
            // 
            this.editBmelvNaturalbestandControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(248)))));
            this.editBmelvNaturalbestandControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editBmelvNaturalbestandControl.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.editBmelvNaturalbestandControl.Location = new System.Drawing.Point(0, 0);
            this.editBmelvNaturalbestandControl.Name = "editBmelvNaturalbestandControl";
            this.editBmelvNaturalbestandControl.Size = new System.Drawing.Size(1119, 479);
            this.editBmelvNaturalbestandControl.TabIndex = 4;
            // 
            // BmelvBestandsbuchungForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(1119, 524);
            this.Controls.Add(this.editBmelvNaturalbestandControl);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(460, 280);
            this.Name = "BmelvBestandsbuchungForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bestandserfassung";
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMenu)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
