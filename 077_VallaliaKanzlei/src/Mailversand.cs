using System;
using Microsoft.Win32;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Creates mails for the default mail program of the Outlook kind: a new mail is written as an
    /// unsent draft and opened by that program for the user to complete and send.
    /// </summary>
    public sealed class Mailversand : IDisposable
    {
        private const string clientsMailKey = @"Software\Clients\Mail";

        private readonly string laufwerk;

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
            MailDraft.Open(from, to, cc, bcc, subject, body, bodyIsHtml, fileNames, associatedFiles, MarkFileAsImportant || IPMImportance > 1);
        }

        public void Dispose()
        {
        }
    }
}
