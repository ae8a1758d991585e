// Aus dem Aufrufer abgeleitet (Maske/ZeitraumBisControl, Schaltfläche neben dem Datum "Zeitraum bis"):
// der erste Stand enthält die Klasse nicht. Nur was der Aufrufer nutzt: Datumsauswahl und SelectedDate.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// Dialog zur Eingabe des Datums "Zeitraum bis".
    /// </summary>
    internal class ZeitraumBisForm : Form
    {
        private readonly DateTimePicker datePicker;

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="management">Liefert das aktuelle Datum "Zeitraum bis" und das Wirtschaftsjahr.</param>
        internal ZeitraumBisForm(IBuchungBaseManagement management)
        {
            this.Text = "Zeitraum bis";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(240, 76);

            this.datePicker = new DateTimePicker { Dock = DockStyle.Top, Format = DateTimePickerFormat.Short };
            // Ohne gesetztes Datum wird das Ende des Wirtschaftsjahres vorgeschlagen.
            var datum = management != null && management.ZeitraumBis != DateTime.MinValue ? management.ZeitraumBis
                : management?.Wirtschaftsjahr?.Endedatum ?? DateTime.Today;
            if (datum >= this.datePicker.MinDate && datum <= this.datePicker.MaxDate)
                this.datePicker.Value = datum;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;

            this.Controls.Add(this.datePicker);
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// Das gewählte Datum.
        /// </summary>
        internal DateTime SelectedDate => this.datePicker.Value.Date;
    }
}
