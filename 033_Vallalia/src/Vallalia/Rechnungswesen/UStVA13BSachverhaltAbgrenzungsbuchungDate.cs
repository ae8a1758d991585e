/*
 * Converted through DescriptiveEnumConverter; Default is shown as Standard, LeistungsmonatPlus1 as
 * "Leistungsmonat + 1", and Rechnungseingang carries no Description.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Mögliche Arten zur Ermittlung des Datums für die Abgrenzungsbuchungen bei einer 13B Tatbestandsbuchung")]
    public enum UStVA13BSachverhaltAbgrenzungsbuchungDate
    {
        [Description("Standard")]
        Default = 0,
        Rechnungseingang = 1, 
        [Description("Leistungsmonat + 1")] 
        LeistungsmonatPlus1 = 2 
    }
}
