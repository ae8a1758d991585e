namespace Vallalia.Kanzlei
{
    /// <summary>
    /// The mail program set as the system's default mail client (see <see cref="Mailversand.ActiveMailProgram"/>).
    /// </summary>
    public enum MailProgram
    {
        // guess: member order and numbers
        None,
        Outlook,
        OutlookExpress,
    }
}
