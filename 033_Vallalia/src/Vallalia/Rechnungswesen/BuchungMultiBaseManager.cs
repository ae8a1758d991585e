using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Verknüpfungen von Haupt- und Teilbuchungen (Tabelle buchungmultibase); die Spaltenliste und das Einlesen einer Zeile für die von Hand geschriebenen
    /// Abfragen (StandardFieldList, StandardFromList, LoadFromReader) gibt <see cref="ManagerBase{T}"/>.
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben.</remarks>
    public class BuchungMultiBaseManager : ManagerBase<BuchungMultiBase>
    {
        public BuchungMultiBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BuchungMultiBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BuchungMultiBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
