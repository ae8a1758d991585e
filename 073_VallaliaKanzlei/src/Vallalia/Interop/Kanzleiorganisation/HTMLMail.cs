using System;

namespace Vallalia.Interop.Kanzleiorganisation
{
    /// <summary>
    /// Creates mails for the default mail program of the Outlook Express kind: a new mail is written as an
    /// unsent draft and opened by that program for the user to complete and send.
    /// </summary>
    public sealed class HTMLMail : IDisposable
    {
        private readonly string laufwerk;

        public HTMLMail(string laufwerk)
        {
            this.laufwerk = laufwerk;
        }

        /// <summary>
        /// Opens a new mail with the given recipients, subject, text and attached files.
        /// </summary>
        public void CreateMail(string to, string cc, string bcc, string adresscode, string subject, string body, string[] fileNames,
            int bereichNr, int vorgangNr, int elementNr, bool markImportant, bool disableSigning)
        {
            Vallalia.Kanzlei.MailDraft.Open(null, to, cc, bcc, subject, body, false, fileNames, null, markImportant);
        }

        public void Dispose()
        {
        }
    }
}
