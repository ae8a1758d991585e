using System;
using System.Collections;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Liste der IAB-Zuordnungen (je Wirtschaftsgut oder für alle Positionen) mit den Summen ihrer IAB-Buchungen je
    /// Zeitraum. Aus den Aufrufern abgeleitet. Gelöschte Buchungen zählen in keiner Summe.
    /// </summary>
    [Serializable]
    public partial class AfaAfaWirtschaftsgutIabCollection : IEnumerable<AfaAfaWirtschaftsgutAfaIab>
    {
        private static readonly AfaIabBuchungsart[] ArtenAbzug = { AfaIabBuchungsart.IabAbzug, AfaIabBuchungsart.Abzug, AfaIabBuchungsart.Aufstockung };
        private static readonly AfaIabBuchungsart[] ArtenHinzurechnung = { AfaIabBuchungsart.IabHinzurechnung, AfaIabBuchungsart.Hinzurechnung };
        private static readonly AfaIabBuchungsart[] ArtenMinderung = { AfaIabBuchungsart.Minderung };
        private static readonly AfaIabBuchungsart[] ArtenRgm = { AfaIabBuchungsart.TeilwRgm, AfaIabBuchungsart.VollRgm };

        private readonly List<AfaAfaWirtschaftsgutAfaIab> lst = new List<AfaAfaWirtschaftsgutAfaIab>();

        public int Count
        {
            get { return lst.Count; }
        }

        /// <summary>Die erste Zuordnung, null bei leerer Liste.</summary>
        public AfaAfaWirtschaftsgutAfaIab FirstWgxIab
        {
            get { return lst.Count > 0 ? lst[0] : null; }
        }

        /// <summary>Fügt die Zuordnung hinzu, wenn sie (nach Id; ungespeicherte immer) noch nicht in der Liste steht.</summary>
        public void Add(AfaAfaWirtschaftsgutAfaIab wgIab)
        {
            if (!Exist(wgIab))
                lst.Add(wgIab);
        }

        public void AddRange(IEnumerable<AfaAfaWirtschaftsgutAfaIab> wgIabs)
        {
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in wgIabs)
                Add(wgIab);
        }

        /// <summary>True, wenn dieselbe Zuordnung oder eine mit derselben Id (ungleich 0) in der Liste steht.</summary>
        public bool Exist(AfaAfaWirtschaftsgutAfaIab wgIab)
        {
            return lst.Exists(find => ReferenceEquals(find, wgIab) || (wgIab.Id != 0L && find.Id == wgIab.Id));
        }

        /// <summary>True, wenn eine andere Zuordnung die Nummer des IAB von <paramref name="wgIab"/> trägt.</summary>
        public bool ExistNummer(AfaAfaWirtschaftsgutAfaIab wgIab)
        {
            return lst.Exists(find => !ReferenceEquals(find, wgIab) && find.IabId != wgIab.IabId && find.Nummer == wgIab.Nummer);
        }

        /// <summary>Alle Zuordnungen des IAB.</summary>
        public List<AfaAfaWirtschaftsgutAfaIab> FindAllZuordnungen(AfaAfaIab iab)
        {
            return lst.FindAll(find => ReferenceEquals(find.AfaIab, iab) || (iab.Id != 0L && find.IabId == iab.Id));
        }

        /// <summary>Die Wirtschaftsgüter aller Zuordnungen des IAB (jedes gespeicherte einmal).</summary>
        public AfaWirtschaftsgutCollection GetIabWgs(long iabId)
        {
            AfaWirtschaftsgutCollection result = new AfaWirtschaftsgutCollection();
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                if (wgIab.IabId == iabId && wgIab.AfaWirtschaftsgut != null)
                    result.Add(wgIab.AfaWirtschaftsgut);
            }
            return result;
        }

        /// <summary>Je IAB (nach IabId) die erste Zuordnung.</summary>
        public Dictionary<long, AfaAfaWirtschaftsgutAfaIab> GetUnique()
        {
            Dictionary<long, AfaAfaWirtschaftsgutAfaIab> result = new Dictionary<long, AfaAfaWirtschaftsgutAfaIab>();
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                if (!result.ContainsKey(wgIab.IabId))
                    result.Add(wgIab.IabId, wgIab);
            }
            return result;
        }

        /// <summary>Je Wirtschaftsgut (nach WirtschaftsgutId) die erste Zuordnung.</summary>
        public Dictionary<long, AfaAfaWirtschaftsgutAfaIab> GetUniqueWirtschaftsgut()
        {
            Dictionary<long, AfaAfaWirtschaftsgutAfaIab> result = new Dictionary<long, AfaAfaWirtschaftsgutAfaIab>();
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                if (!result.ContainsKey(wgIab.WirtschaftsgutId))
                    result.Add(wgIab.WirtschaftsgutId, wgIab);
            }
            return result;
        }

        /// <summary>Die Zeiträume, in denen die IAB der Liste gebildet wurden.</summary>
        public AfaZeitraumCollection GetAllGebildetInZeitraeume()
        {
            AfaZeitraumCollection result = new AfaZeitraumCollection();
            List<AfaZeitraum> gefunden = new List<AfaZeitraum>();
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                AfaZeitraum zr = wgIab.AfaIab != null ? wgIab.AfaIab.GebildetInZeitraum : null;
                if (zr != null && !gefunden.Contains(zr))
                {
                    gefunden.Add(zr);
                    result.Add(zr);
                }
            }
            return result;
        }

        #region Buchungen

        public AfaAfaIabBuchungCollection GetAllBuchungenPerBuchungsartImZeitraum(AfaIabBuchungsart buchungsart, DateTime von, DateTime bis)
        {
            AfaAfaIabBuchungCollection result = new AfaAfaIabBuchungCollection();
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
                result.AddRange(wgIab.Buchungen.FindAllPerBuchungsartImZeitraum(buchungsart, von, bis));
            return result;
        }

        public AfaAfaIabBuchungCollection GetAllBuchungenPerBuchungsarten(IEnumerable<AfaIabBuchungsart> buchungsarten)
        {
            AfaAfaIabBuchungCollection result = new AfaAfaIabBuchungCollection();
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
                result.AddRange(wgIab.Buchungen.FindAllPerBuchungsarten(buchungsarten));
            return result;
        }

        /// <summary>Summe der manuellen Beträge der Abzugsbuchungen im Zeitraum.</summary>
        public decimal GetAbzugsbetragManuellImZeitraum(DateTime von, DateTime bis)
        {
            decimal summe = 0m;
            foreach (AfaAfaIabBuchung buchung in FindBuchungen(ArtenAbzug, von, bis))
                summe += buchung.BetragManuell;
            return summe;
        }

        public decimal GetSummeAbzusgsbetragImZeitraum(DateTime von, DateTime bis)
        {
            return GetSumme(ArtenAbzug, von, bis);
        }

        public decimal GetSummeHinzurechnungsbetragImZeitraum(DateTime von, DateTime bis)
        {
            return GetSumme(ArtenHinzurechnung, von, bis);
        }

        public decimal GetSummeMinderungssbetragImZeitraum(DateTime von, DateTime bis)
        {
            return GetSumme(ArtenMinderung, von, bis);
        }

        /// <summary>
        /// Die um die IAB-Minderungen im Zeitraum geminderten AHK der zugeordneten Wirtschaftsgüter (jedes einmal,
        /// mit den AHK seiner steuerlichen Anschaffungsbuchung).
        /// </summary>
        public decimal GetSummeIabGeminderteAhkImZeitraum(DateTime von, DateTime bis)
        {
            decimal summe = 0m;
            List<AfaWirtschaftsgut> gezaehlt = new List<AfaWirtschaftsgut>();
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                AfaWirtschaftsgut wg = wgIab.AfaWirtschaftsgut;
                if (wg == null || gezaehlt.Contains(wg))
                    continue;
                gezaehlt.Add(wg);
                if (wg.AnschaffungsbuchungSb != null)
                    summe += wg.AnschaffungsbuchungSb.AHK;
            }
            return summe - GetSummeMinderungssbetragImZeitraum(von, bis);
        }

        /// <summary>
        /// Summe der Rückgängigmachungen der IAB, die von <paramref name="von"/> bis <paramref name="bis"/> gebildet
        /// wurden, gebucht bis zum Ende des aktuellen Zeitraums.
        /// </summary>
        public decimal GetSummeBetragRgmImZeitraum(DateTime von, DateTime bis, AfaZeitraum aktuellerZeitraum)
        {
            decimal summe = 0m;
            DateTime bisBuchung = aktuellerZeitraum != null ? aktuellerZeitraum.Ende : DateTime.MaxValue;
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                DateTime gebildet = wgIab.GebildetInZeitraumEnde;
                if (gebildet < von || gebildet > bis)
                    continue;
                foreach (AfaAfaIabBuchung buchung in wgIab.Buchungen.FindAllPerBuchungsartenImZeitraum(ArtenRgm, DateTime.MinValue, bisBuchung))
                {
                    if (!buchung.Geloescht)
                        summe += AfaAfaWirtschaftsgutAfaIab.GetBetrag(buchung);
                }
            }
            return summe;
        }

        #endregion Buchungen

        #region Aufteilung je Folgejahr

        /// <summary>
        /// Die Zuordnungen mit Hinzurechnungen im Zeitraum, je Folgejahr des Zeitraums nach der Bildung des IAB
        /// (1 bis 3; 0, wenn der Zeitraum keines der Folgejahre ist).
        /// </summary>
        public Dictionary<int, AfaAfaWirtschaftsgutIabCollection> SplitIabProFolgejahrHinzurechnung(AfaZeitraum zr)
        {
            return SplitProFolgejahr(zr, ArtenHinzurechnung);
        }

        /// <summary>Die Zuordnungen mit Rückgängigmachungen im Zeitraum, je Folgejahr wie bei der Hinzurechnung.</summary>
        public Dictionary<int, AfaAfaWirtschaftsgutIabCollection> SplitIabProFolgejahrRgm(AfaZeitraum zr)
        {
            return SplitProFolgejahr(zr, ArtenRgm);
        }

        private Dictionary<int, AfaAfaWirtschaftsgutIabCollection> SplitProFolgejahr(AfaZeitraum zr, AfaIabBuchungsart[] arten)
        {
            Dictionary<int, AfaAfaWirtschaftsgutIabCollection> result = new Dictionary<int, AfaAfaWirtschaftsgutIabCollection>();
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                bool hatBuchung = false;
                foreach (AfaAfaIabBuchung buchung in wgIab.Buchungen.FindAllPerBuchungsartenImZeitraum(arten, zr.Beginn, zr.Ende))
                {
                    if (!buchung.Geloescht)
                        hatBuchung = true;
                }
                if (!hatBuchung)
                    continue;
                int folgejahr = wgIab.AfaIab != null ? wgIab.AfaIab.GetFolgeJahr(zr.Ende) : 0;
                AfaAfaWirtschaftsgutIabCollection gruppe;
                if (!result.TryGetValue(folgejahr, out gruppe))
                {
                    gruppe = new AfaAfaWirtschaftsgutIabCollection();
                    result.Add(folgejahr, gruppe);
                }
                gruppe.Add(wgIab);
            }
            return result;
        }

        #endregion Aufteilung je Folgejahr

        private IEnumerable<AfaAfaIabBuchung> FindBuchungen(AfaIabBuchungsart[] arten, DateTime von, DateTime bis)
        {
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                foreach (AfaAfaIabBuchung buchung in wgIab.Buchungen.FindAllPerBuchungsartenImZeitraum(arten, von, bis))
                {
                    if (!buchung.Geloescht)
                        yield return buchung;
                }
            }
        }

        private decimal GetSumme(AfaIabBuchungsart[] arten, DateTime von, DateTime bis)
        {
            decimal summe = 0m;
            foreach (AfaAfaIabBuchung buchung in FindBuchungen(arten, von, bis))
                summe += AfaAfaWirtschaftsgutAfaIab.GetBetrag(buchung);
            return summe;
        }

        public IEnumerator<AfaAfaWirtschaftsgutAfaIab> GetEnumerator()
        {
            return lst.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return lst.GetEnumerator();
        }
    }
}
