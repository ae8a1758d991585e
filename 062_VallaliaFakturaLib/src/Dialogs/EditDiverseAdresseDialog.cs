namespace Vallalia.FakturaLib.Dialogs
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Vallalia.Common;
    using Vallalia.Core;
    using Vallalia.Warenwirtschaft;

    /// <summary>
    /// Edits the one-off billing address of an invoice to the "diverse" customer. Written from its
    /// caller (KundeninfoControl), which takes <see cref="EditDiverseAnschrift"/> back on OK only: OK gives
    /// the edited copy, Cancel the address as it was.
    /// </summary>
    internal sealed class EditDiverseAdresseDialog : PositionedForm
    {
        private readonly FakturaDiverseAnschrift _original;
        private readonly FakturaDiverseAnschrift _kopie;

        public EditDiverseAdresseDialog(FakturaDiverseAnschrift diverseAnschrift)
        {
            _original = diverseAnschrift ?? throw new ArgumentNullException(nameof(diverseAnschrift));
            // A deep copy that keeps the ids, so the address under edit is the copy's own and OK keeps its rows.
            _kopie = diverseAnschrift.DeepClone();
            EditDiverseAnschrift = _original;

            Font = SystemFonts.MessageBoxFont;
            Text = "Rechnungsanschrift bearbeiten";
            Size = new Size(460, 480);
            StartPosition = FormStartPosition.CenterParent;

            var propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = (object)_kopie.Anschrift ?? _kopie };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Location = new Point(270, 8), Size = new Size(80, 25) };
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Location = new Point(356, 8), Size = new Size(80, 25) };
            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonPanel.Controls.Add(okButton);
            buttonPanel.Controls.Add(cancelButton);

            Controls.Add(propertyGrid);
            Controls.Add(buttonPanel);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>The address to keep: the edited copy after OK, else the one given.</summary>
        public FakturaDiverseAnschrift EditDiverseAnschrift { get; private set; }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            EditDiverseAnschrift = DialogResult == DialogResult.OK ? _kopie : _original;
        }
    }
}
