using System;
using System.IO;
using Vallalia.ConnectOnline.Models;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// Invoices of a Connect Online upload job read from a workspace and archived under the job's id (042 DocumentsManager).
    /// </summary>
    public sealed class ConnectOnlineDocumentsManagerTests : IDisposable
    {
        private readonly string verzeichnis = Path.Combine(Path.GetTempPath(), "connectonline_" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void UploadedInvoicesMoveIntoTheJobsArchiveFolderAndTheRunIsLogged()
        {
            string arbeit = Path.Combine(verzeichnis, "arbeit");
            Directory.CreateDirectory(Path.Combine(arbeit, "Rechnungseingang"));
            Directory.CreateDirectory(Path.Combine(arbeit, "Rechnungsausgang"));
            File.WriteAllText(Path.Combine(arbeit, "Rechnungseingang", "er1.pdf"), "ER");

            Documents documents = DocumentsManager.LoadDocuments(4711, 123, arbeit, (p, s) => { });
            Assert.Single(documents.Rechnungseingang);
            Assert.Empty(documents.Rechnungsausgang);

            string archiv = Path.Combine(verzeichnis, "archiv");
            DocumentsManager.ArchiveDxsoDocuments(new Dxso { DxsoJobId = "job7" }, documents, archiv);

            Assert.True(File.Exists(Path.Combine(archiv, "job7", "Rechnungseingang", "er1.pdf")));
            Assert.False(File.Exists(Path.Combine(arbeit, "Rechnungseingang", "er1.pdf")));
            Assert.False(Directory.Exists(Path.Combine(archiv, "job7", "Rechnungsausgang")));
            Assert.StartsWith("job7;", File.ReadAllText(Path.Combine(archiv, "archiv.dat")));
            Assert.Empty(documents.Rechnungseingang);
        }

        public void Dispose()
        {
            if (Directory.Exists(verzeichnis))
                Directory.Delete(verzeichnis, true);
        }
    }
}
