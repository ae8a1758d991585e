/*
 * Downloads the content of one listed document from the portal server. DownloadDocumentSync
 * requests the document by its id with the stored portal and session, reads the response stream in
 * blocks, and hands each block to the document's AppendData. The same document instance is
 * returned with its bytes filled in.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using Vallalia.Portal.Common;
using Vallalia.Portal.Proxy.Ws.Response;

namespace Vallalia.Portal.Connection.Tacho
{
    public class DtsDownloadManager
    {
        private readonly AuthInfo _auth;
 
        public DtsDownloadManager(AuthInfo auth)
        {
            _auth = auth;
        }

        [SuppressMessage("ReSharper", "SuggestVarOrType_Elsewhere")]
        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        [SuppressMessage("ReSharper", "SuggestVarOrType_BuiltInTypes")]
        [SuppressMessage("ReSharper", "SuggestVarOrType_SimpleTypes")]
        public DtsDownloadDokument DownloadDocumentSync(DtsDownloadDokument doc)
        {
            // Missing credentials or an empty session id are rejected before the request is sent.
            if (_auth == null)
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            if (_auth.SessionId.Length <= 0)
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");

                var request = (HttpWebRequest)WebRequest.Create(ServerInformation.ScriptPcDownload + "?portal=" + _auth.Kanzlei + "&sessID=" + _auth.SessionId + "&docid=" + doc.DokumentId);
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    using (var stream = response.GetResponseStream())
                    {
                        // Stream.Read may return fewer bytes than requested at any point; a
                        // 20000-byte body read in full blocks arrives as 8192, 8192 and 3616
                        // bytes.
                        var blenght = 8192;
                        var byteblock = new byte[blenght];
                        int readbytes ;

                        while ((stream != null) && ((readbytes = stream.Read(byteblock, 0, byteblock.Length)) > 0)) //// wenn readbytes ===8192 dann hat er im stream noch ein block der voll ist, wenn während des lesens fertig wird readbytes === Blocklänge - Restbytes
                        {
                            // A full block is passed as is because AppendData copies it. A short
                            // block is first copied to an array of exact size, so the leftover
                            // tail of the buffer from the previous read is not appended.
                            if (byteblock.Length == readbytes)
                            {
                                doc.AppendData(byteblock);
                            }
                            else
                            {
                                var fileVoll = new byte[readbytes]; // restbytes
                                Array.Copy(byteblock, 0, fileVoll, 0, readbytes); ///Index 0 bis Ende Länge readbytes
                                doc.AppendData(fileVoll);
                            }
                        }
                        if (stream != null)
                        {
                            stream.Flush();
                            stream.Close();
                        }
                    }
                }
            // The bytes were added after whatever BinaryData already held, so a document that
            // already had content ends up with both.
            return doc;
        }
    }
}
