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
            // The sort orders of the OPOS list (accounts and documents by a column of the list); declared nowhere,
            // written from FibuOpos.Calculate. Numbers compare as numbers where they are numbers.

            private sealed class OposKontoComparer : IComparer<OposKonto>
            {
                private readonly ReportColumnType sortColumn;
                private readonly bool descending;

                public OposKontoComparer(ReportColumnType sortColumn, bool descending)
                {
                    this.sortColumn = sortColumn;
                    this.descending = descending;
                }

                public int Compare(OposKonto x, OposKonto y)
                {
                    int result;
                    if (this.sortColumn == ReportColumnType.KontoBez)
                        result = string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
                    else if (this.sortColumn == ReportColumnType.OposRechnung)
                        result = x.SummeRechnungsbetrag.CompareTo(y.SummeRechnungsbetrag);
                    else if (this.sortColumn == ReportColumnType.OposZahlung)
                        result = x.SummeZahlungsbetrag.CompareTo(y.SummeZahlungsbetrag);
                    else if (this.sortColumn == ReportColumnType.Skonto)
                        result = x.SummeSkontobetrag.CompareTo(y.SummeSkontobetrag);
                    else if (this.sortColumn == ReportColumnType.OposRestbetrag)
                        result = x.SummeOffen.CompareTo(y.SummeOffen);
                    else
                        result = 0;
                    // the account number decides otherwise, and between equal values
                    if (result == 0)
                        result = new TextNumberComparable(x.Nummer ?? string.Empty).CompareTo(new TextNumberComparable(y.Nummer ?? string.Empty));
                    if (result == 0)
                        result = x.Id.CompareTo(y.Id);
                    return this.descending ? -result : result;
                }
            }

            private sealed class OposBelegComparer : IComparer<OposZahlungsbeleg>
            {
                private readonly ReportColumnType sortColumn;
                private readonly bool descending;

                public OposBelegComparer(ReportColumnType sortColumn, bool descending)
                {
                    this.sortColumn = sortColumn;
                    this.descending = descending;
                }

                public int Compare(OposZahlungsbeleg x, OposZahlungsbeleg y)
                {
                    int result;
                    if (this.sortColumn == ReportColumnType.Belegnummer)
                        result = new TextNumberComparable(x.Belegnummer ?? string.Empty).CompareTo(new TextNumberComparable(y.Belegnummer ?? string.Empty));
                    else if (this.sortColumn == ReportColumnType.Faelligkeitsdatum || this.sortColumn == ReportColumnType.FaelligkeitsdatumTage)
                        result = Nullable.Compare(x.Faelligkeitsdatum, y.Faelligkeitsdatum);
                    else if (this.sortColumn == ReportColumnType.Mahnzaehler)
                        result = x.Mahnzaehler.CompareTo(y.Mahnzaehler);
                    else if (this.sortColumn == ReportColumnType.OposRechnung)
                        result = x.SummeRechnungsbetrag.CompareTo(y.SummeRechnungsbetrag);
                    else if (this.sortColumn == ReportColumnType.OposZahlung)
                        result = x.SummeZahlungsbetrag.CompareTo(y.SummeZahlungsbetrag);
                    else if (this.sortColumn == ReportColumnType.Skonto)
                        result = x.SummeSkontobetrag.CompareTo(y.SummeSkontobetrag);
                    else if (this.sortColumn == ReportColumnType.OposRestbetrag)
                        result = x.SummeOffen.CompareTo(y.SummeOffen);
                    else
                        result = 0;
                    // the invoice date decides otherwise (Belegdatum), then the document number
                    if (result == 0)
                        result = x.Rechnungsdatum.CompareTo(y.Rechnungsdatum);
                    if (result == 0)
                        result = string.Compare(x.Belegnummer, y.Belegnummer, StringComparison.OrdinalIgnoreCase);
                    return this.descending ? -result : result;
                }
            }
        }
    }
}
