using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Verwaltet die Dokumente (Tabelle dokbase); die Spaltenliste und das Einlesen einer Zeile für die von Hand geschriebenen
    /// Abfragen (StandardFieldList, StandardFromList, LoadFromReader) gibt <see cref="ManagerBase{T}"/>.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet.</remarks>
    public class DokBaseManager : ManagerBase<DokBase>
    {
        public DokBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public DokBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public DokBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
