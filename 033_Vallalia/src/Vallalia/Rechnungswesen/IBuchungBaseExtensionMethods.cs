/*
 * These helpers let code treat any IBuchungBase the same way whether it is a plain booking, a
 * DauerbuchungBilanz or a RechnungsabgrenzungBilanz. Each helper maps the wrapper types to their
 * own key or comment category.
 */
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    public static class IBuchungBaseExtensionMethods
    {

        /// <summary>
        /// Unterscheidung über Dauerbuchung bzw. Rechnungsabgrenzung.
        /// </summary>
        public static bool IsDauerbuchungOrRechnungsabgrenzung(this IBuchungBase buchung)
        {
            return buchung is DauerbuchungBilanz || buchung is RechnungsabgrenzungBilanz;
        }

        /// <summary>
        /// Buchungs- bzw. Dauerbuchungs- bzw. Rechnungsabgrenzung-Id.
        /// </summary>
        public static long GetBuchungId(this IBuchungBase buchung)
        {
            // The type tests come before the null check. Since `is` is false for null, a null
            // booking still returns 0, and a DauerbuchungBilanz never reaches its Id, which always
            // reads 0.
            if (buchung is DauerbuchungBilanz)
                return ((DauerbuchungBilanz)buchung).DauerbuchungId;

            if (buchung is RechnungsabgrenzungBilanz)
                return ((RechnungsabgrenzungBilanz)buchung).RechnungsabgrenzungId;

            if (buchung == null)
                return 0;

            return buchung.Id;
        }

        /// <summary>
        /// Der Kommentar-Typ des aktuellen Objektes.
        /// </summary>
        public static GliederungKontoKommentar.ReweKommentarZuordnung GetKommentarZuordnung(this IBuchungBase buchung)
        {
            // A null booking and any other type fall through to the Buchung category.
            if (buchung is DauerbuchungBilanz)
                return GliederungKontoKommentar.ReweKommentarZuordnung.Dauerbuchung;

            if (buchung is RechnungsabgrenzungBilanz)
                return GliederungKontoKommentar.ReweKommentarZuordnung.Rechnungsabgrenzung;

            return GliederungKontoKommentar.ReweKommentarZuordnung.Buchung;
        }
    }
}
