namespace Vallalia.Interop.Kanzleiorganisation
{
    /// <summary>
    /// The general entry to a new mail, used where no mail program of a known kind is set up: the mail
    /// is written as an unsent draft and opened by the program the system has for mail files.
    /// </summary>
    public class TextMail
    {
        /// <summary>
        /// Opens a new mail to <paramref name="to"/> with the given files attached.
        /// </summary>
        public void NewMail(string laufwerk, int bereichNr, int vorgangNr, string to, string adresscode, string[] fileNames,
            bool show, bool markImportant) // guess: names of the two flags
        {
            Vallalia.Kanzlei.MailDraft.Open(null, to, null, null, null, null, false, fileNames, null, markImportant);
        }
    }
}
