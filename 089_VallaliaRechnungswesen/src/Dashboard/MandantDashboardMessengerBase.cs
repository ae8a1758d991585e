using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Vallalia.Rechnungswesen.Messaging;

namespace Vallalia.Rechnungswesen.Dashboard;

/// <summary>
/// Messenger Basis Klasse für das Mandanten Dashboard (Messaging)
/// </summary>
public abstract class MandantDashboardMessengerBase: IDisposable {

    /// <summary>
    /// Ereignis für empfangene Nachrichten.
    /// </summary>
    public event EventHandler<MandantDashboardMessengerReceivedMessageEventArgs>? ReceivedMessage;

    private readonly List<MandantDashboardMessengerReceivedMessageEventArgs> collectedMsgs;
    private Timer? collectedTimer;
    private AsyncOperation? collectedAsyncOp;
    /// <summary>
    /// Ob Nachrichten aus demselben Prozess aber anderen Session empfangen werden.
    /// Z.B. bei Modulwechsel u.ä.: Im selben Prozess, nur das Dashboard wechselt
    /// bzw. nur der mandant wechselt.
    /// </summary>
    protected abstract bool ReceiveMessagesOwnProcess { get; }
    /// <summary>
    /// Ob Nachrichten von aus anderen Session empfangen werden.
    /// Für Server darf das immer True sein.
    /// </summary>
    protected abstract bool ReceiveMessagesFromOtherSessions {  get; }

    /// <summary>
    /// Liefert ob die Messenger-Session aktiv ist.
    /// </summary>
    /// <returns>Status ob die MessengerSession aktiv ist.</returns>
    public abstract bool IsActive();

    /// <summary>
    /// Prüft ob eine Nachricht (der Session selbst) gesendet werden darf.
    /// Evtl. ist auf dieser Sessions der Mandant bzw. das Dashboard ebenfalls geöffnet.
    /// </summary>
    /// <returns>True wenn gesendet werden darf.</returns>
    protected abstract bool CanSendMessage();
    /// <summary>
    /// Prüft ob die empfangene Nachricht verarbeitet werden soll.
    /// Evtl. ist auf einer Session der Mandant bzw. das Dashboard ebenfalls geöffnet.
    /// </summary>
    /// <param name="msg">Empfangene Nachricht.</param>
    /// <returns>True wenn empfangen soll.</returns>
    protected abstract bool CanReceiveMessage(MandantDashboardMessengerReceivedMessageEventArgs msg);

    /// <summary>
    /// Versendet die Message
    /// </summary>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="bis">Buchungen bis zu diesen Datum.</param>
    /// <param name="actions">Die gesendeten Aktionen.</param>
    protected abstract void SendingMessage(long wirtschaftsjahrId, DateTime bis, ReweMessageDataMandantDashboardActions actions);

    /// <summary>
    /// Ctor.
    /// </summary>
    /// <param name="mandantId">Mandanten-Id.</param>
    /// <param name="program">Program-Angabe (Dashboard oder Mandat).</param>
    /// <exception cref="ArgumentException">Daten sind nicht gültig.</exception>
    protected MandantDashboardMessengerBase(long mandantId, ReweMessageDataMandantDashboardPrograms program) {
        // Program is checked before mandantId, so when both are invalid the exception names
        // program.
        if (program == ReweMessageDataMandantDashboardPrograms.Unknown) {
            throw new ArgumentException("Unbekannt Programm/Modul Angabe.", nameof(program));
        }
        if (mandantId <= 0) {
            throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));
        }
        this.MandantId = mandantId;
        this.Program = program;
        this.collectedMsgs = new();
        // Captures SynchronizationContext.Current of the constructing thread, and received
        // messages are delivered on that context later. If there is no current context, a default
        // context is used and handlers run on the calling thread instead.
        this.collectedAsyncOp = AsyncOperationManager.CreateOperation(null);
    }

    /// <summary>
    /// Mandanten-Id.
    /// </summary>
    public long MandantId { get; }
    /// <summary>
    /// Programm-Angabe (Dashboard oder Mandat).
    /// </summary>
    public ReweMessageDataMandantDashboardPrograms Program { get; }

    /// <summary>
    /// Versenden der Nachricht
    /// </summary>
    /// <param name="wirtschaftsjahrId">Wirtschaftsjahr-Id.</param>
    /// <param name="bis">Buchungen bis zu diesen Datum.</param>
    /// <param name="actions">Die gesendeten Aktionen.</param>
    /// <returns>True wenn gesendet wird.</returns>
    public bool SendMessage(long wirtschaftsjahrId, DateTime bis, ReweMessageDataMandantDashboardActions actions) {
        // IsActive is checked first, so CanSendMessage is never asked on an inactive session. A
        // false return means nothing was sent.
        if (!this.IsActive() || !this.CanSendMessage()) {
            return false;
        }
        this.SendingMessage(wirtschaftsjahrId, bis, actions);
        return true;
    }

    /// <summary>
    /// Fügt eine empfangene Nachricht hinzu. Gesammelte Nachrichten werden verzögert
    /// bzw. bei bestimmten Aktionen sofort ausgewertet.
    /// </summary>
    /// <param name="msg">Message mit den Daten.</param>
    protected void AddToReceivedMessage(MandantDashboardMessengerReceivedMessageEventArgs msg) {
        if (msg == null) {
            throw new ArgumentNullException(nameof(msg));
        }
        // Messages rejected here are dropped and are not kept for a later batch.
        if (!this.IsActive() || !this.CanReceiveMessage(msg)) {
            return;
        }

        lock (this.collectedMsgs) {
            this.collectedMsgs.Add(msg);
        }
        // Restarting the timer on each message means a burst is evaluated only once, 800 ms after
        // its last message. For example, messages at 0, 500 and 1000 ms give one evaluation at
        // about 1800 ms.
        this.collectedTimer?.Dispose();
        // A single one of these flags inside a combined value is enough. The immediate evaluation
        // also flushes all messages collected earlier in the same batch.
        if (msg.Actions.HasFlag(ReweMessageDataMandantDashboardActions.EBilanzWarningChanaged) ||
            msg.Actions.HasFlag(ReweMessageDataMandantDashboardActions.VleCheckRequested) ||
            msg.Actions.HasFlag(ReweMessageDataMandantDashboardActions.ZEBillCheckRequested) ||
            msg.Actions.HasFlag(ReweMessageDataMandantDashboardActions.OeInv30Requested) ||
            msg.Actions.HasFlag(ReweMessageDataMandantDashboardActions.P2PJournalBuchungenAdded) ||
            msg.Actions.HasFlag(ReweMessageDataMandantDashboardActions.P2POffenerPostenzusammenfassungCreated) ||
            msg.Actions.HasFlag(ReweMessageDataMandantDashboardActions.DokumentenMatch) ||
            msg.Actions.HasFlag(ReweMessageDataMandantDashboardActions.PayPalPaymentsMatch) ||
            msg.Actions.HasFlag(ReweMessageDataMandantDashboardActions.DokumentArchiviert)) {
            // Diese Aktionen werden ohne Verzögerung sofort ausgewertet.
            this.EvaluateReceivedMessage(null);
        }
        else {
            // A period of Infinite makes the timer fire only once.
            this.collectedTimer = new Timer(EvaluateReceivedMessage, null, 800, Timeout.Infinite);
        }
    }

    private void EvaluateReceivedMessage(object? state) {
        // Also stops a pending timer when this is called directly for an immediate action, so the
        // batch is not evaluated twice.
        this.collectedTimer?.Dispose();

        // Da der Timer aus einem anderen Thread aufgerufen wird, erfolgt die Auswertung über den
        // beim Erzeugen erfassten SynchronizationContext.
        List<MandantDashboardMessengerReceivedMessageEventArgs> items;
        lock (this.collectedMsgs) {
            items = this.collectedMsgs.ToList();
            // The snapshot is taken and the list cleared before delivery, so messages arriving while
            // handlers run start a new batch.
            this.collectedMsgs.Clear();
        }

        // After Dispose the snapshot is discarded, because the list has already been cleared.
        if (this.collectedAsyncOp == null) {
            return;
        }

        // Send blocks the calling thread until all handlers have run on the captured context.
        this.collectedAsyncOp.SynchronizationContext.Send(x => {
            if (items.Count == 0) {
                return;
            }

            // A single message is passed on as the same instance, not rebuilt.
            if (items.Count == 1) {
                this.OnReceivedMessage(items[0]);
                return;
            }

            // Messages with the same client, fiscal year, session flag and process merge into one
            // event. The actions are OR-combined, and Bis is the last non-MinValue date in arrival
            // order, or MinValue if none has one. For example, (A, 31.03.) followed by (B,
            // MinValue) gives one event A|B with 31.03. Groups are never empty, so Aggregate
            // cannot throw here.
            var groupedItems = items.GroupBy(e => (e.MandantId, e.WirtschaftsjahrId, e.OwnSession, e.ProcessId));
            foreach (var item in groupedItems) {
                this.OnReceivedMessage(new MandantDashboardMessengerReceivedMessageEventArgs(
                    item.Key.MandantId,
                    item.Key.WirtschaftsjahrId,
                    item.Select(f => f.Bis).LastOrDefault(s => s != DateTime.MinValue),
                    item.Select(e => e.Actions).Aggregate((a, y) => a | y),
                    item.Key.OwnSession,
                    item.Key.ProcessId
                    ));
            }
        }, null);
    }

    /// <summary>
    /// Event-Handler für empfangene Nachricht.
    /// </summary>
    /// <param name="e">Event-Daten.</param>
    protected virtual void OnReceivedMessage(MandantDashboardMessengerReceivedMessageEventArgs e) {
        // Overrides must call the base method, or subscribers are not notified.
        this.ReceivedMessage?.Invoke(this, e);
    }

    /// <summary>
    /// Gibt die durch die Instanz verwendeten Ressourcen frei.
    /// </summary>
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Gibt die durch die Instanz verwendeten Ressourcen frei.
    /// </summary>
    /// <param name="disposing">True den Dispose aufrufen.</param>
    protected virtual void Dispose(bool disposing) {
        // Only managed state is released. A null context afterwards turns any later evaluation
        // into a no-op.
        if (disposing) {
            this.collectedTimer?.Dispose();
            this.collectedTimer = null;
            this.collectedAsyncOp = null;
            lock (this.collectedMsgs) {
                this.collectedMsgs.Clear();
            }
        }
    }
}
