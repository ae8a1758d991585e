/*
 * Builds an unrendered XamlReport of reconciliation postings, with one table section per account
 * model and rows grouped by reconciliation circle. GetDataGroupedItems picks the circles of an
 * account and GetDataItems turns each Buchung of a circle into a flat row, labelling its area
 * through ConvertAbstimmBereich. Client, account and clerk values are collected while looping over
 * the accounts and registered afterwards on key/value parse providers, which supply the template
 * placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PdfSharp.Pdf;
using Vallalia.BusinessObjects;
using Vallalia.Common.Reporting;
using PdfSharp.Drawing;
using Vallalia.Common.Reporting.Fonts;
using Vallalia.Common.Reporting.Processing;

using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using Vallalia.Rechnungswesen.Kontenblatt.Data.Reporting;


namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken
{
    /// <summary>
    /// Druckt ein Abstimmungsprotokoll
    /// </summary>
    internal static class PrintAbstimmungReport
    {
        #region public static methods

        /// <summary>
        /// The report is returned without rendering. A null or empty list still gives a report with
        /// header and footer but no sections. An abstimmkreisToPrint of 0 or less keeps every
        /// circle, while a positive value keeps only the circle with that number.
        /// </summary>
        public static XamlReport CreateAbstimmungsReport(IList<KontoDisplayModel> results, int abstimmkreisToPrint)
        {
            // Page header and footer templates are embedded resources of this assembly, found
            // under the namespace below. Assembly.Load throws if the assembly cannot be found.
            var assembly = Assembly.Load("Vallalia.Kontenblatt.Data");
            const string resourceName = "Vallalia.Rechnungswesen.Kontenblatt.Data.Resources";

            var report = new XamlReport()
            {
                ReportName = "Abstimmung",
                CreatorName = null,
                AllowEmptyCreation = true
            };
            
            report.PageHeader = new XamlPageHeader(report)
            {
                XamlContentTemplate = XamlTemplateLoader.GetXamlPrintTemplate(assembly, resourceName, "AbstimmungPageHeader")
            };
            report.PageFooter = new XamlPageFooter(report)
            {
                XamlContentTemplate = XamlTemplateLoader.GetXamlPrintTemplate(assembly, resourceName, "AbstimmungPageFooter")
            };
            // Header
            var header = Vallalia.Rechnungswesen.Kontenblatt.Data.Properties.Resources.AbstimmungTableHeader;
            // Table header and group templates come from the typed resource class rather than the
            // template loader, and every section below shares them.
            var group = Vallalia.Rechnungswesen.Kontenblatt.Data.Properties.Resources.AbstimmungTableGroup;

            // These keep their empty values, and the clerk number keeps 0, when results is null or
            // empty, so the providers then receive empty strings.
            var mandantName = string.Empty;
            var mandantNummer = string.Empty;
            var kontoName = string.Empty;
            var kontoNummer = string.Empty;
            var anzeigeEnde = string.Empty;
            var sbName = string.Empty;
            var sbNummer = 0;
            
            if (results != null)
            {
                foreach (var kontoDisplayModel in results)
                {
                    // Each pass overwrites these values, so with several accounts the providers
                    // get the data of the last account in the list.
                    mandantName = kontoDisplayModel.Kontoblatt.MandantName;
                    mandantNummer = kontoDisplayModel.Kontoblatt.DataModel.MandantNummer.ToString();
                    anzeigeEnde = kontoDisplayModel.Ende.ToShortDateString();
                    kontoNummer = kontoDisplayModel.DisplayNummer;
                    kontoName = kontoDisplayModel.Name;
                    sbName = kontoDisplayModel.Kontoblatt.DataModel.LoggedInSbName;
                    sbNummer = kontoDisplayModel.Kontoblatt.DataModel.LoggedInSbNummer;

                    // DataItems copies the groups into a list here, so the lazy iterator of
                    // GetDataGroupedItems runs at this point. No page break is requested between
                    // accounts.
                    var section = new XamlTableGroupedReportSection<AbstimmungGroupModel, AbstimmungItemModel>(report)
                    {
                        Header = new XamlSectionHeader(report)
                        {
                            Name = "Kopfzeile Tabelle",
                            XamlContentTemplate = header,
                        },
                        EmptyDataText = "Keine Daten vorhanden",
                        XamlContentTemplate = group,
                        PageBreakAfter = false,
                        DataItems = new List<AbstimmungGroupModel>(GetDataGroupedItems(kontoDisplayModel, abstimmkreisToPrint))
                    };

                    report.Sections.Add(section);
                }
            }
            // ExecutionDate is taken when the report is built.
            var mainParseProvider = new DataKeyValueParseProvider();
            mainParseProvider.SetValue("MandantName", mandantName);
            mainParseProvider.SetValue("MandantNummer", mandantNummer);
            mainParseProvider.SetValue("KontoNummer", kontoNummer);
            mainParseProvider.SetValue("KontoName", kontoName);
            mainParseProvider.SetValue("AnzeigeEnde", anzeigeEnde);
            mainParseProvider.SetValue("ExecutionDate", DateTime.Now);
            report.RegisterValueParseProvider(mainParseProvider);
            
            // Clerk name and number go to a separate provider that is registered on the footer
            // rather than on the report.
            var sbParseProvider = new DataKeyValueParseProvider();
            sbParseProvider.SetValue("SachbearbeiterName", sbName);
            sbParseProvider.SetValue("SachbearbeiterNummer", sbNummer);
            report.PageFooter.RegisterValueParseProvider(sbParseProvider);

            return report;
        }

        #endregion

        #region private static Methods

        /// <summary>
        /// Holt Abstimm-Gruppenobjekt, die mehr Einträge haben, als in einer Elenmentzeile darstellbar sind, splittet das Gruppenobjekt
        /// </summary>
        private static IEnumerable<AbstimmungGroupModel> GetDataGroupedItems(KontoDisplayModel kontoDisplayModel, int abstimmkreisToPrint)
        {
            // An account without reconciliation marks gives no groups, even if its circles hold
            // postings, so its section gets an empty list.
            if (kontoDisplayModel.Abstimmkennzeichen.Count == 0)
            {
                yield break;
            }

            // Every circle that passes the filter yields at least one group, even an empty one,
            // because the final yield is unconditional.
            foreach (var kreisModel in kontoDisplayModel.AbstimmModel.AbstimmKreise)
            {
                if (abstimmkreisToPrint > 0 && kreisModel.Nummer != abstimmkreisToPrint)
                    continue;

                var group = new AbstimmungGroupModel() { GroupName = string.Format("Abstimmkreis {0}", kreisModel.Nummer) };
                // The limit is the number of Buchung entries in the circle. Entries of other types
                // are ignored here and in GetDataItems alike.
                var elementsPerRow = kreisModel.Buchungen.OfType<Buchung>().ToList().Count;
                var numberElements = 0;
                foreach (var item in GetDataItems(kreisModel))
                {
                    // When the counter passes the limit, the filled group is emitted and a new
                    // group with the same name starts. The current item goes into the new group,
                    // and its counter restarts at zero.
                    if (++numberElements > elementsPerRow)
                    {
                        yield return group;

                        group = new AbstimmungGroupModel() { GroupName = string.Format("Abstimmkreis {0}", kreisModel.Nummer) };
                        elementsPerRow = kreisModel.Buchungen.OfType<Buchung>().ToList().Count;
                        numberElements = 0;
                    }

                    group.Items.Add(item);
                }

                yield return group;
            }
        }

        /// <summary>
        /// Liest die Datenobjekte in einer Sequenz ein
        /// </summary>
        private static List<AbstimmungItemModel> GetDataItems(AbstimmKreisModel abstimmKreis)
        {
            var result = new List<AbstimmungItemModel>();
            var buchungen = abstimmKreis.Buchungen.OfType<Buchung>().ToList();
            foreach (var buchung in buchungen)
            {
                // BuchungsSaldo treats a missing amount as zero. For example, Soll 150 with no
                // Haben gives 150, and Haben 40 with no Soll gives -40. Saldo is copied unchanged
                // from AltSaldo.
                var item = new AbstimmungItemModel()
                {
                    Abstimmkennzeichen = buchung.AbstimmKennzeichen.ToString(),
                    Erfassungsnummer = buchung.ErfassungsNummer.ToString(),
                    Soll = buchung.BetragSoll,
                    Haben = buchung.BetragHaben,
                    BuchungsSaldo = (buchung.BetragSoll ?? 0) - (buchung.BetragHaben ?? 0),
                    Saldo = buchung.AltSaldo,
                    Steuerschluessel = buchung.SteuerSchluesselNummer.ToString(),
                    Gegenkonto = buchung.GegenKontoNummer,
                    Belegnummer = buchung.BelegNummer,
                    Datum = buchung.Datum.ToShortDateString(),
                    Erfassungstext = buchung.ErfassungsText,
                    Bereich = ConvertAbstimmBereich(buchung.AbstimmBereich),
                    Sb = buchung.AbstimmSb,
                    Zeitraum = buchung.WirtschaftsJahr.ShortName
                };
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Null and any unlisted enum value give an empty string.
        /// </summary>
        private static string ConvertAbstimmBereich(BuchungBilanzTypen? abstimmBereich)
        {
            if (abstimmBereich != null)
            {
                switch (abstimmBereich)
                {
                    case BuchungBilanzTypen.Finanzbuchhaltung:
                        return "Fibu";
                    case BuchungBilanzTypen.Hauptbuch:
                        return "HR";
                    case BuchungBilanzTypen.Steuerrecht:
                        return "SR";
                }
            }

            return string.Empty;
        }

        #endregion // private static Methods
    }
}
