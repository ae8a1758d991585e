/*
 * Kinds of plan account, with zero standing for an unknown kind.
 */
namespace Vallalia.Beratung
{
    public enum PlanKontoTypEnum
    {
        Unknown = 0,
        Sachkonto = 1,
        Debitor = 2,
        Kreditor = 3
    }
}
