/*
 * Four mutually exclusive filter choices, one of which disables filtering entirely.
 */
namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    public enum FilterMode
    {
        NoFilter,
        AssignedOnly,
        UnassignedOnly,
        Errornous
    }
}
