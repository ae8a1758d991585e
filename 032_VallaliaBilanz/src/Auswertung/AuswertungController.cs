/*
 * Builds a report for a client number and a balance-sheet structure as a C1 print document, and
 * can turn it into an RTF string. GeneriereAuswertungRTFEx calls GeneriereAuswertungDoc, exports
 * the finished document into a memory stream, reads that stream back as text, and hands it to
 * TxControlHelper.FormatC1Rtf. GeneriereAuswertungDoc picks a renderer from the report type, then
 * shifts tables right and generates the pages. Both methods switch off the static, process-wide
 * C1PrintDocument.UsePrinterForDefaultPageSettings flag and restore the saved value in finally.
 * Because the calls nest, the outer call's saved value is the one that survives.
 */
using System.Diagnostics;
using System.Drawing.Printing;

using C1.C1Preview;

using Vallalia.Kanzlei.Interface;
using Vallalia.Kanzlei.Logging;
using Vallalia.KanzleiBase.Tools;
using Vallalia.Stamm;
using Vallalia.Bilanz.Auswertung;

namespace Vallalia.Bilanz.Auswertung
{
    public static class AuswertungController
    {
        /// <summary>
        /// Same as GeneriereAuswertungRTFEx with no text control (null).
        /// </summary>
        public static string GeneriereAuswertungRTF(string wmdrive, uint mandantNr, uint bilanzGliederung, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            return GeneriereAuswertungRTFEx(wmdrive, mandantNr, bilanzGliederung, auswertungsEinstellungen, null);
        }

        public static string GeneriereAuswertungRTFEx(string wmdrive, uint mandantNr, uint bilanzGliederung, AuswertungsEinstellungen auswertungsEinstellungen, Kanzlei.Text.ITxServerTextControl txControl)
        {
            // Writes the page settings to the trace output before anything is built.
            Trace.WriteLine(string.Empty);
            Trace.WriteLine("-----------------------------");
            Trace.WriteLine("        PageSettings");
            Trace.WriteLine("-----------------------------");
            Trace.WriteLine(string.Empty);
            Trace.WriteLine(auswertungsEinstellungen.PageSettings);
            Trace.WriteLine(string.Empty);
            Trace.WriteLine("-----------------------------");
            Trace.WriteLine(string.Empty);

            string ergebnis = string.Empty;

            // Saved here and restored in finally, so the static flag is reset even when generation
            // or export throws.
            bool usePrinterForDefaultPageSettings = C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings;
            C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            try
            {
                using (C1.C1Preview.C1PrintDocument doc = GeneriereAuswertungDoc(wmdrive, mandantNr, bilanzGliederung, auswertungsEinstellungen))
                {
                    // Receives the already generated document before it is exported.
                    Vallalia.Bilanz.Tools.TxControlHelper.CheckTx20NewPages(txControl, doc, auswertungsEinstellungen);

                    // ShowOptions is off so the export runs without an options dialog.
                    var exp = (C1.C1Preview.Export.RtfExporter)((C1.C1Preview.Export.ExportProvider)C1.C1Preview.Export.ExportProviders.RtfExportProvider).NewExporter();
                    exp.ShowOptions = false;
                    exp.FixedPositioning = true;
                    exp.Document = doc;
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        exp.Export(stream);
                        // Rewinds after writing; without this ReadToEnd would start at the end and
                        // return an empty string.
                        stream.Position = 0;
                        using (System.IO.StreamReader stringReader = new System.IO.StreamReader(stream))
                        {
                            ergebnis = stringReader.ReadToEnd();
                        }
                    }
                    // Clears the content before the using block disposes the document.
                    doc.Clear();
                }
            }
            finally
            {
                C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = usePrinterForDefaultPageSettings;
            }

            // Not reached if building or exporting throws; the exception propagates to the caller.
            return Vallalia.Bilanz.Tools.TxControlHelper.FormatC1Rtf(txControl, auswertungsEinstellungen, ergebnis);
        }


        /// <summary>
        /// Returns a generated document that the caller owns and must dispose. If any step throws,
        /// the document is disposed here and the exception is rethrown.
        /// </summary>
        public static C1.C1Preview.C1PrintDocument GeneriereAuswertungDoc(string wmdrive, uint mandantNr, uint bilanzGliederung, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            bool usePrinterForDefaultPageSettings = C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings;
            C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = false;

            C1.C1Preview.C1PrintDocument printDocument = null;
            try
            {
                printDocument = new C1.C1Preview.C1PrintDocument();
                // With these delimiters, tags in text are written as #:Name:#.
                printDocument.TagOpenParen = "#:";
                printDocument.TagCloseParen = ":#";

                switch (auswertungsEinstellungen.AuswertungsTyp)
                {
                    case Auswertung.TKontenBilanz:
                        // Changes the caller's settings object, so it still holds Aktiva | Passiva
                        // after this call returns.
                        auswertungsEinstellungen.BilanzBereich = BilanzBereich.Aktiva | BilanzBereich.Passiva; // Korrektur der Bereich, wegen der F2 - Darstellung
                        break;

                    default:
                        break;
                }

                if (auswertungsEinstellungen.PageSettings != null)
                {
                    // Cloned so the caller's PageSettings stay unchanged. PaperSize is in
                    // hundredths of an inch and describes the sheet upright. Cutting the height in
                    // landscape and the width in portrait therefore always narrows the printed
                    // width by 0.1 inch, for example 827 to 817.
                    PageSettings ps = (PageSettings)auswertungsEinstellungen.PageSettings.Clone();
                    if (ps.Landscape == true)
                    {
                        ps.PaperSize = new PaperSize("Custom", ps.PaperSize.Width, ps.PaperSize.Height - 10);
                    }
                    else
                    {
                        ps.PaperSize = new PaperSize("Custom", ps.PaperSize.Width - 10, ps.PaperSize.Height);
                    }
                    printDocument.PageLayout.PageSettings = new C1PageSettings(ps);
                }

                // For a report type with no case here, nothing is rendered, but the document is
                // still generated and returned.
                switch (auswertungsEinstellungen.AuswertungsTyp)
                {
                    case Auswertung.BilanzGliederung:
                    case Auswertung.Kontenausweis:
                    case Auswertung.TKontenBilanz:
                        BilanzAuswertung bilanzAuswertung = GeneriereAuswertung(
                            wmdrive, mandantNr,
                            bilanzGliederung, auswertungsEinstellungen);

                        if (auswertungsEinstellungen.AuswertungsTyp == Auswertung.TKontenBilanz)
                        {
                            Vallalia.Bilanz.Auswertung.TKontenBilanzManager.Render(auswertungsEinstellungen, bilanzAuswertung, printDocument);
                        }
                        else
                        {
                            Vallalia.Bilanz.Auswertung.NBilanzManager.Render(auswertungsEinstellungen, bilanzAuswertung, printDocument);
                        }
                        break;

                    case Auswertung.Anlagespiegel:
                        Vallalia.Bilanz.Auswertung.Afa.AfaDruckManager.Render(wmdrive, auswertungsEinstellungen, printDocument, mandantNr, bilanzGliederung);
                        break;
                }

                // Adds an empty first column IndentLeft millimetres wide to each table that is a
                // direct child of the body. For example, 15 gives a 15 mm column; nested tables
                // are not changed.
                if (auswertungsEinstellungen.IndentLeft > 0) // Tabelle um x mm nach rechts verschieben.
                {
                    Unit columnWidth = new Unit(auswertungsEinstellungen.IndentLeft, C1.C1Preview.UnitTypeEnum.Mm);
                    foreach (RenderObject ro in printDocument.Body.Children)
                    {
                        RenderTable rt = ro as RenderTable;
                        if (rt != null)
                        {
                            rt.Cols.Insert(0);
                            rt.Cols[0].Width = columnWidth;
                        }
                    }
                }

                // Runs after the indent columns are added, so page layout already includes them.
                printDocument.Generate();

                return printDocument;
            }
            catch
            {
                if (printDocument != null)
                {
                    printDocument.Dispose();
                }
                throw;
            }
            finally
            {
                C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = usePrinterForDefaultPageSettings;
            }
        }

        /// <summary>
        /// Passes the arguments on to BilanzAuswertungManager.GetAuswertung in that method's
        /// parameter order.
        /// </summary>
        public static BilanzAuswertung GeneriereAuswertung(
            string wmdrive,
            uint mandantNr,
            uint bilanzGliederung,
            AuswertungsEinstellungen auswertungsEinstellungen)
        {
            return BilanzAuswertungManager.GetAuswertung(auswertungsEinstellungen, wmdrive, mandantNr, bilanzGliederung);
        }
    }
}
