using System;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Eine abgerechnete Pauschale (Zeile der Tabelle AbgerechnetePauschalen), ohne den Pauschalenstammsatz.
    /// Aus dem Aufrufer (PauschalenManager.LoadAbgerechnetePauschalen) geschrieben.
    /// </summary>
    [Serializable]
    public class AbgerechnetePauschaleBase
    {
        public int Id { get; set; }

        /// <summary>Nummer des Pauschalenstammsatzes.</summary>
        public int PauschaleId { get; set; }

        public DateTime AbgerechnetAm { get; set; }

        /// <summary>Sachbearbeiter, der abgerechnet hat.</summary>
        public int AbgerechnetVon { get; set; }

        public int Rechnungsnummer { get; set; }

        public int FirmenNr { get; set; }

        /// <summary>Position auf der Rechnung.</summary>
        public int Position { get; set; }

        /// <summary>Beginn des abgerechneten Zeitraums.</summary>
        public DateTime Von { get; set; }

        /// <summary>Ende des abgerechneten Zeitraums.</summary>
        public DateTime Bis { get; set; }

        /// <summary>Wahr bei einer Abschlagsrechnung (Spalte Abschlag).</summary>
        public bool IsVorschuss { get; set; }

        /// <summary>Nummer der Schlussrechnung zum Abschlag (Spalte AbschlagRechnung).</summary>
        public int SchlussRechnungNr { get; set; }

        public decimal Betrag { get; set; }

        public string ArtikelNr { get; set; }

        public string Adresscode { get; set; }

        public string Auftragscode { get; set; }

        public DateTime FaelligAm { get; set; }

        /// <summary>Umlagebetrag.</summary>
        public decimal Umlage { get; set; }
    }
}
