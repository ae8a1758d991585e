using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Elster-Angaben der Mandanten (Laden und Speichern).
    /// </summary>
    public class MandantElsterManager : ManagerBase<MandantElster>
    {
        public MandantElsterManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MandantElsterManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die Elster-Angaben des Mandanten (die erste gespeicherte Zeile); <c>null</c>, wenn es keine gibt.</summary>
        public MandantElster LoadByMandant(long mandantId)
        {
            return LoadWhere("mandantid = @mandantid", mandantId).Values.OrderBy(e => e.Id).FirstOrDefault();
        }
    }
}
