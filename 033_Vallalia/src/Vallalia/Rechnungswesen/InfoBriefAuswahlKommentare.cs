/*
 * Comment filter with German display texts: Info-Brief comments only, normal comments only, or
 * all.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum InfoBriefAuswahlKommentare
    {
        [Description("Info-Brief Kommentare")]
        InfoBriefKommentare = 0,
        [Description("Normale Kommentare")]
        NormaleKommentare = 1,
        [Description("Alle Kommentare")]
        AlleKommentare = 2
    }
}
