using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Sendet Kassenbuchungen als DXSO-Kassenbuch-Job (Berater- und Mandantennummer) an TORDEREL Unternehmen online;
    /// Status und Protokoll des Jobs liefert der Basismanager. Geschrieben nach TorderelExportDialog (SendBuchungen,
    /// GetStatus, GetProtocolEntries, Protokolldialog).
    /// </summary>
    internal sealed class KasseTorderelManager : TorderelBaseManager
    {
        // guess: the redirect address of the desktop sign-in (no caller names one)
        private const string RedirectUri = "http://localhost";

        private readonly int torderelBerater;
        private readonly int torderelMandant;

        public KasseTorderelManager(int torderelBerater, int torderelMandant)
            : base(new TorderelCommunicator(RedirectUri))
        {
            this.torderelBerater = torderelBerater;
            this.torderelMandant = torderelMandant;
        }

        /// <summary>
        /// Exportiert die Buchungen wie der Dateiexport (ein Zip des Dienstes), entpackt die Dateien und sendet sie als einen
        /// Job für den Monat der frühesten Buchung; meldet sich vorher an, wenn noch kein Token da ist.
        /// </summary>
        public async Task<DxsoProof> SendBuchungen(KasseBaseManagement management, List<KassenBuchung> buchungen)
        {
            if (management == null) throw new ArgumentNullException(nameof(management));
            if (buchungen == null || buchungen.Count == 0) throw new ArgumentException("Keine Buchungen für den Export angegeben.", nameof(buchungen));

            if (Communicator.Token == null)
                Communicator.Authenticate(management.HauptForm);

            string verzeichnis = Path.Combine(Path.GetTempPath(), "vallaliaKasseDxso_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(verzeichnis);
            try
            {
                using (Stream export = management.ExportKasseBuchungen(management.Mandant.Id, buchungen.Select(b => b.Id).ToArray(), torderelBerater, torderelMandant, false))
                using (var zip = new ZipArchive(export, ZipArchiveMode.Read))
                {
                    zip.ExtractToDirectory(verzeichnis);
                }
                string monat = buchungen.Min(b => b.Datum).ToString("yyyy-MM");
                return await Communicator.CreateDxsoJobAsync(torderelMandant, torderelBerater, DxsoImportType.CashLedgerImport, monat,
                    Directory.GetFiles(verzeichnis, "*", SearchOption.AllDirectories));
            }
            finally
            {
                try { Directory.Delete(verzeichnis, true); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }
    }
}
