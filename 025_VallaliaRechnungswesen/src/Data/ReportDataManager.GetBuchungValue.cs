namespace Vallalia.Rechnungswesen.Data
{
    using System;
    using Vallalia.Rechnungswesen.Design;

    public partial class ReportDataManager
    {
        /// <summary>
        /// Value of one journal column for one printed posting line (FibuErf, BilanzUmb, their sorting and
        /// formulas). Returns false for columns that are no posting values; then both outputs are null.
        /// Written from its callers (not in the first commit), in the pattern of GetKontoValue.
        /// </summary>
        internal bool GetBuchungValue(ReportTableList tableList, ReportBuchung reportBuchung, ReportColumnType col, bool inTEuro, out string valueDisplay, out object valueOriginal)
        {
            if (tableList == null)
                throw new ArgumentNullException(nameof(tableList));
            if (reportBuchung == null)
                throw new ArgumentNullException(nameof(reportBuchung));

            BuchungBilanzBase buchung = reportBuchung.Buchung;
            BuchungBilanzZusatzBetr zusatz = reportBuchung.Zusatz;
            decimal divisor = inTEuro ? 1000 : 1;
            if (col == ReportColumnType.Belegdatum)
            {
                return SetDate(buchung.Belegdatum, out valueDisplay, out valueOriginal);
            }
            if (col == ReportColumnType.Faelligkeitsdatum)
            {
                return SetDate(buchung.Faelligdatum, out valueDisplay, out valueOriginal);
            }
            if (col == ReportColumnType.Periode)
            {
                // The posting period prints as month/year.
                valueOriginal = buchung.Periodendatum;
                valueDisplay = buchung.Periodendatum == DateTime.MinValue ? string.Empty : buchung.Periodendatum.ToString("MM/yyyy");
                return true;
            }
            if (col == ReportColumnType.Belegnummer)
            {
                valueDisplay = buchung.Belegnummer ?? string.Empty;
                valueOriginal = valueDisplay;
                return true;
            }
            if (col == ReportColumnType.Belegnummer2)
            {
                valueDisplay = buchung.Belegnummer2 ?? string.Empty;
                valueOriginal = valueDisplay;
                return true;
            }
            if (col == ReportColumnType.Erfassungstext)
            {
                valueDisplay = buchung.Zusatztext ?? string.Empty;
                valueOriginal = valueDisplay;
                return true;
            }
            if (col == ReportColumnType.Umbuchungsnummer)
            {
                valueDisplay = buchung.Nummer.ToString();
                valueOriginal = buchung.Nummer;
                return true;
            }
            if (col == ReportColumnType.KzSollHaben)
            {
                valueDisplay = buchung.SollHaben == SollHabenKennzeichen.Soll ? "S" : buchung.SollHaben == SollHabenKennzeichen.Haben ? "H" : string.Empty;
                valueOriginal = buchung.SollHaben;
                return true;
            }
            if (col == ReportColumnType.Betrag)
            {
                // An extra amount's line shows that amount, the posting's own line its amount.
                return SetAmount((zusatz != null ? zusatz.Betrag : buchung.Betrag) / divisor, out valueDisplay, out valueOriginal);
            }
            if (col == ReportColumnType.Umsatzsteuer || col == ReportColumnType.Vorsteuer)
            {
                // guess: output tax is the tax of a posting booked to credit (or its EU output
                // tax), input tax the tax of one booked to debit (or its EU input tax)
                decimal steuer = 0;
                BuchungBilanzZusatzBetraege zusaetze = reportBuchung.ZusatzBetraege;
                if (zusatz == null && zusaetze != null)
                {
                    bool ust = col == ReportColumnType.Umsatzsteuer;
                    BuchungBilanzZusatzBetr eu = zusaetze[ust ? BuchungBilZusatzBetraege.SteuerUST : BuchungBilZusatzBetraege.SteuerVST];
                    if (eu != null)
                        steuer += eu.Betrag;
                    BuchungBilanzZusatzBetr st = zusaetze[BuchungBilZusatzBetraege.Steuer];
                    if (st != null && (buchung.SollHaben == SollHabenKennzeichen.Haben) == ust)
                        steuer += st.Betrag;
                }
                return SetAmount(steuer / divisor, out valueDisplay, out valueOriginal);
            }
            if (col == ReportColumnType.Skonto)
            {
                BuchungBilanzZusatzBetr skonto = zusatz == null ? reportBuchung.ZusatzBetraege?.FindSkontoRichtig(false) : null;
                return SetAmount((skonto != null ? skonto.Betrag : 0) / divisor, out valueDisplay, out valueOriginal);
            }
            if (col == ReportColumnType.Steuerschluessel)
            {
                Steuerschluessel schluessel = zusatz != null && zusatz.Steuerschluessel != null ? zusatz.Steuerschluessel : buchung.Steuerschluessel;
                valueDisplay = schluessel != null ? schluessel.Nummer.ToString() : string.Empty;
                valueOriginal = schluessel != null ? (object)schluessel.Nummer : null;
                return true;
            }
            if (col == ReportColumnType.SteuerschluesselSkonto)
            {
                BuchungBilanzZusatzBetr skonto = reportBuchung.ZusatzBetraege?.FindSkontoRichtig(false);
                Steuerschluessel schluessel = skonto?.Steuerschluessel;
                valueDisplay = schluessel != null ? schluessel.Nummer.ToString() : string.Empty;
                valueOriginal = schluessel != null ? (object)schluessel.Nummer : null;
                return true;
            }
            if (col == ReportColumnType.Kostenstelle)
            {
                valueDisplay = buchung.Kostenstelle != null ? buchung.Kostenstelle.Nummer.ToString() : string.Empty;
                valueOriginal = buchung.Kostenstelle?.Nummer;
                return true;
            }
            if (col == ReportColumnType.Kostentraeger)
            {
                valueDisplay = buchung.Kostentraeger != null ? buchung.Kostentraeger.Nummer.ToString() : string.Empty;
                valueOriginal = buchung.Kostentraeger?.Nummer;
                return true;
            }
            if (col == ReportColumnType.KontoNr || col == ReportColumnType.GKontoNr || col == ReportColumnType.KontoBez || col == ReportColumnType.GKontoBez)
            {
                bool gegenkonto = col == ReportColumnType.GKontoNr || col == ReportColumnType.GKontoBez;
                IKontoSimple konto = this.GetKonto(tableList, reportBuchung.GetKontoId(gegenkonto));
                if (konto == null)
                    valueDisplay = string.Empty;
                else if (col == ReportColumnType.KontoNr || col == ReportColumnType.GKontoNr)
                    valueDisplay = konto.DisplayNummer ?? string.Empty;
                else
                    valueDisplay = this.GetKontoBez(tableList, konto) ?? string.Empty;
                valueOriginal = valueDisplay;
                return true;
            }

            valueDisplay = null;
            valueOriginal = null;
            return false;
        }

        private static bool SetAmount(decimal value, out string valueDisplay, out object valueOriginal)
        {
            valueDisplay = value.ToString(toStringFormatN2);
            valueOriginal = value;
            return true;
        }

        private static bool SetDate(DateTime value, out string valueDisplay, out object valueOriginal)
        {
            // An unset date prints blank.
            valueOriginal = value;
            valueDisplay = value == DateTime.MinValue ? string.Empty : value.ToShortDateString();
            return true;
        }
    }
}
