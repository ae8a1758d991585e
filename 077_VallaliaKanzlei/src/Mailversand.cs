using System;
using System.Collections.Generic;
using Vallalia.Interop.Kanzleiorganisation;
using Microsoft.Win32;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Creates mails for the default mail program of the Outlook kind: a new mail is written as an
    /// unsent draft and opened by that program for the user to complete and send.
    /// </summary>
    public sealed class Mailversand : IMailModul, IDisposable
    {
        private const string clientsMailKey = @"Software\Clients\Mail";

        private readonly string laufwerk;

        /// <summary>The draft written for each job's user state.</summary>
        private readonly Dictionary<object, string> drafts = new Dictionary<object, string>();

        public Mailversand(string laufwerk)
        {
            this.laufwerk = laufwerk;
        }

        /// <summary>
        /// The default mail client as the system registers it (Software\Clients\Mail, the user's entry
        /// before the machine's); None where no known program is registered.
        /// </summary>
        public static MailProgram ActiveMailProgram
        {
            get
            {
                string name = ReadDefaultClient(Registry.CurrentUser) ?? ReadDefaultClient(Registry.LocalMachine);
                if (string.IsNullOrEmpty(name))
                    return MailProgram.None;
                if (name.IndexOf("Outlook Express", StringComparison.OrdinalIgnoreCase) >= 0
                    || name.IndexOf("Windows Mail", StringComparison.OrdinalIgnoreCase) >= 0
                    || name.IndexOf("Windows Live Mail", StringComparison.OrdinalIgnoreCase) >= 0)
                    return MailProgram.OutlookExpress;
                if (name.IndexOf("Outlook", StringComparison.OrdinalIgnoreCase) >= 0)
                    return MailProgram.Outlook;
                return MailProgram.None;
            }
        }

        private static string ReadDefaultClient(RegistryKey root)
        {
            using (RegistryKey key = root.OpenSubKey(clientsMailKey))
            {
                return key == null ? null : key.GetValue(null) as string;
            }
        }

        /// <summary>
        /// Opens a new mail with the given recipients, text and attachments. fileNames are the files to
        /// attach, associatedFiles the names they are shown under (null or empty keeps the file name).
        /// </summary>
        public void CreateMail(int bereichNr, string adresscode, string templateFile, string to, string cc, string bcc, string from,
            string originalMailFile, bool deleteOriginalMailFile, string subject, string body, bool bodyIsHtml,
            string[] fileNames, string[] associatedFiles, bool[] associatedFilesPrinted, bool MarkFileAsImportant,
            int EN3SType, int IPMImportance, int Delay)
        {
            CreateMail(bereichNr, adresscode, templateFile, to, cc, bcc, from, originalMailFile, deleteOriginalMailFile, false, subject, body, bodyIsHtml,
                fileNames, associatedFiles, associatedFilesPrinted, MarkFileAsImportant, EN3SType, IPMImportance, Delay, null);
        }

        /// <summary>
        /// Opens a new mail and raises <see cref="Done"/> with <paramref name="userState"/>: the draft holds copies of
        /// the files, so none of them is still in use; a failure is reported there too.
        /// </summary>
        public void CreateMail(int bereichNr, string adresscode, string templateFile, string to, string cc, string bcc, string from,
            string originalMailFile, bool deleteOriginalMailFile, bool replyToAll, string subject, string body, bool bodyIsHtml,
            string[] fileNames, string[] associatedFiles, bool[] associatedFilesPrinted, bool MarkFileAsImportant,
            int EN3SType, int IPMImportance, int Delay, object userState)
        {
            Exception error = null;
            try
            {
                string draft = MailDraft.Open(from, to, cc, bcc, subject, body, bodyIsHtml, fileNames, associatedFiles, MarkFileAsImportant || IPMImportance > 1);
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
                MailDraft.Show(draft);
        }

        public void Dispose()
        {
        }
    }
}
