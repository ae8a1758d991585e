using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Zuordnung der Mandanten zu ihrer Nummer im Vorprogramm (Tabelle <c>mandimport</c>).
    /// </summary>
    public class MandImportManager : ManagerBase<MandImport>
    {
        public MandImportManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Findet die Übernahme-Zuordnung des Mandanten; gelöschte nur mit <paramref name="includeDeleted"/>.
        /// <c>null</c>, wenn der Mandant nicht aus dem Vorprogramm übernommen wurde.
        /// </summary>
        public MandImport FindMandImport(long mandantId, bool includeDeleted)
        {
            // The oldest row wins when a client was taken over more than once.
            return LoadWhere<MandImport>(includeDeleted, "mandantid = @mandantid", mandantId).Values.OrderBy(m => m.Id).FirstOrDefault();
        }

        /// <summary>
        /// Findet die (nicht gelöschte) Übernahme-Zuordnung des Mandanten mit der Nummer im Vorprogramm (<see cref="MandImport.OldNummer"/>);
        /// <c>null</c>, wenn keiner mit dieser Nummer übernommen wurde (113 PersonSyncManager, für einen noch nicht gespeicherten Mandanten).
        /// </summary>
        public MandImport FindVbMdnrInMandImport(int vbMandantennummer)
        {
            return LoadWhere("oldnummer = @OldNummer", vbMandantennummer).Values.OrderBy(m => m.Id).FirstOrDefault();
        }
    }
}
