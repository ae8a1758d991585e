using System;
using Vallalia.Anlag.Lib;
using Vallalia.Beratung.Filter;
using Vallalia.Beratung.Tabellarisch;

namespace Vallalia.Beratung
{
    // The IAB tables of the text module for the report calculator (025 ReportDataManager.IabListe), which calls them
    // without a text module: a plain Baustein gives the default font. Written from that caller; each goes to the
    // built GetIabTabelleCreator with the filter switches that select the table.
    partial class BausteinKuerzelAfaNet
    {
        /// <summary>The deductions formed or raised in the fiscal year (guess: the view of the current fiscal year only).</summary>
        internal static RtfTabellenCreator GetIabBildung(TabelleAfaNetIabs tabelle, AfaWgPositionCollection posCollection,
            DateTime beginn, DateTime ende, bool sortByNumber, bool ascending, bool showLines)
        {
            BausteinFilterAfaNet filter = CreateIabFilter(sortByNumber, ascending, showLines);
            return GetIabTabelle(tabelle, posCollection, filter, beginn, ende, true);
        }

        /// <summary>
        /// The deductions with their additions and reversals: all of them (gesamt), only those added in the fiscal year
        /// (hinzugerechnet) or only those reversed in it (rueckgaengig).
        /// </summary>
        internal static RtfTabellenCreator GetIabBildungHinzurechnungRueckgaengigmachung(TabelleAfaNetIabs tabelle, AfaWgPositionCollection posCollection,
            DateTime beginn, DateTime ende, bool gesamt, bool hinzugerechnet, bool rueckgaengig, bool sortByNumber, bool ascending, bool showLines)
        {
            BausteinFilterAfaNet filter = CreateIabFilter(sortByNumber, ascending, showLines);
            filter.GesamtansichtIab = gesamt;
            filter.HinzurechnungAktWj = hinzugerechnet;
            filter.RgmImAktWj = rueckgaengig;
            return GetIabTabelle(tabelle, posCollection, filter, beginn, ende, false);
        }

        /// <summary>The planned investments of the deductions.</summary>
        internal static RtfTabellenCreator GetIabGeplant(TabelleAfaNetIabs tabelle, AfaWgPositionCollection posCollection,
            DateTime beginn, DateTime ende, bool sortByNumber, bool ascending, bool showLines)
        {
            BausteinFilterAfaNet filter = CreateIabFilter(sortByNumber, ascending, showLines);
            filter.GeplanteInvestitionenAktWj = true;
            return GetIabTabelle(tabelle, posCollection, filter, beginn, ende, false);
        }

        private static BausteinFilterAfaNet CreateIabFilter(bool sortByNumber, bool ascending, bool showLines)
        {
            return new BausteinFilterAfaNet(BausteinKuerzelTyp.AfaNet)
            {
                SortIabByNumber = sortByNumber,
                SortAscending = ascending,
                ShowLines = showLines,
            };
        }

        private static RtfTabellenCreator GetIabTabelle(TabelleAfaNetIabs tabelle, AfaWgPositionCollection posCollection,
            BausteinFilterAfaNet filter, DateTime beginn, DateTime ende, bool nurAktWirtschaftsjahr)
        {
            if (posCollection == null)
                throw new ArgumentNullException(nameof(posCollection));
#pragma warning disable CS0618
            using (var baustein = new Baustein())
#pragma warning restore CS0618
            {
                return new BausteinKuerzelAfaNet(BausteinKuerzelTyp.AfaNet).GetIabTabelleCreator(baustein, tabelle, posCollection, filter, beginn, ende, nurAktWirtschaftsjahr);
            }
        }
    }
}
