/*
 * Chooses which date of a booking serves as its document date; each Description supplies the
 * display text used by the descriptive enum converter.
 */
using System.ComponentModel;

namespace Vallalia
{
    [Description("differenzierte Belegdatumzuordnung")]
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum BuchungBelegdatumTypen
    {
        [Description("standard Belegdatum")]
        None = 0,
        [Description("Leistungsdatum")]
        Leistung = 1,
        [Description("Belegeingang")]
        Belegeingang = 2,
        [Description("Wertstellungsdatum")]
        Wertstellung = 3
    };
}
