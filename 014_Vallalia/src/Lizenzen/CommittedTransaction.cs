/*
 * Serializable record of a committed transaction. Dispose deletes its temporary file through the
 * TryDeleteFile helper when a file name is set.
 */
using System;
using System.Net;
using Vallalia.IO;

namespace Vallalia.Lizenzen
{
    [Serializable]
    public sealed class CommittedTransaction : IDisposable
    {
        public int Id { get; set; }

        public Guid KundeId { get; set; }

        public DateTime ErstelltAm { get; set; }

        public string ErstelltVon { get; set; }

        public IPAddress ClientIp { get; set; }

        public string TempFileName { get; set; }

        /// <inheritdoc />
        public void Dispose()
        {
            if (!string.IsNullOrEmpty(TempFileName))
            {
                Path.TryDeleteFile(TempFileName);
                // Clearing the name makes a second Dispose call skip the delete.
                TempFileName = null;
            }
        }
    }
}
