using Vallalia.Data;

namespace Vallalia.Warenwirtschaft
{
    /// <summary>
    /// Verwaltet die Kunden der Warenwirtschaft (<see cref="WaKriKunde"/>, Tabelle <c>wakrikunde</c>); geschrieben nach dem Aufrufer 095 PersonImporter.ImportAnnahmestellen.
    /// </summary>
    public class WaKriKundeManager : ManagerBase<WaKriKunde>
    {
        public WaKriKundeManager(ManagerPool pool)
            : base(pool)
        {
        }
    }
}
