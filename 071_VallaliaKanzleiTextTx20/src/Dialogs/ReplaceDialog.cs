/*
 * Find-and-replace dialog for one InternalTextControl. The search text, the replacement text and
 * the case option build a FindOptions value that every action button passes to textControl.Find.
 * Find next only selects the next match. Replace selects the next match and overwrites it unless
 * it lies in a text field or a blocked area. Replace all loops over the document in the same way
 * and then reports how many replacements it made. The control's HideSelection value is saved and
 * cleared in the constructor and written back when the form closes, so matches stay highlighted
 * while the dialog has focus.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20.Dialogs
{
    internal partial class ReplaceDialog : Form
    {
        /// <summary>
        /// Control that all searches and replacements act on; it is set once and is never null
        /// after the constructor.
        /// </summary>
        private readonly InternalTextControl textControl;
        /// <summary>
        /// HideSelection value the control had before the dialog opened; OnFormClosed writes it
        /// back.
        /// </summary>
        private readonly bool hideSelection;

        public ReplaceDialog(InternalTextControl textControl)
        {
            InitializeComponent();

            if (textControl == null)
                throw new ArgumentNullException(nameof(textControl));

            Font = SystemFonts.MessageBoxFont;
            CancelButton = abbrechenBn;

            this.textControl = textControl;
            hideSelection = textControl.HideSelection;
            // Cleared so the selection that Find creates stays visible while focus is in this
            // dialog.
            textControl.HideSelection = false;

            // Disables the three action buttons at start, because the search box is still empty.
            CheckButtons();
        }

        private FindOptions FindOptions
        {
            get
            {
                // NoMessageBox is always set, so when Find returns -1 the dialog shows its own
                // "Textende erreicht" message.
                FindOptions result = FindOptions.NoMessageBox;

                if (matchCaseChk.Checked) result |= FindOptions.MatchCase;

                return result;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            textControl.HideSelection = hideSelection;
        }

        private void weitersuchenBn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(suchTextTxt.Text))
                return;

            // A result above -1 means a match was found and selected; Reverse is masked out so the
            // search runs forward.
            if (textControl.Find(suchTextTxt.Text, -1, FindOptions & ~FindOptions.Reverse) >
                -1)
            {
                // Scrolls vertically to the new input position and keeps the horizontal scroll
                // offset.
                textControl.ScrollLocation = new Point(textControl.ScrollLocation.X,
                    textControl.InputPosition.Location.Y);
            }
            else
            {
                MessageBox.Show(this, "Textende erreicht", "Textende erreicht",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ersetzenBn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(suchTextTxt.Text))
                return;

            bool nextRun;

            do
            {
                // Each pass finds the next match; nextRun is set when that match must be skipped,
                // so the loop searches again from there.
                nextRun = false;
                if (textControl.Find(suchTextTxt.Text, -1, FindOptions & ~FindOptions.Reverse) >
                    -1)
                {
                    // Matches inside a text field, or inside a blocked area when the area check is
                    // on, are not replaced.
                    if (textControl.TextFields.GetItem() != null)
                        nextRun = true;

                    if (textControl.DocumentTargetAreaCheckChanged && textControl.BlockedArea)
                        nextRun = true;

                    if (!nextRun)
                    {
                        textControl.Selection.Text = ersetzTextTxt.Text;
                        textControl.ScrollLocation = new Point(textControl.ScrollLocation.X,
                            textControl.InputPosition.Location.Y);
                    }
                }
                else
                {
                    // Also reached after protected matches were skipped and no replaceable match
                    // follows; the method then ends without replacing anything.
                    MessageBox.Show(this, "Textende erreicht", "Textende erreicht",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }
            } while (nextRun);
        }

        private void alleErsetzenBn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(suchTextTxt.Text))
                return;

            int anz = 0;
            int startPos = 0;

            bool oldSelecting = textControl.HideSelection;

            // Hidden during the batch; the finally block restores it even if Find or a replacement
            // throws.
            textControl.HideSelection = true;

            try
            {
                // The first call searches from position 0 and later calls pass -1, as the
                // single-step buttons do. Example: with three matches where the second is inside a
                // text field, two matches are replaced and the count is 2.
                while (textControl.Find(suchTextTxt.Text, startPos, FindOptions) > -1)
                {
                    startPos = -1;

                    // continue leaves the match unreplaced and uncounted before the next Find.
                    if (textControl.TextFields.GetItem() != null
                        || (textControl.DocumentTargetAreaCheckChanged && textControl.BlockedArea))
                        continue;

                    textControl.Selection.Text = ersetzTextTxt.Text;
                    anz++;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop; replacements already made stay in the document and
                // the count message below still appears.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.TraceError(ex.ToString());
            }
            finally
            {
                textControl.HideSelection = oldSelecting;
            }

            // Also shown after an error, with the number of replacements made up to that point.
            MessageBox.Show(this, $"Es wurden {anz} Ersetzungen vorgenommen.", "Textende erreicht",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void abbrechenBn_Click(object sender, EventArgs e)
        {
            // CancelButton points at this button, so Escape also lands here; closing runs
            // OnFormClosed, which restores HideSelection.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void CheckButtons()
        {
            // The click handlers still test the search text themselves before they search.
            bool enabled = !string.IsNullOrEmpty(suchTextTxt.Text);

            weitersuchenBn.Enabled = enabled;
            ersetzenBn.Enabled = enabled;
            alleErsetzenBn.Enabled = enabled;
        }

        private void suchTextTxt_TextChanged(object sender, EventArgs e)
        {
            CheckButtons();
        }

        public static void ShowDialog(IWin32Window owner, InternalTextControl textcontrol)
        {
            // Disposes the form once the modal dialog returns.
            using (var dlg = new ReplaceDialog(textcontrol))
                dlg.ShowDialog(owner);
        }
    }
}
