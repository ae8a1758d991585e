using System;
using System.IO;
using Vallalia.Steuern.Formular;
using Xunit;

namespace Vallalia.Tests.Steuern
{
    /// <summary>
    /// The tax form values are kept in the tax databases of another version, which this one does not have: saving
    /// or loading them refuses (the database kind is not known) instead of writing into a guessed database.
    /// </summary>
    public sealed class FeldWerteTests
    {
        [Fact]
        public void FormValuesOfATaxWithoutDatabaseAreRefused()
        {
            string laufwerk = Path.Combine(Path.GetTempPath(), "m6b-feldwerte") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(laufwerk);
            try
            {
                Assert.Throws<NotImplementedException>(() => FeldWerteManager.SaveFeldWerte(laufwerk, 1, 2010, new FeldWerte(SteuerArtEnum.Einkommensteuer)));
                Assert.Throws<NotImplementedException>(() => FeldWerteManager.GetFeldWerte(laufwerk, SteuerArtEnum.Gewerbesteuer, 1, 2006));
                Assert.Empty(Directory.GetFileSystemEntries(laufwerk));
            }
            finally
            {
                Directory.Delete(laufwerk, true);
            }
        }
    }
}
