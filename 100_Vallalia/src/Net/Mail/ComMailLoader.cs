using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using Vallalia.Text;

// ReSharper disable InconsistentNaming

namespace Vallalia.Net.Mail
{
    /// <summary>
    /// Diese Klasse wird von COM-Clients genutzt, um Mail zu lesen.
    /// Die Analyse bezieht sich ausschliesslich auf die Header.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComVisible(true)]
    [Guid("460E216C-ABEE-4C13-A528-0BEA4EE4D884")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("VallaliaSystem.ComMailLoader")]
    public class ComMailLoader : IComMailLoader
    {
        #region IComMailLoader Members

        /// <summary>
        /// Reads only the header block of the file. The reader is disposed before the message
        /// reaches the COM caller, and errors opening the file propagate to that caller.
        /// </summary>
        public IComMailMessage LoadHeaders(string fileName)
        {
            using (var tr = new StreamReader(fileName, FullASCIIEncoding.Instance))
            {
                var msg = new MimeMail();
                MimeMailLoader.LoadHeader(tr, msg, 10240);
                return msg;
            }
        }

        #endregion
    }
}
