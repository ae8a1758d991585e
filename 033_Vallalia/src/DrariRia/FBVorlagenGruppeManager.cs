using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltungsklasse für <see cref="FBVorlagenGruppe"/> (Tabelle fbvorlagengruppe). Abgeleitet aus dem
    /// Aufrufer FachbereichManager (nur die Konstruktoren; Laden und Speichern über ManagerBase).
    /// </summary>
    public class FBVorlagenGruppeManager : ManagerBase<FBVorlagenGruppe>
    {
        public FBVorlagenGruppeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FBVorlagenGruppeManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FBVorlagenGruppeManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
