using Vallalia.Data;

namespace Vallalia.Warenwirtschaft
{
    /// <summary>
    /// Verwaltet die Annahmestellen der Kriwy-Übernahme (<see cref="WakriAnStelle"/>, Tabelle <c>wakrianstelle</c>); geschrieben nach dem Aufrufer 095 PersonImporter.ImportAnnahmestellen.
    /// </summary>
    public class WakriAnStelleManager : ManagerBase<WakriAnStelle>
    {
        public WakriAnStelleManager(ManagerPool pool)
            : base(pool)
        {
        }
    }
}
