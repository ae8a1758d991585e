/*
 * Modal dialog that inserts a manual break at the current position of an InternalTextControl. The
 * break is either a control character written into the selection (page break or text-flow break)
 * or a new section that begins on a new line or a new page. In a blocked area it shows a notice
 * and closes itself as soon as it is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20.Dialogs
{
    internal partial class SeitenUmbruch : Form
    {
        public SeitenUmbruch(InternalTextControl textControl)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;

            if (textControl == null)
                throw new ArgumentNullException(nameof(textControl));

            this.textControl = textControl;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs once the form is visible, so the message box is owned by the shown dialog
            // before that dialog closes.
            if (textControl.BlockedArea)
            {
                MessageBox.Show(this, "Sie befinden sich gerade in einem gesperrten Bausteinbereich, Umbruch kann nicht eingefügt werden.", "Gesperrter Bereich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (rbFortlaufend.Checked)
                textControl.Sections.Add(SectionBreakKind.BeginAtNewLine);
            else if (rbNextPage.Checked)
                textControl.Sections.Add(SectionBreakKind.BeginAtNewPage);
            else if (rbSeitenumbruch.Checked)
                textControl.Selection.Text = "\f";
            else if (rbTextflussumbruch.Checked)
                textControl.Selection.Text = "\v";

            // Scrolls to the inserted break and keeps the horizontal offset; setting DialogResult
            // then closes the modal form.
            textControl.ExtendedScrollLocation = new Point(textControl.ScrollLocation.X, textControl.InputPosition.Location.Y);
            DialogResult = DialogResult.OK;
        }

        public static void ShowDialog(IWin32Window owner, InternalTextControl textControl)
        {
            using (var dlg = new SeitenUmbruch(textControl))
                dlg.ShowDialog(owner);
        }
    }
}
