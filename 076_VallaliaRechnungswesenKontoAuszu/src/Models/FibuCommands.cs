/*
 * Values are implicit and start at 0 in declaration order, so inserting a member renumbers every
 * member after it.
 */
namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    public enum FibuCommands
    {
        BuchungAnzeigen,

        BuchungSpeichern,

        BuchungAufteilen,

        BuchungChanged,
        ActivateWindow,

        InquireKamWindowPos,

        UpdateBuchungValues,

        BuchungKommentareChanged,

        BuchungDokumenteChanged,

        RefreshBuchungList
    }
}
