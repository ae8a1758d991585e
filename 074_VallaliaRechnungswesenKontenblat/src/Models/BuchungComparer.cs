/*
 * Orders Buchung rows for a grid sort, using the column and direction held by a shared
 * ISortedBuchungenContainer and read again on every Compare call. Compare picks the field by
 * column name, compares it through a typed overload, and multiplies the result by the direction.
 * Each overload falls back to CompareFinal when the field values tie, so rows with equal fields
 * are ordered by date, entry number and part number. Nullable overloads rank a missing value after
 * a present one before the direction is applied. Creating a comparer increments the container's
 * SortCount.
 */
using Vallalia.Common.OsTools.Text;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Properties;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Implements the non-generic IComparer, so items arrive as object, and anything that is not a
    /// Buchung is treated like null.
    /// </summary>
    internal sealed class BuchungComparer : IComparer
    {
        /// <summary>
        /// Source of SortColumn and SortDirection; both are read on each call rather than captured
        /// at construction.
        /// </summary>
        private readonly ISortedBuchungenContainer _sortedBuchungenContainer;

        public BuchungComparer(ISortedBuchungenContainer sortedBuchungenContainer)
        {
            this._sortedBuchungenContainer = sortedBuchungenContainer;
            // Each construction increments SortCount once; this class never reads the counter
            // back.
            this._sortedBuchungenContainer.SortCount++;
        }

        public int Compare(object x, object y)
        {
            // With no sort column set, every pair compares equal and the order is left to the
            // sorting routine.
            if (string.IsNullOrEmpty(this._sortedBuchungenContainer.SortColumn))
            {
                return 0;
            }

            var b1 = x as Buchung;
            var b2 = y as Buchung;
            // Items that are not Buchung become null through as; these checks return before the
            // direction multiplier, so a null item sorts before any Buchung in both ascending and
            // descending order.
            if (b1 == null && b2 == null)
            {
                return 0;
            }

            if (b1 == null)
            {
                return -1;
            }

            if (b2 == null)
            {
                return 1;
            }

            // Direction multiplier: ascending keeps each result and descending negates it, e.g. a
            // raw -1 becomes 1. Because it also applies to CompareFinal results, the
            // date/entry/part tie-break is reversed in descending order too.
            var less = this._sortedBuchungenContainer.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;

            switch (this._sortedBuchungenContainer.SortColumn)
            {
                case nameof(Buchung.ErfassungsNummer):
                    // Entry number first, then BuchungsTyp, then part number with a missing part
                    // counted as 0; e.g. parts null and 0 tie here and fall through to
                    // CompareFinal.
                    var result = b1.ErfassungsNummer.CompareTo(b2.ErfassungsNummer);
                    if (result == 0)
                    {
                        result = b1.BuchungsTyp.CompareTo(b2.BuchungsTyp);
                    }

                    if (result == 0)
                    {
                        result = Compare(b1, b2, b1.TeilNummer ?? 0, b2.TeilNummer ?? 0);
                    }

                    return result * less;

				case nameof(Buchung.Datum):
					// Sorting by date is exactly the tie-break chain: date, then entry number,
					// then part number.
					return CompareFinal(b1, b2)*less;

				case nameof(Buchung.DokumentVorhanden):
                    return Compare(b1, b2, b1.DokumentVorhanden, b2.DokumentVorhanden) * less;

                case nameof(Buchung.BelegNummer):
                    return Compare(b1, b2, b1.BelegNummer, b2.BelegNummer) * less;

                case nameof(Buchung.FaelligDatum):
                    return Compare(b1, b2, b1.FaelligDatum, b2.FaelligDatum) * less;

                case nameof(Buchung.GegenKontoNummer):
                    // Counter account numbers go through LogicalStringComparer instead of the
                    // case-insensitive string overload.
                    return CompareLikeExplorer(b1, b2, b1.GegenKontoNummer, b2.GegenKontoNummer) * less;

                case nameof(Buchung.BetragSoll):
					// With the setting on, a row without Soll is ranked by its Haben amount, so
					// both sides form one sequence: Soll 100 against Haben 50 puts the Haben row
					// first in ascending order.
					if (Settings.Default.SollUndHabenZusammenSortieren)
                    {
                        return Compare(b1, b2, b1.BetragSoll ?? b1.BetragHaben, b2.BetragSoll ?? b2.BetragHaben) * less;
                    }
                    else
                    {
                        // With the setting off, rows that have Soll come before rows without it,
                        // and Haben is compared only when both rows lack Soll.
                        return Compare(b1, b2, b1.BetragSoll, b2.BetragSoll, b1.BetragHaben, b2.BetragHaben) * less;
                    }

                case nameof(Buchung.BetragHaben):
					if (Settings.Default.SollUndHabenZusammenSortieren)
                    {
                        // Mirror of the Soll case, with Haben as the primary amount and Soll as
                        // the substitute.
                        return Compare(b1, b2, b1.BetragHaben ?? b1.BetragSoll, b2.BetragHaben ?? b2.BetragSoll) * less;
                    }
                    else
                    {
                        return Compare(b1, b2, b1.BetragHaben, b2.BetragHaben, b1.BetragSoll, b2.BetragSoll) * less;
                    }

                case nameof(Buchung.Saldo):
                    return Compare(b1, b2, b1.Saldo, b2.Saldo) * less;

                case nameof(Buchung.SteuerSchluesselNummer):
                    // A missing tax key counts as number 0, so it ties with a key numbered 0 and
                    // then goes to CompareFinal.
                    return Compare(b1, b2, b1.SteuerSchluessel?.Nummer ?? 0, b2.SteuerSchluessel?.Nummer ?? 0) * less;

                case nameof(Buchung.KostenstellenNr):
                    return Compare(b1, b2, b1.KostenstellenNr, b2.KostenstellenNr) * less;

                case nameof(Buchung.KostenstelleMenge):
                    return Compare(b1, b2, b1.KostenstelleMenge, b2.KostenstelleMenge) * less;

                case nameof(Buchung.Korrektur):
                    return Compare(b1, b2, b1.Korrektur, b2.Korrektur) * less;

                case nameof(Buchung.ErfassungsKommentar):
                    return Compare(b1, b2, b1.ErfassungsKommentar, b2.ErfassungsKommentar) * less;

                case nameof(Buchung.AbstimmKennzeichen):
                    return Compare(b1, b2, b1.AbstimmKennzeichen, b2.AbstimmKennzeichen) * less;

                case nameof(Buchung.AbstimmKommentar):
                    return Compare(b1, b2, b1.AbstimmKommentar, b2.AbstimmKommentar) * less;

                case nameof(Buchung.BelegNummer2):
                    return Compare(b1, b2, b1.BelegNummer2, b2.BelegNummer2) * less;

                case nameof(Buchung.ErfassungsText):
                    return Compare(b1, b2, b1.ErfassungsText, b2.ErfassungsText) * less;

                case nameof(Buchung.AbstimmDatum):
                    return Compare(b1, b2, b1.AbstimmDatum, b2.AbstimmDatum) * less;

                case nameof(Buchung.AbstimmSb):
                    return Compare(b1, b2, b1.AbstimmSb, b2.AbstimmSb) * less;

                case nameof(Buchung.AbstimmBuchungsquelle):
                    return Compare(b1, b2, b1.AbstimmBuchungsquelle, b2.AbstimmBuchungsquelle) * less;

                case nameof(Buchung.AbstimmArt):
                    return Compare(b1, b2, b1.AbstimmArt, b2.AbstimmArt) * less;

                case nameof(Buchung.AbstimmBereich):
                    return Compare(b1, b2, b1.AbstimmBereich, b2.AbstimmBereich) * less;

                case nameof(Buchung.AltSaldo):
                    return Compare(b1, b2, b1.AltSaldo, b2.AltSaldo) * less;

                case nameof(Buchung.BankauszugsNummer):
                    return Compare(b1, b2, b1.BankauszugsNummer, b2.BankauszugsNummer) * less;

                case nameof(Buchung.Opos):
                    // The Opos column sorts by the HasOpose flag, where false ranks before true.
                    return Compare(b1, b2, b1.HasOpose, b2.HasOpose) * less;
            }

            // Column names not listed above leave every pair equal.
            return 0;
        }

        /// <summary>
        /// Typed overloads: unequal values decide the order, and equal ones defer to CompareFinal.
        /// </summary>
        private static int Compare(Buchung b1, Buchung b2, long v1, long v2)
        {
	        return v1 != v2 ? v1.CompareTo(v2) : CompareFinal(b1, b2);
        }
        private static int Compare(Buchung b1, Buchung b2, decimal v1, decimal v2)
        {
	        return v1 != v2 ? v1.CompareTo(v2) : CompareFinal(b1, b2);
        }

        private static int Compare(Buchung b1, Buchung b2, decimal? v1, decimal? v2)
        {
	        // Nullable overloads: two present values compare by value, two missing ones defer to
	        // CompareFinal, and a missing value ranks after a present one (1 when only v1 is
	        // null), so blanks end up last ascending and first descending.
	        if (v1 != null && v2 != null)
            {
                return Compare(b1, b2, v1.Value, v2.Value);
            }

            if (v1 == null && v2 == null)
            {
                return CompareFinal(b1, b2);
            }

            if (v1 == null)
            {
                return 1;
            }

            return -1;
        }

        private static int Compare(Buchung b1, Buchung b2, decimal? soll1, decimal? soll2, decimal? haben1, decimal? haben2)
        {
	        // Soll decides when both rows have it, and a row lacking Soll ranks after one that has
	        // it; Haben is consulted only when both lack Soll, through the nullable decimal
	        // overload with its own null rules.
	        if (soll1 != null && soll2 != null)
            {
                return Compare(b1, b2, soll1.Value, soll2.Value);
            }

            if (soll1 == null && soll2 == null)
            {
                return Compare(b1, b2, haben1, haben2);
            }

            if (soll1 == null)
            {
                return 1;
            }

            return -1;
        }

        private static int Compare(Buchung b1, Buchung b2, uint v1, uint v2)
        {
	        return v1 != v2 ? v1.CompareTo(v2) : CompareFinal(b1, b2);
        }

        private static int Compare(Buchung b1, Buchung b2, uint? v1, uint? v2)
        {
	        if (v1 != null && v2 != null)
            {
                return Compare(b1, b2, v1.Value, v2.Value);
            }

            if (v1 == null && v2 == null)
            {
                return CompareFinal(b1, b2);
            }

            if (v1 == null)
            {
                return 1;
            }

            return -1;
        }

        /// <summary>
        /// Equal enum values fall back to the date, entry and part tie-break.
        /// </summary>
        private static int Compare(Buchung b1, Buchung b2, Enum v1, Enum v2)
        {
            // Enum.CompareTo requires both values to be of the same enum type.
            if (v1 != null && v2 != null)
            {
                var result = v1.CompareTo(v2);
                return result != 0 ? result : CompareFinal(b1, b2);
            }

            if (v1 == null && v2 == null)
            {
                return CompareFinal(b1, b2);
            }

            if (v1 == null)
            {
                return 1;
            }

            return -1;
        }

        private static int Compare(Buchung b1, Buchung b2, int v1, int v2)
        {
	        return v1 != v2 ? v1.CompareTo(v2) : CompareFinal(b1, b2);
        }

        private static int Compare(Buchung b1, Buchung b2, int? v1, int? v2)
        {
	        if (v1 != null && v2 != null)
            {
                return Compare(b1, b2, v1.Value, v2.Value);
            }

            if (v1 == null && v2 == null)
            {
                return CompareFinal(b1, b2);
            }

            if (v1 == null)
            {
                return 1;
            }

            return -1;
        }

        private static int Compare(Buchung b1, Buchung b2, bool v1, bool v2)
        {
	        return v1 != v2 ? v1.CompareTo(v2) : CompareFinal(b1, b2);
        }

        private static int Compare(Buchung b1, Buchung b2, DateTime v1, DateTime v2)
        {
	        return v1 != v2 ? v1.CompareTo(v2) : CompareFinal(b1, b2);
        }

        private static int Compare(Buchung b1, Buchung b2, DateTime? v1, DateTime? v2)
        {
	        if (v1 != null && v2 != null)
            {
                return Compare(b1, b2, v1.Value, v2.Value);
            }

            if (v1 == null && v2 == null)
            {
                return CompareFinal(b1, b2);
            }

            if (v1 == null)
            {
                return 1;
            }

            return -1;
        }

        private static int Compare(Buchung b1, Buchung b2, string v1, string v2)
        {
            // Culture-invariant and case-insensitive, e.g. "abc" and "ABC" tie and fall to
            // CompareFinal; string.Compare ranks null before any non-null string.
            var result = string.Compare(v1, v2, StringComparison.InvariantCultureIgnoreCase);
            if (result != 0)
            {
                return result;
            }

            return CompareFinal(b1, b2);
        }

        private static int CompareLikeExplorer(Buchung b1, Buchung b2, string v1, string v2)
        {
            // As with the other overloads, a tie under LogicalStringComparer defers to
            // CompareFinal.
            var result = LogicalStringComparer.Instance.Compare(v1, v2);
            if (result != 0)
            {
                return result;
            }

            return CompareFinal(b1, b2);
        }

        private static int CompareFinal(Buchung b1, Buchung b2)
        {
            // Final tie-break: date, then entry number, then part number. Part numbers count only
            // when both rows have one; if either is missing, the rows stay equal with 0.
            var result = b1.Datum.CompareTo(b2.Datum);
            if (result == 0)
            {
                result = b1.ErfassungsNummer.CompareTo(b2.ErfassungsNummer);
                if (result == 0)
                {
                    if (b1.TeilNummer.HasValue && b2.TeilNummer.HasValue)
                    {
                        result = b1.TeilNummer.Value.CompareTo(b2.TeilNummer.Value);
                    }
                }
            }
            return result;
        }
    }
}
