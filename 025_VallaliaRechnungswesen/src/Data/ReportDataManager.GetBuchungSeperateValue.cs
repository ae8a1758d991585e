namespace Vallalia.Rechnungswesen.Data
{
    using System;
    using Vallalia.Rechnungswesen.Design;

    public partial class ReportDataManager
    {
        /// <summary>
        /// Value of one journal column for one separated posting line (a posting split per account, with its extra
        /// amount; BilanzUmb's list of rebookings). The caller handles the debit/credit/balance columns itself.
        /// Returns false for columns that are no posting values; then both outputs are null.
        /// Written from its caller (not in the first commit), in the pattern of GetBuchungValue.
        /// </summary>
        internal bool GetBuchungSeperateValue(ReportTableList tableList, BuchungBilanzSeperated buchung, ReportColumnType col, bool inTEuro, out string valueDisplay, out object valueOriginal)
        {
            if (tableList == null)
                throw new ArgumentNullException(nameof(tableList));
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            decimal divisor = inTEuro ? 1000 : 1;
            if (col == ReportColumnType.Belegdatum)
                return SetDate(buchung.Belegdatum, out valueDisplay, out valueOriginal);
            if (col == ReportColumnType.Faelligkeitsdatum)
                return SetDate(buchung.Faelligdatum, out valueDisplay, out valueOriginal);
            if (col == ReportColumnType.Periode)
            {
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
                valueDisplay = buchung.Text ?? string.Empty;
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
                return SetAmount(buchung.Betrag / divisor, out valueDisplay, out valueOriginal);
            if (col == ReportColumnType.KontoNr || col == ReportColumnType.GKontoNr || col == ReportColumnType.KontoBez || col == ReportColumnType.GKontoBez)
            {
                bool gegenkonto = col == ReportColumnType.GKontoNr || col == ReportColumnType.GKontoBez;
                IKontoSimple konto = this.GetKonto(tableList, gegenkonto ? buchung.GKontoId : buchung.KontoId);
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
    }
}
