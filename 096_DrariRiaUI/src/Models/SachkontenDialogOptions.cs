/*
 * Options for the ledger account dialog: a faktura filter, archive selection, and an optional
 * account function.
 */
using Vallalia;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Models
{
    public sealed class SachkontenDialogOptions : DialogOptionsBase
    {
        public bool OnlyFakturaRelevant { get; set; }

        public bool AllowArchivKontoSelection { get; set; }

        public Kontenfunktionen? KontenFunktion { get; set; }
    }
}
