using System;
using System.Threading;
using System.Threading.Tasks;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Rechnungswesen.Dashboard;

/// <summary>
/// Basisklasse bzw. Vorlage für Loader des Mandanten Dashboards.
/// </summary>
/// <remarks>
/// Es ist zu empfehlen für die Ladefunktionen an der abgeleiteten Klasse.
/// Weiters stehen Helferfunktionen (z.B. Async) die evtl nötig werden.
/// </remarks>
public abstract class MandantDashboardLoaderBase : IDisposable {
    /// <summary>
    /// Prüft die Zugriffsberechtigung für den Mandanten.
    /// </summary>
    /// <param name="mandantId">Mandanten-Id.</param>
    /// <param name="hasAccessPermission">Ist der Benutzer berechtigt für den übergebenen Mandanten</param>
    /// <param name="isVallaliaFibuAktiv">Ist die VALLALIA FIBU für den Mandanten freigegeben.</param>
    public abstract void CheckValidMandant(long mandantId, out bool hasAccessPermission, out bool isVallaliaFibuAktiv);

    /// <summary>
    /// Lädt die letzte Änderung anhand der Finanzbuchhaltungsdaten.
    /// </summary>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="bis">Buchungen bis zu diesen Datum.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>Buchungsdatum und Belegnummer oder NULL bei Nichtvorhandensein</returns>
    public abstract (DateTime buchungsdatum, string belegnummer)? LoadLastFibuChanged(long wirtschaftsjahrId, DateTime? bis, CancellationToken cancellationToken = default);

    /// <summary>
    /// Lädt die BWA-Werten für den Mandanten
    /// </summary>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="beginn">Beginn-Datum für das Wirtschaftsjahr.</param>
    /// <param name="ende">Enddatum des Wirtschaftsjahres.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>BWA-Werte für den Mandanten</returns>
    public abstract ((MonatJahr monatJahr, decimal aktA2UmsatzErloese)[] besUndNebenErl, (MonatJahr monatJahr, decimal werkUndLieferleistungen)[] wertWkLieferLeistungen, (MonatJahr monatJahr, decimal akt2)[] roheErloese, (MonatJahr monatJahr, decimal pAfa)[] abschreibungen)? LoadBwaWerte(long mandantId, long wirtschaftsjahrId, DateTime beginn, DateTime ende, CancellationToken cancellationToken = default);

    /// <summary>
    /// Lädt die Anzahl an Dokumenten im DMS - Inbox (eingelangt unzugeordnet) - Pool für den entsprechenden Mandanten.
    /// </summary>
    /// <param name="mandandId">Mandanten-Id.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>Anzahl der Dokumente oder bei Fehlern/kein Zugriff oder nicht VALLALIA FIBU freigegeben -1.</returns>
    public abstract int LoadCountDocumentsInPool(long mandandId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Prüft ob FIBU-Importe für den Mandanten/WJ ERP Datenim System vorhanden sind.
    /// </summary>
    /// <param name="mandantId">Mandanten-Id.</param>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>True wenn welche vorhanden sind.</returns>
    public abstract bool ExistsImporte(long mandantId, long wirtschaftsjahrId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Lädt den Wert ob für den Mandanten Abschreibungen erfasst sind und mind. 
    /// einer pro Monat bis zum angegeben Monat vorhanden
    /// </summary>
    /// <param name="mandantId">Mandanten-Id</param>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="bis">Datum für welches Anlagenvermögen die Abschreibungen gezählt werden.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>True wenn vorhanden</returns>
    public abstract bool ExistsAfaAbschreibungen(long mandantId, long wirtschaftsjahrId, DateTime? bis, CancellationToken cancellationToken = default);

    /// <summary>
    /// Lädt die Anzahl der KAM Buchungen für den angegeben WJ.
    /// </summary>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>Anzahl</returns>
    public abstract long LoadOffeneKAMBuchungen(long wirtschaftsjahrId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Lädt die Anzahlen der Aktivierungen DB Vorschlag und RB.
    /// </summary>
    /// <param name="mandantId">Mandanten-Id.</param>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="bis">Datum bis zu denen die Buchungen herangezahlt werden sollen.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>Tupel der Aktivierungen</returns>
    public abstract (int dbVorschlag, int rBschl) LoadAktivierungenDbRb(long mandantId, long wirtschaftsjahrId, DateTime? bis, CancellationToken cancellationToken = default);

    /// <summary>
    /// Lädt die Anzahl der offenen OPOS Verrechnungen.
    /// </summary>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="stichtag">Datum bis zu denen die Buchungen herangezahlt werden sollen.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>Anzahl</returns>
    public abstract int LoadOffeneOposVerrechnungen(long wirtschaftsjahrId, DateTime? stichtag, CancellationToken cancellationToken = default);

    /// <summary>
    /// Lädt den Wert ob für die Fibu Infobriefe gemacht wurd.
    /// </summary>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="bis">Datum bis zu denen die Buchungen herangezahlt werden sollen.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    public abstract long LoadCountBuchungenFibuInfoBriefe(long wirtschaftsjahrId, DateTime? bis, CancellationToken cancellationToken = default);

    /// <summary>
    /// Lädt die Liquiditätsgrade.
    /// </summary>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="bis">Datum bis zu denen die Buchungen herangezahlt werden sollen.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>Tupel der drei Ausprägungen.</returns>
    public abstract (decimal? liquiditaetA, decimal? liquiditaetB, decimal? liquiditaetC) LoadLiquiditaetsgrade(long wirtschaftsjahrId, DateTime? bis, CancellationToken cancellationToken = default);

    /// <summary>
    /// Lädt die Rechtsform des Mandanten.
    /// </summary>
    /// <param name="mandantId">Mandanten-Id.</param>
    /// <param name="stichtag">Stichtag für welchen die Rechtsform ermittelt wird.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>Rechtsform des Mandanten</returns>
    public abstract Stammdaten.Rechtsform LoadRechtsform(long mandantId, DateTime stichtag, CancellationToken cancellationToken = default);

    /// <summary>
    /// Lädt die Anzahl der KAM Buchungen für den angegeben WJ.
    /// </summary>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>Anzahl</returns>
    public Task<long> LoadOffeneKAMBuchungenAsync(long wirtschaftsjahrId, CancellationToken cancellationToken = default) {
        // Runs the synchronous loader on a thread-pool thread so the caller is not blocked. The
        // token goes only to the loader and not to Task.Run, so honouring cancellation is left to
        // the override. An exception thrown by the loader surfaces when the returned task is
        // awaited.
        return Task.Run(() => LoadOffeneKAMBuchungen(wirtschaftsjahrId, cancellationToken));
    }

    /// <summary>
    /// Lädt die Liquiditätsgrade.
    /// </summary>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="bis">Datum bis zu denen die Buchungen herangezahlt werden sollen.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    /// <returns>Tupel der drei Ausprägungen.</returns>
    public Task<(decimal? liquiditaetA, decimal? liquiditaetB, decimal? liquiditaetC)> LoadLiquiditaetsgradeAsync(long wirtschaftsjahrId, DateTime? bis, CancellationToken cancellationToken = default) {
        // Same pattern as the KAM count. The three nullable values are passed through exactly as
        // the override returns them.
        return Task.Run(() => LoadLiquiditaetsgrade(wirtschaftsjahrId, bis, cancellationToken));
    }

    /// <summary>
    /// Gibt die durch die Instanz verwendeten Ressourcen frei.
    /// </summary>
    public void Dispose() {
        // Standard dispose pattern. Calling Dispose twice calls Dispose(true) twice, so overrides
        // must tolerate repeated calls.
        Dispose(true);
        // Prevents a finalizer declared in a derived class from running again after explicit
        // disposal.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Gibt die durch die Instanz verwendeten Ressourcen frei.
    /// </summary>
    /// <param name="disposing">True den Dispose aufrufen.</param>
    protected virtual void Dispose(bool disposing) {
    }
}
