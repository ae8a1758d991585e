using System.IO;
using System.Threading;

namespace Vallalia.Common
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, Polynom 0xEDB88320) von Dateien, z. B. um zu sehen, ob eine ausgecheckte
    /// Arbeitskopie geändert wurde.
    /// </summary>
    public static class CRC32
    {
        private static readonly uint[] table = CreateTable();

        private static uint[] CreateTable()
        {
            var t = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[i] = c;
            }
            return t;
        }

        /// <summary>
        /// Liest die ganze Datei und gibt ihre CRC-32 zurück; das Token kann zwischen den Blöcken abbrechen.
        /// </summary>
        public static uint FileCRC(string path, CancellationToken cancellationToken)
        {
            uint crc = 0xFFFFFFFFu;
            var buffer = new byte[81920];
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    for (int i = 0; i < read; i++)
                        crc = table[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
                }
            }
            return ~crc;
        }
    }
}
