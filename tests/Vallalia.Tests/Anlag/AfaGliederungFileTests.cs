using System;
using System.IO;
using System.Runtime.Serialization;
using Vallalia.Anlag.Lib;
using Vallalia.Anlag.Stammdaten.Updater;
using Vallalia.Tests.Update;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// The asset classification file of the depreciation master-data update (016's AfaGliederungFile): SetContentData and
    /// Save write copies of the positions, GetContentData reads them back for UpdateManager's import; a file that holds
    /// another type is refused.
    /// </summary>
    public sealed class AfaGliederungFileTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".hbf");

        [Fact]
        public void TheFileReadsThePositionsItWroteAndRefusesAnotherType()
        {
            // as UpdateManager.ImportGliederung builds a position from the classification definition
            var position = new AfaWgPosition { PosGuid = Guid.NewGuid(), Bezeichnung = "Grundstücke", SortierIndex = 0, IsArchiv = true, Sichtbar = true };
            using (var writer = new AfaGliederungFile("W:", file, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                writer.SetContentData(new AfaWgPositionCollection(new[] { position }));
                writer.Save();
            }
            using (var reader = new AfaGliederungFile("W:", file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                AfaWgPosition gelesen = Assert.Single(reader.GetContentData());
                Assert.Equal((position.PosGuid, "Grundstücke"), (gelesen.PosGuid, gelesen.Bezeichnung));
            }

            using (var writer = new AfaGliederungFile("W:", file, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                ForeignContentFile.Write(writer, new Uri("http://localhost/"));
            using (var reader = new AfaGliederungFile("W:", file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Throws<SerializationException>(() => reader.GetContentData());
        }

        public void Dispose()
        {
            File.Delete(file);
        }
    }
}
