using System;
using Vallalia.Messaging;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class BroadcasterManagerTests
    {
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
