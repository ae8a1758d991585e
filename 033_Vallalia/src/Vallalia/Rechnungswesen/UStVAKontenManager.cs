using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Die Verbuchungskonten der Umsatzsteuer-Voranmeldung (Tabelle ustvakonten).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (098 UStVAVerbuchungImporter).</remarks>
    public class UStVAKontenManager : ManagerBase<UStVAKonten>
    {
        public UStVAKontenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public UStVAKontenManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die Verbuchungskonten des Archivs (MandantId 0), die zuletzt angelegten; <c>null</c>, wenn es keine gibt.</summary>
        internal UStVAKonten LoadArchiv(ArchivKennzeichnen archivKz)
        {
            return LoadWhere("mandantid = 0 AND archivkz = @ArchivKz", (int)archivKz).Values.OrderByDescending(k => k.Id).FirstOrDefault();
        }
    }
}
