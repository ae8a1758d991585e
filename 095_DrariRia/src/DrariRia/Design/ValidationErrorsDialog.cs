using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.ComponentModel;

namespace DrariRia.Design
{
    /// <summary>
    /// Lists the validation results of an edit before saving. Ignore saves anyway, Cancel goes back to the edit.
    /// </summary>
    public class ValidationErrorsDialog : Form
    {
        private readonly ListView resultsList;
        private readonly Button ignoreButton;
        private readonly Button cancelButton;

        public ValidationErrorsDialog(IEnumerable<ValidationResult> results)
        {
            this.Text = "Prüfung der Angaben";
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(520, 300);

            this.resultsList = new ListView();
            this.resultsList.View = View.Details;
            this.resultsList.FullRowSelect = true;
            this.resultsList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.resultsList.Columns.Add("Art", 80);
            this.resultsList.Columns.Add("Meldung", 420);
            this.resultsList.Dock = DockStyle.Fill;

            bool hasError = false;
            if (results != null)
            {
                foreach (ValidationResult result in results)
                {
                    this.resultsList.Items.Add(new ListViewItem(new string[] { result.Result.ToString(), result.Message }));
                    if (result.Result == ValidationResult.Results.Error)
                        hasError = true;
                }
            }

            this.ignoreButton = new Button();
            this.ignoreButton.Text = "Trotzdem speichern";
            this.ignoreButton.DialogResult = DialogResult.Ignore;
            this.ignoreButton.AutoSize = true;
            // Errors cannot be ignored, only confirmations and entry faults.
            this.ignoreButton.Enabled = !hasError;

            this.cancelButton = new Button();
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.AutoSize = true;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.Controls.Add(this.cancelButton);
            buttons.Controls.Add(this.ignoreButton);

            this.Controls.Add(this.resultsList);
            this.Controls.Add(buttons);
            this.AcceptButton = this.cancelButton;
            this.CancelButton = this.cancelButton;
        }
    }
}
