using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Vallalia.Rechnungswesen.Dashboard;
using Vallalia.Rechnungswesen.Messaging;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The dashboard messenger's collecting of received messages (089 MandantDashboardMessengerBase): a message that asks
    /// for an immediate evaluation delivers the batch on its own thread, others wait for the 800 ms timer.
    /// </summary>
    public sealed class MandantDashboardMessengerTests
    {
        private sealed class Messenger : MandantDashboardMessengerBase
        {
            public Messenger() : base(7, ReweMessageDataMandantDashboardPrograms.Dashboard) { }
            protected override bool ReceiveMessagesOwnProcess => true;
            protected override bool ReceiveMessagesFromOtherSessions => true;
            public override bool IsActive() => true;
            protected override bool CanSendMessage() => true;
            protected override bool CanReceiveMessage(MandantDashboardMessengerReceivedMessageEventArgs msg) => true;
            protected override void SendingMessage(long wirtschaftsjahrId, DateTime bis, ReweMessageDataMandantDashboardActions actions) { }
            public void Receive(long wirtschaftsjahrId, ReweMessageDataMandantDashboardActions actions) =>
                AddToReceivedMessage(new MandantDashboardMessengerReceivedMessageEventArgs(7, wirtschaftsjahrId, DateTime.MinValue, actions, false, null));
        }

        [Fact]
        public void MessagesReceivedOnTwoThreadsAreAllDelivered()
        {
            // made on a thread without a synchronization context, as a service makes it
            using (var messenger = Task.Run(() => new Messenger()).Result)
            {
                var delivered = new HashSet<long>();
                messenger.ReceivedMessage += (sender, e) => { lock (delivered) delivered.Add(e.WirtschaftsjahrId); };

                // one thread receives archived documents (evaluated at once), the other reloads of the BWA (collected), each of its own year
                const int count = 100000;
                var start = new Barrier(2);
                Task.WaitAll(
                    Task.Run(() => { start.SignalAndWait(); for (int i = 1; i <= count; i++) messenger.Receive(i, ReweMessageDataMandantDashboardActions.DokumentArchiviert); }),
                    Task.Run(() => { start.SignalAndWait(); for (int i = count + 1; i <= 2 * count; i++) messenger.Receive(i, ReweMessageDataMandantDashboardActions.ReloadBWA); }));

                var watch = Stopwatch.StartNew();
                while (watch.ElapsedMilliseconds < 10000 && delivered.Count < 2 * count)
                    Thread.Sleep(100);
                lock (delivered)
                    Assert.Equal(2 * count, delivered.Count);
            }
        }
    }
}
