/*
 * Finds placeholders in a TX Text Control document and tracks whether the cursor sits on one. The
 * constructor subscribes to the control's input position event, whose handler calls the base
 * CheckSelectBaustein and shows any exception instead of letting it propagate. Dispose removes
 * that subscription. CursorInBaustein parses the saved text for placeholders and searches each one
 * in the control for an occurrence that spans the caret.
 */
using System;
using Vallalia.Kanzlei.Text;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Kürzelerkennung für TX-TextControl 2.0
    /// </summary>
    internal class BausteinKuerzelDetectionTX20 : BausteinKuerzelDetection
    {
        private ITxTextControl rtfTxt;

        internal BausteinKuerzelDetectionTX20(string vallaliaLw, ITxTextControl rtfTxt, BausteinKuerzelCollection kuerzel) : base(vallaliaLw, kuerzel)
        {
            this.rtfTxt = rtfTxt;
            this.rtfTxt.InputPositionChanged += rtfTxt_InputPositionChanged;
        }

        public override TextTyp Texttyp
        {
            get { return TextTyp.RTF; }
        }

        public override string GetText()
        {
            string text;
            rtfTxt.SaveToString(out text, true);
            return text;
        }

        /// <summary>
        /// Gibt zurück ob der Cursor in einem Baustein steht
        /// </summary>
        protected internal override bool CursorInBaustein(out int beginn, out int length, out Bausteintext baustein)
        {
            beginn = -1;
            length = -1;
            baustein = Bausteintext.InValid;
            // Placeholders are parsed from the full text on every call, so each cursor move
            // rescans the whole document.
            var bausteine = Baustein.GetBausteine(GetText(), Kuerzel, Texttyp, true);
            if (bausteine.Count == 0) return false;
            int carret = rtfTxt.Selection.Start;
            foreach (var b in bausteine)
            {
                int index = 0;
                // maskierte Klammern ohne \ suchen
                string findText = b.CompleteText.Replace("\\{", "{").Replace("\\}", "}");
                // Every occurrence is checked, searching again one position after the last hit;
                // the first placeholder occurrence that covers the caret is returned.
                while ((index = rtfTxt.Find(findText, index)) > -1)
                {
                    if (index <= carret && index + b.CompleteText.Length - 1 >= carret)
                    {
                        beginn = index;
                        length = findText.Length;
                        baustein = b;
                        return true;
                    }
                    index++;
                }
            }
            return false;
        }

        /// <summary>
        /// Selektiert ein bestimmten Bereich
        /// </summary>
        protected internal override void SelectText(int start, int length)
        {
            rtfTxt.Select(start, length);
        }

        /// <summary>
        /// Ersetzt den selektierten Text oder eine Stelle mit einem Text und selektiert den neuen Text
        /// </summary>
        public override void ReplaceText(string text)
        {
            int start = rtfTxt.Selection.Start;
            // A trailing space is inserted after the text, but only the text itself is selected
            // again.
            rtfTxt.Selection.Text = text + " ";
            rtfTxt.Select(start, text.Length);
        }

        /// <summary>
        /// Prüft ob ein Baustein selektiert ist.
        /// </summary>
        public override bool IsBausteinSelected()
        {
            int beginn;
            int length;
            Bausteintext text;
            if (CursorInBaustein(out beginn, out length, out text))
            {
                int start = rtfTxt.Selection.Start;
                int sellength = rtfTxt.Selection.Length;
                // Counts as selected only when the selection matches the found occurrence exactly
                // in both start and length.
                return beginn == start && length == sellength;
            }
            return false;
        }

        // Event-Handler

        private void rtfTxt_InputPositionChanged(object sender, EventArgs e)
        {
            try
            {
                CheckSelectBaustein();
            }
            catch (Exception ex)
            {
                Common.ExceptionHandler.Show(ex);
            }
        }

        // Dispose

        public override void Dispose()
        {
            if (rtfTxt != null)
            {
                rtfTxt.InputPositionChanged -= rtfTxt_InputPositionChanged;
                // Clearing the reference after unsubscribing makes a second Dispose skip this
                // block.
                rtfTxt = null;
            }
            base.Dispose();
        }
    }
} // end of namespace
