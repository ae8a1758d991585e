using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Zuordnungen von Dokumenten zu Buchungen (Tabelle buchungbilanzdokument); die Spaltenliste und das Einlesen einer Zeile für die von Hand geschriebenen
    /// Abfragen (StandardFieldList, StandardFromList, LoadFromReader) gibt <see cref="ManagerBase{T}"/>.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet.</remarks>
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

        /// <summary>
        /// Lädt die Buchung nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadBuchung(BuchungBilanzDokument item, bool reload)
        {
            if (item == null)
                throw new System.ArgumentNullException(nameof(item));
            if ((item.Buchung != null && !reload) || item.BuchungId <= 0)
                return;
            GetManager<BuchungBilanzBaseManager>().LoadList(new[] { item.BuchungId }).TryGetValue(item.BuchungId, out BuchungBilanzBase value);
            if (value == null)
                return;
            bool changed = item.Changed;
            item.Buchung = value;
            item.Changed = changed;
        }
    }
}
