using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Verwaltungsklasse für die Dokumente der Prozesse (Tabelle <c>prozdok</c>).
    /// </summary>
    public class ProzDokManager : ManagerBase<ProzDok>
    {
        public ProzDokManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ProzDokManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ProzDokManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
