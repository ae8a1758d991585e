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

        KommentarErfassen
    }
}
