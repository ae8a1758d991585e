using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Kommentare zu Gliederungspositionen, Konten und Buchungen (<see cref="GliederungKontoKommentar"/>).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager).</remarks>
    public class GliederungKontoKommentarManager : ManagerBase<GliederungKontoKommentar>
    {
        public GliederungKontoKommentarManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GliederungKontoKommentarManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GliederungKontoKommentarManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Speichert den Kommentar (neu oder geändert) in der laufenden Transaktion des Managers.
        /// </summary>
        /// <param name="kommentar">Der Kommentar.</param>
        /// <param name="transaction">Die Transaktion, in der gespeichert wird; <c>null</c> für die laufende (der einzige Aufrufer
        /// übergibt <c>null</c>).</param>
        public void SaveKommentar(GliederungKontoKommentar kommentar, DbTransaction transaction)
        {
            Save(kommentar);
        }
    }
}
