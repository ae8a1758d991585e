using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Die Werte der Umsatzsteuer-Voranmeldung (Tabelle ustvawerte) und die Verbuchungskonten eines Archivs.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (098 UStVAVerbuchung).</remarks>
    public class UStVAWerteManager : ManagerBase<UStVAWerte>
    {
        public UStVAWerteManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public UStVAWerteManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Die Verbuchungskonten des Archivs (MandantId 0); gibt es keine, neue leere (Id 0).
        /// </summary>
        public UStVAKonten LoadArchivVerbuchung(ArchivKennzeichnen archivKz)
        {
            UStVAKonten konten = GetManager<UStVAKontenManager>().LoadArchiv(archivKz);
            return konten ?? new UStVAKonten { ArchivKz = archivKz };
        }
    }
}
