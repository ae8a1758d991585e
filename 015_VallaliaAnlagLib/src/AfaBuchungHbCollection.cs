/*
 * Keeps the AfA bookings (AfaBuchung) of one asset in a list that is created on first use, and
 * answers queries over them by booking type, origin, entry number and date range. Examples are
 * sums of running or posted depreciation, the last booking up to a date, or a booking found by Id.
 * Add and AddRange mark the list unsorted. Enumeration and the "last booking" searches call the
 * private Sort first, so list positions follow a custom order built from GetSortIndex, booking
 * dates, the Mandant's periods and Ids. Many other queries walk the raw list in whatever order the
 * last Sort left. GeteListToReorga runs CheckSetReorganisation, which takes a FiBu booking and a
 * newly added booking and collects the bookings that need recalculation into listReorga.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Enumerating the collection itself (foreach over this) sorts the bookings first. The List
    /// property and most Find/Get methods use the underlying list in its current order without
    /// sorting.
    /// </summary>
    [Serializable]
    public class AfaBuchungHbCollection : IEnumerable<AfaBuchung>, ISupportInitialize
    {
        /// <summary>
        /// Stays null until Add, AddRange, AddRangeNoCheck or FindJahresAbschreibungsbuchung
        /// creates it. Most readers treat null as empty and return 0, null or an empty result.
        /// </summary>
        private List<AfaBuchung> list;
        /// <summary>
        /// Collects the bookings that CheckSetReorganisation marks for recalculation. It is created
        /// on first need, cleared at the start of every check, and handed out by reference from
        /// GeteListToReorga, so a list a caller got earlier changes on the next call.
        /// </summary>
        private List<AfaBuchung> listReorga;

        /// <summary>
        /// Add and AddRange set this to false when they insert, and Sort sets it to true.
        /// AddRangeNoCheck, RemoveBuchungen and Clear leave it unchanged.
        /// </summary>
        private bool isSorted;
        /// <summary>
        /// Sort takes the regular and temporary period collections from here for bookings of the
        /// Zugang/Erhöhung/Umbuchung/Wegfall kinds. If it is null, every such pair counts as lying
        /// in the same period.
        /// </summary>
        private AfaMandant afaMandant;
        /// <summary>
        /// Sort reads this only to decide whether negative Umbuchungen are ordered strictly by
        /// date. GetAllBuchungen passes it on to the collection it builds.
        /// </summary>
        private readonly AfaWirtschaftsgut ownerWirtschaftsgut; // eigentümer Wirtschaftsgut
        /// <summary>
        /// Flag für AfA_Kumuliert manuell geändert
        /// </summary>
        private bool afaKumManualChanged;

        /// <summary>
        /// Leaves the Mandant and the owner asset unset, so Sort uses neither the period lookup nor
        /// the Umbuchung special case until the AfaMandant property is assigned.
        /// </summary>
        internal AfaBuchungHbCollection()
        {
            
        }
        /// <summary>
        /// The list is not created here. It appears with the first added booking, so Count is 0 and
        /// List is null until then.
        /// </summary>
        public AfaBuchungHbCollection(AfaMandant mandant)
        {
            afaMandant = mandant;
        }

        /// <summary>
        /// Chains to the Mandant constructor and also stores the owning asset, which Sort consults
        /// for the Umbuchung ordering rule.
        /// </summary>
        public AfaBuchungHbCollection(AfaMandant mandant, AfaWirtschaftsgut ownerWirtschaftsgut)
            : this(mandant)
        {
            this.ownerWirtschaftsgut = ownerWirtschaftsgut;
        }

        #region public properties

        /// <summary>
        /// Setting a new Mandant does not reset isSorted, so the order from an earlier Sort stays
        /// until the next insert through Add or AddRange.
        /// </summary>
        public AfaMandant AfaMandant
        {
            get { return afaMandant; }
            set { afaMandant = value; }
        }

        /// <summary>
        /// Flag für AfA_Kum. manuelle verändert.
        /// </summary>
        public bool AfaKumManualChanged
        {
            // Plain flag that the collection itself never reads. It only carries the state for
            // callers.
            get { return afaKumManualChanged; }
            set { afaKumManualChanged = value; }
        }
        /// <summary>
        /// Returns the internal list itself, null before the first insert. Changes made through it
        /// skip the Id duplicate check and do not clear isSorted.
        /// </summary>
        public List<AfaBuchung> List
        {
            get { return list; }
        }

        /// <summary>
        /// Fügt eine AfA-Buchung der Sammlung hinzu.
        /// </summary>
        /// <param name="item">AfaBuchung</param>
        public void Add(AfaBuchung item)
        {
            // A null booking is rejected before the list is created, so a failed call leaves a
            // null list as it was.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (list == null)
            {
                list = new List<AfaBuchung>();
            }
            // AfaBuchungen können mehrfach gelesen werden, die Anlagenübersicht macht das,
            // da hier ggf. mehrere Wgs auf die gleichen Buchungen referenzieren, und 
            // alle Wirtschaftsgüter (deren Buchungen ) im Kontext geladen werden. 
            // Deshalb wird hier anhand der ID die Doppelbelegung überprüft.   
            if (item.Id > 0)
            {
                // The duplicate check runs only for Id > 0. Bookings with Id 0 or below are always
                // appended, so several new bookings with Id 0 can coexist. A booking whose
                // positive Id is already present is silently dropped.
                if (!Exist(item))
                {
                    list.Add(item);
                    // The new booking sits at the end of the list, which breaks the sorted order,
                    // so the next enumeration or "last booking" search sorts again.
                    isSorted = false;
                }
            }
            else
            {
                list.Add(item);
                // Same reasoning as above: an unchecked append can break the current order.
                isSorted = false;
            }

        }

        /// <summary>
        /// Fügt eine Liste von Buchungen der Sammlung hinzu
        /// </summary>
        /// <param name="buchungen"></param>
        internal void AddRangeNoCheck(IEnumerable<AfaBuchung> buchungen)
        {
            // Appends every booking as given, with no Id duplicate check and no Geloescht filter,
            // and leaves isSorted as it was. A caller that needs sorted positions afterwards must
            // make sure Sort runs again.
            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }
            if (list == null)
            {
                list = new List<AfaBuchung>();
            }
            foreach (AfaBuchung buchung in buchungen)
            {
                list.Add(buchung);
            }
        }

        /// <summary>
        /// Fügt eine Liste von Buchungen der Sammlung hinzu
        /// </summary>
        /// <param name="buchungen"></param>
        /// <param name="includeDeleted">OPTIONAL: TRUE = auch gelöschte oder FALSE = nur ungelöschte Buchungen hinzufügen.</param>
        public void AddRange(IEnumerable<AfaBuchung> buchungen, bool includeDeleted)
        {
            // A null sequence throws before the list is created. A null element inside the
            // sequence is not caught here and fails on its Id or Geloescht access.
            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }
            if (list == null)
            {
                list = new List<AfaBuchung>();
            }
            foreach (AfaBuchung buchung in buchungen)
            {
                // With includeDeleted true, every booking goes through the Id duplicate check.
                // With false, bookings flagged Geloescht are skipped before that check. Example
                // with includeDeleted false: incoming Ids 7 (already present), 0, and 9 (deleted)
                // result in only the Id 0 booking being appended.
                if (includeDeleted)
                {
                    // AfaBuchungen können mehrfach gelesen werden, die Anlagenübersicht macht das,
                    // da hier ggf. mehrere Wgs auf die gleichen Buchungen referenzieren, und 
                    // alle Wirtschaftsgüter (deren Buchungen ) im Kontext geladen werden. 
                    // Deshalb wird hier anhand der ID die Doppelbelegung überprüft.   
                    if (buchung.Id > 0)
                    {
                        if (!Exist(buchung))
                        {
                            list.Add(buchung);
                            isSorted = false;
                        }
                    }
                    else
                    {
                        list.Add(buchung);
                        isSorted = false;
                    }
                }
                else
                {
                    if (!buchung.Geloescht)
                    {
                        // AfaBuchungen können mehrfach gelesen werden, die Anlagenübersicht macht das,
                        // da hier ggf. mehrere Wgs auf die gleichen Buchungen referenzieren, und 
                        // alle Wirtschaftsgüter (deren Buchungen ) im Kontext geladen werden. 
                        // Deshalb wird hier anhand der ID die Doppelbelegung überprüft.   
                        if (buchung.Id > 0)
                        {
                            if (!Exist(buchung))
                            {
                                list.Add(buchung);
                                isSorted = false;
                            }
                        }
                        else
                        {
                            list.Add(buchung);
                            isSorted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt die Buchungen der Buchunsliste
        /// </summary>
        /// <param name="buchungen"></param>
        internal void RemoveBuchungen(IEnumerable<AfaBuchung> buchungen)
        {
            // A null argument is ignored. Each booking removes its first equal entry from the
            // list. Removing entries keeps the remaining ones in their relative order, so isSorted
            // stays valid.
            if(buchungen == null) return;
            foreach (AfaBuchung buchung in buchungen)
            {
                list.Remove(buchung);
            }
        }

        /// <summary>
        /// Fügt eine Liste von Buchungen der Sammlung hinzu.
        /// </summary>
        /// <param name="buchungen"></param>
        public void AddRange(IEnumerable<AfaBuchung> buchungen)
        {
            // The one-argument form skips deleted bookings.
            this.AddRange(buchungen, false);
        }

        /// <summary>
        /// Prüft, ob die Buchung bereits in der Buchungsliste existiert.
        /// </summary>
        /// <param name="buchung"></param>
        /// <returns></returns>
        public bool Exist(AfaBuchung buchung)
        {
            // On an empty or missing list nothing can match, so the method returns false without
            // touching the argument.
            if (list == null || list.Count == 0)
            {
                return false;
            }
            // Matches by Id only, not by reference. Two distinct objects with the same Id count as
            // the same booking, and any booking with Id 0 matches any other entry with Id 0.
            return list.Exists(f=> f.Id == buchung.Id);
        }

        /// <summary>
        /// if absschreibung exists
        /// </summary>
        /// <returns></returns>
        public bool ExistsAbschreibung
        {
            get
            {
                // Goes through the collection's own enumerator, so it sorts the list if needed.
                // Deleted bookings are counted as well. Any of the three depreciation kinds
                // (Abschreibung, Kalk, Ist) is enough.
                foreach (AfaBuchung afaBuchung in this)
                {
                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                        || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung
                        || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.IstAbschreibung)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Gibt eine Buchung anhand einer ID aus der Liste zurück.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public AfaBuchung GetAfaBuchung(long id)
        {
            // Returns the first booking with that Id in the current list order, or null. Entries
            // with Id 0 or below can share an Id, so the first one found wins.
            foreach (AfaBuchung buchung in list)
            {
                if (buchung.Id == id)
                {
                    return buchung;
                }
            }
            return null;
        }

        /// <summary>
        /// Gibt die Jahresabschreibung aus dieser Sammlung zurück.
        /// </summary>
        /// <param name="fibuZr">FiBu-Zeitraum</param>
        /// <returns></returns>
        public AfaBuchung FindJahresAbschreibung(AfaZeitraum fibuZr)
        {
            if (fibuZr == null)
            {
                throw new ArgumentNullException("fibuZr");
            }
            // Two ways to match. A depreciation booking (Abschreibung, Ist or Kalk) must lie in
            // the period and fall exactly on the period's end date. An Abgang or
            // Einmalabschreibung may fall on any date from the period start to the period end,
            // both inclusive. Example: an Abschreibung dated mid-period is not returned, but an
            // Abgang on the same day is. The first match in list order wins, and a null list gives
            // null.
            return list?.Find(item =>
                ((item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                  || item.AfaBuchungsart == AfaWgBuchungsart.IstAbschreibung
                  || item.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung)
                 && AfaZeitraum.IsDatuminZeitraum(fibuZr, item.Buchungsdatum)
                 && item.Buchungsdatum.Date.Equals(fibuZr.Ende.Date))

                 || ((item.AfaBuchungsart == AfaWgBuchungsart.Abgang || item.AfaBuchungsart == AfaWgBuchungsart.Einmalabschreibung )
                    && item.Buchungsdatum.Date >= fibuZr.Beginn.Date && item.Buchungsdatum.Date <= fibuZr.Ende.Date));
        }

        /// <summary>
        /// Gibt die Jahresabschreibung zu dem Endzeitpunkt zurück.
        /// </summary>
        /// <param name="endZeitraum"></param>
        /// <returns></returns>
        public AfaBuchung FindJahresAbschreibung(DateTime endZeitraum)
        {
            // Unlike the period form, this one ignores KalkAbschreibung and only compares calendar
            // days, with no period check. Deleted bookings can be returned.
            return list?.Find(item =>
                (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                  || item.AfaBuchungsart == AfaWgBuchungsart.IstAbschreibung)
                 && item.Buchungsdatum.Date.Equals(endZeitraum.Date));
        }

        /// <summary>
        /// Prüft, ob eine Abschreibung zwischen dem beginn und ende des zeitraum existiert.
        /// </summary>
        /// <param name="start">Beginn des Zeitraums.</param>
        /// <param name="ende">Ende des Zeitraums.</param>
        /// <returns></returns>
        public bool ExistAbschreibung(DateTime start, DateTime ende)
        {
            // Buchungsdatum is compared with its time of day against the bare start and end dates.
            // Deleted bookings count, and enumeration sorts the list first.
            foreach (AfaBuchung buchung in this)
            {
                if (buchung.Buchungsdatum >= start.Date && buchung.Buchungsdatum <= ende.Date)
                {
                    if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.IstAbschreibung)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// if absschreibungbuchung (Jahresabschreibung oder Einmalabschreibung) changed
        /// </summary>
        /// <returns></returns>
        public bool ExistsAbsschreibungBuchungenChanged(DateTime start, DateTime ende)
        {
            // Same filter as ExistAbschreibung, but only bookings whose Changed flag is set count.
            // So it answers whether any depreciation in the range has been edited.
            foreach (AfaBuchung afaBuchung in this)
            {
                if (afaBuchung.Buchungsdatum >= start.Date
                    && afaBuchung.Buchungsdatum <= ende.Date
                    && afaBuchung.Changed
                    )
                {
                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                        || afaBuchung.AfaBuchungsart ==  AfaWgBuchungsart.KalkAbschreibung
                        || afaBuchung.AfaBuchungsart ==  AfaWgBuchungsart.IstAbschreibung)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gibt den Jahresabschreibungsbetrag innerhalb eines Zeitraums zurück.
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <returns></returns>
        public decimal GetJahresAbschreibungBetrag(DateTime von, DateTime bis)
        {
            // Sums AfaLaufend of undeleted bookings dated from von to bis, both inclusive. Counted
            // are the three depreciation kinds, SonderAfABetrag, and Teilabgang bookings that
            // still have remaining useful months, but only when no Abschreibung or
            // KalkAbschreibung exists in the Teilabgang's month. Example: a Teilabgang with
            // AfaLaufend 50 and 12 remaining months, plus a year-end Abschreibung of 400, gives
            // 450 if the Teilabgang's month has no other depreciation, and 400 if it has one.
            decimal jahresAbschreibungsbetrag=0;
            if (list == null)
            {
                return 0;
            }
            foreach (AfaBuchung buchung in list)
            {
                if (!buchung.Geloescht)
                {
                    if (von <= buchung.Buchungsdatum && bis >= buchung.Buchungsdatum)
                    {
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung 
                            || buchung.AfaBuchungsart == AfaWgBuchungsart.IstAbschreibung 
                            || buchung.AfaBuchungsart ==  AfaWgBuchungsart.KalkAbschreibung 
                            || buchung.AfaBuchungsart ==  AfaWgBuchungsart.SonderAfABetrag
                            || (buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang 
                                    && !this.CheckHasAbschreibungImTeilabgangMonat(buchung.Buchungsdatum) 
                                    && buchung.MonateRestnutzung > 0))
                        {
                            jahresAbschreibungsbetrag += buchung.AfaLaufend;
                        }
                    }
                }
            }
            return jahresAbschreibungsbetrag;
        }
        /// <summary>
        /// Prüft internal, ob im Teilabgangmonat eine echt AfA Buchung gibt
        /// (in dem Fall wird extern die volle Jahresabschreibung gebucht).
        /// Aufrufer: GetJahresAbschreibungBetrag();
        /// </summary>
        /// <param name="buchungsdatum"></param>
        /// <returns></returns>
        internal bool CheckHasAbschreibungImTeilabgangMonat(DateTime buchungsdatum)
        {
            // Builds the calendar month around the date. A booking on the 15th of a 30-day month
            // gives the range from the 1st to the 30th, with DaysInMonth supplying the last day.
            var von = new DateTime(buchungsdatum.Year, buchungsdatum.Month, 1);
            var bis = new DateTime(buchungsdatum.Year, buchungsdatum.Month, DateTime.DaysInMonth(buchungsdatum.Year, buchungsdatum.Month));
            // Only Abschreibung and KalkAbschreibung are looked for, not IstAbschreibung.
            // FindBuchung does not skip deleted bookings, so a deleted depreciation in that month
            // also counts.
            return 
                this.FindBuchung(von, bis, AfaWgBuchungsart.Abschreibung) != null
                || this.FindBuchung(von, bis, AfaWgBuchungsart.KalkAbschreibung) != null;
        }

        /// <summary>
        /// Liefert Abschreibung aus einem TA ohne Restnutzungsdauer (Endabgang)
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <returns></returns>
        public decimal GetAbschreibungsbetragAusTeilabangOhneRestnutzungsdauer(DateTime von, DateTime bis)
        {
            // Complements GetJahresAbschreibungBetrag, which skips Teilabgang bookings without
            // remaining months. This method adds up exactly those (MonateRestnutzung 0 or below)
            // in the date range. FindBuchungen does not filter deleted bookings.
            decimal ab = 0;
            foreach (var buchung in this.FindBuchungen(von, bis, AfaWgBuchungsart.Teilabgang))
            {
                if (buchung.MonateRestnutzung <= 0)
                {
                    ab += buchung.AfaLaufend;
                }
            }
            return ab;
        } 


        /// <summary>
        /// Gibt den bereits gebuchten Jahresabschreibungsbetrag innerhalb eines Zeitraums zurück.
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <returns></returns>
        internal decimal GetJahresAbschreibungBetragGebucht(DateTime von, DateTime bis)
        {
            // Sums AfaGebucht, not AfaLaufend, and only for undeleted bookings whose origin is
            // Wirtschaftsguttabelle. Teilabgang counts here with no remaining-months condition,
            // while KalkAbschreibung is left out.
            decimal jahresAbschreibungsbetrag = 0;
            if (list == null)
            {
                return 0;
            }
            foreach (AfaBuchung buchung in list)
            {
                if (!buchung.Geloescht)
                {
                    if (von <= buchung.Buchungsdatum && bis >= buchung.Buchungsdatum && (buchung.Buchungsherkunft == Buchungsarten.Wirtschaftsguttabelle))
                    {
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || buchung.AfaBuchungsart == AfaWgBuchungsart.IstAbschreibung || buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang || buchung.AfaBuchungsart == AfaWgBuchungsart.SonderAfABetrag)
                        {
                            jahresAbschreibungsbetrag += buchung.AfaGebucht;
                        }
                    } 
                }
            }           
            return jahresAbschreibungsbetrag;
        }

        /// <summary>
        /// Gibt den Abschreibungsbetrag (Jahres-, Ist-Abschreibung und Teilabgang) zu dem angegebenen Zeitpunkt zurück.
        /// </summary>
        /// <param name="zeitpunkt"></param>
        /// <returns></returns>
        public decimal GetAbschreibungBetrag(DateTime zeitpunkt)
        {
            // Matches on the calendar day alone and sums AfaGebucht of Abschreibung,
            // IstAbschreibung and Teilabgang bookings, whatever their origin. Deleted bookings are
            // included.
            decimal abschreibungsBetrag=0;

            if (list == null)
            {
                return 0;
            }
            foreach (AfaBuchung buchung in list)
            {
                if (buchung.Buchungsdatum.Date.Equals(zeitpunkt.Date))
                {
                    if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung 
                        || buchung.AfaBuchungsart  == AfaWgBuchungsart.IstAbschreibung 
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                    {
                        abschreibungsBetrag += buchung.AfaGebucht;
                    }
                }
            }
            return abschreibungsBetrag;
        }

        /// <summary>
        /// Gibt den Kalk. Abschreibbetrag zu dem angegebenen Zeitpunkt zurück.
        /// </summary>
        /// <param name="zeitpunkt"></param>
        /// <returns></returns>
        public decimal GetKalkAbschreibungBetrag(DateTime zeitpunkt)
        {
            // The calculated (Kalk) counterpart of GetAbschreibungBetrag: the same day match,
            // summing AfaGebucht of KalkAbschreibung bookings only, with deleted ones included.
            decimal abschreibungsBetrag = 0;

            if (list == null)
            {
                return 0;
            }
            foreach (AfaBuchung buchung in list)
            {
                if (buchung.Buchungsdatum.Date.Equals(zeitpunkt.Date))
                {
                   if (buchung.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung)
                    {
                        abschreibungsBetrag += buchung.AfaGebucht;
                    }
                }
            }
            return abschreibungsBetrag;
        }
        /// <summary>
        /// Gibt die Jahresabschreibung aus dieser Sammlung zurück.
        /// </summary>
        /// <param name="endZeitraum"></param>
        /// <param name="herkunft">Die Herkunft der AfA-Buchung / Erfassungsart einer Buchung</param>
        /// <returns></returns>
        [Obsolete("Funktion doppelt vorhanden. FindJahresAbschreibungsbuchung verwenden", true)]
        public AfaBuchung FindJahresAbschreibung(DateTime endZeitraum, Buchungsarten herkunft)
        {
            // The Obsolete attribute has its error flag set, so any code that calls this overload
            // fails to compile. FindJahresAbschreibungsbuchung applies the same type, day and
            // origin filter.
            return
                list.Find(
                    delegate(AfaBuchung item)
                    {
                        if (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                            item.AfaBuchungsart == AfaWgBuchungsart.IstAbschreibung ||
                            item.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung)
                        {
                            if (item.Buchungsdatum.Date.Equals((endZeitraum.Date)))
                            {
                                return item.Buchungsherkunft == herkunft;
                            }
                        }
                        return false;
                    });
        }

        /// <summary>
        /// Gibt die Jahresabschreibung aus dieser Sammlung zurück.
        /// </summary>
        /// <param name="endZeitraum"></param>
        /// <param name="herkunft">Die Herkunft der AfA-Buchung / Erfassungsart einer Buchung</param>
        /// <returns></returns>
        public AfaBuchung FindJahresAbschreibungsbuchung(DateTime endZeitraum, Buchungsarten herkunft)
        {
            // Creates an empty list as a side effect. After this call the List property is no
            // longer null, even though Count stays 0.
            if(list==null)
            {
                list = new List<AfaBuchung>();
            }
            // Returns the first Abschreibung, Ist or Kalk booking in current list order that falls
            // on the same calendar day and has the given origin. Deleted bookings are not skipped.
            // FindLetzeBuchungOhneJahresAfA and CheckSetReorganisation call this with
            // Buchungsarten.Fibu.
            return
                list.Find(
                    delegate(AfaBuchung item)
                    {
                        if (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung 
                            || item.AfaBuchungsart == AfaWgBuchungsart.IstAbschreibung
                            || item.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung)
                        {
                            if (item.Buchungsdatum.Date == endZeitraum.Date)
                            {
                                return item.Buchungsherkunft == herkunft;
                            }
                        }
                        return false;
                    });
        }
        /// <summary>
        /// Diese Routine ist nur bei unterjährige Abschreibung im Bestand erforderlich.
        /// Dort soll die erste Abschreibung im unterjährigen 
        /// Bestand von der Abschreibung im zweiten Bestand unterschieden werden.
        /// </summary>
        /// <param name="beginZeitraum"></param>
        /// <param name="endZeitraum"></param>
        /// <param name="herkunft">Die Herkunft der AfA-Buchung / Erfassungsart einer Buchung</param>
        /// <param name="wg">Wirtschaftsgut (notwendig bei unterjähriger Abschreibung im Bestand)</param>
        /// <returns></returns>
        public AfaBuchung FindUnterJaehrigeJahresAbschreibungsbuchung(DateTime beginZeitraum, DateTime endZeitraum, Buchungsarten herkunft, AfaWirtschaftsgut wg)
        {
            // With no list there is no last booking, so the period and asset checks below are
            // skipped.
            if (list == null)
            {
                return null;
            }
            //wenn letzte Buchung im gewählten Zr nicht für unterjährige Berechnung
            //bestimmt ist wird sie nicht "gefunden" (buchung = null)
            //letzte Buchung
            var buchung = this.FindLetzeBuchung(endZeitraum);
            // The book value threshold the last booking is compared against is 0 by default, 1 for
            // DESSAU and the asset's manual residual book value for PROGRAMM.
            decimal dessauErinnerung = 0;
            if (wg.ErinnerungswertHGB == AfaErinnerungswert.DESSAU)
            {
                dessauErinnerung = 1;
            }
            if (wg.ErinnerungswertHGB == AfaErinnerungswert.PROGRAMM)
            {
                dessauErinnerung = wg.ManuellerRestbuchwertHB;
            }
            // The last undeleted booking up to the end date, in sorted order, survives only if it
            // lies between the begin and end dates, comes from the Wirtschaftsguttabelle and is
            // one of the three depreciation kinds. Otherwise the method returns null.
            if (buchung != null )
            {
                if (beginZeitraum <= buchung.Buchungsdatum && buchung.Buchungsdatum <= endZeitraum 
                    && buchung.Buchungsherkunft == Buchungsarten.Wirtschaftsguttabelle 
                    && (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung 
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung 
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.IstAbschreibung))
                {
                    // The booking is dropped when it is linear or still has remaining months, and
                    // its book value differs from the threshold. Examples: a non-linear booking
                    // with 0 remaining months is kept. A linear booking with book value 500 under
                    // DESSAU (threshold 1) gives null. A linear booking with book value 1 under
                    // DESSAU is kept.
                    if (buchung != null && (buchung.Abschreibungsart == ArtenAfa.Linear || buchung.MonateRestnutzung != 0) && buchung.BuchwertAktuell != dessauErinnerung)
                    {
                        buchung= null;
                    }
                }
                else
                {
                    buchung = null;
                }
            }
            return buchung;
        }

        /// <summary>
        /// Gibt die Kalk Jahresabschreibung aus dieser Sammlung zurück.
        /// </summary>
        /// <param name="endZeitraum"></param>
        /// <param name="herkunft">Die Herkunft der AfA-Buchung / Erfassungsart einer Buchung</param>
        /// <returns></returns>
        public AfaBuchung FindKalkJahresAbschreibung(DateTime endZeitraum, Buchungsarten herkunft)
        {
            // Like FindJahresAbschreibungsbuchung but for KalkAbschreibung only. The first match
            // in list order wins, and deleted bookings can be returned.
            return
                list.Find(
                    delegate(AfaBuchung item)
                    {
                        if (item.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung)
                        {
                            if (item.Buchungsdatum.Date.Equals((endZeitraum.Date)))
                            {
                                return item.Buchungsherkunft == herkunft;
                            }
                        }
                        return false;
                    });
        }

        /// <summary>
        /// Gibt die Jahresabschreibung aus dieser Sammlung zurück.
        /// </summary>
        /// <param name="endZeitraum"></param>
        /// <returns></returns>
        public AfaBuchung FindDummyJahresAbschreibungsbuchung(DateTime endZeitraum)
        {
            // Finds an Abschreibung on the given day that has Undefiniert origin and
            // Erfassungsnummer 0. Real bookings with an entry number never match.
            return
                list.Find(
                    item =>
                    {
                        if (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung)
                        {
                            if (item.Buchungsdatum.Date.Equals((endZeitraum.Date)))
                            {
                                return item.Buchungsherkunft == Buchungsarten.Undefiniert 
                                    && item.Erfassungsnummer == 0;
                            }
                        }
                        return false;
                    });
        }

        /// <summary>
        /// Gibt die Jahresabschreibung aus dieser Sammlung zurück.
        /// </summary>
        /// <param name="endZeitraum"></param>
        /// <param name="herkunft">Herkunft der AfABuchung</param>
        /// <returns></returns>
        internal AfaBuchung FindDummyJahresAbschreibungsbuchung(DateTime endZeitraum, Buchungsarten herkunft)
        {
            // Same search as the public overload, with the origin supplied by the caller instead
            // of fixed to Undefiniert.
            return
                list.Find(
                    item =>
                    {
                        if (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung)
                        {
                            if (item.Buchungsdatum.Date.Equals((endZeitraum.Date)))
                            {
                                return item.Buchungsherkunft == herkunft && item.Erfassungsnummer == 0;
                            }
                        }
                        return false;
                    });
        }

        /// <summary>
        /// Liefert die letzte Buchung zum Datum zurück.
        /// </summary>
        /// <param name="datum"></param>
        /// <returns></returns>
        public AfaBuchung FindLetzeBuchung(DateTime datum)
        {
            // Sorts first, so "last" means last in sort order among undeleted bookings dated up to
            // the given day. It is not necessarily the one with the latest date, because
            // Anschaffung-type bookings are ordered by rank alone.
            AfaBuchung letzteBuchung = null;
            int lastIndex = 0;
            if (!isSorted)
            {
                Sort();
            }
            if (list == null)
            {
                return null;
            }
            foreach (AfaBuchung buchung in list)
            {
                // Positions only grow while walking a sorted list, so the IndexOf check normally
                // passes, and each later qualifying booking replaces the earlier one.
                // Buchungsdatum is compared including its time against the bare date. Example: a
                // sorted list of Anschaffung, Zugang and a year-end Abschreibung, searched with a
                // mid-year date, returns the Zugang if it is dated on or before that day.
                if (buchung.Buchungsdatum <= datum.Date && list.IndexOf(buchung) >= lastIndex && !buchung.Geloescht)
                {
                    letzteBuchung = buchung;
                    lastIndex = list.IndexOf(buchung);
                }
            }
            return letzteBuchung;
        }

        /// <summary> Liefert die letzte Buchung zum Datum zurück.</summary>
        /// <param name="datum"></param>
        ///  <param name="afaWgBuchungsart"></param>
        /// <returns></returns>
        internal AfaBuchung FindLetzeBuchungOneBa(DateTime datum, AfaWgBuchungsart afaWgBuchungsart)
        {
            // Same walk as FindLetzeBuchung, but it skips bookings of the one given kind instead
            // of skipping deleted ones, so a deleted booking can be returned.
            AfaBuchung letzteBuchung = null;
            int lastIndex = 0;
            if (!isSorted)
            {
                Sort();
            }
            if (list == null)
            {
                return null;
            }
            foreach (AfaBuchung buchung in list)
            {
                if (buchung.Buchungsdatum <= datum.Date && list.IndexOf(buchung) >= lastIndex && buchung.AfaBuchungsart != afaWgBuchungsart)
                {
                    letzteBuchung = buchung;
                    lastIndex = list.IndexOf(buchung);
                }
            }
            return letzteBuchung;
        }

        /// <summary> Liefert die letzte Buchung zum Datum zurück.</summary>
        /// <param name="datum"></param>
        ///  <param name="afaWgBuchungsarten"></param>
        /// <returns></returns>
        internal AfaBuchung FindLetzeBuchungOneBas(DateTime datum, IEnumerable<AfaWgBuchungsart> afaWgBuchungsarten)
        {
            // Excludes every kind in the given set. The set is walked again for each candidate, so
            // it should be re-enumerable. An empty set makes this FindLetzeBuchung without the
            // Geloescht filter.
            AfaBuchung letzteBuchung = null;
            int lastIndex = 0;
            if (!isSorted)
            {
                Sort();
            }
            if (list == null)
            {
                return null;
            }
            foreach (AfaBuchung buchung in list)
            {
                if (buchung.Buchungsdatum <= datum.Date && list.IndexOf(buchung) >= lastIndex)
                {
                    var b = true;
                    foreach (AfaWgBuchungsart afaWgBuchungsart in afaWgBuchungsarten)
                    {
                        if (buchung.AfaBuchungsart == afaWgBuchungsart)
                        {
                            b = false;
                        }
                    }
                    if (b)
                    {
                        letzteBuchung = buchung;
                        lastIndex = list.IndexOf(buchung);
                    }
                   
                }
            }
            return letzteBuchung;
        }
        /// <summary> Liefert die letzte Buchung zum Datum zurück.</summary>
        /// <param name="datum"></param>
        /// <returns></returns>
        internal AfaBuchung FindLetzeBuchungOhneJahresAfA(DateTime datum)
        {
            AfaBuchung letzteBuchung = null;
            int lastIndex = 0;
            if (!isSorted)
            {
                Sort();
            }
            if (list == null)
            {
                return null;
            }
            // A FiBu year depreciation exactly on the given day must exist. Otherwise there is
            // nothing to look past, and the method returns null.
            var jahresAfa = this.FindJahresAbschreibungsbuchung(datum, Buchungsarten.Fibu);

            //wenn es keine Jahresabschreibung gibt kann ja auch keine Buchung änder gefunden werden
            if (jahresAfa == null)
            {
                return null;
            }
            foreach (AfaBuchung buchung in list)
            {
                // Returns the last booking in sort order up to the date whose Id differs from that
                // year depreciation. Deleted bookings are included, and any other booking sharing
                // that Id is skipped too.
                if (buchung.Buchungsdatum <= datum.Date && list.IndexOf(buchung) >= lastIndex && buchung.Id != jahresAfa.Id)
                {
                    letzteBuchung = buchung;
                    lastIndex = list.IndexOf(buchung);
                }
            }
            return letzteBuchung;
        }

        /// <summary>
        /// Liefert die letzte Buchung im Zeitraum.
        /// </summary>
        /// <param name="beginn"></param>
        /// <param name="ende"></param>
        /// <param name="buchungsart"></param>
        /// <returns></returns>
        internal AfaBuchung FindLetzeBuchung(DateTime beginn, DateTime ende, AfaWgBuchungsart buchungsart)
        {
            // Combines the kind filter, the Geloescht filter and the inclusive date range with the
            // usual sorted walk, so it returns the latest qualifying booking in sort order.
            AfaBuchung letzteBuchung = null;
            int lastIndex = 0;
            if (!isSorted)
            {
                Sort();
            }
            if (list == null)
            {
                return null;
            }
            foreach (AfaBuchung buchung in list)
            {
                if (!buchung.Geloescht && buchung.AfaBuchungsart == buchungsart && (buchung.Buchungsdatum >= beginn.Date && buchung.Buchungsdatum <= ende.Date)
                    && list.IndexOf(buchung) >= lastIndex)
                {
                    letzteBuchung = buchung;
                    lastIndex = list.IndexOf(buchung);
                }
            }
            return letzteBuchung;
        }



        /// <summary>
        /// Liefert eine Liste von Buchungen im Block zurück.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="ende"></param>
        /// <param name="afaWgBuchungsarten"></param>
        /// <returns></returns>
        public List<AfaBuchung> FindBuchungenOneBas(DateTime start, DateTime ende, IEnumerable<AfaWgBuchungsart> afaWgBuchungsarten)
        {
            // Returns null rather than an empty list when there is no list. It compares full
            // timestamps without Date, and it keeps the current list order without sorting.
            if (list == null)
            {
                return null;
            }
            var result = new List<AfaBuchung>();
            foreach (var buchung in list)
            {
                if (buchung.Buchungsdatum>= start && buchung.Buchungsdatum <= ende)
                {
                    // A booking is included only if its kind is absent from the excluded set, so
                    // the flag starts true and any matching kind switches it off. Deleted bookings
                    // are not filtered out.
                    var hasEinschluss = true;
                    foreach (AfaWgBuchungsart afaWgBuchungsart in afaWgBuchungsarten)
                    {
                        if (buchung.AfaBuchungsart == afaWgBuchungsart)
                        {
                            hasEinschluss = false;
                        }
                    }
                    if (hasEinschluss)
                    {
                        result.Add(buchung);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Liefert die letzte Abgangsbuchung im Zeitraum.
        /// </summary>
        /// <param name="dtBeginn"></param>
        /// <param name="dtEnde"></param>
        /// <returns></returns>
        internal AfaBuchung FindLetztenUebertragWg(DateTime dtBeginn, DateTime dtEnde)
        {
            // Sorts and returns the last Abgangserfassung in sort order within the inclusive date
            // range. Deleted bookings are considered too.
            AfaBuchung letzteBuchung = null;
            int lastIndex = 0;
            if (!isSorted)
            {
                Sort();
            }
            foreach (AfaBuchung buchung in list)
            {
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abgangserfassung 
                    && (buchung.Buchungsdatum <= dtEnde.Date && buchung.Buchungsdatum >= dtBeginn.Date)
                    && list.IndexOf(buchung) >= lastIndex)
                {
                    letzteBuchung = buchung;
                    lastIndex = list.IndexOf(buchung);
                }
            }
            return letzteBuchung;
        }

        /// <summary>
        /// Liefert die AfaBuchung basierend auf der Erfassungsnummer.
        /// </summary>
        /// <param name="erfassungsNummer">Erfassungsnummer des Geschäftsvorfalls</param>
        /// <param name="buchungsart">Herkunft der Buchung</param>
        /// <returns></returns>
        public AfaBuchung FindAfaBuchung(int erfassungsNummer, Buchungsarten buchungsart)
        {
            // Entry number 0 is treated as "no entry number", the value the dummy year
            // depreciation carries, so it never matches here. The loop does not stop at the first
            // hit and returns the last undeleted match in current list order.
            AfaBuchung buchung = null;
            if (erfassungsNummer == 0)
            {
                return null;
            }
            if (list == null)
            {
                return null;
            }
            foreach (AfaBuchung buch in list)
            {
                if (!buch.Geloescht
                        && buch.Erfassungsnummer == erfassungsNummer
                        && buch.Buchungsherkunft == buchungsart)
                {
                    buchung = buch;
                }
            }
            return buchung;
        }

       /// <summary>
        /// Liefert die AfaBuchung basierend auf der HB Erfassungsnummer (HB/IAS/HGB).
        /// - vormals als Sachbuchungsid bezeichnet (Referiert auf KOZ). KOZ Referenz = alte Fibu, somit ist Bezeichnung unglücklich.
       /// </summary>
       /// <param name="bilanzBuchungId">Erfassungsnummer des Geschäftsvorfalls</param>
       /// <returns></returns>
       public AfaBuchung FindAfaBuchung(long bilanzBuchungId)
       {
           // An Id of 0 means no balance-sheet booking and returns null at once. As above, the
           // last undeleted match in list order is returned.
           AfaBuchung buchung = null;
           if (bilanzBuchungId == 0)
           {
               return null;
           }
           if (list == null)
           {
               return null;
           }
           foreach (AfaBuchung buch in list)
           {
               if (!buch.Geloescht
                       && buch.BilanzBuchungId == bilanzBuchungId)
               {
                   buchung = buch;
               }
           }
           return buchung;
       }

        /// <summary>
        /// Liefert die AfaBuchung basierend auf der Erfassungsnummer im Zeitraum
        /// </summary>
        /// <param name="erfassungsNummer">Erfassungsnummer des Geschäftsvorfalls</param>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="buchungsart">Herkunft der Buchung</param>
        /// <returns></returns>
        public AfaBuchung FindAfaBuchung(int erfassungsNummer, DateTime von, DateTime bis, Buchungsarten buchungsart)
        {
            // Entry number 0 is only searched for when the origin is ETGFibuZeitraum. The loop
            // keeps the last undeleted match whose calendar day lies from von to bis, both
            // inclusive.
            AfaBuchung buchung = null;
            //2. Buchungsart in der Buchungen nachbearbeitet werden macht ETG Fibu Zeitraum
            if (erfassungsNummer == 0 && buchungsart != Buchungsarten.ETGFibuZeitraum)
            {
                return null;
            }
            if (list == null)
            {
                return null;
            }
            foreach (AfaBuchung buch in list)
            {
                if (!buch.Geloescht
                        && buch.Erfassungsnummer == erfassungsNummer
                        && buch.Buchungsherkunft == buchungsart )
                {
                    if (von.Date <= buch.Buchungsdatum.Date)
                    {
                        if (buch.Buchungsdatum.Date <= bis.Date)
                        {
                            buchung = buch;
                        }
                    }
                }
            }
            return buchung;
        }

        /// <summary>
        /// Liefert eine Buchung im Zeitraum und von einer Buchungsart.
        /// </summary>
        /// <param name="dtBeginn"></param>
        /// <param name="dtEnde"></param>
        /// <param name="afaWgBuchungsart"></param>
        /// <returns></returns>
        internal AfaBuchung FindBuchung(DateTime dtBeginn, DateTime dtEnde, AfaWgBuchungsart afaWgBuchungsart)
        {
            // Returns the first booking of that kind in current list order whose calendar day is
            // in the range, deleted or not. CheckHasAbschreibungImTeilabgangMonat only needs to
            // know whether one exists.
            if (list == null)
            {
                return null;
            }
            foreach (AfaBuchung buchung in list)
            {
                if (buchung.Buchungsdatum.Date >= dtBeginn.Date)
                {
                    if (buchung.Buchungsdatum.Date <= dtEnde.Date && buchung.AfaBuchungsart==afaWgBuchungsart)
                    {
                        return buchung;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Liefert eine Buchung im Zeitraum und von einer Buchungsart.
        /// </summary>
        /// <param name="dtBeginn"></param>
        /// <param name="dtEnde"></param>
        /// <param name="afaWgBuchungsart"></param>
        /// <returns></returns>
        internal IEnumerable<AfaBuchung> FindBuchungen(DateTime dtBeginn, DateTime dtEnde, AfaWgBuchungsart afaWgBuchungsart)
        {
            // Iterator method: nothing runs until enumeration starts, and the list is read live.
            // Changing the list while a caller is still enumerating makes List<T>'s enumerator
            // throw, which is why GetBetragZugaengeImZeitraum copies the results first.
            if (list == null)
            {
                yield break;
            }
            foreach (var buchung in list)
            {
                if (buchung.Buchungsdatum.Date >= dtBeginn.Date)
                {
                    if (buchung.Buchungsdatum.Date <= dtEnde.Date && buchung.AfaBuchungsart==afaWgBuchungsart)
                    {
                        yield return buchung;
                    }
                }
            }
        }
        /// <summary>
        /// Liefert eine Buchungsliste anhand der Buchungsarten und Herkunft.
        /// </summary>
        /// <param name="buchart">die Bucharteninstanz</param>
        /// <param name="herkunft">die Buchungsherkunft</param>
        /// <param name="von">Startdatum</param>
        /// <param name="bis">Enddatum</param>
        public List<AfaBuchung> GetBuchungen(AfaWgBuchungsart buchart, Buchungsarten herkunft, DateTime von, DateTime bis)
        {
            // Returns an empty list, never null. The kind and origin must both match, and the
            // calendar day must lie between von and bis inclusive. Deleted bookings are included.
            var retValue = new List<AfaBuchung>();
            if (list == null)
            {
                return retValue;
            }
            foreach (var buchung in list)
            {
                if (buchung.AfaBuchungsart == buchart && buchung.Buchungsherkunft == herkunft)
                {
                    if (buchung.Buchungsdatum.Date >= von.Date)
                    {
                        if (buchung.Buchungsdatum.Date <= bis.Date)
                        {
                            retValue.Add(buchung);
                        }
                    }
                }
            }
            return retValue;

        }
        /// <summary>
        /// Liefert eine Buchungsliste aller Buchungsarten innerhalb eines Zeitraums.
        /// </summary>
        /// <param name="von">Startdatum</param>
        /// <param name="bis">Enddatum</param>
        public List<AfaBuchung> GetZeitraumsBuchungen(DateTime von, DateTime bis)
        {
            // Walks the collection through its sorting enumerator, so the result comes back in
            // sort order. Comparisons use full timestamps, and deleted bookings are included.
            var result = new List<AfaBuchung>();
            foreach (var afaBuchung in this)
            {
                if (von <= afaBuchung.Buchungsdatum && afaBuchung.Buchungsdatum <= bis)
                {
                    result.Add(afaBuchung);
                }
            }
            return result;
        }
        /// <summary>
        /// Gibt eine Liste der Buchungen basierend auf der Änderungs-ID zurück.
        /// </summary>
        /// <param name="id">die Änderungs-ID</param>
        public List<AfaBuchung> GetBuchungenMitWgChangesId(long id)
        {
            // Returns every booking whose WirtschaftsgutChangeId equals the given id, in current
            // list order, deleted ones included.
            return this.list.FindAll(f => f.WirtschaftsgutChangeId == id);
        }
        /// <summary>
        /// Gibt eine Liste aller Buchungen von einer Buchungsart zurück.
        /// </summary>
        /// <param name="herkunft"></param>
        public AfaBuchungHbCollection GetAllBuchungen(Buchungsarten herkunft)
        {
            // The new collection shares this one's Mandant and owner asset, so it sorts the same
            // way. Its bookings go through Add, so positive-Id duplicates are dropped and the
            // result starts unsorted.
            var result = new AfaBuchungHbCollection(this.afaMandant, this.ownerWirtschaftsgut);

            foreach (AfaBuchung buchung in this)
            {
                if (buchung.Buchungsherkunft == herkunft)
                {
                    result.Add(buchung);
                }
            }
            return result;
        }

        
        /// <summary>
        /// Gibt die Anzahl der Elemente in der Sammlung zurück.
        /// </summary>
        public int Count
        {
            // Counts deleted bookings too, since it only reports the size of the underlying list.
            get
            {
                if (list == null)
                    return 0;
                else
                    return list.Count;
            }
        }
        #endregion
        #region ISupportInitialize Members
        /// <summary>
        /// Kann verwendet werden, um die Liste im Initialisierungsmodus zu nehmen. 
        /// z.B. WPF 
        /// </summary>
        public void BeginInit()
        {
            (this.list as ISupportInitialize)?.BeginInit();
        }
        /// <summary>
        /// Kann verwendet verwendet werden, um die Liste aus dem Initialisierungsmodus auszunehmen.
        /// z.B. WPF
        /// </summary>
        public void EndInit()
        {
            (this.list as ISupportInitialize)?.EndInit();
        }
        #endregion
        #region IEnumerable<AfaBuchung> VE000 Members
        /// <summary>
        /// Because this is an iterator, the Sort runs at the first MoveNext, not when GetEnumerator
        /// is called. Adding to or removing from the list during a foreach over the collection
        /// makes the inner List&lt;T&gt; enumerator throw.
        /// </summary>
        public IEnumerator<AfaBuchung> GetEnumerator()
        {
            if (list == null)
            {
                yield break;
            }
            else
            {
                if (!isSorted)
                {
                    Sort();
                }
                foreach (AfaBuchung buchung in list)
                {
                    yield return buchung;
                }
            }
        }

        /// <summary>
        /// Gibt eine Liste der Buchungen zurück, die im Änderungsfall reorganisiert werden müssen.
        /// </summary>
        /// <param name="fibuZr">der Fibuzeitraum</param>
        /// <param name="addedBuchung">die hinzugefügte Buchung</param>
        public List<AfaBuchung> GeteListToReorga(AfaZeitraum fibuZr , AfaBuchung addedBuchung, AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibubuchung)
        {
            // The result is the shared listReorga field. It stays null if no check has ever
            // created it, and it is emptied by the next call.
            this.CheckSetReorganisation(fibuZr, addedBuchung, wg, fibubuchung);

            return this.listReorga;
        }

        private void CheckSetReorganisation(AfaZeitraum fibzZr, AfaBuchung addedBuchung, AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibubuchung)
        {
            // Clears the previous result in place, so the same list object is reused across calls.
            if (this.listReorga != null)
            {
                this.listReorga.Clear();
            }
            // Forces a sort even when isSorted is already true. The position comparisons below
            // depend on every booking being in its sorted place.
            this.Sort();
            foreach (AfaBuchung buchung in list)
            {
                // Deleted bookings are never marked. Each undeleted booking first goes through the
                // FiBu-deletion rules, then through the rules tied to the added booking, and both
                // stages can mark it.
                if (!buchung.Geloescht)
                {
                    /*
                     * Bei entfernten FiBu-Buchungen werden die betroffenen AfA-Buchungen zur Neuberechnung vorgemerkt
                     */
                    if (fibubuchung.InFibuGeloescht)
                    {
                        //darf nur angepasst werden wenn fibu buchung im gleichen Monat wie afa Buchung liegt
                        if ((fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang 
                                || fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Einmalabschreibung)
                            && buchung.Buchungsdatum >= new DateTime(fibubuchung.Datum.Year, fibubuchung.Datum.Month, 1)
                            && buchung.Buchungsdatum <= new DateTime(fibubuchung.Datum.Year, fibubuchung.Datum.Month, DateTime.DaysInMonth(fibubuchung.Datum.Year, fibubuchung.Datum.Month))
                            && (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                                || buchung.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung
                                || buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang))
                        {
                            // For a deleted FiBu Abgang or Einmalabschreibung, only Abschreibung,
                            // Kalk and Teilabgang bookings in the same calendar month as the FiBu
                            // date are added. They go in directly, without the Id duplicate check
                            // that AddItemToUpdate performs.
                            if (listReorga == null)
                            {
                                listReorga = new List<AfaBuchung>();
                            }
                            listReorga.Add(buchung);
                        }
                        else if (fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Umbuchung
                            && buchung.Buchungsdatum >= fibzZr.Beginn
                            && buchung.Buchungsdatum <= fibzZr.Ende
                            && buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung)
                        {
                            // For a deleted FiBu Umbuchung, an Abschreibung inside the period is
                            // only marked when the asset's own collection, which may be a
                            // different instance, holds a FiBu year depreciation on the period
                            // end.
                            if (wg.BuchungHbCollection.FindJahresAbschreibungsbuchung(fibzZr.Ende, Buchungsarten.Fibu) != null)
                            {
                                this.AddItemToUpdate(buchung);
                            }
                        }
                        /*
                         * Änderung der Anschaffung im lfd Jahr soll die AfA anpassen
                         */
                        else if ((fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zugaengeerfassung 
                                    || fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.ErhoehungAnschaffungskosten)
                            && buchung.Buchungsdatum >= fibzZr.Beginn
                            && buchung.Buchungsdatum <= fibzZr.Ende
                            && (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung 
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang))
                        {
                            // A deleted FiBu Zugang or AHK increase marks the period's
                            // Abschreibung, Kalk and Teilabgang bookings so that the current
                            // year's depreciation follows the changed acquisition values.
                            this.AddItemToUpdate(buchung);
                        }
                        //Switch ETGG nachträglich setzen.
                        else if ((fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zugaengeerfassung 
                                    || fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.ErhoehungAnschaffungskosten)
                            && buchung.Buchungsdatum >= fibzZr.Beginn
                            && buchung.Buchungsdatum <= fibzZr.Ende && buchung.Id == addedBuchung.Id
                            && (buchung.AfaBuchungsart == AfaWgBuchungsart.Zugaengeerfassung
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.ErhoehungAnschaffungskosten))
                        {
                            // Same FiBu kinds, but here the Zugang or AHK increase booking in the
                            // period is marked only if it is the added booking itself.
                            this.AddItemToUpdate(buchung);
                        }
                        else if (fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgangserfassung
                            && buchung.Buchungsdatum >= fibzZr.Beginn
                            && buchung.Buchungsdatum <= fibzZr.Ende
                            && (buchung.AfaBuchungsart == AfaWgBuchungsart.Zugaengeerfassung
                                || buchung.AfaBuchungsart == AfaWgBuchungsart.ErhoehungAnschaffungskosten
                                || buchung.AfaBuchungsart == AfaWgBuchungsart.Abgangserfassung))
                        {
                            // A deleted FiBu Abgangserfassung marks the Zugang, AHK increase and
                            // Abgangserfassung bookings of the current period.
                            this.AddItemToUpdate(buchung);
                        }
                        else if (fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.ZuschreibungAfa)
                        {
                            if (buchung.Buchungsdatum.Date >= fibubuchung.Datum.Date)
                            {
                                // For a deleted FiBu ZuschreibungAfa, every booking on or after
                                // the FiBu booking's day is marked, whatever its kind.
                                this.AddItemToUpdate(buchung);
                            }
                        }
                        /*
                         * Bei einer Abschreibung in der FiBu müssen die Abgänge und Umbuchungen ab dem Datum der FiBu-Buchung neu berechnet werden
                         */
                        else if ((fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abschreibung
                                    || fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.KalkAbschreibung)
                            && (buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang 
                                || buchung.AfaBuchungsart == AfaWgBuchungsart.Einmalabschreibung 
                                || buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung
                                || buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang))
                        {
                            if (buchung.Buchungsdatum.Date >= fibubuchung.Datum.Date)
                            {
                                // After a deleted FiBu depreciation, Abgang, Einmalabschreibung,
                                // Umbuchung and Teilabgang bookings from the FiBu day onward are
                                // marked.
                                this.AddItemToUpdate(buchung);
                            }
                        }
                        else if ((fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abschreibung
                                    || fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.KalkAbschreibung)
                            && buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                            && buchung.BilanzBuchungId > 0)
                        {
                            if (buchung.Buchungsdatum.Date >= fibubuchung.Datum.Date)
                            {
                                // Abschreibung bookings that carry a BilanzBuchungId are also
                                // marked from the FiBu day onward. Those without one fall through
                                // and are not marked by this stage.
                                this.AddItemToUpdate(buchung);
                            }
                        }
                    }
                    // This second stage runs for every undeleted booking, whatever InFibuGeloescht
                    // is. It has three cases. When the added booking is not a Zugang, AHK
                    // increase, Abgangserfassung, Wegfall or Umbuchung, later bookings are marked.
                    // When it is one of those and the booking lies in both the period and the
                    // asset's acquisition period, a rule for that case applies. Otherwise a
                    // general rule applies.
                    if (addedBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugaengeerfassung
                        && addedBuchung.AfaBuchungsart != AfaWgBuchungsart.ErhoehungAnschaffungskosten
                        && addedBuchung.AfaBuchungsart != AfaWgBuchungsart.Abgangserfassung
                        && addedBuchung.AfaBuchungsart != AfaWgBuchungsart.WegfallBewValuationUp
                        && addedBuchung.AfaBuchungsart != AfaWgBuchungsart.Umbuchung)
                    {
                        // Marks other bookings that are dated no earlier than the added one, or
                        // any date when an Anschaffung is added with UseBeginnAbschreibungHb. The
                        // booking must also come after the added one in sort order. If the added
                        // booking is not in the list, IndexOf gives -1 and every position passes.
                        if (buchung.Id != addedBuchung.Id 
                                && (buchung.Buchungsdatum >= addedBuchung.Buchungsdatum || addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung && wg.UseBeginnAbschreibungHb)
                                && this.list.IndexOf(buchung) > this.list.IndexOf(addedBuchung))
                        {
                            //Kalk. Abschreibungen zum Periodenende werden bei einer Jahresabschreibung zum Periodenende nicht angepasst
                            if (buchung.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung)
                            {
                                // A KalkAbschreibung on the period end is left alone when the
                                // added booking is an Abschreibung that also falls on the period
                                // end. The continue skips AddItemToUpdate for this booking only.
                                if (buchung.Buchungsdatum.Date == fibzZr.Ende.Date 
                                    && (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung))
                                {
                                    if (addedBuchung.Buchungsdatum.Date == fibzZr.Ende.Date)
                                    {
                                        continue;
                                    }
                                }    
                            }
                            
                            this.AddItemToUpdate(buchung);
                        }
                    }
                    else if (AfaZeitraum.IsDatuminZeitraum(fibzZr, buchung.Buchungsdatum)
                        && wg.Anschaffungszeitraum != null
                        && AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, buchung.Buchungsdatum))
                    {
                        // Inside the acquisition period, Anschaffung, BilMoG correction and
                        // WpIndividuellerAfA bookings are never marked. Others must be dated no
                        // earlier than the acquisition date and come later in sort order. Then
                        // they are marked if not dated before the added booking, or if they are of
                        // a depreciation-like kind, or if they fit one of the listed pairs of
                        // added kind and booking kind.
                        if (buchung.AfaBuchungsart != AfaWgBuchungsart.Anschaffung
                            && buchung.AfaBuchungsart != AfaWgBuchungsart.BilMogKorrektur
                            && buchung.AfaBuchungsart != AfaWgBuchungsart.WpIndividuellerAfA
                            && buchung.Id != addedBuchung.Id
                            && buchung.Buchungsdatum >= wg.Anschaffungsdatum 
                            && this.list.IndexOf(buchung) > this.list.IndexOf(addedBuchung)
                            && (addedBuchung.Buchungsdatum <= buchung.Buchungsdatum 
                                || (addedBuchung.Buchungsdatum >= buchung.Buchungsdatum 
                                        && (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung 
                                                || buchung.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung
                                                || buchung.AfaBuchungsart == AfaWgBuchungsart.Erinnerung_HB
                                                || buchung.AfaBuchungsart == AfaWgBuchungsart.Migration
                                                || buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung))
                                || (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugaengeerfassung 
                                        && buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                                || (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.ErhoehungAnschaffungskosten 
                                        && buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                                || (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgangserfassung 
                                        && buchung.AfaBuchungsart == AfaWgBuchungsart.Zugaengeerfassung)
                                || (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgangserfassung 
                                        && buchung.AfaBuchungsart == AfaWgBuchungsart.ErhoehungAnschaffungskosten)))
                        {
                            this.AddItemToUpdate(buchung);
                        }
                    }
                    else
                    {
                        // The general case also requires a saved booking (Id > 0) dated in or
                        // after the period start and not before acquisition. The earlier-dated
                        // exception additionally admits ErhoehungLinearAfA.
                        if (buchung.Id != addedBuchung.Id && buchung.Buchungsdatum >= fibzZr.Beginn 
                                && !buchung.Geloescht && buchung.Id > 0 && buchung.Id!=addedBuchung.Id
                                && buchung.Buchungsdatum >= wg.Anschaffungsdatum 
                                && this.list.IndexOf(buchung) > this.list.IndexOf(addedBuchung))
                        {
                            if (addedBuchung.Buchungsdatum <= buchung.Buchungsdatum 
                                    || (addedBuchung.Buchungsdatum >= buchung.Buchungsdatum 
                                            && (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung 
                                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung
                                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Erinnerung_HB
                                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Migration
                                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.ErhoehungLinearAfA 
                                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung
                                                    || (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugaengeerfassung 
                                                            && buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                                                    || (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.ErhoehungAnschaffungskosten 
                                                            && buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                                                    || (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgangserfassung 
                                                            && buchung.AfaBuchungsart == AfaWgBuchungsart.Zugaengeerfassung)
                                                    || (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgangserfassung 
                                                            && buchung.AfaBuchungsart == AfaWgBuchungsart.ErhoehungAnschaffungskosten))))
                            {
                                this.AddItemToUpdate(buchung);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fügt eine Item von der Liste ein , das verändert werden muss.
        /// </summary>
        /// <param name="item"></param>
        private void AddItemToUpdate(AfaBuchung item)
        {
            // Unlike the direct add in the first FiBu rule, this path drops a booking whose Id is
            // already collected, so each Id appears once.
            if (this.listReorga == null)
            {
                this.listReorga = new List<AfaBuchung>();
            }
            /* 
             * AfaBuchungen können mehrfach gelesen werden, die Anlagenübersicht macht das,
             * da hier ggf. mehrere Wgs auf die gleichen Buchungen referenzieren, und 
             * alle Wirtschaftsgüter (deren Buchungen ) im Kontext geladen werden. 
             * Deshalb wird hier anhand der ID die Doppelbelegung überprüft. 
             */
            if (!this.listReorga.Exists(f=> f.Id== item.Id))
            {
                this.listReorga.Add(item);
            }
        }

        /// <summary>
        /// The non-generic form delegates to the sorting enumerator, so untyped enumeration sees
        /// the same order.
        /// </summary>
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
        #region public routines
        public void Clear()
        {
            // Empties the list but keeps the object, leaves isSorted as it was, and does not touch
            // listReorga.
            if (list != null)
            {
                list.Clear();
            }
        }
        /// <summary>
        /// Prüft, ob es die Buchung basierend auf die ID (der HB Buchung) gibt.
        /// </summary>
        /// <param name="id">ID der HB Buchung</param>
        public bool ExistsBuchungBilanz(long id)
        {
            // Enumerates through the sorting enumerator and reports whether any booking, deleted
            // or not, carries the given balance-sheet booking Id.
            foreach (AfaBuchung buchung in this)
            {
                if (buchung.BilanzBuchungId == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prüft ob es sich um die letzte Buchung in dieser Sammlung handelt. 
        /// </summary>
        /// <param name="b">Die zu prüfende Buchung.</param>
        /// <returns></returns>
        public bool IsLetzteBuchung(AfaBuchung b)
        {
            // Compares full timestamps. A booking shares "last" status with any others on the same
            // instant, and deleted bookings can make it not last.
            foreach (AfaBuchung item in list)
            {
                if (item.Buchungsdatum > b.Buchungsdatum)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Liefert die AfaBuchung am spezifizierten Index in der Buchungsliste.
        /// Wenn es sich um eine nicht existierende Position handelt, dann wird null zurückgeliefert.
        /// </summary>
        /// <param name="index">Index der Position.</param>
        /// <returns></returns>
        public AfaBuchung GetBuchungAtIndex(int index)
        {
           AfaBuchung result;

            // A negative index or a null list gives null as well.
            if (list == null || index < 0 || list.Count <= index)
            {
                result = null;
            }
            else
            {
                // The index refers to the current list order. This method does not sort, so it
                // reflects the last Sort plus any later appends.
                result = list[index];
            }
            return result;
        }
        /// <summary>
        /// Liefert die AfaBuchung, die in der Buchungsliste vor der angegebenen Buchung steht.
        /// Wenn es keine vorige Position gibt, dann wird null zurückgeliefert.
        /// </summary>
        /// <param name="aktuelleBuchung">die aktuelle Buchung.</param>
        /// <returns></returns>
        public AfaBuchung GetBuchungAtVorigemIndex(AfaBuchung aktuelleBuchung)
        {
            AfaBuchung result;
            // Uses the current list order without sorting. A booking that is not found (-1) or is
            // at position 0 has no predecessor and yields null.
            int index = list.IndexOf(aktuelleBuchung);
            if (index < 1 || list.Count <= index-1)
            {
                result = null;
            }
            else
            {
                result = list[index - 1];
            }
            return result;
        }

        /// <summary>
        /// Liefert die letzte Zugangs, Minderungs oder Anschaffungserw. Buchung zum Datum zurück.
        /// </summary>
        /// <param name="von">die Ermittlung soll bei diesem Datum beginnen</param>
        /// <param name="bis">Datum bis zu dem gesucht werden soll</param>
        /// <returns></returns>
        internal AfaBuchung FindLetztenZugangMinderungAHK(DateTime von, DateTime bis)
        {
            // Returns the last booking in sort order of the Zugang, AHK increase, Wegfall or
            // ZuschreibungAfa kind within the inclusive date range. Deleted bookings are not
            // filtered.
            AfaBuchung letzteBuchung = null;
            int lastIndex = 0;
            if (!isSorted)
            {
                this.Sort();
            }
            if (list == null)
            {
                return null;
            }
            foreach (AfaBuchung buchung in list)
            {
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zugaengeerfassung
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.ErhoehungAnschaffungskosten
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.WegfallBewValuationUp
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAfa)
                {
                    if ((buchung.Buchungsdatum <= bis.Date && buchung.Buchungsdatum >= von.Date)
                        && list.IndexOf(buchung) >= lastIndex)
                    {
                        letzteBuchung = buchung;
                        lastIndex = list.IndexOf(buchung);
                    }
                }
            }
            return letzteBuchung;
        }

        /// <summary>
        /// Liefert die letzte Umbuchung im gesuchten Zeitraum
        /// </summary>
        /// <param name="von">die Ermittlung soll bei diesem Datum beginnen</param>
        /// <param name="bis">Datum bis zu dem gesucht werden soll</param>
        /// <returns></returns>
        internal AfaBuchung FindLetzteUmbuchung(DateTime von, DateTime bis)
        {
            // Same sorted walk restricted to Umbuchung bookings between von and bis inclusive,
            // deleted ones included.
            AfaBuchung letzteBuchung = null;
            int lastIndex = 0;
            if (!isSorted)
            {
                this.Sort();
            }
            if (list == null)
            {
                return null;
            }
            foreach (AfaBuchung buchung in list)
            {
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung
                    && (buchung.Buchungsdatum <= bis.Date && buchung.Buchungsdatum >= von.Date)
                    && list.IndexOf(buchung) >= lastIndex)
                {
                    letzteBuchung = buchung;
                    lastIndex = list.IndexOf(buchung);
                }
            }
            return letzteBuchung;
        }

        /// <summary>
        /// Adds up the fractional part of AfaLaufend for depreciation, Abgang and
        /// Einmalabschreibung bookings in the range. The int cast truncates toward zero, so 123.45
        /// contributes 0.45 and -10.30 contributes -0.30. A value beyond the int range makes the
        /// cast throw OverflowException.
        /// </summary>
        internal decimal GetGlaettungsbetrag(DateTime von, DateTime bis)
        {
            decimal result = 0;
            foreach (AfaBuchung buchung in this)
            {
                if ((buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || buchung.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung || buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.Einmalabschreibung)
                    && (buchung.Buchungsdatum.Date >= von.Date && buchung.Buchungsdatum.Date <= bis.Date))
                {
                    result += buchung.AfaLaufend - (int)buchung.AfaLaufend;
                }
            }
            return result;
        }

        /// <summary>
        /// Liefert die verdichteten Daten im Zeitraum. 
        /// (Datenobjekt für die AfA Berichtsverdichtung bzw. AfA Konto)
        /// </summary>
        /// <param name="start"></param>
        /// <param name="ende"></param>
        /// <param name="basisWirtschaftsgut">das Basiswirtschaftsgut</param>
        /// <returns></returns>
        internal AfaBerichtsBuchung GetVerdichteteBuchung(DateTime start, DateTime ende, AfaWirtschaftsgut basisWirtschaftsgut)
        {

            // The last undeleted booking up to the end date seeds the summary record. Because this
            // call sorts, isSorted is true for the rest of the method.
            var letzteBuchungImZeitr = this.FindLetzeBuchung(ende);

            //wenn keine Buchung im Zeitraum vorhanden ist, muss auch keine Daten geliefert werden
            if (letzteBuchungImZeitr == null)
            {
                return null;
            }
            //wenn es sich am eine Verweildauerfonds-Vollabschreibung im Folgejahr handelt
            if (letzteBuchungImZeitr != null && letzteBuchungImZeitr.AfaBuchungsart == AfaWgBuchungsart.Abgang 
                && letzteBuchungImZeitr.Buchungsdatum < start)
            {
                // An Abgang or Einmalabschreibung dated before the start means the asset already
                // left before this range, so no summary is produced.
                return null;
            }
            if (letzteBuchungImZeitr != null && letzteBuchungImZeitr.AfaBuchungsart == AfaWgBuchungsart.Einmalabschreibung 
                && letzteBuchungImZeitr.Buchungsdatum < start)
            {
                return null;
            }

            // The constructor gets the last booking. The loop below adds the values of the other
            // bookings in the range to it and walks every booking in the list, deleted ones
            // included.
            AfaBerichtsBuchung newBuchung = new AfaBerichtsBuchung(letzteBuchungImZeitr, null);
            // Aufsummieren der anderen Werte
            foreach (AfaBuchung buchung in list)
            {
                #region fibuZeitraumBuchung
                /*
                 * Durch den FiBu-Zeitraum können die Daten entstehen, daher diese verdichten.
                 */
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang || buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                {
                    // The Abgang total is the same for every Abgang or Teilabgang booking, because
                    // GetAfaAbgaenge covers the whole range. The exit date is only taken from
                    // in-range bookings. The (T)/(V) marker, however, comes from the last such
                    // booking in list order, even one outside the range.
                    newBuchung.AfaAbgaengeWj = this.GetAfaAbgaenge(start, ende);
                    if (buchung.Buchungsdatum.Date >= start && buchung.Buchungsdatum <= ende)
                    {
                        newBuchung.DtErloesErtrag = buchung.Buchungsdatum;
                    }
                    newBuchung.TeilVollabgangKuerzel = buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang ? "(T)" : "(V)";
                }
                #endregion fibuZeitraumBuchung
                // The && binds tighter than ||. A Zuschreibung always qualifies, and an
                // ErhoehungProzentsatz qualifies only when the asset is not a within-year old
                // holding. For either, an in-range booking with no opening book value supplies its
                // current book value as the summary's opening value.
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.ErhoehungProzentsatz 
                        && !basisWirtschaftsgut.IsUnterjaehrigerAltbestandHb 
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung)
                {
                    if (buchung.RestbuchwertBeginnWj == 0 && buchung.Buchungsdatum >= start && buchung.Buchungsdatum <= ende)
                    {
                        newBuchung.RestbuchwertBeginnWj = buchung.BuchwertAktuell;
                    }
                }
                // The start check uses the calendar day while the end check uses the full
                // timestamp. The last booking itself is never added here, so it only contributes
                // through the constructor.
                if (buchung.Buchungsdatum.Date >= start && buchung.Buchungsdatum <= ende && buchung.Id != letzteBuchungImZeitr.Id)
                {
                    newBuchung.AbgangRestbuchwert += buchung.AbgangRestbuchwert;

                    newBuchung.AHKAbzugsbetrag += buchung.AHKAbzugsbetrag;
                    if (buchung.GrundAhkAbzug == AfaGrundAhkAbzug.Zuschuss)
                    {
                        newBuchung.AHKAbzugsbetragZuschuss += buchung.AHKAbzugsbetrag;
                    }
                    newBuchung.KorrekturBilMoG += buchung.KorrekturBilMoG;

                    if (buchung.AfaBuchungsart == AfaWgBuchungsart.BilMogKorrektur || buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
                    {
                        newBuchung.Umbuchung += buchung.Umbuchung;
                        newBuchung.AfaKumUmbuchung += buchung.AfaKumUmbuchung;
                    }

                    // Running depreciation follows the same rule as GetJahresAbschreibungBetrag. A
                    // Teilabgang counts here only with remaining months and no depreciation in its
                    // month.
                    if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung 
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.IstAbschreibung 
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.KalkAbschreibung 
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.SonderAfABetrag 
                        ||   (buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang 
                        && buchung.MonateRestnutzung > 0 && !this.CheckHasAbschreibungImTeilabgangMonat(buchung.Buchungsdatum)))
                    {
                        newBuchung.AfaLaufend += buchung.AfaLaufend;
                    }
                    // A Teilabgang with exactly 0 remaining months adds its AfaLaufend here
                    // instead. So a Teilabgang contributes through one of the two paths, and
                    // through neither when its remaining months are negative.
                    if (buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                    {
                        if (buchung.MonateRestnutzung == 0)
                        {
                            newBuchung.AfaLaufend += buchung.AfaLaufend;
                        }
                        newBuchung.AufwandErloes += buchung.AufwandErtrag;
                        newBuchung.AhkHistAbgang += buchung.Abgang;
                    }
                    // Depreciation bookings are left out of the Zugang sum, while every other
                    // in-range kind adds its Zugang value.
                    if (buchung.AfaBuchungsart != AfaWgBuchungsart.Abschreibung && buchung.AfaBuchungsart != AfaWgBuchungsart.KalkAbschreibung)
                    {
                        newBuchung.Zugang += buchung.Zugang;
                    }
                    newBuchung.ZuschreibungenWj += buchung.ZuschreibungenWj;
                    newBuchung.Abgang += buchung.Abgang;
                    
                    // For an Abgang, the historical AHK is overwritten with the original AHK, not
                    // added. The exit date is set to the Abgang's date, replacing any earlier
                    // value.
                    if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                    {
                        newBuchung.AhkHistAbgang = buchung.AHKUrspruenglich;
                        newBuchung.AufwandErloes += buchung.AufwandErtrag;
                        newBuchung.DtErloesErtrag = buchung.Buchungsdatum;
                    }
                }
            }
            return newBuchung;
        }

        /// <summary>
        /// Liefert die AfA-Abgänge im gewählten Zeitraum.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="ende"></param>
        private decimal GetAfaAbgaenge(DateTime start, DateTime ende)
        {
            // Runs inside the caller's loop over the list. The caller has already sorted and
            // isSorted is true, so this enumeration does not sort again, which would disturb the
            // caller's loop over the same list.
            decimal result = 0;
            foreach (AfaBuchung buchung in this)
            {
                if (start <= buchung.Buchungsdatum && buchung.Buchungsdatum <= ende)
                {
                    if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang 
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                    {
                        result += buchung.AfaAbgaengeWj;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns -1 both when the list is missing and when the booking is not in it. Positions
        /// refer to the current list order.
        /// </summary>
        internal int IndexOf(AfaBuchung buch)
        {
            if (list == null)
            {
                return -1;
            }
            return list.IndexOf(buch);
        }

        /// <summary>
        /// Gibt den Zusammengerechneten Betrag aller AfaBuchungen vom Typen Zugang innerhalb des Zeitraum wieder.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="ende"></param>
        /// <returns></returns>
        internal decimal GetBetragZugaengeImZeitraum(DateTime start, DateTime ende)
        {
            // The lazy FindBuchungen result is copied into a list before summing. Only
            // Zugaengeerfassung bookings count, not AHK increases, and deleted ones are included.
            var ZugangBuchungen = new List<AfaBuchung>(this.FindBuchungen(start, ende, AfaWgBuchungsart.Zugaengeerfassung));
            decimal result = 0;
            foreach (AfaBuchung buchung in ZugangBuchungen)
            {
                result += buchung.Zugang;
            }
            return result;
        }
        #endregion public routines

        /// <summary>
        /// Sortiert die AfA-Buchungen dieser Sammlung.  
        /// </summary>
        private void Sort()
        {
            #region ErfassungsliteDelegate
            /*
             * Anschaffung und vergleichbare Buchungsarten werden absolut sortiert,
             * alle anderen Buchungsarten nach Buchungsdatum und Buchungsart 
             */
            #endregion ErfassungsliteDelegate
            if (list == null)
            {
                return;
            }
            // List.Sort is not stable, so bookings that compare as equal can swap places between
            // sorts. Null entries sort before all others.
            list.Sort(delegate(AfaBuchung x, AfaBuchung y)
            {
                //auf null testen
                if (x == null && y != null)
                {
                    return -1; 
                }
                if (x != null && y == null)
                {
                    return 1; 
                }
                if (x == null && y == null)
                {
                    return 0;
                }
                int result;
                if (x.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                    || y.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                    || x.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung
                    || y.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung
                    || x.AfaBuchungsart == AfaWgBuchungsart.ErhoehungProzentsatz
                    || y.AfaBuchungsart == AfaWgBuchungsart.ErhoehungProzentsatz
                    || x.AfaBuchungsart == AfaWgBuchungsart.BilMogKorrektur
                    || y.AfaBuchungsart == AfaWgBuchungsart.BilMogKorrektur
                    || x.AfaBuchungsart == AfaWgBuchungsart.WpIndividuellerAfA
                    || y.AfaBuchungsart == AfaWgBuchungsart.WpIndividuellerAfA)
                {
                    // If either side is of an Anschaffung-like kind, only the ranks decide and the
                    // dates are ignored. An Anschaffung (0) therefore precedes an Abschreibung
                    // (10) dated earlier. Two rank-0 kinds compare equal.
                    int i = GetSortIndex(x.AfaBuchungsart);
                    result = i.CompareTo(GetSortIndex(y.AfaBuchungsart));
                }
                else
                if (x.AfaBuchungsart != AfaWgBuchungsart.Zugaengeerfassung
                        && y.AfaBuchungsart != AfaWgBuchungsart.Zugaengeerfassung
                        && x.AfaBuchungsart != AfaWgBuchungsart.ErhoehungAnschaffungskosten
                        && y.AfaBuchungsart != AfaWgBuchungsart.ErhoehungAnschaffungskosten
                        && x.AfaBuchungsart != AfaWgBuchungsart.Umbuchung
                        && y.AfaBuchungsart != AfaWgBuchungsart.Umbuchung
                        && x.AfaBuchungsart != AfaWgBuchungsart.WegfallBewValuationUp
                        && y.AfaBuchungsart != AfaWgBuchungsart.WegfallBewValuationUp)
                {
                    /*
                     * wegen den LSt-Buchungen nachträglich mit Datum vor der Anschaffung die nachher vor der Anschaffung sortiert wurden 
                     * (ohne die Routine mit wg.Anschaffungsdatum zu vergleichen)
                     */
                    result = x.Buchungsdatum.CompareTo(y.Buchungsdatum);
                    // Neither side is of an acquisition-like kind, nor of a kind handled by the
                    // final branch. So the comparison is by date including time, then by rank,
                    // then by Id. Example: a Teilabgang (7) and an Abschreibung (10) on the same
                    // instant put the Teilabgang first.
                    if (result == 0)
                    {
                        int i = GetSortIndex(x.AfaBuchungsart);
                        result = i.CompareTo(GetSortIndex(y.AfaBuchungsart));

                        if (result == 0)
                        {
#pragma warning disable 252,253
                            // The last tie-breaker orders equal-date, equal-rank bookings by
                            // ascending Id.
                            result = x.Id.CompareTo(y.Id);
#pragma warning restore 252,253
                        }
                    }
                }
                else
                {
                    //Festhalten von Umbuchungen im Jahr
                    if (this.ownerWirtschaftsgut != null
                        && this.ownerWirtschaftsgut.AfaArtKurzHb != ArtenAfa.Bewegliche)
                    {
                        // For owner assets other than Bewegliche, a pair where either side is a
                        // negative Umbuchung is ordered by date, rank and Id, and returned at
                        // once, bypassing the period grouping below.
                        if (x.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && x.Umbuchung < 0
                            || y.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && y.Umbuchung < 0)
                        {
                            result = x.Buchungsdatum.CompareTo(y.Buchungsdatum);
                            if (result != 0)
                            {
                                return result;
                            }
                            else
                            {
                                int i = GetSortIndex(x.AfaBuchungsart);
                                result = i.CompareTo(GetSortIndex(y.AfaBuchungsart));

                                if (result != 0)
                                {
                                    return result;
                                }
                                else
                                {
    #pragma warning disable 253
                                    // Ascending Id completes the order for this negative-Umbuchung
                                    // case.
                                    result = x.Id.CompareTo(y.Id);
    #pragma warning restore 253
                                    return result;
                                }
                            }
                        }
                    }
                    if (afaMandant == null)
                    {
                        result = 0;
                    }
                    else
                    {
                        // A pair in the same period of the Mandant compares as equal for now and
                        // falls through to the rank ordering below. Any other pair gets -1 as a
                        // marker and is ordered by period below.
                        result = AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, x.Buchungsdatum, y.Buchungsdatum) == true ? 0 : -1;
                    }
                    if (result != 0)
                    {
                            if (afaMandant != null && afaMandant.ZeitraumCollection != null)
                            {
                                AfaZeitraum periodeX = afaMandant.ZeitraumCollection.GetZeitraumByDate(x.Buchungsdatum);
                                // A date outside the regular periods is looked up in the
                                // TempZeitraumCollection. If neither collection knows one of the
                                // dates, the booking dates are compared instead.
                                if (periodeX == null)
                                {
                                    periodeX = afaMandant.TempZeitraumCollection.GetZeitraumByDate(x.Buchungsdatum);
                                }
                                AfaZeitraum periodeY = afaMandant.ZeitraumCollection.GetZeitraumByDate(y.Buchungsdatum);
                                if (periodeY == null)
                                {
                                    periodeY = afaMandant.TempZeitraumCollection.GetZeitraumByDate(y.Buchungsdatum);
                                }
                                if (periodeX != null && periodeY != null)
                                {
                                    // Both periods are known, so their start dates decide. Any
                                    // booking from an earlier period precedes every booking of a
                                    // later period, regardless of rank.
                                    result = periodeX.Beginn.CompareTo(periodeY.Beginn);
                                }
                                else
                                {
                                    result = x.Buchungsdatum.CompareTo(y.Buchungsdatum);
                                }
                            }
                            else
                            {
                                //ohne Zeiträume wird nach dem Jahr verglichen
                                int xYear = x.Buchungsdatum.Year;
                                // Without a period collection, the calendar year of each date acts
                                // as the period.
                                result = xYear.CompareTo(y.Buchungsdatum.Year);
                            }
                    }
                    // Within one period, rank comes before date. Example: a Zugaengeerfassung (4)
                    // dated after an Abschreibung (10) of the same period still sorts before it,
                    // and only equal ranks fall back to the date.
                    if (result == 0)
                    {
                        int i = GetSortIndex(x.AfaBuchungsart);
                        result = i.CompareTo(GetSortIndex(y.AfaBuchungsart));

                        if (result == 0)
                        {
                            result = x.Buchungsdatum.CompareTo(y.Buchungsdatum);
                            if (result == 0)
                            {
                                // A new booking with Id 0 on either side reverses the Id
                                // comparison. For example, x.Id 5 against y.Id 0 gives
                                // 0.CompareTo(5) = -1, so the saved booking x comes first.
                                if (y.Id == 0 || x.Id == 0)
                                {
#pragma warning disable 253
                                    result = y.Id.CompareTo(x.Id);
#pragma warning restore 253
                                }
                                else
                                {
#pragma warning disable 252,253
                                    result = x.Id.CompareTo(y.Id);
#pragma warning restore 252,253
                                }
                            }
                        }
                    }
                }
                return result;
            });
            // Set after every sort. Only Add and AddRange reset it.
            this.isSorted = true;
        }

        /// <summary>
        /// Liefert ein anhand Buchungsart den Indexwert für die Geschäftsvorfallsortierung.
        /// </summary>
        /// <param name="buchart"></param>
        private int GetSortIndex(AfaWgBuchungsart buchart)
        {
            // Lower ranks sort earlier. Acquisition-like kinds rank 0, then ZuschreibungAfa 1,
            // Wegfall 2, Abgangserfassung 3, Zugang and AHK increase 4, Umbuchung 5,
            // ErhoehungLinearAfA 6, Teilabgang 7, Abgang and Einmalabschreibung 8, Wertminderung
            // 9, the three depreciation kinds 10 and SonderAfABetrag 11. Erinnerung_HB and
            // Migration rank 98 and 99. Any kind not listed keeps 0 and ties with Anschaffung.
            var result = 0;
            switch (buchart)
            {
                case AfaWgBuchungsart.Anschaffung:
                    {
                        result = 0;
                        break;
                    }
                case AfaWgBuchungsart.BilMogKorrektur:
                    {
                        result = 0;
                        break;
                    }
                case AfaWgBuchungsart.ErhoehungProzentsatz:
                    {
                        result = 0;
                        break;
                    }
                case AfaWgBuchungsart.Zuschreibung:
                {
                        result = 0;
                        break;
                    }
                case AfaWgBuchungsart.Wiederbeschaffung:
                    {
                        result = 0;
                        break;
                    }
                case AfaWgBuchungsart.WpIndividuellerAfA:
                    {
                        result = 0;
                        break;
                    }
                case AfaWgBuchungsart.ZuschreibungAfa:
                    {
                        result = 1;
                        break;
                    }
                case AfaWgBuchungsart.WegfallBewValuationUp:
                    {
                        result = 2;
                        break;
                    }
                case AfaWgBuchungsart.Abgangserfassung:
                    {
                        result = 3;
                        break;
                    }
                case AfaWgBuchungsart.Zugaengeerfassung:
                case AfaWgBuchungsart.ErhoehungAnschaffungskosten:
                    {
                        result = 4;
                        break;
                    }
                case AfaWgBuchungsart.Umbuchung:
                    {
                        result = 5;
                        break;
                    }
                case AfaWgBuchungsart.ErhoehungLinearAfA:
                    {
                        result = 6;
                        break;
                    }
                case AfaWgBuchungsart.Teilabgang:
                    {
                        result = 7;
                        break;
                    }
                case AfaWgBuchungsart.Einmalabschreibung:
                case AfaWgBuchungsart.Abgang:
                    {
                        result = 8;
                        break;
                    }
                case AfaWgBuchungsart.Wertminderung:
                    {
                        result = 9;
                        break;
                    }
                case AfaWgBuchungsart.Abschreibung:
                case AfaWgBuchungsart.KalkAbschreibung:
                case AfaWgBuchungsart.IstAbschreibung:
                    {
                        result = 10;
                        break;
                    }
                case AfaWgBuchungsart.SonderAfABetrag:
                    {
                        result = 11;
                        break;
                    }
                case AfaWgBuchungsart.Erinnerung_HB:
                    {
                        result = 98;
                        break;
                    }
                case AfaWgBuchungsart.Migration:
                    {
                        result = 99;
                        break;
                    }
            }
            return result;
        }
    }
}
