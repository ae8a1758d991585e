using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltungsklasse für <see cref="FBKorrBaustein"/> (Tabelle fbkorrbaustein). Geschrieben für diesen Build aus dem
    /// Aufrufer FachbereichManager (nur die Konstruktoren; Laden und Speichern über ManagerBase).
    /// </summary>
    public class FBKorrBausteinManager : ManagerBase<FBKorrBaustein>
    {
        public FBKorrBausteinManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FBKorrBausteinManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FBKorrBausteinManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
