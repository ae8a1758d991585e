using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Beinhaltet die Daten, die beim Schritt "Contaxdatenquelle auswählen"
    /// ermittelt werden (also erste Anzeige des NewWizards)
    /// </summary>
    [System.Serializable]
    public class ContaxMandant
    {
        /// <summary>
        /// Berater Nummer
        /// </summary>
        public int Berater { get; set; }

        /// <summary>
        /// Mandantennummer, die von Contax erstellt wurde.
        /// </summary>
        public int Mandantennummer { get; set; }

        /// <summary>
        /// Filiale Nummer
        /// </summary>
        public int Filialnummer { get; set; }

        /// <summary>
        /// Das Buchungsjahr, aus dem der Import erstellt worden ist.
        /// </summary>
        public int Buchungsjahr { get; set; }

        /// <summary>
        /// Das letzte Wirtschaftsjahr im Importfile mit
        /// Jahr, Beginn und Ende.
        /// </summary>
        public ContaxWirtschaftsjahr LastContaxWirtschaftsjahr { get; set; }

        /// <summary>
        /// Satzart aus dem Customisingteil der ContaxDatei
        /// </summary>
        public int Satzart { get; set; }

        /// <summary>
        /// Filled by the constructor but not exposed by any member of this class; only the asset
        /// list is reachable from outside.
        /// </summary>
        private ContaxWirtschaftsjahrCollection wirtschaftsjahre;

        private ContaxImportWirtschaftsgutCollection wirtschaftsgueter;
        /// <summary>
        /// Liste der Wirtschaftsgüter, die im Import enthalten sind.
        /// </summary>
        public ContaxImportWirtschaftsgutCollection WirtschaftsgutCollection
        {
            // Never null, because the constructor always creates the list; callers can enumerate
            // it without a null check.
            get { return wirtschaftsgueter; }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ContaxMandant()
        {
            wirtschaftsjahre = new ContaxWirtschaftsjahrCollection();
            wirtschaftsgueter = new ContaxImportWirtschaftsgutCollection();
        }

        /// <summary>
        /// Liefert die eindeutigen Inventarnummern der Wirtschaftsgüter,
        /// die aus Contax übernommen worden sind
        /// </summary>
        /// <returns></returns>
        public IEnumerable<long> GetInventarnummern()
        {
            // Yields one number per stored import asset, not per distinct number: an asset with
            // both HB and SB records appears twice.
            foreach (ContaxImportWirtschaftsgut wg in wirtschaftsgueter)
            {
                // Inventarnummer is an int here and is widened to long for the return type.
                yield return wg.Inventarnummer;
            }
        }
    }
}
