/*
 * Answers value, numbering and account-list queries for one Gliederung by delegating to exactly
 * one of three backends: a balance-sheet interface, a BWA interface or a GliederungCalculator,
 * fixed by the constructor used. Each public query checks the backends in the order balance, BWA,
 * GliederungCalculator and takes the first whose calculator is set and whose position has a
 * matching counterpart; with no match it returns zero or an empty result. The two interface
 * backends first add a column for the period and then read values by column number and position
 * ID. Cost-centre and cost-carrier filters arrive as ID-or-number tuples and are resolved into a
 * comma string for BWA or ID sets for the GliederungCalculator. GliederungCalculator position
 * values are cached per CalcZeitraum, so repeated queries for the same period and filters reuse
 * one calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm.Gliederungen;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Connector;

namespace Vallalia.Beratung.Objects
{
    /// <summary>
    /// Kapselt die verschiedenen, möglichen Berechnungen für eine Gliederung.
    /// </summary>
    public sealed class BausteinGliederungCalculator
    {
        /// <summary>
        /// Only one of these three backends is set, by whichever constructor ran; the others stay
        /// null, and every dispatch branch tests them for null.
        /// </summary>
        private Vallalia.Bilanz.Berechnung.BilanzInterface vbCalc;
        private Vallalia.Fibu.Berechnung.BwaInterface vbCalcBwa;
        private Vallalia.Rechnungswesen.GliederungCalculator pgCalc;

        private readonly BausteinGliederung gliederung;
        private readonly DateTime stichtag;
        private readonly BausteinZeitraeume zeitraeume;
        /// <summary>
        /// Cache filled only by GetWertPg: CalcZeitraum (period, kontenwert, filter IDs) maps to
        /// position Id and its value. It lives as long as this instance and is never cleared.
        /// </summary>
        private readonly Dictionary<GliederungCalculator.CalcZeitraum, Dictionary<long, decimal>> pgPosValues;

        /// <summary>
        /// Every public constructor chains here through this(), so the cache dictionary exists
        /// whatever backend is chosen.
        /// </summary>
        private BausteinGliederungCalculator()
        {
            pgPosValues = new Dictionary<GliederungCalculator.CalcZeitraum, Dictionary<long, decimal>>();
        }

        /// <summary>
        /// Erzeugt einen GliederungCalculator für die angegebene Gliederung.
        /// </summary>
        /// <param name="gliederung">Die Gliederung.</param>
        /// <param name="stichtag">Der Stichtag.</param>
        /// <param name="vbCalc">Der VB Calculator.</param>
        internal BausteinGliederungCalculator(BausteinGliederung gliederung, DateTime stichtag, BausteinZeitraeume zeitraeume,
            Vallalia.Bilanz.Berechnung.BilanzInterface vbCalc)
            : this()
        {
            if (gliederung == null) throw new ArgumentNullException("gliederung");
            if (vbCalc == null) throw new ArgumentNullException("vbCalc");
            // Positions of this Gliederung are later read through VbPos, so a Gliederung without a
            // balance counterpart is rejected up front.
            if (gliederung.VbGlied == null) throw new ArgumentException("Die angegebene Gliederung ist keine VB Gliederung.");

            this.gliederung = gliederung;
            this.stichtag = stichtag;
            this.zeitraeume = zeitraeume;
            this.vbCalc = vbCalc;
        }

        /// <summary>
        /// BWA Berechnung.
        /// </summary>
        internal BausteinGliederungCalculator(BausteinGliederung gliederung, DateTime stichtag, BausteinZeitraeume zeitraeume,
                   Vallalia.Fibu.Berechnung.BwaInterface vbCalcBwa)
            : this()
        {
            if (gliederung == null) throw new ArgumentNullException("gliederung");
            if (vbCalcBwa == null) throw new ArgumentNullException("vbCalcBwa");
            // Same check for the BWA backend: later lookups use VbPosBwa and
            // VbGliedBwa.Positionen.
            if (gliederung.VbGliedBwa == null) throw new ArgumentException("Die angegebene Gliederung ist keine VB BWA Gliederung.");

            this.gliederung = gliederung;
            this.stichtag = stichtag;
            this.zeitraeume = zeitraeume;
            this.vbCalcBwa = vbCalcBwa;
        }

        public BausteinGliederungCalculator(BausteinGliederung gliederung, DateTime stichtag, BausteinZeitraeume zeitraeume,
            GliederungCalculator pgCalc)
            : this()
        {
            if (gliederung == null) throw new ArgumentNullException("gliederung");
            if (pgCalc == null) throw new ArgumentNullException("pgCalc");
            // Same check for the GliederungCalculator backend, whose queries use PgPos of each
            // position.
            if (gliederung.PgGlied == null) throw new ArgumentException("Die angegebene Gliederung ist keine abschluss³ Gliederung.");

            this.gliederung = gliederung;
            this.stichtag = stichtag;
            this.zeitraeume = zeitraeume;
            this.pgCalc = pgCalc;
        }

        /// <summary>
        /// Die Gliederung.
        /// </summary>
        public BausteinGliederung Gliederung { get { return gliederung; } }

        /// <summary>
        /// Der AbCalc.
        /// </summary>
        public GliederungCalculator PgCalc { get { return pgCalc; } }
        /// <summary>
        /// Der Vb Calc.
        /// </summary>
        internal Vallalia.Bilanz.Berechnung.BilanzInterface VbCalc { get { return vbCalc; } }
        /// <summary>
        /// Der Vb Calc BWA.
        /// </summary>
        internal Vallalia.Fibu.Berechnung.BwaInterface VbCalcBwa { get { return vbCalcBwa; } }

        /// <summary>
        /// Maps kontenwert to the balance interface's column calls. Bilanz and BilanzST use only
        /// ende, giving a cumulative column at that date; Fibu uses the whole range. For example,
        /// Bilanz with 1 April to 30 April calls AddSpalte with 30 April only. The method returns 0
        /// when there is no balance backend or for any other kontenwert, and callers treat 0 as "no
        /// column, return zero".
        /// </summary>
        private int AddSpalteVb(DateTime beginn, DateTime ende, KontenwertArt kontenwert)
        {
            if (vbCalc != null)
            {
                switch (kontenwert)
                {
                    case KontenwertArt.Bilanz:
                        return vbCalc.AddSpalte(ende);
                    case KontenwertArt.BilanzST:
                        return vbCalc.AddSteuerbilanzSpalte(ende);
                    case KontenwertArt.Fibu:
                        return vbCalc.AddFibuSpalte(beginn, ende);
                }
            }
            return 0;
        }

        /// <summary>
        /// Fügt eine Spalte mit dem passenden Wert zu VB/BWA hinzu.
        /// </summary>
        /// <remarks>Diese Methode sollte selten verwendet werden. Normalerweiser wird bei der GetWert Methoden der zeitraum 
        /// und kontenwert Operator angewendet.</remarks>
        /// <param name="beginn">Zeitraum Beginn.</param>
        /// <param name="ende">Zeitraum Ende.</param>
        /// <param name="kontenwert">Welcher Kontenwert?</param>
        /// <returns>0 (auslassen), sonst die Spaltennummer der Spalte in VB/BWA.</returns>
        private int AddSpalteVbBwa(DateTime beginn, DateTime ende, string solmerexKtrDefinition, KontenwertArt kontenwert)
        {
            if (vbCalcBwa != null)
            {
                // A non-empty cost-centre definition takes precedence over kontenwert, so a
                // filtered column is added even for a kontenwert the switch below would reject.
                if (!string.IsNullOrEmpty(solmerexKtrDefinition))
                    return vbCalcBwa.AddSpalteKostenstellen(beginn, ende, solmerexKtrDefinition);
                // Without a filter, only Fibu and Bilanz produce a column; any other kontenwert
                // yields 0.
                switch (kontenwert)
                {
                    case KontenwertArt.Fibu:
                        return vbCalcBwa.AddSpalte(beginn, ende);
                    case KontenwertArt.Bilanz:
                        return vbCalcBwa.AddSpalteBilanz(beginn, ende);
                }
            }
            return 0;
        }

        /// <summary>
        /// Get numerierung.
        /// </summary>
        /// <param name="beginn">Zeitraum Beginn.</param>
        /// <param name="ende">Zeitraum Ende.</param>
        /// <param name="pos">The pos.</param>
        /// <param name="kontenwert">The kontenwert.</param>
        /// <returns>The numerierung.</returns>
        internal string GetNumerierung(DateTime beginn, DateTime ende, BausteinGliederungPosition pos, KontenwertArt kontenwert)
        {
            // Only the balance backend supplies numbering; if its column cannot be added, the
            // result is an empty string.
            if (vbCalc != null && pos.VbPos != null)
            {
                int col = AddSpalteVb(beginn, ende, kontenwert);
                if (col > 0)
                    return vbCalc.GetNummerierung(col, (int)pos.VbPos.ID);
            }
            else if (vbCalcBwa != null && pos.VbPosBwa != null)
            {
                // Nummerierungen gibt es bei BWA nicht.
            }
            else if (pgCalc != null && pos.PgPos != null)
            {
                // Nummerierungen gibt es bei Abschlußß nicht.
            }

            return string.Empty;
        }

        /// <summary>
        /// A null list means "no filter" and produces a null output. Otherwise positive Item1
        /// values count as IDs and positive Item2 values as numbers, so a tuple can match by either
        /// one. Cost centres (false) or carriers (true) of the mandant are kept when their
        /// PgSolmeRexKTr Id is among the IDs or their Nummer among the numbers. For example, tuples
        /// (5,0) and (0,4711) give ids {5} and nrs {4711}. An empty list (nc == 0) keeps all
        /// entries. The outputs are lazy Where queries.
        /// </summary>
        private void GetSolmerexKtr(Baustein baustein, BausteinAdresse mandant, IEnumerable<Tuple<long, long>> kostenstellenIdOrNr, IEnumerable<Tuple<long, long>> kostentraegerIdOrNr,
            out IEnumerable<BausteinKostenstelleTraeger> solmerex, out IEnumerable<BausteinKostenstelleTraeger> ktr)
        {
            if (kostenstellenIdOrNr == null)
                solmerex = null;
            else
            {
                // Distinct before ToDictionary is required because ToDictionary throws on
                // duplicate keys. The dictionaries serve only as lookup sets, so their values are
                // null.
                var ids = kostenstellenIdOrNr.Select(x => x.Item1).Where(x => x > 0).Distinct().ToDictionary(x => x, y => (object)null);
                var nrs = kostenstellenIdOrNr.Select(x => x.Item2).Where(x => x > 0).Distinct().ToDictionary(x => x, y => (object)null);
                var nc = kostenstellenIdOrNr.Count();
                solmerex = baustein.GetObjectManager().LoadKostenstellenTraeger(mandant, false).Where(
                    x => nc == 0 || (x.PgSolmeRexKTr != null && ids.ContainsKey(x.PgSolmeRexKTr.Id)) || nrs.ContainsKey(x.Nummer));
            }

            if (kostentraegerIdOrNr == null)
                ktr = null;
            else
            {
                var ids = kostentraegerIdOrNr.Select(x => x.Item1).Where(x => x > 0).Distinct().ToDictionary(x => x, y => (object)null);
                var nrs = kostentraegerIdOrNr.Select(x => x.Item2).Where(x => x > 0).Distinct().ToDictionary(x => x, y => (object)null);
                var nc = kostentraegerIdOrNr.Count();
                ktr = baustein.GetObjectManager().LoadKostenstellenTraeger(mandant, true).Where(
                    x => nc == 0 || (x.PgSolmeRexKTr != null && ids.ContainsKey(x.PgSolmeRexKTr.Id)) || nrs.ContainsKey(x.Nummer));
            }
        }

        private string GetSolmerexKtrVb(Baustein baustein, BausteinAdresse mandant, IEnumerable<Tuple<long, long>> kostenstellenIdOrNr, IEnumerable<Tuple<long, long>> kostentraegerIdOrNr)
        {
            // With no filter at all the result is an empty string, which makes AddSpalteVbBwa fall
            // back to an unfiltered column.
            if (kostenstellenIdOrNr == null && kostentraegerIdOrNr == null)
                return string.Empty;
            if (mandant == null)
                throw new ArgumentNullException("mandant", "Bei Kostenstellenauswertung muss auch ein Mandant angegeben werden.");

            IEnumerable<BausteinKostenstelleTraeger> solmerex;
            IEnumerable<BausteinKostenstelleTraeger> ktr;
            GetSolmerexKtr(baustein, mandant, kostenstellenIdOrNr, kostentraegerIdOrNr, out solmerex, out ktr);
            // A non-null but empty list becomes an empty set, overriding the "keep all" result of
            // GetSolmerexKtr, so it selects no cost centres instead of every one.
            if (kostenstellenIdOrNr != null && kostenstellenIdOrNr.Count() == 0)
                solmerex = new BausteinKostenstelleTraeger[0];
            if (kostentraegerIdOrNr != null && kostentraegerIdOrNr.Count() == 0)
                ktr = new BausteinKostenstelleTraeger[0];

            // Builds "stellen|traeger" from the distinct numbers. The "|" and carrier part appear
            // only when a carrier filter exists. Cost centres 100 and 200 with no carrier list
            // give "100,200"; adding carrier 7 gives "100,200|7"; no cost-centre list with carrier
            // 7 gives "|7". An empty cost-centre list with no carrier list gives an empty string,
            // which falls back to the unfiltered column.
            return string.Join(",", solmerex?.Select(x => x.Nummer).Distinct() ?? new long[0])
                + (ktr != null ? "|" : string.Empty)
                + string.Join(",", ktr?.Select(x => x.Nummer).Distinct() ?? new long[0]);
        }

        /// <summary>
        /// Same resolution as GetSolmerexKtrVb, but the outputs are PgSolmeRexKTr Ids as sets for
        /// CalcZeitraum. Both outputs stay null when neither filter is given, and mandant is
        /// required only when a filter is given.
        /// </summary>
        private void GetSolmerexKtrPg(Baustein baustein, BausteinAdresse mandant, IEnumerable<Tuple<long, long>> kostenstellenIdOrNr, IEnumerable<Tuple<long, long>> kostentraegerIdOrNr,
            out IEnumerable<long> kostenstellenId, out IEnumerable<long> kostentraegerId)
        {
            if (kostenstellenIdOrNr == null && kostentraegerIdOrNr == null)
            {
                kostenstellenId = null;
                kostentraegerId = null;
            }
            else
            {
                if (mandant == null)
                    throw new ArgumentNullException("mandant", "Bei Kostenstellenauswertung muss auch ein Mandant angegeben werden.");

                IEnumerable<BausteinKostenstelleTraeger> solmerex;
                IEnumerable<BausteinKostenstelleTraeger> ktr;
                GetSolmerexKtr(baustein, mandant, kostenstellenIdOrNr, kostentraegerIdOrNr, out solmerex, out ktr);
                if (kostenstellenIdOrNr != null && kostenstellenIdOrNr.Count() == 0)
                    solmerex = new BausteinKostenstelleTraeger[0];
                if (kostentraegerIdOrNr != null && kostentraegerIdOrNr.Count() == 0)
                    ktr = new BausteinKostenstelleTraeger[0];

                // Entries without a PgSolmeRexKTr map to Id 0. Both outputs are lazy, so the
                // loaded cost-centre list is enumerated again on each use.
                kostenstellenId = solmerex?.Select(x => x.PgSolmeRexKTr?.Id ?? 0).Distinct();
                kostentraegerId = ktr?.Select(x => x.PgSolmeRexKTr?.Id ?? 0).Distinct();
            }
        }

        /// <summary>
        /// Get wert.
        /// </summary>
        /// <param name="beginn">Zeitraum Beginn.</param>
        /// <param name="ende">Zeitraum Ende.</param>
        /// <param name="pos">The pos.</param>
        /// <param name="kontenwert">The kontenwert.</param>
        /// <returns>The decimal.</returns>
        public decimal GetWert(Baustein baustein, DateTime beginn, DateTime ende, BausteinGliederungPosition pos, KontenwertArt kontenwert)
        {
            // Unfiltered overload: with no mandant and null filter lists, no cost-centre lookup
            // takes place.
            return GetWert(baustein, null, beginn, ende, pos, null, null, kontenwert);
        }

        public decimal GetWert(Baustein baustein, BausteinAdresse mandant, DateTime beginn, DateTime ende, BausteinGliederungPosition pos, IEnumerable<Tuple<long, long>> kostenstellenIdOrNr, IEnumerable<Tuple<long, long>> kostentraegerIdOrNr, KontenwertArt kontenwert)
        {
            if (baustein == null)
                throw new ArgumentNullException("baustein");

            // The first backend whose calculator and position counterpart both exist wins. BWA
            // gets the filter as a definition string, and the GliederungCalculator gets it as ID
            // sets.
            if (vbCalc != null && pos.VbPos != null)
                return GetWertVb(beginn, ende, pos.VbPos, kontenwert);
            else if (vbCalcBwa != null && pos.VbPosBwa != null)
                return GetWertVbBwa(beginn, ende, pos.VbPosBwa, GetSolmerexKtrVb(baustein, mandant, kostenstellenIdOrNr, kostentraegerIdOrNr), kontenwert);
            else if (pgCalc != null && pos.PgPos != null)
            {
                IEnumerable<long> solmerex;
                IEnumerable<long> ktr;
                GetSolmerexKtrPg(baustein, mandant, kostenstellenIdOrNr, kostentraegerIdOrNr, out solmerex, out ktr);
                return GetWertPg(baustein, beginn, ende, pos.PgPos, solmerex, ktr, kontenwert);
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Fibu columns already cover the range and are read directly. Bilanz columns are
        /// cumulative at ende, so a range value is formed as a difference of two balances, except
        /// when beginn's month equals the month of its Zeitraum start (years are not compared);
        /// then the cumulative value is returned as is. The result is 0 when no Zeitraum contains
        /// beginn.
        /// </summary>
        private decimal GetWertVb(DateTime beginn, DateTime ende, PositionBilanz pos, KontenwertArt kontenwert)
        {
            int col = AddSpalteVb(beginn, ende, kontenwert);
            if (col > 0)
            {
                decimal ret = default(decimal);
                BausteinZeitraum zeitraum = zeitraeume.GetZeitraumByDate(beginn);
                if (zeitraum != null)
                {
                    if (kontenwert == KontenwertArt.Fibu)
                    {
                        ret = vbCalc.GetWert(col, (int)pos.ID);
                    }
                    else
                    {
                        // Example: a Zeitraum starting in January with beginn 10 January returns
                        // balance(ende) unchanged.
                        if (zeitraum.Beginn.Month == beginn.Month && zeitraum.Beginn.Month == beginn.Month)
                            ret = vbCalc.GetWert(col, (int)pos.ID);
                        else if (beginn.Month != ende.Month || beginn.Year != ende.Year)
                        {
                            int col2 = AddSpalteVb(DateTime.MinValue, beginn, kontenwert);
                            ret = vbCalc.GetWert(col, (int)pos.ID) - vbCalc.GetWert(col2, (int)pos.ID);
                        }
                        else
                        {
                            // For a range within one month the subtracted balance is taken on the
                            // day before beginn. For example, 1 April to 30 April gives
                            // balance(30.4.) − balance(31.3.).
                            int col2 = AddSpalteVb(DateTime.MinValue, beginn.AddDays(-1), kontenwert);
                            ret = vbCalc.GetWert(col, (int)pos.ID) - vbCalc.GetWert(col2, (int)pos.ID);
                        }
                    }
                }

                return ret;
            }
            else
                return decimal.Zero;
        }

        private decimal GetWertVbBwa(DateTime beginn, DateTime ende, PositionBWA pos, string solmerexKtrDefinition, KontenwertArt kontenwert)
        {
            // The column is added before the Zeitraum check, so it is created even when the result
            // ends up 0.
            int col = AddSpalteVbBwa(beginn, ende, solmerexKtrDefinition, kontenwert);
            if (col > 0)
            {
                decimal ret = default(decimal);
                BausteinZeitraum zeitraum = zeitraeume.GetZeitraumByDate(beginn);
                // BWA columns already cover beginn to ende, so no balance subtraction is needed.
                if (zeitraum != null)
                    ret = vbCalcBwa.GetWert(col, (int)pos.ID);
                return ret;
            }
            else
                return decimal.Zero;
        }

        private decimal GetWertPg(Baustein baustein, DateTime beginn, DateTime ende, Vallalia.Rechnungswesen.GliederungPosition pos, IEnumerable<long> kostenstellenIds, IEnumerable<long> kostentraegerIds, KontenwertArt kontenwert)
        {
            // The filter IDs are part of the CalcZeitraum used as the cache key, so the same
            // period with different filters is calculated separately.
            GliederungCalculator.CalcZeitraum zv = new GliederungCalculator.CalcZeitraum(beginn, ende, kontenwert);
            zv.KostenstellenIds = kostenstellenIds;
            zv.KostentraegerIds = kostentraegerIds;
            Dictionary<long, decimal> dicPosValues;
            // On a cache miss, one GetPositionswerte call computes every position for this period
            // at once, so later positions of the same period become plain dictionary lookups.
            if (!pgPosValues.TryGetValue(zv, out dicPosValues))
            {
                // The previous AFA loading state is saved, disabled for the calculation and
                // restored in finally, even if the calculation throws.
                GliederungCalculator.AfaLoadingStates b = pgCalc.AfaLoadingState; // other version: bool DisableAfaLoading
                pgCalc.AfaLoadingState = GliederungCalculator.AfaLoadingStates.Disable;
                try
                {
                    Vallalia.Rechnungswesen.GliederungCalculator.Gliederungswerte gv =
                        pgCalc.GetPositionswerte(baustein.GetManagerPool(), stichtag, // this version's calculator takes no connection pool
                            new List<GliederungCalculator.CalcZeitraum>(new[] { zv }), 0,
                            GliederungCalculator.GliederungswerteListenTypen.Default);
                    dicPosValues = new Dictionary<long, decimal>();
                    foreach (Vallalia.Rechnungswesen.GliederungCalculator.Positionwert g in gv.GetFlatPositions())
                    {
                        // Positions with CanDisplayValue false get the sum of their sub-positions;
                        // all others get their own value.
                        if (!g.CanDisplayValue)
                            dicPosValues.Add(g.Position.Id, g.GetWertSummePositionen(zv));
                        else
                            dicPosValues.Add(g.Position.Id, g.GetWert(zv));
                    }

                    pgPosValues.Add(zv, dicPosValues);
                }
                finally
                {
                    pgCalc.AfaLoadingState = b;
                }
            }

            decimal ret;
            // Positions absent from the calculation result read as zero rather than failing.
            if (!dicPosValues.TryGetValue(pos.Id, out ret))
                ret = default(decimal);
            return ret;
        }

        /// <summary>
        /// Get wert for konto.
        /// </summary>
        /// <param name="beginn">Zeitraum Beginn.</param>
        /// <param name="ende">Zeitraum Ende.</param>
        /// <param name="pos">The pos.</param>
        /// <param name="kontenwert">The kontenwert.</param>
        /// <returns>The decimal.</returns>
        public decimal GetWertForKonto(Baustein baustein, DateTime beginn, DateTime ende, BausteinGliederungPosition pos, BausteinKonto konto, KontenwertArt kontenwert)
        {
            // Unfiltered overload of the per-account query, without mandant or cost-centre lists.
            return GetWertForKonto(baustein, null, beginn, ende, pos, konto, null, null, kontenwert);
        }

        public decimal GetWertForKonto(Baustein baustein, BausteinAdresse mandant, DateTime beginn, DateTime ende, BausteinGliederungPosition pos, BausteinKonto konto, IEnumerable<Tuple<long, long>> kostenstellenIdOrNr, IEnumerable<Tuple<long, long>> kostentraegerIdOrNr, KontenwertArt kontenwert)
        {
            if (baustein == null)
                throw new ArgumentNullException("baustein");

            if (vbCalc != null && pos.VbPos != null)
                return GetWertForKontoVb(beginn, ende, pos.VbPos, konto, kontenwert);
            else if (vbCalcBwa != null && pos.VbPosBwa != null)
                return GetWertForKontoVbBwa(beginn, ende, pos.VbPosBwa, konto, GetSolmerexKtrVb(baustein, mandant, kostenstellenIdOrNr, kostentraegerIdOrNr), kontenwert);
            else if (pgCalc != null && pos.PgPos != null && konto.KontoId > 0)
            {
                IEnumerable<long> solmerex;
                IEnumerable<long> ktr;
                GetSolmerexKtrPg(baustein, mandant, kostenstellenIdOrNr, kostentraegerIdOrNr, out solmerex, out ktr);
                return GetWertForKontoPg(baustein, beginn, ende, pos.PgPos, konto, solmerex, ktr, kontenwert);
            }

            return 0;
        }

        /// <summary>
        /// Per-account counterpart of GetWertVb, with the same Fibu/Bilanz and month rules. The
        /// account number is passed to the balance interface as a decimal, after the position ID.
        /// </summary>
        private decimal GetWertForKontoVb(DateTime beginn, DateTime ende, PositionBilanz pos, BausteinKonto konto, KontenwertArt kontenwert)
        {
            int col = AddSpalteVb(beginn, ende, kontenwert);
            if (col > 0)
            {
                decimal ret = default(decimal);
                BausteinZeitraum zeitraum = zeitraeume.GetZeitraumByDate(beginn);
                if (zeitraum != null)
                {
                    if (kontenwert == KontenwertArt.Fibu)
                        ret = vbCalc.GetWertForKonto(col, (int)pos.ID, Convert.ToDecimal(konto.Nummer));
                    else
                    {
                        // Example: a Zeitraum starting in January with beginn in January returns
                        // the account's cumulative balance at ende.
                        if (zeitraum.Beginn.Month == beginn.Month && zeitraum.Beginn.Month == beginn.Month)
                            ret = vbCalc.GetWertForKonto(col, (int)pos.ID, Convert.ToDecimal(konto.Nummer));
                        else if (beginn.Month != ende.Month || beginn.Year != ende.Year)
                        {
                            // Multi-month range: the account's balance at beginn is subtracted
                            // from its balance at ende.
                            int col2 = AddSpalteVb(DateTime.MinValue, beginn, kontenwert);
                            ret = vbCalc.GetWertForKonto(col, (int)pos.ID, Convert.ToDecimal(konto.Nummer)) - vbCalc.GetWertForKonto(col2, (int)pos.ID, Convert.ToDecimal(konto.Nummer));
                        }
                        else
                        {
                            // Single-month range: the account's balance on the day before beginn
                            // is subtracted.
                            int col2 = AddSpalteVb(DateTime.MinValue, beginn.AddDays(-1), kontenwert);
                            ret = vbCalc.GetWertForKonto(col, (int)pos.ID, Convert.ToDecimal(konto.Nummer)) - vbCalc.GetWertForKonto(col2, (int)pos.ID, Convert.ToDecimal(konto.Nummer));
                        }
                    }
                }

                return ret;
            }
            else
                return decimal.Zero;
        }

        private decimal GetWertForKontoVbBwa(DateTime beginn, DateTime ende, PositionBWA pos, BausteinKonto konto, string solmerexKtrDefinition, KontenwertArt kontenwert)
        {
            int col = AddSpalteVbBwa(beginn, ende, solmerexKtrDefinition, kontenwert);
            if (col > 0)
            {
                decimal ret = default(decimal);
                BausteinZeitraum zeitraum = zeitraeume.GetZeitraumByDate(beginn);
                if (zeitraum != null)
                {
                    // The BWA interface takes the account number as UInt64 before the position ID,
                    // the reverse of the balance interface. Convert.ToUInt64 throws for a
                    // non-numeric or negative number string.
                    ret = vbCalcBwa.GetWertForKonto(col, Convert.ToUInt64(konto.Nummer), (int)pos.ID);
                }
                return ret;
            }
            else
                return decimal.Zero;
        }

        /// <summary>
        /// Unlike GetWertPg, this uses no per-instance cache. It relies on the calculator's own
        /// IsLoaded/Load per CalcZeitraum, loading with the instance's stichtag, and then reads one
        /// account's value.
        /// </summary>
        private decimal GetWertForKontoPg(Baustein baustein, DateTime beginn, DateTime ende, Vallalia.Rechnungswesen.GliederungPosition pos, BausteinKonto konto, IEnumerable<long> kostenstellenIds, IEnumerable<long> kostentraegerIds, KontenwertArt kontenwert)
        {
            GliederungCalculator.CalcZeitraum zv = new GliederungCalculator.CalcZeitraum(beginn, ende, kontenwert);
            zv.KostenstellenIds = kostenstellenIds;
            zv.KostentraegerIds = kostentraegerIds;
            if (!pgCalc.IsLoaded(zv))
                pgCalc.Load(zv, baustein.GetManagerPool(), stichtag); // this version's calculator takes no connection pool

            return pgCalc.GetWertKonto(stichtag, zv, pos, konto.KontoId);
        }

        public List<BausteinKonto> GetKonten(Baustein baustein, BausteinAdresse mandant, DateTime beginn, DateTime ende, bool nurBewegte, BausteinGliederungPosition pos, KontenwertArt kontenwert)
        {
            // Forwards with null filter lists, so no cost-centre restriction applies.
            return GetKonten(baustein, mandant, beginn, ende, nurBewegte, pos, null, null, kontenwert);
        }

        public List<BausteinKonto> GetKonten(Baustein baustein, BausteinAdresse mandant, DateTime beginn, DateTime ende, bool nurBewegte, BausteinGliederungPosition pos, IEnumerable<Tuple<long, long>> kostenstellenIdOrNr, IEnumerable<Tuple<long, long>> kostentraegerIdOrNr, KontenwertArt kontenwert)
        {
            if (vbCalc != null && pos.VbPos != null)
                return GetKontenVb(baustein, mandant, kontenwert == KontenwertArt.Fibu ? beginn : DateTime.MinValue, ende, nurBewegte, pos, kontenwert);
            else if (vbCalcBwa != null && pos.VbPosBwa != null)
                return GetKontenVbBwa(baustein, mandant, beginn, ende, nurBewegte, pos, GetSolmerexKtrVb(baustein, mandant, kostenstellenIdOrNr, kostentraegerIdOrNr), kontenwert);
            else if (pgCalc != null && pos.PgPos != null)
            {
                IEnumerable<long> solmerex;
                IEnumerable<long> ktr;
                GetSolmerexKtrPg(baustein, mandant, kostenstellenIdOrNr, kostentraegerIdOrNr, out solmerex, out ktr);
                return GetKontenPg(baustein, mandant, beginn, ende, nurBewegte, pos, solmerex, ktr, kontenwert);
            }

            return new List<BausteinKonto>();
        }

        /// <summary>
        /// Reads the comma-separated account numbers for the position from the balance interface.
        /// Unparsable entries are skipped. Positive numbers are resolved through the mandant's
        /// Sachkonten, and only when a mandant with VbMandant is given; there they are wrapped with
        /// the Ordnungszahl of the matching Zuordnung. Non-positive numbers go through
        /// BausteinKonto.GetKonto. The list is then sorted with BausteinKonto's own ordering.
        /// </summary>
        private List<BausteinKonto> GetKontenVb(Baustein baustein, BausteinAdresse mandant, DateTime beginn, DateTime ende, bool nurBewegte, BausteinGliederungPosition pb, KontenwertArt kontenwert)
        {
            List<BausteinKonto> ret = new List<BausteinKonto>();
            int col = AddSpalteVb(beginn, ende, kontenwert);
            if (col > 0)
            {
                // When nurBewegte is false, the ID is multiplied by ulong.MaxValue, which in
                // unchecked arithmetic wraps to its negation. ID 5 becomes 2^64−5, whose low 32
                // bits cast to int give −5. When nurBewegte is true, the positive ID is passed.
                int posId = (int)(nurBewegte ? pb.VbPos.ID : pb.VbPos.ID * ulong.MaxValue);
                string accounts = vbCalc.GetKontenFuerPosition(col, posId);
                string[] acc = accounts.Split(',');

                List<KontenZuordnung> zuordnungen;
                // A position without Zuordnungen gets an empty list, so the Find below searches
                // nothing rather than a null list.
                if (!pb.Gliederung.VbGlied.Positionen.Zuordnungen.TryGetGliederungszeile(pb.VbPos.ID, out zuordnungen))
                    zuordnungen = new List<KontenZuordnung>();

                foreach (string a in acc)
                {
                    long accNr;
                    if (long.TryParse(a.Trim(), out accNr))
                    {
                        if (accNr > 0)
                        {
                            if (mandant != null && mandant.VbMandant != null)
                            {
                                BausteinKonto konto = baustein.GetSachkonten(mandant).FindKontoByNummer(accNr.ToString());
                                if (konto != null)
                                {
                                    var z = zuordnungen.Find((KontenZuordnung item) => { return item.Kontonummer.ToString() == konto.Nummer; });
                                    ret.Add(new BausteinKonto(konto, z.Ordnungszahl));
                                }
                            }
                        }
                        else
                        {
                            BausteinKonto konto = BausteinKonto.GetKonto(accNr);
                            if (konto != null)
                                ret.Add(konto);
                        }
                    }
                }
                ret.Sort();
            }
            return ret;
        }

        /// <summary>
        /// With nurBewegte false, the accounts come from the position's Konten definition without
        /// adding any column or reading values. They are resolved against the mandant's Sachkonten,
        /// deduplicated and ordered. With nurBewegte true, a column is added and parsed the same
        /// way as in GetKontenVb.
        /// </summary>
        private List<BausteinKonto> GetKontenVbBwa(Baustein baustein, BausteinAdresse mandant, DateTime beginn, DateTime ende, bool nurBewegte, BausteinGliederungPosition pb, string solmerexKtrDefinition, KontenwertArt kontenwert)
        {
            List<BausteinKonto> ret = new List<BausteinKonto>();
            List<KontenZuordnung> zuordnungen;
            if (!pb.Gliederung.VbGliedBwa.Positionen.Zuordnungen.TryGetGliederungszeile(pb.VbPosBwa.ID, out zuordnungen))
                zuordnungen = new List<KontenZuordnung>();

            if (!nurBewegte)
            {
                // Accounts the mandant's Sachkonten do not contain are dropped by the null filter
                // before wrapping.
                return pb.VbPosBwa.Konten.Select(
                    x => baustein.GetSachkonten(mandant).FindKontoByNummer(x.Nummer.ToString()))
                    .Where(x => x != null)
                    .Select(x => new BausteinKonto(x, zuordnungen.FirstOrDefault(y => y.Kontonummer.ToString() == x.Nummer).Ordnungszahl))
                    .Distinct().OrderBy(x => x).ToList();
            }

            // Unlike the static path, this branch honours the cost-centre definition, because it
            // is passed into the column.
            int col = AddSpalteVbBwa(beginn, ende, solmerexKtrDefinition, kontenwert);
            if (col > 0)
            {
                int posId = (int)pb.VbPosBwa.ID;
                string accounts = vbCalcBwa.GetKontenFuerPosition(col, posId);
                string[] acc = accounts.Split(',');
                foreach (string a in acc)
                {
                    long accNr;
                    if (long.TryParse(a.Trim(), out accNr))
                    {
                        if (accNr > 0)
                        {
                            if (mandant != null && mandant.VbMandant != null)
                            {
                                BausteinKonto konto = baustein.GetSachkonten(mandant).FindKontoByNummer(accNr.ToString());
                                if (konto != null)
                                    ret.Add(new BausteinKonto(konto, zuordnungen.FirstOrDefault(y => y.Kontonummer.ToString() == konto.Nummer).Ordnungszahl));
                            }
                        }
                        else
                        {
                            BausteinKonto konto = BausteinKonto.GetKonto(accNr);
                            if (konto != null)
                                ret.Add(konto);
                        }
                    }
                }
                ret.Sort();
            }
            return ret;
        }

        /// <summary>
        /// The date used for loading and value reads comes from the Baustein: its Fibu date for a
        /// BWA-type Gliederung, otherwise its Bilanz date, not the instance's stichtag. With
        /// nurBewegte, a period is loaded with Kontenwert.None and the filter IDs, and accounts
        /// whose value there is exactly zero are skipped. Only Sachkonten with a number in the
        /// mandant's Kontenplan are returned, so mandant must be non-null whenever such an account
        /// occurs.
        /// </summary>
        private List<BausteinKonto> GetKontenPg(Baustein baustein, BausteinAdresse mandant, DateTime beginn, DateTime ende, bool nurBewegte, BausteinGliederungPosition pb, IEnumerable<long> kostenstellenIds, IEnumerable<long> kostentraegerIds, KontenwertArt kontenwert)
        {
            List<BausteinKonto> ret = new List<BausteinKonto>();
            GliederungCalculator.CalcZeitraum? c = null;
            var dt = pgCalc.Gliederung.Typ == Gliederungstyp.BWA ? baustein.StichTagFibu : baustein.StichTagBilanz;
            if (nurBewegte)
            {
                c = new GliederungCalculator.CalcZeitraum(beginn, ende, kontenwert, GliederungCalculator.Kontenwert.None)
                {
                    KostenstellenIds = kostenstellenIds,
                    KostentraegerIds = kostentraegerIds
                };
                // The period is loaded only once per CalcZeitraum; later calls reuse the
                // calculator's loaded state.
                if (!pgCalc.IsLoaded(c.Value))
                    pgCalc.Load(c.Value, baustein.GetManagerPool(), dt); // this version's calculator takes no connection pool
            }

            int i = 0;
            foreach (Vallalia.Rechnungswesen.Konto konto in pgCalc.GetKonten(ende, pb.PgPos).Values)
            {
                // Skipped zero accounts bypass i++, so they do not use up an Ordnungszahl.
                if (c != null && pgCalc.GetWertKonto(dt, c.Value, pb.PgPos, konto.Id) == decimal.Zero)
                    continue;

                Sachkonto z = konto as Sachkonto;
                if (z != null)
                {
                    string accNr = z.GetKontonummer(mandant.KontenplanNr);
                    if (!string.IsNullOrEmpty(accNr))
                        ret.Add(new BausteinKonto(z, accNr, i + 1));
                }
                // i also advances for non-Sachkonten and for accounts without a number. With A
                // zero, B a Sachkonto, C not a Sachkonto and D a Sachkonto, B gets 1 and D gets 3.
                i++;
            }

            return ret;
        }
    }
}
