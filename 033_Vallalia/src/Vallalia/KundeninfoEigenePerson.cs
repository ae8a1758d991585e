/*
 * Lists the fields of the user's own person record that a customer info item can refer to,
 * numbered from 0.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum KundeninfoEigenePerson
    {
        Name = 0,
        Bundesland,
        Gemeinde,
        Ort,
        Land,
        PLZ,
        Verbandsgemeinde,
        Landkreis,
        Regierungsbezirk
    }
}
