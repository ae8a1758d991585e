using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Zusatzbeträge der Buchungen (Tabelle buchungbilanzzusatzbetr); die Spaltenliste und das Einlesen einer Zeile für die von Hand geschriebenen
    /// Abfragen (StandardFieldList, StandardFromList, LoadFromReader) gibt <see cref="ManagerBase{T}"/>.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet.</remarks>
    public class BuchungBilanzZusatzBetrManager : ManagerBase<BuchungBilanzZusatzBetr>
    {
        public BuchungBilanzZusatzBetrManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BuchungBilanzZusatzBetrManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BuchungBilanzZusatzBetrManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Historie der Zusatzbeträge: die einer früheren Fassung einer Buchung (siehe BuchungBilanzBaseManager.Update).</summary>
        public const string HistoryFromList = "history.buchungbilanzzusatzbetr";

        /// <summary>Die Tabelle der Zusatzbeträge und ihre Historie (<see cref="HistoryFromList"/>).</summary>
        protected override void EnsureTables(System.Type[] entities)
        {
            base.EnsureTables(entities);
            EnsureHistoryTable(HistoryFromList);
        }
    }
}
