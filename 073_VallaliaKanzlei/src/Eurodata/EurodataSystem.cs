/*
 * Names Eurodata systems; values are implicit, so None is 0 and Diverse 3.
 */
using System.ComponentModel;

namespace Vallalia.Kanzlei.Eurodata
{
[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
public enum EurodataSystem
{
    None,

    [Description("Rewe")]
    Fibu,
    Lohn,
    Diverse,
}
}
