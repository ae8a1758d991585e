/*
 * Seven display modes numbered 0 to 6; Alle is 0, so it is this enum's default value.
 */
namespace Vallalia.Archiv.Kontenzuordnung
{
    public enum KontenzuordnungShowModeEnum
    {
        Alle = 0,
        AusblendenAuswahl = 1,
        AusblendenZuordnung = 2,
        AusblendenAuswahlZuordnung = 3,
        ZeigenAuswahl = 4,
        ZeigenZuordnung = 5,
        ZeigenAuswahlZuordnung = 6
    }
}
