/*
 * Renders AfA.NET data as RTF text for a text module. The asset schedule method picks commercial
 * or tax balance from argument Zahl5 and resolves a standard balance outline and its calculator.
 * It then loads asset positions through a filter that OnBausteinFilter listeners receive first,
 * and lays out one C1PrintDocument table: an optional column header, one block per outline
 * position with its account table, and an optional total table. The document is exported to RTF
 * and passed through an internal text control. The two IAB methods share setup code and differ
 * only in which creator gathers their rows; every creator returns null when it collected no rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;

using Vallalia.Rechnungswesen;

using Vallalia.Beratung.Aufbereitung;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.Beratung.Objects;
using Vallalia.Beratung.Filter;

using Vallalia.Anlag.Lib;

using C1.C1Preview;
using C1.C1Preview.Export;
using System.Drawing;

namespace Vallalia.Beratung {
    partial class BausteinKuerzelAfaNet : BausteinKuerzelBase {

        #region AFA.NET
        /// <summary>
        /// Returns the asset schedule as RTF, or an empty string when no outline id, outline,
        /// calculator or positions are found. The static
        /// C1PrintDocument.UsePrinterForDefaultPageSettings is changed while the document is built
        /// and restored in the finally block, even when an exception is thrown.
        /// </summary>
        private string GetAnlagenspiegelValue(Baustein baustein, ArgumentNameCollection arguments) {
            // Stays null unless the selection resolves to Handelsbilanz or Steuerbilanz; in that
            // case kontenwertArt keeps baustein.Kontenwert and GetStdBilanzGliederung receives
            // null.
            bool? sbOrHb = null;
            KontenwertArt kontenwertArt = baustein.Kontenwert;
            // A missing Zahl5 argument gives 0; the decimal is truncated by the int cast before
            // the enum cast, so 1.9 becomes 1.
            var kontenwertAuswahl = (KontenwertAuswahl)(int)(arguments[ArgumentenNamen.Zahl5] != null ? arguments[ArgumentenNamen.Zahl5].Zahl : decimal.Zero);
            // Only the two named cases change kontenwertArt and sbOrHb; any other result of
            // CheckKontenwertAuswahl falls through unchanged.
            switch (CheckKontenwertAuswahl(baustein, kontenwertAuswahl)) {
                case KontenwertAuswahl.Handelsbilanz: {
                        kontenwertArt = KontenwertArt.Bilanz;
                        sbOrHb = false;
                    }
                    break;
                case KontenwertAuswahl.Steuerbilanz: {
                        kontenwertArt = KontenwertArt.BilanzST;
                        sbOrHb = true;
                    }
                    break;
            }
            int gliederungsId = baustein.GetStdBilanzGliederung(baustein.BausteinAdresse, Typ, sbOrHb);
            // An id of 0 means no standard outline exists for this type and balance kind.
            if (gliederungsId == 0) return string.Empty;

            BausteinGliederung bausteinGliederung = baustein.GetGliederung(baustein.BausteinAdresse, gliederungsId);
            if (bausteinGliederung == null) return string.Empty;
            BausteinGliederungCalculator bausteinGliederungCalculator = baustein.GetGliederungCalculator(baustein.BausteinAdresse, bausteinGliederung);
            if (bausteinGliederungCalculator == null) return string.Empty;

            // The filter is built from Typ and passed to OnBausteinFilter listeners before it is
            // used to load positions, so their settings affect CheckLoadAfaPosCollection.
            BausteinFilterAfaNet filter = new BausteinFilterAfaNet(Typ);
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(filter));

            DateTime dateTo = baustein.StichTagBilanz;
            AfaWgPositionCollection afaPositionCollection = CheckLoadAfaPosCollection(baustein, baustein.BausteinAdresse, filter);
            // Accounts of every origin (AfaNetKtoHerkunft.Alle) are loaded once here and later
            // narrowed per position by GetAnlagenspiegelKonten.
            List<AfaWgKonto> konten = GetWgKonten(baustein, arguments, afaPositionCollection, AfaNetKtoHerkunft.Alle, sbOrHb);
            
            string tabelle = arguments[ArgumentenNamen.Tabelle] != null ? arguments[ArgumentenNamen.Tabelle].Text : string.Empty;
            TabelleAfaNetAnlagenspiegel tabellenDefinition = new TabelleAfaNetAnlagenspiegel();
            tabellenDefinition.Init(baustein.CurrentTextTyp(), tabelle);
            // Boolean1 switches the layout mode: it changes the first column width, moves each
            // account table into an extra column beside the position text, and trims account
            // tables down to one row.
            bool fillEmptyZugangColumns = arguments[ArgumentenNamen.Boolean1] != null ? arguments[ArgumentenNamen.Boolean1].Boolean : false;

            // Widths in points of the numbering cell (8) and the text cell (55) in each position's
            // sub-table; the text width is also added to the outer column width and to the spacer
            // widths.
            int zuAbgangColWidth = 8;
            int groupZuAbgangColWidth = 55;

            RtfTabellenCreator kontenTabelle = null;
            // zeitraum is null when no period contains dateTo; account queries then use dateTo as
            // both start and end, and every account table is skipped by the zeitraum != null
            // checks.
            BausteinZeitraum zeitraum = GetZeitraeume(baustein).GetZeitraumByDate(dateTo);
            // minLevel makes indentation relative and maxLevel sizes the first column; for levels
            // 2 to 4, posLevel runs 0 to 2 and firstColLength is (4 - 1) * 5 = 15.
            int minLevel = int.MaxValue, maxLevel = 0;
            Dictionary<BausteinGliederungPosition, int> dictPositionsNummern;
            // dictPositionsNummern maps each returned position to the running number used in its
            // numbering text.
            List<BausteinGliederungPosition> gliederungPositionen = GetAnlagenspiegelPositionen(baustein, dateTo, kontenwertArt, tabellenDefinition, afaPositionCollection, bausteinGliederung, bausteinGliederungCalculator, konten, null, out dictPositionsNummern);
            foreach (BausteinGliederungPosition gliederungsPos in gliederungPositionen) {
                if (gliederungsPos.Level < minLevel) minLevel = gliederungsPos.Level;
                if (gliederungsPos.Level > maxLevel) maxLevel = gliederungsPos.Level;

                // The header table is created at most once, from the first position that has
                // accounts, and only when MitTitel is set; rows below its header are deleted
                // later, so only the column titles are kept.
                if (kontenTabelle == null &&
                    ((tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitTitel) != 0)) {
                    // Position hat Mit - also versuchen eine Menge Kontennummern zu ermitteln - um ein Konto zu finden
                    List<BausteinKonto> kontenMit = bausteinGliederungCalculator.GetKonten(baustein, baustein.BausteinAdresse, zeitraum != null ? zeitraum.Beginn : dateTo, dateTo, false, gliederungsPos, kontenwertArt);
                    if (kontenMit.Count > 0 && zeitraum != null) {
                        kontenTabelle = GetKtoTabelleCreator(baustein, (TabelleAfaNetKtos)tabellenDefinition, kontenwertArt, afaPositionCollection, GetAnlagenspiegelKonten(konten, kontenMit, zeitraum.Beginn, zeitraum.Ende), true);
                    }
                }
            }
            // Checked after the loop, so an empty position list returns before the print document
            // or the static page setting is touched.
            if (gliederungPositionen.Count == 0) return string.Empty;

            // Indentation in points added for each level below minLevel.
            int spaceLengthPerLevel = 5;
            // Collects accounts from all positions for the total table; Contains keeps an account
            // from being added twice when several positions share it.
            List<AfaWgKonto> kontenZuAbgang = new List<AfaWgKonto>();
            string sRet = string.Empty;
            // Saved so the finally block can restore the process-wide setting after the document
            // is generated.
            bool savePrinterForDocumentSetting = C1PrintDocument.UsePrinterForDefaultPageSettings;
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            try {
                FontNeededEventArgs fontEventArgs = new FontNeededEventArgs();
                baustein.OnFontNeeded(fontEventArgs);
                // A listener may leave Font null; the default font is used then.
                if (fontEventArgs.Font == null) fontEventArgs.Font = FontNeededEventArgs.DefaultFont;

                using (C1PrintDocument c1PrintDocument = new C1PrintDocument()) {
                    // Replaces the default tag delimiters, so text from positions is only parsed
                    // as a tag when it contains these markers.
                    c1PrintDocument.TagOpenParen = "#:";
                    c1PrintDocument.TagCloseParen = ":#";

                    RenderTable aListRenderTable = new RenderTable();
                    aListRenderTable.Style.FontSize = fontEventArgs.Font.Size;
                    aListRenderTable.Style.FontName = fontEventArgs.Font.Name;

                    // An - Erste Spalte definieren
                    int firstColLength = fillEmptyZugangColumns ? spaceLengthPerLevel : (maxLevel - 1) * spaceLengthPerLevel;
                    // Column width in millimetres: a base of 5 plus every column width, where a
                    // non-positive width counts as 5; widths 20, 0 and 30 give 5 + 20 + 5 + 30 =
                    // 60.
                    decimal colLength1 = new decimal(5);
                    foreach (SpaltenDefinition colDefinition1 in tabellenDefinition.Spalten) {
                        decimal breite = colDefinition1.Breite > decimal.Zero ? colDefinition1.Breite : new decimal(5);    // 5 Defaultbreite
                        colLength1 += breite;
                    }
                    // Adds the widths as one number and appends "mm": with colLength1 60,
                    // firstColLength 15 and fill mode off this gives "85mm"; fill mode uses
                    // firstColLength 5 and adds 55.
                    aListRenderTable.Cols[0].Width = colLength1 + firstColLength + new decimal(10) + (fillEmptyZugangColumns ? groupZuAbgangColWidth : 0) + "mm";
                    // Index of the next outer row: the header takes one row and each position two.
                    int actRow = 0;

                    if (kontenTabelle != null) {
                        RenderTable renderTableColl = new RenderTable();

                        // The left spacer matches the offset of the account tables below; in fill
                        // mode with firstColLength 5 it is 5 + 55 + 8 + 5 + 2 = 75 points,
                        // otherwise just firstColLength.
                        renderTableColl.Cols[0].Width = new C1.C1Preview.Unit((firstColLength + (fillEmptyZugangColumns ? groupZuAbgangColWidth + zuAbgangColWidth + firstColLength + 2 : 0)), UnitTypeEnum.Point);
                        renderTableColl.Cols[1].Width = colLength1 + "mm";
                        renderTableColl.Cells[0, 0].Text = " ";

                        RenderTable srcRenderTable = kontenTabelle.GetRenderTable(c1PrintDocument);
                        // Deletes from the last row down to row 1 so the remaining indices stay
                        // valid, leaving only the header row.
                        for (int r = srcRenderTable.Rows.Count - 1; r >= 1; r--) srcRenderTable.Rows.Delete(r);
                        for (int c = 0; c < srcRenderTable.Cols.Count; c++) srcRenderTable.Cells[0, c].Style.Borders.Bottom = LineDef.Empty;
                        renderTableColl.Cells[0, 1].Area.Children.Add(srcRenderTable);
                        for (int c = 0; c < renderTableColl.Cols.Count; c++) renderTableColl.Cells[0, c].Style.Borders.Bottom = new LineDef(new C1.C1Preview.Unit(0.75, UnitTypeEnum.Pixel), System.Drawing.Color.Black, DashStyle.Solid);

                        aListRenderTable.Cells[actRow, 0].Area.Children.Add(renderTableColl);
                        actRow++;
                    }

                    // Clears VermerkSollHaben on the shared definition after the header table was
                    // built, so only the per-position and total tables are created without it.
                    tabellenDefinition.Anzeige = tabellenDefinition.Anzeige & ~TabellenAnzeigeArten.VermerkSollHaben;
                    foreach (BausteinGliederungPosition gliederungsPos in gliederungPositionen) {
                        // Level relative to the shallowest position; the shallowest ones get 0 and
                        // no spacer column.
                        int posLevel = gliederungsPos.Level - minLevel;

                        RenderArea posCell = aListRenderTable.Cells[actRow, 0].Area;
                        RenderTable subTable = new RenderTable();
                        // Each style flag of the position's TextStyle is tested separately, so
                        // combinations such as bold and underline both apply.
                        subTable.Style.FontBold = ((gliederungsPos.TextStyle & FontStyle.Bold) != 0);
                        subTable.Style.FontItalic = ((gliederungsPos.TextStyle & FontStyle.Italic) != 0);
                        subTable.Style.FontUnderline = ((gliederungsPos.TextStyle & FontStyle.Underline) != 0);
                        subTable.Style.FontStrikeout = ((gliederungsPos.TextStyle & FontStyle.Strikeout) != 0);
                        // Indented positions get a leading spacer column of posLevel * 5 points,
                        // e.g. 10 points at posLevel 2; level-zero positions start directly with
                        // the numbering cell.
                        if (posLevel > 0) {
                            subTable.Cols[0].Width = new C1.C1Preview.Unit(posLevel * spaceLengthPerLevel, UnitTypeEnum.Point);
                            subTable.Cols[1].Width = new C1.C1Preview.Unit(zuAbgangColWidth, UnitTypeEnum.Point);
                            subTable.Cols[2].Width = new C1.C1Preview.Unit(groupZuAbgangColWidth, UnitTypeEnum.Point);
                            subTable.Cells[0, 0].Text = " ";
                            subTable.Cells[0, 1].Text = Gliederung.GetNummerierung(gliederungsPos.Numerierung, dictPositionsNummern[gliederungsPos]);

                            string position = gliederungsPos.Gliederungstext(baustein);
                            // An empty position text is written as one space instead of being left
                            // empty.
                            subTable.Cells[0, 2].Text = string.IsNullOrEmpty(position) ? " " : position;
                        } else {
                            subTable.Cols[0].Width = new C1.C1Preview.Unit(zuAbgangColWidth, UnitTypeEnum.Point);
                            subTable.Cols[1].Width = new C1.C1Preview.Unit(groupZuAbgangColWidth, UnitTypeEnum.Point);
                            subTable.Cells[0, 0].Text = Gliederung.GetNummerierung(gliederungsPos.Numerierung, dictPositionsNummern[gliederungsPos]);

                            string position = gliederungsPos.Gliederungstext(baustein);
                            subTable.Cells[0, 1].Text = string.IsNullOrEmpty(position) ? " " : position;
                        }

                        posCell.Children.Add(subTable);

                        // Accounts are queried again per position, from the period start (or
                        // dateTo when no period exists) to dateTo.
                        List<BausteinKonto> kontenMit = bausteinGliederungCalculator.GetKonten(baustein, baustein.BausteinAdresse, zeitraum != null ? zeitraum.Beginn : dateTo, dateTo, false, gliederungsPos, kontenwertArt);
                        if (kontenMit.Count > 0 && zeitraum != null) {
                            List<AfaWgKonto> anlagenspiegelKonten = GetAnlagenspiegelKonten(konten, kontenMit, zeitraum.Beginn, zeitraum.Ende);
                            // Adds only accounts not yet collected, so the total table counts each
                            // account once.
                            foreach (AfaWgKonto konto in anlagenspiegelKonten) { if (!kontenZuAbgang.Contains(konto)) kontenZuAbgang.Add(konto); }
                            RtfTabellenCreator ktoTabelle = GetKtoTabelleCreator(baustein, (TabelleAfaNetKtos)tabellenDefinition, kontenwertArt, afaPositionCollection, anlagenspiegelKonten, true);
                            if (ktoTabelle != null) {
                                // Row of subTableColl that receives the account table: row 1,
                                // under the spacer row, normally; row 0 in fill mode.
                                int ktoCol = 1;
                                if (fillEmptyZugangColumns) {
                                    // Addresses the column one past the last, which appends a
                                    // column right of the text; the account table is then placed
                                    // there instead of in the outer cell.
                                    int subTableCols = subTable.Cols.Count;
                                    subTable.Cols[subTableCols].Width = colLength1 + "mm";
                                    posCell = subTable.Cells[0, subTableCols].Area;
                                    // In fill mode the account table is rendered with its sum in a
                                    // single row, matching the one-row trimming below.
                                    ktoTabelle.CreateSumWithOneRow = true;
                                    ktoCol = 0;
                                }

                                RenderTable subTableColl = new RenderTable();
                                subTableColl.Cols[0].Width = new C1.C1Preview.Unit(firstColLength, UnitTypeEnum.Point);
                                subTableColl.Cols[1].Width = colLength1 + "mm";
                                subTableColl.Cells[0, 0].Text = " ";
                                subTableColl.Cells[ktoCol, 0].Text = " ";

                                RenderTable ktoRenderTable = ktoTabelle.GetRenderTable(c1PrintDocument);
                                // Normal mode drops only the last row and removes the bottom
                                // border of the new last row on both Style and CellStyle.
                                if (!fillEmptyZugangColumns) {
                                    ktoRenderTable.Rows.Delete(ktoRenderTable.Rows.Count - 1);
                                    for (int c = 0; c < ktoRenderTable.Cols.Count; c++) {
                                        ktoRenderTable.Cells[ktoRenderTable.Rows.Count - 1, c].Style.Borders.Bottom = LineDef.Empty;
                                        ktoRenderTable.Cells[ktoRenderTable.Rows.Count - 1, c].CellStyle.Borders.Bottom = LineDef.Empty;
                                    }
                                } else {
                                    // Deletes from index Count - 3 down to 0, keeping the last two
                                    // rows, then drops the last: of 6 rows, 0 to 3 go, then 5,
                                    // leaving former row 4; with 2 rows the loop does nothing.
                                    for (int r = ktoRenderTable.Rows.Count - 3; r >= 0; r--) ktoRenderTable.Rows.Delete(r);
                                    ktoRenderTable.Rows.Delete(ktoRenderTable.Rows.Count - 1);
                                    // Empty cells without child content get a space and every
                                    // border is removed, so the remaining row sits borderless
                                    // beside the position text.
                                    for (int r = 0; r < ktoRenderTable.Rows.Count; r++) {
                                        for (int c = 0; c < ktoRenderTable.Cols.Count; c++) {
                                            if (string.IsNullOrEmpty(ktoRenderTable.Cells[r, c].Text) &&
                                                ktoRenderTable.Cells[r, c].Area.Children.Count == 0)
                                                ktoRenderTable.Cells[r, c].Text = " ";
                                            ktoRenderTable.Cells[r, c].Style.Borders.All = LineDef.Empty;
                                            ktoRenderTable.Cells[r, c].CellStyle.Borders.All = LineDef.Empty;
                                        }
                                    }
                                }

                                subTableColl.Cells[ktoCol, 1].Area.Children.Add(ktoRenderTable);

                                posCell.Children.Add(subTableColl);
                            }
                        }

                        // The row after each position is never filled here, so an empty outer row
                        // separates positions.
                        actRow += 2;
                    }
                    // The total table is built only when MitSumme is set and at least one position
                    // contributed accounts.
                    if (((tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitSumme) != 0) &&
                        (kontenZuAbgang.Count > 0)) {
                        decimal zugangsWert = 0, fkZinsen = 0;
                        // This overload also returns the summed access value and financing
                        // interest, which are written into the interest column below.
                        RtfTabellenCreator ktoTabelle = GetKtoTabelleCreator(baustein, (TabelleAfaNetKtos)tabellenDefinition, kontenwertArt, afaPositionCollection, kontenZuAbgang, true, out zugangsWert, out fkZinsen);
                        if (ktoTabelle != null) {
                            ktoTabelle.CreateSumWithOneRow = true;

                            RenderTable subTable = new RenderTable();
                            subTable.Cols[0].Width = new C1.C1Preview.Unit(firstColLength + (fillEmptyZugangColumns ? groupZuAbgangColWidth + zuAbgangColWidth + firstColLength + 2 : 0), UnitTypeEnum.Point);
                            subTable.Cols[1].Width = colLength1 + "mm";
                            subTable.Cells[0, 0].Text = " ";

                            RenderTable ktoRenderTable = ktoTabelle.GetRenderTable(c1PrintDocument);
                            for (int r = ktoRenderTable.Rows.Count - 3; r >= 0; r--) ktoRenderTable.Rows.Delete(r);
                            ktoRenderTable.Rows.Delete(ktoRenderTable.Rows.Count - 1);
                            int fkZinsenIndex = tabellenDefinition.FindFirstSpaltenIndex(TabelleAfaNetKtos.SpalteZugangFkZinsen);
                            for (int c = 0; c < ktoRenderTable.Cols.Count; c++) {
                                ktoRenderTable.Cells[ktoRenderTable.Rows.Count - 1, c].Style.Borders.Bottom = LineDef.Empty;
                                ktoRenderTable.Cells[ktoRenderTable.Rows.Count - 1, c].CellStyle.Borders.Bottom = LineDef.Empty;
                                // Cells in the interest column, or cells that already have a
                                // non-empty top border, get a 1.5-pixel black top line marking the
                                // total.
                                if ((fkZinsenIndex == c) ||
                                    ((ktoRenderTable.Cells[ktoRenderTable.Rows.Count - 1, c].Style.Borders.Top != null) &&
                                     (ktoRenderTable.Cells[ktoRenderTable.Rows.Count - 1, c].Style.Borders.Top != LineDef.Empty)))
                                    ktoRenderTable.Cells[ktoRenderTable.Rows.Count - 1, c].Style.Borders.Top = new LineDef(new C1.C1Preview.Unit(1.5, UnitTypeEnum.Pixel), System.Drawing.Color.Black, DashStyle.Solid);
                                if (fkZinsenIndex == c) {
                                    // The interest cell shows both totals formatted with N2 in the
                                    // current culture, each on its own line: 1234.5 and 12 give
                                    // "1,234.50" and "12.00" under an English culture, followed by
                                    // a line holding one space.
                                    ktoRenderTable.Cells[ktoRenderTable.Rows.Count - 1, c].Text = Environment.NewLine + zugangsWert.ToString("N2") + Environment.NewLine + fkZinsen.ToString("N2") + Environment.NewLine + " ";
                                }
                            }
                            for (int r = 0; r < ktoRenderTable.Rows.Count; r++) {
                                for (int c = 0; c < ktoRenderTable.Cols.Count; c++) {
                                    if (string.IsNullOrEmpty(ktoRenderTable.Cells[r, c].Text) &&
                                        ktoRenderTable.Cells[r, c].Area.Children.Count == 0)
                                        ktoRenderTable.Cells[r, c].Text = " ";
                                }
                            }

                            subTable.Cells[0, 1].Area.Children.Add(ktoRenderTable);

                            // After the loop actRow points past the last position's two rows, so
                            // the total follows them.
                            aListRenderTable.Cells[actRow, 0].Area.Children.Add(subTable);
                        }
                    }

                    RenderArea rptBodySection = new RenderArea();
                    rptBodySection.Children.Add(aListRenderTable);
                    c1PrintDocument.Body.Children.Add(rptBodySection);
                    // Generate lays the document out; the export below needs the generated pages.
                    c1PrintDocument.Generate();

                    // The RTF is written into a memory stream and read back from position 0 as a
                    // string.
                    RtfExporter rtfExport = (RtfExporter)ExportProviders.RtfExportProvider.NewExporter();
                    rtfExport.ShowOptions = false;
                    rtfExport.Document = c1PrintDocument;

                    using (MemoryStream memStream = new MemoryStream()) {
                        rtfExport.Export(memStream);
                        memStream.Position = 0;
                        using (StreamReader reader = new StreamReader(memStream)) {
                            sRet = reader.ReadToEnd();
                        }
                    }
                    // The RTF is loaded into a text control created from the current one, its cell
                    // text distances are formatted and it is saved back into sRet before
                    // returning.
                    using (InternalTextControl txControl = InternalTextControl.CreateTx(baustein.GetCurrentTextControl(), false)) {
                        txControl.AllowUndo = false;
                        txControl.LoadFromString(sRet, true);
                        txControl.FormatCellTextDistance(true);
                        txControl.SaveToString(out sRet, true);
                    }
                    // Clears the document before the using block disposes it.
                    c1PrintDocument.Clear();
                }
                // Returning inside try still runs the finally block, so the page setting is
                // restored before the caller gets the text.
                return sRet;
            } finally {
                C1PrintDocument.UsePrinterForDefaultPageSettings = savePrinterForDocumentSetting;
            }
        }
        /// <summary>
        /// Returns formatted zero when no period can be resolved, the IAB table as RTF when rows
        /// were collected, and an empty string otherwise.
        /// </summary>
        private string GetIabGesamtAufstockungValue(Baustein baustein, ArgumentNameCollection arguments, bool geplanteInvestitionen) { // Aufstockung GoB43, aber auch geplante Investitionen-HinzurechnungIAB_GoB56-60 / Jahresabschluss (aus der allgemeinen Funktion IabGesamtValue rausgezogen, weil nur GoB43 und 56-60 über den einzuhaltenden Zeitraum hinausragen)
            // Boolean2 restricts the view to the current business year and also makes
            // istEinzelIabs false in the creator.
            bool nurAktWirtschaftsjahr = arguments[ArgumentenNamen.Boolean2] != null ? arguments[ArgumentenNamen.Boolean2].Boolean : false;
            DateTime stichtag = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, Typ, baustein.StichTagBilanz, arguments);
            DateTime beginnAktZr, endeAktZr;
            if (!baustein.TryGetZeitraum(arguments, baustein.BausteinAdresse, Typ, baustein.StichTagBilanz, true, out beginnAktZr, out endeAktZr))
                return Baustein.FormattedValue(arguments, decimal.Zero);
            BausteinFilterAfaNet filter = new BausteinFilterAfaNet(Typ);
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(filter));
            // Set after the listeners ran, so the parameter overrides any value they assigned.
            filter.GeplanteInvestitionenAktWj = geplanteInvestitionen;
            AfaWgPositionCollection afaPositionCollection = CheckLoadAfaPosCollection(baustein, baustein.BausteinAdresse, filter);
            string tabelle = arguments[ArgumentenNamen.Tabelle] != null ? arguments[ArgumentenNamen.Tabelle].Text : string.Empty;
            TabelleAfaNetIabs tabellenDefinition = new TabelleAfaNetIabs();
            tabellenDefinition.Init(baustein.CurrentTextTyp(), tabelle);

            RtfTabellenCreator ktoTabelle = GetIabTabelleCreator(baustein, tabellenDefinition, afaPositionCollection, filter, beginnAktZr, endeAktZr, nurAktWirtschaftsjahr);
            if (ktoTabelle != null) {
                // Renders the collected rows into the table text that this method returns.
                return ktoTabelle.GetTabelle(null, true);
            }
            return string.Empty;
        }
        /// <summary>
        /// Walks the sorted IAB report objects, adds rows through the helper methods and returns a
        /// creator with a sum row, or null when no row key was added.
        /// </summary>
        private RtfTabellenCreator GetIabTabelleCreator(Baustein baustein, TabelleAfaNetIabs tabellenDefinition, AfaWgPositionCollection posCollection, BausteinFilterAfaNet filter, DateTime beginnAktZr, DateTime endeAktZr, bool nurAktWirtschaftsjahr) {
            // Ist eine der folgenden Eigenschaften gesetzt kommt nur noch eine Tabelle verdichtet nach Akt.Wj. heraus
            bool verdichtetIab = filter.VerdichtetIab;
            bool gesamtansichtIab = filter.GesamtansichtIab;
            bool hinzurechnungAktWj = filter.HinzurechnungAktWj;
            bool geplanteInvestitionenAktWj = filter.GeplanteInvestitionenAktWj;
            bool rgmImAktWj = filter.RgmImAktWj;
            // True only when none of the named views is set; verdichtetIab does not take part.
            bool istEinzelIabs = !gesamtansichtIab && !nurAktWirtschaftsjahr && !hinzurechnungAktWj && !geplanteInvestitionenAktWj && !rgmImAktWj;

            // Both dictionaries serve only as sets of row names: rows in the first get a bold
            // font, rows in the second a bottom line when ShowLines is set.
            Dictionary<string, object> rowsDisplayText = new Dictionary<string, object>();
            Dictionary<string, object> rowsLineBottomText = new Dictionary<string, object>();
            AfaIabSummen iabSummen = new AfaIabSummen();

            // spaltenKeys holds the row keys in output order and spaltendaten maps each column to
            // its values per row key; both are filled by the helpers.
            List<long> spaltenKeys = new List<long>();
            Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> spaltendaten = new Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>>();

            // Eight running totals carried by ref through every AddAfaAfaWirtschaftsgutAfaIab
            // call, so each call continues from the previous totals.
            decimal summe1 = decimal.Zero;
            decimal summe2 = decimal.Zero;
            decimal summe3 = decimal.Zero;
            decimal summe4 = decimal.Zero;
            decimal summe5 = decimal.Zero;
            decimal summe6 = decimal.Zero;
            decimal summe7 = decimal.Zero;
            decimal summe8 = decimal.Zero;
            // Starts at -1 and is advanced by the helpers by ref; the final value is passed to
            // AddSummenZeile.
            int iabNummer = -1;

            // Order follows the filter's ascending flag and whether IABs are sorted by number.
            AfaIabBerichtsObjectCollection iabBerichtsObjektSammlung = posCollection.GetSortedIabs(filter.SortAscending, filter.SortIabByNumber);
            // Counts per asset id how many report entries referring to it were seen so far; an
            // asset under two IABs has count 1 at the first helper call and 2 at the second.
            Dictionary<long, int> dictWgIabIndizees = new Dictionary<long, int>();
            foreach (AfaIabBerichtsObject iabBerichtsObjekt in iabBerichtsObjektSammlung) {
                if (iabBerichtsObjekt.AfaIabWg != null) {
                    AfaAfaWirtschaftsgutAfaIab afaIabWg = iabBerichtsObjekt.AfaIabWg;

                    if (afaIabWg.AfaWirtschaftsgut != null) {
                        // Every asset of the IAB is counted before the helper runs, so the helper
                        // receives the running count including this entry.
                        foreach (AfaWirtschaftsgut afaWirtschaftsgut in posCollection.IabCollection.GetIabWgs(afaIabWg.IabId)) {
                            if (!dictWgIabIndizees.ContainsKey(afaWirtschaftsgut.Id)) dictWgIabIndizees.Add(afaWirtschaftsgut.Id, 1);
                            else dictWgIabIndizees[afaWirtschaftsgut.Id] += 1;
                        }
                    }

                    AddAfaAfaWirtschaftsgutAfaIab(afaIabWg, beginnAktZr, endeAktZr, filter, posCollection, baustein, tabellenDefinition, spaltendaten, spaltenKeys, rowsDisplayText, rowsLineBottomText, iabSummen, dictWgIabIndizees, nurAktWirtschaftsjahr, ref summe1, ref summe2, ref summe3, ref summe4, ref summe5, ref summe6, ref summe7, ref summe8, ref iabNummer);
                }

                // Not an else branch: an object carrying both an asset IAB and an IAB adds rows
                // through both helpers.
                var iab = iabBerichtsObjekt.Iab;
                if (iab != null) {
                    AddOldAfaIab(iabBerichtsObjekt.ShowNumber, iab, posCollection, verdichtetIab, ref iabNummer, rowsDisplayText, rowsLineBottomText, tabellenDefinition, spaltendaten, spaltenKeys, iabSummen, beginnAktZr, endeAktZr, gesamtansichtIab, nurAktWirtschaftsjahr, hinzurechnungAktWj, geplanteInvestitionenAktWj, istEinzelIabs, rgmImAktWj);
                }
            }

            // Without any row key there is no sum row and no table, and the method returns null.
            if (spaltenKeys.Count > 0) {
                AddSummenZeile(posCollection, iabNummer, rowsDisplayText, tabellenDefinition, spaltendaten, spaltenKeys, iabSummen, beginnAktZr, endeAktZr);

                // Tabelle erzeugen und returnen
                FontNeededEventArgs fontEventArgs = new FontNeededEventArgs();
                baustein.OnFontNeeded(fontEventArgs);
                if (fontEventArgs.Font == null) fontEventArgs.Font = FontNeededEventArgs.DefaultFont;

                RtfTabellenCreator rtfTable = new RtfTabellenCreator(baustein, fontEventArgs.Font, tabellenDefinition, spaltenKeys, spaltendaten, false);
                // One bold font is created lazily and shared by all display rows; none is created
                // when rowsDisplayText is empty.
                Font summenZeileFont = null;
                foreach (string rowName in rowsDisplayText.Keys) {
                    if (summenZeileFont == null) summenZeileFont = new Font(fontEventArgs.Font, FontStyle.Bold);
                    rtfTable.RowsDisplayFontExt.Add(rowName, summenZeileFont);
                }
                if (filter.ShowLines) rtfTable.RowsLineBottomExt.AddRange(rowsLineBottomText.Keys);

                return rtfTable;
            }

            return null;
        }
        /// <summary>
        /// Same setup and return rules as GetIabGesamtAufstockungValue, but the rows come from the
        /// asset-oriented creator.
        /// </summary>
        private string GetWgIabValue(Baustein baustein, ArgumentNameCollection arguments, bool geplanteInvestitionen) {
            bool nurAktWirtschaftsjahr = arguments[ArgumentenNamen.Boolean2] != null ? arguments[ArgumentenNamen.Boolean2].Boolean : false;
            DateTime stichtag = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, Typ, baustein.StichTagBilanz, arguments);
            DateTime beginnAktZr, endeAktZr;
            if (!baustein.TryGetZeitraum(arguments, baustein.BausteinAdresse, Typ, baustein.StichTagBilanz, true, out beginnAktZr, out endeAktZr))
                return Baustein.FormattedValue(arguments, decimal.Zero);
            BausteinFilterAfaNet filter = new BausteinFilterAfaNet(Typ);
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(filter));
            filter.GeplanteInvestitionenAktWj = geplanteInvestitionen;
            AfaWgPositionCollection afaPositionCollection = CheckLoadAfaPosCollection(baustein, baustein.BausteinAdresse, filter);
            string tabelle = arguments[ArgumentenNamen.Tabelle] != null ? arguments[ArgumentenNamen.Tabelle].Text : string.Empty;
            TabelleAfaNetIabs tabellenDefinition = new TabelleAfaNetIabs();
            tabellenDefinition.Init(baustein.CurrentTextTyp(), tabelle);

            RtfTabellenCreator ktoTabelle = GetWgIabTabelleCreator(baustein, tabellenDefinition, afaPositionCollection, filter, beginnAktZr, endeAktZr, nurAktWirtschaftsjahr);
            if (ktoTabelle != null) {
                return ktoTabelle.GetTabelle(null, true);
            }
            return string.Empty;
        }
        /// <summary>
        /// Differs from GetIabTabelleCreator in using the asset-oriented sort, no running totals
        /// and a date range, and in handling each report object through exactly one helper, the
        /// asset branch first.
        /// </summary>
        private RtfTabellenCreator GetWgIabTabelleCreator(Baustein baustein, TabelleAfaNetIabs tabellenDefinition, AfaWgPositionCollection posCollection, BausteinFilterAfaNet filter, DateTime beginnAktZr, DateTime endeAktZr, bool nurAktWirtschaftsjahr) {
            // Ist eine der folgenden Eigenschaften gesetzt kommt nur noch eine Tabelle verdichtet nach Akt.Wj. heraus
            bool verdichtetIab = filter.VerdichtetIab;
            bool gesamtansichtIab = filter.GesamtansichtIab;
            bool hinzurechnungAktWj = filter.HinzurechnungAktWj;
            bool geplanteInvestitionenAktWj = filter.GeplanteInvestitionenAktWj;
            bool rgmImAktWj = filter.RgmImAktWj;
            bool istEinzelIabs = !gesamtansichtIab && !nurAktWirtschaftsjahr && !hinzurechnungAktWj && !geplanteInvestitionenAktWj && !rgmImAktWj;

            Dictionary<string, object> rowsDisplayText = new Dictionary<string, object>();
            Dictionary<string, object> rowsLineBottomText = new Dictionary<string, object>();
            AfaIabSummen iabSummen = new AfaIabSummen();

            List<long> spaltenKeys = new List<long>();
            Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> spaltendaten = new Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>>();

            int iabNummer = -1;
            Dictionary<long, int> dictWgIabIndizees = new Dictionary<long, int>();

            // The range is open on both ends unless only single IABs are shown; then it ends at
            // the end of the current period.
            DateTime abDatum = DateTime.MinValue;
            DateTime bisDatum = DateTime.MaxValue;
            if (istEinzelIabs) bisDatum = endeAktZr;

            AfaIabBerichtsObjectCollection iabBerichtsObjektSammlung = posCollection.GetSortedWirtschaftsgutIabs(filter.SortAscending, filter.SortIabByNumber);
            foreach (AfaIabBerichtsObject iabBerichtsObjekt in iabBerichtsObjektSammlung) {
                // Only objects with an asset IAB that has an asset take the first helper; the rest
                // fall back to the IAB helper when Iab is set, and objects with neither add
                // nothing.
                if ((iabBerichtsObjekt.AfaIabWg != null) && (iabBerichtsObjekt.AfaIabWg.AfaWirtschaftsgut != null)) AddAfaWirtschaftsgut(iabBerichtsObjekt.AfaIabWg, hinzurechnungAktWj, beginnAktZr, endeAktZr, dictWgIabIndizees, ref iabNummer, tabellenDefinition, spaltendaten, abDatum, bisDatum, iabSummen, spaltenKeys, verdichtetIab, rowsDisplayText, rowsLineBottomText);
                else if (iabBerichtsObjekt.Iab != null) { AddOldAfaWirtschaftsgut(iabBerichtsObjekt.Iab, posCollection, verdichtetIab, ref iabNummer, rowsDisplayText, rowsLineBottomText, tabellenDefinition, spaltendaten, rowsLineBottomText, spaltenKeys, iabSummen, beginnAktZr, endeAktZr, gesamtansichtIab, nurAktWirtschaftsjahr, hinzurechnungAktWj, istEinzelIabs); continue; }
            }

            // As in the other creator, the table exists only when at least one row key was added.
            if (spaltenKeys.Count > 0) {
                AddSummenZeile(posCollection, iabNummer, rowsDisplayText, tabellenDefinition, spaltendaten, spaltenKeys, iabSummen, beginnAktZr, endeAktZr);

                FontNeededEventArgs fontEventArgs = new FontNeededEventArgs();
                baustein.OnFontNeeded(fontEventArgs);
                if (fontEventArgs.Font == null) fontEventArgs.Font = FontNeededEventArgs.DefaultFont;

                RtfTabellenCreator rtfTable = new RtfTabellenCreator(baustein, fontEventArgs.Font, tabellenDefinition, spaltenKeys, spaltendaten, false);
                Font summenZeileFont = null;
                foreach (string rowName in rowsDisplayText.Keys) {
                    if (summenZeileFont == null) summenZeileFont = new Font(fontEventArgs.Font, FontStyle.Bold);
                    rtfTable.RowsDisplayFontExt.Add(rowName, summenZeileFont);
                }
                if (filter.ShowLines) rtfTable.RowsLineBottomExt.AddRange(rowsLineBottomText.Keys);

                return rtfTable;
            }

            return null;
        }

        #endregion
    }
}
