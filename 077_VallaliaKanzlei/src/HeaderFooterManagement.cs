/*
 * Shows the dialogs for choosing and editing headers and footers, builds the list of Baustein
 * kuerzel that may appear in them, rewrites the font name or size in their stored RTF boxes, and
 * renders a HeaderFooter into two targets: a TX text control header or footer, and a C1 PageLayout
 * header or footer. Both rendering paths follow the same order. A private table helper builds a
 * one-row table with one, two or three boxes according to BoxTyp. It collects each box's RTF and
 * image list into sorted dictionaries keyed by column: 1-based for TX, 0-based for C1. The caller
 * then fills the texts, turns page number and page count tags into native page fields, sets the
 * line and padding, and positions the images. All members are static, and the methods share no
 * state beyond their arguments.
 */
using C1.C1Preview;
using C1.Win.C1FlexGrid;
using Vallalia.Beratung;
using Vallalia.Common;
using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Text20;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Static class for dialog of <see cref="HeaderFooter">HeaderFooters</see>.
    /// </summary>
    public static class HeaderFooterManagement
    {
        // The page number and page count tags of a C1 document (from the copy in 068).
        internal static string GetC1TagPageNo(C1PrintDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            // Wraps PageNo in the document's own tag delimiters; if TagOpenParen is "[" and
            // TagCloseParen is "]", the result is "[PageNo]". GenerateC1Table swaps the Baustein
            // page number tags for this string so that C1 fills in the page number when it
            // renders.
            return doc.TagOpenParen + "PageNo" + doc.TagCloseParen;
        }

        /// <summary>
        /// Built the same way as GetC1TagPageNo, but for PageCount; with the same delimiters it
        /// gives "[PageCount]", which GenerateC1Table uses for the total number of pages.
        /// </summary>
        internal static string GetC1TagPageCount(C1PrintDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            return doc.TagOpenParen + "PageCount" + doc.TagCloseParen;
        }

        #region Methods for nullable return

        /// <summary>
        /// Shows the Dialog for choosing header footer - Id parameters.
        /// </summary>
        /// <param name="owner">Owner handle. (B.e. a <see cref="Form"/>)</param>
        /// <param name="laufwerk">Name of central drive (Shortname).</param>
        /// <param name="showFooter">true if the dialog is for Footers.</param>
        /// <param name="showButtonKeine">true if the user can deselect the originally selected <see cref="HeaderFooter">HeaderFooter</see>.</param>
        /// <param name="selectedHeaderFooterId">Id of the currently selected  <see cref="HeaderFooter">HeaderFooter</see>.</param>
        /// <returns>true if Header or Footer was choosen, false otherwise.</returns>
        public static bool ShowDialogSelection(IWin32Window owner, string laufwerk, bool showFooter, bool showButtonKeine, ref long selectedHeaderFooterId)
        {
            // Passes HeaderFooterProgramms.None as the program value and otherwise behaves exactly
            // like the overload that takes programms.
            return ShowDialogSelection(owner, laufwerk, showFooter, showButtonKeine, HeaderFooterProgramms.None, ref selectedHeaderFooterId);
        }

        /// <summary>
        /// Shows the Dialog for choosing header footer - Id parameters.
        /// </summary>
        /// <param name="owner">Owner handle. (B.e. a <see cref="Form"/>)</param>
        /// <param name="laufwerk">Name of central drive (Shortname).</param>
        /// <param name="showFooter">true if the dialog is for Footers.</param>
        /// <param name="showButtonKeine">true if the user can deselect the originally selected <see cref="HeaderFooter">HeaderFooter</see>.</param>
        /// <param name="programms">Programms to filter the list of <see cref="HeaderFooter">HeaderFooters</see>.</param>
        /// <param name="selectedHeaderFooterId">Id of the currently selected  <see cref="HeaderFooter">HeaderFooter</see>.</param>
        /// <returns>true if Header or Footer was choosen, false otherwise.</returns>
        public static bool ShowDialogSelection(IWin32Window owner, string laufwerk, bool showFooter, bool showButtonKeine, HeaderFooterProgramms programms, ref long selectedHeaderFooterId)
        {
            // Only the drive name is checked here; a null owner is passed on to ShowDialog
            // unchanged.
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }
            // The form receives the current id and is disposed by the using block whatever the
            // dialog result is.
            using (HeaderFooterForm frm = new HeaderFooterForm(laufwerk, showFooter, showButtonKeine, programms, selectedHeaderFooterId))
            {
                if (frm.ShowDialog(owner) == DialogResult.OK)
                {
                    // On OK, a null SelectedBn is reported as id 0, the same value the object
                    // overload sends for a null selection. On any other dialog result the ref id
                    // keeps its input value and false is returned.
                    selectedHeaderFooterId = frm.SelectedBn == null ? 0 : frm.SelectedBn.Id;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows the Dialog for choosing header footer - <see cref="HeaderFooter"/> parameters.
        /// </summary>
        /// <param name="owner">Owner handle. (B.e. a <see cref="Form"/>)</param>
        /// <param name="laufwerk">Name of central drive (Shortname).</param>
        /// <param name="showFooter">true if the dialog is for Footers.</param>
        /// <param name="showButtonKeine">true if the user can deselect the originally selected <see cref="HeaderFooter">HeaderFooter</see>.</param>
        /// <param name="selectedHeaderFooter">Currently selected  <see cref="HeaderFooter">HeaderFooter</see>.</param>
        /// <returns>true if Header or Footer was choosen, false otherwise.</returns>
        public static bool ShowDialogSelection(IWin32Window owner, string laufwerk, bool showFooter, bool showButtonKeine, ref HeaderFooter selectedHeaderFooter)
        {
            return ShowDialogSelection(owner, laufwerk, showFooter, showButtonKeine, HeaderFooterProgramms.None, ref selectedHeaderFooter);
        }

        /// <summary>
        /// Shows the Dialog for choosing header footer - <see cref="HeaderFooter"/> parameters.
        /// </summary>
        /// <param name="owner">Owner handle. (B.e. a <see cref="Form"/>)</param>
        /// <param name="laufwerk">Name of central drive (Shortname).</param>
        /// <param name="showFooter">true if the dialog is for Footers.</param>
        /// <param name="showButtonKeine">true if the user can deselect the originally selected <see cref="HeaderFooter">HeaderFooter</see>.</param>
        /// <param name="programms">Programms to filter the list of <see cref="HeaderFooter">HeaderFooters</see>.</param>
        /// <param name="selectedHeaderFooter">Currently selected  <see cref="HeaderFooter">HeaderFooter</see>.</param>
        /// <returns>true if Header or Footer was choosen, false otherwise.</returns>
        public static bool ShowDialogSelection(IWin32Window owner, string laufwerk, bool showFooter, bool showButtonKeine, HeaderFooterProgramms programms, ref HeaderFooter selectedHeaderFooter)
        {
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }
            // A null current selection is handed to the form as id 0.
            using (HeaderFooterForm frm = new HeaderFooterForm(laufwerk, showFooter, showButtonKeine, programms, selectedHeaderFooter == null ? 0 : selectedHeaderFooter.Id))
            {
                if (frm.ShowDialog(owner) == DialogResult.OK)
                {
                    // The ref argument can become null here even though true is returned, namely
                    // when the form reports no SelectedBn. Callers must check for null after a
                    // true result.
                    selectedHeaderFooter = frm.SelectedBn;
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Txt20

        /// <summary>
        /// Shows the Dialog for editing Txt20 header footer.
        /// </summary>
        /// <param name="owner">Owner handle. (B.e. a <see cref="Form"/>)</param>
        /// <param name="laufwerk">Name of central drive (Shortname).</param>
        /// <param name="archivKz">Archiv to edit.</param>
        /// <returns>true if header footer was edited.</returns>
        public static bool ShowDialogEditorTxt20(IWin32Window owner, string laufwerk, ArchivKennzeichnen archivKz)
        {
            // The argument checks happen inside GetFormEditorTxt20, so an empty drive or
            // ArchivKennzeichnen.None throws before any window is shown. The form is disposed when
            // the dialog closes, and only DialogResult.OK counts as edited.
            using (Form frm = GetFormEditorTxt20(laufwerk, archivKz))
            {
                return frm.ShowDialog(owner) == DialogResult.OK;
            }
        }

        /// <summary>
        /// Gets the Dialog for editing Txt20 header footer.
        /// </summary>
        /// <param name="laufwerk">Name of central drive (Shortname).</param>
        /// <param name="archivKz">Archiv to edit.</param>
        /// <returns><see cref="Form"/>.</returns>
        public static Form GetFormEditorTxt20(string laufwerk, ArchivKennzeichnen archivKz)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }
            if (archivKz == ArchivKennzeichnen.None)
            {
                throw new ArgumentException("Kein Archiv angegeben.", nameof(archivKz));
            }
            // The caller owns the returned form and must dispose it, as ShowDialogEditorTxt20 does
            // with its using block.
            return new HeaderFooterEditorForm(laufwerk, archivKz);
        }

        /// <summary>
        /// Gets the Kuerzels for editing Txt20 <see cref="HeaderFooter"/>.
        /// </summary>
        /// <param name="laufwerk">Name of central drive (Shortname).</param>
        /// <returns><see cref="BausteinKuerzelCollection"/>.</returns>
        public static BausteinKuerzelCollection GetKuerzelHeaderFooter(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein zentrallaufwerk angegeben.", nameof(laufwerk));
            }

            // The full collection for the drive is loaded first; here it serves only as the source
            // for the group lookups below and is not returned.
            BausteinKuerzelCollection allBausteine = new BausteinKuerzelCollection(laufwerk, false);

            List<BausteinKuerzelBase> bausteine = new List<BausteinKuerzelBase>();
            // The groups are appended in a fixed order, so the result lists Beraterdaten first and
            // Sonstiges last. Groups not named here are left out entirely.
            bausteine.AddRange(allBausteine.GetBausteineByGruppe(BausteinGruppen.Beraterdaten));
            bausteine.AddRange(allBausteine.GetBausteineByGruppe(BausteinGruppen.Mandant));
            bausteine.AddRange(allBausteine.GetBausteineByGruppe(BausteinGruppen.MandantBericht));
            bausteine.AddRange(allBausteine.GetBausteineByGruppe(BausteinGruppen.Sachbearbeiter));
            bausteine.AddRange(allBausteine.GetBausteineByGruppe(BausteinGruppen.Finanzaemter));
            bausteine.AddRange(allBausteine.GetBausteineByGruppe(BausteinGruppen.Adresse));
            bausteine.AddRange(allBausteine.GetBausteineByGruppe(BausteinGruppen.Zeitraumsdaten));
            bausteine.AddRange(allBausteine.GetBausteineByGruppe(BausteinGruppen.Sonstiges));
            // Any kuerzel whose Typ is flagged AlwaysRtf is removed after collecting, whichever
            // group it came from.
            bausteine.RemoveAll(o => o.Typ.AlwaysRtf);

            // A second collection is created with the constructor flag set to true and filled only
            // with the filtered list; this collection is the one returned.
            BausteinKuerzelCollection headerFooterBausteine = new BausteinKuerzelCollection(laufwerk, true);
            headerFooterBausteine.AddRange(bausteine);
            return headerFooterBausteine;
        }

        #endregion

        #region Methods for header verarbeitung

        /// <summary>
        /// Replace the Font Index in rtf header footer
        /// </summary>
        /// <param name="headerFooter"><see cref="HeaderFooter"/></param>
        /// <param name="fontName">name of modified font</param>
        public static void SetConsistentFont(IHeaderFooter headerFooter, string fontName)
        {
            if (headerFooter == null) { throw new ArgumentNullException(nameof(headerFooter)); }
            if (string.IsNullOrEmpty(fontName)) { throw new ArgumentException("Es wurde keine Schriftart angegeben.", nameof(fontName)); }

            // Matches a font table entry made of \fcharset0, a space, the font name up to the next
            // semicolon, and that semicolon. For fontName "Verdana", "{\f0\fswiss\fcharset0
            // Arial;}" becomes "{\f0\fswiss\fcharset0 Verdana;}". Entries with another charset,
            // such as \fcharset2, or without the space are not touched.
            Regex reg = new Regex("\\\\" + "fcharset" + "0" + " " + @"[^\;]*" + ";");
            // The replacement rebuilds the whole matched entry, so every charset-0 entry in each
            // box's font table ends up with the same font name.
            string fontNameNew = "\\" + "fcharset" + "0" + " " + fontName + ";";

            // Each of the three boxes is read once and written back only when its RTF is
            // non-empty; null or empty boxes keep their value.
            string rtfLeft = headerFooter.RtfLeft;
            if (!string.IsNullOrEmpty(rtfLeft))
            {
                headerFooter.RtfLeft = "" + reg.Replace(rtfLeft, fontNameNew);
            }
            string rtfMiddle = headerFooter.RtfMiddle;
            if (!string.IsNullOrEmpty(rtfMiddle))
            {
                headerFooter.RtfMiddle = "" + reg.Replace(rtfMiddle, fontNameNew);
            }
            string rtfRight = headerFooter.RtfRight;
            if (!string.IsNullOrEmpty(rtfRight))
            {
                headerFooter.RtfRight = "" + reg.Replace(rtfRight, fontNameNew);
            }
        }

        /// <summary>
        /// Replace the Font Size  in rtf header footer
        /// </summary>
        /// <param name="headerFooter"><see cref="HeaderFooter"/></param>
        /// <param name="fontSize">new font size</param>
        public static void SetConsistentFont(IHeaderFooter headerFooter, float fontSize)
        {
            if (headerFooter == null) { throw new ArgumentNullException(nameof(headerFooter)); }
            if (fontSize <= 0) { throw new ArgumentException("Ungültige Schriftgröße", nameof(fontSize)); }

            // Group 1 is one character that is not a backslash, so an escaped backslash followed
            // by fs is not taken as a size. The size group is \fs with its digits, and the nixs
            // group is the delimiter after it: a backslash, a space or a closing brace. Unnamed
            // groups are numbered before named ones, so nixs is group 3 and is referenced as $3
            // below.
            Regex reg = new Regex(@"([^\\])(?'size'\\" + "fs" + @"[0-9]+)(?'nixs'\\| |})");
            // RTF \fs counts half-points, hence the doubling: fontSize 10 gives \fs20, so "x\fs24
            // " becomes "x\fs20 ". The preceding character and the delimiter are consumed by the
            // match and written back unchanged through $1 and $3.
            string fontsizeNew = "$1" + "\\" + "fs" + (fontSize * 2) + "$3";

            // As with the font name, the three boxes are rewritten independently and empty ones
            // stay as they are.
            string rtfLeft = headerFooter.RtfLeft;
            if (!string.IsNullOrEmpty(rtfLeft))
            {
                headerFooter.RtfLeft = "" + reg.Replace(rtfLeft, fontsizeNew);
            }
            string rtfMiddle = headerFooter.RtfMiddle;
            if (!string.IsNullOrEmpty(rtfMiddle))
            {
                headerFooter.RtfMiddle = "" + reg.Replace(rtfMiddle, fontsizeNew);
            }
            string rtfRight = headerFooter.RtfRight;
            if (!string.IsNullOrEmpty(rtfRight))
            {
                headerFooter.RtfRight = "" + reg.Replace(rtfRight, fontsizeNew);
            }
        }

        /// <summary>
        /// Converts number to US
        /// </summary>
        /// <param name="number">number</param>
        /// <returns>converted as string</returns>
        private static string ConvertNumberToUs(float number)
        {
            // Writes the number with six fixed decimals in the en-US format, so it always uses a
            // period: 0.25 becomes "0.250000". GenerateC1Images embeds this text in C1 unit
            // expressions, where it must not depend on the current culture's decimal separator.
            return number.ToString("0.000000", CultureInfo.GetCultureInfo("en-US").NumberFormat);
        }

        #endregion

        #region Methods for Bausteintext - need the BausteinKuerzelCollection with all baustines available

        /// <summary>
        /// Parses a rtf <see cref="HeaderFooter"/> from <see cref="ITxServerTextControl"/> with Bausteine.
        /// </summary>
        /// <param name="txTxt"><see cref="ITxServerTextControl"/>.</param>
        /// <param name="txSec"><see cref="ITxSection"/>.</param>
        /// <param name="txHf"><see cref="ITxHeaderFooter"/>.</param>
        /// <param name="bausteinParser"><see cref="ParseBaustein20"/>.</param>
        public static void ParseTxt20HeaderFooter(ITxServerTextControl txTxt, ITxSection txSec, ITxHeaderFooter txHf,
            ParseBaustein20 bausteinParser)
        {
            #region Parameterprüfung
            if (txTxt == null) { throw new ArgumentNullException(nameof(txTxt)); }
            if (txSec == null) { throw new ArgumentNullException(nameof(txSec)); }
            if (txHf == null) { throw new ArgumentNullException(nameof(txHf)); }
            if (bausteinParser == null) { throw new ArgumentNullException(nameof(bausteinParser)); }
            #endregion

            // The fields are copied into a list before the loop, so the loop walks a fixed
            // snapshot while the Name and Text of each field are being changed.
            IList<ITxTextField> textFields = new List<ITxTextField>(txHf.TextFields);
            foreach (ITxTextField txTf in textFields)
            {
                // The field Name is preferred as the Baustein parameter; Text is only the fallback
                // for fields that have no name.
                string bausteinParameter = txTf.Name;
                if (string.IsNullOrEmpty(bausteinParameter))
                {
                    bausteinParameter = txTf.Text;
                }

                // A field is rewritten only when the parser knows the parameter as a plain-text
                // Baustein and that Baustein is not a stop; all other fields keep their Name and
                // Text.
                if (!string.IsNullOrEmpty(bausteinParameter) &&
                    bausteinParser.TryGetBausteinPlaintext(bausteinParameter, out var b) && !b.IsStop)
                {

                    List<string> parseResult = bausteinParser.ParseBausteinPlaintext(bausteinParameter);

                    string parsedText = string.Empty;
                    foreach (string s in parseResult)
                    {
                        // The parse result entries are joined into one text with
                        // Environment.NewLine through Strings.AppendText.
                        parsedText = Strings.AppendText(parsedText, Environment.NewLine) + s;
                    }

                    // The parameter is stored in Name because Text is about to be overwritten with
                    // the result, so a later run of this method reads the parameter from Name
                    // again instead of the parsed text. An empty result is written as a single
                    // space, not as an empty string.
                    txTf.Name = bausteinParameter;
                    txTf.Text = string.IsNullOrEmpty(parsedText) ? " " : parsedText;
                }
            }
        }
        /// <summary>
        /// Generates a <see cref="ITxHeaderFooter"/> from <see cref="ITxServerTextControl"/> with Bausteine.
        /// </summary>
        /// <param name="txTxt"><see cref="ITxServerTextControl"/>.</param>
        /// <param name="txSec"><see cref="ITxSection"/>.</param>
        /// <param name="txHf"><see cref="ITxHeaderFooter"/>.</param>
        /// <param name="hf"><see cref="HeaderFooter"/>.</param>
        /// <param name="bausteine"><see cref="BausteinKuerzelCollection"/>.</param>
        public static void GenerateTxt20HeaderFooter(ITxServerTextControl txTxt, ITxSection txSec, ITxHeaderFooter txHf, HeaderFooter hf, BausteinKuerzelCollection bausteine)
        {
            // Delegates with a null culture, which is passed on to HeaderFooter.GetHeaderFooter.
            GenerateTxt20HeaderFooter(txTxt, txSec, txHf, hf, bausteine, null);
        }

        /// <summary>
        /// Generates a <see cref="ITxHeaderFooter"/> from <see cref="ITxServerTextControl"/> with Bausteine.
        /// </summary>
        /// <param name="txTxt"><see cref="ITxServerTextControl"/>.</param>
        /// <param name="txSec"><see cref="ITxSection"/>.</param>
        /// <param name="txHf"><see cref="ITxHeaderFooter"/>.</param>
        /// <param name="hf"><see cref="HeaderFooter"/>.</param>
        /// <param name="bausteine"><see cref="BausteinKuerzelCollection"/>.</param>
        /// <param name="languageCulture">Culture.</param>
        public static void GenerateTxt20HeaderFooter(ITxServerTextControl txTxt, ITxSection txSec, ITxHeaderFooter txHf, HeaderFooter hf, BausteinKuerzelCollection bausteine, CultureInfo languageCulture)
        {
            #region Parameterprüfung
            if (txTxt == null) { throw new ArgumentNullException(nameof(txTxt)); }
            if (txSec == null) { throw new ArgumentNullException(nameof(txSec)); }
            if (txHf == null) { throw new ArgumentNullException(nameof(txHf)); }
            if (hf == null) { throw new ArgumentNullException(nameof(hf)); }
            if (bausteine == null) { throw new ArgumentNullException(nameof(bausteine)); }
            #endregion

            // The box texts and images come from the IHeaderFooter returned for languageCulture.
            // Layout data such as BoxTyp, box widths and the line settings are read from hf
            // itself.
            IHeaderFooter ihf = hf.GetHeaderFooter(languageCulture);

            #region Headerfooter leeren
            // All previous content is removed first, so that generating again does not add a
            // second table or duplicate fields. ConnectedToPrevious is switched off so this
            // section carries its own content.
            txHf.ConnectedToPrevious = false;
            txHf.PageNumberFields.Clear(false);
            txHf.TextFields.Clear(false);
            txHf.Images.Clear();
            txHf.TextFrames.Clear();
            txHf.Tables.Clear();
            // Select(0, -1) is used throughout this file to take the whole header or footer text;
            // here that text is replaced by an empty string.
            txHf.Select(0, -1);
            txHf.Selection.Text = string.Empty;
            #endregion

            ITxTable table;
            SortedDictionary<int, string> columnValues;
            SortedDictionary<int, IList<HeaderFooterImage>> columnImages;

            #region HF-Table erstellen
            // An unknown BoxTyp, or a table that could not be added, yields a null table; the
            // method then returns with the header or footer left empty.
            GenerateTxt20Table(txHf, hf, ihf, out table, out columnValues, out columnImages);
            if (table == null)
            {
                return;
            }
            #endregion

            #region Text in Table Cells
            // Only columns with non-empty RTF are in columnValues, so empty boxes stay empty
            // cells. The keys are TX column numbers starting at 1 in row 1. The insertion point is
            // placed one position before cell.Start and the RTF is loaded there.
            foreach (int columnIndex in columnValues.Keys)
            {
                ITxTableCell cell = table.GetCell(1, columnIndex);
                txHf.Select(cell.Start - 1, 0);
                txHf.Selection.LoadFromString(columnValues[columnIndex], true);
            }
            #endregion

            #region TextFields erzeugen
            // Text fields are created only after all cell texts are loaded, because the Baustein
            // scan reads the whole header or footer text at once.
            GenerateTxt20TextFields(txHf, table, bausteine, columnValues);
            #endregion

            #region Zellformate
            // Every cell gets zero text distance on all four sides.
            foreach (ITxTableCell cell in table.GetCells())
            {
                ITxTableCellFormat cellFormat = cell.CellFormat;
                cellFormat.LeftTextDistance = 0;
                cellFormat.RightTextDistance = 0;
                cellFormat.TopTextDistance = 0;
                cellFormat.BottomTextDistance = 0;

                if (hf.BlackLine)
                {
                    // A BlackLineColor of 0 maps to Color.Black; any other value is read as ARGB.
                    Color c = hf.BlackLineColor == 0 ? Color.Black : Color.FromArgb(hf.BlackLineColor);
                    // Footers get the line on top of each cell, headers below it. The width is 14
                    // times BlackLineWidth when that lies between 1 and 9, otherwise 14 times 1: a
                    // width of 3 gives 42, and a width of 0 or 12 gives 14.
                    if (hf.IsFooter)
                    {
                        cellFormat.TopBorderColor = c;
                        cellFormat.TopBorderWidth = 14 * (hf.BlackLineWidth > 0 && hf.BlackLineWidth <= 9 ? hf.BlackLineWidth : 1);
                    }
                    else
                    {
                        cellFormat.BottomBorderColor = c;
                        cellFormat.BottomBorderWidth = 14 * (hf.BlackLineWidth > 0 && hf.BlackLineWidth <= 9 ? hf.BlackLineWidth : 1);
                    }
                }
            }
            #endregion

            #region Bilder einfügen
            // Images are placed last, because their positions are computed from the final column
            // widths and row height of the filled table.
            GenerateTxt20Images(txTxt, txSec, txHf, table, columnImages);
            #endregion

            // If the last line is an empty paragraph outside the table, it is set to font size 10
            // and given a single space; when the selection lies inside the table, nothing is
            // changed.
            ITxLine line = txHf.Lines.Count > 0 ? txHf.Lines[txHf.Lines.Count - 1] : null;
            if (line != null && line.Text == Environment.NewLine)
            {
                txHf.Select(line.Start, line.Length);
                if (txHf.Tables.GetItem() == null)
                { // only for paragraph
                    txHf.Selection.FontSize = 10;
                    txHf.Selection.Text = " ";
                }
            }
        }

        /// <summary>
        /// Generates a <see cref="ITxHeaderFooter"/> Table from <see cref="ITxServerTextControl"/>.
        /// </summary>
        /// <param name="txHf"><see cref="ITxHeaderFooter"/>.</param>
        /// <param name="hf"><see cref="HeaderFooter"/>.</param>
        /// <param name="ihf"><see cref="IHeaderFooter"/>.</param>
        /// <param name="txTable"><see cref="ITxTable"/>.</param>
        /// <param name="columnValues"><see cref="SortedDictionary{T,T}">Dictionary</see> of column values.</param>
        /// <param name="columnImages"><see cref="SortedDictionary{T,T}">Dictionary</see> of column images.</param>
        private static void GenerateTxt20Table(ITxHeaderFooter txHf, HeaderFooter hf, IHeaderFooter ihf,
            out ITxTable txTable, out SortedDictionary<int, string> columnValues,
            out SortedDictionary<int, IList<HeaderFooterImage>> columnImages)
        {
            // The out values are set first, so every exit path, including an unknown BoxTyp,
            // returns a null table or two empty dictionaries.
            txTable = null;
            columnValues = new SortedDictionary<int, string>();
            columnImages = new SortedDictionary<int, IList<HeaderFooterImage>>();
            // The caret is placed at the start so that the table is inserted there.
            txHf.Select(0, 0);
            switch (hf.BoxTyp)
            {
                case HeaderFooterBoxes.Three:
                    // TX tables are addressed with 1-based rows and columns, and the dictionary
                    // keys below use these column numbers.
                    if (txHf.Tables.Add(1, 3))
                    {
                        txHf.Select(0, -1);
                        txTable = txHf.Tables.GetItem();
                        if (txTable != null)
                        {
                            // Box widths are fractions of the table width, and the middle column
                            // gets the remainder, so the three widths always add up to fullWidth
                            // despite truncation. For example, fullWidth 9000 with WidthBoxLeft
                            // 0.25 and WidthBoxRight 0.2 gives 2250, 4950 and 1800.
                            int fullWidth = txTable.GetWidth();
                            int leftWidth = (int)(fullWidth * hf.WidthBoxLeft);
                            int rightWidth = (int)(fullWidth * hf.WidthBoxRight);
                            txTable.GetColumn(1).Width = leftWidth;
                            txTable.GetColumn(2).Width = fullWidth - leftWidth - rightWidth;
                            txTable.GetColumn(3).Width = rightWidth;
                            // Text is recorded only when non-empty, but an image list is recorded
                            // for every box, so columnImages holds one entry per column.
                            string textColumn1 = ihf.RtfLeft;
                            if (!String.IsNullOrEmpty(textColumn1))
                            {
                                columnValues.Add(1, textColumn1);
                            }

                            columnImages.Add(1, ihf.GetImagesLeft());
                            string textColumn2 = ihf.RtfMiddle;
                            if (!String.IsNullOrEmpty(textColumn2))
                            {
                                columnValues.Add(2, textColumn2);
                            }

                            columnImages.Add(2, ihf.GetImagesMiddle());
                            string textColumn3 = ihf.RtfRight;
                            if (!String.IsNullOrEmpty(textColumn3))
                            {
                                columnValues.Add(3, textColumn3);
                            }

                            columnImages.Add(3, ihf.GetImagesRight());
                            return;
                        }
                    }
                    break;
                case HeaderFooterBoxes.One:
                    if (txHf.Tables.Add(1, 1))
                    {
                        txHf.Select(0, -1);
                        txTable = txHf.Tables.GetItem();
                        if (txTable != null)
                        {
                            // A single box uses only the middle text and images, and its column
                            // width is left as TX created it; RtfLeft and RtfRight are ignored.
                            string textColumn1 = ihf.RtfMiddle;
                            if (!String.IsNullOrEmpty(textColumn1))
                            {
                                columnValues.Add(1, textColumn1);
                            }

                            columnImages.Add(1, ihf.GetImagesMiddle());
                            return;
                        }
                    }
                    break;
                case HeaderFooterBoxes.Two:
                    if (txHf.Tables.Add(1, 2))
                    {
                        txHf.Select(0, -1);
                        txTable = txHf.Tables.GetItem();
                        if (txTable != null)
                        {
                            // With two boxes the left column takes WidthBoxLeft of the width and
                            // the second column the rest; 9000 with 0.4 gives 3600 and 5400. The
                            // right box's text and images are not used.
                            int fullWidth = txTable.GetWidth();
                            int leftWidth = (int)(fullWidth * hf.WidthBoxLeft);
                            txTable.GetColumn(1).Width = leftWidth;
                            txTable.GetColumn(2).Width = fullWidth - leftWidth;
                            string textColumn1 = ihf.RtfLeft;
                            if (!String.IsNullOrEmpty(textColumn1))
                            {
                                columnValues.Add(1, textColumn1);
                            }

                            columnImages.Add(1, ihf.GetImagesLeft());
                            string textColumn2 = ihf.RtfMiddle;
                            if (!String.IsNullOrEmpty(textColumn2))
                            {
                                columnValues.Add(2, textColumn2);
                            }

                            columnImages.Add(2, ihf.GetImagesMiddle());
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Generates a <see cref="ITxHeaderFooter"/> TextFields from <see cref="ITxTable"/>.
        /// </summary>
        /// <param name="txHf"><see cref="ITxHeaderFooter"/>.</param>
        /// <param name="bausteine"><see cref="BausteinKuerzelCollection"/>.</param>
        /// <param name="txTable"><see cref="ITxTable"/>.</param>
        /// <param name="columnValues"><see cref="SortedDictionary{T,T}">Dictionary</see> of column values.</param>
        private static void GenerateTxt20TextFields(ITxHeaderFooter txHf, ITxTable txTable, BausteinKuerzelCollection bausteine,
            SortedDictionary<int, string> columnValues)
        {
            #region PageCount und PageNo Felder berücksichtigen
            // Each page tag is recognised in two spellings, by its number and by its Kuerzel, both
            // wrapped in '#'.
            string kuerzelPageNoNr = "#" + BausteinKuerzelTyp.PageNo.Nummer + "#";
            string kuerzelPageNo = "#" + BausteinKuerzelTyp.PageNo.Kuerzel + "#";
            string kuerzelPageCountNr = "#" + BausteinKuerzelTyp.PageCount.Nummer + "#";
            string kuerzelPageCount = "#" + BausteinKuerzelTyp.PageCount.Kuerzel + "#";

            List<string> replaceList = new List<string>();
            // The page tags are added to the list explicitly only when the collection lacks them.
            // This way they are still turned into text fields and can be swapped for page number
            // fields below.
            if (!bausteine.Contains(BausteinKuerzelTyp.PageNo.Nummer))
            {
                replaceList.Add(kuerzelPageNoNr);
                replaceList.Add(kuerzelPageNo);
            }
            if (!bausteine.Contains(BausteinKuerzelTyp.PageCount.Nummer))
            {
                replaceList.Add(kuerzelPageCountNr);
                replaceList.Add(kuerzelPageCount);
            }
            #endregion

            txHf.Select(0, -1);
            // Every Baustein found in the full text is converted as well, using its CompleteText
            // as the string to replace.
            foreach (Bausteintext bt in Baustein.GetBausteine(txHf.Selection.Text, bausteine, TextTyp.Normal))
            {
                replaceList.Add(bt.CompleteText);
            }

            // ConvertToTextField is not called for an empty list, and nothing further happens if
            // it reports failure.
            if (replaceList.Count > 0 && txHf.ConvertToTextField(replaceList))
            {
                List<ITxTextField> txTextFields = new List<ITxTextField>(txHf.TextFields);

                // The loop runs from the last field to the first. Removing a text field and
                // inserting a page number field shifts the positions of later content, so working
                // backwards keeps the Start of each field still to be visited valid.
                for (int i = txTextFields.Count - 1; i >= 0; i--)
                {
                    ITxTextField txTf = txTextFields[i];
                    if (!string.IsNullOrEmpty(txTf.Text))
                    {
                        // Matching is case-insensitive and compares the whole field text; a field
                        // that holds other text besides the tag stays a text field.
                        if (String.Equals(txTf.Text, kuerzelPageNoNr, StringComparison.OrdinalIgnoreCase)
                            || String.Equals(txTf.Text, kuerzelPageNo, StringComparison.OrdinalIgnoreCase))
                        {
                            // The page number field counts from 1 and is inserted where the
                            // removed text field was. Start is read before the removal and shifted
                            // by one for Select.
                            ITxPageNumberField txPageNumberField = txHf.PageNumberFields.Create();
                            txPageNumberField.StartNumber = 1;
                            int txSelectionStart = txTf.Start - 1;
                            txHf.TextFields.Remove(txTf, false);
                            txHf.Select(txSelectionStart, 0);
                            txHf.PageNumberFields.Add(txPageNumberField);
                        }
                        else if (String.Equals(txTf.Text, kuerzelPageCountNr, StringComparison.OrdinalIgnoreCase)
                            || String.Equals(txTf.Text, kuerzelPageCount, StringComparison.OrdinalIgnoreCase))
                        {
                            // Same replacement for the page count tag, with ShowNumberOfPages set
                            // so that the field shows the total number of pages.
                            ITxPageNumberField txPageNumberField = txHf.PageNumberFields.Create();
                            txPageNumberField.ShowNumberOfPages = true;
                            int txSelectionStart = txTf.Start - 1;
                            txHf.TextFields.Remove(txTf, false);
                            txHf.Select(txSelectionStart, 0);
                            txHf.PageNumberFields.Add(txPageNumberField);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Generates a <see cref="ITxHeaderFooter"/> Images from <see cref="ITxHeaderFooter"/>.
        /// </summary>
        /// <param name="txHf"><see cref="ITxHeaderFooter"/>.</param>
        /// <param name="txSec"><see cref="ITxSection"/>.</param>
        /// <param name="txTable"><see cref="ITxTable"/>.</param>
        /// <param name="columnImages"><see cref="SortedDictionary{T,T}">Dictionary</see> of column images.</param>
        /// <param name="txTxt"><see cref="ITxServerTextControl"/>.</param>
        private static void GenerateTxt20Images(ITxServerTextControl txTxt, ITxSection txSec, ITxHeaderFooter txHf, ITxTable txTable,
            SortedDictionary<int, IList<HeaderFooterImage>> columnImages)
        {
            int fullWidth = txTable.GetWidth();
            txHf.Select(0, 0);
            // All images go into the single table row, so y stays 0 and vertical positions are
            // measured from the top of the table.
            int y = 0;
            // The usable area of a cell is its width and row height, each reduced by 5, and x
            // starts 5 in from the left; this keeps images off the cell edge.
            int rowHeight = txTable.GetRowHeight(1) - 5;
            foreach (int columnIndex in columnImages.Keys)
            {
                if (columnImages[columnIndex].Count > 0)
                {
                    int x = 5;
                    // x becomes the left edge of the cell: 5 plus the widths of all earlier
                    // columns. With widths 2250, 4950 and 1800, column 3 starts at 5 + 2250 + 4950
                    // = 7205.
                    for (int w = 1; w < columnIndex; w++)
                    {
                        x += txTable.GetColumn(w).Width;
                    }
                    int imagemaxX = 0;
                    int imagemaxwidth = txTable.GetColumn(columnIndex).Width - 5;
                    foreach (HeaderFooterImage image in columnImages[columnIndex])
                    {
                        // Image files that do not exist are skipped without error.
                        if (File.Exists(image.FileName))
                        {
                            ITxImage txImage = txHf.Images.Create(image.FileName, image.WithPrintDpiFromImage);

                            txImage.SaveModeSaveAsData = true;

                            // The image is first added inline and only then moved, because its
                            // Size is read after adding and is needed to compute the position.
                            txHf.Images.Add(txImage, new Point(0, 0), imagemaxX, TxImageInsertionMode.InsertInline);

                            Size sizeImage = txImage.Size;
                            // LocationPercentage is a fraction of the usable area: X of 1 aligns
                            // the right edge, and other values center the image on that fraction.
                            // With imagemaxwidth 1795, image width 400 and X 0.5, the result is x
                            // + 897 - 200 = x + 697. X of 0 gives x - 200, which the clamping
                            // below moves back to x.
                            int imageX = image.LocationPercentage.X == 1 ? x + imagemaxwidth - sizeImage.Width
                                : x + (int)(image.LocationPercentage.X * imagemaxwidth - (sizeImage.Width / 2));
                            // Y works the same way against rowHeight: 0 is the top, 1 aligns the
                            // bottom edge, and other values center the image on the fraction.
                            int imageY = (image.LocationPercentage.Y == 0)
                                ? y
                                : (image.LocationPercentage.Y == 1)
                                    ? y + rowHeight - sizeImage.Height
                                    : y + (int)(image.LocationPercentage.Y * rowHeight - (sizeImage.Height / 2));

                            Point imagePoint = new Point(imageX, imageY);
                            // Correct Image Location to be inside Cell - never outside
                            if (imagePoint.X <= x)
                            {
                                imagePoint.X = x;
                            }
                            else if (imagePoint.X + sizeImage.Width - x > imagemaxwidth)
                            {
                                // An image that would pass the right edge is right-aligned; one
                                // wider than the cell is then pushed back to the left edge, so it
                                // overflows on the right only.
                                imagePoint.X = x + imagemaxwidth - sizeImage.Width;
                                if (imagePoint.X < x)
                                {
                                    imagePoint.X = x;
                                }
                            }

                            if (imagePoint.Y <= y)
                            {
                                imagePoint.Y = y;
                            }
                            else if (imagePoint.Y + sizeImage.Height - y > rowHeight)
                            {
                                // The same rule applies vertically: an image taller than the row
                                // is kept at the top and overflows downwards.
                                imagePoint.Y = y + rowHeight - sizeImage.Height;
                                if (imagePoint.Y < y)
                                {
                                    imagePoint.Y = y;
                                }
                            }

                            txImage.Location = imagePoint;
                        }
                    }
                }
            }
        }
        #endregion

        #region Methods for C1PageLayout

        /// <summary>
        /// Generates a C1 <see cref="PageLayout"/> Header and Footer from <see cref="HeaderFooter"/>.
        /// </summary>
        /// <param name="doc"><see cref="HeaderFooterPrintdocument"/>.</param>
        /// <param name="pageLayout"><see cref="PageLayout"/>.</param>
        /// <param name="hf"><see cref="HeaderFooter"/>.</param>
        public static void GenerateC1HeaderFooter(HeaderFooterPrintdocument doc, PageLayout pageLayout, HeaderFooter hf)
        {
            // Without a parser no Baustein text is resolved, and the culture passed on is null.
            GenerateC1HeaderFooter(doc, pageLayout, hf, null);
        }

        /// <summary>
        /// Generates a C1 <see cref="PageLayout"/> Header and Footer from <see cref="HeaderFooter"/>.
        /// </summary>
        /// <param name="doc"><see cref="HeaderFooterPrintdocument"/>.</param>
        /// <param name="pageLayout"><see cref="PageLayout"/>.</param>
        /// <param name="hf"><see cref="HeaderFooter"/>.</param>
        /// <param name="bausteinParser"><see cref="Baustein"/>.</param>
        public static void GenerateC1HeaderFooter(HeaderFooterPrintdocument doc, PageLayout pageLayout, HeaderFooter hf, Baustein bausteinParser)
        {
            // The culture is taken from the parser when one is given, otherwise it is null.
            GenerateC1HeaderFooter(doc, pageLayout, hf, bausteinParser, bausteinParser?.LanguageCulture);
        }

        /// <summary>
        /// Generates a C1 <see cref="PageLayout"/> Header and Footer from <see cref="HeaderFooter"/>.
        /// </summary>
        /// <param name="doc"><see cref="HeaderFooterPrintdocument"/>.</param>
        /// <param name="pageLayout"><see cref="PageLayout"/>.</param>
        /// <param name="hf"><see cref="HeaderFooter"/>.</param>
        /// <param name="bausteinParser"><see cref="Baustein"/>.</param>
        /// <param name="languageCulture">Culture.</param>
        public static void GenerateC1HeaderFooter(HeaderFooterPrintdocument doc, PageLayout pageLayout, HeaderFooter hf, Baustein bausteinParser, CultureInfo languageCulture)
        {
            #region Parameterprüfung
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (pageLayout == null) { throw new ArgumentNullException(nameof(pageLayout)); }
            if (hf == null) { throw new ArgumentNullException(nameof(hf)); }
            #endregion

            // As in the TX path, the content comes from the IHeaderFooter for the culture and the
            // layout comes from hf.
            IHeaderFooter ihf = hf.GetHeaderFooter(languageCulture);

            RenderTable table;
            SortedDictionary<int, string> columnValues;
            SortedDictionary<int, IList<HeaderFooterImage>> columnImages;

            // GenerateC1Table has already swapped the page tags for the C1 tag strings, so the
            // parser below never sees them.
            GenerateC1Table(doc, pageLayout, hf, ihf, out table, out columnValues, out columnImages);
            if (table == null)
            {
                return;
            }

            string kuerzelPageNo = HeaderFooterManagement.GetC1TagPageNo(doc);
            string kuerzelPageCount = HeaderFooterManagement.GetC1TagPageCount(doc);

            foreach (int column in columnValues.Keys)
            {
                string columnText = columnValues[column];
                // A text goes through the parser only when a parser exists and the text contains
                // '#', the marker around Baustein tags; the result is requested as RTF.
                if (bausteinParser != null && columnText.Contains("#"))
                {
                    columnText = bausteinParser.ParseBausteine(columnText, TextTyp.RTF);
                }

                // Each column's RTF is rendered as rich text and added as a child of that cell's
                // area in row 0.
                RenderRichText richText = new RenderRichText(columnText);
                table.Cells[0, column].Area.Children.Add(richText);
            }

            // Images are placed before the extra row is added below, so row 0 in GenerateC1Images
            // is still the content row.
            GenerateC1Images(doc, pageLayout, table, columnImages);

            if (hf.IsFooter)
            {
                // For a footer, a row holding one space is inserted above the content, and the
                // content row moves to index 1 together with the top line set in GenerateC1Table.
                table.Rows.Insert(0);
                table.Cells[0, 0].Area.Children.Add(new RenderText(" "));

                pageLayout.PageFooter = table;
            }
            else
            {
                // Bug with Table Height and Empty Cellcontent - Espacially header with two lines of text and an unvisible line under - therefore an empty bottom cell
                table.Rows.Count = table.Rows.Count + 1;
                // For a header, the extra row is appended below the content, so the content row
                // stays at index 0 with its bottom line.
                table.Cells[table.Rows.Count - 1, 0].Area.Children.Add(new RenderText(" "));

                pageLayout.PageHeader = table;
            }
        }

        /// <summary>
        /// Generates a C1 <see cref="PageLayout"/> Header and Footer <see cref="RenderTable"/> from <see cref="HeaderFooter"/>.
        /// </summary>
        /// <param name="doc"><see cref="HeaderFooterPrintdocument"/>.</param>
        /// <param name="pageLayout"><see cref="PageLayout"/>.</param>
        /// <param name="hf"><see cref="HeaderFooter"/>.</param>
        /// <param name="ihf"><see cref="IHeaderFooter"/>.</param>
        /// <param name="table"><see cref="RenderTable"/>.</param>
        /// <param name="columnValues"><see cref="SortedDictionary{T,T}">Dictionary</see> of column Values.</param>
        /// <param name="columnImages"><see cref="SortedDictionary{T,T}">Dictionary</see> of column images.</param>
        private static void GenerateC1Table(C1PrintDocument doc, PageLayout pageLayout, HeaderFooter hf, IHeaderFooter ihf, out RenderTable table,
            out SortedDictionary<int, string> columnValues, out SortedDictionary<int, IList<HeaderFooterImage>> columnImages)
        {
            table = null;
            columnValues = new SortedDictionary<int, string>();
            columnImages = new SortedDictionary<int, IList<HeaderFooterImage>>();
            // C1 RenderTable rows and columns are 0-based, so the dictionary keys here start at 0,
            // unlike the TX path.
            switch (hf.BoxTyp)
            {
                case HeaderFooterBoxes.Three:
                    {
                        table = new RenderTable();
                        table.Rows.Count = 1;
                        table.Cols.Count = 3;
                        // Widths are fractions of the printable width from GetC1PageWidth and stay
                        // in the page width unit. With 165 mm printable, WidthBoxLeft 0.3 and
                        // WidthBoxRight 0.2, the columns are 49.5, 82.5 and 33 mm; the middle
                        // column takes the remainder.
                        GetC1PageWidth(pageLayout, out double pageWith, out UnitTypeEnum pageWithUnit);
                        double widthLeft = pageWith * (double)hf.WidthBoxLeft;
                        double widthRight = pageWith * (double)hf.WidthBoxRight;
                        table.Cols[0].Width = new Unit(widthLeft, pageWithUnit);
                        table.Cols[1].Width = new Unit(pageWith - widthLeft - widthRight, pageWithUnit);
                        table.Cols[2].Width = new Unit(widthRight, pageWithUnit);

                        // Bug with Table Height and Empty Cellcontent - Espacially header with two lines of text and an unvisible line under - therefore an empty bottom cell. Table Height based on center cell
                        table.Cells[0, 0].Text = " ";
                        table.Cells[0, 1].Text = " ";
                        table.Cells[0, 2].Text = " ";

                        // As in the TX path, text is recorded only when non-empty, but every box
                        // gets an image entry.
                        string textColumn1 = ihf.RtfLeft;
                        if (!String.IsNullOrEmpty(textColumn1))
                        {
                            columnValues.Add(0, textColumn1);
                        }

                        columnImages.Add(0, ihf.GetImagesLeft());
                        string textColumn2 = ihf.RtfMiddle;
                        if (!String.IsNullOrEmpty(textColumn2))
                        {
                            columnValues.Add(1, textColumn2);
                        }

                        columnImages.Add(1, ihf.GetImagesMiddle());
                        string textColumn3 = ihf.RtfRight;
                        if (!String.IsNullOrEmpty(textColumn3))
                        {
                            columnValues.Add(2, textColumn3);
                        }

                        columnImages.Add(2, ihf.GetImagesRight());
                        break;
                    }
                case HeaderFooterBoxes.One:
                    {
                        table = new RenderTable();
                        table.Rows.Count = 1;
                        table.Cols.Count = 1;
                        // Bug with Table Height and Empty Cellcontent - Espacially header with two lines of text and an unvisible line under - therefore an empty bottom cell
                        table.Cells[0, 0].Text = " ";
                        GetC1PageWidth(pageLayout, out double pageWith, out UnitTypeEnum pageWithUnit);
                        // The single column spans the whole printable width and shows only the
                        // middle box.
                        table.Cols[0].Width = new Unit(pageWith, pageWithUnit);

                        string textColumn1 = ihf.RtfMiddle;
                        if (!String.IsNullOrEmpty(textColumn1))
                        {
                            columnValues.Add(0, textColumn1);
                        }

                        columnImages.Add(0, ihf.GetImagesMiddle());
                        break;
                    }
                case HeaderFooterBoxes.Two:
                    {
                        table = new RenderTable();
                        table.Rows.Count = 1;
                        table.Cols.Count = 2;
                        // Bug with Table Height and Empty Cellcontent - Espacially header with two lines of text and an unvisible line under - therefore an empty bottom cell. Table Height based on center cell
                        table.Cells[0, 0].Text = " ";
                        table.Cells[0, 1].Text = " ";
                        GetC1PageWidth(pageLayout, out double pageWith, out UnitTypeEnum pageWithUnit);
                        // With two boxes the left column takes WidthBoxLeft and the second column
                        // the rest; the right box's content is not used.
                        double widthLeft = pageWith * (double)hf.WidthBoxLeft;
                        table.Cols[0].Width = new Unit(widthLeft, pageWithUnit);
                        table.Cols[1].Width = new Unit(pageWith - widthLeft, pageWithUnit);

                        string textColumn1 = ihf.RtfLeft;
                        if (!String.IsNullOrEmpty(textColumn1))
                        {
                            columnValues.Add(0, textColumn1);
                        }

                        columnImages.Add(0, ihf.GetImagesLeft());
                        string textColumn2 = ihf.RtfMiddle;
                        if (!String.IsNullOrEmpty(textColumn2))
                        {
                            columnValues.Add(1, textColumn2);
                        }

                        columnImages.Add(1, ihf.GetImagesMiddle());
                        break;
                    }
            }
            // Cell padding is set to zero on all four sides for every box type.
            table.CellStyle.Padding.Left = new Unit(0, UnitTypeEnum.Point);
            table.CellStyle.Padding.Right = new Unit(0, UnitTypeEnum.Point);
            table.CellStyle.Padding.Top = new Unit(0, UnitTypeEnum.Point);
            table.CellStyle.Padding.Bottom = new Unit(0, UnitTypeEnum.Point);
            // VALLALIA-specific
            if (hf.BlackLine)
            {
                Color c = hf.BlackLineColor == 0 ? Color.Black : Color.FromArgb(hf.BlackLineColor);
                // The line is 0.3 mm times BlackLineWidth for widths from 1 to 9, otherwise 0.3
                // mm, so a width of 2 gives 0.6 mm. It goes on top of row 0 for footers and below
                // it for headers, with colour 0 mapped to black.
                if (hf.IsFooter)
                {
                    table.Rows[0].CellStyle.Borders.Top = new LineDef(new Unit(0.3 * (hf.BlackLineWidth > 0 && hf.BlackLineWidth <= 9 ? hf.BlackLineWidth : 1), UnitTypeEnum.Mm), c);
                }
                else
                {
                    table.Rows[0].CellStyle.Borders.Bottom = new LineDef(new Unit(0.3 * (hf.BlackLineWidth > 0 && hf.BlackLineWidth <= 9 ? hf.BlackLineWidth : 1), UnitTypeEnum.Mm), c);
                }
            }

            // Both spellings of each page tag, by number and by Kuerzel, are replaced by the
            // document's C1 tag from GetC1TagPageNo or GetC1TagPageCount.
            string kuerzelPageNoNr = "#" + BausteinKuerzelTyp.PageNo.Nummer + "#";
            string kuerzelPageNo = "#" + BausteinKuerzelTyp.PageNo.Kuerzel + "#";
            string kuerzelPageCountNr = "#" + BausteinKuerzelTyp.PageCount.Nummer + "#";
            string kuerzelPageCount = "#" + BausteinKuerzelTyp.PageCount.Kuerzel + "#";
            string kuerzelPageNoC1 = HeaderFooterManagement.GetC1TagPageNo(doc);
            string kuerzelPageCountC1 = HeaderFooterManagement.GetC1TagPageCount(doc);

            // The keys are copied to a list because assigning values while enumerating the
            // SortedDictionary's Keys would throw. String.Replace matches ordinally and
            // case-sensitively, unlike the case-insensitive match in the TX path.
            foreach (int key in new List<int>(columnValues.Keys))
            {
                columnValues[key] = columnValues[key].Replace(kuerzelPageNoNr, kuerzelPageNoC1);
                columnValues[key] = columnValues[key].Replace(kuerzelPageNo, kuerzelPageNoC1);
                columnValues[key] = columnValues[key].Replace(kuerzelPageCountNr, kuerzelPageCountC1);
                columnValues[key] = columnValues[key].Replace(kuerzelPageCount, kuerzelPageCountC1);
            }
        }

        /// <summary>
        /// Generates a C1 <see cref="PageLayout"/> Header and Footer <see cref="RenderTable"/> Images from <see cref="HeaderFooter"/>.
        /// </summary>
        /// <param name="doc"><see cref="HeaderFooterPrintdocument"/>.</param>
        /// <param name="pageLayout"><see cref="PageLayout"/>.</param>
        /// <param name="table"><see cref="RenderTable"/>.</param>
        /// <param name="columnImages"><see cref="SortedDictionary{T,T}">Dictionary</see> of column images.</param>
        private static void GenerateC1Images(C1PrintDocument doc, PageLayout pageLayout, RenderTable table, SortedDictionary<int, IList<HeaderFooterImage>> columnImages)
        {
            // Images are positioned with C1 unit expressions relative to the cell area (parent)
            // and the image itself (self), so C1 works out the final place during layout instead
            // of this code computing coordinates.
            foreach (int column in columnImages.Keys)
            {
                if (columnImages[column].Count > 0)
                {
                    foreach (HeaderFooterImage image in columnImages[column])
                    {
                        if (File.Exists(image.FileName))
                        {
                            // Missing files are skipped, and existing ones are loaded through
                            // CreateC1Image.
                            System.Drawing.Image image1 = CreateC1Image(image.FileName, image.WithPrintDpiFromImage);

                            RenderImage ri = new RenderImage(image1);
                            RenderObject area = table.Cells[0, column].Area; // only one row
                            area.Children.Add(ri);
                            // X of 0 aligns the left edge, 1 the right edge, and any other value
                            // centers the image on that fraction of the cell width. For example,
                            // 0.25 gives "parent.x + ((parent.width * 0.250000) - (self.width /
                            // 2))".
                            if (image.LocationPercentage.X == 0)
                            {
                                ri.X = new Unit("parent.x");
                            }
                            else if (image.LocationPercentage.X == 1)
                            {
                                ri.X = new Unit("parent.x + parent.width - self.width");
                            }
                            else
                            {
                                ri.X = new Unit("parent.x + ((parent.width * " + ConvertNumberToUs(image.LocationPercentage.X) + ") - (self.width / 2))");
                            }

                            // Y follows the same three cases against the cell height.
                            if (image.LocationPercentage.Y == 0)
                            {
                                ri.Y = new Unit("parent.y");
                            }
                            else if (image.LocationPercentage.Y == 1)
                            {
                                ri.Y = new Unit("parent.y + parent.height - self.height");
                            }
                            else
                            {
                                ri.Y = new Unit("parent.y + ((parent.height * " + ConvertNumberToUs(image.LocationPercentage.Y) + ") - (self.height / 2))");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="System.Drawing.Image"/>
        /// from file - cause C1 <see cref="PrintDocument"/> doesn't save pixelformat indexed right .
        /// </summary>
        /// <param name="fileName">File to convert.</param>
        /// <param name="withPrintDpiFromImage">True to maintain resolution.</param>
        /// <returns>A <see cref="System.Drawing.Image"/>.</returns>
        private static Image CreateC1Image(string fileName, bool withPrintDpiFromImage)
        {
            // With withPrintDpiFromImage set, the loaded image is returned as is, keeping its own
            // resolution and pixel format.
            if (withPrintDpiFromImage)
            {
                return Image.FromFile(fileName);
            }
            // Otherwise the file is copied into a new Bitmap and the loaded image is disposed when
            // the using block ends. The copy does not take over the source's resolution.
            using (System.Drawing.Image img = Image.FromFile(fileName))
            {
                PixelFormat pf = img.PixelFormat;
                switch (pf)
                {
                    // Indexed formats are switched to 32bppArgb because GDI+ cannot create a
                    // Graphics on an indexed bitmap; all other formats are kept.
                    case PixelFormat.Indexed:
                    case PixelFormat.Format1bppIndexed:
                    case PixelFormat.Format4bppIndexed:
                    case PixelFormat.Format8bppIndexed:
                        pf = PixelFormat.Format32bppArgb;
                        break;
                }

                System.Drawing.Image retVal = new Bitmap(img.Width, img.Height, pf);
                using (Graphics g = Graphics.FromImage(retVal))
                {
                    // The background is cleared to white before drawing, so transparent areas of
                    // the source come out white. The source is drawn pixel for pixel at its full
                    // size.
                    g.Clear(Color.White);
                    g.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                    g.Flush();
                }

                return retVal;
            }
        }

        /// <summary>
        /// GetC1PageWidth from <see cref="PageLayout"/>.
        /// </summary>
        /// <param name="pageLayout"><see cref="PageLayout"/>.</param>
        /// <param name="value"><see cref="double"/> length.</param>
        /// <param name="unit"><see cref="UnitTypeEnum"/>.</param>
        private static void GetC1PageWidth(PageLayout pageLayout, out double value, out UnitTypeEnum unit)
        {
            // The result is the page width minus the left and right margins, expressed in the unit
            // of the page width.
            value = pageLayout.PageSettings.Width.Value;
            unit = pageLayout.PageSettings.Width.Units;
            // A zero margin, or one already in the page unit, is subtracted directly; otherwise it
            // is first converted with C1.C1Preview.Utils.ConvertUnits. For example, a page of 8.5
            // in with a 20 mm left margin has about 0.787 in subtracted.
            if (pageLayout.PageSettings.LeftMargin.Value == 0 || pageLayout.PageSettings.LeftMargin.Units == unit)
            {
                value -= pageLayout.PageSettings.LeftMargin.Value;
            }
            else
            {
                double l = C1.C1Preview.Utils.ConvertUnits(pageLayout.PageSettings.LeftMargin.Value, pageLayout.PageSettings.LeftMargin.Units, unit, 0f, 0f);
                value -= l;
            }

            // The right margin follows the same rule, so margins in a mixed unit end up in the
            // page width's unit as well.
            if (pageLayout.PageSettings.RightMargin.Value == 0 || pageLayout.PageSettings.RightMargin.Units == unit)
            {
                value -= pageLayout.PageSettings.RightMargin.Value;
            }
            else
            {
                double ri = C1.C1Preview.Utils.ConvertUnits(pageLayout.PageSettings.RightMargin.Value, pageLayout.PageSettings.RightMargin.Units, unit, 0f, 0f);
                value -= ri;
            }
        }
        #endregion
    }
}
