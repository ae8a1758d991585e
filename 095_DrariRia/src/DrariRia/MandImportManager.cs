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
    }
}
