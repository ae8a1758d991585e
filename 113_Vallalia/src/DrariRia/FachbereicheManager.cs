using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltungsklasse für Fachbereiche (<see cref="Fachbereiche"/>, Tabelle fachbereiche).
    /// </summary>
    public class FachbereicheManager : ManagerBase<Fachbereiche>
    {
        public FachbereicheManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FachbereicheManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FachbereicheManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
