using Vallalia.Data;

namespace Vallalia.Data
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="DeletedDataLog"/> (die Protokolle gelöschter Daten).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (073 DokumentReflector).</remarks>
    public class DeletedDataLogManager : ManagerBase<DeletedDataLog>
    {
        public DeletedDataLogManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public DeletedDataLogManager(ManagerPool pool)
            : base(pool)
        {
        }

        public DeletedDataLogManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
