using System;
using System.Collections.Generic;

namespace Vallalia.Interop.Kanzleiorganisation
{
    /// <summary>
    /// Creates mails for the default mail program of the Outlook Express kind: a new mail is written as an
    /// unsent draft and opened by that program for the user to complete and send.
    /// </summary>
    public sealed class HTMLMail : IMailModul, IDisposable
    {
        private readonly string laufwerk;

        /// <summary>The draft written for each job's user state.</summary>
        private readonly Dictionary<object, string> drafts = new Dictionary<object, string>();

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
            CreateMail(to, cc, bcc, adresscode, subject, body, false, false, fileNames, bereichNr, vorgangNr, elementNr, markImportant, disableSigning, null);
        }

        /// <summary>
        /// Opens a new mail and raises <see cref="Done"/> with <paramref name="userState"/>: the draft holds copies of
        /// the files, so none of them is still in use; a failure is reported there too.
        /// </summary>
        public void CreateMail(string to, string cc, string bcc, string adresscode, string subject, string body, bool bodyIsHtml, bool insertBody,
            string[] fileNames, int bereichNr, int vorgangNr, int elementNr, bool markImportant, bool disableSigning, object userState)
        {
            Exception error = null;
            try
            {
                string draft = Vallalia.Kanzlei.MailDraft.Open(null, to, cc, bcc, subject, body, bodyIsHtml, fileNames, null, markImportant);
                if (userState != null)
                    drafts[userState] = draft;
            }
            catch (Exception x)
            {
                if (Done == null)
                    throw;
                error = x;
            }
            Done?.Invoke(this, new MailCompletedEventArgs(null, error, userState));
        }

        public event EventHandler<MailCompletedEventArgs> Done;

        /// <summary>
        /// Opens the job's draft again, which brings it to the front in the mail program.
        /// </summary>
        public void BringToFront(MailJob job)
        {
            if (job != null && drafts.TryGetValue(job, out string draft) && System.IO.File.Exists(draft))
                Vallalia.Kanzlei.MailDraft.Show(draft);
        }

        public void Dispose()
        {
        }
    }
}
