/*
 * Computes interest on an account for one fiscal year and can write the calculation out as an HTML
 * protocol. BerechneZinsen drops earlier interest bookings and normalises the rates with
 * ValidZinssatze. It splits the year into interest periods with the rate-driven ErmittlePerioden,
 * then accrues interest period by period on the running balance and on each booking, posting one
 * interest booking per period through a caller-supplied delegate. Day counts come from
 * BuchhalterTage, which finds a counting method per VerzinsungsTyp by reflection. Resolved methods
 * and generated period lists sit in static dictionaries that every caller in the process shares.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Attributes;
using Vallalia.Common.OsTools.Primitives;
using Vallalia.Common.OsTools.Reflection;
using Vallalia.Interfaces;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung
{

    /// <summary>
    /// Static helper class with date extensions, day-count conventions and the interest run; all of
    /// its state lives in the static dictionaries below.
    /// </summary>
    [PublicAPI]
    internal static class ZinsRechner
    {
        /// <summary>
        /// Maps each VerzinsungsTyp to the day-count method named by its MethodAttribute. A null
        /// entry records that the type has no such name, so later calls go straight to plain
        /// calendar days without reading the attribute again.
        /// </summary>
        static readonly Dictionary<VerzinsungsTyp, MethodInfo>  MethodCache = new Dictionary<VerzinsungsTyp, MethodInfo>();
        /// <summary>
        /// Period lists keyed first by start date, then by period type. The fixed-interval
        /// ErmittlePerioden reuses an entry only while PeriodenParameter still matches.
        /// </summary>
        static readonly Dictionary<DateTime, Dictionary<ZinsPeriodenTyp, List<ZinsPeriode>>> PeriodenCache = new Dictionary<DateTime, Dictionary<ZinsPeriodenTyp, List<ZinsPeriode>>>();
        /// <summary>
        /// Fiscal year end and convention used to build each cached fixed-interval list.
        /// </summary>
        static readonly Dictionary<Tuple<DateTime, ZinsPeriodenTyp>, Tuple<DateTime, VerzinsungsTyp>> PeriodenParameter = new Dictionary<Tuple<DateTime, ZinsPeriodenTyp>, Tuple<DateTime, VerzinsungsTyp>>();


        /// <summary>
        /// Returns null when either date is missing or the end date lies before the start date.
        /// Equal dates give 0. Otherwise the full TimeSpan, time of day included, goes through
        /// Convert.ToInt32, which rounds to the nearest even integer. Example: 1.3. 18:00 to 2.3.
        /// 06:00 is 0.5 days and yields 0.
        /// </summary>
        public static int? EchteTage(this DateTime? mwStart, DateTime? mwEnde)
        {
            if (!mwStart.HasValue || !mwEnde.HasValue) return null;
            if (mwEnde.Value.Date < mwStart.Value.Date) return null;
            return mwStart.Value.Date == mwEnde.Value.Date ? 0 : Convert.ToInt32((mwEnde.Value - mwStart.Value).TotalDays);
        }

        /// <summary>
        /// Counts days between two dates under a convention. Time of day is dropped first. A
        /// reversed range or a span over 366 days yields 0 rather than an error, so callers cannot
        /// tell such input apart from a genuinely empty span.
        /// </summary>
        internal static int BuchhalterTage(this DateTime start, DateTime ende, VerzinsungsTyp verzinsungsTyp)
        {
            start = start.Date;
            ende = ende.Date;
            if (start > ende) return 0;
            if ((ende - start).TotalDays > 366) return 0;
            // A cached null means the type has no method name, so the result is the calendar-day
            // difference, end exclusive.
            if (MethodCache.TryGetValue(verzinsungsTyp, out MethodInfo closing))
                return closing != null ? (int)closing.Invoke(null, new object[] { start, ende }) : Convert.ToInt32((ende - start).TotalDays);
            // Reads the MethodAttribute on the enum field. Its MethodName must name a static
            // non-public method of this class taking (DateTime, DateTime) and returning int, such
            // as VzGerman.
            var methodName = verzinsungsTyp.FieldAttriute<MethodAttribute>()?.MethodName;
            if (string.IsNullOrEmpty(methodName)) {
                MethodCache[verzinsungsTyp] = null;
                return Convert.ToInt32((ende - start).TotalDays);
            }
            // A name that does not resolve throws before anything is cached, so the lookup is
            // retried on the next call.
            MethodInfo method = typeof(ZinsRechner).GetMethod(methodName, BindingFlags.Static | BindingFlags.NonPublic) ?? throw new InvalidOperationException("Methode " + methodName + " abhanden gekommen");
            MethodCache[verzinsungsTyp] = method;
            return (int)method.Invoke(null, new object[] { start, ende });
        }

        /// <summary>
        /// Nullable overload: it returns null when a date is missing or the end lies before the
        /// start, instead of the 0 the non-nullable overload returns for a reversed range.
        /// </summary>
        internal static int? BuchhalterTage(this DateTime? start, DateTime? ende, VerzinsungsTyp verzinsungsTyp)
        {
            if (!start.HasValue || !ende.HasValue) return null;
            if (ende.Value.Date < start.Value.Date) return null;
            return BuchhalterTage(start.Value, ende.Value, verzinsungsTyp);
        }


        /// <summary>
        /// True only for 28 February in common years and 29 February in leap years.
        /// </summary>
        private static bool LetzterFebruar(int year, int month, int day) { return month == 2 && day == DateTime.DaysInMonth(year, 2); }

        internal static DateTime ErsterImMonat(this DateTime dt) { return new DateTime(dt.Year, dt.Month, 1); }

        internal static DateTime LetzterImMonat(this DateTime dt) { return new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month)); }
        /// <summary>
        /// Deutsch caps the day at 30, so a 31-day month ends on the 30th. February stays at 28 or
        /// 29 because Math.Min only lowers the value.
        /// </summary>
        internal static DateTime LetzterBuchhalterischerImMonat(this DateTime dt, VerzinsungsTyp verzinsungsTyp) { return new DateTime(dt.Year, dt.Month, verzinsungsTyp == VerzinsungsTyp.Deutsch ? Math.Min(30, DateTime.DaysInMonth(dt.Year, dt.Month)) : DateTime.DaysInMonth(dt.Year, dt.Month)); }

        /// <summary>
        /// Builds the interest periods for a list of rates, which must be sorted by GueltigAb, as
        /// ValidZinssatze returns them. Each valid rate produces consecutive periods of its own
        /// period type, from its start date up to the end of the month before the next rate's
        /// month, or up to the fiscal year end. Each period carries status flags for changes of
        /// period type or rate relative to the period before it.
        /// </summary>
        internal static List<ZinsPeriode> ErmittlePerioden(IEnumerable<ZinsSatz> zinssaetze, DateTime startWirtschaftsjahr, DateTime endeWirtschaftsjahr)
        {
            // The local functions below ask this object for the current and next month, quarter
            // and half-year of the fiscal year.
            var zinsJahr = new ZinsJahr(startWirtschaftsjahr, endeWirtschaftsjahr);
            var r = new List<ZinsPeriode>();
            foreach (var zinssatz in zinssaetze) {
                // Only valid rates produce periods; any other rate is skipped without a trace.
                switch (zinssatz.IsValid) {
                    case true: {
                            Dictionary<ZinsPeriodenTyp, List<ZinsPeriode>> perioden;
                            // Creates the per-date cache dictionary the first time a date is seen.
                            // An existing one that lacks this period type is removed from the
                            // cache and emptied.
                            if (!PeriodenCache.TryGetValue(zinssatz.EditGueltigAb.Value, out perioden)) perioden = PeriodenCache[zinssatz.EditGueltigAb.Value] = new Dictionary<ZinsPeriodenTyp, List<ZinsPeriode>>();
                            else if (!perioden.ContainsKey(zinssatz.ZinsPeriodenTyp.Value)) { PeriodenCache.Remove(zinssatz.EditGueltigAb.Value); perioden.Clear(); }
                            var liste = new List<ZinsPeriode>();
                            var startDatum = zinssatz.EditGueltigAb.Value;
                            var naechsterZinstermin = startDatum;
                            var countStart = 0;
                            // FirstOrDefault takes the first later rate in list order, which is
                            // only the chronologically next one because the input is sorted.
                            var next       = zinssaetze.FirstOrDefault(x => x.EditGueltigAb.HasValue && zinssatz.EditGueltigAb.HasValue && x.EditGueltigAb.Value > zinssatz.EditGueltigAb.Value)?.EditGueltigAb;
                            // Example: the next rate is valid from 15.07, so AddMonths(-1) gives
                            // 15.06 and periodenEnde becomes 30.06.
                            var periodenEnde = next.HasValue ? next.Value.AddMonths(-1).LetzterImMonat() : endeWirtschaftsjahr;
                            switch (zinssatz.ZinsPeriodenTyp.Value) {
                                case ZinsPeriodenTyp.Monatlich:
                                    // Monthly uses <= so that a month beginning exactly on
                                    // periodenEnde still gets a period. The other types use <.
                                    while (naechsterZinstermin <= periodenEnde) {
                                        // prevZinssatz holds the first rate with a later
                                        // GueltigAb. Its date is passed as nextPeriod so that
                                        // period ends and starts are clipped before that rate
                                        // takes over.
                                        ZinsSatz prevZinssatz = zinssaetze.FirstOrDefault(x => x.EditGueltigAb > zinssatz.EditGueltigAb);
                                        var      prev         = r.Count > 0 ? r[r.Count - 1] : null;
                                        // The first period of the whole result gets None. A period
                                        // gets Periodenwechsel when the previous period had
                                        // another type and RegulärerIntervallstart otherwise.
                                        // Zinswechsel is OR-ed in when the rate differs from the
                                        // previous period's rate.
                                        var      periodenStatus        = prev != null ? prev.PeriodenTyp != ZinsPeriodenTyp.Monatlich ? PeriodenStatus.Periodenwechsel : PeriodenStatus.RegulärerIntervallstart : PeriodenStatus.None;
                                        if (prev != null && prev.Satz != zinssatz.Satz) periodenStatus |= PeriodenStatus.Zinswechsel;
                                        // Arguments: status, type, start, accounting end (capped
                                        // at the 30th for Deutsch), calendar month end, days from
                                        // start to calendar end counted by BuchhalterTage, running
                                        // index, and convention.
                                        r.Add(new ZinsPeriode(periodenStatus, ZinsPeriodenTyp.Monatlich, naechsterZinstermin,
                                            PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterBuchhalterischerImMonat(zinssatz.VerzinsungsTyp.Value),
                                            PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterImMonat(),
                                            ZinsRechner.BuchhalterTage(naechsterZinstermin, PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterImMonat(), zinssatz.VerzinsungsTyp.Value),
                                            countStart++,
                                            zinssatz.VerzinsungsTyp.Value)
                                        { Satz = zinssatz.Satz });
                                        // Stops at the month that closes the fiscal year. When no
                                        // later month exists, NaechsterPeriodenStart falls back to
                                        // the year end, which still satisfies the <= condition, so
                                        // the loop would otherwise add a further period.
                                        if (zinsJahr.Ende == naechsterZinstermin.LetzterImMonat()) break;
                                        naechsterZinstermin = NaechsterPeriodenStart(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb);
                                    }

                                    break;
                                case ZinsPeriodenTyp.ViertelJaehrlich:
                                    // Here the year-end fallback of NaechsterPeriodenStart equals
                                    // periodenEnde when no later rate exists, and the strict <
                                    // condition ends the loop.
                                    while (naechsterZinstermin < periodenEnde) {
                                        ZinsSatz prevZinssatz = zinssaetze.FirstOrDefault(x => x.EditGueltigAb > zinssatz.EditGueltigAb);
                                        var      prev         = r.Count > 0 ? r[r.Count - 1] : null;
                                        var      periodenStatus        = prev != null ? prev.PeriodenTyp != ZinsPeriodenTyp.ViertelJaehrlich ? PeriodenStatus.Periodenwechsel : PeriodenStatus.RegulärerIntervallstart : PeriodenStatus.None;
                                        if (prev != null && prev.Satz != zinssatz.Satz) periodenStatus |= PeriodenStatus.Zinswechsel;
                                        r.Add(new ZinsPeriode(periodenStatus, ZinsPeriodenTyp.ViertelJaehrlich, naechsterZinstermin,
                                            PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterBuchhalterischerImMonat(zinssatz.VerzinsungsTyp.Value),
                                            PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterImMonat(),
                                            ZinsRechner.BuchhalterTage(naechsterZinstermin, PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterImMonat(), zinssatz.VerzinsungsTyp.Value), countStart++, zinssatz.VerzinsungsTyp.Value)
                                        { Satz = zinssatz.Satz });
                                        naechsterZinstermin = NaechsterPeriodenStart(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb);
                                    }

                                    break;
                                case ZinsPeriodenTyp.HalbJaehrlich:
                                    while (naechsterZinstermin < periodenEnde) {
                                        ZinsSatz prevZinssatz = zinssaetze.FirstOrDefault(x => x.EditGueltigAb > zinssatz.EditGueltigAb);
                                        var      prev         = r.Count > 0 ? r[r.Count - 1] : null;
                                        var      periodenStatus        = prev != null ? prev.PeriodenTyp != ZinsPeriodenTyp.HalbJaehrlich ? PeriodenStatus.Periodenwechsel : PeriodenStatus.RegulärerIntervallstart : PeriodenStatus.None;
                                        if (prev != null && prev.Satz != zinssatz.Satz) periodenStatus |= PeriodenStatus.Zinswechsel;
                                        r.Add(new ZinsPeriode(periodenStatus, ZinsPeriodenTyp.HalbJaehrlich, naechsterZinstermin,
                                            PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterBuchhalterischerImMonat(zinssatz.VerzinsungsTyp.Value),
                                            PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterImMonat(),
                                            ZinsRechner.BuchhalterTage(naechsterZinstermin, PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterImMonat(), zinssatz.VerzinsungsTyp.Value), countStart++, zinssatz.VerzinsungsTyp.Value)
                                        { Satz = zinssatz.Satz });
                                        naechsterZinstermin = NaechsterPeriodenStart(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb);
                                    }

                                    break;
                                case ZinsPeriodenTyp.Jaehrlich:
                                    while (naechsterZinstermin < periodenEnde) {
                                        ZinsSatz prevZinssatz = zinssaetze.FirstOrDefault(x => x.EditGueltigAb > zinssatz.EditGueltigAb);
                                        var      prev         = r.Count > 0 ? r[r.Count - 1] : null;
                                        var      periodenStatus        = prev != null ? prev.PeriodenTyp != ZinsPeriodenTyp.Jaehrlich ? PeriodenStatus.Periodenwechsel : PeriodenStatus.RegulärerIntervallstart : PeriodenStatus.None;
                                        if (prev != null && prev.Satz != zinssatz.Satz) periodenStatus |= PeriodenStatus.Zinswechsel;
                                        // Yearly periods go into liste and all of them use
                                        // startDatum as their start; each end is the month end
                                        // eleven months after the current date, clipped.
                                        liste.Add(new ZinsPeriode(periodenStatus, ZinsPeriodenTyp.Jaehrlich, startDatum,
                                            PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterBuchhalterischerImMonat(zinssatz.VerzinsungsTyp.Value),
                                            PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterImMonat(),
                                            ZinsRechner.BuchhalterTage(naechsterZinstermin, PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, prevZinssatz?.EditGueltigAb).LetzterImMonat(), zinssatz.VerzinsungsTyp.Value), countStart++, zinssatz.VerzinsungsTyp.Value)
                                        { Satz = zinssatz.Satz });
                                        // Advances to the period's end date, passing no next rate,
                                        // so only the year-end clamp applies. The loop ends once
                                        // this reaches periodenEnde.
                                        naechsterZinstermin = PeriodenEnde(naechsterZinstermin, zinsJahr, zinssatz.ZinsPeriodenTyp.Value, default(DateTime?));
                                    }

                                    break;
                            }
                            // liste is filled only by the yearly case, so for the other types this
                            // appends nothing.
                            r.AddRange(liste);
                            break;
                        }
                }
            }
            return (r);

            // Finds the end of the period containing periodenStart. Month, quarter and half-year
            // ends come from the fiscal-year object, falling back to the year end. With a later
            // rate date the end is clipped to the last day of the month before that date and
            // returned without the year-end clamp; without one it is clamped to the year end.
            DateTime PeriodenEnde(DateTime periodenStart, ZinsJahr jahr, ZinsPeriodenTyp periodenTyp, DateTime? nextPeriod)
            {
                var result = jahr.Ende;
                ZinsMonat zm;
                switch (periodenTyp) {
                    case ZinsPeriodenTyp.Monatlich:
                        zm     = zinsJahr.GetAktMonat(periodenStart);
                        result = zm?.Ende ?? jahr.Ende;
                        if (nextPeriod.HasValue) {
                            if (result > nextPeriod.Value) result = nextPeriod.Value.AddMonths(-1).LetzterImMonat();
                            return result;
                        }

                        if (result > jahr.Ende) result = jahr.Ende;
                        break;
                    case ZinsPeriodenTyp.ViertelJaehrlich:
                        zm     = zinsJahr.GetAktQuartal(periodenStart);
                        result = zm?.Ende ?? jahr.Ende;
                        if (nextPeriod.HasValue) {
                            if (result > nextPeriod.Value) result = nextPeriod.Value.AddMonths(-1).LetzterImMonat();
                            return result;
                        }

                        if (result > jahr.Ende) result = jahr.Ende;
                        break;
                    case ZinsPeriodenTyp.HalbJaehrlich:
                        zm     = zinsJahr.GetAktHalbjahr(periodenStart);
                        result = zm?.Ende ?? jahr.Ende;
                        if (nextPeriod.HasValue) {
                            if (result > nextPeriod.Value) result = nextPeriod.Value.AddMonths(-1).LetzterImMonat();
                            return result;
                        }

                        if (result > jahr.Ende) result = jahr.Ende;
                        break;
                    case ZinsPeriodenTyp.Jaehrlich:
                        // Example: a start of 1.4.2023 gives 31.3.2024, which the clamp below cuts
                        // to a year end of 31.12.2023.
                        result = periodenStart.AddMonths(11).LetzterImMonat();
                        if (nextPeriod.HasValue) {
                            if (result > nextPeriod.Value) result = nextPeriod.Value.AddMonths(-1).LetzterImMonat();
                            return result;
                        }

                        if (result > jahr.Ende) result = jahr.Ende;
                        break;
                    default: return result;
                }

                return result;
            }

            // Finds where the following period begins, using the same rules as PeriodenEnde: the
            // next unit's Beginn, or the year end when there is none. A later rate date clips the
            // result to the last day of the month before it. The yearly branch returns the same
            // month end as PeriodenEnde.
            DateTime NaechsterPeriodenStart(DateTime periodenStart, ZinsJahr jahr, ZinsPeriodenTyp periodenTyp, DateTime? nextPeriod)
            {
                var result = jahr.Ende;
                ZinsMonat zm;
                switch (periodenTyp) {
                    case ZinsPeriodenTyp.Monatlich:
                        zm     = zinsJahr.GetNextMonat(periodenStart);
                        result = zm?.Beginn ?? jahr.Ende;
                        if (nextPeriod.HasValue) {
                            if (result > nextPeriod.Value) result = nextPeriod.Value.AddMonths(-1).LetzterImMonat();
                            return result;
                        }

                        if (result > jahr.Ende) result = jahr.Ende;
                        break;
                    case ZinsPeriodenTyp.ViertelJaehrlich:
                        zm     = zinsJahr.GetNextQuartal(periodenStart);
                        result = zm?.Beginn ?? jahr.Ende;
                        if (nextPeriod.HasValue) {
                            if (result > nextPeriod.Value) result = nextPeriod.Value.AddMonths(-1).LetzterImMonat();
                            return result;
                        }

                        if (result > jahr.Ende) result = jahr.Ende;
                        break;
                    case ZinsPeriodenTyp.HalbJaehrlich:
                        zm     = zinsJahr.GetNextHalbjahr(periodenStart);
                        result = zm?.Beginn ?? jahr.Ende;
                        if (nextPeriod.HasValue) {
                            if (result > nextPeriod.Value) result = nextPeriod.Value.AddMonths(-1).LetzterImMonat();
                            return result;
                        }

                        if (result > jahr.Ende) result = jahr.Ende;
                        break;
                    case ZinsPeriodenTyp.Jaehrlich:
                        result = periodenStart.AddMonths(11).LetzterImMonat();
                        if (nextPeriod.HasValue) {
                            if (result > nextPeriod.Value) result = nextPeriod.Value.AddMonths(-1).LetzterImMonat();
                            return result;
                        }

                        if (result > jahr.Ende) result = jahr.Ende;
                        break;
                    default:
                        return result;
                }
                return result;
            }
        }

        /// <summary>
        /// Builds back-to-back intervals of 1, 3, 6 or 12 months from the first of the start month,
        /// with nominal day counts of 30, 90, 180 or 360. It adds intervals while an interval
        /// starts before endeWirtschaftsjahr, so the last one can run past it. Results are cached
        /// per start date and type, and a new list of Clone() results goes out on every call, so
        /// the cached list itself is never handed out.
        /// </summary>
        internal static List<ZinsPeriode> ErmittlePerioden(ZinsPeriodenTyp zinsPeriodeTyp, DateTime startPeriode, DateTime endeWirtschaftsjahr, VerzinsungsTyp verzinsungsTyp)
        {
            startPeriode = startPeriode.Date;
            if (!PeriodenCache.TryGetValue(startPeriode, out Dictionary<ZinsPeriodenTyp, List<ZinsPeriode>> perioden)) perioden = PeriodenCache[startPeriode] = new Dictionary<ZinsPeriodenTyp, List<ZinsPeriode>>();
            // Rebuilds when the type is missing or when the fiscal year end or convention differs
            // from the values recorded for this key. Tuple compares and hashes by component
            // values, so freshly created tuples find existing entries.
            if (!perioden.TryGetValue(zinsPeriodeTyp, out List<ZinsPeriode> candidate) || !PeriodenParameter.TryGetValue(Tuple.Create(startPeriode, zinsPeriodeTyp), out Tuple<DateTime, VerzinsungsTyp> parameter) || !parameter.Equals(Tuple.Create(endeWirtschaftsjahr, verzinsungsTyp))) {
                candidate = perioden[zinsPeriodeTyp] = new List<ZinsPeriode>();
                PeriodenParameter[Tuple.Create(startPeriode, zinsPeriodeTyp)] = Tuple.Create(endeWirtschaftsjahr, verzinsungsTyp);
                // Example: start 17.3.2024, quarterly, end 31.12.2024. The intervals are 1.3–31.5,
                // 1.6–31.8, 1.9–30.11 and 1.12.2024–28.2.2025.
                DateTime start = new DateTime(startPeriode.Year, startPeriode.Month, 1);
                DateTime end = endeWirtschaftsjahr;
                DateTime aktDat = start;
                int count = 0;
                switch (zinsPeriodeTyp) {
                    case ZinsPeriodenTyp.Monatlich:
                        while (aktDat < end) {
                            candidate.Add(new ZinsPeriode(PeriodenStatus.IntervallStart, ZinsPeriodenTyp.Monatlich, aktDat, aktDat.LetzterBuchhalterischerImMonat(verzinsungsTyp), aktDat.LetzterImMonat(), 30, count++, verzinsungsTyp));
                            aktDat = aktDat.AddMonths(1);
                        }

                        break;
                    case ZinsPeriodenTyp.ViertelJaehrlich:
                        while (aktDat < end) {
                            candidate.Add(new ZinsPeriode(PeriodenStatus.IntervallStart, ZinsPeriodenTyp.ViertelJaehrlich, aktDat, aktDat.AddMonths(2).LetzterBuchhalterischerImMonat(verzinsungsTyp), aktDat.AddMonths(2).LetzterImMonat(), 90, count++, verzinsungsTyp));
                            aktDat = aktDat.AddMonths(3);
                        }

                        break;
                    case ZinsPeriodenTyp.HalbJaehrlich:
                        while (aktDat < end) {
                            candidate.Add(new ZinsPeriode(PeriodenStatus.IntervallStart, ZinsPeriodenTyp.HalbJaehrlich, aktDat, aktDat.AddMonths(5).LetzterBuchhalterischerImMonat(verzinsungsTyp), aktDat.AddMonths(5).LetzterImMonat(), 180, count++, verzinsungsTyp));
                            aktDat = aktDat.AddMonths(6);
                        }

                        break;
                    case ZinsPeriodenTyp.Jaehrlich:
                        while (aktDat < end) {
                            candidate.Add(new ZinsPeriode(PeriodenStatus.IntervallStart, ZinsPeriodenTyp.Jaehrlich, aktDat, aktDat.AddMonths(11).LetzterBuchhalterischerImMonat(verzinsungsTyp), aktDat.AddMonths(11).LetzterImMonat(), 360, count++, verzinsungsTyp));
                            aktDat = aktDat.AddMonths(12);
                        }

                        break;
                }
            }
            return candidate.Select(c => c.Clone()).ToList();
        }

        /// <summary>
        /// 30/360 count that includes both ends. A 31st and the last day of February both count as
        /// day 30. Example: 1.1.2024 to 31.1.2024 gives (30 − 1) + 1 = 30. 1.2.2023 to 28.2.2023
        /// also gives 30.
        /// </summary>
        internal static int VzGerman(DateTime start, DateTime ende)
        {
            var startTag = start.Day;
            var endeTag  = ende.Day;
            // ein 31'ger wird auf einen 30'ger gezogen und ein letzter Februar auf einen 30'ger gezogen
            if (startTag == 31) startTag = 30;
            if (endeTag == 31) endeTag   = 30;

            if (start.Month == 2 && LetzterFebruar(start.Year, start.Month, startTag)) startTag = 30;
            if (ende.Month  == 2 && LetzterFebruar(ende.Year, ende.Month, endeTag)) endeTag     = 30;

            // The trailing +1 makes the start and end day both count, unlike VzFrench.
            return (ende.Year - start.Year) * 360 + (ende.Month - start.Month) * 30 + (endeTag - startTag) + 1;
        }

        /// <summary>
        /// Counts months as 30 days, years as 360 days, and end exclusive.
        /// </summary>
        internal static int VzFrench(DateTime start, DateTime ende) { return (ende.Year - start.Year) * 360 + (ende.Month - start.Month) * 30 + (ende.Day - start.Day); }

        /// <summary>
        /// Actual calendar days, end exclusive, rounded through Convert.ToInt32. VzExact below uses
        /// the same formula.
        /// </summary>
        internal static int VzEnglish(DateTime start, DateTime ende) { return Convert.ToInt32((ende - start).TotalDays); }

        internal static int VzExact(DateTime start, DateTime ende) { return Convert.ToInt32((ende - start).TotalDays); }

        /// <summary>
        /// Normalises the rates for a fiscal year. It keeps rates with both edit values set and
        /// starting before one year after the fiscal start, sorts them, copies them, and removes
        /// date duplicates with the comparer. Exactly one rate then covers the fiscal start: the
        /// latest earlier rate moved to that date, or an inserted 0 % rate built from the given
        /// defaults.
        /// </summary>
        internal static List<ZinsSatz> ValidZinssatze(this IEnumerable<ZinsSatz> zinsSaetze, DateTime startWirtschaftsjahr, VerzinsungsTyp? verzinsungsTyp, BerechnungsMethoden? methode, ZinsPeriodenTyp? zinsPeriodenTyp)
        {
            var r = zinsSaetze.Where(z => z.EditGueltigAb.HasValue && z.EditSatz.HasValue && z.GueltigAb < startWirtschaftsjahr.AddYears(1)).OrderBy(z => z.GueltigAb).Select(z => new ZinsSatz(z.GueltigAb, z.Satz, z.VerzinsungsTyp, z.BerechnungsMethode, z.ZinsPeriodenTyp)).Distinct(new ZinsSatzDateEqualityComparer()).ToList();
            while (r.Count(z => z.GueltigAb <= startWirtschaftsjahr) > 1) r.RemoveAt(0);
            if (r.Count > 0 && r[0].GueltigAb < startWirtschaftsjahr) r[0] = new ZinsSatz(startWirtschaftsjahr, r[0].Satz, r[0].VerzinsungsTyp, r[0].BerechnungsMethode, r[0].ZinsPeriodenTyp);
            if (!r.Any(z => z.GueltigAb <= startWirtschaftsjahr)) r.Insert(0, new ZinsSatz(startWirtschaftsjahr, 0, verzinsungsTyp, methode, zinsPeriodenTyp));
            return r.ToList();
        }

        /// <summary>
        /// ermittelt die Anzahl der Tage im Start- und Ende-Jahr über den Zeitraum
        /// </summary>
        /// <returns> -1: ungültiger Zeitraum </returns>
        public static int RateTageProJahr(DateTime start, DateTime ende)
        {
            // Times are dropped first; a reversed range returns -1.
            start = start.Date;
            ende  = ende.Date;
            if (start > ende) return -1;
            // A range within one calendar year uses that year's length.
            if (start.Year == ende.Year) return DateTime.IsLeapYear(start.Year) ? 366 : 365;
            // Across one year boundary, a start after the last February day of its year takes the
            // end year's length, and otherwise the start year's. Example: 1.3.2023 to 28.2.2024
            // gives 366. Ranges spanning more than one boundary give -1.
            if (start.Year + 1 == ende.Year) return DateTime.IsLeapYear((start > new DateTime(start.Year, 2, DateTime.DaysInMonth(start.Year, 2)) ? ende : start).Year) ? 366 : 365;
            return -1;
        }

        /// <summary>
        /// Rounds to two decimals with midpoints away from zero: 0.125 becomes 0.13 and -0.125
        /// becomes -0.13.
        /// </summary>
        public static decimal R(this decimal r) { return Math.Round(r, 2, MidpointRounding.AwayFromZero); }

        /// <summary>
        /// Runs the interest calculation for one fiscal year. buchungen is replaced with a sorted
        /// copy that holds no interest bookings, and one new interest booking per period is
        /// appended to it. berechnungen receives the protocol rows. The method returns false only
        /// when no period could be built; otherwise the first period always adds a row, so it
        /// returns true.
        /// </summary>
        internal static bool BerechneZinsen(
            DateTime                                              startWirtschaftsjahr,   // Beginn Wirtschaftsjahr
            DateTime                                              endWirtschaftsjahr,     // Ende Wirtschaftsjahr
            ref List<BuchungBilanzSeperated>                      buchungen,      // Buchungen
            IEnumerable<ZinsSatz>                                 zinsSaetze,     // Datum an dem der Zinssatz gültig ist
            ZinsPeriodenTyp                                       zinsPeriodenTyp,// Intervall für die Zinsperiode
            VerzinsungsTyp                                        verzinsungsTyp, // German/French/US US German/French/English/Exact*:365/Exact*:366
            BerechnungsMethoden                                   berechnungsMethode,
            decimal                                               anfangsKontostand,
            Func<DateTime, decimal, string, bool, BuchungBilanzSeperated> buchungsMaker, // delegat zur Erzeugung neuer Buchungen
            out List<BerechnungsPos>                              berechnungen,
            StringBuilder                                         protokoll = null)
        {
            // Removing earlier interest bookings first keeps a repeated run from charging interest
            // on interest it posted itself.
            buchungen = buchungen.Where(b => b.Buchungscode != Buchungscodes.Zinsen).OrderBy(b => b.Belegdatum.Date).ToList();
            berechnungen = new List<BerechnungsPos>();
            var zinssaetze = zinsSaetze.ValidZinssatze(startWirtschaftsjahr, verzinsungsTyp, berechnungsMethode, zinsPeriodenTyp);
            var sactual    = zinssaetze.ToList();
            var periods    = new List<ZinsPeriode>();
            // ermittle die Intervalle
            periods.AddRange(ErmittlePerioden(sactual, startWirtschaftsjahr, endWirtschaftsjahr));
            // Without periods nothing is computed and berechnungen stays empty.
            if (!periods.Any()) return false;

            var tage = periods.Last().End.AddDays(1);
            sactual.Add(new ZinsSatz(tage, 0, verzinsungsTyp, BerechnungsMethoden.Kumuliert, ZinsPeriodenTyp.Jaehrlich)); // immer end knoten anfügen
            // The divisor is the convention's fixed year length from DurationAttribute, or else
            // the actual year length from RateTageProJahr, which can be -1. The factor 100 turns
            // the percentage rate into a fraction. Example: 360 × 100 = 36000, so 1000 at 5 % for
            // 30 days gives 30 × 5 × 1000 / 36000 = 4.1666…, rounded to 4.17.
            int         durationDays = (verzinsungsTyp.FieldAttriute<DurationAttribute>()?.Duration ?? RateTageProJahr(periods.First().Start, periods.Last().End)) * 100;
            var         kontostand   = anfangsKontostand;
            int         buchungsnr   = -1;
            for (var i = 0; i < periods.Count; i++) {
                // Interest is summed per period and booked at that period's interest date.
                var zinsSummeKumuliert = 0.0m;
                var interval = periods[i];
                // The first period always logs the starting rate. Later periods log only on flag
                // changes, and the combined check must come before the single-flag checks so that
                // its message wins.
                if (i == 0) {
                    var rateChanged = (interval.Status & PeriodenStatus.Zinswechsel) == PeriodenStatus.Zinswechsel;
                    berechnungen.Add(new BerechnungsPos(
                        interval.Start,
                        ProtokollType.Zinswechsel,
                        rateChanged ? $"Zinsänderung auf {interval.Satz} %" : $"Zinssatz bei {interval.Satz} %",
                        null,
                        null,
                        null,
                        kontostand,
                        null,
                        null
                    ));
                } else if (interval.Status.IsSet(PeriodenStatus.Zinswechsel) && interval.Status.IsSet(PeriodenStatus.Periodenwechsel)) {
                    berechnungen.Add(new BerechnungsPos(
                        interval.Start,
                        ProtokollType.Zinswechsel,
                        $"Periode auf {interval.PeriodenTyp}{Environment.NewLine}" + $"Zinsänderung auf {interval.Satz} %",
                        null,
                        null,
                        null,
                        kontostand,
                        null,
                        null
                    ));
                } else if (interval.Status.IsSet(PeriodenStatus.Zinswechsel)) {
                    berechnungen.Add(new BerechnungsPos(
                        interval.Start,
                        ProtokollType.Zinswechsel,
                        $"Zinsänderung auf {interval.Satz} %",
                        null,
                        null,
                        null,
                        kontostand,
                        null,
                        null
                    ));
                } else if (interval.Status.IsSet(PeriodenStatus.Periodenwechsel)) {
                    berechnungen.Add(new BerechnungsPos(
                        interval.Start,
                        ProtokollType.Zinswechsel,
                        $"Periodenverzinsung auf {interval.PeriodenTyp}",
                        null,
                        null,
                        null,
                        kontostand,
                        null,
                        null
                    ));
                }
                // Balance including the interest posted in this period. It becomes the opening
                // balance of the next period, so interest compounds.
                var cumulativeKontostand = kontostand;
                // Only Kumuliert is handled. Any other method adds no interest rows and carries
                // the balance over unchanged.
                switch (berechnungsMethode) {
                    case BerechnungsMethoden.Kumuliert:
                        #region Kumulierte Berechnung

                        // The opening balance accrues for the period's full Days; a zero balance
                        // adds no row.
                        if (kontostand != 0) {
                            var zinsenZeitraum = (interval.Days * interval.Satz * kontostand / durationDays).R();
                            zinsSummeKumuliert += zinsenZeitraum;
                            berechnungen.Add(new BerechnungsPos(
                                interval.Start.Date,
                                ProtokollType.KontoStand,
                                "Verzinsung Kontostand",
                                interval.Days,
                                zinsenZeitraum,
                                zinsSummeKumuliert,
                                kontostand,
                                null,
                                null
                            ));
                            cumulativeKontostand += zinsenZeitraum;
                        }

                        // Each booking dated from the period start through its interest date
                        // accrues from its own date to the period end.
                        foreach (var buchung in buchungen.Where(b => b.Belegdatum.Date >= interval.Start && b.Belegdatum.Date <= interval.ZinsTermin).OrderBy(b => b.Belegdatum.Date)) {
                            // Example with German counting: a Soll of 1200 on 16.1 with a period
                            // end of 31.1 gives (30 − 16) + 1 = 15 days. At 6 % that is 15 × 6 ×
                            // 1200 / 36000 = 3.00.
                            var tageRestZeitraum = buchung.Belegdatum.Date.BuchhalterTage(interval.End, verzinsungsTyp);
                            // Soll adds to the balance and Haben subtracts from it.
                            var neu              = buchung.Betrag * (buchung.SollHaben == SollHabenKennzeichen.Soll ? +1 : -1);
                            var zinszw          = (tageRestZeitraum * interval.Satz * neu / durationDays).R();
                            zinsSummeKumuliert += zinszw;
                            berechnungen.Add(new BerechnungsPos(buchung.Belegdatum.Date,
                                ProtokollType.Einlage,
                                buchung.Text,
                                tageRestZeitraum,
                                zinszw,
                                zinsSummeKumuliert,
                                kontostand,
                                neu,
                                null));
                            kontostand       += neu; // Kontostand vorraussichtlich am Ende des Buchungsjahres
                            cumulativeKontostand += neu + zinszw;
                            ++buchungsnr;
                        }

                        // Closing row for the period, showing the balance with interest and the
                        // period's interest total.
                        berechnungen.Add(new BerechnungsPos(interval.ZinsTermin, ProtokollType.Zinstermin, "Zinsen", null, null, null, cumulativeKontostand, null, zinsSummeKumuliert));
                        // The caller's delegate builds the interest booking dated at the period's
                        // interest date.
                        buchungen.Add(buchungsMaker(interval.ZinsTermin, zinsSummeKumuliert, "Zinsen", true));
                        ++buchungsnr;
                        #endregion

                        break;
                }
                // Interest posted in this period feeds the next period's opening balance.
                kontostand = cumulativeKontostand;
            }

            if (!berechnungen.Any()) return (berechnungen.Any());
            // The HTML protocol is only written when a StringBuilder is supplied.
            if (protokoll == null) return (berechnungen.Any());
            #region Protokoll
            // Writes a standalone German HTML page: a settings table listing the normalised rates,
            // followed by one table row per calculation entry.
            protokoll.AppendLine("<!DOCTYPE html>");
            protokoll.AppendLine("<html lang=\"de\">");
            protokoll.AppendLine("  <head>");
            protokoll.AppendLine("    <meta charset=\"utf-8\">");
            protokoll.AppendLine("    <title>Zinsberechnung</title>");
            protokoll.AppendLine("    <style type=\"text/css\">");
            protokoll.AppendLine("      * {font-family: sans-serif; }");
            protokoll.AppendLine("      th, td { text-align: left; padding-right: 10px; }");
            protokoll.AppendLine("      td.r, th.r{ text-align: right; }");
            protokoll.AppendLine("      .footer { font-size: smaller; }");
            protokoll.AppendLine("      .za { color: red; }");
            protokoll.AppendLine("      .zt { color: blue; }");
            protokoll.AppendLine("      .nb { color: black; }");
            protokoll.AppendLine("      .ks { color: darkorchid; }");
            protokoll.AppendLine("    </style>");
            protokoll.AppendLine("  </head>");
            protokoll.AppendLine("  <body>");
            protokoll.AppendLine("  <h1>Zinsberechnung</h1>");
            protokoll.AppendLine("  <table>");
            protokoll.AppendLine("    <tr><th>Zinsperiode</th><td>" + zinsPeriodenTyp.FieldAttriute<DescriptionAttribute>().Description + "</td><td width=\"100\" rowspan=\"4\">&nbsp;</td><th>Zinssätze</th></tr>");
            protokoll.AppendLine("    <tr><th>Berechnungsmethode</th><td>" + berechnungsMethode.FieldAttriute<DescriptionAttribute>().Description + "</td>");
            protokoll.AppendLine("        <td rowspan=\"3\">");
            protokoll.AppendLine("          <table>");
            protokoll.AppendLine("            <tr><th>Gültig ab</th><th class=\"r\" colspan=\"2\">Zinssatz</th></tr>");
            // Lists zinssaetze rather than sactual, so the end marker appended to sactual does not
            // show up.
            foreach (var zinssatz in zinssaetze) { protokoll.AppendLine($"            <tr><td class=\"r\">{zinssatz.GueltigAb:d}</td><td class=\"r\">{zinssatz.Satz:N2}</td><td>%</td></tr>"); }
            protokoll.AppendLine("          </table>");
            protokoll.AppendLine("        </td></tr>");
            protokoll.AppendLine("    <tr><th>Verzinsungsmethode</th><td>" + verzinsungsTyp.FieldAttriute<DescriptionAttribute>().Description + "</td></tr>");
            protokoll.AppendLine($"    <tr><th>Start Wirtschaftsjahr</th><td>{startWirtschaftsjahr:d}</td></tr>");
            protokoll.AppendLine("  </table>");
            protokoll.AppendLine("  <br/>");
            protokoll.AppendLine("  <table>");
            protokoll.AppendLine("    <tr>");
            protokoll.AppendLine("      <th class=\"r\">Datum</th>");
            protokoll.AppendLine("      <th class=\"r\">Betrag</th>");
            protokoll.AppendLine("      <th>Vorgang</th>");
            protokoll.AppendLine("      <th class=\"r\">Tage</th>");
            protokoll.AppendLine("      <th class=\"r\">Zinsen</th>");
            protokoll.AppendLine("      <th class=\"r\">kumul. Zinsen</th>");
            protokoll.AppendLine("      <th class=\"r\">Zinsgutschrift</th>");
            protokoll.AppendLine("      <th class=\"r\">Kontostand</th>");
            protokoll.AppendLine("    </tr>");
            foreach (var berechnungPos in berechnungen) {
                // Row colour depends on entry type: Zinswechsel is red, Zinstermin blue,
                // KontoStand dark orchid, None black. Einlage rows get an empty class and the
                // default colour.
                protokoll.AppendLine($"    <tr class=\"{(berechnungPos.ProtokollType == ProtokollType.None ? "nb" : berechnungPos.ProtokollType == ProtokollType.Zinswechsel ? "za" : berechnungPos.ProtokollType == ProtokollType.Zinstermin ? "zt" : berechnungPos.ProtokollType == ProtokollType.KontoStand ? "ks" : "")}\">");
                protokoll.AppendLine($"      <td class=\"r\">{berechnungPos.Datum:d}</th>");
                protokoll.AppendLine($"      <td class=\"r\">{berechnungPos.Betrag:N2}</th>");
                protokoll.AppendLine("      <td>" + berechnungPos.Vorgang + "</th>");
                protokoll.AppendLine($"      <td class=\"r\">{berechnungPos.Tage}</th>");
                protokoll.AppendLine($"      <td class=\"r\">{berechnungPos.Zinsen:N2}</th>");
                protokoll.AppendLine($"      <td class=\"r\">{berechnungPos.ZinsenKumuliert:N2}</th>");
                protokoll.AppendLine($"      <td class=\"r\">{berechnungPos.ZinsGutschrift:N2}</th>");
                protokoll.AppendLine($"      <td class=\"r\">{berechnungPos.Kontostand:N2}</th>");
                protokoll.AppendLine("    </tr>");
            }
            protokoll.AppendLine("  </table>");
            protokoll.AppendLine("  <br/>");
            // The footer uses the local clock, so two runs over the same data produce different
            // text.
            protokoll.AppendLine($"  <p class=\"footer\">Erstellt {DateTime.Now:dd.MM.yyyy, HH:mm} h</p>");
            protokoll.AppendLine("  </body>");
            protokoll.AppendLine("</html>");
            #endregion
            return (berechnungen.Any());
        }


        /// <summary>
        /// True when every bit of chk is set in enm; chk equal to 0 is therefore always true.
        /// Unboxing to int requires the enum's underlying type to be int; any other underlying type
        /// throws InvalidCastException.
        /// </summary>
        internal static bool IsSet<T>(this T enm, T chk) where T : Enum => ((int)(object)enm & (int)(object)chk) == (int)(object)chk;

        /// <summary>
        /// ORs the flags of chk into enm and returns the combined value. It has the same
        /// requirement that the enum be int-based.
        /// </summary>
        internal static T Set<T>(this T enm, T chk) where T : Enum => (T)(object) ((int)(object)enm | (int)(object)chk);
    }

}
