// Stand-in for the client of the vallalia.netarchiv / vallalia.portal document archive service, a server that can't be
// had: the archive is a folder per client number under the folder that the setting VALLALIA_NETARCHIV names (else
// "vallalia.netarchiv" in the temporary folder). Called members only (EditImportForm moves a renumbered client).
using System;
using System.IO;

namespace Vallalia.Kanzlei.NetArchivV2
{
    public sealed class VallaliaNetArchiv : IDisposable
    {
        private readonly string _root;

        public VallaliaNetArchiv(string laufwerk)
        {
            _root = Environment.GetEnvironmentVariable("VALLALIA_NETARCHIV");
            if (string.IsNullOrEmpty(_root))
                _root = Path.Combine(Path.GetTempPath(), "vallalia.netarchiv");
        }

        /// <summary>Moves the archive of the client number <paramref name="alt"/> to <paramref name="neu"/>.</summary>
        public void ChangeMandant(uint alt, uint neu)
        {
            string quelle = Path.Combine(_root, alt.ToString());
            string ziel = Path.Combine(_root, neu.ToString());
            if (alt == neu || !Directory.Exists(quelle))
                return;
            if (!Directory.Exists(ziel))
            {
                Directory.Move(quelle, ziel);
                return;
            }
            foreach (string datei in Directory.GetFiles(quelle))
            {
                string name = Path.Combine(ziel, Path.GetFileName(datei));
                if (File.Exists(name))
                    throw new IOException("Im Archiv des Mandanten " + neu + " steht schon " + Path.GetFileName(datei) + ".");
                File.Move(datei, name);
            }
            Directory.Delete(quelle, false);
        }

        public void Dispose()
        {
        }
    }
}
