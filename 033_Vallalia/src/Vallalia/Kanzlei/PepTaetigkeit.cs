using System;
using System.Collections.Generic;
using System.ComponentModel;
using DrariRia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Repräsentiert eine Liste von Tätigkeiten der Sachbearbeiter in der Produktion.
    /// </summary>
    public class PepTaetigkeitCollection : BindingListView<PepTaetigkeit>, ISupportInitialize
    {
        #region Membervariablen

        private readonly Dictionary<Int32, PepTaetigkeit> taetigkeitNummerDict;
        private readonly Dictionary<Int64, PepTaetigkeit> taetigkeitFirstSbIdDict;
        private Int32 taetigkeitNummerCount;
        private Int32 taetigkeitSbCount;
        private Boolean initializing;

        #endregion

        #region Konstruktor

        public PepTaetigkeitCollection()
        {
            this.taetigkeitNummerDict = new Dictionary<Int32, PepTaetigkeit>();
            this.taetigkeitFirstSbIdDict = new Dictionary<Int64, PepTaetigkeit>();
        }

        #endregion

        #region Public Methoden

        /// <summary>
        /// This looks up only non-deleted activities registered by the last number check. For
        /// duplicate numbers it returns the first one found in check order.
        /// </summary>
        public Boolean TryGetValue(Int32 nummer, out PepTaetigkeit pt)
        {
            return this.taetigkeitNummerDict.TryGetValue(nummer, out pt);
        }

        #endregion

        #region ISupportInitialize Member

        public void BeginInit()
        {
            this.initializing = true;
        }

        public void EndInit()
        {
            this.initializing = false;
            this.CheckTaetigkeiten(true, true, 0);
        }

        #endregion

        #region Public Eigenschaften

        /// <summary>
        /// Gibt an, ob die enthaltenen PepTaetigkeiten gültige Eingaben haben.
        /// </summary>
        public Boolean IsValid
        {
            get
            {
                // Every non-deleted item raises its count, but only the first holder of a key
                // enters the dictionary. Any duplicate makes a count larger than its dictionary
                // size. Example: numbers 1, 2, 2 give count 3 against 2 entries.
                return this.taetigkeitNummerDict.Count == this.taetigkeitNummerCount
                    && this.taetigkeitFirstSbIdDict.Count == this.taetigkeitSbCount;
            }
        }

        /// <summary>
        /// Gibt alle Sb der Tätigkeiten dieser Liste zurück.
        /// </summary>
        public IEnumerable<Sachbearbeiter> AlleSachbearbeiter
        {
            get
            {
                foreach (PepTaetigkeit item in this)
                    foreach (Sachbearbeiter sb in item.Sachbearbeiter)
                        yield return sb;
            }
        }

        #endregion

        #region Overrides

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // Listeners are notified before validation. While BeginInit is active no checks run;
            // EndInit performs one full check instead.
            base.OnListChanged(e);
            if (this.initializing)
                return;
            if (e.ListChangedType == ListChangedType.Reset
                || e.ListChangedType == ListChangedType.ItemAdded
                || e.ListChangedType == ListChangedType.ItemDeleted)
            {
                this.CheckTaetigkeiten(true, true, 0);
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                // A null descriptor or a change of Geloescht can affect both rules, because
                // deleted items are skipped by both. Nummer and Sachbearbeiter changes also run
                // both checks, because both rules write the same error message.
                if (e.PropertyDescriptor == null || e.PropertyDescriptor.Name == "Geloescht")
                {
                    this.CheckTaetigkeiten(true, true, e.NewIndex);
                }
                else if (e.PropertyDescriptor.Name == "Nummer")
                {
                    this.CheckTaetigkeiten(true, true, e.NewIndex);
                }
                else if (e.PropertyDescriptor.Name == "Sachbearbeiter")
                {
                    this.CheckTaetigkeiten(true, true, e.NewIndex);
                }
            }
        }

        #endregion

        #region Private Methoden

        /// <summary>
        /// Prüft die Datenfehler von Tätigkeiten (ein SB darf nur in einer Tätigkeit erster SB sein.
        /// Doppelte Tätigkeitsnummern sind nicht zulässig).
        /// </summary>
        /// <param name="checkSachbearbeiter">Bei True: Zeitpunkt der Prüfung SB errors.</param>
        /// <param name="checkNummern">Bei True: Zeitpunkt der Prüfung Tätigkeitsnummern.</param>
        /// <param name="startCheckIdx">
        /// Die Prüfung beginnt nach dem Element mit diesem Index und wird danach vom Anfang der Liste
        /// bis zu diesem Element (dieses Element auch) fortgesetzt.
        /// </param>
        private void CheckTaetigkeiten(Boolean checkSachbearbeiter, Boolean checkNummern, Int32 startCheckIdx)
        {
            // Only the registry being rechecked is cleared and recounted. The other one keeps its
            // previous state, so IsValid stays consistent for it.
            if (checkSachbearbeiter)
            {
                this.taetigkeitSbCount = 0;
                this.taetigkeitFirstSbIdDict.Clear();
            }
            if (checkNummern)
            {
                this.taetigkeitNummerCount = 0;
                this.taetigkeitNummerDict.Clear();
            }
            // Bereiche der Prüfung
            for (Int32 loop = 1; loop <= 2; loop++)
            {
                Int32 from = 0;     // inklusiv
                Int32 to = this.Count - 1;      // inklusiv
                if (loop == 1)
                {
                    // If startCheckIdx is the last index or lies outside the list, loop is set to
                    // 2 here. The current pass then covers the whole list once, and no second pass
                    // follows. With an empty list both bounds give no iterations.
                    if (startCheckIdx >= from && startCheckIdx < to)
                        from = startCheckIdx + 1;
                    else
                        loop = 2;
                }
                else    // 2
                    to = startCheckIdx;       // inklusiv
                for (int idx = from; idx <= to; idx++)
                {
                    PepTaetigkeit pt = this[idx];
                    // Each visited item's message is reset before it is checked. If an item has
                    // both a duplicate first SB and a duplicate number, the number message is
                    // written last and wins.
                    pt.InputErrorMessage = String.Empty;
                    // Only the first Sachbearbeiter of an activity takes part in the rule. Deleted
                    // activities and activities without SB are ignored.
                    if (checkSachbearbeiter && !pt.Geloescht && pt.Sachbearbeiter.Count > 0)
                    {
                        this.taetigkeitSbCount++;
                        Sachbearbeiter firstSb = ((IList<Sachbearbeiter>)pt.Sachbearbeiter)[0];
                        PepTaetigkeit ptAlt;
                        if (this.taetigkeitFirstSbIdDict.TryGetValue(firstSb.Id, out ptAlt))
                            pt.InputErrorMessage = String.Format("SB {0} ({1}) ist in Tätigkeit {2} ({3}) bereits an erster Stelle zugeordnet",
                                firstSb.SBNummer, firstSb.NameVorname, ptAlt.Nummer, ptAlt.Name);
                        else
                            this.taetigkeitFirstSbIdDict.Add(firstSb.Id, pt);
                    }
                    if (checkNummern && !pt.Geloescht)
                    {
                        this.taetigkeitNummerCount++;
                        if (this.taetigkeitNummerDict.ContainsKey(pt.Nummer))
                            pt.InputErrorMessage = String.Format("Nummer {0} bereits vergeben", pt.Nummer);
                        else
                            this.taetigkeitNummerDict.Add(pt.Nummer, pt);
                    }
                }
            }
        }

        #endregion
    }

    #region PepZeiterfassung

    /// <summary>
    /// Repräsentiert eine Arbeitszeiterfassung eines Sachbearbeiters für eine Tätigkeit im Zeitraum
    /// einer Schicht am einem Datum.
    /// </summary>
    public class PepZeiterfassung : PepZeiterfassungBase, IComparable<PepZeiterfassung>
    {
        #region Membervariablen

        private PepPartie partie;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Wird vom Typkonverter benötigt.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PepZeiterfassung()
        {
        }

        internal PepZeiterfassung(PepAnlageSchicht schicht, DateTime tag, PepTaetigkeit taetigkeit,
            Sachbearbeiter sb, PepPartie partie)
        {
            // Schicht, Taetigkeit and Sachbearbeiter are required, because CheckZeit and the typed
            // properties rely on them.
            if (schicht == null)
                throw new ArgumentNullException("schicht");
            this.Schicht = schicht;
            this.Datum = tag;
            if (taetigkeit == null)
                throw new ArgumentNullException("taetigkeit");
            this.Taetigkeit = taetigkeit;
            if (sb == null)
                throw new ArgumentNullException("sb");
            this.Sachbearbeiter = sb;
            // Partie is optional and may be null. CheckZeit only tests against it when it is set.
            this.Partie = partie;
        }

        #endregion

        #region Public Eigenschaften

        /// <summary>
        /// Gibt die Schicht mit anlagenspezifischen Daten für diese Arbeitszeiterfassung an bzw legt sie fest.
        /// </summary>
        public new PepAnlageSchicht Schicht
        {
            // The base value is cast to PepAnlageSchicht. The internal setter only accepts that
            // type, so the cast holds when the value was set through this class.
            get { return ((PepAnlageSchicht)base.Schicht); }
            internal set { base.Schicht = value; }
        }

        /// <summary>
        /// Gibt den Sachbearbeiter dieser Zeiterfassung an bzw. legt ihn fest.
        /// </summary>
        public new Sachbearbeiter Sachbearbeiter
        {
            get { return ((Sachbearbeiter)base.Sachbearbeiter); }
            internal set { base.Sachbearbeiter = value; }
        }

        /// <summary>
        /// Gibt die Tätigkeit dieser Zeiterfassung an bzw. legt sie fest.
        /// </summary>
        public new PepTaetigkeit Taetigkeit
        {
            get { return ((PepTaetigkeit)base.Taetigkeit); }
            internal set { base.Taetigkeit = value; }
        }

        /// <summary>
        /// Gibt die Partie dieser Zeiterfassung bzw legt sie fest.
        /// </summary>
        public PepPartie Partie
        {
            get { return partie; }
            internal set { partie = value; }
        }

        /// <summary>
        /// Gibt an, ob die Zeit dieser Zeiterfassung validiert werden kann.
        /// </summary>
        public Boolean IsZeitValid
        {
            get { return String.IsNullOrEmpty(this.CheckZeit()); }
        }

        /// <summary>
        /// Prüft die Zeit der Zeiterfassung.
        /// </summary>
        public String CheckZeit()
        {
            Int32 z;
            // Times are minutes of the day, from 0 to 1440 inclusive, so 24:00 is allowed as an
            // end time.
            if ((z = this.ZeitVon) < 0 || z > 1440)
                return "Arbeitsbeginn ist nicht zwischen 00:00 und 24:00.";
            if ((z = this.ZeitBis) < 0 || z > 1440)
                return "Arbeitsende ist nicht zwischen 00:00 und 24:00.";
            if (this.ZeitVon == this.ZeitBis)
                return "Arbeitsbeginn und Arbeitsende können nicht gleich sein.";
            if (this.ZeitVon > this.ZeitBis)
                return "Arbeitsende kann nicht vor Arbeitsbeginn sein.";
            // For a manually timed shift, the entry is only bound to the batch (Partie). Without a
            // Partie any valid range is accepted.
            if (Schicht.ZeitManuell)
            {
                if (Partie != null && !ZeitInContainerZeit(ZeitVon, ZeitBis, Partie.ZeitVon, Partie.ZeitBis))
                    return "Die eingegebene Arbeitszeit befindet sich nicht in der Partie.";
            }
            else if (this.Schicht.Tagesuebergreifend)
            {
                // A shift that runs past midnight has ZeitBis above 1440. It is split into two
                // windows, and the entry must lie wholly in one of them. Example: shift 1320–1800
                // gives 1320–1440 and 0–360, so 1380–1440 is accepted but 1380–60 is not.
                if (!ZeitInContainerZeit(this.ZeitVon, this.ZeitBis, this.Schicht.ZeitVon, 1440)
                        && !ZeitInContainerZeit(this.ZeitVon, this.ZeitBis, 0, this.Schicht.ZeitBis - 1440))
                    return "Die eingegebene Arbeitszeit befindet sich nicht in der Schicht.";
            }
            else if (!ZeitInContainerZeit(this.ZeitVon, this.ZeitBis, this.Schicht.ZeitVon,
                this.Schicht.ZeitBis))
                return "Die eingegebene Arbeitszeit befindet sich nicht in der Schicht.";
            return String.Empty;
        }

        #endregion

        #region IComparable<PepZeiterfassung> Member

        public int CompareTo(PepZeiterfassung other)
        {
            // Entries with defined times are sorted by start time, then by end time. Entries
            // without times sort after all defined ones and count as equal to each other.
            if (this.IsZeitDefined && other.IsZeitDefined)
            {
                if (this.ZeitVon == other.ZeitVon)
                    return this.ZeitBis.CompareTo(other.ZeitBis);
                else
                    return this.ZeitVon.CompareTo(other.ZeitVon);
            }
            if (other.IsZeitDefined)
                return 1;
            if (this.IsZeitDefined)
                return -1;
            return 0;
        }

        #endregion

        #region Public Methoden

        public static Boolean ZeitInContainerZeit(Int32 zeitVon, Int32 zeitBis, Int32 containerZeitVon, Int32 containerZeitBis)
        {
            // This is a half-open containment test with inclusive bounds. Example: 480–600 lies
            // inside 480–960, and 900–960 lies inside it too.
            return zeitVon >= containerZeitVon && zeitVon < containerZeitBis
                && zeitBis > containerZeitVon && zeitBis <= containerZeitBis;
        }

        public static Boolean ZeitOverlapContainerZeit(Int32 zeitVon, Int32 zeitBis, Int32 containerZeitVon, Int32 containerZeitBis)
        {
            // There is overlap when one endpoint of the entry falls inside the container. The call
            // below also catches the case where the container lies entirely inside the entry, for
            // example entry 0–1440 and container 480–960.
            Boolean z = zeitVon >= containerZeitVon && zeitVon < containerZeitBis
                || (zeitBis > containerZeitVon && zeitBis <= containerZeitBis);
            return z ? true : ZeitInContainerZeit(containerZeitVon, containerZeitBis, zeitVon, zeitBis);
        }

        #endregion

        #region Private Eigenschaften
        private Boolean IsZeitDefined
        {
            // A time counts as undefined only when both ZeitVon and ZeitBis are 0. A start of 0
            // with an end above 0 counts as defined.
            get { return this.ZeitVon > 0 || this.ZeitBis > 0; }
        }
        #endregion
    }
    #endregion
}
