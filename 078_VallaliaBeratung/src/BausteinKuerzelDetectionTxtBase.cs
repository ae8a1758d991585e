/*
 * Detects shortcuts in a Windows Forms TextBoxBase and is the shared base of the plain and rich
 * text box detections. The text is read as plain text, Baustein.GetBausteine collects the
 * shortcuts, and a string search near the caret finds the one the caret is in. Subclasses hook the
 * control events that start the check, while this class only holds the control reference.
 */
namespace Vallalia.Beratung
{
    using System.Windows.Forms;

    internal class BausteinKuerzelDetectionTxtBase : BausteinKuerzelDetection
    {
        private TextBoxBase normalTxt;

        /// <summary>
        /// Protected, so instances come only from subclasses.
        /// </summary>
        protected BausteinKuerzelDetectionTxtBase(string vallaliaLw, TextBoxBase normalTxt, BausteinKuerzelCollection kuerzel)
            : base(vallaliaLw, kuerzel)
        {
            this.normalTxt = normalTxt;
        }

        public override TextTyp Texttyp
        {
            get
            {
                return TextTyp.Normal;
            }
        }

        public override string GetText()
        {
            return this.normalTxt.Text;
        }

        protected internal override bool CursorInBaustein(out int beginn, out int length, out Bausteintext baustein)
        {
            beginn = -1;
            length = -1;
            baustein = Bausteintext.InValid;

            // Nothing to locate if the text contains no shortcut at all.
            var kuerzel = Baustein.GetBausteine(this.GetText(), this.Kuerzel, this.Texttyp, true);
            if (kuerzel.Count == 0)
            {
                return false;
            }

            var text = this.normalTxt.Text;
            // The caret position itself, so a caret right after the last character still counts as
            // inside the shortcut.
            var baustellePos = this.normalTxt.SelectionStart;

            foreach (var bst in kuerzel)
            {
                // Searching starts one shortcut length before the caret, the earliest start a
                // shortcut touching the caret can have, and is clamped to 0.
                int searchPosBeginn = this.normalTxt.SelectionStart - bst.CompleteText.Length;
                if (searchPosBeginn < 0)
                {
                    searchPosBeginn = 0;
                }

                while ((searchPosBeginn = text.IndexOf(bst.CompleteText, searchPosBeginn)) > -1)
                {
                    // With text "ab XY cd" and shortcut "XY", a caret at 3 to 5 gives positions 3
                    // to 5, and both bounds of 3 to 5 hold.
                    if (searchPosBeginn <= baustellePos && searchPosBeginn + bst.CompleteText.Length >= baustellePos)
                    {
                        beginn = searchPosBeginn;
                        length = bst.CompleteText.Length;
                        baustein = bst;
                        return true;
                    }

                    // Moves one past a miss so IndexOf finds the next occurrence; -1 ends the
                    // loop.
                    ++searchPosBeginn;
                }
            }

            return false;
        }

        protected internal override void SelectText(int start, int length)
        {
            this.normalTxt.Select(start, length);
        }

        public override void ReplaceText(string text)
        {
            // Detection is switched off while the text is swapped and reselected, and the earlier
            // state is restored afterwards, so the selection changes this causes happen with
            // detection off.
            var activEnable = this.Enabled;
            this.Enabled = false;

            var selStart = this.normalTxt.SelectionStart;

            this.normalTxt.SelectedText = text;
            this.normalTxt.Select(selStart, text.Length);

            this.Enabled = activEnable;
        }

        /// <summary>
        /// True only when the current selection covers exactly the shortcut around the caret.
        /// </summary>
        public override bool IsBausteinSelected()
        {
            int startOfBaustein, lengthOfBaustein;
            Bausteintext selectedBaustein;
            if (this.CursorInBaustein(out startOfBaustein, out lengthOfBaustein, out selectedBaustein))
            {
                var selectionStart = this.normalTxt.SelectionStart;
                var selectionLength = this.normalTxt.SelectionLength;

                return startOfBaustein == selectionStart && lengthOfBaustein == selectionLength;
            }

            return false;
        }

        /// <summary>
        /// Only the reference is dropped, since no events are hooked at this level.
        /// </summary>
        public override void Dispose()
        {
            if (this.normalTxt != null)
            {
                this.normalTxt = null;
            }

            base.Dispose();
        }
    }
}
