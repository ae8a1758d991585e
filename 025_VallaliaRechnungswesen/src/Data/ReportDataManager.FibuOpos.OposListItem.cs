namespace Vallalia.Rechnungswesen.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Vallalia.Rechnungswesen.Design;

    public partial class ReportDataManager
    {
        public sealed partial class FibuOpos
        {
            // Members of the list item that FibuOpos.cs calls and no file declares; written from those callers.
            private partial class OposListItem
            {
                /// <summary>A blank line between accounts.</summary>
                public static readonly OposListItem Empty = new OposListItem();

                /// <summary>A blank line above a sum, carrying the sum's top border.</summary>
                public static readonly OposListItem EmptySumBorder = new OposListItem();

                /// <summary>
                /// The account the line belongs to (the cell's Userdata): the account of an account line, else the
                /// account of the line's documents; 0 for blank and sum lines.
                /// </summary>
                /// <summary>
                /// The cell text of the line in the column: account number/name on account lines (and on the first
                /// document/posting line of an account), document values on document lines, posting values on posting
                /// lines, the address line or the sum text in the name column, the entry text in its column.
                /// </summary>
                public string GetValue(ReportTableList tableList, ReportColumn col, bool inTEuro, TimeRange zeitraum)
                {
                    ReportColumnType type = col.Type;
                    if (this.erfassungstext != null)
                        return col == this.ErfassungstextCol ? this.erfassungstext : string.Empty;
                    if (type == ReportColumnType.OposRechnung || type == ReportColumnType.OposZahlung || type == ReportColumnType.Skonto
                        || type == ReportColumnType.OposRestbetrag || type == ReportColumnType.OposRestbetragFaelligkeitsdatum)
                    {
                        decimal? sum = this.GetSumValue(col, inTEuro, zeitraum);
                        return sum.HasValue ? sum.Value.ToString("N2") : string.Empty;
                    }
                    if (type == ReportColumnType.KontoBez && this.addressLine != null)
                        return this.addressLine;
                    if (this.konto != null)
                    {
                        if (type == ReportColumnType.KontoNr)
                            return this.isKontoSumme ? string.Empty : this.konto.Nummer ?? string.Empty;
                        if (type == ReportColumnType.KontoBez)
                            return this.isKontoSumme ? "Summe " + this.konto.Nummer : this.konto.Name ?? string.Empty;
                        return string.Empty;
                    }
                    if (this.belege == null || this.belege.Count == 0)
                        return string.Empty;

                    OposZahlungsbeleg beleg = this.buchungBeleg ?? this.belege[0];
                    if (type == ReportColumnType.KontoNr)
                        return this.displayBelegOrBuchungKonto ? beleg.Kontonummer ?? string.Empty : string.Empty;
                    if (type == ReportColumnType.KontoBez)
                        return this.displayBelegOrBuchungKonto ? beleg.KontoName ?? string.Empty : string.Empty;
                    if (type == ReportColumnType.Belegnummer)
                        return beleg.Belegnummer ?? string.Empty;
                    if (this.buchung != null)
                    {
                        if (type == ReportColumnType.Belegdatum)
                            return FormatDate(this.buchung.Belegdatum);
                        if (type == ReportColumnType.GKontoNr)
                            return this.gKontoNummer ?? string.Empty;
                        if (type == ReportColumnType.Erfassungsnummer)
                            return this.buchung.Erfassungsnummer ?? string.Empty;
                        if (type == ReportColumnType.Erfassungstext)
                            return this.buchung.Erfassungstext ?? string.Empty;
                    }
                    else
                    {
                        if (type == ReportColumnType.Belegdatum)
                            return FormatDate(this.belege.Min(b => b.Rechnungsdatum));
                        if (type == ReportColumnType.Erfassungstext)
                            return beleg.Buchungstext ?? string.Empty;
                    }
                    DateTime? faellig = this.buchung != null ? beleg.Faelligkeitsdatum : this.belege.Max(b => b.Faelligkeitsdatum);
                    if (type == ReportColumnType.Faelligkeitsdatum)
                        return faellig.HasValue ? FormatDate(faellig.Value) : string.Empty;
                    if (type == ReportColumnType.FaelligkeitsdatumTage)
                        return faellig.HasValue && faellig.Value != DateTime.MinValue ? (tableList.Stichtag.Date - faellig.Value.Date).Days.ToString() : string.Empty;
                    if (type == ReportColumnType.Mahnzaehler)
                    {
                        int mz = this.buchung != null ? beleg.Mahnzaehler : this.belege.Max(b => b.Mahnzaehler);
                        return mz > 0 ? mz.ToString() : string.Empty;
                    }
                    return string.Empty;
                }

                /// <summary>
                /// The amount of a sum column for the line (invoice, payment, discount, open amount, open amount due in
                /// the column's period); null for lines without amounts. The sum of all accounts reads its own sums.
                /// </summary>
                public decimal? GetSumValue(ReportColumn col, bool inTEuro, TimeRange zeitraum)
                {
                    decimal? value;
                    if (this.sumAllValues != null)
                    {
                        decimal sum;
                        // the sums of all accounts are added up from the account lines, already in thousands
                        return this.sumAllValues.TryGetValue(col, out sum) ? sum : (decimal?)null;
                    }
                    ReportColumnType type = col.Type;
                    IEnumerable<OposZahlungsbeleg> belegList = this.konto != null ? this.konto.Zahlungsbelege
                        : this.buchung == null ? this.belege : null;
                    if (this.buchung != null)
                    {
                        if (type == ReportColumnType.OposRechnung)
                            value = this.buchung.Rechnungsbetrag;
                        else if (type == ReportColumnType.OposZahlung)
                            value = this.buchung.Zahlungsbetrag;
                        else if (type == ReportColumnType.Skonto)
                            value = this.buchung.Skontobetrag;
                        else if (type == ReportColumnType.OposRestbetrag)
                            value = this.buchung.BetragOffen;
                        else if (type == ReportColumnType.OposRestbetragFaelligkeitsdatum)
                            value = IsFaelligIn(this.buchungBeleg, zeitraum) ? this.buchung.BetragOffen : 0m;
                        else
                            value = null;
                    }
                    else if (this.konto != null && type != ReportColumnType.OposRestbetragFaelligkeitsdatum)
                    {
                        if (type == ReportColumnType.OposRechnung)
                            value = this.konto.SummeRechnungsbetrag;
                        else if (type == ReportColumnType.OposZahlung)
                            value = this.konto.SummeZahlungsbetrag;
                        else if (type == ReportColumnType.Skonto)
                            value = this.konto.SummeSkontobetrag;
                        else if (type == ReportColumnType.OposRestbetrag)
                            value = this.konto.SummeOffen;
                        else
                            value = null;
                    }
                    else if (belegList != null)
                    {
                        if (type == ReportColumnType.OposRechnung)
                            value = belegList.Sum(b => b.SummeRechnungsbetrag);
                        else if (type == ReportColumnType.OposZahlung)
                            value = belegList.Sum(b => b.SummeZahlungsbetrag);
                        else if (type == ReportColumnType.Skonto)
                            value = belegList.Sum(b => b.SummeSkontobetrag);
                        else if (type == ReportColumnType.OposRestbetrag)
                            value = belegList.Sum(b => b.SummeOffen);
                        else if (type == ReportColumnType.OposRestbetragFaelligkeitsdatum)
                            value = belegList.Where(b => IsFaelligIn(b, zeitraum)).Sum(b => b.SummeOffen);
                        else
                            value = null;
                    }
                    else
                    {
                        value = null;
                    }
                    if (value.HasValue && inTEuro)
                        value = value.Value / 1000m;
                    return value;
                }

                /// <summary>The document is due in the period (without a due date: on its invoice date).</summary>
                private static bool IsFaelligIn(OposZahlungsbeleg beleg, TimeRange zeitraum)
                {
                    if (beleg == null || !zeitraum.IsValid)
                        return false;
                    DateTime faellig = (beleg.Faelligkeitsdatum ?? beleg.Rechnungsdatum).Date;
                    return faellig >= zeitraum.Beginn.Date && faellig <= zeitraum.Ende.Date;
                }

                private static string FormatDate(DateTime value)
                {
                    return value == DateTime.MinValue ? string.Empty : value.ToShortDateString();
                }

                public long GetKontoId()
                {
                    if (this.konto != null)
                        return this.konto.Id;
                    if (this.buchungBeleg != null)
                        return this.buchungBeleg.KontoId;
                    if (this.belege != null && this.belege.Count > 0)
                        return this.belege[0].KontoId;
                    return 0;
                }
            }
        }
    }
}
