using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Firmenzugehörigkeiten der Sachbearbeiter (<see cref="SBFirmen"/>, Tabelle <c>sbfirmen</c>).
    /// Geschrieben nach dem Aufrufer 095 SachbearbeiterSyncManager.
    /// </summary>
    public class SBFirmenManager : ManagerBase<SBFirmen>
    {
        public SBFirmenManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die nicht gelöschten Zugehörigkeiten zu der Firma.</summary>
        public List<SBFirmen> LoadForFirma(long firmaId)
        {
            return LoadWhere("firmaid = @firmaid", firmaId).Values.ToList();
        }
    }
}
