/*
 * These helpers work on a TX Text Control document through ITextControlBase. They translate image
 * insertion flags in both directions, walk text fields in headers, footers, frames and the main
 * text, and read page, margin and selection geometry. They also turn found text into text fields
 * and clean up RTF tables produced from a balance evaluation or from a C1 render table. Most
 * methods move the control's selection or input position as they work, and several switch a
 * control setting (PageUnit, AllowUndo, spell checking) and put it back at the end.
 * FormatRtfTableFromBilanzauswertung relies on DesignLastRowAsSumFromBilanzauswertung and GetWMF,
 * CreateRtfTableFromRenderTable relies on SplitTable, and GetBlockWidthFromSelection builds on
 * GetPageSizeFromSelection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using TXTextControl;
using Vallalia.Beratung;

namespace Vallalia.Kanzlei.Text.Tx20
{
    internal static class Tools
    {
        internal static readonly string FormattingPrinterStandard = "Standard";

        #region - ( Winform - ControlIVTextDocumentTx20 ) ImageInsertMode -

        /// <summary>
        /// Folds every array entry into one combined ImageInsertionMode by OR-ing the mapped flag
        /// of each entry. For example, [Compress, Resize] gives AsCharacter | AboveTheText. A null
        /// or empty array returns null, and so does an array whose entries match none of the cases.
        /// Duplicate entries change nothing because OR-ing a flag twice has no effect.
        /// </summary>
        internal static ImageInsertionMode? GetInsertMode(TxImageInsertionMode[] insertionMode)
        {
            if (insertionMode == null || insertionMode.Length == 0) { return null; }

            ImageInsertionMode? img = null;

            foreach (TxImageInsertionMode mode in insertionMode)
            {
                ImageInsertionMode? img1 = null;
                switch (mode)
                {
                    case TxImageInsertionMode.Compress:
                        img1 = ImageInsertionMode.AsCharacter;
                        break;

                    case TxImageInsertionMode.Convert:
                        img1 = ImageInsertionMode.DisplaceText;
                        break;

                    case TxImageInsertionMode.MaintainDpi:
                        // Modes with no named ImageInsertionMode member are written as raw casts.
                        // The reverse overload below tests for exactly the same numbers, so both
                        // switches must be changed together.
                        img1 = (ImageInsertionMode)0x10000;
                        break;

                    case TxImageInsertionMode.Resize:
                        img1 = ImageInsertionMode.AboveTheText;
                        break;
                    case TxImageInsertionMode.MailMergeImage:
                        img1 = (ImageInsertionMode)0x20000;
                        break;
                    case TxImageInsertionMode.ZoomToFitWindow:
                        img1 = (ImageInsertionMode)0x40002;
                        break;
                    case TxImageInsertionMode.FitToCurPageTextControl:
                        img1 = (ImageInsertionMode)0x80002;

                        break;
                }

                // An entry not handled by the switch leaves img1 null and adds nothing to the
                // result.
                if (img1.HasValue)
                {
                    if (img.HasValue == false)
                    {
                        img = img1.Value;
                    }
                    else
                    {
                        // After the first match, later flags are OR-ed onto the running value
                        // instead of replacing it.
                        img = img.Value | img1.Value;
                    }
                }
            }
            return (img);
        }

        /// <summary>
        /// Inverse of the overload above. It tests each defined ImageInsertionMode member against
        /// the given value and adds the matching Tx mode when all of that member's bits are set.
        /// The returned array is empty when nothing matches.
        /// </summary>
        internal static TxImageInsertionMode[] GetInsertMode(ImageInsertionMode insertionMode)
        {
            List<TxImageInsertionMode> mode = new List<TxImageInsertionMode>();

            // Enum.GetValues returns only members the enum defines. A raw-cast case below can
            // therefore only be reached if ImageInsertionMode declares a member with that number.
            foreach (ImageInsertionMode e in System.Enum.GetValues(typeof(ImageInsertionMode)))
            {
                // A value with several bits, such as a raw constant spanning two bits, counts as
                // present only when every one of its bits is set in insertionMode.
                if ((insertionMode & e) == e)
                {
                    switch (e)
                    {
                        case ImageInsertionMode.AsCharacter:
                            mode.Add(TxImageInsertionMode.Compress);
                            break;

                        case ImageInsertionMode.DisplaceText:
                            mode.Add(TxImageInsertionMode.Convert);
                            break;

                        case (ImageInsertionMode)0x10000:
                            mode.Add(TxImageInsertionMode.MaintainDpi);
                            break;

                        case ImageInsertionMode.AboveTheText:
                            mode.Add(TxImageInsertionMode.Resize);
                            break;

                        case (ImageInsertionMode)0x20000:
                            mode.Add(TxImageInsertionMode.MailMergeImage);
                            break;

                        case (ImageInsertionMode)0x40002:
                            mode.Add(TxImageInsertionMode.ZoomToFitWindow);
                            break;

                        case (ImageInsertionMode)0x80002:
                            mode.Add(TxImageInsertionMode.FitToCurPageTextControl);
                            break;
                    }
                }

            }

            // The order follows Enum.GetValues, which sorts by unsigned value, not by the order of
            // the original array.
            return (mode.ToArray());
        }

        #endregion

        #region - ( Winform - ITextControl ) ExtendedTextFields -

        /// <summary>
        /// Lazily yields fields in this order: header and footer fields, fields in header and
        /// footer frames, fields in main-text frames, then main-text fields. Because it is an
        /// iterator, each header or footer stays activated while the caller's loop body runs for
        /// its fields. Callers should enumerate to the end so that every Activate is matched by the
        /// Deactivate call.
        /// </summary>
        public static IEnumerable<TextField> GetExtendedTextFields(ITextControlBase textControl)
        {
            foreach (TXTextControl.Section section in textControl.Sections)
            {
                foreach (TXTextControl.HeaderFooter headerFooter in section.HeadersAndFooters)
                {
                    // The header or footer is activated before its field and frame collections are
                    // read, and deactivated only after both have been yielded.
                    headerFooter.Activate();

                    foreach (TextField textField in headerFooter.TextFields)
                    {
                        yield return (textField);
                    }

                    // check in TextFrame
                    foreach (TXTextControl.TextFrame textFrame in headerFooter.TextFrames)
                    {
                        foreach (TextField textField in textFrame.TextFields)
                        {
                            yield return (textField);
                        }
                    }
                    headerFooter.Deactivate();
                }
            }

            // Main-text frames are walked after all sections, so their fields come after every
            // header and footer field.
            foreach (TXTextControl.TextFrame textFrame in textControl.TextFrames)
            {
                foreach (TextField textField in textFrame.TextFields)
                {
                    yield return (textField);
                }
            }

            foreach (TextField textField in textControl.TextFields)
            {
                yield return (textField);
            }
        }

        #endregion

        /// <summary>
        /// Returns the usable page area of the section returned by Sections.GetItem(): page size
        /// minus top and bottom margins for the height, and minus left and right margins for the
        /// width. For example, a page of 850 x 1100 with all margins 100 gives 650 x 900. Each
        /// value is truncated to int before subtracting.
        /// </summary>
        public static Size GetSectionSize(ITextControlBase textControl)
        {
            var section = textControl.Sections.GetItem();
            var size = new Size((int)section.Format.PageSize.Width, (int)section.Format.PageSize.Height);
            size.Height = size.Height - (int)section.Format.PageMargins.Top - (int)section.Format.PageMargins.Bottom;
            size.Width = size.Width - (int)section.Format.PageMargins.Left - (int)section.Format.PageMargins.Right;

            return (size);
        }

        /// <summary>
        /// Entfernt die CheckBox-TextFields aus der Rechtschreibprüfung
        /// </summary>
        internal static void CheckTextfieldsSpellCheck(ITextControlBase textControl)
        {
            // Because of this early exit, spell is always true when saved below. Only the
            // hyphenation state is really preserved.
            if (textControl.SpellCheckerEnabled == false) { return; }

            bool spell = textControl.SpellCheckerEnabled;
            bool hyp = textControl.HyphenationEnabled;
            // Both spell checking and hyphenation stay off while the fields are changed and are
            // set back to their saved values afterwards.
            textControl.SpellCheckerEnabled = false;
            textControl.HyphenationEnabled = false;

            foreach (TextField textField in textControl.ExtendedTextFields)
            {
                // Fields that already have spell checking off are left untouched, so nothing is
                // written to them.
                if (textField.IsSpellCheckingEnabled)
                {
                    textField.IsSpellCheckingEnabled = false;
                }
            }

            textControl.SpellCheckerEnabled = spell;
            textControl.HyphenationEnabled = hyp;
        }

        /// <summary>gibt Schriftart-Info zurück</summary>
        public static void GetSelectionFont(ITextControlBase textControl, out string fontName, out FontStyle fontStyle, out float fontSize)
        {
            // Builds a System.Drawing FontStyle from the selection's individual flags, starting
            // from Regular and OR-ing in Bold, Italic and Strikeout.
            fontSize = textControl.Selection.FontSize;
            fontName = textControl.Selection.FontName;
            fontStyle = FontStyle.Regular;

            if (textControl.Selection.Bold) { fontStyle = fontStyle | FontStyle.Bold; }
            if (textControl.Selection.Italic) { fontStyle = fontStyle | FontStyle.Italic; }
            if (textControl.Selection.Strikeout) { fontStyle = fontStyle | FontStyle.Strikeout; }

            // Any underline style other than None maps to the single FontStyle.Underline flag.
            if (textControl.Selection.Underline != TXTextControl.FontUnderlineStyle.None) { fontStyle = fontStyle | FontStyle.Underline; }
        }

        /// <summary>gibt (im Selection-Bereich) Dokumenteinstellungen zurück</summary>
        public static bool GetPageSizeFromSelection(ITextControlBase textControl, out System.Drawing.Size paperSize, out bool landscape, out Margins pageMargins)
        {
            // With no section at the current position, all outputs are empty or null and the
            // method returns false. Otherwise it returns true with paper size, orientation and
            // margins converted by UnitConverter.TwipToInchHs.
            var section = textControl.Sections.GetItem();
            if (section != null)
            {
                var textUnit = textControl.PageUnit;
                // Twips are set only for the duration of this calculation and the original
                // unit is restored before returning; an exception in between leaves it changed.
                textControl.PageUnit = TXTextControl.MeasuringUnit.Twips;

                int topTemp = 0, topFooter = 0, topHeader = 0;
                // The page number of the current page limits the backward walk over lines below.
                int currentPage = textControl.GetPages().GetItem().Number;

                var line = textControl.Lines.GetItem(textControl.Selection.Start);
                if (line != null)
                {
                    // The extra top offset starts at seven times the height of the line at the
                    // selection start. The loop then adds that line's height again, plus each
                    // earlier line's height, while the lines stay on the current page.
                    topTemp = line.TextBounds.Height * 7;

                    while (line.Start > 1 & line.Page == currentPage)
                    {
                        topTemp = topTemp + line.TextBounds.Height;
                        // Steps back to the line found two positions before this line's Start. The
                        // walk ends once a line starts at position 1 or lies on another page; that
                        // last line's height is not added inside the loop. Example with 240-twip
                        // lines and the selection on the third line of the document: 1680 + 240 +
                        // 240 = 2160.
                        line = textControl.Lines.GetItem(line.Start - 2);
                    }
                    if (topTemp == line.TextBounds.Height)
                    {
                        topTemp = topTemp + line.TextBounds.Height;
                    }
                }

                var hfHeader = section.HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.Header);
                var hfFooter = section.HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.Footer);

                // Header-Zeilenhöhe
                if (!(hfHeader == null))
                {
                    // The header height is its Distance plus the height of every header line. The
                    // footer below is computed the same way.
                    topHeader = hfHeader.Distance;
                    foreach (TXTextControl.Line l in hfHeader.Lines)
                    {
                        topHeader = topHeader + l.TextBounds.Height;
                    }
                }

                // Fusszeilenhöhe
                if (!(hfFooter == null))
                {
                    topFooter = hfFooter.Distance;
                    foreach (TXTextControl.Line l in hfFooter.Lines)
                    {
                        topFooter = topFooter + l.TextBounds.Height;
                    }
                }

                // Zeilenhöhen ermitteln
                int top = (int)section.Format.PageMargins.Top < topHeader ? topHeader : (int)section.Format.PageMargins.Top;
                // Top and bottom margins each take the larger of the section margin and the header
                // or footer height, so a tall header pushes the top margin down.
                int bottom = (int)section.Format.PageMargins.Bottom < topFooter ? topFooter : (int)section.Format.PageMargins.Bottom;
                // In landscape the stored page height is reported as the width and the width as
                // the height. The orientation itself is returned separately in landscape.
                int width = section.Format.Landscape ? (int)section.Format.PageSize.Height : (int)section.Format.PageSize.Width;
                int height = !section.Format.Landscape ? (int)section.Format.PageSize.Height : (int)section.Format.PageSize.Width;

                paperSize = new Size(UnitConverter.TwipToInchHs(width), UnitConverter.TwipToInchHs(height));

                pageMargins = new Margins();
                // The top margin also includes the line-based offset computed above, so it grows
                // the lower the selection sits on its page.
                pageMargins.Top = UnitConverter.TwipToInchHs(top + topTemp);
                pageMargins.Bottom = UnitConverter.TwipToInchHs(bottom);
                pageMargins.Right = UnitConverter.TwipToInchHs((int)section.Format.PageMargins.Right);
                pageMargins.Left = UnitConverter.TwipToInchHs((int)section.Format.PageMargins.Left);

                landscape = section.Format.Landscape;
                // PageUnit is restored only on this path. The no-section branch never changes it.
                textControl.PageUnit = textUnit;

                return true;
            }
            else
            {
                paperSize = Size.Empty;
                landscape = false;
                pageMargins = null;
                return false;
            }
        }

        /// <summary>gibt Breite des Selection-Blocks zurück</summary>
        public static int GetBlockWidthFromSelection(ITextControlBase textControl)
        {
            // Inside a table cell, the result is the cell width. Otherwise it is paper width minus
            // left and right margins from GetPageSizeFromSelection. Negative results are clamped
            // to 0, and 0 is also returned when no section exists.
            int width = 0;
            var table = textControl.Tables.GetItem();
            // The cell is looked up only when a table is found at the current position. Otherwise
            // tableCell stays null and the page width path is used.
            TableCell tableCell = (table == null) ? null : table.Cells.GetItem();

            if (tableCell == null)
            {
                Size paperSize;
                bool landscape;
                Margins pageMargins;

                if (!GetPageSizeFromSelection(textControl, out paperSize, out landscape, out pageMargins)) { return 0; }

                // For example, paper width 850 with margins 100 and 100 gives 650. In landscape,
                // paperSize.Width already holds the swapped value.
                width = paperSize.Width - pageMargins.Left - pageMargins.Right;

                return width <= 0 ? 0 : width;
            }
            else
            {
                // The cell width is converted with the same UnitConverter call as the page values,
                // so both paths return the same unit.
                width = UnitConverter.TwipToInchHs(tableCell.Width);

                return width <= 0 ? 0 : width;
            }
        }

        // extention

        public static int Find(TXTextControl.IFormattedText formattedText, string text, int start)
        {
            // Searches whole words only and case-sensitively from start. A negative result means
            // no match, which ConvertToTextField relies on.
            return formattedText.Find(text, start, (TXTextControl.FindOptions.findWholeWordsOnly | TXTextControl.FindOptions.matchCase));
        }

        /// <summary>
        /// Null or empty text returns false without touching the document. Otherwise a deletable,
        /// editable field holding the text is added to the field collection, with spell checking
        /// off.
        /// </summary>
        public static bool InsertTextfield(TXTextControl.IFormattedText formattedText, string text)
        {
            if (string.IsNullOrEmpty(text)) { return false; }
            var textField = new TXTextControl.TextField();
            textField.Deleteable = true;
            textField.DoubledInputPosition = true;
            textField.Editable = true;
            textField.ShowActivated = true;
            textField.Text = text;
            textField.IsSpellCheckingEnabled = false;
            formattedText.TextFields.Add(textField);

            return true;
        }

        /// <summary>
        /// Replaces each search text, at its next occurrence, with a text field holding the same
        /// text. It returns true if at least one replacement happened. The start position carries
        /// over from one search text to the next, so later texts are looked for after earlier hits,
        /// with one retry from the document start. Null or empty entries are skipped.
        /// </summary>
        public static bool ConvertToTextField(TXTextControl.IFormattedText formattedText, IEnumerable<string> searchTexte)
        {
            bool blnOK = false;
            int start = 0;

            foreach (string searchText in searchTexte)
            {
                if (string.IsNullOrEmpty(searchText)) { continue; }

                // B201693 - "SearchText" kann maximal 100 Zeichen lang sein, vorher Splitten, wenn nötig
                var findTexte = new string[] { searchText };

                // Texts longer than 99 characters are cut into 99-character chunks that are
                // searched one after another. For example, 250 characters become chunks of 99, 99
                // and 52.
                if (findTexte[0].Length > 99)
                {
                    var tempString = findTexte[0];
                    var tempStrings = new List<string>();
                    do
                    {
                        tempStrings.Add(tempString.Substring(0, Math.Min(tempString.Length, 99)));
                        tempString = tempString.Substring(Math.Min(tempString.Length, 99));
                    }
                    while (!string.IsNullOrEmpty(tempString));

                    findTexte = tempStrings.ToArray();
                }

                int pos = -1;          // Position in Text 
                // If any chunk is not found, start is reset to this saved value so the next search
                // text begins where this one began.
                int startTemp = start; // Startposition merken

                // ersten Text suchen
                for (int findTexteIndex = 0; findTexteIndex < findTexte.Length; findTexteIndex++)
                {
                    // A retry from position 0 only makes sense when this chunk's search did not
                    // already start at 0.
                    bool canFind = start == 0;

                    start = Find(formattedText, findTexte[findTexteIndex], start);

                    if (start < 0) 
                    { 
                        // The retry from 0 is allowed only for the first chunk. A later chunk that
                        // is missing after the previous one means the whole text was not found
                        // there.
                        if (canFind || findTexteIndex > 0 || (start = Find(formattedText, findTexte[findTexteIndex], 0)) < 0) 
                        {
                            start = startTemp;
                            break; 
                        }
                    }

                    // The first chunk's position is where the whole search text begins, and the
                    // selection below starts there.
                    if (findTexteIndex == 0) { pos = start; }
                    if (findTexteIndex == findTexte.Length - 1) // gefunden
                    {
                        // The selection covers the full original length from the first chunk's
                        // position, not just the last chunk.
                        formattedText.Selection = new TXTextControl.Selection(pos, searchText.Length);

                        // The text is converted only when no text field already sits at that
                        // position and the selected text equals the search text exactly. This
                        // rejects chunks that were found but are not contiguous.
                        if (formattedText.TextFields.GetItem() == null && formattedText.Selection.Text == searchText)
                        {
                            formattedText.Selection.Text = string.Empty;
                            InsertTextfield(formattedText, searchText);
                            blnOK = true;
                        }
                    }

                    // The next chunk must be found after the end of this one. This is what ties
                    // the chunks together in order.
                    start = start + findTexte[findTexteIndex].Length;
                }
            }

            return blnOK;
        }

        /// <summary>Formatiert Tabelle mit Zwangsumbruch und Summenzeile wie nach der Umwandlung des WMF der Bilanzauswertung aus Word</summary>
        /// <param name="textControl">Textcontrol, welches die Tabelle enthält</param>
        /// <param name="indentLeft">Einzug der Tabelle</param>
        /// <param name="isTKontenBilanzWithHeader">Wenn true, wird Tabelle über zwei Spalten hinweg als Summenzeile formatiert</param>
        public static void FormatRtfTableFromBilanzauswertung(ITextControlBase textControl, int indentLeft, bool isTKontenBilanzWithHeader)
        {
            // Runs several passes in a fixed order: page-break markers, table widths and fonts,
            // row spacing, document targets, marked images, then trailing empty lines. The spacing
            // pass zeroes the cell text distances that the width pass reads, so these two must
            // stay in this order.
            int position = 0;
            int nextPageBreak = 0;

            // Zwangsumbrüche anlegen
            while ((position = textControl.Find("#NP#", position, (FindOptions.findWholeWordsOnly | FindOptions.matchCase))) > -1)
            {
                // Each "#NP#" marker becomes a form feed. Since the replacement is shorter than
                // the marker, searching again from the same position is enough to find the next
                // one.
                textControl.Select(position, "#NP#".Length);
                textControl.Selection.Text = "\f";
                // The counter is checked after each replacement, so at most 51 markers are
                // converted.
                if (++nextPageBreak > 50) { break; }
            }

            // Tabellenzeilenabstände justieren

            foreach (TXTextControl.Table table in textControl.Tables)
            {
                int nestedTables = table.NestedTables.Count;

                // Tables with nested tables get their inner cells widened first. Some of them then
                // skip the font and sum-row handling through flgGo below.
                if (nestedTables > 0)
                {
                    // Innenabstände bei verschachtelter Tabelle + evtl. Einzug links vergrößern
                    if (table.Cells.Count == 1 || (indentLeft > 0 && table.Cells.Count == 2))
                    {
                        // With one cell the first cell is used. With two cells and a positive
                        // indent, the second cell is used instead.
                        var cFirst = table.Cells.Count == 1 ? table.Cells.GetItem(1, 1) : table.Cells.GetItem(1, 2);
                        var cLeftTextDist = cFirst.CellFormat.LeftTextDistance;
                        var cTopTextDist = cFirst.CellFormat.TopTextDistance;
                        var cBottomTextDist = cFirst.CellFormat.BottomTextDistance;

                        foreach (TXTextControl.Table subTable in table.NestedTables)
                        {
                            var rowsWidth = new Dictionary<int, List<TableCell>>();

                            foreach (TXTextControl.TableCell c in subTable.Cells)
                            {
                                if (!rowsWidth.ContainsKey(c.Row)) { rowsWidth.Add(c.Row, new List<TableCell>()); }

                                rowsWidth[c.Row].Add(c);
                            }

                            foreach (var row in rowsWidth.Keys)
                            {
                                // The outer cell's left text distance is shared evenly across each
                                // row of the nested table, rounded down. For example, 100 over 3
                                // cells adds 33 to each cell.
                                var addWidth = (int)((double)cLeftTextDist / rowsWidth[row].Count);

                                foreach (var item in rowsWidth[row])
                                {
                                    item.Width = item.Width + addWidth;
                                }
                            }
                        }
                    }

                    // Aufgelistete Aktiva oder Passiva - optional im Kopfbereich
                    // Summenzeile generieren, wenn vorhanden
                    bool flgGo = (!isTKontenBilanzWithHeader && table.Cells.Count == 4 && table.Rows.Count != 1) || 
                        (isTKontenBilanzWithHeader && table.Cells.Count == 6 && table.Rows.Count != 2);

                    // Tables matching these cell and row counts keep their fonts and are not
                    // checked for sum rows.
                    if (flgGo) { continue; }
                }

                // T-Konto-Bilanz
                if (table.Cells.Count == 3 && table.Rows.Count == 1 && nestedTables == 0 && table.OuterTable != null && string.IsNullOrEmpty(table.Cells.GetItem(1, 2).Text))
                {
                    // This path handles a single-row, three-cell nested table whose middle cell is
                    // empty. It is widened to fill the outer cell that contains it.
                    var cell = table.Cells.GetItem(1, 1);
                    int width1OuterTable = 0; // CellWidth von 3-Zellen-T-Konto-Tabelle

                    foreach (TextPart tp in table.OuterTable.Cells)
                    {
                        var outerCell = (TXTextControl.TableCell)tp;
                        // The outer cell counts as containing the inner table when the inner first
                        // cell starts inside it and ends strictly before its end. If several
                        // match, the last one wins.
                        if (cell.Start >= outerCell.Start && cell.Start + cell.Length < outerCell.Start + outerCell.Length)
                        {
                            width1OuterTable = outerCell.Width;
                        }
                    }

                    var rowsWidth = new Dictionary<int, List<TableCell>>();

                    foreach (TableCell c in table.Cells)
                    {
                        if (!rowsWidth.ContainsKey(c.Row)) { rowsWidth.Add(c.Row, new List<TableCell>()); }

                        rowsWidth[c.Row].Add(c);
                    }

                    foreach (var row in rowsWidth.Keys)
                    {
                        int widthInnerTable = 0; // Tabellenbreite der verschachtelten Tabelle1 + Tabelle3
                        foreach (var item in rowsWidth[row])
                        {
                            widthInnerTable = widthInnerTable + item.Width;
                        }

                        // Half the free space, plus the old middle width minus the fixed 100, goes
                        // to the third cell. Example: outer 6000, cells 2000+500+2000 = 4500, so
                        // addWidth = 750 + 500 - 100 = 1150. The cells become 2000, 100 and 3150.
                        int addWidth = ((width1OuterTable - widthInnerTable) / 2) + rowsWidth[row][1].Width - 100; // CellWidth 2. Feld der verschachtelten Tabelle hartkodiert auf 100

                        rowsWidth[row][1].Width = 100;  // 2. KontoFeld Platzhalter
                        rowsWidth[row][2].Width += addWidth; // 2. T-Konto verbreitert
                    }
                }

                int lastRow = -1;

                string appFontName = null;     // aktuelle Zeilen-Schriftart
                int appFontSize = -1;          // aktuelle Zeilen-Schriftgröße
                bool changeFont = false;       // ungleiche Schriftformatierung innerhalb einer Zeile vorhanden?
                bool sumLine = false;

                // This loop relies on cells arriving row by row. A row is finished when the first
                // cell of the next row appears, and the last row is finished after the loop.
                foreach (TableCell cell in table.Cells)
                {

                    if (lastRow != cell.Row && lastRow != -1)
                    {
                        // If every non-empty cell of the finished row shares one font name and
                        // size, the whole row is selected and set to it. This also gives its empty
                        // cells the same font.
                        if (!changeFont)
                        {
                            if (!string.IsNullOrEmpty(appFontName) || appFontSize != -1)
                            {
                                table.Rows.GetItem(lastRow).Select();

                                if (textControl.Selection.FontSize != appFontSize) { textControl.Selection.FontSize = appFontSize; } // ... SetSelectionFontSize >= 50
                                if (textControl.Selection.FontName != appFontName) { textControl.Selection.FontName = appFontName; }
                            }
                        }
                        // The per-row state is reset before the new row's first cell is inspected.
                        appFontSize = -1;
                        appFontName = null;
                        changeFont = false;
                        if (sumLine)
                        {
                            DesignLastRowAsSumFromBilanzauswertung(textControl, table, lastRow);
                        }

                        sumLine = false;
                    }

                    // A cell whose text is "#SUMME#", ignoring case, is cleared and marks its row
                    // for sum-row styling when the row is finished.
                    if (string.Equals(cell.Text, "#SUMME#", StringComparison.CurrentCultureIgnoreCase))
                    {
                        cell.Text = string.Empty;

                        if (!sumLine)
                        {
                            sumLine = true;
                        }
                    }

                    // Zeilenrahmen anlegen
                    if (!string.IsNullOrEmpty(cell.Text))
                    {
                        textControl.InputPosition = new TXTextControl.InputPosition(cell.Start);

                        // Font sizes below 50 are multiplied by 20 so they compare on the same
                        // scale as larger values. For example, 10 becomes 200.
                        int cellFontSize = textControl.Selection.FontSize >= 50 ? textControl.Selection.FontSize : textControl.Selection.FontSize * 20;

                        // The first non-empty cell of a row sets the reference font. Any later
                        // mismatch in name or size marks the row as mixed, and the row is then
                        // left unchanged.
                        if (appFontName == null)
                        {
                            appFontName = textControl.Selection.FontName;
                            appFontSize = cellFontSize;
                        }
                        else if (textControl.Selection.FontName != appFontName || cellFontSize != appFontSize)
                        {
                            changeFont = true;
                        }
                    }

                    // letzte Zeile merken
                    if (lastRow != cell.Row)
                    {
                        lastRow = cell.Row;
                    }
                }

                // letzte Zeile formatieren

                if (lastRow != -1)
                {
                    // This repeats the row-finishing step for the last row, which the loop never
                    // reaches because no further row follows it.
                    if (!changeFont)
                    {
                        if (!string.IsNullOrEmpty(appFontName) || appFontSize != -1)
                        {
                            var row = table.Rows.GetItem(lastRow);

                            row.Select();

                            if (textControl.Selection.FontSize != appFontSize) { textControl.Selection.FontSize = appFontSize; } // ... SetSelectionFontSize >= 50
                            if (textControl.Selection.FontName != appFontName) { textControl.Selection.FontName = appFontName; }

                            appFontSize = -1;
                            appFontName = null;
                            changeFont = false;
                        }
                    }

                    if (sumLine)
                    {
                        DesignLastRowAsSumFromBilanzauswertung(textControl, table, lastRow);
                    }

                    sumLine = false;
                }
            }

            // Mindesthöhe der Tabellenzeilen auchsetzen
            foreach (TXTextControl.Table table in textControl.Tables)
            {
                // All tables, including nested ones, get zero text distances and zero minimum row
                // height. This runs after the width pass, which has already used the old
                // distances.
                foreach (TableRow row in table.Rows)
                {
                    if (row.CellFormat.LeftTextDistance != 0) { row.CellFormat.LeftTextDistance = 0; }
                    if (row.CellFormat.RightTextDistance != 0) { row.CellFormat.RightTextDistance = 0; }
                    if (row.CellFormat.TopTextDistance != 0) { row.CellFormat.TopTextDistance = 0; }
                    if (row.CellFormat.BottomTextDistance != 0) { row.CellFormat.BottomTextDistance = 0; }
                    if (row.MinimumHeight != 0) { row.MinimumHeight = 0; }
                }
            }

            // enthaltene Zeichenfolge "#EMF#...#" oder "#WMF#...#" als einzelnes Zeichen behandeln

            // Textfeld-EnumeratorItem nicht im Speicher - System.InvalidOperationException

            var dts = new List<DocumentTarget>();

            foreach (DocumentTarget item in textControl.DocumentTargets)
            {
                dts.Add(item);
            }

            // Targets are first copied to a list and then removed, so the collection is not
            // changed while it is being enumerated.
            foreach (var dt in dts)
            {
                textControl.DocumentTargets.Remove(dt);
            }

            // Bild-EnumeratorItem nicht im Speicher - System.InvalidOperationException

            var imgs = new List<TXTextControl.Image>();

            // The first pass centers the paragraph of every image and collects the images for the
            // replacement pass below.
            foreach (TXTextControl.Image img in textControl.Images)
            {
                imgs.Add(img);

                textControl.InputPosition = new TXTextControl.InputPosition(img.TextPosition);
                textControl.Selection.ParagraphFormat.Alignment = TXTextControl.HorizontalAlignment.Center;
            }

            foreach (TXTextControl.Image img in imgs)
            {
                // Only images whose first selected character is "#" are treated as carrying an
                // embedded "#...#" file name.
                textControl.Selection = new TXTextControl.Selection(img.TextPosition, 1);
                if (string.Compare(textControl.Selection.Text, "#", true) == 0)
                {
                    int prevLength;
                    // The selection grows one character at a time until its text ends with "#".
                    // The loop also stops if the length no longer grows, for example at the end of
                    // the text.
                    do
                    {
                        prevLength = textControl.Selection.Length;
                        textControl.Selection.Length += 1;
                    }
                    while (!textControl.Selection.Text.EndsWith("#") && textControl.Selection.Length > prevLength);

                    // Without a closing "#" the image is left as it is.
                    if (!textControl.Selection.Text.EndsWith("#")) { continue; }

                    // wmf und emf vorsichtig behandeln
                    var text = textControl.Selection.Text;
                    var pos = img.TextPosition;
                    var length = text.Length;
                    textControl.Images.Remove(img);
                    textControl.Selection = new TXTextControl.Selection(pos - 1, length);
                    // The leading and trailing "#" are stripped, and the remaining text is passed
                    // to GetWMF as the source file path.
                    text = text.Remove(0, 1);
                    text = text.Remove(text.Length - 1, 1);

                    text = GetWMF(text);

                    // An empty result from GetWMF, meaning the converter is missing or timed out,
                    // leaves the old image already removed and the marker text in place.
                    if (!string.IsNullOrEmpty(text))
                    {
                        var img2 = new TXTextControl.Image(text, 3);
                        img2.SaveMode = TXTextControl.ImageSaveMode.SaveAsData;
                        // The new image is inserted one position before the old image's position,
                        // and the following marker text is then cleared.
                        textControl.Images.Add(img2, pos - 1);
                        textControl.Selection = new TXTextControl.Selection(pos, length);
                        textControl.Selection.Text = string.Empty;

                        // Scaling makes the new picture match the old image's size. For example,
                        // old height 300 and new height 600 give 50 percent vertical scaling.
                        img2.VerticalScaling = (int)((float)img.Size.Height / img2.Size.Height * 100);
                        img2.HorizontalScaling = (int)((float)img.Size.Width / img2.Size.Width * 100);
                        // The converted file was created as a temp file by GetWMF and is deleted
                        // here. An IOException during deletion is ignored.
                        try { File.Delete(text); } catch (IOException) { }
                    }
                }
            }

            // "Leerzeilen" unter Tabellen entfernen || Jede Tabelle (auch verschachtelte) braucht eine Zeilenumbruch-Zeile.
            // Hier ist es notwendig, Zerschossene Tabellenzellen im Selection Bereich darzustellen.

            int emptyLine = 0;

            TXTextControl.Line emptyLInes = null;
            // Trailing lines that contain only a line break are removed from the end, at most 50
            // of them.
            while (textControl.Lines.Count > 0 && (emptyLInes = textControl.Lines[textControl.Lines.Count - 1]) != null && emptyLine < 50)
            {
                if (emptyLInes.Text == "\r\n")
                {
                    textControl.Select(emptyLInes.Start - 1, 0);
                    // The removal stops when the position just before the empty line lies inside a
                    // table, because a table needs the line that follows it.
                    if (textControl.Tables.GetItem() != null) { break; }
                    textControl.Select(emptyLInes.Start - 1, emptyLInes.Length);
                    textControl.Selection.Text = string.Empty;
                    emptyLine++;
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Formats the given row as a sum row. Each empty cell in that row is selected and given
        /// font size 20, which keeps those cells as short as the font allows.
        /// </summary>
        private static void DesignLastRowAsSumFromBilanzauswertung(ITextControlBase textControl, TXTextControl.Table table, int lastRow)
        {
            var currentRow = table.Rows.GetItem(lastRow);
            currentRow.MinimumHeight = 0; // ändert nichts an der Zeilengröße :(
            currentRow.Select();

            // Summe
            foreach (TextPart part in table.Cells)
            {
                TXTextControl.TableCell cFirst = (TXTextControl.TableCell)part;
                // Only empty cells of the sum row are shrunk. Cells with text keep their font.
                if (cFirst.Row == lastRow && string.IsNullOrEmpty(cFirst.Text))
                {
                    cFirst.Select();
                    textControl.Selection.FontSize = 20; // 1 pt
                }
            }

            var mTable = table.OuterTable;
        }

        /// <summary>konvertiert WMF file(TEMP) and returns this WMF filename</summary>
        private static string GetWMF(string file)
        {
            // => wird genutzt von "FormatRtfTableFromBilanzauswertung()" interner Aufruf

            string exe = Path.Combine(Vallalia.Config.Winmenue.LocalAssemblyDir, "emf2wmf.exe");

            // Converts the given file by starting the external converter from the local assembly
            // directory, with the input path and a new temp file as arguments. It returns the temp
            // file path when the process exits within the wait time.
            if (!File.Exists(exe)) { return string.Empty; }

            // Path.GetTempFileName creates an empty file, so the returned path always exists. The
            // caller deletes it.
            string tempFile = Path.GetTempFileName();

            using (var proc = new System.Diagnostics.Process())
            {
                // Double quotes are removed from the input path so they cannot break the quoted
                // argument list.
                proc.StartInfo = new System.Diagnostics.ProcessStartInfo(exe, string.Format("\"{0}\" \"{1}\"", (file ?? string.Empty).Replace("\"", string.Empty), tempFile));
                proc.StartInfo.UseShellExecute = true;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                proc.Start();
                // Waits at most five seconds; an empty string comes back when the converter is
                // missing or has not finished by then.
                if (!proc.WaitForExit(5000))
                {
                    try { File.Delete(tempFile); } catch (IOException) { }
                    return string.Empty;
                }
            }

            // The exit code is not read. Finishing in time is the only condition for returning the
            // path.
            return tempFile;
        }

        /// <summary>Zellenabstände auf beiden Seiten auf max 2 Millimeter formatieren</summary>
        /// <param name="onlyInnerTables">Wenn true, wird die Formatierung nur auf die verschachtelten Einzelspaltentabellen übernommen</param>
        public static void FormatCellTextDistance(ITextControlBase textControl, bool onlyInnerTables)
        {
            // For non-empty cells, left and right text distances are capped at 40 and top and
            // bottom distances are set to 0. Empty cells keep their values.
            foreach (TXTextControl.Table t in textControl.Tables)
            {
                // With onlyInnerTables set, only tables that are nested and contain no further
                // nested tables are formatted.
                if (onlyInnerTables && (t.OuterTable == null || t.NestedTables.Count > 0)) { continue; }

                foreach (TextPart p in t.Cells)
                {
                    TXTextControl.TableCell c = (TXTextControl.TableCell)p;

                    if (!string.IsNullOrEmpty(c.Text))
                    {
                        if (c.CellFormat.LeftTextDistance > 40) { c.CellFormat.LeftTextDistance = 40; }
                        if (c.CellFormat.RightTextDistance > 40) { c.CellFormat.RightTextDistance = 40; }
                        if (c.CellFormat.TopTextDistance != 0) { c.CellFormat.TopTextDistance = 0; }
                        if (c.CellFormat.BottomTextDistance != 0) { c.CellFormat.BottomTextDistance = 0; }
                    }
                }
            }
        }

        /// <summary>löscht alle TX-Felder, Fusszeile, Inputfelder</summary>
        public static void PurgeSimple(ITextControlBase textControl)
        {
            // Each section is selected first so that removing all headers and footers applies to
            // that section.
            foreach (TXTextControl.Section section in textControl.Sections)
            {
                section.Select();
                textControl.HeadersAndFooters.Remove(TXTextControl.HeaderFooterType.All);
            }

            // Document targets and text fields are copied to lists before removal, so their
            // collections are not changed while being enumerated.
            var dts = new List<DocumentTarget>();

            foreach (DocumentTarget item in textControl.DocumentTargets)
            {
                dts.Add(item);
            }

            foreach (var dt in dts)
            {
                textControl.DocumentTargets.Remove(dt);
            }

            var tfs = new List<TextField>();

            foreach (TXTextControl.TextField tf in textControl.TextFields)
            {
                tfs.Add(tf);
            }

            foreach (TXTextControl.TextField tf in tfs)
            {
                textControl.TextFields.Remove(tf, true);
            }
        }

        /// <summary>erstellt für das angegebene Image RTF - Stream, gibt s an Aufrufer zurück</summary>
        public static void CreateRtfImage(ITextControlBase textControl, string imageFile, out string imageRtf)
        {
            // Replaces the whole content of the control with just this image and returns the
            // document as RTF. The image type number comes from the file extension and stays 0 for
            // any extension not listed.
            int typeID = 0;

            if (imageFile.EndsWith(".gif", StringComparison.OrdinalIgnoreCase))             { typeID = 6; }
            else if (imageFile.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || imageFile.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase))  { typeID = 5; }
            else if (imageFile.EndsWith(".png", StringComparison.OrdinalIgnoreCase))        { typeID = 4; }
            else if (imageFile.EndsWith(".wmf", StringComparison.OrdinalIgnoreCase))        { typeID = 3; }
            else if (imageFile.EndsWith(".tif", StringComparison.OrdinalIgnoreCase))        { typeID = 2; }
            else if (imageFile.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase))        { typeID = 1; }

            // Undo is switched off while the content is replaced and is restored after saving.
            var allowUndo = textControl.AllowUndo;
            textControl.AllowUndo = false;
            textControl.Text = string.Empty;
            textControl.Selection = new TXTextControl.Selection(0, 0);
            TXTextControl.Image img = new TXTextControl.Image(imageFile, typeID);
            img.SaveMode = TXTextControl.ImageSaveMode.SaveAsData;
            // The image is added at the selection start, which is position 0 after the text was
            // cleared.
            textControl.Images.Add(img, textControl.Selection.Start);
            textControl.Save(out imageRtf, TXTextControl.StringStreamType.RichTextFormat);
            textControl.AllowUndo = allowUndo;
        }

        /// <summary>erstellt für das angegebene "RenderTable" eine Tabelle, liefer anhand des übergebenen TX_Controls ein RTF - Stream</summary>
        public static void CreateRtfTableFromRenderTable(ITextControlBase textControl, C1.C1Preview.C1PrintDocument doc, C1.C1Preview.RenderTable renderTable, out string rtfTabelle)
        {
            #region - Throw exceptions are null -

            // Exports the C1 document to RTF in memory, then loads that RTF into the control. The
            // table is reformatted and split at page breaks, and the result is saved back into
            // rtfTabelle, which is overwritten twice. The control's previous content is replaced.
            if (doc == null) { throw new ArgumentNullException("doc"); }
            if (renderTable == null) { throw new ArgumentNullException("renderTable"); }

            #endregion

            var exporter = (C1.C1Preview.Export.RtfExporter)C1.C1Preview.Export.ExportProviders.RtfExportProvider.NewExporter();
            exporter.ShowOptions = false;
            exporter.Document = doc;

            // read rtf text

            using (var stream = new MemoryStream())
            {
                exporter.Export(stream);

                // The stream is rewound after exporting so the reader starts at the beginning of
                // the RTF.
                stream.Position = 0;

                using (StreamReader reader = new StreamReader(stream))
                {
                    rtfTabelle = reader.ReadToEnd();
                }
            }

            // table word-wrap

            var allowUndo = textControl.AllowUndo;

            textControl.AllowUndo = false;
            // Undo is switched off for the load and the edits that follow, and restored after the
            // final save.
            textControl.Load(rtfTabelle, TXTextControl.StringStreamType.RichTextFormat);

            // Only the table at the current position after loading is formatted and split.
            var table = textControl.Tables.GetItem();

            if (table != null)
            {
                // Tabelle und nicht in Word gedruckt sondern in TX bestätigt
                // Letzte Zeile innenabstände Feste Werte und Schriftgröße daran anpassen ( Summenzeile )
                table.Rows.GetItem(table.Rows.Count).Select();
                // Rows are numbered from 1, so Rows.Count selects the last row, which gets font
                // size 20.
                textControl.Selection.FontSize = 20;
                // Every row gets left and right text distances of 40 and no top or bottom
                // distance.
                foreach (TextPart part in table.Rows)
                {
                    var tR = (TXTextControl.TableRow)part;
                    tR.CellFormat.LeftTextDistance = 40;
                    tR.CellFormat.RightTextDistance = 40;
                    tR.CellFormat.TopTextDistance = 0;
                    tR.CellFormat.BottomTextDistance = 0;
                }

                // Seitenwechsel

                SplitTable(textControl, table, renderTable);
            }

            // Document targets are cleared before saving so they do not appear in the returned
            // RTF.
            textControl.DocumentTargets.Clear();

            textControl.Save(out rtfTabelle, TXTextControl.StringStreamType.RichTextFormat);
            textControl.AllowUndo = allowUndo;
        }

        /// <summary>
        /// Splits the table before every row whose matching C1 row has a page break after it. A
        /// saved header row is repeated ahead of each break, a form feed is inserted, and the last
        /// row's bottom borders are copied onto the pieces.
        /// </summary>
        private static void SplitTable(ITextControlBase tx, TXTextControl.Table table, C1.C1Preview.RenderTable renderTable)
        {
            // Seiten - Zwangsumbrüche zuweisen

            var hardRowBreaks = new List<TXTextControl.TableRow>();
            // Keys are column numbers and values are the non-zero bottom border widths of the
            // table's last row.
            var lastRowBorderBottomWidth = new Dictionary<int, int>(); // <CellColumn, BorderBottom>

            foreach (TextPart part in table.Rows)
            {
                TXTextControl.TableRow tr = (TXTextControl.TableRow)part;

                // TX rows are numbered from 1 and C1 rows from 0, hence Row - 1.
                if (renderTable.Rows[tr.Row - 1].PageBreakBehavior == C1.C1Preview.PageBreakBehaviorEnum.After)
                {
                    hardRowBreaks.Add(tr);
                }

                if (tr.Row == table.Rows.Count)
                {
                    for (int iCol = 1; iCol <= table.Columns.Count; iCol++)
                    {
                        TXTextControl.TableCell c = table.Cells.GetItem(tr.Row, iCol);
                        if (c.CellFormat.BottomBorderWidth != 0)
                        {
                            lastRowBorderBottomWidth.Add(iCol, c.CellFormat.BottomBorderWidth);
                        }
                    }
                }
            }

            // Without any break rows the table stays in one piece.
            if (hardRowBreaks.Count == 0) { return; }

            // aktueller Speicherstand der Tabellen vor "splitt"

            var tables = new List<TXTextControl.Table>();

            foreach (TXTextControl.Table t in tx.Tables)
            {
                tables.Add(t);
            }

            // Header suchen, da er überall eingefügt werden soll
            // Rückgabewert: Zeile = Header + 1

            string header = null;

            var renderTableRowGroupPageHeader = renderTable.RowGroups.GetPageHeader();

            // The header is saved as RTF only when the C1 table defines a page header row group.
            // The row at its Position + 1 is the one copied.
            if (renderTableRowGroupPageHeader != null)
            {
                // Bug B201456
                table.Rows.GetItem(renderTableRowGroupPageHeader.Position + 1).Select();
                tx.Selection.Save(out header, TXTextControl.StringStreamType.RichTextFormat);
            }

            #region "Verschiebe.." per Tabellen - Splitt auf neue Zeile / SeitenWechsel / benutzt RTF als Zwischen-Lagerung"

            // Rows are handled from the bottom up, so each insertion and split happens below the
            // rows still to be processed.
            hardRowBreaks.Reverse();

            for (int hardRowsIndex = 0; hardRowsIndex < hardRowBreaks.Count; hardRowsIndex++)
            {
                TXTextControl.TableRow tr = hardRowBreaks[hardRowsIndex];

                // erste Zeile

                if (!string.IsNullOrEmpty(header))
                {
                    // The saved header RTF is loaded at the start of the break row, so the
                    // repeated header comes before the split point.
                    tr.Select();
                    tx.Selection.Length = 0;
                    tx.Selection.Load(header, TXTextControl.StringStreamType.RichTextFormat);
                }

                tr.Select();
                tx.Selection.Length = 0;

                // The split is made before the current row, with an empty-length selection at that
                // row's start.
                table.Split(TXTextControl.TableAddPosition.Before);

                // letzte Zeile

                tx.Selection.Start = tx.Selection.Start + 1;
                tx.Selection.Length = 0;

                // This takes the table found one character past the split point. Its last row gets
                // the saved bottom borders wherever its own border is 0.
                TXTextControl.Table newTable = tx.Tables.GetItem();

                foreach (int row in lastRowBorderBottomWidth.Keys)
                {
                    TXTextControl.TableCell c = newTable.Cells.GetItem(newTable.Rows.Count, row);
                    if (c.CellFormat.BottomBorderWidth == 0)
                    {
                        c.CellFormat.BottomBorderWidth = lastRowBorderBottomWidth[row];
                    }
                }

                // .., Seitenwechsel

                newTable.Cells.GetItem(1, 1).Select();
                // The selection moves to just before that table's first cell, and a form feed is
                // inserted there as the page break.
                tx.Selection.Start = tx.Selection.Start - 1;
                tx.Selection.Length = 0;
                tx.Selection.Text = "\f";
            }

            #endregion

            // After all splits, the table passed in also gets the saved bottom borders on its last
            // row wherever its own border is still 0.
            foreach (int row in lastRowBorderBottomWidth.Keys)
            {
                // letzte Zeile Hartumbruch
                TXTextControl.TableCell c = table.Cells.GetItem(table.Rows.Count, row);
                if (c.CellFormat.BottomBorderWidth == 0)
                {
                    c.CellFormat.BottomBorderWidth = lastRowBorderBottomWidth[row];
                }
            }
        }
    }
}
