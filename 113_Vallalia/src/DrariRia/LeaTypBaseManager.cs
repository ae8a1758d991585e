using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Verwaltungsklasse für LEA-Typen (<see cref="LeaTypBase"/>, Tabelle leatypbase).
    /// </summary>
    public class LeaTypBaseManager : ManagerBase<LeaTypBase>
    {
        public LeaTypBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public LeaTypBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public LeaTypBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
