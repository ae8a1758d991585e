using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Daten zum Stichtag der Personen (<see cref="JurPersDaten"/>, Tabelle <c>personendaten</c>).
    /// </summary>
    public class JurPersDatenManager : ManagerBase<JurPersDaten>
    {
        public JurPersDatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public JurPersDatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public JurPersDatenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
