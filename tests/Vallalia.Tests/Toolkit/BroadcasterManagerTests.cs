using System;
using Vallalia.Messaging;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class BroadcasterManagerTests
    {
        [Serializable]
        private sealed class NoteMessage : BroadcastMessage
        {
            public object Note;
        }

        /// <summary>
        /// A received message reads back as the program wrote it, unless it holds a type that is no message's.
        /// </summary>
        [Fact]
        public void ReceivedMessageReadsOnlyTheProgramsTypes()
        {
            var received = BroadcastMessage.Deserialize(new Vallalia.Rechnungswesen.BuchungMessage(4711, Vallalia.Rechnungswesen.BuchungMessage.BuchungActions.AddOrChanged).Serialize());
            Assert.Equal(4711, Assert.IsType<Vallalia.Rechnungswesen.BuchungMessage>(received).MandantId);
            Assert.Equal(17L, ((NoteMessage)BroadcastMessage.Deserialize(new NoteMessage { Note = 17L }.Serialize())).Note);

            Assert.Null(BroadcastMessage.Deserialize(new NoteMessage { Note = new Uri("http://localhost/") }.Serialize()));
        }

        [Fact]
        public void LoggedDistributionEntriesAreReturnedByGetLogEntries()
        {
            var warning = "Client " + Guid.NewGuid().ToString("N") + " ist nicht registriert.";
            var error = "Client " + Guid.NewGuid().ToString("N") + " antwortet nicht.";

            BroadcasterManager.LogWarning(warning);
            BroadcasterManager.LogError(error);

            var entries = BroadcasterManager.InternalGetLogEntries(false);
            Assert.Contains(warning, entries);
            Assert.Contains(error, entries);
        }
    }
}
