using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Standardfreigaben einer Firma für andere Firmen. Eine gespeicherte, nicht gelöschte Freigabe ist aktiv; ohne gespeicherte Freigabe ist eine Firma nicht freigegeben.
    /// </summary>
    public class StandardFirmafreigabeManager : ManagerBase<StandardFirmafreigabe>
    {
        public StandardFirmafreigabeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public StandardFirmafreigabeManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Lädt die gespeicherten, aktiven (nicht gelöschten) Freigaben der Firma.</summary>
        public List<StandardFirmafreigabe> LoadFreigaben(long firmaId)
        {
            return LoadWhere("firmaid = @firmaid", firmaId).Values.OrderBy(f => f.Id).ToList();
        }
    }
}
