/*
 * Holds the listing data of one downloadable document together with its content, which is built up
 * chunk by chunk. The constructor starts the content as an empty array so AppendData can always
 * read its length; Filesize and MandNr stay zero unless they are set afterwards.
 */
using System;

namespace Vallalia.Portal.Connection.Tacho
{
    public class DtsDownloadDokument
    {

        private byte[] _filecontent;

        public byte[] BinaryData
        {
            get { return _filecontent; }

            set { _filecontent = value; }
        }

        public DtsDocStatus DokumentStatus { get; set; }

        public int DokumentId { get; set; }

        public DateTime Datum { get; set; }

        public string Dateiname { get; set; }

        public DtsKategorie Kategorie { get; set; }

        public int Filesize { get; set; }

        public int MandNr { get; set; }

        internal void AppendData(byte[] data)
        {
            // Each call allocates a new array of old plus new length and copies both into it, so
            // the caller may reuse its buffer afterwards; appending 8192 bytes to 3000 gives
            // 11192.
            var currentlen = _filecontent.Length;
            var newlen = data.Length;

            var newfile = new byte[currentlen + newlen];
            if (currentlen != 0)
            {
                Array.Copy(_filecontent, 0, newfile, 0, currentlen);
            }
            Array.Copy(data, 0, newfile, currentlen, newlen);
            _filecontent = newfile;
        }

        public DtsDownloadDokument(DtsKategorie kategorie, string dateiname, DateTime datum, int dokumentId, DtsDocStatus dokumentStatus)
        {
            Kategorie = kategorie;
            Dateiname = dateiname;
            Datum = datum;
            DokumentId = dokumentId;
            DokumentStatus = dokumentStatus;
            _filecontent = new byte[0];
        }
    }
}
