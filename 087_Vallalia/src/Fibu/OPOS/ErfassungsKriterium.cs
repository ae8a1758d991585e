/*
 * Declares a settable Euro Skonto amount contract and three byte-sized enums for entry sources,
 * entry booking kinds and temporary OPOS account kinds.
 */
namespace Vallalia.Fibu.OPOS
{
    public interface IOPOSSkonto
    {
        decimal SkontoBetragEuro { get; set; }
    }

    public enum ErfassungsQuellen : byte
    {
        Erfassungen = 0,
        ErfassungenBilanz = 1,
        ErfassungenBilanzJVZ = 2,
        ErfassungenBilanzST = 3,
    }

    /// <summary>
    /// There is no member with value 2, so a stored 2 matches no name.
    /// </summary>
    public enum ErfassungsBuchungsart : byte
    {
        Fibu = 1,
        BilanzUmbuchung = 3,
        BilanzJVZ = 4,
        BilanzUmbuchSteuer = 5,
    }

    /// <summary>
    /// Kreditor and Debitor are numbered in the opposite order from PlanKontoTypEnum, so a plain
    /// cast between the two enums mixes them up.
    /// </summary>
    public enum TempOPOSKontenkennung : byte
    {
        Undefined = 0,
        Kreditor = 1,
        Debitor = 2,
        Sachkonto = 3,
    }
}
