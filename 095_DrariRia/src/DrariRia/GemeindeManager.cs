using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Gemeinden (Tabelle der öffentlichen Einrichtungen).
    /// </summary>
    public class GemeindeManager : ManagerBase<Gemeinde>
    {
        public GemeindeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GemeindeManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GemeindeManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
