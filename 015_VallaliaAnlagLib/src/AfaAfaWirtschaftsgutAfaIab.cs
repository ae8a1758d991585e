using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Zuordnung eines Investitionsabzugsbetrags (IAB) zu einem Wirtschaftsgut der Anlagenbuchhaltung, mit den
    /// IAB-Buchungen der Zuordnung. Aus den Aufrufern abgeleitet.
    /// </summary>
    [Serializable]
    public partial class AfaAfaWirtschaftsgutAfaIab : AfaWirtschaftsgutAfaIab
    {
        private AfaWirtschaftsgut afaWirtschaftsgut;
        private readonly AfaAfaIabBuchungCollection buchungen = new AfaAfaIabBuchungCollection();
        private readonly List<AfaWirtschaftsgut> schwesterWirtschaftsgueter = new List<AfaWirtschaftsgut>();

        public AfaAfaWirtschaftsgutAfaIab()
        {
        }

        /// <summary>
        /// Neue Zuordnung aus einem (temporären) IAB-Wirtschaftsgut: der IAB übernimmt Bezeichnung, Nummer und den
        /// Zeitraum der Bildung (den Anschaffungszeitraum) des Wirtschaftsguts.
        /// </summary>
        public AfaAfaWirtschaftsgutAfaIab(AfaWirtschaftsgut wirtschaftsgut)
        {
            AfaAfaIab iab = new AfaAfaIab(wirtschaftsgut.StammMandant)
            {
                Bezeichnung = wirtschaftsgut.Bezeichnung,
                Nummer = wirtschaftsgut.Nummer,
            };
            iab.GebildetInZeitraum = wirtschaftsgut.Anschaffungszeitraum;
            this.AfaIab = iab;
            this.Mandant = wirtschaftsgut.StammMandant;
            this.Wirtschaftsgut = wirtschaftsgut;
            this.afaWirtschaftsgut = wirtschaftsgut;
        }

        /// <summary>Das zugeordnete Wirtschaftsgut; setzt auch die gespeicherte WirtschaftsgutId.</summary>
        public AfaWirtschaftsgut AfaWirtschaftsgut
        {
            get { return afaWirtschaftsgut; }
            set
            {
                afaWirtschaftsgut = value;
                if (value != null && WirtschaftsgutId != value.Id)
                    WirtschaftsgutId = value.Id;
            }
        }

        /// <summary>Der zugeordnete IAB.</summary>
        public AfaAfaIab AfaIab
        {
            get { return Iab as AfaAfaIab; }
            set { Iab = value; }
        }

        /// <summary>Die IAB-Buchungen dieser Zuordnung.</summary>
        public AfaAfaIabBuchungCollection Buchungen
        {
            get { return buchungen; }
        }

        /// <summary>Die anderen Wirtschaftsgüter, denen derselbe IAB zugeordnet ist.</summary>
        public List<AfaWirtschaftsgut> SchwesterWirtschaftsgueter
        {
            get { return schwesterWirtschaftsgueter; }
        }

        public long Nummer
        {
            get { return AfaIab != null ? AfaIab.Nummer : 0L; }
        }

        /// <summary>Das Anschaffungsdatum des zugeordneten Wirtschaftsguts; null ohne Wirtschaftsgut.</summary>
        public DateTime? Anschaffungsdatum
        {
            get { return afaWirtschaftsgut != null ? afaWirtschaftsgut.Anschaffungsdatum : (DateTime?)null; }
        }

        /// <summary>Das Ende des Zeitraums, in dem der IAB gebildet wurde; DateTime.MinValue ohne Zeitraum.</summary>
        public DateTime GebildetInZeitraumEnde
        {
            get { return AfaIab != null && AfaIab.GebildetInZeitraum != null ? AfaIab.GebildetInZeitraum.Ende : DateTime.MinValue; }
        }

        /// <summary>Übernimmt die Wirtschaftsgüter derselben IAB-Zuordnung außer dem eigenen.</summary>
        public void AddSisterWirtschaftsgueter(IEnumerable<AfaWirtschaftsgut> wirtschaftsgueter)
        {
            foreach (AfaWirtschaftsgut wg in wirtschaftsgueter)
            {
                if (wg == null || ReferenceEquals(wg, afaWirtschaftsgut) || (wg.Id != 0L && wg.Id == WirtschaftsgutId))
                    continue;
                if (!schwesterWirtschaftsgueter.Contains(wg))
                    schwesterWirtschaftsgueter.Add(wg);
            }
        }

        /// <summary>
        /// Nach einer Änderung der AHK: die Minderungsbuchungen dieser Zuordnung im Zeitraum übernehmen den Betrag der
        /// Fibu-Buchung als manuellen Betrag.
        /// </summary>
        public void UpdateNachAhkAenderung(AfaZeitraum zr, AfaBuchungEStG neueBuchung, AfaAccessFibuBuchung fibuBuchung)
        {
            foreach (AfaAfaIabBuchung buchung in buchungen.FindAllPerBuchungsartImZeitraum(AfaIabBuchungsart.Minderung, zr.Beginn, zr.Ende))
            {
                buchung.BetragManuell = fibuBuchung.Betrag;
                buchung.UseManualValue = true;
            }
        }

        /// <summary>Der gültige Betrag einer IAB-Buchung: der manuelle, wenn er gewählt ist, sonst der berechnete.</summary>
        internal static decimal GetBetrag(AfaIabBuchung buchung)
        {
            return buchung.UseManualValue ? buchung.BetragManuell : buchung.BetragBerechnet;
        }
    }
}
