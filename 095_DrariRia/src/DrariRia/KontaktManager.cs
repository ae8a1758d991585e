using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Objekte der Klasse <see cref="Kontakt"/>.
    /// </summary>
    public class KontaktManager : ManagerBase<Kontakt>
    {
        public KontaktManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KontaktManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KontaktManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
