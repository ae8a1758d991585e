using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Finanzämter (Tabelle der öffentlichen Einrichtungen).
    /// </summary>
    public class FinanzamtManager : ManagerBase<Finanzamt>
    {
        public FinanzamtManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FinanzamtManager(ManagerPool pool)
            : base(pool)
        {
        }

        public FinanzamtManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
