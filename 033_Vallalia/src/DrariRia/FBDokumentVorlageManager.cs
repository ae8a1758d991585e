using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltungsklasse für <see cref="FBDokumentVorlage"/> (Tabelle fbdokumentvorlage). Abgeleitet aus dem
    /// Aufrufer FachbereichManager (nur die Konstruktoren; Laden und Speichern über ManagerBase).
    /// </summary>
    public class FBDokumentVorlageManager : ManagerBase<FBDokumentVorlage>
    {
        public FBDokumentVorlageManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FBDokumentVorlageManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FBDokumentVorlageManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
