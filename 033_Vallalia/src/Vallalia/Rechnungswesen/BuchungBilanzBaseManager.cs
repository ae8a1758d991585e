using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Datenzugriff der Rechnungswesen-Buchungen (Tabelle buchungbilanzbase); die Spaltenliste und das Einlesen einer Zeile
    /// für die von Hand geschriebenen Abfragen (StandardFieldList, LoadFromReader) gibt <see cref="ManagerBase{T}"/>.
    /// </summary>
    public class BuchungBilanzBaseManager : ManagerBase<BuchungBilanzBase>
    {
        public BuchungBilanzBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BuchungBilanzBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BuchungBilanzBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
