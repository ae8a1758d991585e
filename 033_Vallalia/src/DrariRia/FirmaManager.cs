using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Firmen (Laden und Speichern).
    /// </summary>
    public class FirmaManager : ManagerBase<Firma>
    {
        public FirmaManager(ManagerPool pool)
            : base(pool)
        {
        }
    }
}
