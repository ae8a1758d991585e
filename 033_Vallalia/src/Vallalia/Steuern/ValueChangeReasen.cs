/*
 * Reasons for a value change; members after None are numbered 1 to 4.
 */
namespace Vallalia.Steuern
{
    public enum ValueChangeReasen
    {
        None = 0,
        Berechnung,
        Outline,
        Setting,
        ChangedFlag
    }
}
