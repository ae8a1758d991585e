/*
 * Enumerates four filter choices: none, only assigned, only unassigned, or erroneous entries.
 */
namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public enum FilterMode
    {
        NoFilter,
        AssignedOnly,
        UnassignedOnly,
        Errornous
    }
}
