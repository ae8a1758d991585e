namespace Vallalia.FakturaLib.Dialogs
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Vallalia.Common;
    using Vallalia.Core;
    using Vallalia.Data;
    using Vallalia.Data.Faktura.Models;
    using Vallalia.Data.Faktura.Repositories;
    using DrariRia;

    /// <summary>
    /// Edits the person of an invoice's customer (name, addresses, contacts) in a property grid. Written for this
    /// build from its caller (KundeninfoControl): it works on a copy of the customer's data, saves it through the
    /// customer repository on OK and hands the saved customer back in <see cref="Kunde"/>; Cancel leaves the
    /// customer as it was.
    /// </summary>
    internal sealed class EditKundeDialog : PositionedForm
    {
        private readonly RuntimeEnvironment _runtimeEnvironment;
        private readonly Kunde _kopie;
        private readonly PropertyGrid _propertyGrid;

        public EditKundeDialog(RuntimeEnvironment runtimeEnvironment, Kunde kunde)
        {
            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));
            if (kunde == null) throw new ArgumentNullException(nameof(kunde));

            // The copy holds its own account, prospect and person with their ids, so edits reach the original only through Save.
            _kopie = new Kunde(null, (FakturaKundendatenBase)kunde.DbData.DeepClone());
            Kunde = kunde;

            Font = SystemFonts.MessageBoxFont;
            Text = string.Format("Kunde {0} bearbeiten", kunde.Kundennummer);
            Size = new Size(520, 600);
            StartPosition = FormStartPosition.CenterParent;

            _propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = (object)_kopie.PersonDbData ?? _kopie.DbData };

            var okButton = new Button { Text = "OK", Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Location = new Point(310, 8), Size = new Size(90, 25) };
            okButton.Click += okButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Location = new Point(406, 8), Size = new Size(90, 25) };
            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40, Width = ClientSize.Width };
            buttonPanel.Controls.Add(okButton);
            buttonPanel.Controls.Add(cancelButton);

            Controls.Add(_propertyGrid);
            Controls.Add(buttonPanel);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>The customer: the one given until OK, then the saved copy.</summary>
        public Kunde Kunde { get; private set; }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                using (var repository = DataFactoryRegistrar.ResolveRepository<IKundenRepository>())
                {
                    Kunde = repository.Save(_kopie);
                }

                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowError(this, ex);
            }
        }
    }
}
