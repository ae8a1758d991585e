using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Verwaltungsklasse für die Zuordnungen der Vorgänge zu Prozesselementen (Tabelle <c>proznotiz</c>); geschrieben aus ihrem Aufrufer ProzessManager.AddVorgangZuordnung.
    /// </summary>
    public class ProzNotizManager : ManagerBase<ProzNotiz>
    {
        public ProzNotizManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ProzNotizManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ProzNotizManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
