using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib
{
    /// <summary>
    /// Status values passed to IApplicationModel.Inform about a booking.
    /// </summary>
    [PublicAPI]
    public enum InformStatusse
    {
        BuchungGesichert,

        Geaendert,

        BuchungFastGesichert,

        KommentarErfassen,

        // guess: the two below are named by 068's BuchungMaskeManagement (a booking saved for a statement line)
        Zugeordnert,

        RechnungswesenZugeordnet,

        // guess: named by 068's BuchungForm (the booking mask is cleared: the statement manager drops its infos)
        InfosLoeschen
    }
}
