namespace Vallalia.FakturaLib.Dialogs
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Vallalia.Common;
    using Vallalia.Data.Faktura.Models;
    using Vallalia.FakturaLib.Controls;

    /// <summary>
    /// Picks an article for an invoice line (F5 in the article number box). Written from its caller
    /// (EditRechnungspositionControl): the client's article list in list-only mode, filtered by the typed text; a
    /// double click or OK takes the selected article into <see cref="SelectedArtikel"/>.
    /// </summary>
    internal sealed class ArtikelSelectionDialog : PositionedForm
    {
        private readonly ArtikelListControl _artikelListControl;
        private readonly string _term;

        public ArtikelSelectionDialog(RuntimeEnvironment runtimeEnvironment, string term)
        {
            if (runtimeEnvironment == null) throw new ArgumentNullException(nameof(runtimeEnvironment));
            _term = term;

            Font = SystemFonts.MessageBoxFont;
            Text = "Artikel auswählen";
            Size = new Size(640, 520);
            StartPosition = FormStartPosition.CenterParent;

            _artikelListControl = new ArtikelListControl { Dock = DockStyle.Fill, ListOnly = true };
            _artikelListControl.Initialize(runtimeEnvironment);
            _artikelListControl.ConfirmSelection += (s, e) => Confirm();

            var okButton = new Button { Text = "OK", Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Location = new Point(450, 8), Size = new Size(80, 25) };
            okButton.Click += (s, e) => Confirm();
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Location = new Point(536, 8), Size = new Size(80, 25) };
            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonPanel.Controls.Add(okButton);
            buttonPanel.Controls.Add(cancelButton);

            Controls.Add(_artikelListControl);
            Controls.Add(buttonPanel);
            CancelButton = cancelButton;
        }

        /// <summary>The article chosen with OK or a double click; null before.</summary>
        public ArtikelBase SelectedArtikel { get; private set; }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            _artikelListControl.Display(_term);
        }

        private void Confirm()
        {
            // Group rows carry no article: nothing is taken then.
            SelectedArtikel = _artikelListControl.SelectedArtikelBase;
            if (SelectedArtikel != null)
                DialogResult = DialogResult.OK;
        }
    }
}
