/*
 * Defines the contract for a mail message and for the MIME entity it extends, using the
 * System.Net.Mail address types and System.Net.Mime content types, plus string constants for
 * multipart subtypes. A message adds sender, recipient lists, subject and body with their
 * encodings, message id and date to the entity's content type, headers, content id, disposition
 * and transfer encoding.
 */
using System;
using System.Collections.Specialized;
using System.Net.Mime;
using System.Text;

namespace Vallalia.Net.Mail
{
    public interface IMailMessage : IMimeEntity
    {
        System.Net.Mail.MailAddress From { get; set; }
        /// <summary>
        /// To, CC and Bcc have only getters, so callers fill the returned collections instead of
        /// replacing them.
        /// </summary>
        System.Net.Mail.MailAddressCollection To { get; }
        System.Net.Mail.MailAddressCollection CC { get; }
        System.Net.Mail.MailAddressCollection Bcc { get; }
        string Subject { get; set; }
        Encoding SubjectEncoding { get; set; }
        string Body { get; set; }
        Encoding BodyEncoding { get; set; }
        string MessageId { get; set; }
        DateTime Date { get; set; }
    }

    public interface IMimeEntity
    {
        System.Net.Mime.ContentType ContentType { get; set; }
        NameValueCollection Headers { get; }
        string ContentId { get; set; }
        string ContentDescription { get; set; }
        ContentDisposition ContentDisposition { get; set; }
        bool IsText { get; }
        Encoding Encoding { get; set; }
        string MediaMainType { get; set; }
        string MediaSubType { get; set; }
        TransferEncoding TransferEncoding { get; set; }
    }
}

namespace Vallalia.Net.Mime
{
    internal static class MultipartSubtypes
    {
        public const string Multipart = "multipart";
        public const string Mixed = "mixed";
        public const string Alternative = "alternative";
        public const string Digest = "digest";
        public const string Parallel = "parallel";
    }
}
