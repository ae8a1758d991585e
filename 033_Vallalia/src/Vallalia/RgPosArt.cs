/*
 * Kinds of invoice line numbered 0–6: article, expenses, subtotal, cumulative subtotal, text and
 * discount, with None as the zero default.
 */
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Art der Rechnungsposition
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum RgPosArt
    {
        None = 0,
        Artikel = 1,
        Auslagen = 2,
        Zwischensumme = 3,
        ZwischensummeKummuliert = 4,
        Text = 5,
        Rabatt = 6
    }
}
