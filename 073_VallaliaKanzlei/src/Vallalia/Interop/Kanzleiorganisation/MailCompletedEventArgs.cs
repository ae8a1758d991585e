using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Interop.Kanzleiorganisation
{
    /// <summary>
    /// Tells that a mail was handed on or failed, and which of its attachment files the mail program still uses.
    /// </summary>
    public class MailCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly HashSet<string> attachmentsInUse;

        public MailCompletedEventArgs(IEnumerable<string> attachmentsInUse, Exception error, object userState)
            : base(error, false, userState)
        {
            this.attachmentsInUse = new HashSet<string>(attachmentsInUse ?? new string[0], StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True while the mail program still needs the file <paramref name="fileName"/>; the caller keeps it then.
        /// </summary>
        public bool ContainsAttachment(string fileName)
        {
            return fileName != null && attachmentsInUse.Contains(fileName);
        }
    }
}
