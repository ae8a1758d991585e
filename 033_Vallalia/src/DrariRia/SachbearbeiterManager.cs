using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Sachbearbeiter (Laden und Speichern).
    /// </summary>
    public class SachbearbeiterManager : ManagerBase<Sachbearbeiter>
    {
        public SachbearbeiterManager(ManagerPool pool)
            : base(pool)
        {
        }
    }
}
