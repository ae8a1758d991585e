/*
 * Interest log entry kinds; None is the last value, 4, not zero.
 */
namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung

{
    public enum ProtokollType
    {
        Einlage = 0,
        Zinstermin = 1,
        Zinswechsel = 2,
        KontoStand = 3,
        None = 4 // guess: appended for 074 ZinsRechner
    }
}
