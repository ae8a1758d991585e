/*
 * Holds the partners of one company in insertion order and computes a partner's share either from
 * its own Zaehler/Nenner values or from its capital relative to the summed capital of all
 * partners, as chosen by BerechnungsArt. The stichtag method finds the share in force on a date;
 * the period method walks the sorted change dates of all partners, takes the stichtag share at
 * each date and weights it by interval length through Gesellschafter.CalcZaehlerNenner. Partners
 * are located by Nummer through GetIndex, which stores the searched number in a field read by the
 * FindIndex predicate.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Collection aller Gesellschafter
    /// </summary>
    [Serializable]
    public class GesellschafterCollection : System.Collections.Generic.IEnumerable<Vallalia.Stamm.Gesellschafter>
    {
        private readonly List<Gesellschafter> list = new List<Gesellschafter>();
        /// <summary>
        /// Search key for findNummer; GetIndex sets it immediately before FindIndex runs.
        /// </summary>
        private int fNummer;
        /// <summary>
        /// Holds the enum's zero value until set; only NachZaehlerNenner is tested, and every other
        /// value selects the capital-based calculation.
        /// </summary>
        private GesellschafterBerechnungsArt berechnungsArt;


        /// <summary>
        /// Anzahl aller Gesellschafter
        /// </summary>
        public int Count
        {
            get
            {
                return list.Count;
            }
        }

        /// <summary>
        /// Zugriff auf einen Gesellschafter per Index in der Collection
        /// </summary>
        /// <param name="index">Index der Collection (Zeile)</param>
        /// <returns>Gesellschafter</returns>
        public Gesellschafter this[int index]
        {
            get
            {
                return list[index];
            }
        }

        /// <summary>
        /// Welcher Berechnungsart soll zur Ermittlung der Beteiligung verwendet werden
        /// </summary>
        public GesellschafterBerechnungsArt BerechnungsArt
        {
            get
            {
                return this.berechnungsArt;
            }
            set
            {
                this.berechnungsArt = value;
            }
        }

        /// <summary>
        /// Einfügen eines Gesellschafter in die Collection
        /// </summary>
        /// <param name="gesellschafter">Gesellschafter</param>
        public void Add(Gesellschafter gesellschafter)
        {
            this.list.Add(gesellschafter);
        }

        /// <summary>
        /// Löscht alle Gesellschafter aus der Collection
        /// </summary>
        public void Clear()
        {
            this.list.Clear();
        }

        /// <summary>
        /// Löschen eines Gesellschafters per Index
        /// </summary>
        /// <param name="index">Index der Collection (Zeile)</param>
        public void RemoveAt(int index)
        {
            this.list.RemoveAt(index);
        }


        /// <summary>
        /// Findet den Index eines Gesellschafters anhand seiner Nummer
        /// </summary>
        /// <param name="GesellschafterNummer"></param>
        /// <returns>Index des Gesellschafters</returns>
        public int GetIndex(int GesellschafterNummer)
        {
            fNummer = GesellschafterNummer;
            // Returns -1 when no partner has the number, and the first match when several do.
            return this.list.FindIndex(findNummer);
        }

        /// <summary>
        /// Ermittelt eine Beteiligung über einen Zeitraum.
        /// </summary>
        /// <param name="gesellschafter">Gesellschafter</param>
        /// <param name="beginn">Beginn des Zeitraums</param>
        /// <param name="ende">Ende des Zeitraum</param>
        /// <param name="zaehler">Zaehler</param>
        /// <param name="nenner">Nenner</param>
        /// <returns>True wenn die Werte erfolgreich ermittelt wurden.</returns>
        public bool GetBeteiligungByZeitraum(int gesellschafter, DateTime beginn, DateTime ende, out long zaehler, out long nenner)
        {
            zaehler = 0;
            // Outputs default to 0/1 for the early-exit paths below.
            nenner = 1;
            int index = GetIndex(gesellschafter);
            if (index < 0)
                return false;
            Gesellschafter ges = this[index];
            DateTime dVon, dBis;
            DateTime dKStart = beginn;
            long nSpecZaehler = 0;
            long nSumZaehler = 0, nSumNenner = 0;
            bool bSetzen = false;
            // Same exclusion as in Gesellschafter: deleted, or a set end date before the period
            // start.
            if (ges.Geloescht || (ges.BisDatum < beginn && ges.BisDatum > Vallalia.NullDate.Value))
                return false;
            if (ges.Beteiligungen.Count == 0)
                return false;

            if (this.BerechnungsArt == GesellschafterBerechnungsArt.NachZaehlerNenner)
                return ges.GetBeteiligungByZeitraum(dKStart, ende, out zaehler, out nenner);
            // Change dates of all non-deleted partners, not just this one, because a capital
            // change of another partner changes this partner's ratio.
            List<DateTime> list = GetBeteiligungDates();
            for (int i = 0; i < list.Count; i++)
            {
                dVon = list[i];
                // Only on the first date: if it lies after beginn, the period start moves forward
                // to it, and every later overlap test and the denominator in CalcZaehlerNenner use
                // this moved start.
                if (nSpecZaehler == 0 && dVon > dKStart)
                    dKStart = dVon;
                nSpecZaehler++;
                if (i < list.Count - 1)
                {
                    dBis = list[i + 1];
                }
                else
                {
                    DateTime d = ges.BisDatum;
                    DateTime d2 = DateTime.MaxValue;
                    // The last interval ends on the day after this partner's BisDatum, except when
                    // BisDatum is DateTime.MaxValue's date or later, where adding a day would run
                    // past the DateTime range.
                    if (d < d2.Date)
                        dBis = ges.BisDatum.AddDays(1);
                    else
                        dBis = ges.BisDatum;
                }
                if (dVon <= dBis)
                {
                    // Same three overlap cases as in Gesellschafter, measured against dKStart.
                    if ((dVon >= dKStart && dVon < ende) || 
                        (dBis > dKStart && dBis <= ende) || 
                        (dVon < dKStart && dBis > ende))
                    {
                        if (dVon < dKStart)
                            dVon = dKStart;
                        if (dBis > ende)
                            dBis = ende.AddDays(1);

                        long nZ, nN;
                        // The share is taken at the interval's start date; intervals where it
                        // cannot be computed, such as when the capital is zero, add nothing.
                        if (GetBeteiligungByDate(ges.Nummer, list[i], out nZ, out nN))
                        {
                            bSetzen = true;
                            Gesellschafter.CalcZaehlerNenner(dKStart, ende, dVon, dBis, nZ, nN, ref nSumZaehler, ref nSumNenner);
                        }
                    }
                }
            }
            if (bSetzen)
            {
                // kuerzen
                long nGGT = VallaliaMath.GetGCD(nSumZaehler, nSumNenner);
                if (nGGT > 1)
                {
                    nSumZaehler /= nGGT;
                    nSumNenner /= nGGT;
                }
                zaehler = nSumZaehler;
                nenner = nSumNenner;
                // A computed share of zero, or a zero denominator, is reported as false even
                // though the outputs already hold the values.
                if (nenner != 0 && zaehler != 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Ermittelt eine Beteiligung für einen Stichtag.
        /// </summary>
        /// <param name="gesellschafter">Gesellschafter</param>
        /// <param name="dDatum">Datum</param>
        /// <param name="zaehler">Zaehler</param>
        /// <param name="nenner">Nenner</param>
        /// <returns>True wenn die Berechnung erfolgreich war.</returns>
        public bool GetBeteiligungByDate(int gesellschafter, DateTime dDatum, out long zaehler, out long nenner)
        {
            zaehler = 0;
            nenner = 1;
            int index = GetIndex(gesellschafter);
            if (index < 0)
                return false;
            Gesellschafter ges = this[index];
            if (ges.Geloescht)
                return false;
            if (this.BerechnungsArt == GesellschafterBerechnungsArt.NachZaehlerNenner)
            {
                // The partner's own fraction from the share in force on dDatum is returned
                // unreduced; when no share is in force the method falls through to false with 0/1.
                GesellBeteiligung gb = ges.GetBeteiligungByDate(dDatum);
                if (gb != null)
                {
                    zaehler = gb.Zaehler;
                    nenner = gb.Nenner;
                    return true;
                }
            }
            else
            {
                GesellBeteiligung gb = ges.GetBeteiligungByDate(dDatum);
                if (gb == null)
                    return false;
                // Total capital of all partners in force on dDatum, this partner included.
                decimal dKapital = this.GetKapitalByDate(dDatum);
                if (dKapital > 0 && gb.Kapital > 0)
                {
                    // Convert.ToInt64 rounds the capital amounts to whole numbers, so fractions of
                    // a unit are lost. Example: 25,000 out of 100,000, reduced by a GetGCD result
                    // of 25,000, gives 1/4.
                    long nZSumme = System.Convert.ToInt64(gb.Kapital);
                    long nNSumme = System.Convert.ToInt64(dKapital);
                    // kuerzen
                    long nGGT = Vallalia.Common.VallaliaMath.GetGCD(nZSumme, nNSumme);
                    if (nGGT > 1)
                    {
                        zaehler = nZSumme / nGGT;
                        nenner = nNSumme / nGGT;
                    }
                    else
                    {
                        zaehler = nZSumme;
                        nenner = nNSumme;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gibt die Summe des Kapitals zu einem Stichtag zurück.
        /// </summary>
        /// <returns>Summe des Kapitals</returns>
        public decimal GetKapitalByDate(DateTime date)
        {
            // Deleted partners and partners whose set end date lies before date contribute
            // nothing, since their share lookup returns null.
            decimal kapital = 0;
            foreach (Gesellschafter item in this)
            {
                GesellBeteiligung gb = item.GetBeteiligungByDate(date);
                if (gb != null)
                    kapital += gb.Kapital;
            }
            return kapital;
        }

        /// <summary>
        /// Ermittelt die Datumsangaben der Beteiligungen in einer Liste.
        /// </summary>
        /// <returns>Liste mit Datumsangaben der Beteiligungen.</returns>
        public List<DateTime> GetBeteiligungDates()
        {
            return GetBeteiligungDates(null);
        }

        /// <summary>
        /// Ermittelt die Datumsangaben der Beteiligungen in einer Liste.
        /// </summary>
        /// <param name="vonGesellschaftern">Liste mit Vonwert. Es werden nur die, in dieser Liste enthaltenen, Gesellschafter berücksichtigt.</param>
        /// <returns>Liste mit Datumsangaben der Beteiligungen.</returns>
        public List<DateTime> GetBeteiligungDates(IEnumerable<int> vonGesellschaftern)
        {
            List<DateTime> list = new List<DateTime>();
            List<int> gesList = null;
            // A copy of the filter allows Contains checks; null means all partners are included.
            if (vonGesellschaftern != null)
                gesList = new List<int>(vonGesellschaftern);
            foreach (Gesellschafter ges in this)
            {
                if (gesList == null || gesList.Contains(ges.Nummer))
                {
                    if (!ges.Geloescht)
                    {
                        foreach (GesellBeteiligung bet in ges.Beteiligungen)
                        {
                            // Duplicates are skipped, so each change date appears once however
                            // many partners share it.
                            if (!list.Contains(bet.Ab))
                                list.Add(bet.Ab);
                        }
                        // einmal für den letzten Beteiligungszeitraum
                        if (ges.BisDatum < DateTime.MaxValue.Date)
                        {
                            // The day after BisDatum marks where the partner's last share stops;
                            // for a BisDatum at DateTime.MaxValue's date or later the date itself
                            // is added so the value stays inside the DateTime range.
                            if (!list.Contains(ges.BisDatum.AddDays(1)))
                                list.Add(ges.BisDatum.AddDays(1));
                        }
                        else
                        {
                            if (!list.Contains(ges.BisDatum))
                                list.Add(ges.BisDatum);
                        }
                    }
                }
            }
            // The period calculation needs ascending order, because it takes each date's successor
            // as the end of the interval.
            list.Sort(delegate(DateTime x, DateTime y)
            {
                return (x.CompareTo(y));
            });
            return list;
        }

        private bool findNummer(Gesellschafter data)
        {
            return this.fNummer == data.Nummer;
        }

        #region IEnumerable Members

        /// <summary>
        /// Interactive Enumeration
        /// </summary>
        /// <returns>enumerator</returns>
        public IEnumerator<Vallalia.Stamm.Gesellschafter> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        #endregion
    }
}
