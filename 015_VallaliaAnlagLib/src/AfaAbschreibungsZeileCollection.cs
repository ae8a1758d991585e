/*
 * Holds the depreciation rows in a list and offers range queries and grouped views over them. Rows
 * with a positive Basisbuchung.Id are kept unique by that Id, while rows without a saved booking
 * are always appended. GetGruppiert and GetGruppiertMonatlich fold rows into one row per booking
 * type, period number and key date. The first row of each group serves as the accumulator that
 * AddValues sums into, so both views change the rows still held in the list. Changing
 * IsMonatsberechnung empties the list, so rows must be added after the mode is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAbschreibungsZeileCollection : IEnumerable<AfaAbschreibungsZeile>, ISupportInitialize
    {
        #region Felder
        /// <summary>
        /// Backs IsMonatsberechnung; changing it through the property discards all rows.
        /// </summary>
        bool isMonatsberechnung;

        /// <summary>
        /// Created once in the constructor and never replaced. Liste hands out this same instance,
        /// so callers that change it bypass the rules of Add.
        /// </summary>
        readonly List<AfaAbschreibungsZeile> list;
        #endregion
        #region CTOR

        public AfaAbschreibungsZeileCollection()
        {

            list = new List<AfaAbschreibungsZeile>();
        }

        #endregion

        #region public Methode

        public List<AfaAbschreibungsZeile> Liste
        {
            get
            {
                return list;
            }
        }

        /// <summary>
        /// A row with a positive Basisbuchung.Id is ignored if a row with the same Id is already
        /// held. Rows with Id zero or below are appended every time, so several unsaved rows can
        /// coexist.
        /// </summary>
        public void Add(AfaAbschreibungsZeile item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (item.Basisbuchung.Id > 0)
            {
                if (!Exist(item))
                {
                    list.Add(item);
                }
            }
            else
                list.Add(item);
        }

        /// <summary>
        /// Merges disposal rows into a held row with the same ZrNr, asset and booking type instead
        /// of appending them. Example: a held Abgang row with ZugangWj 200 and an incoming one with
        /// ZugangWj 50 and AHK 900 leave one row with ZugangWj 250 and AHK 900. For any other
        /// booking type a match is not merged, and the row is appended.
        /// </summary>
        public void AddVerdichtetWgBuchung(AfaAbschreibungsZeile item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (item.Basisbuchung.Id > 0)
            {
                bool added = false;
                // The loop does not stop at the first match, so every matching held row is
                // updated.
                foreach (var bz in list)
                {
                    if (item.ZrNr == bz.ZrNr && item.Basisbuchung.WirtschaftsgutId == bz.Basisbuchung.WirtschaftsgutId && item.Basisbuchung.AfaBuchungsart == bz.Basisbuchung.AfaBuchungsart)
                    {
                        if (item.
                            Basisbuchung.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.Abgang_Verkauf ||
                            item.Basisbuchung.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.Abgang)
                        {
                            // AHK values are taken over from the incoming row rather than summed,
                            // while ZugangWj is accumulated.
                            bz.AHKUrspruenglich = item.AHKUrspruenglich;
                            bz.AHK = item.AHK;
                            bz.ZugangWj += item.ZugangWj;
                            added = true;
                        }
                    }
                }
                if (!added)
                    list.Add(item);
            }
            else
                list.Add(item);
        }

        /// <summary>
        /// Applies the same uniqueness rule as Add to each item; a null sequence adds nothing.
        /// </summary>
        public void AddRange(IEnumerable<AfaAbschreibungsZeile> buchungen)
        {
            if (buchungen == null)
                return;
            foreach (var item in buchungen)
            {
                if (item.Basisbuchung.Id > 0)
                {
                    if (!Exist(item))
                    {
                        list.Add(item);
                    }
                }
                else
                    list.Add(item);
            }
        }

        /// <summary>
        /// Matches on Basisbuchung.Id only, so two different rows that share an Id count as the
        /// same.
        /// </summary>
        public bool Exist(AfaAbschreibungsZeile buchung)
        {
            if (list == null || list.Count == 0)
                return false;
            return list.Exists(f => f.Basisbuchung.Id == buchung.Basisbuchung.Id);
        }

        /// <summary>
        /// Both bounds count and are compared by whole days.
        /// </summary>
        public bool ExistAbschreibung(DateTime start, DateTime ende)
        {
            // Returns true at the first Afa, AfaZugang or AfaTeilabgang row in range; rows of
            // other booking types never count.
            foreach (var buchung in this)
            {
                if (buchung.Buchungsdatum >= start.Date && buchung.Buchungsdatum.Date <= ende.Date)
                {
                    if (buchung.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.Afa ||
                        buchung.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.AfaZugang ||
                        buchung.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.AfaTeilabgang)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sums DavonLfdAfaZugang of every row in the range, whatever its booking type. Comparing
        /// against start.Date includes a row booked at any time on the start day. An empty range or
        /// collection gives 0.
        /// </summary>
        public decimal GetSummeLfdAfaZugaenge(DateTime start, DateTime ende)
        {
            decimal summeLaufAfa;
            summeLaufAfa = 0;

            foreach (var buchung in this)
            {
                if (buchung.Buchungsdatum >= start.Date && buchung.Buchungsdatum.Date <= ende.Date)
                {
                    summeLaufAfa += buchung.DavonLfdAfaZugang;
                }
            }
            return summeLaufAfa;
        }

        #endregion

        #region public Properties

        public int Count
        {
            get
            {
                if (list == null)
                    return 0;
                return list.Count;
            }
        }
        #endregion

        #region ISupportInitialize Member

        public void BeginInit()
        {
            ISupportInitialize init = list as ISupportInitialize;
            if (init != null)
                init.BeginInit();
        }

        public void EndInit()
        {
            ISupportInitialize init = list as ISupportInitialize;
            if (init != null)
                init.EndInit();
        }

        #endregion

        #region IEnumerable<AfaAbschreibungsZeile> Member

        public IEnumerator<AfaAbschreibungsZeile> GetEnumerator()
        {
            if (list == null)
                yield break;
            foreach (var item in list)
            {
                yield return item;
            }
        }

        #endregion

        #region IEnumerable Member

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        public IEnumerable<AfaAbschreibungsZeile> GetGruppiert(AfaWirtschaftsgut wg)
        {
            // The key holds booking type, period number and a date. Value-type equality of the
            // struct makes rows with equal fields share one entry.
            var dict = new Dictionary<ZeitraumBuchungsart, AfaAbschreibungsZeile>();
            foreach (var item in list)
            {
                var zb = new ZeitraumBuchungsart();
                zb.Buchungsart = item.AfaBuchungsart;
                zb.Zr = item.ZrNr;

                // For opening balance, new acquisition and addition rows the key date stays at its
                // default, so all such rows of one type and period collapse into one regardless of
                // date. Their own date is overwritten with the asset's acquisition date.
                if (item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.JahrAnfangsbestand || item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.JahrNeuAnschaffung || item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.Zugang)
                {
                    item.Buchungsdatum = wg.Anschaffungsdatum;
                }
                else
                    if (item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.Abgang || item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.Abgang_Verkauf || item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.AfaAbgang)
                {
                    // Disposal rows also keep the default key date. Their AfaLfd is zeroed before
                    // summing, so a group of them carries no AfaLfd.
                    item.AfaLfd = 0;
                }
                else
                    zb.Buchungsdatum = item.Buchungsdatum.Date;

                // ErfNr is kept only on Afa and AfaZugang rows and set to 0 on all others.
                if (item.AfaBuchungsart != Rechnungswesen.AfaWgBuchungsart.Afa && item.AfaBuchungsart != Rechnungswesen.AfaWgBuchungsart.AfaZugang)
                    item.ErfNr = 0;
                // The first row of a group becomes its result object, and later rows are added
                // into it. Example: two Afa rows of period 3 on the same day with AfaLfd 100.40
                // and 50.30 yield one row with AfaLfd 150.70.
                if (!dict.ContainsKey(zb))
                {
                    dict.Add(zb, item);
                }
                else
                {
                    AddValues(dict, zb, item);
                }
            }
            // The rows come back in the dictionary's own order, not the list's, and are references
            // to rows still held in the list.
            return dict.Values;
        }

        /// <summary>
        /// Same as GetGruppiert, but only for rows dated between start and ende, both compared
        /// as dates. ErfNr is reset on every row.
        /// </summary>
        public IEnumerable<AfaAbschreibungsZeile> GetGruppiertMonatlich(AfaWirtschaftsgut wg, bool fuer, DateTime start, DateTime ende)
        {
            var dict = new Dictionary<ZeitraumBuchungsart, AfaAbschreibungsZeile>();
            foreach (var item in list)
            {
                // Rows outside the day range are left untouched and do not appear in the result.
                if (item.Buchungsdatum.Date >= start.Date && item.Buchungsdatum.Date <= ende.Date)
                {

                    var zb = new ZeitraumBuchungsart();
                    zb.Buchungsart = item.AfaBuchungsart;
                    zb.Zr = item.ZrNr;
                    if (item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.JahrAnfangsbestand || item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.JahrNeuAnschaffung || item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.Zugang)
                    {
                        item.Buchungsdatum = wg.Anschaffungsdatum;
                    }
                    else
                        if (item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.Abgang || item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.Abgang_Verkauf || item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.AfaAbgang)
                    {
                        // When fuer is false, disposal rows are redated to the start of the
                        // asset's acquisition period and keyed by that date. When it is true, they
                        // keep their date and group under the default key date.
                        if (!fuer)
                        {
                            item.Buchungsdatum = wg.Anschaffungszeitraum.Beginn;
                            zb.Buchungsdatum = item.Buchungsdatum;
                        }
                        item.AfaLfd = 0;
                    }
                    else
                        zb.Buchungsdatum = item.Buchungsdatum.Date;
                    item.ErfNr = 0;
                    if (!dict.ContainsKey(zb))
                    {
                        dict.Add(zb, item);
                    }
                    else
                    {
                        AddValues(dict, zb, item);
                    }
                }
            }
            return dict.Values;
        }

        /// <summary>
        /// Setting a different value clears every row; setting the current value keeps them.
        /// </summary>
        public bool IsMonatsberechnung
        {
            get
            {
                return isMonatsberechnung;
            }
            set
            {
                if (isMonatsberechnung != value)
                {
                    this.Clear();
                    isMonatsberechnung = value;
                }
            }
        }

        /// <summary>
        /// Sums the fractional part of AfaLfd for Afa, AfaZugang, AfaReDatumIrrelevant and
        /// AfaReRelevantAlt rows dated between von and bis by day, both bounds included. Example:
        /// AfaLfd 120.35 and 80.50 give 0.85. The int cast truncates toward zero, so -2.30 adds
        /// -0.30. An AfaLfd outside the int range makes the cast throw OverflowException.
        /// </summary>
        internal decimal GetGlaettungsbetrag(DateTime von, DateTime bis)
        {
            decimal glaettung;
            glaettung = 0;
            foreach (var item in this)
            {
                if (item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.Afa || item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.AfaZugang || item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.AfaReDatumIrrelevant || item.AfaBuchungsart == Rechnungswesen.AfaWgBuchungsart.AfaReRelevantAlt)
                {
                    if (item.Buchungsdatum.Date >= von.Date)
                        if (item.Buchungsdatum.Date <= bis.Date)
                        {
                            glaettung += item.AfaLfd - (int)item.AfaLfd;
                        }
                }
            }
            return glaettung;
        }

        #region Hilfs Methoden

        /// <summary>
        /// Returns the value at a one-based position in the dictionary's enumeration order; index 0
        /// or a position beyond the count gives null.
        /// </summary>
        AfaAbschreibungsZeile GetRowAtIndex(Dictionary<ZeitraumBuchungsart, AfaAbschreibungsZeile> d, int index)
        {
            int start;
            start = 0;
            foreach (var item in d)
            {
                start++;
                if (start == index)
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds each amount field of item onto the row already stored under key, and an absent key
        /// leaves everything unchanged. Fields not summed here keep the first row's values, and the
        /// target's Basisbuchung is marked unchanged afterwards.
        /// </summary>
        void AddValues(Dictionary<ZeitraumBuchungsart, AfaAbschreibungsZeile> d, ZeitraumBuchungsart key, AfaAbschreibungsZeile item)
        {
            AfaAbschreibungsZeile az = null;
            if (!d.TryGetValue(key, out az))
                return;
            az.AbgangRBW += item.AbgangRBW;
            az.AbgangWj += item.AbgangWj;
            az.AenderungBpAHK += item.AenderungBpAHK;
            az.AenderungBpRN += item.AenderungBpRN;
            az.AfaAbgaengeWj += item.AfaAbgaengeWj;
            az.AfaBeginnWj += item.AfaBeginnWj;
            az.AfaEndeWj += item.AfaEndeWj;
            az.AfaKumuliert += item.AfaKumuliert;
            az.AfaLfd += item.AfaLfd;
            az.AfaGebucht += item.AfaGebucht;
            az.AHK += item.AHK;
            az.AHKUrspruenglich += item.AHKUrspruenglich;
            az.RestbuchwertAktuell += item.RestbuchwertAktuell;
            az.AnzahlKorrkturen += item.AnzahlKorrkturen;
            az.RestbuchwertBeginnWj += item.RestbuchwertBeginnWj;
            az.RestbuchwertEndeWj += item.RestbuchwertEndeWj;
            az.Gesamtleistung += item.Gesamtleistung;
            az.Restleistung += item.Restleistung;
            az.SonderAfaGebucht += item.SonderAfaGebucht;
            az.SonderAfaGesamt += item.SonderAfaGesamt;
            az.SonderAfaRest += item.SonderAfaRest;
            az.UmbuchungWj += item.UmbuchungWj;
            az.ZugangWj += item.ZugangWj;
            az.ZuschreibungWj += item.ZuschreibungWj;
            az.Bemessungsgrundlage += item.Bemessungsgrundlage;
            az.Basisbuchung.Changed = false;
        }

        public void Clear()
        {
            list.Clear();
        }

        /// <summary>
        /// Grouping key for the folded views. A default DateTime in Buchungsdatum means the date
        /// takes no part in grouping that row.
        /// </summary>
        struct ZeitraumBuchungsart
        {
            public Rechnungswesen.AfaWgBuchungsart Buchungsart;

            public int Zr;

            public DateTime Buchungsdatum;
        }
    }
    #endregion
}
