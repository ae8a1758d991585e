using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrariRia;
using ReportBaseEx = Vallalia.Rechnungswesen.Design.ReportBaseEx;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// The report window of a Mandant (FibuWindowManager.ShowAuswertungen): lists the reports of the service,
    /// lets the user pick fiscal year and key date and opens the chosen report in AuswertungenPreviewC1Form.
    /// Written from its caller; the first commit has no such form.
    /// </summary>
    internal sealed class AuswertungenForm : Form
    {
        readonly FibuClientService fibuService;
        readonly long mandantId;
        readonly long startWjId;
        Mandant mandant;

        readonly ComboBox wirtschaftsjahrComboBox;
        readonly DateTimePicker stichtagPicker;
        readonly ListBox reportListBox;
        readonly Button anzeigenButton;
        readonly Button schliessenButton;

        public AuswertungenForm(FibuClientService fibuService, long mandantId, long startWjId)
        {
            this.fibuService = fibuService ?? throw new ArgumentNullException(nameof(fibuService));
            this.mandantId = mandantId;
            this.startWjId = startWjId;

            Font = SystemFonts.MessageBoxFont;
            Icon = Properties.Resources.auswertungen;
            Text = "Auswertungen";
            ClientSize = new Size(480, 520);

            var top = new TableLayoutPanel { Dock = DockStyle.Top, Height = 60, ColumnCount = 2, RowCount = 2 };
            top.Controls.Add(new Label { Text = "Wirtschaftsjahr:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            wirtschaftsjahrComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250, FormattingEnabled = true };
            top.Controls.Add(wirtschaftsjahrComboBox, 1, 0);
            top.Controls.Add(new Label { Text = "Stichtag:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            stichtagPicker = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
            top.Controls.Add(stichtagPicker, 1, 1);

            reportListBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, FormattingEnabled = true };
            reportListBox.Format += (s, e) =>
            {
                if (e.ListItem is ReportBaseEx r)
                    e.Value = string.IsNullOrEmpty(r.Kategorie) ? r.Bezeichnung : r.Kategorie + ": " + r.Bezeichnung;
            };

            anzeigenButton = new Button { Text = "Anzeigen", Width = 90 };
            schliessenButton = new Button { Text = "Schließen", Width = 90, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(schliessenButton);
            buttons.Controls.Add(anzeigenButton);

            Controls.Add(reportListBox);
            Controls.Add(top);
            Controls.Add(buttons);
            AcceptButton = anzeigenButton;
            CancelButton = schliessenButton;

            wirtschaftsjahrComboBox.Format += (s, e) =>
            {
                if (e.ListItem is Wirtschaftsjahr wj)
                    e.Value = wj.Beginndatum.ToString("dd.MM.yyyy") + " - " + wj.Endedatum.ToString("dd.MM.yyyy");
            };
            wirtschaftsjahrComboBox.SelectedIndexChanged += (s, e) =>
            {
                // A new fiscal year starts at its year end as key date.
                if (wirtschaftsjahrComboBox.SelectedItem is Wirtschaftsjahr wj)
                    stichtagPicker.Value = wj.Endedatum;
            };
            anzeigenButton.Click += (s, e) => ShowReport();
            reportListBox.DoubleClick += (s, e) => ShowReport();
            schliessenButton.Click += (s, e) => Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            try
            {
                if (!fibuService.LoadMandantAndWirtschaftsjahre(mandantId, out mandant, out List<Wirtschaftsjahr> wirtschaftsjahre))
                {
                    MessageBox.Show(this, "Mandant konnte nicht geladen werden.", "Konnte nicht geladen werden", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Close();
                    return;
                }

                Text = "Auswertungen: " + mandant.Nummer + " - " + mandant.Bezeichnung;

                var jahre = wirtschaftsjahre.Where(w => !w.Geloescht).OrderByDescending(w => w.Endedatum).ToList();
                wirtschaftsjahrComboBox.DataSource = jahre;
                // The window opens at the given fiscal year, else at the latest one.
                var start = jahre.FirstOrDefault(w => w.Id == startWjId) ?? jahre.FirstOrDefault();
                if (start != null)
                {
                    wirtschaftsjahrComboBox.SelectedItem = start;
                    stichtagPicker.Value = start.Endedatum;
                }

                // guess: the standard reports are those of the product's own archive
                reportListBox.DataSource = fibuService.LoadReports(ArchivKennzeichnen.Vallalia).Values
                    .OrderBy(r => r.Kategorie).ThenBy(r => r.Bezeichnung).ToList();
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
        }

        void ShowReport()
        {
            if (!(reportListBox.SelectedItem is ReportBaseEx report))
                return;

            if (!(wirtschaftsjahrComboBox.SelectedItem is Wirtschaftsjahr wirtschaftsjahr))
            {
                MessageBox.Show(this, "Beim angegebenem Mandanten sind keine Wirtschaftsjahre vorhanden.", "Keine Wirtschaftsjahre vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            try
            {
                ReportSettingsBase settings = ReportUtils.CreateSettings(report, true);
                var preview = new AuswertungenPreviewC1Form(fibuService, mandant, wirtschaftsjahr, report, settings, stichtagPicker.Value.Date, DateTime.Today);
                preview.Show(this);
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
        }
    }
}
