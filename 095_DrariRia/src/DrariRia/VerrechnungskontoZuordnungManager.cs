using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Verrechnungskonten, über die ein Betrieb mit einem anderen Mandanten verrechnet (Laden und Speichern).
    /// </summary>
    public class VerrechnungskontoZuordnungManager : ManagerBase<VerrechnungskontoZuordnung>
    {
        public VerrechnungskontoZuordnungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public VerrechnungskontoZuordnungManager(ManagerPool pool)
            : base(pool)
        {
        }
    }
}
