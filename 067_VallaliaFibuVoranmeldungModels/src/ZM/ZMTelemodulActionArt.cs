/*
 * Action choices: none, print preview, or send with print.
 */
namespace Vallalia.Fibu.Voranmeldung.Models.ZM
{
    public enum ZMTelemodulActionArt
    {
        Keine = 0x0,
        DruckVorschau = 0x1,
        VersendenDruck = 0x2
    }
}
