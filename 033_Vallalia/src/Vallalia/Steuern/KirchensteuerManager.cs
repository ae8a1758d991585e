using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltet die Kirchensteuersätze (Tabelle <c>kirchensteuer</c>); ihre Zuordnung zu den Bundesländern mit
    /// Gültigkeitszeitraum hält der BundeslandManager.
    /// </summary>
    public class KirchensteuerManager : ManagerBase<Kirchensteuer>
    {
        public KirchensteuerManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KirchensteuerManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KirchensteuerManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
