namespace Vallalia.Rechnungswesen.Data
{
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
