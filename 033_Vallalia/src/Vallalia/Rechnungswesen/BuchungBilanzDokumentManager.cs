using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Zuordnungen von Dokumenten zu Buchungen (Tabelle buchungbilanzdokument); die Spaltenliste und das Einlesen einer Zeile für die von Hand geschriebenen
    /// Abfragen (StandardFieldList, StandardFromList, LoadFromReader) gibt <see cref="ManagerBase{T}"/>.
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben.</remarks>
    public class BuchungBilanzDokumentManager : ManagerBase<BuchungBilanzDokument>
    {
        public BuchungBilanzDokumentManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BuchungBilanzDokumentManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BuchungBilanzDokumentManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
