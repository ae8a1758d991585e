using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Mail;
using System.Text;

namespace Vallalia.Net.Mail
{
    /// <summary>
    /// The top entity of a parsed mail: its header fields, and the <see cref="MailMessage"/> that
    /// <see cref="MimeMailLoader"/> fills with the body and the attachments. The message is handed
    /// on to the caller, so disposing the entity leaves it alive.
    /// </summary>
    public class MimeMail : MimeEntity, IMailMessage, IComMailMessage
    {
        public MimeMail()
            : base(null)
        {
            Message = new MailMessage();
        }

        /// <summary>The mail as the framework's message, with body and attachments.</summary>
        public MailMessage Message { get; private set; }

        public System.Net.Mail.MailAddress From
        {
            get { return Message.From; }
            set { Message.From = value; }
        }

        public MailAddressCollection To => Message.To;

        public MailAddressCollection CC => Message.CC;

        public MailAddressCollection Bcc => Message.Bcc;

        public string Subject
        {
            get { return Message.Subject; }
            set { Message.Subject = value; }
        }

        public Encoding SubjectEncoding
        {
            get { return Message.SubjectEncoding; }
            set { Message.SubjectEncoding = value; }
        }

        public string Body
        {
            get { return Message.Body; }
            set { Message.Body = value; }
        }

        public bool IsBodyHtml
        {
            get { return Message.IsBodyHtml; }
            set { Message.IsBodyHtml = value; }
        }

        public Encoding BodyEncoding
        {
            get { return Message.BodyEncoding; }
            set { Message.BodyEncoding = value; }
        }

        public string MessageId { get; set; }

        public DateTime Date { get; set; }

        string IComMailMessage.From => From?.ToString();

        string[] IComMailMessage.ToAddress => ToStrings(To);

        string[] IComMailMessage.CCAddress => ToStrings(CC);

        string[] IComMailMessage.BccAddress => ToStrings(Bcc);

        IDictionary IComMailMessage.Headers
        {
            get
            {
                var result = new Hashtable(StringComparer.OrdinalIgnoreCase);
                foreach (string key in Headers.AllKeys)
                    result[key] = Headers[key];
                return result;
            }
        }

        private static string[] ToStrings(MailAddressCollection addresses)
        {
            return addresses.Select(a => a.ToString()).ToArray();
        }
    }
}
