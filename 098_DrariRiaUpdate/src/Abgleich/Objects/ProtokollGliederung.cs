/*
 * Collects log entries grouped by area and exports them as a PDF report built with the C1 preview
 * library. Callers add entries through the AddProtokoll overloads, which reject Unknown and append
 * to a per-area list in call order. RenderPDF asks RenderDocument for a generated document, whose
 * default page header shows no area. RenderDocument computes the areas that have entries, in a
 * fixed order, and uses that one list for both the table of contents and the body, so link targets
 * and anchors share names. Each area then starts a new page whose header names the area and links
 * back to the contents. The static helpers shorten or format values into entry text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.C1Preview;
using C1.C1Preview.Export;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using DrariRia.Update.Abgleich;
using DrariRia.Update.Abgleich.Objects;
using System.IO;
using System.Drawing.Printing;
using Vallalia.ComponentModel;

namespace DrariRia.Update.Abgleich.Objects
{
    [Serializable]
    sealed class ProtokollGliederung
    {
        /// <summary>
        /// Immutable log line; an empty or null Eintrag2 makes the body render Eintrag1 alone as
        /// text, otherwise both texts go into a two-column table row.
        /// </summary>
        [Serializable]
        private sealed class Entry
        {
            private readonly string eintrag1;
            private readonly string eintrag2;
            private readonly bool isTitle;
            internal Entry(string eintrag1, string eintrag2, bool isTitle)
            {
                this.eintrag1 = eintrag1;
                this.eintrag2 = eintrag2;
                this.isTitle = isTitle;
            }
            public string Eintrag1
            {
                get
                {
                    return this.eintrag1;
                }
            }
            public string Eintrag2
            {
                get
                {
                    return this.eintrag2;
                }
            }
            public bool IsTitle
            {
                get
                {
                    return this.isTitle;
                }
            }
        }

        /// <summary>
        /// The Description texts become the area headings and table of contents lines through
        /// DescriptiveEnumConverter. Unknown is refused by AddProtokoll and is passed to the header
        /// builder to mean no area heading.
        /// </summary>
        [Serializable]
        internal enum Areas
        {
            [Description("Unbekannt")]
            Unknown,

            [Description("Anpassung der E-Bilanz Gliederung")]
            Nummernerweiterung,

            [Description("neu hinzugefügte Positionen")]
            AddPosition,

            [Description("gelöschte Positionen")]
            RemovePositionWithoutArchiv,

            [Description("Gliederungseinstellungen")]
            Gliederungseinstellungen,

            [Description("Positionseinstellung: Kontenzuordnung")]
            PositionseinstellungKontenzuordnung,

            [Description("Positionseinstellung: Gliederungswechsel")]
            PositionseinstellungGliederungswechsel,

            [Description("Positionseinstellung: Gliederungstext")]
            PositionseinstellungGliederungstext,

            [Description("Positionseinstellung: Bericht Layoutbausteine")]
            PositionseinstellungBerichtLayouts,

            [Description("Positionseinstellung: Seitenwechsel nach Position")]
            PositionseinstellungSeitenwechselNachPos,

            [Description("Positionseinstellung: Inhaltsverzeichnis")]
            PositionseinstellungInhaltsverzeichnis,

            [Description("Positionseinstellung: Ebene")]
            PositionseinstellungChangeEbene,

            [Description("Positionseinstellung: Zusatzauswertung")]
            PositionseinstellungZusatzauswertung,

            [Description("Positionseinstellung: Sonstiges")]
            PositionseinstellungSonstiges,

            [Description("neu hinzugefügte Positionszeitraum")]
            AddPositionZeitraum
        }

        /// <summary>
        /// Supplies the Mandant, Gliederung, archive, Laufwerk and Kontenplan data shown in
        /// headers; the public constructor guarantees it is non-null.
        /// </summary>
        private readonly PackageGliederung package;
        /// <summary>
        /// A list is created only together with its first entry, so every key present has at least
        /// one entry, which GetRenderableAreas and the body's anchor placement rely on.
        /// </summary>
        private readonly Dictionary<Areas, List<Entry>> areasTexte;

        private ProtokollGliederung()
        {
            this.areasTexte = new Dictionary<Areas, List<Entry>>();
        }

        internal ProtokollGliederung(PackageGliederung package)
            : this()
        {
            if (package == null)
            {
                throw new ArgumentNullException("package");
            }
            this.package = package;
        }

        /// <summary>
        /// For headings and single-text lines: the second text is empty, so the body renders this
        /// entry as plain text, bold when isTitle is set.
        /// </summary>
        internal void AddProtokoll(Areas area, string eintrag, bool isTitle)
        {
            this.AddProtokoll(area, eintrag, string.Empty, isTitle);
        }

        /// <summary>
        /// For two-column lines; isTitle is fixed to false, and if eintrag2 is null or empty the
        /// entry still renders as a single plain text line.
        /// </summary>
        internal void AddProtokoll(Areas area, string eintrag1, string eintrag2)
        {
            this.AddProtokoll(area, eintrag1, eintrag2, false);
        }

        /// <summary>
        /// Duplicates are kept; each call appends, so entries render in the order they were added
        /// within their area.
        /// </summary>
        private void AddProtokoll(Areas area, string eintrag1, string eintrag2, bool isTitle)
        {
            if (area == Areas.Unknown)
            {
                throw new ArgumentException("Unbekannten Bereich angegeben.", "area");
            }
            List<Entry> l;
            if (!this.areasTexte.TryGetValue(area, out l))
            {
                l = new List<Entry>();
                this.areasTexte.Add(area, l);
            }
            l.Add(new Entry(eintrag1, eintrag2, isTitle));
        }

        /// <summary>
        /// The static printer-defaults flag is switched off around the whole export and restored in
        /// finally, even when rendering or export throws. The generated document is disposed once
        /// the PDF is written, and ShowOptions false keeps the exporter from showing its options.
        /// </summary>
        internal void RenderPDF(string fileName)
        {
            bool usePrinterForDefaultPageSettingsBackup = C1PrintDocument.UsePrinterForDefaultPageSettings;
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            try
            {
                using (C1PrintDocument doc = this.RenderDocument())
                {
                    Exporter exporter = ExportProviders.PdfExportProvider.NewExporter();
                    exporter.ShowOptions = false;
                    exporter.Document = doc;
                    exporter.Export(fileName);
                }
            }
            finally
            {
                C1PrintDocument.UsePrinterForDefaultPageSettings = usePrinterForDefaultPageSettingsBackup;
            }
        }

        /// <summary>
        /// Saves and restores the same static flag as RenderPDF, so it also works when called
        /// alone; the caller owns and must dispose the returned document. logo stays null here, so
        /// no header gets an image.
        /// </summary>
        private C1PrintDocument RenderDocument()
        {
            bool usePrinterForDefaultPageSettingsBackup = C1PrintDocument.UsePrinterForDefaultPageSettings;
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            Image logo = null;
            try
            {
                C1PrintDocument doc = new C1PrintDocument();
                // These delimiters form the page number tag "#:PageNo:#" that the footer builds
                // from them.
                doc.TagOpenParen = "#:";
                doc.TagCloseParen = ":#";
                doc.DocumentInfo.Title = "Protokoll Gliederungsabgleich";
                doc.DocumentInfo.Company = "vallalia-software ag";
                doc.DocumentInfo.Creator = "vallalia-software ag";
                doc.DocumentInfo.Producer = "vallalia-software ag";
                doc.DocumentInfo.Author = "vallalia-software ag";

                doc.Style.FontName = "Arial";
                doc.Style.FontSize = 8F;

                doc.PageLayouts.Default.PageSettings.TopMargin = new Unit(10, UnitTypeEnum.Mm);
                doc.PageLayouts.Default.PageSettings.BottomMargin = new Unit(10, UnitTypeEnum.Mm);
                doc.PageLayouts.Default.PageSettings.LeftMargin = new Unit(10, UnitTypeEnum.Mm);
                doc.PageLayouts.Default.PageSettings.RightMargin = new Unit(10, UnitTypeEnum.Mm);
                doc.PageLayouts.Default.PageSettings.PaperKind = PaperKind.A4;
                doc.PageLayouts.Default.PageSettings.Landscape = false;

                // Unknown yields a header without an area heading; it applies to pages that no
                // area layout change replaces, such as the table of contents.
                doc.PageLayouts.Default.PageHeader = this.RenderDocumentHeader(doc, Areas.Unknown, logo);
                doc.PageLayouts.Default.PageFooter = this.RenderDocumentFooter(doc);

                // Computed once so the contents links and the body anchors come from the same area
                // and anchor name pairs.
                var renderableAreas = this.GetRenderableAreas();

                doc.Body.Children.Add(this.RenderDocumentInhaltsverzeichnis(doc, renderableAreas));
                doc.Body.Children.Add(this.RenderDocumentBody(doc, logo, renderableAreas));

                // The document is generated before return so the exporter receives laid-out pages
                // with the page tags resolved.
                doc.Generate();
                return doc;
            }
            finally
            {
                C1PrintDocument.UsePrinterForDefaultPageSettings = usePrinterForDefaultPageSettingsBackup;
            }
        }

        /// <summary>
        /// Builds a two-level table: the inner table holds the title, an optional Mandant line, the
        /// Gliederung and archive lines and the run line. The outer table holds it at row 0 beside
        /// an optional logo, then a blank row and, for a real area, a linked heading.
        /// </summary>
        private RenderObject RenderDocumentHeader(C1PrintDocument doc, Areas area, Image logo)
        {
            RenderTable rotb = new RenderTable();
            rotb.Style.FontName = "Arial";
            rotb.Style.FontSize = 8F;
            rotb.Style.GridLines.All = LineDef.Empty;

            // Chosen in order: a set Mandant wins, then the Kanzleigliederung archive flag,
            // otherwise the plain word.
            string gliederungPrefix = string.Empty;
            if (this.package.Mandant != null)
            {
                gliederungPrefix = "Mandantengliederung";
            }
            else if (this.package.Gliederung.ArchivKz == ArchivKennzeichnen.Kanzleigliederung)
            {
                gliederungPrefix = "Kanzleigliederung";
            }
            else
            {
                gliederungPrefix = "Gliederung";
            }

            // The optional Mandant row shifts every later row down by one: with a Mandant the
            // inner table uses rows 0 to 4, without one rows 0 to 3.
            int rowIndex = 0;

            rotb.Cells[rowIndex, 0].Text = "Protokoll Gliederungsabgleich";
            rotb.Cells[rowIndex, 0].Style.FontBold = true;

            if (this.package.Mandant != null)
            {
                rowIndex++;
                rotb.Cells[rowIndex, 0].Text = "Mandant: " + this.package.Mandant.Nummer + " - " + this.package.Mandant.Bezeichnung;
                rotb.Cells[rowIndex, 0].Style.FontSize = 7F;
            }

            rowIndex++;
            rotb.Cells[rowIndex, 0].Text = gliederungPrefix + " " + this.package.Gliederung.Nummer + " (" + this.package.Gliederung.Bezeichnung + ")";
            rotb.Cells[rowIndex, 0].Style.FontSize = 7F;

            rowIndex++;
            rotb.Cells[rowIndex, 0].Text = "Archivgliederung " + this.package.GliederungArchiv.Nummer + " (" + this.package.GliederungArchiv.Bezeichnung + ")";
            rotb.Cells[rowIndex, 0].Style.FontSize = 7F;

            // A null account only drops the " von" user part of the run line.
            IAccount account = AuthContext.GetAuthenticatedUser(this.package.Laufwerk, false);

            rowIndex++;
            // DateTime.Now is read each time a header is built, once for the default layout and
            // once per area, so the times shown can differ slightly between pages.
            rotb.Cells[rowIndex, 0].Text = "Ausgeführt am " + DateTime.Now + (account != null ? " von " + account.Name : string.Empty);
            rotb.Cells[rowIndex, 0].Style.FontSize = 7F;

            RenderTable rcom = new RenderTable();
            rcom.Cells[0, 0].RenderObject = rotb;
            if (logo != null)
            {
                RenderImage riLogo = new RenderImage(doc, logo);
                rcom.Cells[0, 1].RenderObject = riLogo;
            }

            rcom.Cells[1, 0].Text = " ";

            // The black bottom border under row 0 separates the header block from the blank row
            // and the area heading.
            rcom.Rows[0].Style.Borders.Bottom = new LineDef(Color.Black);

            if (area != Areas.Unknown)
            {
                DescriptiveEnumConverter deConv = new DescriptiveEnumConverter(typeof(Areas));
                // Kontenzuordnung headings append the Kontenplan number and name only when the
                // package has one set.
                rcom.Cells[2, 0].Text = deConv.ConvertToString(area) + (area == Areas.PositionseinstellungKontenzuordnung && this.package.KontenplanKontonummer != null ? " (laut Kontenplan: " + this.package.KontenplanKontonummer.Nummer + " - " + this.package.KontenplanKontonummer.Bezeichnung + ")" : string.Empty);
                rcom.Cells[2, 0].Style.FontBold = true;
                rcom.Cells[2, 0].Style.FontUnderline = true;
                RenderObject ro = rcom.Cells[2, 0].RenderObject;
                // The heading links to the anchor on the contents title, so every area page can
                // jump back to the table of contents.
                ro.Hyperlink = new C1Hyperlink(ProtokollGliederung.anchorInhaltsverzeichnis);
                // Link styling is copied from the cell's current colors and underline, so the link
                // keeps the heading's look rather than a default link style.
                ro.Style.HyperlinkAttrs = new C1HyperlinkTextAttrs(ro.Style.BackColor, ro.Style.TextColor, ro.Style.FontUnderline);

                rcom.Cells[3, 0].Text = " ";
            }

            return rcom;
        }

        private RenderObject RenderDocumentFooter(C1PrintDocument doc)
        {
            RenderTable rft = new RenderTable();
            rft.Cells[0, 0].Text = " ";
            // The tag text is "Seite: #:PageNo:#", which the library replaces with the current
            // page number when the document is generated.
            rft.Cells[1, 0].Text = "Seite: " + doc.TagOpenParen + "PageNo" + doc.TagCloseParen;
            rft.Cells[1, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
            rft.Cells[1, 0].Style.TextAlignVert = AlignVertEnum.Center;
            // Row 0 is a blank spacer whose top border separates the footer from the page body.
            rft.Rows[0].Style.Borders.Top = new LineDef(Color.Black);
            return rft;
        }

        /// <summary>
        /// Shared by the contents title, which carries this anchor, and each area heading, which
        /// links to it.
        /// </summary>
        private const string anchorInhaltsverzeichnis = "jumpTo_Inhaltsverzeichnis";
        /// <summary>
        /// Row 0 is the title, row 1 a blank spacer, and area idx goes to row idx + 2; with three
        /// areas the links sit in rows 2, 3 and 4, each pointing to that area's anchor.
        /// </summary>
        private RenderObject RenderDocumentInhaltsverzeichnis(C1PrintDocument doc, List<KeyValuePair<Areas, string>> renderableAreas)
        {
            RenderArea body = new RenderArea();
            RenderTable rtInhaltsverzeichnis = new RenderTable();
            rtInhaltsverzeichnis.Cells[0, 0].Text = "Inhaltsverzeichnis";
            rtInhaltsverzeichnis.Cells[0, 0].Style.FontBold = true;
            rtInhaltsverzeichnis.Cells[0, 0].RenderObject.Anchors.Add(new C1Anchor(anchorInhaltsverzeichnis));

            rtInhaltsverzeichnis.Cells[1, 0].Text = " ";
            DescriptiveEnumConverter deConv = new DescriptiveEnumConverter(typeof(Areas));
            for (int idx = 0; idx < renderableAreas.Count; idx++)
            {
                var entry = renderableAreas[idx];
                var area = entry.Key;
                var anchorName = entry.Value;
                rtInhaltsverzeichnis.Cells[idx + 2, 0].Text = " - " + deConv.ConvertToString(area);
                RenderObject ro = rtInhaltsverzeichnis.Cells[idx + 2, 0].RenderObject;
                ro.Hyperlink = new C1Hyperlink(anchorName);
                ro.Style.HyperlinkAttrs = new C1HyperlinkTextAttrs(ro.Style.BackColor, ro.Style.TextColor, ro.Style.FontUnderline);
            }

            body.Children.Add(rtInhaltsverzeichnis);
            return body;
        }

        /// <summary>
        /// Each area is preceded by an empty object whose layout change forces a new page; the
        /// default layout is cloned so that setting the area header does not change the default
        /// header.
        /// </summary>
        private RenderObject RenderDocumentBody(C1PrintDocument doc, Image logo, List<KeyValuePair<Areas, string>> renderableAreas)
        {
            RenderArea body = new RenderArea();

            for (int areaIdx = 0; areaIdx < renderableAreas.Count; areaIdx++)
            {
                var entry = renderableAreas[areaIdx];
                var area = entry.Key;
                var anchorName = entry.Value;
                RenderEmpty newPage = new RenderEmpty();
                newPage.LayoutChangeBefore = new LayoutChangeNewPage(doc.PageLayouts.Default.Clone());
                ((LayoutChangeNewPage)newPage.LayoutChangeBefore).PageLayout.PageHeader = this.RenderDocumentHeader(doc, area, logo);
                body.Children.Add(newPage);

                bool first = true;
                // The indexer cannot miss, because renderableAreas holds only keys that exist in
                // areasTexte.
                foreach (var text in this.areasTexte[area])
                {
                    if (string.IsNullOrEmpty(text.Eintrag2))
                    {
                        body.Children.Add(new RenderText(text.Eintrag1));
                        if (text.IsTitle)
                        {
                            // The text just added is the last child, so the bold style goes to the
                            // entry's own RenderText.
                            body.Children[body.Children.Count - 1].Style.FontBold = true;
                        }
                    }
                    else
                    {
                        RenderTable rt = new RenderTable();
                        rt.Cells[0, 0].Text = text.Eintrag1;
                        rt.Cells[0, 1].Text = text.Eintrag2;

                        body.Children.Add(rt);
                    }
                    // Only the first object rendered for an area gets its anchor, so a contents
                    // link lands at the start of that area's content.
                    if (first)
                    {
                        body.Children[body.Children.Count - 1].Anchors.Add(new C1Anchor(anchorName));
                        first = false;
                    }
                }
            }
            return body;
        }

        /// <summary>
        /// Returns the areas that have entries, each paired with the anchor name "jumpTo_" plus the
        /// enum name, such as "jumpTo_AddPosition", sorted by the rank table below.
        /// </summary>
        private List<KeyValuePair<Areas, string>> GetRenderableAreas()
        {
            var result = new List<KeyValuePair<Areas, string>>();

            // custom sorting:
            Dictionary<Areas, int> areaSortIdx = new Dictionary<Areas, int>();
            // mandantspezifisch
            areaSortIdx.Add(Areas.Gliederungseinstellungen, areaSortIdx.Count);
            // uebergreifend
            areaSortIdx.Add(Areas.PositionseinstellungGliederungstext, areaSortIdx.Count);
            // Ranks are consecutive from the dictionary count: Gliederungseinstellungen 0,
            // Gliederungstext 1, Kontenzuordnung 2, and so on up to Nummernerweiterung 13.
            areaSortIdx.Add(Areas.PositionseinstellungKontenzuordnung, areaSortIdx.Count);
            areaSortIdx.Add(Areas.PositionseinstellungGliederungswechsel, areaSortIdx.Count);
            areaSortIdx.Add(Areas.PositionseinstellungBerichtLayouts, areaSortIdx.Count);
            areaSortIdx.Add(Areas.PositionseinstellungSeitenwechselNachPos, areaSortIdx.Count);
            areaSortIdx.Add(Areas.PositionseinstellungInhaltsverzeichnis, areaSortIdx.Count);
            areaSortIdx.Add(Areas.PositionseinstellungZusatzauswertung, areaSortIdx.Count);
            areaSortIdx.Add(Areas.PositionseinstellungChangeEbene, areaSortIdx.Count);
            areaSortIdx.Add(Areas.PositionseinstellungSonstiges, areaSortIdx.Count);
            areaSortIdx.Add(Areas.RemovePositionWithoutArchiv, areaSortIdx.Count);
            areaSortIdx.Add(Areas.AddPosition, areaSortIdx.Count);
            areaSortIdx.Add(Areas.AddPositionZeitraum, areaSortIdx.Count);
            areaSortIdx.Add(Areas.Nummernerweiterung, areaSortIdx.Count);

            // Enum members without a rank, here only Unknown, get the next free rank, 14, so each
            // rank is unique and sorting gives one fixed order.
            foreach (Areas area in Enum.GetValues(typeof(Areas)))
            {
                if (!areaSortIdx.ContainsKey(area))
                {
                    areaSortIdx.Add(area, areaSortIdx.Count);
                }
                if (this.areasTexte.ContainsKey(area))
                {
                    result.Add(new KeyValuePair<Areas, string>(area, "jumpTo_" + area.ToString()));
                }
            }
            // Sorts by rank, not enum order; entries in AddPosition (rank 11) and
            // Gliederungseinstellungen (rank 0) come out as Gliederungseinstellungen first.
            result.Sort((x, y) => areaSortIdx[x.Key].CompareTo(areaSortIdx[y.Key]));
            return result;
        }

        /// <summary>
        /// Returns only the first line: over 60 characters it is cut to 60 plus " ...", and a
        /// shorter line gets " ..." when more lines follow, so "Umsatz\nErlöse" becomes "Umsatz
        /// ...". A null or empty input gives an empty string.
        /// </summary>
        internal static string GetProtokollGliederungstext(string gliederungstext)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(gliederungstext))
            {
                using (StringReader sr = new StringReader(gliederungstext))
                {
                    result = sr.ReadLine();

                    if (result == null)
                    {
                        result = string.Empty;
                    }
                    else if (result.Length > 60)
                    {
                        result = result.Substring(0, 60) + " ...";
                    }
                    else
                    {
                        if (sr.ReadLine() != null)
                        {
                            result += " ...";
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// string.Concat turns a null input into an empty string; names longer than 40 characters
        /// keep their first 40 plus " ...", so a 45-character name becomes 44 characters.
        /// </summary>
        internal static string GetProtokollKontoBezeichnung(string bezeichnung)
        {
            string result = string.Concat(bezeichnung);
            if (!string.IsNullOrEmpty(result) && result.Length > 40)
            {
                result = result.Substring(0, 40) + " ...";
            }
            return result;
        }

        /// <summary>
        /// DateTime.MinValue stands for no start date and gives an empty string; any other date is
        /// shown in parentheses as two-digit day, two-digit month and four-digit year separated by
        /// dots.
        /// </summary>
        internal static string GetProtokollGueltigAb(DateTime gueltigAb)
        {
            if (gueltigAb == DateTime.MinValue)
            {
                return string.Empty;
            }
            return "(Gültig ab " + gueltigAb.ToString("dd.MM.yyyy") + ")";
        }
    }
}
