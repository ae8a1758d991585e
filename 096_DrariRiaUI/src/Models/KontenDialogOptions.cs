/*
 * Dialog options around a KontoSearchParameters, with an empty one created when none is passed.
 * Its Stichtag is copied once into the base options at construction.
 */
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Models
{
    public sealed class KontenDialogOptions : DialogOptionsBase
    {
        public KontenDialogOptions(KontoSearchParameters parameters = null)
        {
            this.Parameters = parameters ?? new KontoSearchParameters();
            Stichtag = this.Parameters.Stichtag;
        }

        public KontoSearchParameters Parameters { get; }
    }
}
