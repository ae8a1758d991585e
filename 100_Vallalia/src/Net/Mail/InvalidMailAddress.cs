namespace Vallalia.Net.Mail
{
    /// <summary>
    /// A mail address from a header that is no valid address: the text is kept as it was read
    /// (and shown by <see cref="ToString"/>), while the address itself is a placeholder, because
    /// a <see cref="System.Net.Mail.MailAddress"/> always needs a valid one.
    /// </summary>
    public sealed class InvalidMailAddress : MailAddress
    {
        private const string PlaceholderAddress = "invalid@invalid";

        public InvalidMailAddress(string text)
            : base(PlaceholderAddress)
        {
            Text = text;
        }

        /// <summary>The text of the header as it was read.</summary>
        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
