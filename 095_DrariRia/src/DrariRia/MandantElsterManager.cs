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
    }
}
