/*
 * Builds a financial report as a C1 print document and can turn it into RTF text.
 * GeneriereAuswertungDoc fetches the report data through GeneriereAuswertung and picks a renderer
 * by report type. It then optionally adds a left indent column to the tables and generates the
 * layout. GeneriereAuswertungRTFEx builds that document, exports it into memory as RTF and passes
 * the text to TxControlHelper for final formatting. Both builders clear the process-wide
 * UsePrinterForDefaultPageSettings flag while they run and restore it in a finally block.
 */
namespace Vallalia.Bilanz.Auswertung2
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using Bilanz.Tools;
    using Vallalia.Anlag.Lib;
    using Vallalia.Kanzlei.Text;
    using Vallalia.Kanzlei.Text.C1Connector;
    using Vallalia.OpenEurPlaCompanion.Interfaces;
    using Vallalia.Rechnungswesen;
    // using Vallalia.Rechnungswesen.Konten; // other version: namespace not in this build, nothing here uses it
    // using Vallalia.Rechnungswesen.Models.DTOs; // other version: namespace not in this build, nothing here uses it
    // using Vallalia.Rechnungswesen.Models.DTOs.Stammdaten; // other version: namespace not in this build, nothing here uses it
    // using Vallalia.Rechnungswesen.Models.DTOs.Vorjahreszahlen; // other version: namespace not in this build, nothing here uses it
    // using Vallalia.Rechnungswesen.Models.Utils; // other version: namespace not in this build, nothing here uses it
    using Vallalia.Rechnungswesen.Translations;
    using DrariRia;
    using C1.C1Preview;
    using C1.C1Preview.Export;
    using DataRow = System.Data.DataRow;
    using Size = System.Drawing.Size;

    /// <summary>
    /// Auswertungserstellung
    /// </summary>
    public static class AuswertungController
    {
        /// <summary>
        /// Passes null for the text control, so TxControlHelper receives no control in both of its
        /// calls.
        /// </summary>
        public static string GeneriereAuswertungRTF(ManagerPool mp, GliederungCalculator bilanzGliederung, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            return GeneriereAuswertungRTFEx(mp, bilanzGliederung, auswertungsEinstellungen, null);
        }

        /// <summary>
        /// Returns the formatted RTF string; the intermediate C1 document is created, exported and
        /// disposed inside this call.
        /// </summary>
        public static string GeneriereAuswertungRTFEx(ManagerPool mp, GliederungCalculator bilanzGliederung, AuswertungsEinstellungen auswertungsEinstellungen, ITxServerTextControl txControl)
        {
            if (mp == null)
            {
                throw new ArgumentNullException(nameof(mp));
            }

            if (bilanzGliederung == null)
            {
                throw new ArgumentNullException(nameof(bilanzGliederung));
            }

            if (auswertungsEinstellungen == null)
            {
                throw new ArgumentNullException(nameof(auswertungsEinstellungen));
            }

            // Writes the incoming page settings to the trace listeners, framed by separator lines,
            // before any document is built.
            Trace.WriteLine(string.Empty);
            Trace.WriteLine("-----------------------------");
            Trace.WriteLine("        PageSettings");
            Trace.WriteLine("-----------------------------");
            Trace.WriteLine(string.Empty);
            Trace.WriteLine(auswertungsEinstellungen.PageSettings);
            Trace.WriteLine(string.Empty);
            Trace.WriteLine("-----------------------------");
            Trace.WriteLine(string.Empty);

            string result = string.Empty;

            // The flag is static and shared. The nested call to GeneriereAuswertungDoc saves false
            // and restores false, and this outer finally then puts back the caller's original
            // value.
            bool oldUsePrinterForDefaultPageSettings = C1PrintDocument.UsePrinterForDefaultPageSettings;
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;

            try
            {
                using (var doc = GeneriereAuswertungDoc(mp, bilanzGliederung, auswertungsEinstellungen))
                {
                    // Runs on the already generated document before the export, so anything it
                    // changes is included in the RTF.
                    TxControlHelper.CheckTx20NewPages(txControl, doc, auswertungsEinstellungen);
                    var rtfExporter = (RtfExporter)ExportProviders.RtfExportProvider.NewExporter();
                    // Exports without showing an options dialog, using the settings set here.
                    rtfExporter.ShowOptions = false;
                    rtfExporter.FixedPositioning = true;
                    rtfExporter.Document = doc;
                    using (var ms = new MemoryStream())
                    {
                        rtfExporter.Export(ms);
                        // The stream must be rewound after writing, or ReadToEnd would start at
                        // the end and return an empty string.
                        ms.Position = 0;
                        using (var sr = new StreamReader(ms))
                        {
                            result = sr.ReadToEnd();
                        }
                    }

                    // Clears the document content once its RTF text has been read, before the
                    // using block disposes it.
                    doc.Clear();
                }
            }
            finally
            {
                C1PrintDocument.UsePrinterForDefaultPageSettings = oldUsePrinterForDefaultPageSettings;
            }

            // Format result
            return TxControlHelper.FormatC1Rtf(txControl, auswertungsEinstellungen, result);
        }

        /// <summary>
        /// Returns a generated document that the caller must dispose. If any step throws, the
        /// document is disposed here and the exception is rethrown.
        /// </summary>
        public static C1PrintDocument GeneriereAuswertungDoc(ManagerPool mp, GliederungCalculator bilanzGliederung, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            if (mp == null)
            {
                throw new ArgumentNullException(nameof(mp));
            }

            if (bilanzGliederung == null)
            {
                throw new ArgumentNullException(nameof(bilanzGliederung));
            }

            if (auswertungsEinstellungen == null)
            {
                throw new ArgumentNullException(nameof(auswertungsEinstellungen));
            }

            bool oldUsePrinterForDefaultPageSettings = C1PrintDocument.UsePrinterForDefaultPageSettings;
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            C1PrintDocument doc = null;

            try
            {
                doc = new C1PrintDocument();
                // Sets the delimiters for C1 tag placeholders, so a tag in the content has to be
                // written as #:name:#.
                doc.TagOpenParen = "#:";
                doc.TagCloseParen = ":#";

                // A T-account balance sheet always shows both sides. This overwrites the caller's
                // BilanzBereich on the passed settings object, and the change persists after the
                // call.
                if (auswertungsEinstellungen.AuswertungsTyp == Auswertung.TKontenBilanz)
                {
                    auswertungsEinstellungen.BilanzBereich = BilanzBereich.Aktiva | BilanzBereich.Passiva;
                }

                if (auswertungsEinstellungen.PageSettings != null)
                {
                    // Works on a clone so that shrinking the paper size leaves the caller's
                    // PageSettings unchanged.
                    var pageSettings = (PageSettings)auswertungsEinstellungen.PageSettings.Clone();

                    // PaperSize is given in portrait dimensions and hundredths of an inch. Taking
                    // 20 from the height in landscape, or from the width in portrait, narrows the
                    // printable width by 0.2 inch. For example, a portrait 827 x 1169 paper
                    // becomes 807 x 1169.
                    if (pageSettings.Landscape)
                    {
                        pageSettings.PaperSize = new PaperSize("Custom", pageSettings.PaperSize.Width, pageSettings.PaperSize.Height - 20);
                    }
                    else
                    {
                        pageSettings.PaperSize = new PaperSize("Custom", pageSettings.PaperSize.Width - 20, pageSettings.PaperSize.Height);
                    }

                    doc.PageLayout.PageSettings = new C1PageSettings(pageSettings);
                }

                // Any report type not listed below adds no content; the document is still
                // generated and returned empty.
                switch (auswertungsEinstellungen.AuswertungsTyp)
                {
                    case Auswertung.BilanzGliederung: // other version: BilanzaufstellungMitVorjahreszahlen
                    case Auswertung.Kontenausweis: // other version: BilanzaufstellungOhneVorjahreszahlen
                    case Auswertung.TKontenBilanz:
                        {
                            var auswertung = GeneriereAuswertung(mp, bilanzGliederung, auswertungsEinstellungen);

                            // T-account balance sheets go to TKontenBilanzManager;
                            // BilanzGliederung and Kontenausweis share NBilanzManager.
                            switch (auswertungsEinstellungen.AuswertungsTyp)
                            {
                                case Auswertung.TKontenBilanz:
                                    TKontenBilanzManager.Render(auswertungsEinstellungen, auswertung, doc);
                                    break;
                                default:
                                    NBilanzManager.Render(auswertungsEinstellungen, auswertung, doc);
                                    break;
                            }
                            break;
                        }

                    case Auswertung.Anlagespiegel:
                        {
                            // Uses the same data retrieval as the balance reports but renders it
                            // with the Afa print manager.
                            var reportAuswertung = GeneriereAuswertung(mp, bilanzGliederung, auswertungsEinstellungen);

                            Afa.AfaDruckManager.Render(auswertungsEinstellungen, reportAuswertung, doc);
                            break;
                        }
                }

                // IndentLeft is in millimetres. For example, 15 inserts a blank 15 mm first column
                // ahead of the existing ones. Only RenderTable objects that are direct children of
                // the body get this column; other objects and nested tables are not shifted.
                if (auswertungsEinstellungen.IndentLeft > 0)
                {
                    var indent = new Unit(auswertungsEinstellungen.IndentLeft, UnitTypeEnum.Mm);

                    foreach (object obj in doc.Body.Children)
                    {
                        var table = obj as RenderTable;
                        if (table != null)
                        {
                            table.Cols.Insert(0);
                            table.Cols[0].Width = indent;
                        }
                    }
                }

                // Lays out the document only after all content and indent columns have been added.
                doc.Generate();
                return doc;
            }
            catch
            {
                // doc is still null if the constructor itself failed.
                doc?.Dispose();
                throw;
            }
            finally
            {
                C1PrintDocument.UsePrinterForDefaultPageSettings = oldUsePrinterForDefaultPageSettings;
            }
        }

        /// <summary>
        /// Repeats the argument checks and then hands the work to BilanzAuswertungManager, whose
        /// result both rendering branches consume.
        /// </summary>
        private static BilanzAuswertung GeneriereAuswertung(ManagerPool mp, GliederungCalculator bilanzGliederung, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            if (mp == null)
            {
                throw new ArgumentNullException(nameof(mp));
            }

            if (bilanzGliederung == null)
            {
                throw new ArgumentNullException(nameof(bilanzGliederung));
            }

            if (auswertungsEinstellungen == null)
            {
                throw new ArgumentNullException(nameof(auswertungsEinstellungen));
            }

            return BilanzAuswertungManager.GetAuswertung(mp, bilanzGliederung, auswertungsEinstellungen);
        }
    }
}
