/*
 * Compares two texts, or two equally long arrays of texts, line by line and shows the result as a
 * landscape four-column table in an embedded C1 print preview, which can also be exported as PDF.
 * Every public Display and DisplayText overload ends in the array overload of DisplayText. That
 * overload splits each text into numbered, non-empty lines with per-line font styles. Analyze
 * pairs those lines into AnalyzedLine records, using Search and the word-run matching of
 * AnalyzeLineTokens. CreateDocument then renders the records with line numbers, colors and
 * highlighted changed spans. The preview control holds the only current document, and Clear
 * disposes it before a new one is shown and when the control is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using Vallalia.Kanzlei.Text;
using C1.C1Preview;
using C1.C1Preview.Export;
using C1.Win.C1Preview;


namespace Vallalia.Kanzlei.Text20 {

    /// <summary>
    /// Steuerelement zum analysieren/aufzeigen von Text Anderungen/Unterschieden zwischen 2 TXT 20 Texten
    /// </summary>
    [Description("Steuerelement zum analysieren/aufzeigen von Text Anderungen/Unterschieden zwischen 2 TXT 20 Texten")]
    public class DifferenceControl : UserControl {

        /// <summary>
        /// Designer container; Dispose only releases it when it is not null.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Hosts the generated C1PrintDocument; whatever document it holds is disposed by Clear, so
        /// callers must not keep using a document after Display or Dispose.
        /// </summary>
        private C1PrintPreviewControl c1PrintPreviewControl;

        public DifferenceControl() {
            // Runs before InitializeComponent so the preview control is created after this call.
            Vallalia.Common.C1Localizer.SetCustomStrings();
            // Keeps generated documents from taking their default page settings from an installed
            // printer, so layout does not depend on the machine's printer setup.
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;

            InitializeComponent();

            // Starts the control in its empty state; right after InitializeComponent the preview
            // has no document, so nothing is disposed here.
            Clear();
        }

        public void Clear() {
            // Disposes the displayed document, if any, so that every new display or teardown
            // releases the previous one.
            if (c1PrintPreviewControl.Document != null) {
                var doc = (C1PrintDocument)c1PrintPreviewControl.Document;
                // The preview is detached before the document is cleared and disposed, so it never
                // keeps a reference to a disposed document.
                c1PrintPreviewControl.Document = null;

                doc.Clear();
                doc.Dispose();
            }
        }

        /// <summary>
        /// Speichert die aktuelle Anzeige als PDF
        /// </summary>
        public void SaveAsPdf(string fileName) {
            // Tracks ownership: only a document created inside this method is disposed here, never
            // the one the preview is still showing.
            var disposeDoc = false;

            var doc = c1PrintPreviewControl.Document as C1PrintDocument;
            // Nothing has been displayed yet, so an empty table is built; the titles are single
            // spaces, which are not empty and therefore suppress the default header titles.
            if (doc == null) {
                // noch kein Dokument vorhanden
                // => leeres Dokument erstellen
                doc = CreateDocument(new List<AnalyzedLine>(), " ", " ");

                // neu erstelltes Dokument muss entsorgt werden
                disposeDoc = true;
            }

            // A using statement on null disposes nothing, so the displayed document survives the
            // export while a temporary one is disposed afterwards.
            using (disposeDoc ? doc : null) {
                var exporter = ExportProviders.PdfExportProvider.NewExporter();
                // Exports directly to fileName without showing an options dialog.
                exporter.ShowOptions = false;
                exporter.Document = doc;

                exporter.Export(fileName);
            }
        }

        /// <summary>
        /// Zeigt die Differenz/Änderungen zwischen <paramref name="txtOne"/> und <paramref name="txtTwo"/> an
        /// </summary>
        /// <param name="txtOne"></param>
        /// <param name="txtTwo"></param>
        public void Display(IVallaliaTextControlBase txtOne, IVallaliaTextControlBase txtTwo) {
            // Unwraps each wrapper to its InternalControl, or passes null when the wrapper itself
            // is null, and uses empty titles so the defaults apply.
            Display(txtOne?.InternalControl, txtTwo?.InternalControl, string.Empty, string.Empty);
        }

        /// <summary>
        /// Zeigt die Differenz/Änderungen zwischen <paramref name="txtOne"/> und<paramref name="txtTwo"/> an
        /// </summary>
        /// <param name="txtOne">Text Nr 1</param>
        /// <param name="txtTwo">Text Nr 2</param>
        /// <param name="titleOne">Überschrift für Text 1</param>
        /// <param name="titleTwo">Überschrift für Text 2</param>
        public void Display(IVallaliaTextControlBase txtOne, IVallaliaTextControlBase txtTwo, string titleOne, string titleTwo) {
            // Same unwrapping as the two-argument overload, but with caller-supplied titles.
            Display(txtOne?.InternalControl, txtTwo?.InternalControl, titleOne, titleTwo);
        }

        /// <summary>
        /// Zeigt die Differenz/Änderungen zwischen <paramref name="txtOne"/> und<paramref name="txtTwo"/> an
        /// </summary>
        /// <param name="txtOne">Text Nr 1</param>
        /// <param name="txtTwo">Text Nr 2</param>
        public void Display(ITxServerTextControl txtOne, ITxServerTextControl txtTwo) {
            // Empty titles make CreateDocument fall back to its default header texts.
            Display(txtOne, txtTwo, string.Empty, string.Empty);
        }

        /// <summary>
        /// Zeigt die Differenz/Änderungen zwischen <paramref name="txtOne"/> und<paramref name="txtTwo"/> an
        /// </summary>
        /// <param name="txtOne">Text Nr 1</param>
        /// <param name="txtTwo">Text Nr 2</param>
        /// <param name="titleOne">Überschrift für Text 1</param>
        /// <param name="titleTwo">Überschrift für Text 2</param>
        public void Display(ITxServerTextControl txtOne, ITxServerTextControl txtTwo, string titleOne, string titleTwo) {
            // Null controls are rejected here; only their Text property is compared, so any
            // formatting is reduced to plain text with no styles.
            if (txtOne == null) throw new ArgumentNullException(nameof(txtOne));
            if (txtTwo == null) throw new ArgumentNullException(nameof(txtTwo));

            DisplayText(txtOne.Text, txtTwo.Text, titleOne, titleTwo);
        }

        /// <summary>
        /// Zeigt die Differenz/Änderungen zwischen <paramref name="textOne"/> und<paramref name="textTwo"/> an
        /// </summary>
        /// <param name="textOne">Text Nr 1</param>
        /// <param name="textTwo">Text Nr 2</param>
        /// <param name="titleOne">Überschrift für Text 1</param>
        /// <param name="titleTwo">Überschrift für Text 2</param>
        public void DisplayText(string textOne, string textTwo, string titleOne, string titleTwo) {
            // Wraps each text into a one-element array; null becomes an empty string, which
            // produces no lines and turns every line of the other side into Added or Removed.
            DisplayText(new string[] { textOne ?? string.Empty }, new string[] { textTwo ?? string.Empty }, titleOne, titleTwo);
        }

        /// <summary>
        /// Zeigt die Differenz/Änderungen zwischen <paramref name="texteOne"/> und<paramref name="texteTwo"/> an
        /// </summary>
        /// <param name="texteOne">Text Nr 1</param>
        /// <param name="texteTwo">Text Nr 2</param>
        /// <param name="titleOne">Überschrift für Text 1</param>
        /// <param name="titleTwo">Überschrift für Text 2</param>
        public void DisplayText(string[] texteOne, string[] texteTwo, string titleOne, string titleTwo) {
            // No style lists, so every line is rendered without font styling.
            DisplayText(texteOne, texteTwo, titleOne, titleTwo, null, null);
        }

        /// <summary>
        /// Zeigt die Differenz/Änderungen zwischen <paramref name="texteOne"/> und<paramref name="texteTwo"/> an
        /// </summary>
        /// <param name="texteOne">Text Nr 1</param>
        /// <param name="texteTwo">Text Nr 2</param>
        /// <param name="titleOne">Überschrift für Text 1</param>
        /// <param name="titleTwo">Überschrift für Text 2</param>
        public void DisplayText(
            string[] texteOne, 
            string[] texteTwo,
            string titleOne,
            string titleTwo,
            List<(int Beginn, int Length, FontStyle Style)>[] stylesOne,
            List<(int Beginn, int Length, FontStyle Style)>[] stylesTwo) {
            // Arrays are compared element by element, so both sides need the same length, and each
            // style array must match its text array when given.
            if (texteOne == null) throw new ArgumentNullException(nameof(texteOne));
            if (texteTwo == null) throw new ArgumentNullException(nameof(texteTwo));
            if (texteOne.Length != texteTwo.Length) throw new ArgumentException("Unterschiedliche Listengrößen.");
            if (stylesOne != null && stylesOne.Length != texteOne.Length) throw new ArgumentException("stylesOne Unterschiedliche Listengröße zu texteOne.");
            if (stylesTwo != null && stylesTwo.Length != texteTwo.Length) throw new ArgumentException("stylesTwo Unterschiedliche Listengröße zu texteTwo.");

            // The wait cursor is reset in finally, so it is restored even if analysis or rendering
            // throws.
            try {
                Cursor = Cursors.WaitCursor;
                var result = new List<AnalyzedLine>();

                var linesOne = 0;
                var linesTwo = 0;
                for (int i = 0; i < texteOne.Length; i++) {
                    var textOne = texteOne[i];
                    // Null elements count as empty text.
                    textOne = textOne ?? string.Empty;
                    // Copies the style list for this element, since the split consumes nothing but
                    // works on its own copy anyway.
                    var styleOne = stylesOne?[i]?.ToList();
                    var txtLinesOne = DisplayTextGetLines(textOne, styleOne, ref linesOne);

                    var textTwo = texteTwo[i];
                    textTwo = textTwo ?? string.Empty;
                    var styleTwo = stylesTwo?[i]?.ToList();
                    var txtLinesTwo = DisplayTextGetLines(textTwo, styleTwo, ref linesTwo);


                    // Each element pair is analyzed on its own, so lines never pair across element
                    // boundaries; the results are appended in element order.
                    result.AddRange(Analyze(txtLinesOne, txtLinesTwo));
                }

                // Replaces the previous document only after all analysis succeeded.
                DisplayDocument(result, titleOne, titleTwo);
            }
            finally {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Splits text into lines by StringReader rules (\r\n, \r or \n) and numbers each line by
        /// incrementing the caller's counter, empty lines included; only non-empty lines are
        /// returned. Style ranges given as offsets into the whole text are converted into ranges
        /// relative to each line.
        /// </summary>
        private static List<(int LineNumber, string Text, List<(int Beginn, int Length, FontStyle Style)> Styles)> DisplayTextGetLines(
            string text,
            List<(int Beginn, int Length, FontStyle Style)> styles,
            ref int numbers) {
            var txtLines = new List<(int LineNumber, string Text, List<(int Beginn, int Length, FontStyle Style)> Styles)>();
            // Working copy of the styles; filtering never changes the caller's list.
            var stylesWork = styles == null ? new List<(int Beginn, int Length, FontStyle Style)>() : styles.ToList();

            // When styles exist, textPart rebuilds the text up to the end of the current line,
            // line breaks included, so its length minus the line length is the line's start offset
            // in the original text.
            var textPart = string.Empty;
            var hasStyles = styles != null && styles.Count > 0;

            text = text ?? string.Empty;
            // StringReader drops the line breaks, so they are re-added to textPart by looking at
            // the original text at the current offset.
            using (var reader = new StringReader(text)) {

                string line;
                while ((line = reader.ReadLine()) != null) {
                    if (hasStyles) {
                        // A \r followed by \n is added as two separate steps, so \r\n, \r and \n
                        // endings are all reproduced exactly.
                        if (text.Length > textPart.Length) {
                            if (text[textPart.Length] == '\r') {
                                textPart += "\r";
                            }
                        }
                        if (text.Length > textPart.Length) {
                            if (text[textPart.Length] == '\n') {
                                textPart += "\n";
                            }
                        }
                        textPart += line;
                    }

                    // Increments before use, so numbering starts at 1 and empty lines still take a
                    // number, leaving gaps in the shown numbers.
                    numbers += 1;

                    if (!string.IsNullOrEmpty(line)) {
                        // Styles zusammen stellen
                        var lineStyles = new List<(int Beginn, int Length, FontStyle Style)>();
                        // Keeps styles with a valid start and non-zero length that start no later
                        // than the end of this line and end after the line's start.
                        if (hasStyles) {
                            // ggf tatsächliche Größe ermitteln
                            var styleList = stylesWork
                                .Where(x => x.Beginn >= 0 && x.Length != 0 && x.Beginn <= textPart.Length && x.Beginn + x.Length > textPart.Length - line.Length)
                                .ToList();

                            foreach (var style in styleList) {
                                // Converts to offsets relative to the line: beginn is the start
                                // and lenght the end, both counted from the line's start. Example:
                                // text "ab\r\ncd" with style (4, 2, Bold) gives line "cd" starting
                                // at 4, so beginn = 0 and the end is 2.
                                var beginn = style.Beginn - (textPart.Length - line.Length);
                                var lenght = (style.Beginn + style.Length) - (textPart.Length - line.Length);

                                if (lenght == 0) {
                                    lenght = style.Beginn + style.Length;
                                }

                                if (beginn + lenght >= 0) {
                                    // Clips starts before the line to 0 and turns the relative end
                                    // into a length; a style that begins in an earlier line is
                                    // kept only from offset 0 onward. A length running past the
                                    // line's end is kept, but rendering reads only the line's own
                                    // characters.
                                    lineStyles.Add((Math.Max(beginn, 0), lenght - Math.Max(beginn, 0), style.Style));
                                }
                            }
                        }

                        // Empty lines are dropped here, so they never take part in the comparison,
                        // although they used up a line number.
                        txtLines.Add((numbers, line, lineStyles));
                    }
                }
            }

            return txtLines;

        }

        /// <summary>
        /// Pairs lines in order and consumes both input lists. The head line of oneLines is looked
        /// up in the remaining twoLines. Lines of two skipped before a match become Removed, and
        /// the matched pair becomes unchanged (None) or Changed. A line of one with no match
        /// becomes Added or is paired as Changed with the head of twoLines. Leftover lines of two
        /// end up as Removed.
        /// </summary>
        private List<AnalyzedLine> Analyze(
            List<(int LineNumber, string Text, List<(int Beginn, int Length, FontStyle Style)> Styles)> oneLines,
            List<(int LineNumber, string Text, List<(int Beginn, int Length, FontStyle Style)> Styles)> twoLines) {
            var result = new List<AnalyzedLine>();
            // The i--, i++ pair leaves i at 0, so every pass handles the first remaining line of
            // oneLines, and RemoveAt at the end drops it until the list is empty.
            for (int i = 0; i < oneLines.Count; i--, i++) {
                // Finds the first line of two that is either equal or, for texts over 20
                // characters, similar enough; an earlier similar line wins over a later identical
                // one.
                var searchResult = Search(twoLines, oneLines[i].Text);
                if (!searchResult.HasValue) {
                    // die eine Zeile wurde nicht gefunden
                    // => es wurde was in der nachfolgenden eingefügt?
                    var containsNext = false;
                    if (twoLines.Count > 0) {
                        // oneLines still contains the current line here, so this checks whether
                        // the head of two has no counterpart anywhere in one; only then are the
                        // two lines treated as an edited version of each other.
                        if (!Search(oneLines, twoLines[0].Text).HasValue) {
                            containsNext = true;
                        }
                    }

                    // The head of two either exists later in one or two is exhausted, so the
                    // current line exists only on side one.
                    if (!containsNext) {
                        // Zeile ist hinzugekommen
                        result.Add(new AnalyzedLine(oneLines[i].LineNumber, oneLines[i].Text, oneLines[i].Styles, -1, string.Empty, null, AnalyzedState.Added));
                    }
                    else {
                        // Zeile geändert
                        var line = new AnalyzedLine(oneLines[i].LineNumber, oneLines[i].Text, oneLines[i].Styles, twoLines[0].LineNumber, twoLines[0].Text, twoLines[0].Styles, AnalyzedState.Changed);
                        // Whitespace-only lines get no token list, which makes the renderer color
                        // both whole cells yellow.
                        if (!string.IsNullOrWhiteSpace(oneLines[i].Text)) {
                            line.TokensUnchanged.AddRange(
                                AnalyzeLineTokens(
                                    oneLines[i].Text,
                                    twoLines[0].Text
                                )
                            );
                        }

                        result.Add(line);
                        // Consumes the paired line of two so it cannot be matched again.
                        twoLines.RemoveAt(0);
                    }
                }
                else {
                    // es wurden eine oder meherer Zeilen gefunden
                    // => die vorher entfernt sind
                    for (int j = 0; j < searchResult.Value.Line; j++) {
                        // Lines of two that lie before the match have no partner in one and are
                        // listed as removed, keeping the output in the order of both texts.
                        result.Add(new AnalyzedLine(-1, string.Empty, null, twoLines[j].LineNumber, twoLines[j].Text, twoLines[j].Styles, AnalyzedState.Removed));
                    }

                    // On eine Änderung in dieser Zeile vorgegangen?
                    var state = AnalyzedState.None;
                    // Stays null for an exact match; the AnalyzedLine constructor turns null into
                    // an empty list.
                    List<AnalyzedToken> tokenList = null;
                    // A similarity match instead of an equal match marks the pair as changed and
                    // records the matching word runs for partial highlighting.
                    if (!searchResult.Value.Contains) {
                        state = AnalyzedState.Changed;
                        tokenList = new List<AnalyzedToken>();

                        if (!string.IsNullOrWhiteSpace(oneLines[i].Text)) {
                            tokenList.AddRange(
                                AnalyzeLineTokens(
                                    oneLines[i].Text,
                                    twoLines[searchResult.Value.Line].Text
                                )
                            );
                        }
                    }
                    result.Add(
                        new AnalyzedLine(
                            oneLines[i].LineNumber,
                            oneLines[i].Text,
                            oneLines[i].Styles,
                            twoLines[searchResult.Value.Line].LineNumber,
                            twoLines[searchResult.Value.Line].Text,
                            twoLines[searchResult.Value.Line].Styles,
                            state,
                            tokenList
                        )
                    );


                    // Drops the skipped lines and the matched line from two. Example: a match at
                    // index 2 emits two Removed lines and removes three entries.
                    twoLines.RemoveRange(0, searchResult.Value.Line + 1);
                }

                oneLines.RemoveAt(i);
            }

            // alle restlichen Zeilen aus TLines2 sind entfernt worden
            for (int i = 0; i < twoLines.Count; i++) {
                // Whatever two still holds was never matched by any line of one.
                result.Add(new AnalyzedLine(-1, string.Empty, null, twoLines[i].LineNumber, twoLines[i].Text, twoLines[i].Styles, AnalyzedState.Removed));
            }


            return result;
        }

        /// <summary>
        /// Runs the word-run matching in both directions, each in its own task, and keeps the
        /// direction whose runs cover more characters; ties return the first direction. Results
        /// always index oneTextLine through OneIndex and twoTextLine through TwoIndex.
        /// </summary>
        private List<AnalyzedToken> AnalyzeLineTokens(string oneTextLine, string twoTextLine) {
            var task1 = Task.Factory.StartNew(() => AnalyzeLineTokensIntern(oneTextLine, twoTextLine));
            var task2 = Task.Factory.StartNew(() => AnalyzeLineTokensIntern(twoTextLine, oneTextLine));
            // Waits for both tasks; an exception in either is rethrown here as an
            // AggregateException.
            Task.WaitAll(new[] { task1, task2 });

            var oneLine = task1.Result;
            var twoLine = task2.Result;

            // Compares total matched length. Example: 18 characters matched one way and 12 the
            // other returns the 18-character list.
            if (oneLine.Sum(x => x.Length) > twoLine.Sum(x => x.Length)) {
                return oneLine;
            }
            if ((oneLine.Count == 0 && twoLine.Count != 0) ||  (oneLine.Sum(x => x.Length) < twoLine.Sum(x => x.Length))) {
                // The second task searched with the texts swapped, so its indices are swapped back
                // using sums instead of a temporary. Example: OneIndex 3 and TwoIndex 7 become 10
                // and 3, then 7 and 3.
                twoLine.ForEach(x => {
                    x.OneIndex = x.OneIndex + x.TwoIndex;
                    x.TwoIndex = x.OneIndex - x.TwoIndex;
                    x.OneIndex = x.OneIndex - x.TwoIndex;
                });
                return twoLine;
            }

            return oneLine;
        }

        private string TrimLine(string line) {
            if (string.IsNullOrEmpty(line)) {
                return line;
            }

            if (line.EndsWith("\r\n")) {
                return line.Substring(0, line.Length - "\r\n".Length);
            }
            else {
                return line;
            }
        }


        /// <summary>
        /// Disposes the previous document before building the new one and resets zoom to 100
        /// percent.
        /// </summary>
        private void DisplayDocument(List<AnalyzedLine> lines, string titleOne, string titleTwo) {
            Clear();

            c1PrintPreviewControl.Document = CreateDocument(lines, titleOne, titleTwo);

            c1PrintPreviewControl.PreviewPane.ZoomFactor = 1;
        }

        /// <summary>
        /// Builds a landscape table: row 0 holds the side titles, row 1 the column captions, and
        /// each AnalyzedLine takes one row from row 2 onward. Both header rows repeat on every
        /// page. Unchanged parts are plain, differing parts have a yellow background, and whole
        /// rows are green for Added, yellow for Changed and orange-red for Removed.
        /// </summary>
        private C1PrintDocument CreateDocument(List<AnalyzedLine> lines, string titleOne, string titleTwo) {
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;

            var doc = new C1PrintDocument();
            // Changes the delimiters the document looks for when expanding tags inside text, so
            // compared text is only read as containing tags where these two-character sequences
            // occur.
            doc.TagOpenParen = "#:";
            doc.TagCloseParen = ":#";
            doc.PageLayout.PageSettings.Landscape = true;

            var t = new RenderTable();
            t.Style.FontSize = 9;
            t.Style.FontName = "Arial";
            // Padding of 0 mm on one side and 1 mm on the others, with top alignment so that
            // multi-line cells on both sides start level.
            t.CellStyle.Padding = new Offsets("0mm", "1mm", "1mm", "1mm");
            t.CellStyle.TextAlignVert = AlignVertEnum.Top;
            // Columns are created on first access through Cols and Cells; the text columns keep
            // automatic width and share the space left by the two 10 mm number columns.
            doc.Body.Children.Add(t);

            // Spalten
            var colZeileOne = 0;
            var colOne = 1;
            var colZeileTwo = 2;
            var colTwo = 3;

            // 1. Spalte = Zeilennummer Eins
            t.Cols[colZeileOne].Width = new Unit(10, UnitTypeEnum.Mm);
            t.Cols[colZeileOne].Style.TextAlignHorz = AlignHorzEnum.Right;
            t.Cols[colZeileOne].Style.Borders.Right = new LineDef(Color.Gray);

            // 2. Spalte = Text Eins
            t.Cols[colOne].Style.Borders.Right = new LineDef(Color.Black);

            // 3. Spalte = Zeilennummer Zwei
            t.Cols[colZeileTwo].Width = new Unit(10, UnitTypeEnum.Mm);
            t.Cols[colZeileTwo].Style.TextAlignHorz = AlignHorzEnum.Right;
            t.Cols[colZeileTwo].Style.Borders.Right = new LineDef(Color.Gray);

            //  Kopf
            var collOneText = t.Cells[0, colZeileOne];
            collOneText.Text = string.IsNullOrEmpty(titleOne) ? "Aktuell" : titleOne;
            collOneText.SpanCols = 2;
            collOneText.Style.TextAlignHorz = AlignHorzEnum.Center;

            var collTwoText = t.Cells[0, colZeileTwo];
            collTwoText.Text = string.IsNullOrEmpty(titleTwo) ? "Vorgänger" : titleTwo;
            collTwoText.SpanCols = 2;
            collTwoText.Style.TextAlignHorz = AlignHorzEnum.Center;

            t.Cells[1, colZeileOne].Text = "Zeile";
            t.Cells[1, colOne].Text = "Text";
            t.Cells[1, colZeileTwo].Text = "Zeile";
            t.Cells[1, colTwo].Text = "Text";

            t.Rows[0].Style.FontBold = true;
            t.Rows[1].Style.FontBold = true;
            t.Rows[1].Style.Borders.Bottom = new LineDef(Color.Black);

            // gesamte Kopfzeile bei jeder Seite wiederholen
            t.RowGroups[0, 2].PageHeader = true;


            for (int i = 0; i < lines.Count; i++) {
                // Offset of 2 skips the title row and the caption row.
                var r = i + 2;  // 0 = Kopf, 1 = Überschrift -> Zellen nechste Zeile
                var al = lines[i];

                // Zellen der neuen Zeile
                var cellZeileOne = t.Cells[r, colZeileOne];
                var cellOne = t.Cells[r, colOne];

                var cellZeileTwo = t.Cells[r, colZeileTwo];
                var cellTwo = t.Cells[r, colTwo];

                // Inhalt der Zelle vorbereiten
                var oneText = (al.OneLine > 0) ? al.OneText : string.Empty;
                // A side number of -1 marks a line that does not exist on that side, so its cell
                // stays empty.
                var twoText = (al.TwoLine > 0) ? al.TwoText : string.Empty;

                var paragraphCellOne = new RenderParagraph();
                var paragraphCellTwo = new RenderParagraph();
                // Keine einzelne Tocken-Analyse
                // => einmaliger Prozess
                if (al.TokensUnchanged.Count == 0) {
                    // No token list means the whole line is rendered in its style runs without
                    // highlight; the row coloring below marks Changed lines instead.
                    foreach (var oneTupel in CreateDocumentGetText(al, oneText, 0, oneText.Length, al.OneStyle)) {
                        CreateDocumentParagraphText(paragraphCellOne.Content, oneTupel, null);
                    }

                    foreach (var twoTupel in CreateDocumentGetText(al, twoText, 0, twoText.Length, al.TwoStyle)) {
                        CreateDocumentParagraphText(paragraphCellTwo.Content, twoTupel, null);
                    }
                }
                else {
                    // wurden Tocken erkannt?
                    // => teilweise Änderung darstellen
                    for (int j = 0; j < al.TokensUnchanged.Count; j++) {
                        // Tokens are in ascending order on both sides, because the matching only
                        // searches forward, so the text between consecutive tokens is the changed
                        // part.
                        var tocken = al.TokensUnchanged[j];

                        // Text der Linie vor dem ersten Tocken
                        // auf Eins
                        if (j == 0 && tocken.OneIndex > 0) {
                            // Text before the first matched run differs and is highlighted.
                            foreach (var oneTupel in CreateDocumentGetText(al, oneText, 0, tocken.OneIndex, al.OneStyle)) {
                                CreateDocumentParagraphText(paragraphCellOne.Content, oneTupel, Color.Yellow);
                            }
                        }

                        // auf Zwei
                        if (j == 0 && tocken.TwoIndex > 0) {
                            foreach (var twoTupel in CreateDocumentGetText(al, twoText, 0, tocken.TwoIndex, al.TwoStyle)) {
                                CreateDocumentParagraphText(paragraphCellTwo.Content, twoTupel, Color.Yellow);
                            }
                        }

                        // Tocken ist identisch und kann ausgegeben werden
                        // auf Eins
                        foreach (var oneTupel in CreateDocumentGetText(al, oneText, tocken.OneIndex, tocken.Length, al.OneStyle)) {
                            // Matched runs are printed without a highlight on both sides, each
                            // with its own side's styles.
                            CreateDocumentParagraphText(paragraphCellOne.Content, oneTupel, null);
                        }

                        // auf Zwei
                        foreach (var twoTupel in CreateDocumentGetText(al, twoText, tocken.TwoIndex, tocken.Length, al.TwoStyle)) {
                            CreateDocumentParagraphText(paragraphCellTwo.Content, twoTupel, null);
                        }


                        // Posetiion nach Ende des Tockens
                        var tockenOneEnd = tocken.OneIndex + tocken.Length;
                        // Textlänge bis zum Start des nächsten Tockens bzw. bis zum Ende der Zeile
                        var tockenOneLength = (j < al.TokensUnchanged.Count - 1 ? al.TokensUnchanged[j + 1].OneIndex : oneText.Length) - tockenOneEnd;
                        // Gap from the end of this run to the next run's start, or to the line's
                        // end after the last run. Example: a 20-character line with runs at 0 and
                        // 12 of length 8 leaves the gap 8 to 12, four characters in yellow.
                        if (tockenOneLength > 0) {
                            // der nächste Tocken ist nicht identisch mit dem Ende des jetzigen
                            if (j == al.TokensUnchanged.Count - 1 || al.TokensUnchanged[j + 1].OneIndex != tockenOneEnd) {
                                foreach (var oneTupel in CreateDocumentGetText(al, oneText, tockenOneEnd, tockenOneLength, al.OneStyle)) {
                                    CreateDocumentParagraphText(paragraphCellOne.Content, oneTupel, Color.Yellow);
                                }
                            }
                        }

                        // Posetiion nach Ende des Tockens
                        var tockenTwoEnd = tocken.TwoIndex + tocken.Length;
                        // Textlänge bis zum Start des nächsten Tockens bzw. bis zum Ende der Zeile
                        var tockenTwoLength = (j < al.TokensUnchanged.Count - 1 ? al.TokensUnchanged[j + 1].TwoIndex : twoText.Length) - tockenTwoEnd;
                        // Same gap handling for side two, using TwoIndex, because the differing
                        // spans can have other lengths on each side.
                        if (tockenTwoLength > 0) {
                            // der nächste Tocken ist nicht identisch mit dem Ende des jetzigen
                            if (j == al.TokensUnchanged.Count - 1 || al.TokensUnchanged[j + 1].TwoIndex != tockenTwoEnd) {
                                foreach (var twoTupel in CreateDocumentGetText(al, twoText, tockenTwoEnd, tockenTwoLength, al.TwoStyle)) {
                                    CreateDocumentParagraphText(paragraphCellTwo.Content, twoTupel, Color.Yellow);
                                }
                            }
                        }
                    }
                }

                // Inhalte in die Zelle setzen
                cellZeileOne.Text = (al.OneLine > 0) ? al.OneLine.ToString() : string.Empty;
                // The paragraph replaces plain cell text, so that styles and highlights can change
                // within one cell.
                cellOne.RenderObject = paragraphCellOne;

                cellZeileTwo.Text = (al.TwoLine > 0) ? al.TwoLine.ToString() : string.Empty;
                cellTwo.RenderObject = paragraphCellTwo;


                // Darstellung auf Eins
                switch (al.State) {
                    case AnalyzedState.Added:
                        cellZeileOne.Style.BackColor = Color.LightGreen;
                        cellOne.Style.BackColor = Color.LightGreen;
                        break;
                    case AnalyzedState.Changed:
                        cellZeileOne.Style.BackColor = Color.Yellow;
                        cellZeileTwo.Style.BackColor = Color.Yellow;
                        // With matched runs, only the number cells turn yellow, since the
                        // differing parts are already highlighted inside the text.
                        if (al.TokensUnchanged.Count == 0) {
                            cellOne.Style.BackColor = Color.Yellow;
                            cellTwo.Style.BackColor = Color.Yellow;
                        }
                        break;
                    // None leaves the row uncolored; Added colors side one and Removed colors side
                    // two.
                    case AnalyzedState.Removed:
                        cellZeileTwo.Style.BackColor = Color.OrangeRed;
                        cellTwo.Style.BackColor = Color.OrangeRed;
                        break;
                }
            }

            // The document must be generated before the preview or the PDF exporter can show its
            // pages.
            doc.Generate();
            return doc;
        }

        /// <summary>
        /// Appends one text run to a paragraph, with an optional highlight color. A style maps the
        /// Bold, Italic, Strikeout and Underline flags of FontStyle onto the run; a null style
        /// leaves the table's font unchanged.
        /// </summary>
        private void CreateDocumentParagraphText(ParagraphObjectCollection collectionToAdd, (string Text, FontStyle? Style) v, Color? backColor) {
            var controlParagraph = collectionToAdd.AddText(v.Text);
            if (backColor.HasValue) {
                controlParagraph.Style.BackColor = backColor.Value;
            }
            if (v.Style.HasValue) {
                controlParagraph.Style.FontBold = (v.Style.Value & FontStyle.Bold) != 0;
                controlParagraph.Style.FontItalic = (v.Style.Value & FontStyle.Italic) != 0;
                controlParagraph.Style.FontStrikeout = (v.Style.Value & FontStyle.Strikeout) != 0;
                controlParagraph.Style.FontUnderline = (v.Style.Value & FontStyle.Underline) != 0;
            }
        }

        /// <summary>
        /// Cuts text from beginn for length characters into consecutive runs of equal font style.
        /// With no styles, returns one unstyled run; an empty range then gives one empty run. With
        /// styles and an empty range, it returns an empty list.
        /// </summary>
        private List<(string Text, FontStyle? Style)> CreateDocumentGetText(AnalyzedLine al, string text, int beginn, int length, List<(int Beginn, int Length, FontStyle Style)> styles) {
            var textTuple = new List<(string Text, FontStyle? Style)>();

            // wenn keine Stylw vorhanden sind
            // => gesamten Text ohhne Style ausgeben
            if (styles == null || styles.Count == 0) {
                // text.Substring throws when the range lies outside the text, so callers must pass
                // offsets within that side's line.
                textTuple.Add((text.Substring(beginn, length), null));
            }
            else {
                // Style in distincte Liste umwandeln
                var dicStyles = new Dictionary<int, FontStyle>();
                // Flattens the ranges into a style per character position; where ranges overlap,
                // the earliest range in the list wins.
                foreach (var style in styles) {
                    for (int j = style.Beginn; j < style.Beginn + style.Length; j++) {
                        if (!dicStyles.ContainsKey(j)) {
                            dicStyles.Add(j, style.Style);
                        }
                    }
                }

                string currentText = null;
                FontStyle? currentStyle = null;

                // Groups characters while the style stays the same. Example: "abcd" with (1, 2,
                // Bold) gives "a" unstyled, "bc" bold and "d" unstyled.
                for (int j = beginn; j < beginn + length; j++) {
                    // noch kein Start Element vorhanden?
                    // => merken und Style ermitteln bzw. von vorhandener Instanz holen
                    if (j == beginn) {
                        // The first character always starts a run, styled or not.
                        currentText = text[j].ToString();
                        if (dicStyles.TryGetValue(j, out var startStyle)) {
                            currentStyle = startStyle;
                        }
                    }
                    else {
                        var styleFound = dicStyles.TryGetValue(j, out var currentStyle2);

                        // wenn Style gefunden wurde und aktuelles ist identisch
                        // => aktuellen Text verlängern
                        if ((styleFound && currentStyle == currentStyle2) || (!styleFound && currentStyle == null)) {
                            // Extends the run when both characters have the same style or both
                            // have none.
                            currentText += text[j].ToString();
                        }
                        else {
                            // Text speichern

                            textTuple.Add((currentText, currentStyle));

                            // neuen Style und Text holen
                            currentStyle = (styleFound ? currentStyle2 : (FontStyle?)null);
                            // A style change closes the current run and starts a new one with this
                            // character.
                            currentText = text[j].ToString();
                        }
                    }
                }

                // muss noch ein Text gespeichert werden?
                if (currentText != null) {
                    // Stores the last open run, which the loop never closes itself.
                    textTuple.Add((currentText, currentStyle));
                }
            }

            return textTuple;
        }

        protected override void Dispose(bool disposing) {
            // Clear disposes the displayed document, which the preview would otherwise keep
            // holding.
            if (disposing) {
                // Dokument entsorgen
                Clear();
            }

            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the preview fills the control and starts with its navigation panel,
        /// status bar and text search panel hidden.
        /// </summary>
        private void InitializeComponent() {
            this.c1PrintPreviewControl = new C1PrintPreviewControl();
            this.c1PrintPreviewControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // c1PrintPreviewControl
            // 
            this.c1PrintPreviewControl.AvailablePreviewActions = (C1PreviewActionFlags)1937243916;
            this.c1PrintPreviewControl.Dock = DockStyle.Fill;
            this.c1PrintPreviewControl.Location = new Point(0, 0);
            this.c1PrintPreviewControl.Name = "c1PrintPreviewControl";
            this.c1PrintPreviewControl.NavigationPanelVisible = false;
            // 
            // c1PrintPreviewControl.OutlineView
            // 
            this.c1PrintPreviewControl.PreviewOutlineView.Dock = DockStyle.Fill;
            this.c1PrintPreviewControl.PreviewOutlineView.Location = new Point(0, 0);
            this.c1PrintPreviewControl.PreviewOutlineView.Name = "OutlineView";
            this.c1PrintPreviewControl.PreviewOutlineView.Size = new Size(165, 427);
            this.c1PrintPreviewControl.PreviewOutlineView.TabIndex = 0;
            // 
            // c1PrintPreviewControl.PreviewPane
            // 
            this.c1PrintPreviewControl.PreviewPane.IntegrateExternalTools = true;
            this.c1PrintPreviewControl.PreviewPane.TabIndex = 0;
            // 
            // c1PrintPreviewControl.PreviewTextSearchPanel
            // 
            this.c1PrintPreviewControl.PreviewTextSearchPanel.Dock = DockStyle.Right;
            this.c1PrintPreviewControl.PreviewTextSearchPanel.Location = new Point(530, 0);
            this.c1PrintPreviewControl.PreviewTextSearchPanel.MinimumSize = new Size(200, 240);
            this.c1PrintPreviewControl.PreviewTextSearchPanel.Name = "PreviewTextSearchPanel";
            this.c1PrintPreviewControl.PreviewTextSearchPanel.Size = new Size(200, 453);
            this.c1PrintPreviewControl.PreviewTextSearchPanel.TabIndex = 0;
            this.c1PrintPreviewControl.PreviewTextSearchPanel.Visible = false;
            // 
            // c1PrintPreviewControl.ThumbnailView
            // 
            this.c1PrintPreviewControl.PreviewThumbnailView.Dock = DockStyle.Fill;
            this.c1PrintPreviewControl.PreviewThumbnailView.HideSelection = false;
            this.c1PrintPreviewControl.PreviewThumbnailView.Location = new Point(0, 0);
            this.c1PrintPreviewControl.PreviewThumbnailView.Name = "ThumbnailView";
            this.c1PrintPreviewControl.PreviewThumbnailView.OwnerDraw = true;
            this.c1PrintPreviewControl.PreviewThumbnailView.Size = new Size(165, 197);
            this.c1PrintPreviewControl.PreviewThumbnailView.TabIndex = 0;
            this.c1PrintPreviewControl.PreviewThumbnailView.ThumbnailSize = new Size(96, 96);
            this.c1PrintPreviewControl.PreviewThumbnailView.UseImageAsThumbnail = false;
            this.c1PrintPreviewControl.Size = new Size(489, 248);
            this.c1PrintPreviewControl.StatusBarVisible = false;
            this.c1PrintPreviewControl.TabIndex = 2;
            this.c1PrintPreviewControl.Text = "c1PrintPreviewControl1";
            // 
            // DifferenceControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.c1PrintPreviewControl);
            this.Name = "DifferenceControl";
            this.Size = new Size(489, 248);
            this.c1PrintPreviewControl.ResumeLayout(false);
            this.c1PrintPreviewControl.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One output row of the comparison: line number, text and styles for each side, plus a
        /// state. A line number of -1 means the side has no line, and TokensUnchanged lists the
        /// runs common to both texts.
        /// </summary>
        [DebuggerDisplay("One: {OneLine} Two: {TwoLine}, State: {State}")]
        private sealed class AnalyzedLine {
            internal AnalyzedLine(int oneLine, string oneText, List<(int Beginn, int Length, FontStyle Style)> oneStyle, int twoLine, string twoText, List<(int Beginn, int Length, FontStyle Style)> twoStyle, AnalyzedState state)
                : this(oneLine, oneText, oneStyle, twoLine, twoText, twoStyle, state, null) {
            }

            internal AnalyzedLine(int oneLine, string oneText, List<(int Beginn, int Length, FontStyle Style)> oneStyle, int twoLine, string twoText, List<(int Beginn, int Length, FontStyle Style)> twoStyle, AnalyzedState state, List<AnalyzedToken> tokensUnchanged) {
                OneLine = oneLine;
                OneText = oneText;
                OneStyle = oneStyle;
                TwoLine = twoLine;
                TwoText = twoText;
                TwoStyle = twoStyle;
                State = state;
                // Never null, so the renderer can test Count without a null check.
                TokensUnchanged = tokensUnchanged ?? new List<AnalyzedToken>();
            }

            public int OneLine { get; }
            public string OneText { get; }
            public int TwoLine { get; }
            public string TwoText { get; }
            public AnalyzedState State { get; }
            /// <summary>
            /// Indices are in OneText and TwoText and ascending on both sides; when empty, a
            /// Changed row is colored as a whole.
            /// </summary>
            public List<AnalyzedToken> TokensUnchanged { get; }
            public List<(int Beginn, int Length, FontStyle Style)> OneStyle { get; }
            public List<(int Beginn, int Length, FontStyle Style)> TwoStyle { get; }
            public override string ToString() {
                return string.Format("One: {0} Two: {1}, State: {2}", OneLine, TwoLine, State);
            }
        }

        /// <summary>
        /// One matched run: its start in text one, its start in text two and its shared length.
        /// Setters exist so that AnalyzeLineTokens can swap the two starts.
        /// </summary>
        [DebuggerDisplay("One: {OneIndex} Two: {TwoIndex}, Length: {Length}")]
        private sealed class AnalyzedToken {
            public AnalyzedToken(int oneIndex, int twoIndex, int length) {
                OneIndex = oneIndex;
                TwoIndex = twoIndex;
                Length = length;
            }

            public int OneIndex { get; set; }
            public int TwoIndex { get; set; }
            public int Length { get; set; }
        }

        /// <summary>
        /// None is an equal pair, Added exists only in text one, Changed is a paired but differing
        /// line, and Removed exists only in text two.
        /// </summary>
        private enum AnalyzedState {
            None,
            Added,
            Changed,
            Removed
        }

        #region Search
        // searchList == LineNumber - Text - Style
        private (int Line, bool Contains)? Search(List<(int LineNumber, string Text, List<(int Beginn, int Length, FontStyle Style)> Styles)> searchList, string searchText) {
            // Returns the first candidate that matches, with Contains true for an equal text and
            // false for a similar one; returns null when none matches.
            for (int i = 0; i < searchList.Count; i++) {
                if (string.Equals(searchText, searchList[i].Text)) {
                    return (i, true);
                }
                else {
                    // Länge von über 20?
                    // => Inhalt prüfen, entspricht die gefundene Länge mehr als die Haltehe der ursprünglichen Länge?
                    if (searchText.Length > 20) {
                        // Similarity is only tested for texts longer than 20 characters. Each
                        // candidate tested this way starts two matching tasks.
                        var tockenLength = AnalyzeLineTokens(searchText, searchList[i].Text).Sum(x => x.Length);

                        // Similar when the matched runs cover at least half the search text, or at
                        // least half a candidate longer than 10 characters; halves use integer
                        // division. Example: a 30-character line with 15 characters matched counts
                        // as similar.
                        if (tockenLength >= (searchText.Length / 2) || (searchList[i].Text.Length > 10 && tockenLength >= (searchList[i].Text.Length / 2))) {
                            return (i, false);
                        }
                    }
                }
            }

            // No equal or similar line exists; Analyze then decides between Added and Changed.
            return null;
        }

        /// <summary>
        /// Word boundaries for token matching are Unicode separators, punctuation and whitespace.
        /// </summary>
        internal static bool IsSeparator(char c) {
            return char.IsSeparator(c) || char.IsPunctuation(c) || char.IsWhiteSpace(c);
        }

        /// <summary>
        /// Greedy, in-order matching of word runs from textA inside textB. From each word start,
        /// the run is extended word by word while textB still contains it at or after searchIndex.
        /// When it stops matching, it backs off to the last separator and records the shorter run.
        /// searchIndex moves past each recorded match, so later runs are only found further along
        /// textB.
        /// </summary>
        private static List<AnalyzedToken> AnalyzeLineTokensIntern(string textA, string textB) {
            var result = new List<AnalyzedToken>();
            // Works on a char list so ranges can be cut with GetRange.
            var charsA = textA.ToList();

            int searchIndex = 0;

            // The outer loop only acts at word starts, that is at position 0, the last position or
            // after a separator.
            for (int i = 0; i < charsA.Count; i++) {
                if (
                    i == 0 ||
                    i == (charsA.Count - 1) ||
                    (i - 1) < 0 ||
                    IsSeparator(charsA[i - 1])
                    ) {
                    // j starts one after i, so a candidate is at least two characters long and
                    // ends just before a separator or at the text's end.
                    for (int j = i + 1; j < charsA.Count; j++) {
                        if (
                            j == 0 ||
                            j == (charsA.Count - 1) ||
                            (j + 1) >= charsA.Count ||
                            IsSeparator(charsA[j + 1])
                            ) {
                            var tocken = new string(charsA.GetRange(i, j - i + 1).ToArray());
                            // Searches only from searchIndex on, which keeps all runs in the same
                            // order in both texts.
                            var indexOfB = textB.IndexOf(tocken, searchIndex);

                            if (indexOfB < 0) {
                                // Tocken nicht gefunden
                                // => wenn er zu kurz ist
                                // => Abbruch weil zu wenig Inhalt
                                if (i + 5 >= j) {
                                    // When the failing candidate spans six characters or fewer (j
                                    // at most i + 5), nothing is recorded and the scan moves on to
                                    // the next word start.
                                    break;
                                }

                                // Wortanfang finden
                                j--;
                                // Backs j off to the nearest separator at or before j - 1, so the
                                // recorded run ends on that separator. Example: for i = 0 and a
                                // failing end at j = 12 with a space at 9, the run is characters 0
                                // to 9.
                                for (; j > 0 && !IsSeparator(charsA[j]); j--) ;
                                // No separator lies after i, so there is no shorter whole-word run
                                // to try.
                                if (j <= i) {
                                    // wortanfang nicht gefunden
                                    break;
                                }

                                tocken = new string(charsA.GetRange(i, j - i + 1).ToArray());
                                // This shorter run was already found while extending, but it is
                                // searched again to get its position in textB.
                                indexOfB = textB.IndexOf(tocken, searchIndex);

                                if (indexOfB < 0) {
                                    // Tocken nicht gefunden
                                    // => abbruch
                                    break;
                                }

                                // die Teile in der Liste merken
                                result.Add(new AnalyzedToken(i, indexOfB, j - i + 1));

                                // post des nächsten erlaubten Wortanfangs merken
                                searchIndex = indexOfB + (j - i) + 1;

                                // Zeiger/Position im Source korrigieren (kalam keiern Tocken ersetzen)
                                // -> in der Schleife wird am Ende wieder um 1 erhöht (Unterschied zwischen Länge und Index
                                i += (j - i);

                                // Jumping i to j makes the outer loop's increment continue right
                                // after the recorded run.
                                break;
                            }
                            else {
                                // The candidate reaches the end of textA and still matches, so it
                                // is recorded and the rest of textA is settled.
                                if (j == (charsA.Count - 1)) {
                                    // die Teile in der Liste merken
                                    result.Add(new AnalyzedToken(i, indexOfB, j - i + 1));

                                    // post des nächsten erlaubten Wortanfangs merken
                                    searchIndex = indexOfB + (j - i) + 1;

                                    // auf jeden Fall abbrechen
                                    return result;
                                }
                                else {
                                    // Still matching but not at the end, so the run is extended to
                                    // the next word boundary.
                                    continue;
                                }
                            }
                        }
                    }

                    // After the inner loop ends, the scan moves to the next position, which only
                    // counts if it is a word start.
                    continue;
                }
            }

            // May be empty when no run of at least two characters is found in textB.
            return result;
        }
        #endregion
    }
}
