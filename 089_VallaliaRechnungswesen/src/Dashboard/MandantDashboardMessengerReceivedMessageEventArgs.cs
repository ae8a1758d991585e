/*
 * Event data for a dashboard message about one client and fiscal year: a cutoff date, the
 * dashboard actions, whether the message came from the own session, and an optional process id.
 */
using System;
using Vallalia.Rechnungswesen.Messaging;

namespace Vallalia.Rechnungswesen.Dashboard
{
    public sealed class MandantDashboardMessengerReceivedMessageEventArgs : EventArgs
    {
        public MandantDashboardMessengerReceivedMessageEventArgs(long mandantId, long wirtschaftsjahrId, DateTime bis, ReweMessageDataMandantDashboardActions actions, bool ownSession, int? processId)
        {
            // Both ids must be positive, so zero or a negative id throws ArgumentException naming
            // the parameter, and handlers can rely on ids of at least 1.
            if (mandantId <= 0L)
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));
            if (wirtschaftsjahrId <= 0L)
                throw new ArgumentException("Ungültige Wirtschaftsjahr-Id angegeben.", nameof(wirtschaftsjahrId));
            MandantId = mandantId;
            WirtschaftsjahrId = wirtschaftsjahrId;
            Bis = bis;
            Actions = actions;
            OwnSession = ownSession;
            ProcessId = processId;
        }

        public long MandantId { get; }
        public long WirtschaftsjahrId { get; }
        public DateTime Bis { get; private set; }
        public ReweMessageDataMandantDashboardActions Actions { get; private set; }
        public bool OwnSession { get; }
        public int? ProcessId { get; }
    }
}
