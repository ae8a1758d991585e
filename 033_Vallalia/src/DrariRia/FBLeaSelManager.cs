using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltungsklasse für <see cref="FBLeaSel"/> (Tabelle fbleasel). Abgeleitet aus dem
    /// Aufrufer FachbereichManager (nur die Konstruktoren; Laden und Speichern über ManagerBase).
    /// </summary>
    public class FBLeaSelManager : ManagerBase<FBLeaSel>
    {
        public FBLeaSelManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FBLeaSelManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FBLeaSelManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
