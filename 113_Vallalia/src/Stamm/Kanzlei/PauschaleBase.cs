using System;
using System.Collections.Generic;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Stammsatz einer Pauschale (Tabelle Pauschale): ein wiederkehrend abgerechneter Artikel eines Mandanten.
    /// Aus den Aufrufern (PauschalenManager in 113 und 073) geschrieben.
    /// </summary>
    [Serializable]
    public class PauschaleBase
    {
        private readonly List<PauschalenErloesAnteil> erloesAufteilung = new List<PauschalenErloesAnteil>();

        /// <summary>Nummer des Satzes; 0, solange er nicht gespeichert ist.</summary>
        public int ID { get; set; }

        public string Adresscode { get; set; }

        public uint Kundennummer { get; set; }

        public string ArtikelNummer { get; set; }

        /// <summary>Der Artikel zu <see cref="ArtikelNummer"/>, sofern er mitgeladen wurde und eine Pauschalgebühr ist.</summary>
        public PauschalGebuehr Artikel { get; set; }

        /// <summary>Nächster Abrechnungstermin (Spalte NaechsterTermin).</summary>
        public DateTime FaelligAm { get; set; }

        public DateTime EndeDatum { get; set; }

        public PauschalenIntervall Intervall { get; set; }

        public ZeitraumBerechnungsMethoden ZeitraumMethode { get; set; }

        /// <summary>Beginn des Zeitraums bei manueller Zeitraumberechnung.</summary>
        public DateTime ManZRBeginn { get; set; }

        public bool FestBetrag { get; set; }

        public MengenVerrechnungsMethoden MengenVerrechnung { get; set; }

        public bool FesteMenge { get; set; }

        /// <summary>Betrag bis <see cref="Datum2"/> (Spalte Betrag1).</summary>
        public decimal DefaultBetrag { get; set; }

        /// <summary>Betrag ab <see cref="Datum2"/>.</summary>
        public decimal Betrag2 { get; set; }

        public DateTime Datum2 { get; set; }

        /// <summary>Betrag ab <see cref="Datum3"/>.</summary>
        public decimal Betrag3 { get; set; }

        public DateTime Datum3 { get; set; }

        public decimal Menge { get; set; }

        public uint Kostenstelle { get; set; }

        public uint Kostentraeger { get; set; }

        /// <summary>Nummer der Bankverbindung für Lastschrift oder Abbuchung.</summary>
        public int BankID { get; set; }

        public PauschaleAbrechnungsform Abrechnung { get; set; }

        /// <summary>
        /// Spalte RechnungLastschrift zu <see cref="Abrechnung"/>: 0 Lastschrift/Abbuchung, 1 Rechnung,
        /// 2 LS-/AB-Rechnung (die Umkehrung von PauschalenManager.GetARForm).
        /// </summary>
        public int RechnungLastschrift
        {
            get
            {
                bool rechnung = (Abrechnung & PauschaleAbrechnungsform.Rechnung) != 0;
                bool einzug = (Abrechnung & (PauschaleAbrechnungsform.Lastschrift | PauschaleAbrechnungsform.Abbuchung)) != 0;
                if (rechnung)
                    return einzug ? 2 : 1;
                if (einzug)
                    return 0;
                return -1; // guess: Undefined is stored as a value GetARForm reads back as Undefined
            }
        }

        /// <summary>Spalte Abbuchung zu <see cref="Abrechnung"/>: wahr bei Abbuchung und AB-Rechnung.</summary>
        public bool Abbuchung
        {
            get { return (Abrechnung & PauschaleAbrechnungsform.Abbuchung) != 0; }
        }

        /// <summary>Bezeichnung der Pauschale.</summary>
        public string Text { get; set; }

        /// <summary>Kurztext für den Zahlungsverkehr.</summary>
        public string ClearingText { get; set; }

        /// <summary>Code des Auftrags (Spalte Auftrag).</summary>
        public string Auftragscode { get; set; }

        public string AbrechnungFuer { get; set; }

        public DateTime ErstelltAm { get; set; }

        public uint ErstelltVon { get; set; }

        public float Rabatt { get; set; }

        /// <summary>Aufteilung des Erlöses auf Sachbearbeiter.</summary>
        public List<PauschalenErloesAnteil> ErloesAufteilung
        {
            get { return erloesAufteilung; }
        }

        /// <summary>Wahr, wenn die Pauschale schon einmal abgerechnet wurde.</summary>
        public bool InUse { get; set; }
    }
}
