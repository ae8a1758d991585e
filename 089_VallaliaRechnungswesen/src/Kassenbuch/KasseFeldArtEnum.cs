/*
 * Cash book field input kinds, with positive-only variants for numeric and decimal fields.
 */
namespace Vallalia.Rechnungswesen.Kassenbuch
{
    public enum KasseFeldArtEnum
    {
        None = 0,
        Text = 1,
        Decimal = 2,
        NumerischNurPositiv = 3,
        DatumNormal = 4,
        DatumKurz = 5,
        Numerisch = 6,
        DecimalNurPositiv = 7
    }
}
