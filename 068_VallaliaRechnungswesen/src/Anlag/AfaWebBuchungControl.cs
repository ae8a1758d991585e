using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Anlag
{
    /// <summary>
    /// One tab of AfaBuchungMainForm: links one (sub-)booking to a fixed asset. Initialize asks the service for
    /// the asset choices of the booking (AfaBuchungBilanzContainer), Display shows them, "Buchen" sends the
    /// choice back to the service (a new asset through AfaWebWirtschaftsgutDialog), "Nicht verknüpfen" leaves
    /// the booking unlinked. Written from the callers AfaBuchungMainForm and AfaWebBuchungControlCreator.
    /// </summary>
    internal sealed class AfaWebBuchungControl : UserControl
    {
        private BuchungMaskeManagement management;
        private AfaBuchungBilanzContainer afaContainer;
        // The booking the form keys this control by; the container comes back from the service as a copy.
        private AfaBuchungBilanz afaBuchung;

        private readonly Label buchungLabel;
        private readonly ListBox wgListBox;
        private readonly ComboBox buchungsartComboBox;
        private readonly TextBox meldungenTextBox;
        private readonly Button buchenButton;
        private readonly Button verwerfenButton;

        public event EventHandler AfaBuchungBilanzStatusChanged;

        public AfaWebBuchungControl()
        {
            // The size of the wizard's tab page, so that the list has a height when Display selects its entry before the
            // control is placed (without one, Mono scrolls the list past its last entry and its painting fails).
            Size = new Size(795, 566);
            buchungLabel = new Label { Dock = DockStyle.Top, Height = 40 };
            buchungsartComboBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            wgListBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, FormattingEnabled = true };
            meldungenTextBox = new TextBox { Dock = DockStyle.Bottom, Height = 80, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            buchenButton = new Button { Text = "Buchen", Width = 120 };
            verwerfenButton = new Button { Text = "Nicht verknüpfen", Width = 120 };
            var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttonPanel.Controls.Add(buchenButton);
            buttonPanel.Controls.Add(verwerfenButton);

            Controls.Add(wgListBox);
            Controls.Add(buchungsartComboBox);
            Controls.Add(buchungLabel);
            Controls.Add(meldungenTextBox);
            Controls.Add(buttonPanel);

            wgListBox.Format += (s, e) =>
            {
                if (e.ListItem is AfaPosKtoWg p)
                    e.Value = string.Join(" / ", new[] { p.PositionsBezeichung, p.SachkontoBezeichnung, p.WirtschaftsgutBezeichnung }.Where(t => !string.IsNullOrEmpty(t)));
            };
            buchenButton.Click += buchenButton_Click;
            verwerfenButton.Click += verwerfenButton_Click;
        }

        public AfaBuchungBilanzContainer AfaContainer => afaContainer;

        /// <summary>
        /// Loads the asset choices of the booking from the service; runs on a pool thread (AfaBuchungMainForm).
        /// </summary>
        public void Initialize(BuchungMaskeManagement maskeManagement, AfaBuchungBilanz buchung)
        {
            management = maskeManagement ?? throw new ArgumentNullException(nameof(maskeManagement));
            afaBuchung = buchung ?? throw new ArgumentNullException(nameof(buchung));

            var container = new AfaBuchungBilanzContainer(maskeManagement.Mandant.Id, buchung, maskeManagement.Wirtschaftsjahr)
            {
                MandNr = maskeManagement.Mandant.Nummer,
                MandBez = maskeManagement.Mandant.Bezeichnung
            };
            afaContainer = maskeManagement.Management.FibuService.GetAfaBuchungBilanzContainer(container);
        }

        public void Display()
        {
            if (afaContainer == null) return;

            buchungLabel.Text = "Erf. Nr. " + afaContainer.AfaBuchungBilanz.ErfNrDisplay;

            buchungsartComboBox.DataSource = afaContainer.MoeglicheBuchungsarten.ToList();
            if (afaContainer.MoeglicheBuchungsarten.Contains(afaContainer.SelectedBuchungsart))
                buchungsartComboBox.SelectedItem = afaContainer.SelectedBuchungsart;

            wgListBox.DataSource = afaContainer.MoeglichePkw.ToList();
            var selected = afaContainer.MoeglichePkw.FirstOrDefault(p => p.WirtschaftsgutId == afaContainer.SelWgId && p.PositionId == afaContainer.SelPosId);
            if (selected != null)
                wgListBox.SelectedItem = selected;

            meldungenTextBox.Text = afaContainer.HasAfaWebnachrichten ? afaContainer.GetAfaWebNachrichten() : string.Empty;
            buchenButton.Enabled = afaContainer.EnableOkButton && !afaContainer.BuchungAbeschlossen;
        }

        private void buchenButton_Click(object sender, EventArgs e)
        {
            if (!(wgListBox.SelectedItem is AfaPosKtoWg pkw))
            {
                MessageBox.Show(this, "Bitte ein Wirtschaftsgut auswählen.", "Buchen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            afaContainer.SelectedPosKtoWg = pkw;
            afaContainer.SelWgId = pkw.WirtschaftsgutId;
            afaContainer.SelPosId = pkw.PositionId;
            afaContainer.SelWgParentWgId = pkw.ParentWgId;
            if (buchungsartComboBox.SelectedItem is AfaWgBuchungsart art)
                afaContainer.SelectedBuchungsart = art;
            afaContainer.ClearAfaWebMeldungen();
            afaContainer.Buchen = true;

            if (!SendContainer())
                return;

            // A Zugang that is no correction comes back with a draft new asset: it is entered in the asset dialog, whose
            // OK sets SaveNewWg, and goes back to the service, which saves it and books the posting. Cancel leaves it open.
            if (afaContainer.NewCreatedWg != null && !afaContainer.BuchungAbeschlossen)
            {
                using (var dialog = new AfaWebWirtschaftsgutDialog(afaContainer))
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                }

                if (!SendContainer())
                    return;
            }

            if (afaContainer.BuchungAbeschlossen)
                SetStatus(AfaBuchungBilanzStatusEnum.Finished);
        }

        private bool SendContainer()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // The service books the choice and hands the container back with its result and messages.
                afaContainer = management.Management.FibuService.GetAfaBuchungBilanzContainer(afaContainer);
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
                return false;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            Display();
            return true;
        }

        private void verwerfenButton_Click(object sender, EventArgs e)
        {
            SetStatus(AfaBuchungBilanzStatusEnum.Discarded);
            buchenButton.Enabled = false;
        }

        private void SetStatus(AfaBuchungBilanzStatusEnum status)
        {
            afaBuchung.BearbeitungsStatus = status;
            AfaBuchungBilanzStatusChanged?.Invoke(this, new AfaBuchungBilanzStatusChangedEventArgs(afaBuchung));
        }
    }
}
