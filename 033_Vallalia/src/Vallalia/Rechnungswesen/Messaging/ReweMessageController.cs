using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Messaging
{
    /// <summary>
    /// Meldet Nachrichten des Rechnungswesens (z. B. geänderte oder gelöschte Buchungen) an die Empfänger im Prozess, die
    /// sich an <see cref="MessageRegistered"/> angemeldet haben.
    /// Aus den Aufrufern abgeleitet (BuchungBilanzManager).
    /// </summary>
    public static class ReweMessageController
    {
        /// <summary>Wird mit jeder gemeldeten Nachricht ausgelöst.</summary>
        public static event EventHandler<ReweMessageEventArgs> MessageRegistered;

        /// <summary>
        /// Meldet die Buchungen (nach Buchungstyp gruppiert) als Nachricht des Typs <paramref name="typ"/>
        /// (<see cref="ReweMessageType.BuchungenAddedOrChanged"/> oder <see cref="ReweMessageType.BuchungenDeleted"/>).
        /// Ohne Buchungen wird nichts gemeldet.
        /// </summary>
        public static void RegisterMessageBuchungen(ManagerPool pool, ReweMessageType typ, IEnumerable<BuchungBilanzBase> buchungen)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));
            if (buchungen == null)
                throw new ArgumentNullException(nameof(buchungen));
            Dictionary<BuchungBilanzTypen, List<long>> typWithBuchungIds = buchungen
                .Where(b => b != null && b.Id != 0)
                .GroupBy(b => b.Typ)
                .ToDictionary(g => g.Key, g => g.Select(b => b.Id).ToList());
            if (typWithBuchungIds.Count == 0)
                return;
            IReweMessageData data = new ReweMessageDataBuchungen(typ, typWithBuchungIds);
            data.Optimize();
            MessageRegistered?.Invoke(null, new ReweMessageEventArgs(pool.Laufwerk, data));
        }
    }

    /// <summary>Eine gemeldete Nachricht des Rechnungswesens.</summary>
    public class ReweMessageEventArgs : EventArgs
    {
        public ReweMessageEventArgs(string laufwerk, IReweMessageData data)
        {
            Laufwerk = laufwerk;
            Data = data;
        }

        /// <summary>Das Zentrallaufwerk, dessen Daten die Nachricht betrifft.</summary>
        public string Laufwerk { get; }

        /// <summary>Der Inhalt der Nachricht.</summary>
        public IReweMessageData Data { get; }
    }
}
