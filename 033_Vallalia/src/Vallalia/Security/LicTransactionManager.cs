using Vallalia.Data;

namespace Vallalia.Security
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="LicTransaction"/> (die Änderungsprotokolle der Web-Lizenzen).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (073 DokumentReflector).</remarks>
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
