/*
 * Six formatting kinds; None is value zero, so the enum's default.
 */
namespace Vallalia.Core.UI.Controls
{
    public enum FormatType
    {
        None,
        Betrag,
        Date,
        Time,
        Konto,
        Menge,
    }
}
