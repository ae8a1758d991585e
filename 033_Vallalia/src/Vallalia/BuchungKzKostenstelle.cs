using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// None is 0, so an unset field means no cost-centre source.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BuchungKzKostenstelle
    {
        None = 0,

        [Description("vom Gegenkonto")]
        Gegenkonto,

        [Description("vom Konto")]
        Konto
    }
}
