using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltungsklasse für <see cref="FBVorlageBMTabelle"/> (Tabelle fbvorlagebmtabelle). Abgeleitet aus dem
    /// Aufrufer FachbereichManager (nur die Konstruktoren; Laden und Speichern über ManagerBase).
    /// </summary>
    public class FBVorlageBMTabelleManager : ManagerBase<FBVorlageBMTabelle>
    {
        public FBVorlageBMTabelleManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FBVorlageBMTabelleManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FBVorlageBMTabelleManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
