/*
 * Detects shortcuts in a TX Text Control by collecting them from the document's RTF and finding
 * the one around the caret in the control's text. Every InputPositionChanged runs
 * CheckSelectBaustein, which works through the overrides here. Shortcuts are read from the saved
 * RTF, while positions and selections use the control's own text positions.
 */
namespace Vallalia.Beratung
{
    using System;
    using System.Windows.Forms;

    using Vallalia.Common;

    using TXTextControl;

    internal class BausteinKuerzelDetectionTX : BausteinKuerzelDetection
    {
        private TextControl rtfTxt;

        internal BausteinKuerzelDetectionTX(string vallaliaLw, TextControl rtfTxt, BausteinKuerzelCollection kuerzel)
            : base(vallaliaLw, kuerzel)
        {
            this.rtfTxt = rtfTxt;
            this.rtfTxt.InputPositionChanged += this.rtfTxt_InputPositionChanged;
        }

        public override TextTyp Texttyp
        {
            get
            {
                return TextTyp.RTF;
            }
        }

        public override string GetText()
        {
            string ret;
            // Saves the whole document as an RTF string, so each call costs a full save.
            this.rtfTxt.Save(out ret, StringStreamType.RichTextFormat);

            return ret;
        }

        protected internal override bool CursorInBaustein(out int beginn, out int length, out Bausteintext baustein)
        {
            beginn = -1;
            length = -1;
            baustein = Bausteintext.InValid;

            // Shortcuts come from the RTF, where a literal brace is written as backslash plus
            // brace.
            var kuerzel = Baustein.GetBausteine(this.GetText(), this.Kuerzel, this.Texttyp, true);
            if (kuerzel.Count == 0)
            {
                return false;
            }

            var baustellePos = this.rtfTxt.Selection.Start;
            foreach (var bst in kuerzel)
            {
                int searchPosBeginn = 0;

                // Braces are unescaped so the search text matches what Find sees in the control.
                string bstCompleteText = bst.CompleteText.Replace("\\{", "{").Replace("\\}", "}");

                // Every occurrence is tried from the document start; stepping one past each miss
                // makes Find return the next one, and -1 ends the loop.
                while ((searchPosBeginn = this.rtfTxt.Find(bstCompleteText, searchPosBeginn, FindOptions.MatchCase | FindOptions.NoMessageBox)) > -1)
                {
                    // The end bound is inclusive: a brace-free shortcut two characters long found
                    // at 3 matches carets 3 and 4 but not 5.
                    if (searchPosBeginn <= baustellePos && searchPosBeginn + bst.CompleteText.Length - 1 >= baustellePos)
                    {
                        beginn = searchPosBeginn;
                        length = bstCompleteText.Length;
                        baustein = bst;
                        return true;
                    }

                    ++searchPosBeginn;
                }
            }

            return false;
        }

        protected internal override void SelectText(int start, int length)
        {
            this.rtfTxt.Selection = new Selection(start, length);
        }

        public override void ReplaceText(string text)
        {
            int selStart = this.rtfTxt.Selection.Start;
            // A space is added after the new text, and the reselect below covers only the text, so
            // the space stays unselected.
            this.rtfTxt.Selection.Text = text + " ";
            this.rtfTxt.Selection = new Selection(selStart, text.Length); // Text soll weiterhin selektiert sein
        }

        public override bool IsBausteinSelected()
        {
            int startOfBaustein, lengthOfBaustein;
            Bausteintext selectedBaustein;
            // True only when the current selection covers exactly the shortcut around the caret.
            if (this.CursorInBaustein(out startOfBaustein, out lengthOfBaustein, out selectedBaustein))
            {
                var selectionStart = this.rtfTxt.Selection.Start;
                var selectionLength = this.rtfTxt.Selection.Length;

                return startOfBaustein == selectionStart && lengthOfBaustein == selectionLength;
            }

            return false;
        }

        /// <summary>
        /// Errors are shown to the user instead of escaping the event handler.
        /// </summary>
        private void rtfTxt_InputPositionChanged(object sender, EventArgs e)
        {
            try
            {
                this.CheckSelectBaustein();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(ex);
            }
        }

        public override void Dispose()
        {
            if (this.rtfTxt != null)
            {
                this.rtfTxt.InputPositionChanged -= this.rtfTxt_InputPositionChanged;
                this.rtfTxt = null;
            }

            base.Dispose();
        }
    }
}
