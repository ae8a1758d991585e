using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Objekte der Klasse <see cref="Bundesland"/>.
    /// </summary>
    public class BundeslandManager : ManagerBase<Bundesland>
    {
        public BundeslandManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BundeslandManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BundeslandManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
