namespace Vallalia.Stamm
{
    using Vallalia.Config;
    using Vallalia.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Vallalia.Stamm.Kanzlei;
    using VallaliaCfg = Vallalia.Data.VallaliaCfg;

    /// <summary>
    /// Zeitraeume...
    /// </summary>
    [Serializable]
    public class Zeitraeume : IEnumerable
    {
        /// <summary>
        /// Keyed by period number, so enumeration, the int indexer and every search run in
        /// ascending number order, not date order.
        /// </summary>
        private readonly SortedList<uint, Zeitraum> table = new SortedList<uint, Zeitraum>();

        [CLSCompliant(false)]
        public Zeitraum this[uint nummer]
        {
            get
            {
                Zeitraum zr;
                return table.TryGetValue(nummer, out zr) ? zr : null;
            }
        }

        /// <summary>
        /// Gibt das Objekt am Index zurueck.
        /// </summary>
        public Zeitraum this[int index]
        {
            get
            {
                // Out-of-range indices return null instead of throwing, so callers must check for
                // null.
                if (index < 0 || index >= table.Count)
                {
                    return null;
                }

                return table.Values[index];
            }
        }

        /// <summary>
        /// Fügt einen Zeitraum zur Sammlung hinzu.
        /// </summary>
        /// <param name="zeitraum">Ein Objekt vom Typ Zeitraum</param>
        public void AddZeitraum(Zeitraum zeitraum)
        {
            // A null period is ignored silently. A duplicate number replaces the stored period, so
            // the last one added wins.
            if (zeitraum == null) return;

            if (table.ContainsKey(zeitraum.Nummer)) 
                table.Remove(zeitraum.Nummer);
            table.Add(zeitraum.Nummer, zeitraum);
        }

        /// <summary>
        /// Gibt den Zeitraum zur angeforderten Nummer zurueck.
        /// </summary>
        /// <param name="zeitraumNr">Nummer des Zeitraumes</param>
        /// <returns>Den angeforderten Zeitraum oder null</returns>
        [CLSCompliant(false)]
        public Zeitraum GetZeitraum(uint zeitraumNr)
        {
            return !table.ContainsKey(zeitraumNr) ? null : table[zeitraumNr];
        }

        /// <summary>
        /// Gibt den Zeitraum zur Beginn und Ende-Jahr des Veranlagungszeitraumes zurück.
        /// </summary>
        /// <remarks>
        /// Hier wird die Konfiguration MatchWirtschaftsjahrEnde beachtet. Fall 
        /// TRUE wird das Jahr des Endedatums im Zeitraum heran gezogen, sonst das 
        /// Jahr des Anfangsdatums des Zeitraumes.
        /// </remarks>
        /// <param name="laufwerk">Laufwerk zum Mandanten</param>
        /// <param name="vzr">Der Veranlagungszeitraum als Monat-Jahr Objekt</param>
        /// <exception cref="ArgumentException">Wenn <paramref name="vzr"/>.IsEmpty == true</exception>
        public Zeitraum GetZeitraum(string laufwerk, MonatJahr vzr)
        {
            if (vzr.IsEmpty)
            {
                throw new ArgumentException("Der Veranlagungszeitraum ist leer.", "vzr");
            }

            // The cast assumes the cached configuration for this drive is a VallaliaCfg; any other
            // type throws InvalidCastException.
            bool matchEnde = ((VallaliaCfg)VallaliaCfgCache.GetCfg(laufwerk)).MatchWirtschaftsjahrEnde;
            // Returns the first match in number order. If several periods share the year, for
            // example two short fiscal years ending in the same year, only the lowest-numbered one
            // is returned.
            foreach (Zeitraum zr in table.Values)
            {
                if (matchEnde)
                {
                    if (zr.Ende.Year == vzr.Jahr)
                    {
                        return zr;
                    }
                }
                else if (zr.Beginn.Year == vzr.Jahr)
                {
                    return zr;
                }
            }

            return null;
        }

        /// <summary>
        /// Prüft, ob der Zeitraum bereits bekannt ist.
        /// </summary>
        /// <param name="zeitraumNr">Nummer des Zeitraumes</param>
        /// <returns>True, wenn der Zeitraum vorhanden ist, sonst false.</returns>
        [CLSCompliant(false)]
        public bool ExistZeitraum(uint zeitraumNr)
        {
            return table.ContainsKey(zeitraumNr);
        }

        /// <summary>
        /// Liefert die Anzahl der Zeitraeume.
        /// </summary>
        public int Count
        {
            get
            {
                return table.Count;
            }
        }

        /// <summary>
        /// Liefert die Zeitraeume, deren Endedatum zum angegebenen Jahr gehoert.
        /// </summary>
        /// <param name="jahr">Das restikturierte Jahr des Endedatums.</param>
        [CLSCompliant(false)]
        public IEnumerable<Zeitraum> ByEndYear(ushort jahr)
        {
            foreach (Zeitraum item in this.table.Values)
            {
                if (item.Ende.Year == jahr)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Liefert die Zeitraeume, deren Anfangsdatum zum angegebenen Jahr gehoert.
        /// </summary>
        /// <param name="jahr">Das restikturierte Anfangsdatumsjahr</param>
        [CLSCompliant(false)]
        public IEnumerable<Zeitraum> ByBeginYear(ushort jahr)
        {
            foreach (Zeitraum item in this.table.Values)
            {
                if (item.Beginn.Year == jahr)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Sucht den Zeitraum anhand des übergebenen Datums.
        /// </summary>
        /// <param name="datum">Datum aus einem gemeinsamen Zeitraum</param>
        /// <returns>Gefundener Zeitraum oder null</returns>
        public Zeitraum GetZeitraumByDate(DateTime datum)
        {
            foreach (Zeitraum zr in this)
            {
                // Only the date part of the argument is compared. Beginn and Ende are used as
                // stored, so an Ende carrying a time would leave out later times on its last day.
                if (zr.Beginn <= datum.Date && datum.Date <= zr.Ende)
                    return zr;
            }

            return null;
        }

        /// <summary>
        /// Sucht einen zum angegebenen Zeitpunkt gültigen Zeitraum.
        /// </summary>
        /// <param name="datum">Zu suchendes Datum</param>
        /// <param name="exact">Nur einen Zeitraum liefern, der das Datum enthält</param>
        /// <param name="zeitraum">Gefundener Zeitraum oder null</param>
        /// <returns>True, wenn ein Zeitraum gefunden wurde, sonst false.</returns>
        public bool TryGetZeitraum(DateTime datum, bool exact, out Zeitraum zeitraum)
        {
            // An empty collection returns false even when exact is false, so the fallback below
            // always has at least one period to work with.
            if (table.Values.Count == 0)
            {
                zeitraum = null;
                return false;
            }

            DateTime dt = datum.Date;
            foreach (Zeitraum zr in table.Values)
            {
                if (dt >= zr.Beginn && dt <= zr.Ende)
                {
                    zeitraum = zr;
                    return true;
                }
            }

            if (exact)
            {
                zeitraum = null;
                return false;
            }

            // return last or first
            List<Zeitraum> list = new List<Zeitraum>(table.Values);
            // With a single period, any date outside it maps to that period, whichever side the
            // date falls on.
            if (list.Count == 1)
            {
                zeitraum = list[0];
                return true;
            }

            list.Sort(delegate(Zeitraum zr1, Zeitraum zr2) { return zr1.Beginn.CompareTo(zr2.Beginn); });
            Zeitraum first = list[0];
            Zeitraum last = list[list.Count - 1];
            if (dt < first.Beginn)
            {
                zeitraum = first;
                return true;
            }

            if (dt > last.Ende)
            {
                zeitraum = last;
                return true;
            }

            // Looks for the gap between two neighbouring periods that contains the date. Example:
            // periods ending 31.12. and starting 01.03., date 20.01.: 20 days back against 40 days
            // forward picks the earlier period. On equal distance the earlier period wins, because
            // only a strictly greater gap moves to the later one.
            for (int i = 0; i < list.Count - 1; i++)
            {
                first = list[i];
                last = list[i + 1];
                if (first.Ende < dt && last.Beginn > dt)
                {
                    TimeSpan ts = first.Ende - dt;
                    TimeSpan ts2 = last.Beginn - dt;
                    ts = ts.Duration();
                    ts2 = ts2.Duration();
                    if (ts > ts2)
                    {
                        zeitraum = last;
                        return true;
                    }

                    zeitraum = first;
                    return true;
                }
            }

            // Reached only when the periods overlap or are unsorted, so that no gap holds the date
            // even though it lies between the first and the last period.
            zeitraum = null;
            return false;
        }

        public Zeitraum GetPreviousZeitraum(Zeitraum zr)
        {
            if (zr == null) return null;
            // Finds the period that contains the day before Beginn; if there is a gap before this
            // period, the result is null.
            DateTime dt = zr.Beginn.AddDays(-1);
            foreach (Zeitraum zrl in this)
            {
                if (zrl.Beginn <= dt.Date && dt.Date <= zrl.Ende)
                    return zrl;
            }

            return null;
        }

        public Zeitraum GetLetztenZeitraum()
        {
            // This placeholder with number 0 and MinValue dates is returned when the collection is
            // empty, so the result is never null. On equal Ende the first period in number order
            // is kept.
            Zeitraum zrl = new Zeitraum(0, DateTime.MinValue, DateTime.MinValue);
            foreach (Zeitraum zr in this)
            {
                if (zr.Ende > zrl.Ende)
                {
                    zrl = zr;
                }
            }

            return zrl;
        }

        /// <summary>
        /// Gibt die nach Beginn sortierte Liste aller Plan-Zeiträume zurück.
        /// </summary>
        /// <param name="zeitraeume">Stammdaten-Collection mit Zeiträumen</param>
        /// <returns>Sortierte Liste aller Zeiträume</returns>
        /// <exception cref="ArgumentNullException"><paramref name="zeitraeume"/> ist null.</exception>
        public static List<Zeitraum> GetPlanZeitraeume(Zeitraeume zeitraeume)
        {
            return GetPlanZeitraeume(zeitraeume, false);
        }

        /// <summary>
        /// Gibt die nach Beginn sortierte Liste aller Plan-Zeiträume zurück.
        /// </summary>
        /// <param name="zeitraeume">Stammdaten-Collection mit Zeiträumen</param>
        /// <returns>Sortierte Liste aller Zeiträume</returns>
        /// <exception cref="ArgumentNullException"><paramref name="zeitraeume"/> ist null.</exception>
        public static List<Zeitraum> GetPlanZeitraeume(Zeitraeume zeitraeume, bool addNormal12Month)
        {
            if (zeitraeume == null)
            {
                throw new ArgumentNullException("zeitraeume");
            }

            List<Zeitraum> list = new List<Zeitraum>();
            foreach (Zeitraum zr in zeitraeume)
            {
                list.Add(zr);
            }

            // Sorts by Beginn, then Ende, so the last element is the latest period the new planned
            // periods continue from.
            list.Sort(delegate(Zeitraum x, Zeitraum y)
            {
                int result = x.Beginn.CompareTo(y.Beginn);
                if (result == 0)
                {
                    return x.Ende.CompareTo(y.Ende);
                }

                return result;
            });

            // With no existing periods, planning starts with the current calendar year.
            DateTime start = new DateTime(DateTime.Today.Year, 1, 1);
            DateTime end = new DateTime(DateTime.Today.Year, 12, 31);
            bool monatGleich = true;
            if (list.Count > 0)
            {
                Zeitraum lzr = list[list.Count - 1];
                start = lzr.Ende.AddDays(1);
                if (!addNormal12Month)
                {
                    // Calendar-year mode: the first planned period runs from the day after the
                    // last Ende to 31.12. of that year, so it may be shorter than a year.
                    end = new DateTime(start.Year, 12, 31);
                }
                else
                {
                    // Remembers whether the last period ended on a month end. If so, each period
                    // end is pushed to the month end after adding 12 months; for example
                    // 28.02.2023 becomes 29.02.2024.
                    monatGleich = lzr.Ende.Day == DateTime.DaysInMonth(lzr.Ende.Year, lzr.Ende.Month);
                    end = lzr.Ende.AddMonths(12);
                    if (monatGleich)
                    {
                        end = new DateTime(end.Year, end.Month, DateTime.DaysInMonth(end.Year, end.Month));
                    }
                }
            }

            // nur fünf Jahre im Voraus!
            DateTime dtmax = new DateTime(DateTime.Today.Year + 5, 12, 31);
            while (end <= dtmax)
            {
                // Planned periods all carry number 0 and are not added to the collection; only the
                // returned list holds them.
                list.Add(new Zeitraum(0, start, end));
                if (!addNormal12Month)
                {
                    start = new DateTime(start.Year + 1, 1, 1);
                    end = new DateTime(start.Year, 12, 31);
                }
                else
                {
                    start = end.AddDays(1);
                    // Steps from the previous end rather than from start, so a month-end clamp
                    // carries on into later years.
                    end = end.AddMonths(12);
                    if (monatGleich)
                    {
                        end = new DateTime(end.Year, end.Month, DateTime.DaysInMonth(end.Year, end.Month));
                    }
                }
            }

            return list;
        }

        #region IEnumerable
        public IEnumerator GetEnumerator()
        {
            // Enumerates the values in key order; the collection must not be changed while it is
            // being enumerated.
            return (IEnumerator)table.Values.GetEnumerator();
        }
        #endregion
    }

    /// <summary>
    /// Zeitraum...
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{nummer}: {beginn} - {ende}")]
    public class Zeitraum
    {
        #region Fields

        private uint nummer;
        private DateTime beginn;
        private DateTime ende;
        private string waehrung;
        private bool bilanzUebernommenST = false;
        private bool bilanzUebernommen = false;

        private VersteuerungsartEnum versteuerung;
        private decimal istVersteuerungAb;
        private bool bilMoG;
        private DateTime buchungsZeitraum;
        private DateTime letzterKontendruck;

        private bool sperrKzFibu;
        private bool sperrKzBilanz;
        private bool sperrKzAfA;


        private int sperrKzFibuSb;
        private int sperrKzBilanzSb;
        private int sperrKzAfASb;

        private DateTime letzteAenderungBilKontenwerte;
        private DateTime letzteAenderungBilKontenwerteST;
        private DateTime letzteAenderungBilKontenwerteFIBU;

        private int anzahlErfassungen;
        private int anzahlBilanzErfassungen;
        private int anzahlBilanzErfassungenST;
        #endregion

        [CLSCompliant(false)]
        public Zeitraum(uint nummer, DateTime beginn, DateTime ende)
        {
            this.nummer = nummer;
            this.beginn = beginn;
            this.ende = ende;
        }

        [CLSCompliant(false)]
        public Zeitraum(uint nummer, DateTime beginn, DateTime ende, Zeitraum zeitraum) : this(nummer, beginn, ende)
        {
            if (zeitraum == null) throw new ArgumentNullException("zeitraum");
            this.waehrung = zeitraum.waehrung;
            this.bilanzUebernommenST = zeitraum.bilanzUebernommenST;
            this.bilanzUebernommen = zeitraum.bilanzUebernommen;
            this.versteuerung = zeitraum.versteuerung;
            this.istVersteuerungAb = zeitraum.istVersteuerungAb;
            this.bilMoG = zeitraum.bilMoG;
            this.buchungsZeitraum = zeitraum.buchungsZeitraum;
            this.letzterKontendruck = zeitraum.letzterKontendruck;
            this.sperrKzFibu = zeitraum.sperrKzFibu;
            this.sperrKzBilanz = zeitraum.sperrKzBilanz;
            this.sperrKzAfA = zeitraum.sperrKzAfA;
            this.sperrKzFibuSb = zeitraum.sperrKzFibuSb;
            this.sperrKzBilanzSb = zeitraum.sperrKzBilanzSb;
            this.sperrKzAfASb = zeitraum.sperrKzAfASb;
            this.anzahlErfassungen = zeitraum.anzahlErfassungen;
            this.anzahlBilanzErfassungen = zeitraum.anzahlBilanzErfassungen;
            this.anzahlBilanzErfassungenST = zeitraum.anzahlBilanzErfassungenST;
        }

        /// <summary>
        /// Die eindeutige Nummer des Zeitraumes
        /// </summary>
        [CLSCompliant(false)]
        public uint Nummer
        {
            get { return nummer; }
        }

        /// <summary>
        /// Das Anfangsdatum des Zeitraumes
        /// </summary>
        public DateTime Beginn
        {
            get { return beginn; }
        }

        /// <summary>
        /// Das Endedatum des Zeitraumes
        /// </summary>
        public DateTime Ende
        {
            get { return ende; }
        }

        /// <summary>
        /// Die verwendete Waehrung.
        /// </summary>
        public string Waehrung
        {
            get { return waehrung; }
            set { waehrung = value; }
        }

        /// <summary>
        /// Gibt an, ob bereits eine Bilanzueberleitung 
        /// stattgefunden hat.
        /// </summary>
        public bool BilanzUebernommenST
        {
            get { return bilanzUebernommenST; }
            set { bilanzUebernommenST = value; }
        }

        /// <summary>
        /// Gibt an, ob bereits eine Bilanzueberleitung 
        /// stattgefunden hat.
        /// </summary>
        public bool BilanzUebernommen
        {
            get { return bilanzUebernommen; }
            set { bilanzUebernommen = value; }
        }

        /// <summary>
        /// Die Versteuerungsart fuer diesen Zeitraum.
        /// </summary>
        public VersteuerungsartEnum Versteuerung
        {
            get { return versteuerung; }
            set { versteuerung = value; }
        }

        /// <summary>
        /// Die Versteuerung nach Vereinnahmung/Verausgabung erfolgt, wenn die Umsätze über dem hier angegebenen Wert liegen.
        /// </summary>
        public decimal IstVersteuerungAb
        {
            get { return istVersteuerungAb; }
            // Setting a positive threshold forces SollIst. Setting zero or a negative value falls
            // back from SollIst to Ist, but leaves any other taxation type unchanged. Assign
            // Versteuerung after this property, or this setter overwrites it.
            set
            {
                istVersteuerungAb = value;
                if (IstVersteuerungAb > 0)
                {
                    this.versteuerung = VersteuerungsartEnum.SollIst;
                }
                else
                {
                    if (this.versteuerung == VersteuerungsartEnum.SollIst)
                    {
                        this.versteuerung = VersteuerungsartEnum.Ist;
                    }
                }
            }
        }

        /// <summary>
        /// Gibt an, wie die Bilanzierung des Wjs erfolgt
        /// </summary>
        public bool BilMoG
        {
            get { return bilMoG; }
            set { bilMoG = value; }
        }

        /// <summary>
        /// Prüft, ob das übergebene Datum in diesem Zeitraum liegt, also BEGINN &lt;= dt &lt;= ENDE
        /// </summary>
        /// <param name="datum">Zu prüfendes Datum</param>
        /// <returns>True, if date is in this, otherwise false</returns>
        public bool Contains(DateTime datum)
        {
            // Drops the time of the argument so that any time on the Ende day still counts as
            // inside the period.
            DateTime dt = datum.Date;
            return dt >= beginn && dt <= ende;
        }

        /// <summary>
        /// Gibt an bis zu welchem Datum Buchungen in diesem Zeitraum nicht mehr zulaessig sind.
        /// </summary>
        public DateTime BuchungsZeitraum
        {
            get { return buchungsZeitraum; }
            set { buchungsZeitraum = value; }
        }

        /// <summary>
        /// Wann wurden die Konten dieses Zeitraums das letzte mal gedruckt.
        /// </summary>
        public DateTime LetzterKontendruck
        {
            get { return letzterKontendruck; }
            set { letzterKontendruck = value; }
        }

        /// <summary>
        /// Sollte ein Datum innerhalb bereits abgeschlossener Zeitraeume angegeben werden,
        /// so duerfen ohne Zustimmung kein Buchungen mehr zugelassen werden.
        /// Gibt an, ob Buchungen in der Finanzbuchhaltung mit Belegdatum innerhalb
        /// abgeschlossener Zeitraeume (explizites Setzen der Zeitgrenze) gesperrt sind.
        /// </summary>
        public bool SperrKzFibu
        {
            get { return sperrKzFibu; }
            set { sperrKzFibu = value; }
        }

        /// <summary>
        /// Sollte ein Datum innerhalb bereits abgeschlossener Zeitraeume angegeben werden,
        /// so duerfen ohne Zustimmung kein Buchungen mehr zugelassen werden.
        /// Gibt an, ob Buchungen in der Bilanzbuchhaltung mit Belegdatum innerhalb
        /// abgeschlossener Zeitraeume (explizites Setzen der Zeitgrenze) gesperrt sind.
        /// </summary>
        public bool SperrKzBilanz
        {
            get { return sperrKzBilanz; }
            set { sperrKzBilanz = value; }
        }

        /// <summary>
        /// Sollte ein Datum innerhalb bereits abgeschlossener Zeitraeume angegeben werden,
        /// so duerfen ohne Zustimmung kein Buchungen mehr zugelassen werden.
        /// Gibt an, ob Buchungen in der Bilanzbuchhaltung mit Belegdatum innerhalb
        /// abgeschlossener Zeitraeume (explizites Setzen der Zeitgrenze) gesperrt sind.
        /// </summary>
        public bool SperrKzAfA
        {
            get { return sperrKzAfA; }
            set { sperrKzAfA = value; }
        }

        /// <summary>
        /// Gibt an mit welcher Berechtigung der Zeitraum in der Finanzbuchhaltung gesperrt wird,
        /// also ob jemand das Recht hat ein bereits gesperrte Buchung zu aendern.
        /// </summary>
        public int SperrKzFibuSb
        {
            get { return sperrKzFibuSb; }
            set { sperrKzFibuSb = value; }
        }

        /// <summary>
        /// Gibt an mit welcher Berechtigung der Zeitraum in der Bilanzbuchhaltung gesperrt wird,
        /// also ob jemand das Recht hat ein bereits gesperrte Bilanzbuchung zu aendern.
        /// </summary>
        public int SperrKzBilanzSb
        {
            get { return sperrKzBilanzSb; }
            set { sperrKzBilanzSb = value; }
        }

        /// <summary>
        /// Gibt an mit welcher Berechtigung der Zeitraum fuer AfA-Buchungen gesperrt wird,
        /// also ob jemand das Recht hat eine bereits gesperrte Absetzungsbuchung zu aendern.
        /// </summary>
        public int SperrKzAfASb
        {
            get { return sperrKzAfASb; }
            set { sperrKzAfASb = value; }
        }

        public DateTime LetzteAenderungBilKontenwerte
        {
            get { return letzteAenderungBilKontenwerte; }
            set { letzteAenderungBilKontenwerte = value; }
        }

        public DateTime LetzteAenderungBilKontenwerteST
        {
            get { return letzteAenderungBilKontenwerteST; }
            set { letzteAenderungBilKontenwerteST = value; }
        }

        public DateTime LetzteAenderungBilKontenwerteFIBU
        {
            get { return letzteAenderungBilKontenwerteFIBU; }
            set { letzteAenderungBilKontenwerteFIBU = value; }
        }

        /// <summary>
        /// Holt oder setzt die Anzahl der Erfassungen
        /// </summary>
        public int AnzahlErfassungen
        {
            get { return anzahlErfassungen; }
            set { anzahlErfassungen = value; }
        }

        /// <summary>
        /// Holt oder setzt die Anzahl der Erfassungen in Bilanz
        /// </summary>
        public int AnzahlBilanzErfassungen
        {
            get { return anzahlBilanzErfassungen; }
            set { anzahlBilanzErfassungen = value; }
        }

        /// <summary>
        /// Holt oder setzt die Anzahl der Erfassungen in Bilanz der Steuerbilanz
        /// </summary>
        public int AnzahlBilanzErfassungenST
        {
            get { return anzahlBilanzErfassungenST; }
            set { anzahlBilanzErfassungenST = value; }
        }

        /// <summary>
        /// Wandelt die Instanz in eine menschenlesbare Kurzform (nur Von-Bis) um.
        /// </summary>
        /// <returns>Zeitraum als menschenlesbare Kurzform</returns>
        public override string ToString()
        {
            return Beginn.ToString("dd.MM.yyyy") + " - " + Ende.ToString("dd.MM.yyyy");
        }
    }

    /// <summary>
    /// Provides standard values for date and time.
    /// </summary>
    public static class NullDate
    {
        /// <summary>
        /// Value for a non existent date time. Use for triggers and comparisions. Will return date: 30th Dec 1899
        /// </summary>
        public static readonly DateTime Value = DateTime.FromOADate(0);
    }
}
