using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Foundation.BusinessObjects;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Die zu einem Anlagenachweis gehörigen Abschreibungszeilen (Anlagespiegel EStG)
    /// gruppiert nach Zugangs- oder Abschreibungsart.
    /// </summary>
    [Serializable]
    public class AfaAbschreibungsZeileEStGCollection : IEnumerable<AfaAbschreibungsZeileEStG>, IEnumerable, ISupportInitialize
    {
        #region Felder

        /// <summary>
        /// Set only through IsMonatsberechnung. A change of mode empties the list, so rows
        /// collected under the monthly and non-monthly modes never mix.
        /// </summary>
        private bool isMonatsberechnung;

        /// <summary>
        /// Liste returns this same instance, so callers who add to it directly skip the duplicate
        /// check in Add and AddRange.
        /// </summary>
        private List<AfaAbschreibungsZeileEStG> list;

        #endregion

        #region Konstruktor

        /// <summary>
        /// erzeugt eine leere Collection
        /// </summary>
        public AfaAbschreibungsZeileEStGCollection()
        {
            this.list = new List<AfaAbschreibungsZeileEStG>();
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// liefert die Abschreibungszeilen aus der Collection als IList
        /// </summary>
        public List<AfaAbschreibungsZeileEStG> Liste
        {
            get
            {
                return this.list;
            }
        }

        #endregion

        #region Methoden (Öffentlich)

        /// <summary>
        /// Fügt den Bewegungsdaten zur Collection hinzu, wenn sie noch nicht enthalten sind
        /// </summary>
        /// <param name="item">das einzufügende Bewegungsdatenobjekt</param>
        public void Add(AfaAbschreibungsZeileEStG item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Only rows whose base booking has a positive Id are checked for duplicates. Rows with
            // Id 0 or below are always appended, even if the same object is added twice.
            if (item.Basisbuchung.Id > 0)
            {
                // Duplicates are found by Basisbuchung.Id alone, so the first row for a booking
                // wins and later ones are dropped without notice.
                if (!this.Exist(item))
                {
                    this.list.Add(item);
                }
            }
            else
            {
                this.list.Add(item);
            }
        }

        /// <summary>
        /// Fügt den Bewegungsdaten zur Collection hinzu, wenn sie noch nicht enthalten sind
        /// </summary>
        /// <param name="item">das einzufügende Bewegungsdatenobjekt</param>
        public void AddVerdichtetWgBuchung(AfaAbschreibungsZeileEStG item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Sets up the list if it is null, so the loop and Add below can run.
            if (this.list == null)
            {
                this.list = new List<AfaAbschreibungsZeileEStG>();
            }

            if (item.Basisbuchung.Id > 0)
            {
                bool gefunden = false;
                foreach (AfaAbschreibungsZeileEStG z in this.list)
                {
                    // Rows match on period number, asset and booking type. The booking date plays
                    // no part here.
                    if (item.ZrNr == z.ZrNr && 
                        item.Basisbuchung.WirtschaftsgutId == z.Basisbuchung.WirtschaftsgutId &&
                        item.Basisbuchung.AfaBuchungsart == z.Basisbuchung.AfaBuchungsart)
                    {
                        // Only disposal and write-up rows are merged. AHK values take the incoming
                        // row's values, while ZugangWj adds up. Matching rows of any other type
                        // fall through and are appended as separate rows.
                        if (item.Basisbuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung ||
                            item.Basisbuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                        {
                            z.AHKUrspruenglich = item.AHKUrspruenglich;
                            z.AHK = item.AHK;
                            z.ZugangWj += item.ZugangWj;
                            gefunden = true;
                        }
                    }
                }

                // The loop does not stop at the first match, so every matching existing row is
                // updated before this decision.
                if (!gefunden)
                {
                    this.list.Add(item);
                }
            }
            else
            {
                this.list.Add(item);
            }
        }

        /// <summary>
        /// Grouping key. As a struct it compares by value over all three fields, so rows with the
        /// same type, period and date share one dictionary entry.
        /// </summary>
        public struct ZeitraumBuchungsart
        {
            public AfaWgBuchungsart Buchungsart;
            public int Zr;
            public DateTime Buchungsdatum;
        }

        /// <summary>
        /// Gives each ZaehlerAhkMinderung row the AHK, original AHK, current residual book value
        /// and remaining months of the normal depreciation row on a reference date. In monthly mode
        /// the reference date is the last day of the booking's month, e.g. a booking on 2019-02-10
        /// looks for 2019-02-28. Otherwise it is the given period end.
        /// </summary>
        private void VerdichtePoolAhkMinderungIab(Dictionary<AfaAbschreibungsZeileEStGCollection.ZeitraumBuchungsart, AfaAbschreibungsZeileEStG> zeilen, bool monatlich, DateTime ende)
        {
            AfaAbschreibungsZeileEStG zahlAhkMg = null;
            AfaAbschreibungsZeileEStG zahlAhkan = null;
            DateTime datum = DateTime.MinValue;
            DateTime ahkDatum = DateTime.MinValue;

            foreach (AfaAbschreibungsZeileEStG z in zeilen.Values)
            {
                // Every row of this type is processed. A row with no matching normal depreciation
                // row keeps its own values.
                if (z.AfaBuchungsart == AfaWgBuchungsart.ZaehlerAhkMinderung)
                {
                    zahlAhkMg = z;
                    datum = zahlAhkMg.Buchungsdatum;
                    if (monatlich)
                    {
                        ahkDatum = new DateTime(datum.Year, datum.Month, DateTime.DaysInMonth(datum.Year, datum.Month));
                    }
                    else
                    {
                        ahkDatum = ende;
                    }

                    // Finde AfA-Buchung am Monatsletzten Tag im Monat von Buchung ZählerIAB Minderung
                    foreach (AfaAbschreibungsZeileEStG z2 in zeilen.Values)
                    {
                        // Only the first normal depreciation row on the reference date is used. If
                        // there are several, the dictionary's enumeration order decides which one.
                        if (z2.Buchungsdatum.Date == ahkDatum.Date && z2.AfaBuchungsart == AfaWgBuchungsart.NormaleAfa)
                        {
                            zahlAhkan = z2;
                            zahlAhkMg.AHK = zahlAhkan.AHK;
                            zahlAhkMg.AHKUrspruenglich = zahlAhkan.AHKUrspruenglich;
                            //MG#216406 let Diese Felder beziehen sich auf den Anschaffungszeitpunkt der Minderung. Sind jedoch abweichend vom Hauptwg-Satz
                            zahlAhkMg.RestbuchwertAktuell = zahlAhkan.RestbuchwertAktuell;
                            zahlAhkMg.MonateRestnutzung = zahlAhkan.MonateRestnutzung;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fügt die Anlagenbuchungen zur Collection hinzu, wenn sie noch nicht enthalten sind
        /// </summary>
        /// <param name="buchungen">die einzufügenden Anlagenbuchungsobjekte</param>
        public void AddRange(IEnumerable<AfaAbschreibungsZeileEStG> buchungen)
        {
            if (buchungen != null)
            {
                foreach (AfaAbschreibungsZeileEStG item in buchungen)
                {
                    // Same rule as Add. The loop has no null check, so a null element throws when
                    // Basisbuchung is read.
                    if (item.Basisbuchung.Id > 0)
                    {
                        if (!this.Exist(item))
                        {
                            this.list.Add(item);
                        }
                    }
                    else
                    {
                        this.list.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Ermittelt, ob die Bewegungsdaten bereits in der Collection enthalten sind
        /// </summary>
        /// <param name="buchung">die gesuchten Bewegungsdaten</param>
        /// <returns>true =&gt; die der Buchung zugeordneten Anlagendaten sind 
        /// bereits enthalten, false =&gt; sie sind noch nicht enthalten</returns>
        public bool Exist(AfaAbschreibungsZeileEStG buchung)
        {
            if (this.list == null || this.list.Count == 0)
            {
                return false;
            }
            else
            {
                // This is a linear scan, so adding n rows one at a time costs on the order of n²
                // comparisons.
                return this.list.Exists(f => f.Basisbuchung.Id == buchung.Basisbuchung.Id);
            }
        }

        /// <summary>
        /// prüft, obim angegebenen Zeitraum eine Abschreibung erfolgt ist
        /// </summary>
        /// <param name="start">der erste Tag des Zeitraums</param>
        /// <param name="ende">der letzte Tag des Zeitraums</param>
        /// <returns>true =&gt; im Zeitraum wurde eine Abschreibung verbucht, false =&gt; es fand keine statt</returns>
        public bool ExistAbschreibung(DateTime start, DateTime ende)
        {
            foreach (AfaAbschreibungsZeileEStG z in this)
            {
                // Both bounds are inclusive and compared by date.
                if (z.Buchungsdatum >= start.Date && z.Buchungsdatum.Date <= ende.Date)
                {
                    // Only these three types count as depreciation here. SonderAfa and
                    // VollerAfaBetrag rows are not counted.
                    if (z.AfaBuchungsart == AfaWgBuchungsart.NormaleAfa ||
                        z.AfaBuchungsart == AfaWgBuchungsart.ZaehlerMonatlicheAfa ||
                        z.AfaBuchungsart == AfaWgBuchungsart.ZaehlerSonderAfa)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Ermittelt die Summe aller laufenden AfA-Zugänge im angegebenen Zeitraum
        /// </summary>
        /// <param name="start">Beginn des Zeitraums</param>
        /// <param name="ende">Ende des Zeitraums</param>
        /// <returns>die Summe der laufenden AfA-Zugangsbuchungen</returns>
        public decimal GetSummeLfdAfaZugaenge(DateTime start, DateTime ende)
        {
            decimal betrag = 0;
            foreach (AfaAbschreibungsZeileEStG buchung in this)
            {
                // Every booking type inside the range is counted. Only DavonLfdAfaZugang is
                // summed.
                if (buchung.Buchungsdatum >= start.Date && buchung.Buchungsdatum.Date <= ende.Date)
                {
                    betrag += buchung.DavonLfdAfaZugang;
                }
            }

            return betrag;
        }

        /// <summary>
        /// Ermittelt die Anzahl der Bewegungsdatensätze in der Collection
        /// </summary>
        public int Count
        {
            get
            {
                if (this.list == null)
                {
                    return 0;
                }
                else
                {
                    return this.list.Count;
                }
            }
        }
        #endregion

        #region Methoden (Privat)

        public void BeginInit()
        {
            ISupportInitialize init = this.list as ISupportInitialize;
            if (init != null)
            {
                init.BeginInit();
            }
        }

        public void EndInit()
        {
            ISupportInitialize init = this.list as ISupportInitialize;
            if (init != null)
            {
                init.EndInit();
            }
        }

        /// <summary>
        /// liefert einen Enumerator für die Collection zurück, damit man sich
        /// über IEnumerable und zusätzlich über IEnumerable&lt;AfaWirtschaftsgut&gt;
        /// in der Collection "bewegen" kann.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<AfaAbschreibungsZeileEStG> GetEnumerator()
        {
            // A null list gives an empty sequence instead of an exception.
            if (this.list == null)
            {
                yield break;
            }
            else
            {
                foreach (AfaAbschreibungsZeileEStG item in this.list)
                {
                    yield return item;
                }       
            }
        }

        /// <summary>
        /// liefert einen Enumerator für die Collection zurück, damit man sich
        /// über IEnumerable in der Collection "bewegen" kann.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Liefert die den angegebenen Bedingugen entsprechenden Anlagenbuchungen zurück
        /// </summary>
        /// <param name="wg">das zu Grunde liegende Anlagenwirtschaftsgut bzw. dessen Teilwirtschaftsgüter</param>
        /// <returns>die gefundenden, entsprechende Bedinungen erfüllenden Anlagenbuchungen</returns>
        public IEnumerable<AfaAbschreibungsZeileEStG> GetGruppiert(AfaWirtschaftsgut wg)
        {
            // The rows are changed in place (date, AfaLfd, ErfNr), and the first row of each group
            // becomes the running total. After this call the collection's own rows hold changed
            // and summed values.
            var summierterSpiegel = new Dictionary<AfaAbschreibungsZeileEStGCollection.ZeitraumBuchungsart, AfaAbschreibungsZeileEStG>();
            foreach (AfaAbschreibungsZeileEStG z in this.list)
            {
                AfaAbschreibungsZeileEStGCollection.ZeitraumBuchungsart key = new ZeitraumBuchungsart();
                key.Buchungsart = z.AfaBuchungsart;
                key.Zr = z.ZrNr;

                // die Buchungen vom Zugang, die im Vorjahr stattfanden, werden am 
                // Anschaffungsdatum geführt, so daß zwei vom Datum her gleiche Einträge gebildet  
                // werden könnten, welches aber Falsch wäre.
                if (z.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                    z.AfaBuchungsart == AfaWgBuchungsart.SonderKorrektur ||
                    z.AfaBuchungsart == AfaWgBuchungsart.IAB)
                {
                    // Acquisition, special correction and IAB rows are moved to the acquisition
                    // date. This puts a prior-year entry and a current one into the same group.
                    z.Buchungsdatum = wg.Anschaffungsdatum;
                    key.Buchungsdatum = z.Buchungsdatum;
                }
                else if (z.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                    z.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung ||
                    z.AfaBuchungsart == AfaWgBuchungsart.Entnahme)
                {
                    // Disposal, write-up and withdrawal rows get no running depreciation. Their
                    // key date stays default(DateTime), so all such rows of one type and period
                    // form a single group whatever their dates.
                    z.AfaLfd = 0;
                }
                else
                {
                    key.Buchungsdatum = z.Buchungsdatum.Date;
                }

                // Only NormaleAfa and ZaehlerMonatlicheAfa rows keep their ErfNr. All other rows
                // have it cleared before grouping.
                if (z.AfaBuchungsart != AfaWgBuchungsart.NormaleAfa && 
                   z.AfaBuchungsart != AfaWgBuchungsart.ZaehlerMonatlicheAfa)
                {
                    z.ErfNr = 0;
                }

                if (!summierterSpiegel.ContainsKey(key))
                {
                    summierterSpiegel.Add(key, z);
                }
                else
                {
                    //Buchungen zusammenrechnen
                    AddValues(summierterSpiegel, key, z);
                }
            }

            // Falls back to the current AfA period when no fiscal year is set. If both are null,
            // the pool adjustment step is skipped.
            AfaZeitraum zr = wg.StammMandant.AktuellesWirtschaftsjahr;
            if (zr == null)
            {
                zr = wg.StammMandant.AktuellerAfaZeitraumAfa;
            }

            if (zr != null)
            {
                // Non-monthly mode, so the reference date for the adjustment is the period end.
                VerdichtePoolAhkMinderungIab(summierterSpiegel, false, zr.Ende);
            }

            // Returns the dictionary's value collection. Dictionary does not promise any order for
            // it.
            return summierterSpiegel.Values;
        }

        /// <summary>
        /// Liefert die den angegebenen Bedingugen entsprechenden Anlagenbuchungen zurück
        /// </summary>
        /// <param name="wg">das zu Grunde liegende Anlagenwirtschaftsgut bzw. dessen Teilwirtschaftsgüter</param>
        /// <returns>die gefundenden, entsprechende Bedinungen erfüllenden Anlagenbuchungen</returns>
        public IEnumerable<AfaAbschreibungsZeileEStG> GetGruppiertMonatlich(AfaWirtschaftsgut wg, bool fuer, DateTime start, DateTime ende)
        {
            if (this.list == null)
            {
                this.list = new List<AfaAbschreibungsZeileEStG>();
            }

            var summierterSpiegel = new Dictionary<AfaAbschreibungsZeileEStGCollection.ZeitraumBuchungsart, AfaAbschreibungsZeileEStG>();
            foreach (AfaAbschreibungsZeileEStG z in this.list)
            {
                // Both the start and the end are compared by date only.
                if (z.Buchungsdatum.Date >= start.Date && z.Buchungsdatum.Date <= ende.Date)
                {
                    AfaAbschreibungsZeileEStGCollection.ZeitraumBuchungsart key = new ZeitraumBuchungsart();
                    key.Buchungsart = z.AfaBuchungsart;
                    key.Zr = z.ZrNr;

                    // die Buchungen vom Zugang, die im Vorjahr stattfanden, werden am 
                    // Anschaffungsdatum geführt, so daß zwei vom Datum her gleiche Einträge gebildet  
                    // werden könnten, welches aber Falsch wäre.
                    if (z.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                        z.AfaBuchungsart == AfaWgBuchungsart.SonderKorrektur ||
                        z.AfaBuchungsart == AfaWgBuchungsart.IAB)
                    {
                        z.Buchungsdatum = wg.Anschaffungsdatum;
                        key.Buchungsdatum = wg.Anschaffungsdatum;
                    }
                    else if (z.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                        z.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung ||
                        z.AfaBuchungsart == AfaWgBuchungsart.Entnahme)
                    {
                        // When fuer is false, these rows are moved to the beginning of the
                        // acquisition period and grouped there. When fuer is true, their key date
                        // stays default(DateTime).
                        if (!fuer)
                        {
                            z.Buchungsdatum = wg.Anschaffungszeitraum.Beginn;
                            key.Buchungsdatum = z.Buchungsdatum;
                        }

                        z.AfaLfd = 0;
                    }
                    else
                    {
                        key.Buchungsdatum = z.Buchungsdatum.Date;
                    }

                    // Unlike GetGruppiert, ErfNr is cleared for every booking type here.
                    z.ErfNr = 0;

                    if (!summierterSpiegel.ContainsKey(key))
                    {
                        //erste Buchung
                        summierterSpiegel.Add(key, z);
                    }
                    else
                    {
                        //Buchungen zusammenrechnen
                        AddValues(summierterSpiegel, key, z);
                    }
                }
            }

            // This step has no null fallback, so it relies on AktuellerAfaZeitraum being set.
            VerdichtePoolAhkMinderungIab(summierterSpiegel, true, wg.StammMandant.AktuellerAfaZeitraum.Ende);

            return summierterSpiegel.Values;
        }

        /// <summary>
        /// bestimmt den Glättungsbetrag, der sich durch die gewärenluistungsbezogene Abschreibungsmethodik ergibt innerhalb des angegebenen Zeitraums
        /// </summary>
        /// <param name="von">der Beginn des Wirtschaftsjahres</param>
        /// <param name="bis">das Ende des Wirtschaftjahres</param>
        internal decimal GetGlaettungsbetrag(DateTime von, DateTime bis)
        {
            decimal glaettungsbetrag = 0;
            foreach (AfaAbschreibungsZeileEStG z in this)
            {
                if (z.AfaBuchungsart == AfaWgBuchungsart.NormaleAfa ||
                    z.AfaBuchungsart == AfaWgBuchungsart.ZaehlerMonatlicheAfa ||
                    z.AfaBuchungsart == AfaWgBuchungsart.SonderAfa ||
                    z.AfaBuchungsart == AfaWgBuchungsart.VollerAfaBetrag)
                {
                    if (z.Buchungsdatum.Date >= von.Date)
                    {
                        if (z.Buchungsdatum.Date <= bis.Date)
                        {
                            // Adds the fractional part of each amount. The int cast cuts toward
                            // zero, e.g. 123.45 adds 0.45 and -12.30 adds -0.30.
                            glaettungsbetrag +=  z.AfaLfd - (int)z.AfaLfd;
                        }
                    }
                }
            }

            return glaettungsbetrag;
        }

        /// <summary>
        /// prüft, ob monatliche Berechnungen zu Grunde liegen
        /// </summary>
        public bool IsMonatsberechnung
        {
            get
            {
                return this.isMonatsberechnung;
            }
            set
            {
                // Setting the current value again keeps the contents. Only a real change clears
                // the list.
                if (this.isMonatsberechnung != value)
                {
                    this.Clear();
                    this.isMonatsberechnung = value;
                }
            }
        }

        /// <summary>
        /// kleines Hilfsmittel zum Summieren der Buchungen (MG#216469)
        /// </summary>
        /// <param name="d">ein Dictionary mit Buchungen</param>
        /// <param name="key">eine Buchung, mit gewünschten Kriterien</param>
        /// <param name="item">eine Buchung, mit deren Werten die Buchung im Dictionary addiert werden soll</param>
        private void AddValues(Dictionary<AfaAbschreibungsZeileEStGCollection.ZeitraumBuchungsart, AfaAbschreibungsZeileEStG> d,
            AfaAbschreibungsZeileEStGCollection.ZeitraumBuchungsart key, AfaAbschreibungsZeileEStG item)
        {
            // Adds every amount, including AHK and book values, into the stored row. The grouped
            // row therefore shows totals, not the values of one booking. A key that is not present
            // changes nothing.
            AfaAbschreibungsZeileEStG storedItem = null;
            if (d.TryGetValue(key, out storedItem))
            {
                // verdichten der Daten
                storedItem.AbgangRBW += item.AbgangRBW;
                storedItem.AbgangWj += item.AbgangWj;
                storedItem.AHKAbzugsbetrag += item.AHKAbzugsbetrag;
                storedItem.AenderungBpAHK += item.AenderungBpAHK;
                storedItem.AenderungBpRN += item.AenderungBpRN;
                storedItem.AfaAbgaengeWj += item.AfaAbgaengeWj;
                storedItem.AfaBeginnWj += item.AfaBeginnWj;
                storedItem.AfaEndeWj += item.AfaEndeWj;
                storedItem.AfaKumuliert += item.AfaKumuliert;
                storedItem.AfaLfd += item.AfaLfd;
                storedItem.AfaGebucht += item.AfaGebucht;
                storedItem.AHK += item.AHK;
                storedItem.AHKUrspruenglich += item.AHKUrspruenglich;
                storedItem.AnzahlKorrkturen += item.AnzahlKorrkturen;
                storedItem.Gesamtleistung += item.Gesamtleistung;
                storedItem.RestbuchwertAktuell += item.RestbuchwertAktuell;
                storedItem.RestbuchwertBeginnWj += item.RestbuchwertBeginnWj;
                storedItem.RestbuchwertEndeWj += item.RestbuchwertEndeWj;
                storedItem.Restleistung += item.Restleistung;
                storedItem.SonderAfaGebucht += item.SonderAfaGebucht;
                storedItem.SonderAfaGesamt += item.SonderAfaGesamt;
                storedItem.SonderAfaAbwBmg += item.SonderAfaAbwBmg;
                storedItem.SonderAfaRest += item.SonderAfaRest;
                storedItem.UmbuchungWj += item.UmbuchungWj;
                storedItem.ZugangWj += item.ZugangWj;
                storedItem.ZuschreibungWj += item.ZuschreibungWj;
                storedItem.Bemessungsgrundlage += item.Bemessungsgrundlage;

                //MG#225386 Änderungstracking abschalten, Update ist nicht mehr erforderlich
                storedItem.Basisbuchung.Changed = false;
            }
        }

        /// <summary>
        /// Empties the list but keeps the instance that Liste hands out.
        /// </summary>
        public void Clear()
        {
            this.list.Clear();
        }

        #endregion        
    }
}
