using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using C1.C1Preview;
using Vallalia.Data.Faktura.Models;

namespace Vallalia.FakturaLib
{
    /// <summary>
    /// Lays out an invoice or credit note (and the invoice overview of the list) as a C1PrintDocument.
    /// Written from its callers (RechnungsdruckControl, DemoControl, RechnungenListControl):
    /// the documents are returned ungenerated, the callers generate, show, print or export them.
    /// </summary>
    internal static class RechnungsPrintManager
    {
        private const string FontName = "Arial";

        /// <summary>
        /// The invoice: sender line, recipient address, title and numbers, the text before the block, the
        /// positions with net, tax per rate and gross total, the text after the block and, where asked, the
        /// payment term. A small business (Kleinunternehmer, § 19 UStG) shows no tax.
        /// </summary>
        internal static C1PrintDocument CreateInvoicePrintdocument(RechnungBase rechnung, AllgemeineEinstellungen einstellungen, bool zahlungszielAnzeigen, bool isKleinunternehmer)
        {
            if (rechnung == null) throw new ArgumentNullException(nameof(rechnung));
            einstellungen = einstellungen ?? new AllgemeineEinstellungen();

            var titel = rechnung.Gutschrift ? "Gutschrift" : "Rechnung";
            var doc = CreateDocument(string.Format("{0} {1}", titel, rechnung.Endgueltig ? rechnung.Nummer : rechnung.DbData.Vorlaeufigenummer));
            doc.PageLayouts.Default.PageFooter = CreateFooter(einstellungen.Absender);

            var logo = einstellungen.Rechnungslogo;
            if (logo?.Bild != null && !logo.Geloescht)
            {
                var image = new RenderImage(logo.Bild);
                image.Style.ImageAlign.AlignHorz = logo.IsRechtsbuendig ? ImageAlignHorzEnum.Right : logo.IsZentriert ? ImageAlignHorzEnum.Center : ImageAlignHorzEnum.Left;
                image.Height = "2.5cm";
                doc.Body.Children.Add(image);
            }

            var absender = einstellungen.Absender;
            if (absender != null)
            {
                var zeile = string.Join(" · ", new[] { absender.Name, absender.Strasse, absender.PlzOrt }.Where(s => !string.IsNullOrEmpty(s)));
                doc.Body.Children.Add(new RenderText(zeile, new Font(FontName, 7f, FontStyle.Underline)));
            }

            foreach (var zeile in GetEmpfaenger(rechnung).Where(z => !string.IsNullOrEmpty(z)))
                doc.Body.Children.Add(new RenderText(zeile, new Font(FontName, 10f)));
            doc.Body.Children.Add(new RenderText(" "));

            if (!rechnung.Endgueltig)
                titel = string.IsNullOrEmpty(einstellungen.VorlaeufigeRechnungsbezeichnung) ? "Vorläufige " + titel : einstellungen.VorlaeufigeRechnungsbezeichnung;
            doc.Body.Children.Add(new RenderText(titel, new Font(FontName, 14f, FontStyle.Bold)));
            doc.Body.Children.Add(CreateKopfdaten(rechnung, einstellungen));
            doc.Body.Children.Add(new RenderText(" "));

            if (!string.IsNullOrEmpty(rechnung.TextVorRechnungsblock))
                doc.Body.Children.Add(new RenderText(rechnung.TextVorRechnungsblock, new Font(FontName, 10f)));

            doc.Body.Children.Add(CreatePositionen(rechnung, einstellungen.SteuersatzAusweisen && !isKleinunternehmer, isKleinunternehmer));

            if (isKleinunternehmer)
                doc.Body.Children.Add(new RenderText("Gemäß § 19 UStG wird keine Umsatzsteuer berechnet.", new Font(FontName, 9f)));

            if (!string.IsNullOrEmpty(rechnung.TextNachRechnungsblock))
                doc.Body.Children.Add(new RenderText(rechnung.TextNachRechnungsblock, new Font(FontName, 10f)));

            // A credit note is paid out, so only an invoice gets the payment term and the transfer text.
            // Without a stored due date the customer's payment days count from the invoice date.
            var faellig = rechnung.DbData.Faelligkeitsdatum > DateTime.MinValue ? rechnung.DbData.Faelligkeitsdatum
                : rechnung.Kunde != null && rechnung.Kunde.Nettotage > 0 ? rechnung.Datum.AddDays(rechnung.Kunde.Nettotage) : DateTime.MinValue;
            if (zahlungszielAnzeigen && !rechnung.Gutschrift && faellig > DateTime.MinValue)
            {
                doc.Body.Children.Add(new RenderText(string.Format("Zahlbar bis zum {0:dd.MM.yyyy} ohne Abzug.", faellig), new Font(FontName, 10f)));
                if (!string.IsNullOrEmpty(einstellungen.TextUeberweisung))
                    doc.Body.Children.Add(new RenderText(einstellungen.TextUeberweisung, new Font(FontName, 10f)));
            }

            return doc;
        }

        /// <summary>
        /// The invoices shown in the list, one line each, with the total of the invoices that are not cancelled.
        /// </summary>
        internal static C1PrintDocument CreateRechnungsuebersicht(string mandant, List<RechnungBase> rechnungen)
        {
            var doc = CreateDocument("Rechnungsübersicht");
            doc.Body.Children.Add(new RenderText("Rechnungsübersicht", new Font(FontName, 12f, FontStyle.Bold), AlignHorzEnum.Center));
            doc.Body.Children.Add(new RenderText(mandant, new Font(FontName, 9f), AlignHorzEnum.Center));
            doc.Body.Children.Add(new RenderText(string.Format("Stand {0:dd.MM.yyyy HH:mm}", DateTime.Now), new Font(FontName, 8f), AlignHorzEnum.Center));
            doc.Body.Children.Add(new RenderText(" "));

            var table = CreateTable(8f);
            string[] titles = { "Art", "Nummer", "Datum", "KdNr", "Kunde", "Status", "Betrag" };
            for (var c = 0; c < titles.Length; c++)
                table.Cells[0, c].Text = titles[c];
            table.Rows[0].Style.FontBold = true;
            table.Rows[0].Style.Borders.Bottom = new LineDef(Color.Black);
            table.Cols[6].Style.TextAlignHorz = AlignHorzEnum.Right;
            table.RowGroups[0, 1].Header = TableHeaderEnum.All;

            var summe = 0m;
            var row = 1;
            foreach (var rechnung in rechnungen ?? new List<RechnungBase>())
            {
                table.Cells[row, 0].Text = rechnung.Gutschrift ? "G" : "R";
                table.Cells[row, 1].Text = rechnung.Endgueltig ? rechnung.Nummer.ToString() : rechnung.DbData.Vorlaeufigenummer.ToString();
                table.Cells[row, 2].Text = rechnung.Datum.ToString("dd.MM.yyyy");
                table.Cells[row, 3].Text = rechnung.Kunde?.Kundennummer;
                table.Cells[row, 4].Text = rechnung.Kunde?.IsDiverse == true
                    ? rechnung.Kunde?.Name + " (" + rechnung.DiverseRechnungsanschrift?.Anschrift?.AbwName + ")"
                    : rechnung.Kunde?.Name;
                table.Cells[row, 5].Text = rechnung.Storniert ? "storniert" : rechnung.Endgueltig ? "endgültig" : "vorläufig";
                table.Cells[row, 6].Text = rechnung.Rechnungsbetrag.ToString("N2");
                // guess: cancelled invoices are listed but not added up
                if (!rechnung.Storniert)
                    summe += rechnung.Rechnungsbetrag;
                row++;
            }

            table.Cells[row, 4].Text = "Summe";
            table.Cells[row, 6].Text = summe.ToString("N2");
            table.Rows[row].Style.FontBold = true;
            table.Rows[row].Style.Borders.Top = new LineDef(Color.Black);
            doc.Body.Children.Add(table);
            return doc;
        }

        private static C1PrintDocument CreateDocument(string titel)
        {
            var doc = new C1PrintDocument();
            doc.TagOpenParen = "#:";
            doc.TagCloseParen = ":#";
            doc.DocumentInfo.Title = titel;
            doc.PageLayouts.Default.PageSettings.PaperKind = PaperKind.A4;
            doc.PageLayouts.Default.PageSettings.TopMargin = new Unit(15, UnitTypeEnum.Mm);
            doc.PageLayouts.Default.PageSettings.BottomMargin = new Unit(15, UnitTypeEnum.Mm);
            doc.PageLayouts.Default.PageSettings.LeftMargin = new Unit(25, UnitTypeEnum.Mm);
            doc.PageLayouts.Default.PageSettings.RightMargin = new Unit(15, UnitTypeEnum.Mm);
            doc.Style.FontName = FontName;
            return doc;
        }

        private static RenderTable CreateTable(float fontSize)
        {
            var table = new RenderTable();
            table.Style.FontName = FontName;
            table.Style.FontSize = fontSize;
            table.CellStyle.Padding = new Offsets("0.7mm", "0.3mm", "0.7mm", "0.3mm");
            table.Width = Unit.Auto;
            return table;
        }

        private static IEnumerable<string> GetEmpfaenger(RechnungBase rechnung)
        {
            if (rechnung.Kunde?.IsDiverse == true)
            {
                var anschrift = rechnung.DiverseRechnungsanschrift?.Anschrift;
                return new[] { anschrift?.AbwName, anschrift?.StrassePostfach, (anschrift?.PLZ + " " + anschrift?.Ort).Trim() };
            }

            return new[] { rechnung.Kunde?.Name, rechnung.Kunde?.StrassePostfach, (rechnung.Kunde?.Postleitzahl + " " + rechnung.Kunde?.Ort).Trim() };
        }

        private static RenderTable CreateKopfdaten(RechnungBase rechnung, AllgemeineEinstellungen einstellungen)
        {
            var zeilen = new List<KeyValuePair<string, string>>();
            var vorlaeufigBezeichnung = string.IsNullOrEmpty(einstellungen.VorlaeufigeRechnungsnummerbezeichnung) ? "Vorläufige Nr." : einstellungen.VorlaeufigeRechnungsnummerbezeichnung;
            if (rechnung.Endgueltig)
            {
                zeilen.Add(new KeyValuePair<string, string>(rechnung.Gutschrift ? "Gutschriftnummer" : "Rechnungsnummer", rechnung.Nummer.ToString()));
                if (einstellungen.VorlaeufigeRechnungsnummerAufEndgueltigeRechnung && rechnung.DbData.Vorlaeufigenummer > 0)
                    zeilen.Add(new KeyValuePair<string, string>(vorlaeufigBezeichnung, rechnung.DbData.Vorlaeufigenummer.ToString()));
            }
            else
            {
                zeilen.Add(new KeyValuePair<string, string>(vorlaeufigBezeichnung, rechnung.DbData.Vorlaeufigenummer.ToString()));
            }

            zeilen.Add(new KeyValuePair<string, string>("Datum", rechnung.Datum.ToString("dd.MM.yyyy")));
            if (!string.IsNullOrEmpty(rechnung.Kunde?.Kundennummer))
                zeilen.Add(new KeyValuePair<string, string>("Kundennummer", rechnung.Kunde.Kundennummer));
            if (einstellungen.Absender?.ShowStNr == true && !string.IsNullOrEmpty(einstellungen.Absender.Steuernummer))
                zeilen.Add(new KeyValuePair<string, string>("Steuernummer", einstellungen.Absender.Steuernummer));
            if (einstellungen.Absender?.ShowUStId == true && !string.IsNullOrEmpty(einstellungen.Absender.UStId))
                zeilen.Add(new KeyValuePair<string, string>("USt-IdNr.", einstellungen.Absender.UStId));

            var table = CreateTable(9f);
            table.Cols[0].Width = "4cm";
            for (var i = 0; i < zeilen.Count; i++)
            {
                table.Cells[i, 0].Text = zeilen[i].Key + ":";
                table.Cells[i, 1].Text = zeilen[i].Value;
            }
            return table;
        }

        private static RenderTable CreatePositionen(RechnungBase rechnung, bool steuersatzAusweisen, bool isKleinunternehmer)
        {
            var table = CreateTable(9f);
            var titles = new List<string> { "Pos.", "Menge", "Einheit", "Bezeichnung", "Einzelpreis", "Rabatt %" };
            if (steuersatzAusweisen) titles.Add("USt %");
            titles.Add("Betrag");
            var colBetrag = titles.Count - 1;
            for (var c = 0; c < titles.Count; c++)
            {
                table.Cells[0, c].Text = titles[c];
                if (c != 2 && c != 3) table.Cols[c].Style.TextAlignHorz = AlignHorzEnum.Right;
            }
            table.Cols[3].Width = "7cm";
            table.Rows[0].Style.FontBold = true;
            table.Rows[0].Style.Borders.Bottom = new LineDef(Color.Black);
            table.RowGroups[0, 1].Header = TableHeaderEnum.All;

            var row = 1;
            foreach (var position in rechnung.Positionen.Where(p => !p.DbData.Geloescht).OrderBy(p => p.DbData.Position))
            {
                // Numbered 1..n in line order: a first line keeps the position it was created with (0).
                table.Cells[row, 0].Text = row.ToString();
                table.Cells[row, 1].Text = position.Menge.ToString("0.##");
                table.Cells[row, 2].Text = position.Mengenbezeichnung;
                table.Cells[row, 3].Text = position.Positionsbezeichnung;
                table.Cells[row, 4].Text = position.Einzelpreis.ToString("N2");
                table.Cells[row, 5].Text = position.Rabatt != 0 ? position.Rabatt.ToString("0.##") : null;
                if (steuersatzAusweisen) table.Cells[row, 6].Text = position.Steuersatz.ToString("0.##");
                table.Cells[row, colBetrag].Text = position.Betrag.ToString("N2");
                row++;
            }

            var netto = 0m;
            var steuer = 0m;
            var summen = new List<KeyValuePair<string, decimal>>();
            foreach (var gruppe in rechnung.GetNettoJeSteuersatz())
            {
                netto += gruppe.Value;
                if (isKleinunternehmer) continue;
                var betrag = RechnungBase.GetSteuer(gruppe.Key, gruppe.Value);
                steuer += betrag;
                summen.Add(new KeyValuePair<string, decimal>(string.Format("zzgl. {0:0.##} % USt auf {1:N2}", gruppe.Key, gruppe.Value), betrag));
            }
            summen.Insert(0, new KeyValuePair<string, decimal>("Nettobetrag", netto));
            summen.Add(new KeyValuePair<string, decimal>(rechnung.Gutschrift ? "Gutschriftbetrag" : "Rechnungsbetrag", netto + steuer));

            table.Rows[row].Style.Borders.Top = new LineDef(Color.Black);
            foreach (var summe in summen)
            {
                table.Cells[row, 3].Text = summe.Key;
                table.Cells[row, colBetrag].Text = summe.Value.ToString("N2");
                row++;
            }
            table.Rows[row - 1].Style.FontBold = true;
            return table;
        }

        private static RenderObject CreateFooter(AbsenderEinstellungen absender)
        {
            var table = CreateTable(7f);
            if (absender == null) return table;

            table.Rows[0].Style.Borders.Top = new LineDef(Color.Gray);
            var fusszeile = absender.IndividuelleFusszeile;
            if (fusszeile != null && fusszeile.HasContent)
            {
                table.Cells[0, 0].Text = fusszeile.SpalteEins;
                table.Cells[0, 1].Text = fusszeile.SpalteZwei;
                table.Cells[0, 2].Text = fusszeile.SpalteDrei;
            }
            else
            {
                table.Cells[0, 0].Text = string.Join(Environment.NewLine, new[] { absender.Name, absender.Name2, absender.Strasse, absender.PlzOrt }.Where(s => !string.IsNullOrEmpty(s)));
                table.Cells[0, 1].Text = string.Join(Environment.NewLine, new[] { Prefix("Tel. ", absender.Tel), Prefix("Fax ", absender.Fax), absender.EMail, absender.Homepage }.Where(s => !string.IsNullOrEmpty(s)));
                table.Cells[0, 2].Text = string.Join(Environment.NewLine, new[] { absender.Bankname, Prefix("IBAN ", absender.Iban), Prefix("BIC ", absender.Bic) }.Where(s => !string.IsNullOrEmpty(s)));
            }
            return table;
        }

        private static string Prefix(string prefix, string value) => string.IsNullOrEmpty(value) ? null : prefix + value;
    }
}
