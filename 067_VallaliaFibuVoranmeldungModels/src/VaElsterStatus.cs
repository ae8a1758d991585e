/*
 * Status of an Elster transmission, each value with a German display text. With no Flags
 * attribute, VersendetOffen (3) is its own state, not Fehler plus Versendet.
 */
using System.ComponentModel;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    public enum VaElsterStatus
    {
        [Description("Undefiniert")]
        Undefiniert = 0x0,
        [Description("Fehler")]
        Fehler = 0x1,
        [Description("Versendet")]
        Versendet = 0x2,
        [Description("Versendet aber offener Betrag vorhanden")]
        VersendetOffen = 0x3,
        [Description("Pool")]
        Pool = 0x4,
        [Description("Gelöscht")]
        Geloescht = 0x5
    }
}
