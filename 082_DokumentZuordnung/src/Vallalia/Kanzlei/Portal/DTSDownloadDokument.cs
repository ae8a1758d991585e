using System;

namespace Vallalia.Kanzlei.Portal
{
    /// <summary>
    /// Ein Dokument, das vom Portal heruntergeladen wird; sein Inhalt wächst blockweise über
    /// AppendData. Aus den Aufrufern abgeleitet (DTSDownloadManager,
    /// DownloadCompleteEventArgs, DtsFibdkManager, 001 frm_Mandant), nur die dort verwendeten Member;
    /// die Form folgt der Tacho-Fassung DtsDownloadDokument (083).
    /// </summary>
    public class DTSDownloadDokument
    {
        private byte[] _filecontent = new byte[0];

        public int DokumentID { get; set; }

        public DateTime Datum { get; set; }

        public string Dateiname { get; set; }

        public byte[] BinaryData
        {
            get { return _filecontent; }
            set { _filecontent = value; }
        }

        /// <summary>
        /// Hängt einen gelesenen Block an den bisherigen Inhalt an (der Block wird kopiert).
        /// </summary>
        internal void AppendData(byte[] data)
        {
            var neu = new byte[_filecontent.Length + data.Length];
            Array.Copy(_filecontent, 0, neu, 0, _filecontent.Length);
            Array.Copy(data, 0, neu, _filecontent.Length, data.Length);
            _filecontent = neu;
        }
    }
}
