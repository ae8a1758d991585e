using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Grundbuchämter (Tabelle der öffentlichen Einrichtungen).
    /// </summary>
    public class GrundbuchamtManager : ManagerBase<Grundbuchamt>
    {
        public GrundbuchamtManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GrundbuchamtManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GrundbuchamtManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
