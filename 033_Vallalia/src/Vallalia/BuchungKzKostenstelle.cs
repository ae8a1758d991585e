/*
 * Lists where a booking takes its cost centre from, such as the contra account or the account
 * itself. None (0) is the default value.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BuchungKzKostenstelle
    {
        None = 0,

        [Description("vom Gegenkonto")]
        Gegenkonto,

        [Description("vom Konto")]
        Konto,
        Soll = 3, // guess: appended for 088 BuchungBilanzManager.SaveBuchungBilanz.cs
        HabenOrGegenkonto = 4, // guess: appended for 088 BuchungBilanzManager.SaveBuchungBilanz.cs
    }
}
