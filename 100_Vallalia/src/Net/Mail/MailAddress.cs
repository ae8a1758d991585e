/*
 * Extends the framework mail address with a ToString that writes the display name in double
 * quotes, followed by the address in angle brackets, and builds that text only once.
 */
using System.Text;

namespace Vallalia.Net.Mail
{
    public class MailAddress : global::System.Net.Mail.MailAddress
    {
        /// <summary>
        /// Cache for ToString. It is null until the first call, and every later call returns the
        /// stored string.
        /// </summary>
        private string toString;

        public MailAddress(string address)
            : base(address)
        {
        }

        public MailAddress(string address, string displayName)
            : base(address, displayName)
        {
        }

        public MailAddress(string address, string displayName, Encoding displayNameEncoding)
            : base(address, displayName, displayNameEncoding)
        {
        }

        public override string ToString()
        {
            if (toString == null)
            {
                if (!string.IsNullOrEmpty(DisplayName))
                {
                    var sb = new StringBuilder();
                    // A display name already wrapped in quotes is kept as it is, so the quotes are
                    // not doubled. For "Ann" the result is "Ann" <address>; a bare Ann gets quotes
                    // added.
                    if (DisplayName.StartsWith("\"") && DisplayName.EndsWith("\""))
                    {
                        sb.Append(DisplayName);
                    }
                    else
                    {
                        sb.Append('"');
                        sb.Append(DisplayName);
                        sb.Append('"');
                    }
                    sb.Append(" <");
                    sb.Append(Address);
                    sb.Append('>');
                    toString = sb.ToString();
                }
                else
                    toString = Address;
            }
            return toString;
        }
    }
}
