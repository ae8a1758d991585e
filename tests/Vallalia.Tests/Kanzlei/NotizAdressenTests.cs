using System.Collections.Generic;
using Vallalia.Kanzlei;
using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// Addresses of a task (Notiz): an address is added once, counts as a pending change, and
    /// UpdateAdressen takes off the addresses missing from the new set.
    /// </summary>
    public sealed class NotizAdressenTests
    {
        [Fact]
        public void AddressIsAddedOnceAndUpdateRemovesIt()
        {
            var notiz = new Notiz();
            Assert.False(notiz.HasPendingChanges);

            var adresse = new BereichAdresse { BereichNr = 1, Adresscode = "MEIER" };
            UnknownPerson person = notiz.AddAdresse(adresse);
            Assert.Equal("MEIER", person.Adresscode);
            Assert.Null(notiz.AddAdresse(adresse));
            Assert.Contains("beteiligte Personen", notiz.GetPendingChanges());

            notiz.UpdateAdressen(new List<BereichAdresse>());
            Assert.Empty(notiz.Personen);
        }
    }
}
