/*
 * Find-and-replace dialog that works on a VallaliaTextControl. The constructor turns the control's
 * HideSelection off so found text stays visible while the dialog has focus, and OnFormClosed puts
 * the saved value back. Find-next and replace search with start -1 and skip matches inside a text
 * field or, when the area check is on, inside a blocked area; replace-all walks the text from
 * position 0 with the selection hidden and reports how many replacements it made. The three action
 * buttons are enabled only while the search box holds text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Dialogs
{
    public partial class ReplaceDialog : Form
    {
        /// <summary>
        /// Never null; the constructor throws ArgumentNullException otherwise.
        /// </summary>
        private readonly VallaliaTextControl textControl;
        /// <summary>
        /// Value HideSelection had before the dialog opened.
        /// </summary>
        private readonly bool hideSelection;

        public ReplaceDialog(VallaliaTextControl textControl)
        {
            InitializeComponent();
            if (textControl == null)
                throw new ArgumentNullException("textControl");
            
            this.Font = SystemFonts.MessageBoxFont;
            // Makes Escape close the dialog like the Abbrechen button.
            this.CancelButton = abbrechenBn;
            this.textControl = textControl;
            // biggest problem to overcame was that the search did
            // highlight text
            hideSelection = this.textControl.HideSelection;
            this.textControl.HideSelection = false;

            // The search box starts empty, so the action buttons start disabled.
            CheckButtons();
        }

        TXTextControl.FindOptions FindOptions
        {
            get
            {
                // NoMessageBox is always set so Find reports a miss by its return value; MatchCase
                // is added when the box is checked, giving NoMessageBox | MatchCase.
                TXTextControl.FindOptions options = TXTextControl.FindOptions.NoMessageBox;
                if (matchCaseChk.Checked)
                    options |= TXTextControl.FindOptions.MatchCase;
                return options;
            }
        }

        // The original value for HideSelection must be set
        // again, or the value will be permanently changed!
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            this.textControl.HideSelection = this.hideSelection;
        }

        private void weitersuchenBn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(suchTextTxt.Text))
                return;

            if (textControl.Find(suchTextTxt.Text, -1, FindOptions & ~TXTextControl.FindOptions.NoHighlight) > -1)
            {
                // On a hit, scrolls vertically so the input position's line comes into view and
                // keeps the horizontal scroll.
                textControl.ScrollLocation = new Point(textControl.ScrollLocation.X, textControl.InputPosition.Location.Y);
            }
            else
            {
                MessageBox.Show(this, "Textende erreicht", "Textende erreicht", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ersetzenBn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(suchTextTxt.Text))
                return;
            bool gotoNext = false;
            // Searches again whenever a match is in a field or blocked area, so one click replaces
            // at most the first allowed match. Example: a match inside a field, then a free one:
            // the first pass sets gotoNext, the second replaces the free match and ends the loop.
            do
            {
                gotoNext = false;
                if (textControl.Find(suchTextTxt.Text, -1, FindOptions & ~TXTextControl.FindOptions.NoHighlight) > -1)
                {
                    if (textControl.TextFields.GetItem() != null)
                        gotoNext = true;
                    else if (this.textControl.DocumentTargetAreaCheckChanged && this.textControl.BlockedArea)
                        gotoNext = true;
                    if (!gotoNext)
                    {
                        textControl.Selection.Text = ersetzTextTxt.Text;
                        textControl.ScrollLocation = new Point(textControl.ScrollLocation.X, textControl.InputPosition.Location.Y);
                    }
                }
                else
                {
                    MessageBox.Show(this, "Textende erreicht", "Textende erreicht", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                }
            } while (gotoNext);
        }

        private void alleErsetzenBn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(suchTextTxt.Text))
                return;
            int count = 0;
            int pos = 0;
            // this was the solution to the highlighting problem
            bool back = textControl.HideSelection;
            textControl.HideSelection = true;
            try
            {
                // The first search starts at position 0; each later one passes -1, like the
                // single-step buttons.
                while (textControl.Find(suchTextTxt.Text, pos, FindOptions) > -1)
                {
                    // Matches in text fields or blocked areas are left alone and not counted.
                    if (textControl.TextFields.GetItem() == null)
                    {
                        if (!this.textControl.DocumentTargetAreaCheckChanged || !this.textControl.BlockedArea)
                        {
                            textControl.Selection.Text = ersetzTextTxt.Text;
                            count++;
                        }
                    }
                    pos = -1;
                }
            }
            catch (Exception ex)
            {
                // After an error the count message still appears, showing the replacements made
                // before it.
                Common.ExceptionHandler.Show(this, ex);
            }
            finally
            {
                textControl.HideSelection = back;
            }
            MessageBox.Show(this, "Es wurden " + count + " Ersetzungen vorgenommen.", "Textende erreicht", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void abbrechenBn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void CheckButtons()
        {
            bool enable = !string.IsNullOrEmpty(suchTextTxt.Text);
            weitersuchenBn.Enabled = enable;
            ersetzenBn.Enabled = enable;
            alleErsetzenBn.Enabled = enable;
        }

        private void suchTextTxt_TextChanged(object sender, EventArgs e)
        {
            CheckButtons();
        }

        public static void ShowDialog(IWin32Window owner, VallaliaTextControl textcontrol)
        {
            // The using block disposes the dialog after it closes, and closing restores
            // HideSelection.
            using (ReplaceDialog dlg = new ReplaceDialog(textcontrol))
            {
                dlg.ShowDialog(owner);
            }
        }
    }
}
