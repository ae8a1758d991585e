using Vallalia.Data;

namespace Vallalia.Security
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="LicTransaction"/> (die Änderungsprotokolle der Web-Lizenzen).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class LicTransactionManager : ManagerBase<LicTransaction>
    {
        public LicTransactionManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public LicTransactionManager(ManagerPool pool)
            : base(pool)
        {
        }

        public LicTransactionManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
