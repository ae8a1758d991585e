using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;
using Vallalia.Config;
using Vallalia.Stamm.Kanzlei;
using VallaliaCfg = Vallalia.Data.VallaliaCfg;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Periods keyed and ordered by their number; enumeration and the int indexer follow that
    /// order, not the begin date.
    /// </summary>
    [Serializable()]
    public class Zeitraeume : IEnumerable
    {
        #region private Variablen

        private readonly SortedList<uint, Zeitraum> table;

        #endregion

        #region Konstruktoren

        internal Zeitraeume()
        {
            table = new SortedList<uint, Zeitraum>();
        }
        #endregion

        #region Public Methoden

        /// <summary>
        /// Returns null for an unknown number instead of throwing.
        /// </summary>
        [CLSCompliant(false)]
        public Zeitraum this[uint nummer]
        {
            get
            {
                Zeitraum retZeitraum;
                if(table.TryGetValue(nummer, out retZeitraum))
                {
                    return retZeitraum;
                }
                return null;
            }
        }

        /// <summary>
        /// Liefert den Zeitraum an der angegebenen Position.
        /// </summary>
        /// <param name="index">Die Position des Zeitraums in der nach Nummern sortierten Liste.</param>
        /// <returns>Liefert null, falls die Position außerhalb der Liste liegt.</returns>
        public Zeitraum this[int index]
        {
            get
            {
                if(index >= 0 && index < table.Count)
                {
                    return table.Values[index];
                }
                return null;
            }
        }

        /// <summary>
        /// A period with an existing number replaces the old one; null is ignored.
        /// </summary>
        internal void AddZeitraum(Zeitraum zeitraum)
        {
            if(zeitraum != null)
            {
                if(table.ContainsKey(zeitraum.Nummer))
                {
                    table.Remove(zeitraum.Nummer);
                }
                table.Add(zeitraum.Nummer, zeitraum);
            }
        }

        /// <summary>
        /// Ermittelt den Zeitraum mit der angegebenen Nummer.
        /// </summary>
        /// <param name="zeitraumNr">Die Nummer des gesuchten Zeitraums.</param>
        /// <returns>Liefert null, falls der Zeitraum nicht existiert.</returns>
        [CLSCompliant(false)]
        public Zeitraum GetZeitraum(uint zeitraumNr)
        {
            if (table.ContainsKey(zeitraumNr))
            {
                return table[zeitraumNr];
            }
            return null;
        }

        /// <summary>
        /// Ermittelt den Zeitraum aufgrund des Veranlagungszeitraums. Die Zeiträume müssen dazu vorgeladen werden.
        /// </summary>
        /// <param name="laufwerk">Der Laufwerksbuchstabe des Mandanten.</param>
        /// <param name="vzr">Der Veranlagungszeitraum.</param>
        /// <returns>Der erste zum Veranlagungszeitraum passende Zeitraum oder null, wenn keiner voranden ist.</returns>
        /// <remarks>
        /// <para>
        /// Die Aktivität <c>Konfiguration</c> muß abrufbar sein.
        /// </para>
        /// </remarks>
        public Zeitraum GetZeitraum(string laufwerk, MonatJahr vzr)
        {
            // Which year is compared depends on the client configuration: with
            // MatchWirtschaftsjahrEnde the end year must equal the tax year, otherwise the begin
            // year. For a period 01.07.2022 - 30.06.2023 and tax year 2023 only the first mode
            // matches.
            if(vzr.IsEmpty)
            {
                throw new ArgumentException("Der Veranlagungszeitraum ist leer.", "vzr");
            }
            VallaliaCfg cfg = (VallaliaCfg) VallaliaCfgCache.GetCfg(laufwerk);
            bool matchWiJEnde = cfg.MatchWirtschaftsjahrEnde;

            // Returns the first match by number order, so with several periods in one year the
            // lowest number wins.
            foreach (Zeitraum zeitraum in table.Values)
            {
                if (matchWiJEnde)
                {
                    if (zeitraum.Ende.Year == vzr.Jahr)
                    {
                        return zeitraum;
                    }
                }
                else
                {
                    if (zeitraum.Beginn.Year == vzr.Jahr)
                    {
                        return zeitraum;
                    }
                }
            }
            return null;
        }

        [CLSCompliant(false)]
        public bool ExistZeitraum(uint zeitraumNr)
        {
            return table.ContainsKey(zeitraumNr);
        }
        
        public int Count
        {
            get
            {
                return table.Count;
            }
        }

        /// <summary>
        /// The query is deferred and evaluated against the list at enumeration time.
        /// </summary>
        [CLSCompliant(false)]
        public IEnumerable<Zeitraum> ByEndYear(ushort jahr)
        {
            return from zeitraum in table.Values
                   where zeitraum.Ende.Year == jahr
                   select zeitraum;
        }

        [CLSCompliant(false)]
        public IEnumerable<Zeitraum> ByBeginYear(ushort jahr)
        {
            return from zeitraum in table.Values
                   where zeitraum.Beginn.Year == jahr
                   select zeitraum;
        }

        /// <summary>
        /// Unlike TryGetZeitraum this never falls back to a nearby period; null when no period
        /// contains the date.
        /// </summary>
        public Zeitraum GetZeitraumByDate(DateTime datum)
        {
            foreach(Zeitraum zr in this)
            {
                if(zr.Beginn <= datum.Date && datum.Date <= zr.Ende)
                {
                    return zr;
                }
            }
            return null;
        }

        /// <summary>
        /// Liefert den Zeitraum zum angegebenen Datum.
        /// </summary>
        /// <param name="datum">Das Datum, welches in einem Zeitraum enthalten sein soll.</param>
        /// <param name="exact">Wird dieser Parameter auf <c>true</c> gesetzt, dann muß der zurückgelieferte Zeitraum auch exakt <paramref name="datum"/> entsprechen.</param>
        /// <param name="zeitraum">Der Zeitraum, der zu <paramref name="datum"/> steht.</param>
        /// <returns>Wahr, wenn ein entsprechender Zeitraum gefunden wurde.</returns>
        /// <remarks>
        /// <para>
        /// Ist der Parameter <paramref name="exact"/> falsch und gibt es ein tatsächlich gültigen Zeitraum, dann wird
        /// dieser Zeitraum zurückgeliefert. Wird kein exakter Zeitraum gefunden, wird der Zeitraum mit der kürzesten Differenz
        /// zum Datum zurückgegeben.
        /// </para>
        /// </remarks>
        public bool TryGetZeitraum(DateTime datum, bool exact, out Zeitraum zeitraum)
        {
            if (table.Values.Count == 0)
            {
                zeitraum = null;
                return false;
            }
            DateTime testDatum = datum.Date;
            // A containing period always wins, even when exact is false; with overlaps the lowest
            // number is taken.
            foreach(Zeitraum zr in table.Values)
            {
                if(testDatum >= zr.Beginn && testDatum <= zr.Ende)
                {
                    zeitraum = zr;
                    return true;
                }
            }
            if(exact)
            {
                zeitraum = null;
                return false;
            }
            // Neueste berücksichtigen
            List<Zeitraum> aux = new List<Zeitraum>(table.Values);
            if (aux.Count == 1) // Wenn nur einer da ist, dann ist auch der neueste.
            {
                zeitraum = aux[0];
                return true;
            }
            // Sorted by begin so the first and last entries are the oldest and newest and
            // neighbours can be checked for gaps.
            aux.Sort(delegate(Zeitraum zr1, Zeitraum zr2) { return zr1.Beginn.CompareTo(zr2.Beginn); });
            Zeitraum zrAlt = aux[0];
            Zeitraum zrNeu = aux[aux.Count - 1];
            if (testDatum < zrAlt.Beginn)
            {
                zeitraum = zrAlt;
                return true;
            }
            if (testDatum > zrNeu.Ende)
            {
                zeitraum = zrNeu;
                return true;
            }
            for (int i = 0; i < aux.Count - 1; ++i)
            {
                zrAlt = aux[i];
                zrNeu = aux[i + 1];
                // Only a date in a gap between two neighbours reaches here; on equal distance the
                // older period is chosen. Example: gap 31.12. to 01.03., date 30.01. is 30 days
                // from the old end and 30 from the new begin, so the old one.
                if (zrAlt.Ende < testDatum && zrNeu.Beginn > testDatum)
                {
                    TimeSpan diff1 = zrAlt.Ende - testDatum;
                    TimeSpan diff2 = zrNeu.Beginn - testDatum;
                    if(diff1.Duration() > diff2.Duration())
                    {
                        zeitraum = zrNeu;
                        return true;
                    }
                    else
                    {
                        zeitraum = zrAlt;
                        return true;
                    }
                }
            }
            // Reached only when no gap contains the date, e.g. with overlapping periods.
            zeitraum = null;
            return false;
        }

        /// <summary>
        /// Ermitteln den vorherigen Zeitraum.
        /// </summary>
        public Zeitraum GetPreviousZeitraum(Zeitraum zr)
        {
            if (zr == null)
            {
                return null;
            }
            DateTime tag = zr.Beginn.AddDays(-1); // Ein Tag vorher
            foreach (Zeitraum zeitraum in this)
            {
                if (tag.Date >= zeitraum.Beginn && tag.Date <= zeitraum.Ende)
                {
                    return zeitraum;
                }
            }
            return null;
        }

        /// <summary>
        /// Ermittelt den Zeitraum mit dem späteste Ende.
        /// </summary>
        /// <returns>Zeitraum mit dem spätesten Ende; wenn die Liste leer ist, Zeitraum mit Min-Datums.</returns>
        /// <remarks>
        /// <para>Die Nummer ist im Konstruktor immer 0 (<see cref="Zeitraum.Nummer"/>).</para>
        /// </remarks>
        public Zeitraum GetLetztenZeitraum()
        {
            // The placeholder keeps the result non-null on an empty list; callers must check Ende
            // against DateTime.MinValue.
            Zeitraum aux = new Zeitraum(0, DateTime.MinValue, DateTime.MinValue);
            foreach (Zeitraum zr in this)
            {
                if (zr.Ende > aux.Ende)
                {
                    aux = zr;
                }
            }
            return aux;
        }

        /// <summary>
        /// Ermittelt die Geschäftsjahrszeiträume (im vorhersehbaren Bereich).
        /// </summary>
        /// <param name="zeitraeume">Die Menge der vorhandenen Zeiträume.</param>
        /// <returns>Liste der Zeiträume, die in die Planrechnung eingetragen werden können.</returns>
        /// <remarks>
        /// <para>
        /// Durch die Methode wird gewährleistet, dass es immer Zeiträume gibt, die in den Planrechnungen offen sind bis zum
        /// Ende des fünften Kalenderjahres in der Zukunft.<br />
        /// Es werden die fehlenden Kalenderjahre generiert; der erste neue Zeitraum beginnt am Tag nach dem Ende
        /// des letzten vorhandenen Zeitraums und endet am Ende dieses Kalenderjahres.
        /// </para>
        /// </remarks>
        public static List<Zeitraum> GetPlanZeitraeume (Zeitraeume zeitraeume)
        {
            return GetPlanZeitraeume(zeitraeume, false);
        }

        /// <summary>
        /// Ermittelt die Geschäftsjahrszeiträume (im vorhersehbaren Bereich).
        /// </summary>
        /// <param name="zeitraeume">Die Menge der vorhandenen Zeiträume.</param>
        /// <param name="addNormal12Month">Wahr, wenn 12-Monats-Zeiträume ab dem Ende des letzten Zeitraums hinzugefügt werden sollen; sonst werden Kalenderjahre hinzugefügt.</param>
        /// <returns>Liste der Zeiträume, die in die Planrechnung eingetragen werden können.</returns>
        /// <remarks>
        /// <para>
        /// Durch die Methode wird gewährleistet, dass es immer Zeiträume gibt, die in den Planrechnungen offen sind bis zum
        /// Ende des fünften Kalenderjahres in der Zukunft.<br />
        /// Es werden im allgemeinen 12-Monats-Zeiträume generiert, die in der übergebenen Zeiträumemenge fehlen oder es wird
        /// ein fehlender Zeitraum vom Anfang 
        /// des nächsten Kalenderjahres bis zum Ende des Kalenderjahres generiert.<br />
        /// Es wird immer vom letzten Zeitraum ausgegangen und dieser wird um jeweils 12 Monate fortgeschrieben.
        /// Falls der letzte Zeitraum ein Endedatum am letzten Tag eines Monats hat, werden Zeiträume mit 12
        /// Kalendermonaten erzeugt, die jeden Monat enthalten (z.B. vom letzten Februartag in einem Schaltjahr bis zum letzten
        /// Februartag in einem Nicht-Schaltjahr und nicht bis zum 28.2. eines Nicht-Schaltjahres).
        /// </para>
        /// </remarks>
        public static List<Zeitraum> GetPlanZeitraeume(Zeitraeume zeitraeume, bool addNormal12Month)
        {
            if (zeitraeume == null)
            {
                throw new ArgumentNullException("zeitraeume");
            }
            List<Zeitraum> retVal = new List<Zeitraum>();
            foreach (Zeitraum zeitraum in zeitraeume)
            {
                retVal.Add(zeitraum);
            }
            // Sorting by begin, then end, makes the last entry the one the continuation starts
            // from.
            retVal.Sort(delegate(Zeitraum x, Zeitraum y)
            {
                int erg = x.Beginn.CompareTo(y.Beginn);
                if (erg == 0)
                {
                    return x.Ende.CompareTo(y.Ende);
                }
                else
                {
                    return erg;
                }
            });
            // With no periods at all, generation starts with the current calendar year.
            DateTime beginn = new DateTime(DateTime.Today.Year, 1, 1);
            DateTime ende = new DateTime(DateTime.Today.Year, 12, 31);
            bool endedateEndOfMonth = true;
            if (retVal.Count > 0)
            {
                Zeitraum aux = retVal[retVal.Count - 1];
                beginn = (aux.Ende).AddDays(1);
                if (!addNormal12Month)
                {
                    ende = new DateTime(beginn.Year, 12, 31);
                }
                else
                {
                    // A last end on a month end keeps every generated end on a month end. Example:
                    // 29.02.2024 plus 12 months gives 28.02.2025, already the last day; 30.04.2024
                    // gives 30.04.2025.
                    endedateEndOfMonth = (aux.Ende.Day == DateTime.DaysInMonth(aux.Ende.Year, aux.Ende.Month));
                    ende = aux.Ende.AddMonths(12);
                    if (endedateEndOfMonth)
                    {
                        ende = new DateTime(ende.Year, ende.Month, DateTime.DaysInMonth(ende.Year, ende.Month));
                    }
                }
            }
            // Generated periods must end no later than 31.12. of the fifth year after today; a
            // period ending later is not added.
            while (ende <= new DateTime(DateTime.Today.Year + 5, 12, 31))
            {
                // New periods carry number 0 and are only returned, not added to the collection.
                retVal.Add(new Zeitraum(0, beginn, ende));
                if (!addNormal12Month)
                {
                    // Calendar mode: after the first, possibly short, period every further period
                    // is a full calendar year.
                    beginn = new DateTime(beginn.Year + 1, 1, 1);
                    ende = new DateTime(beginn.Year, 12, 31);
                }
                else
                {
                    beginn = ende.AddDays(1);
                    ende = ende.AddMonths(12);
                    if (endedateEndOfMonth)
                    {
                        ende = new DateTime(ende.Year, ende.Month, DateTime.DaysInMonth(ende.Year, ende.Month));
                    }
                }
            }
            return retVal;
        }
         
        #endregion

        #region IEnumerable Member

        public IEnumerator GetEnumerator()
        {
            return table.Values.GetEnumerator();
        }

        #endregion
    }
}
