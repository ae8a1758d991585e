using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Daten zum Stichtag der Personen (<see cref="NatPersDaten"/>, Tabelle <c>personendaten</c>).
    /// </summary>
    public class NatPersDatenManager : ManagerBase<NatPersDaten>
    {
        public NatPersDatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public NatPersDatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public NatPersDatenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
