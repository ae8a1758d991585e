/*
 * Reads RFC 822/MIME mail text into a MimeMail entity tree and a System.Net.Mail MailMessage.
 * ParseFile wraps the caller's cancel callback and calls ProcessMail, which first reads the top
 * header with LoadHeader; that unfolds continuation lines, stores the fields and lets
 * InterpretHeaders map known ones onto entity properties. ProcessMail then walks the body line by
 * line, switching to a child or parent entity at registered boundary lines and decoding each
 * content line by the current transfer encoding into that entity's stream. ParseFile finally
 * copies headers, picks a body and adds attachments. TempMailAttachment deletes its backing file
 * when disposed or finalized.
 */
namespace Vallalia.Net.Mail
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Net.Mail;
    using System.Net.Mime;
    using System.Text;

    using Vallalia.Common;
    using Vallalia.Text;

    public static class MimeMailLoader
    {
        private static Encoding standardEncoding; // ISO-8859-1
        /// <summary>
        /// Cut points for ConvertToDateTime: a bracket starts a trailing comment, the comma ends a
        /// leading day name.
        /// </summary>
        private static readonly char[] bracketChars = new char[] { '(', ')' };
        private static readonly char[] commaChars = new char[] { ',' };

        #region Public Methods

        public static MailMessage ParseFile(string emlFile)
        {
            return ParseFile(emlFile, null);
        }

        /// <summary>
        /// Opens the file read-only with a 16384-byte buffer while letting other handles read or
        /// delete it, and returns only the MailMessage; null means the parse was cancelled.
        /// </summary>
        public static MailMessage ParseFile(string emlFile, CancelDelegate cancelCallback)
        {
            using (FileStream stream = new FileStream(emlFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read | System.IO.FileShare.Delete, 16384))
            {
                MimeMail mail = ParseFile(stream, cancelCallback);
                return mail == null ? null : mail.Message;
            }
        }

        /// <summary>
        /// Disposing the StreamReader also closes the given stream, so the caller cannot reuse it
        /// afterwards. Returns null after cancellation; otherwise the MimeMail carries the chosen
        /// body and its Message the copied headers and attachments.
        /// </summary>
        public static MimeMail ParseFile(Stream stream, CancelDelegate cancelCallback)
        {
            // Latch: once the callback has answered true, later calls return true without asking
            // it again; a null callback means the parse is never cancelled.
            bool cancelled = false;
            CancelDelegate cancel = () =>
            {
                if (cancelled)
                {
                    return true;
                }

                if (cancelCallback != null)
                {
                    if (cancelCallback())
                    {
                        cancelled = true;
                    }
                }

                return cancelled;
            };

            MimeMail mail;
            using (var reader = new StreamReader(stream, FullASCIIEncoding.Instance))
            {
                mail = ProcessMail(reader, cancel);
            }

            // Catches a request that arrived after ProcessMail's last poll, which happens only
            // every 1000 lines; the mail already built is disposed before null is returned.
            if (cancel())
            {
                // Nach dem ParseMail wird, erfahrungsgemäß, keine Case da sein in der eine Exception vom Anwender geworfen werden sollte.
                // Deshalb wird hier einfach nur der Vorgang abgebrochen.
                if (mail != null)
                {
                    mail.Dispose();
                }
                return null;
            }

            MimeEntity htmlAlternative = null;
            MimeEntity textAlternative = null;

            // The NameValueCollection indexer joins repeated values with commas, so a header that
            // occurred several times is added once with the joined text. Empty values are skipped,
            // and a header the MailMessage collection throws on is traced while the loop goes on.
            foreach (string header in mail.Headers.AllKeys)
            {
                string value = null;
                try
                {
                    value = mail.Headers[header];
                    if (!string.IsNullOrEmpty(value))
                    {
                        mail.Message.Headers.Add(header, value);
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceWarning("Ungültiger Mailheader gefunden: '{0}' : '{1}'\r\n{2}", header, value, ex.Message);
                }
            }

            // Body selection for multipart mails tries alternate views, then inline attachments,
            // then any attachment; each later pass runs only when the earlier ones found neither
            // an HTML nor a text entity.
            if (mail.IsMultiPart)
            {
                // Falls eine multipart/alternativ-Teilmail existiert, ist diese auszuwählen:
                foreach (MimeEntity entity in mail.AlternateViews)
                {
                    // Within a pass later matches overwrite earlier ones, so the last HTML and the
                    // last text entity win.
                    if (entity.IsHtml)
                    {
                        htmlAlternative = entity;
                    }
                    else if (entity.IsText)
                    {
                        textAlternative = entity;
                    }
                }

                if (htmlAlternative == null && textAlternative == null)
                {
                    // Wenn das nicht der Fall ist und die Mail inline-anhänge hat soll der Text oder inhalt dieses inline-anhangs als body verwendet werden
                    foreach (MimeEntity entity in mail.Attachments)
                    {
                        if (entity.ContentDisposition.Inline)
                        {
                            if (entity.IsHtml)
                            {
                                htmlAlternative = entity;
                            }
                            else if (entity.IsText)
                            {
                                textAlternative = entity;
                            }
                        }
                    }
                }

                if (htmlAlternative == null && textAlternative == null)
                {
                    // Es ist möglich eine Mail mit HTML Body ohne multipart/... contenttype zu schreiben.
                    // In diesem Fall werden die Anhänge betrachtet, ob sie HTML-Text sind.
                    foreach (MimeEntity entity in mail.Attachments)
                    {
                        // This pass ignores the disposition, so an HTML part that ended up among
                        // the attachments still becomes the body.
                        if (entity.IsHtml)
                        {
                            htmlAlternative = entity;
                        }
                        else if (entity.IsText)
                        {
                            textAlternative = entity;
                        }
                    }
                }
            }

            // Every attachment entity becomes an Attachment, including one just chosen as body,
            // and a mail flagged IsAttachment adds itself as well.
            foreach (var attachment in mail.Attachments)
            {
                Attachment att = attachment.CreateAttachment();
                mail.Message.Attachments.Add(att);
            }
            if (mail.IsAttachment)
            {
                Attachment att = mail.CreateAttachment();
                mail.Message.Attachments.Add(att);
            }

            // HTML beats text when both were found; with neither, as for every non-multipart mail,
            // the mail's own text and IsHtml flag are used.
            if (htmlAlternative != null)
            {
                mail.Body = htmlAlternative.GetText();
                mail.IsBodyHtml = true;
            }
            else if (textAlternative != null)
            {
                mail.Body = textAlternative.GetText();
                mail.IsBodyHtml = false;
            }
            else
            {
                mail.Body = mail.GetText();
                mail.IsBodyHtml = mail.IsHtml;
            }

            return mail;
        }
        #endregion
        #region Public Helper Methods

        /// <summary>
        /// Parses a Date header leniently and returns DateTime.MinValue when nothing usable is
        /// found. It drops everything up to the first comma, keeps the part before the first
        /// bracket, turns ' UT' into ' GMT' and parses with the invariant culture: 'Mon, 30 Apr
        /// 2007 14:50:13 +0200 (CEST)' is parsed as ' 30 Apr 2007 14:50:13 +0200 '.
        /// </summary>
        public static DateTime ConvertToDateTime(string date)
        {
            DateTime result;
            try
            {
                // Okay, irgendwie doch etwas "Banane"
                // Die schlimmen .net-Leute meinen (woher nur?!), alle je gepfiffenen Datumsrepräsentationen abfangen zu müssen.
                // Deshalb meint, zum Beispiel mailsystem von microsoft, extra Mails senden zu müssen, die sich folgendermaßen ansehen:
                // Nämlich so, beispielsweise:  date-with-comma (RFC-2822) oder date-with-UT (RFC-incorrectly-written)
                // Datum: Mon, 30 Apr 2007 14:50:13 UT

                // RFC-2822:
                // Syntax: 
                // date-time       =       [ [CFWS] day-of-week FWS ] date time [CFWS]
                // day-of-week     =       ([FWS] day-name) / obs-day-of-week
                // day-name        =       "Mon" / "Tue" / "Wed" / "Thu" / "Fri" / "Sat" / "Sun"

                // Damit .net auch einsehen möchte, wird "day-of-week" ignoriert...

                // Weiters siendet .net auch mal ausversehen ein 'UT' anstatt 'UTC':
                // "UT Zonenangabe fehlerhaft, wird als "GMT" interpretiert."

                // Ein Optimum an universeller Code-base ist erreicht...
                string temp = date;
                string[] split = temp.Split(commaChars, 2);
                // A count of 2 divides only at the first comma, so any later comma stays in the
                // second part.
                if (split.Length > 1)
                {
                    temp = split[1];
                }
                // Dateclarations auch Kommentierbar:
                // Date: 14 Apr 2007 08:15:23 -0500 (CDT)
                // Original:  Date: 30 Apr 2007 07:32:18 +0200 (latest-date(CEST!)
                split = temp.Split(bracketChars);
                // Keeps only the text before the first opening or closing bracket; without
                // brackets Split returns the whole text as its single piece.
                if (split.Length > 1)
                {
                    temp = split[0];
                }

                temp = temp.Replace(" UT", " GMT");
                if (!DateTime.TryParse(temp, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out result))
                {
                    // Date-only fallback: cutting three characters before the first colon drops
                    // the hour and its leading space, so '30 Apr 2007 14:50:13 XYZ' (colon at 14)
                    // becomes '30 Apr 2007', parsed as midnight.
                    int pos = temp.IndexOf(':') - 3;
                    // Without a colon, or with one fewer than three characters in, pos is negative
                    // and Substring throws; the catch then returns MinValue, as it also does for a
                    // null date.
                    temp = temp.Substring(0, pos);
                    if (DateTime.TryParse(temp, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out result))
                    {
                        Trace.TraceWarning("Got only date, time format not recognized: '" + date + "'");
                    }
                    else
                    {
                        Trace.TraceWarning("Date format not recognised: '" + date + "'");
                        return DateTime.MinValue;
                    }
                }
            }
            catch
            {
                Trace.TraceWarning("Date format not recognised: '" + date + "'");
                return DateTime.MinValue;
            }
            return result;
        }

        /// <summary>
        /// Returns null only for null or empty input; text MailAddress rejects is kept as an
        /// InvalidMailAddress, so callers add it like any other address.
        /// </summary>
        public static MailAddress GetMailAddress(string address)
        {
            try
            {
                if (string.IsNullOrEmpty(address))
                {
                    return null;
                }

                return new MailAddress(address);
            }
            catch
            {
                return new InvalidMailAddress(address);
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Registers both delimiter lines of a multipart entity, '--' plus boundary to open a part
        /// and that text plus '--' to close it. Dictionary.Add throws ArgumentException when two
        /// entities declare the same boundary, and nothing in this class catches it, so the parse
        /// fails.
        /// </summary>
        private static void AddBoundary(MimeEntity entity, Dictionary<string, MimeEntity> startBoundaries, Dictionary<string, MimeEntity> endBoundaries)
        {
            string boundary = entity.Boundary;
            if (!string.IsNullOrEmpty(boundary))
            {
                startBoundaries.Add("--" + boundary, entity);
                endBoundaries.Add("--" + boundary + "--", entity);
            }
        }

        /// <summary>
        /// Maps stored header fields onto entity properties by lower-cased name. Address, subject,
        /// date and message-id fields apply only when the entity is an IMailMessage, so inside a
        /// body part they stay in Headers alone. Most cases use the first value only, To, Cc and
        /// Bcc use all of them, and unlisted names are left untouched.
        /// </summary>
        private static void InterpretHeaders(IMimeEntity entity)
        {
            IMailMessage mail = entity as IMailMessage;

            foreach (string header in entity.Headers)
            {
                string[] values = entity.Headers.GetValues(header);
                
                switch(header.ToLowerInvariant())
                {
                    case "from":
                        if (mail == null)
                        {
                            break;
                        }

                        // From is decoded before parsing; an empty result leaves the previous From
                        // in place.
                        MailAddress mailAddress = GetMailAddress(MimeDecoder.Decode(values[0]));
                        if (mailAddress == null)
                        {
                            break;
                        }

                        mail.From = mailAddress;
                        break;
                    case "to":
                        if (mail == null)
                        {
                            break;
                        }

                        AddMailAddresses(values, mail.To);
                        break;
                    case "cc":
                        if (mail == null)
                        {
                            break;
                        }

                        AddMailAddresses(values, mail.CC);
                        break;
                    case "bcc":
                        if (mail == null)
                        {
                            break;
                        }

                        AddMailAddresses(values, mail.Bcc);
                        break;
                    case "subject":
                        if (mail == null)
                        {
                            break;
                        }

                        Encoding subEnc;
                        // SubjectEncoding changes only when the decoder reports an encoding.
                        mail.Subject = MimeDecoder.Decode(values[0], out subEnc);
                        if (subEnc == null)
                        {
                            break;
                        }

                        mail.SubjectEncoding = subEnc;
                        break;
                    case "content-description":
                        entity.ContentDescription = values[0];
                        break;
                    case "content-disposition":
                        ContentDisposition contentDisposition;
                        // An unparsable disposition is traced and the entity keeps whatever it
                        // had; CheckContentDisposition may still supply one.
                        if (Vallalia.Net.Mime.MimeHelper.TryParseContentDisposition(values[0], out contentDisposition))
                        {
                            entity.ContentDisposition = contentDisposition;
                        }
                        else
                        {
                            Trace.TraceWarning("Ungültige content-disposition: '{0}'", values[0]);
                        }
                        break;
                    case "content-id":
                        entity.ContentId = Vallalia.Net.Mime.MimeHelper.RemoveBrackets(values[0]);
                        break;
                    case "content-transfer-encoding":
                        entity.TransferEncoding = GetTransferEncoding(values[0]);
                        break;
                    case "content-type":
                        Encoding encoding;
                        // GetContentType also returns the charset's encoding or the ISO-8859-1
                        // fallback; the media type is then split into lower-cased main and sub
                        // type, so 'Text/HTML' gives 'text' and 'html'.
                        ContentType cType = GetContentType(values[0], out encoding);
                        if (cType == null)
                        {
                            break;
                        }

                        entity.ContentType = cType;
                        entity.Encoding = encoding;
                        if (!string.IsNullOrEmpty(cType.MediaType))
                        {
                            string[] mediaParts = cType.MediaType.Split(new char[]{ '/' });
                            entity.MediaMainType = mediaParts[0].ToLowerInvariant();
                            if (mediaParts.Length == 2)
                            {
                                // With no slash or more than one, MediaMainType is still set from
                                // the first piece while MediaSubType keeps its previous value.
                                entity.MediaSubType = mediaParts[1].Trim().ToLowerInvariant();
                            }
                            else
                            {
                                Trace.TraceWarning("No media subtype in content-type '{0}'", cType.MediaType);
                            }
                        }
                        break;
                    case "date":
                        if (mail == null)
                        {
                            break;
                        }

                        // An unparsable date becomes DateTime.MinValue instead of failing the
                        // header.
                        mail.Date = ConvertToDateTime(values[0]);
                        break;
                    case "message-id":
                        if (mail != null)
                        {
                            mail.MessageId = values[0];
                        }
                        break;
                    // Listed only to show they are ignored; they behave like any unlisted name.
                    case "mime-version":
                    case "sender":
                    case "received":
                    case "reply-to":
                        break;
                }
            }

            // Runs after the loop so it sees the final content type, content id and disposition
            // whatever order the headers came in.
            CheckContentDisposition(entity);
        }

        /// <summary>
        /// Gives a part that has a content-type name or a Content-ID an 'attachment' disposition
        /// when none was parsed, and copies that name into an empty disposition file name. An
        /// image/png part with only a Content-ID thus becomes an attachment without a file name.
        /// </summary>
        private static void CheckContentDisposition(IMimeEntity entity)
        {
            //Dies ist in bestimmten Fällen unzulässig, sollte aber zwecks Kompatibilität auf der sicheren Seite genauer betrachtet werden.

            // Ohne content-type soll alles bleiben wie es ist.
            if (entity.ContentType == null)
            {
                return;
            }

            // Falls Text, soll nichts verändert werden
            if (entity.IsText)
            {
                return;
            }

            string name = entity.ContentType.Name;
            if (!string.IsNullOrEmpty(name) || !string.IsNullOrEmpty(entity.ContentId))
            {
                // Falls es einen Namen oder eine Content-Id, aber keine disposition gibt, wird attachment draus gemacht
                ContentDisposition cDisp = entity.ContentDisposition;
                if (cDisp == null)
                {
                    string dispositionType = "attachment";
                    entity.ContentDisposition = cDisp = new ContentDisposition(dispositionType);
                }

                // An existing disposition file name is never overwritten.
                if (string.IsNullOrEmpty(cDisp.FileName) && !string.IsNullOrEmpty(name))
                {
                    cDisp.FileName = name;
                }
            }
        }

        /// <summary>
        /// Filled on first use from code page 28591 and used as the encoding whenever a content
        /// type names no charset or one that cannot be loaded.
        /// </summary>
        internal static Encoding StandardEncoding
        {
            get
            {
                if (standardEncoding == null)
                {
                    standardEncoding = Encoding.GetEncoding(28591);
                }

                return standardEncoding;
            }
        }

        /// <summary>
        /// Decodes encoded words first, then splits on commas outside quoted text. Empty pieces are skipped;
        /// unparseable ones are added as InvalidMailAddress.
        /// </summary>
        internal static void AddMailAddresses(string addresses, MailAddressCollection collection)
        {
            if (string.IsNullOrEmpty(addresses))
            {
                return;
            }

            // The whole list is decoded before it is split, so each piece is plain text when
            // parsed.
            string decAddr = MimeDecoder.Decode(addresses);
            if (decAddr != addresses)
            {
                addresses = decAddr;
            }
            
            string[] singleAddresses = SplitAddressList(addresses);
            foreach (string singleAddress in singleAddresses)
            {
                // Only a zero-length piece, as between two adjacent commas, gives null and is
                // skipped; a piece of blanks reaches MailAddress and, if rejected, is added as
                // InvalidMailAddress.
                MailAddress mailAddress = GetMailAddress(singleAddress);
                if (mailAddress != null)
                {
                    collection.Add(mailAddress);
                }
            }
        }

        /// <summary>
        /// Each stored value of a repeated To, Cc or Bcc field is parsed on its own; null or empty
        /// values are skipped.
        /// </summary>
        private static void AddMailAddresses(IEnumerable<string> addresses, MailAddressCollection collection)
        {
            foreach (string address in addresses)
            {
                if (!string.IsNullOrEmpty(address))
                {
                    AddMailAddresses(address, collection);
                }
            }
        }

        /// <summary>
        /// Splits at commas outside double quotes and returns pieces untrimmed; inside quotes a
        /// backslash skips the next character, so an escaped quote does not end the quoted part.
        /// '"Doe, J" &lt;j@x&gt;, k@y' gives '"Doe, J" &lt;j@x&gt;' and ' k@y'.
        /// </summary>
        private static string[] SplitAddressList(string addresses)
        {
            List<string> result = new List<string>();
            bool inQuotes = false;
            int start = 0;
            for (int i = 0; i < addresses.Length; i++)
            {
                char c = addresses[i];
                if (c == '\\' && inQuotes)
                {
                    i++;
                }
                else if (c == '"')
                {
                    inQuotes = !inQuotes;
                }
                else if (c == ',' && !inQuotes)
                {
                    result.Add(addresses.Substring(start, i - start));
                    start = i + 1;
                }
            }

            // The text after the last comma is always added, so a trailing comma yields an empty
            // last piece and the result is never empty.
            result.Add(addresses.Substring(start));
            return result.ToArray();
        }

        /// <summary>
        /// Builds the entity tree in one pass. After the top header, each line is a start
        /// delimiter, which adds a child to the entity owning that boundary and reads the child's
        /// header; an end delimiter, which makes the owner current again; or content for the
        /// current entity. A line counts as a delimiter only if the whole line equals one, ignoring
        /// case. Returns null when cancelled.
        /// </summary>
        private static MimeMail ProcessMail(StreamReader reader, CancelDelegate cancelCallback)
        {
            Dictionary<string, MimeEntity> allStartBoundaries = new Dictionary<string, MimeEntity>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, MimeEntity> allEndBoundaries = new Dictionary<string, MimeEntity>(StringComparer.OrdinalIgnoreCase);

            string currentLine;

            MimeMail message = new MimeMail();
            LoadHeader(reader, message);
            // Registered straight after the header so the body's first delimiter is recognized.
            AddBoundary(message, allStartBoundaries, allEndBoundaries);

            TransferEncoding transferEncoding = message.TransferEncoding;
            MimeEntity currentEntity = message;
            // Opened at once because content can follow the top header before any delimiter, as in
            // a single-part mail.
            Stream currentStream = message.GetContentStream();

            int linesCount = 0;
            while ((currentLine = reader.ReadLine()) != null)
            {
                // Cancellation is polled every 1000 lines, not on each line; a cancelled parse
                // disposes the partial mail.
                if (++linesCount % 1000 == 0)
                {
                    if (cancelCallback())
                    {
                        message.Dispose();
                        return null;
                    }
                }

                MimeEntity foundEntity;
                if (allStartBoundaries.TryGetValue(currentLine, out foundEntity))
                {
                    // LoadHeader consumes the part's header lines from the same reader, so the
                    // loop resumes at the part's first content line; its boundary is registered
                    // next so nested parts are found.
                    currentEntity = foundEntity.AddChild();
                    LoadHeader(reader, currentEntity);
                    AddBoundary(currentEntity, allStartBoundaries, allEndBoundaries);
                    transferEncoding = currentEntity.TransferEncoding;
                    // Clearing the stream makes the next content line open the new part's stream,
                    // so a part without content lines never requests one.
                    currentStream = null;
                }
                else if (allEndBoundaries.TryGetValue(currentLine, out foundEntity))
                {
                    // Lines after a closing delimiter go to the owning entity's stream, decoded
                    // with that entity's transfer encoding.
                    currentEntity = foundEntity;
                    transferEncoding = currentEntity.TransferEncoding;
                    currentStream = null;
                }
                else
                {
                    if (currentStream == null)
                    {
                        currentStream = currentEntity.GetContentStream();
                    }

                    byte[] bytes;

                    switch (transferEncoding)
                    {
                        case TransferEncoding.Base64:
                            try
                            {
                                // Each line is decoded on its own; a line that is not valid Base64
                                // by itself, for instance one whose length is not a multiple of
                                // four, is traced and its data dropped.
                                bytes = Convert.FromBase64String(currentLine);
                                currentStream.Write(bytes, 0, bytes.Length);
                            }
                            catch (FormatException ex)
                            {
                                Trace.TraceError("Zeile '{0}' enthält ungültige Zeichen: {1}", currentLine, ex.Message);
                            }

                            break;

                        case TransferEncoding.QuotedPrintable:
                            if (currentLine.EndsWith("="))
                            {
                                QuotedPrintable.DecodeLine(currentLine.Substring(0, currentLine.Length - 1), currentStream);
                                // zusammengestückelte Zeilen sind eine Zeile
                            }
                            else
                            {
                                // Only lines without a trailing '=' end a decoded line, so CR LF
                                // is written here and not after soft breaks.
                                QuotedPrintable.DecodeLine(currentLine, currentStream);
                                currentStream.WriteByte((byte)13);
                                currentStream.WriteByte((byte)10);
                            }
                            break;

                        // Unknown, 7bit, 8bit (mapped to SevenBit) and unsupported encodings are
                        // copied as read, each line followed by CR LF, so the last line also ends
                        // in CR LF.
                        case TransferEncoding.Unknown:
                        case TransferEncoding.SevenBit:
                        default:
                            bytes = FullASCIIEncoding.Instance.GetBytes(currentLine);
                            // always decode with 7-bit-clean ASCII-charset, as the inital stream is decoded with iso-8859-1
                            currentStream.Write(bytes, 0, bytes.Length);
                            currentStream.WriteByte((byte)13);
                            currentStream.WriteByte((byte)10);
                            break;
                    }
                }
            }

            message.RemoveEmptyEntities();
            message.CloseContentStream();
            return message;
        }

        /// <summary>
        /// Decodes with the given encoding, or UTF-8 when none is given, sizing the char array with
        /// GetCharCount first; null bytes give null.
        /// </summary>
        private static string DecodeByteArryToString(byte[] byteArray, Encoding byteEncoding)
        {
            if (byteArray == null)
            {
                return null;
            }

            Decoder decoder;
            if (byteEncoding == null)
            {
                decoder = Encoding.UTF8.GetDecoder();
            }
            else
            {
                decoder = byteEncoding.GetDecoder();
            }
            char[] charArray = new char[decoder.GetCharCount(byteArray, 0, byteArray.Length)];
            decoder.GetChars(byteArray, 0, byteArray.Length, charArray, 0);
            return new string(charArray);
        }

        /// <summary>
        /// Splits a raw field at its first colon into trimmed name and value, so 'Subject:  Hi '
        /// gives 'Subject' and 'Hi'. A missing colon, a colon in front, or an empty name or value
        /// is traced and returns false. NameValueCollection.Add appends, so repeated fields such as
        /// Received keep every value.
        /// </summary>
        private static bool AddHeaderField(string headerField, System.Collections.Specialized.NameValueCollection header)
        {
            int colonIdx = headerField.IndexOf(':');
            if (colonIdx < 1)
            {
                Trace.TraceWarning("Header separator ':' missing in header field '{0}'", headerField);
                return false;
            }

            string _headerEntry = headerField.Substring(0, colonIdx).Trim();
            string _headerValue = headerField.Substring(colonIdx + 1).Trim();
            if (string.IsNullOrEmpty(_headerEntry) || string.IsNullOrEmpty(_headerValue))
            {
                Trace.TraceWarning("Empty header field or value: '{0}', '{1}'", _headerEntry, _headerValue);
                return false;
            }

            header.Add(_headerEntry, _headerValue);
            return true;
        }

        /// <summary>
        /// For a creation-date, modification-date or read-date parameter with exactly one '=', a
        /// '+0000' or '-0000' in the value is replaced throughout the string by '+0100' or '-0100';
        /// any other input comes back unchanged.
        /// </summary>
        private static string CheckForRFC822Date(string dateString)
        {
            if (!string.IsNullOrEmpty(dateString))
            {
                string[] pars = dateString.Split(new char[] { '=' });
                if (pars.GetLength(0) == 2)
                {
                    if (string.Compare(pars[0], "creation-date", StringComparison.OrdinalIgnoreCase) == 0 ||
                         string.Compare(pars[0], "modification-date", StringComparison.OrdinalIgnoreCase) == 0 ||
                         string.Compare(pars[0], "read-date", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (pars[1].Contains("+0000"))
                        {
                            return dateString.Replace("+0000", "+0100");
                        }
                        else if (pars[1].Contains("-0000"))
                        {
                            return dateString.Replace("-0000", "-0100");
                        }
                    }
                }
            }
            return dateString;
        }

        /// <summary>
        /// Returns false at end of input and for a line holding only '.', leaving response null or
        /// '.'; otherwise one leading dot is removed, so '..x' becomes '.x'.
        /// </summary>
        private static bool ReadMultiLine(TextReader reader, out string response)
        {
            response = reader.ReadLine();

            // falls transmission channel verlassen wurde o.ä.
            if (response == null)
            {
                Trace.TraceError("Das Streamende wurde erreicht.");
                return false;
            }

            // RFC 821, section 4.5.2. TRANSPARENCY
            if (response.Length > 0 && response[0] == '.')
            {
                if (response == ".")
                {
                    return false;
                }
                else
                {
                    response = response.Substring(1, response.Length - 1);
                }
            }
            return true;
        }

        /// <summary>
        /// Parses a content-type value, falling back to a hand-made split when ContentType rejects
        /// it and to application/octet-stream when that fails too. Empty input returns null with
        /// the default encoding. The encoding comes from the charset parameter, or the default when
        /// it is missing or cannot be loaded.
        /// </summary>
        private static ContentType GetContentType(string contentType, out Encoding encoding)
        {
            if (string.IsNullOrEmpty(contentType))
            {
                encoding = StandardEncoding;
                return null;
            }

            contentType = contentType.Trim();

            ContentType retVal;
            try
            {
                retVal = new ContentType(contentType);
                // The name parameter is passed through MimeDecoder.Decode so attachments get a
                // readable name.
                retVal.Name = MimeDecoder.Decode(retVal.Name);
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Invalid content-type '{0}: {1}'. Trying to parse it.", contentType, ex.Message);
                retVal = null;
            }

            if (retVal == null)
            {
                try
                {
                    // Fallback: each ';' piece without '=' starts a new ContentType, replacing any
                    // built before; 'key=value' pieces add a parameter with blanks and double
                    // quotes trimmed, so 'text/plain; foo= "x"' gives text/plain with foo set to
                    // x. A parameter before any type stops the loop, and an exception keeps
                    // whatever was built, possibly null.
                    string[] typeParts = contentType.Split(new char[]{ ';' });
                    foreach (string typePart in typeParts)
                    {
                        if (!string.IsNullOrEmpty(typePart))
                        {
                            string[] parameters = typePart.Split(new char[] { '=' }, 2);
                            if (parameters.Length == 1)
                            {
                                retVal = new ContentType(parameters[0].Trim());
                            }
                            else if (retVal != null)
                            {
                                retVal.Parameters.Add(parameters[0].Trim(), parameters[1].Trim(new char[] { ' ', '"' }));
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Can't parse contenttype, giving up. {0}", ex.Message);
                }
            }

            if (retVal == null)
            {
                retVal = new ContentType("application/octet-stream");
            }

            if (string.IsNullOrEmpty(retVal.CharSet))
            {
                encoding = StandardEncoding;
            }
            else
            {
                try
                {
                    // Encoding.GetEncoding throws for names it does not know; that case is traced
                    // and uses the default.
                    encoding = Encoding.GetEncoding(retVal.CharSet);
                }
                catch
                {
                    Trace.TraceWarning("Can't get encoding {0}, using iso-8859-1.", retVal.CharSet);
                    encoding = StandardEncoding;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Maps the trimmed, lower-cased value to what ProcessMail decodes: 7bit and 8bit both
        /// become SevenBit and are copied verbatim; binary and any other value are traced and
        /// become Unknown, which ProcessMail also copies verbatim.
        /// </summary>
        private static TransferEncoding GetTransferEncoding(string transferEncoding)
        {
            if (string.IsNullOrEmpty(transferEncoding))
            {
                return TransferEncoding.Unknown;
            }

            switch (transferEncoding.Trim().ToLowerInvariant())
            {
                case "7bit":
                case "8bit":
                    return TransferEncoding.SevenBit;

                case "quoted-printable":
                    return TransferEncoding.QuotedPrintable;

                case "base64":
                    return TransferEncoding.Base64;

                case "binary":
                default:
                    Trace.TraceWarning("Not supported content-transfer-encoding: " + transferEncoding);
                    return TransferEncoding.Unknown;
            }
        }

#endregion
#region MimeMail Header
        public static bool LoadHeader(TextReader reader, IMimeEntity entity)
        {
            return LoadHeader(reader, entity, -1);
        }

        /// <summary>
        /// Reads lines up to the first empty one, unfolds continuation lines into single fields,
        /// stores each through AddHeaderField and then interprets them. Returns false without
        /// interpreting when input ends or a lone '.' line arrives first, or when abortAfterBytes
        /// is positive and the header lines exceed it; fields stored so far remain in Headers.
        /// ProcessMail ignores the result and reads on.
        /// </summary>
        internal static bool LoadHeader(TextReader reader, IMimeEntity entity, int abortAfterBytes)
        {
            string headerField = null;
            string curLine;
            int byteCount = 0;
            while (true)
            {
                if (!ReadMultiLine(reader, out curLine))
                {
                    Trace.TraceWarning("Incomplete header received.");
                    return false;
                }

                if (curLine.Length < 1)
                {
                    // Empty line (after a nonempty line) means end of header
                    if (headerField != null)
                    {
                        AddHeaderField(headerField, entity.Headers);
                    }

                    break;
                }
                else
                {
                    // Counts characters of the lines as read, after dot removal, not bytes; the
                    // blank end line adds nothing.
                    byteCount += curLine.Length;
                }

                // A line starting with whitespace continues the previous field; one that comes
                // before any field is traced and dropped.
                if (Char.IsWhiteSpace(curLine[0]))
                {
                    // continuation line
                    if (headerField == null)
                    {
                        Trace.TraceWarning("Email header starts with continuation line");
                        continue;
                    }

                    char lastChar = headerField[headerField.Length - 1];
                    // Pieces are joined with a space unless the field already ends in whitespace
                    // or '='; the '=' case joins encoded words directly, so '=?utf-8?Q?a?='
                    // continued by '=?utf-8?Q?b?=' becomes one run without a space.
                    if (char.IsWhiteSpace(lastChar) || lastChar == '=')
                    {
                        headerField += curLine.TrimStart();
                    }
                    else
                    {
                        headerField += " " + curLine.TrimStart();
                    }
                }
                else if (headerField == null)
                {
                    // first line, no continuation
                    headerField = curLine;
                }
                else
                {
                    // new Entry in continuation
                    AddHeaderField(headerField, entity.Headers);
                    // A new field name means the previous field is complete; the last field is
                    // stored only when the blank line is reached.
                    headerField = curLine;
                }

                // Checked after the line is taken in, so the field still being assembled is
                // dropped on abort and InterpretHeaders is skipped.
                if (abortAfterBytes > 0 && byteCount > abortAfterBytes)
                {
                    // Header is longer than allowed, the rest is ignored
                    return false;
                }
            }

            InterpretHeaders(entity);

            return true;
        }

        /// <summary>
        /// Reads only the header of a mail file, stopping once more than 10240 characters of header
        /// lines have been read, and returns the decoded Subject; returns null when the header is
        /// longer or incomplete.
        /// </summary>
        public static string LoadSubject(string fileName)
        {
            using (StreamReader stream = new StreamReader(fileName, FullASCIIEncoding.Instance))
            using (MimeMail mail = new MimeMail())
            {
                if (LoadHeader(stream, mail, 10240))
                {
                    return mail.Subject;
                }
            }
            return null;
        }
#endregion
    }

    /// <summary>
    /// Mail attachment backed by a file that is deleted when the attachment is disposed or, failing
    /// that, finalized.
    /// </summary>
    [DebuggerDisplay("{Name} {ContentId} {ContentType}")]
    public class TempMailAttachment : Attachment
    {
        private readonly string fileName;

        /// <summary>
        /// A null content type is replaced by a default ContentType before the base constructor
        /// sees it; an empty file name ends in ArgumentException, and an empty content id leaves
        /// ContentId untouched.
        /// </summary>
        public TempMailAttachment(string fileName, ContentType contentType, string contentId) :
            base (fileName, contentType ?? new ContentType()) 
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "fileName");
            }

            this.fileName = fileName;

            if (!string.IsNullOrEmpty(contentId))
            {
                this.ContentId = contentId;
            }
        }

        /// <summary>
        /// Copies type, size, inline flag and the three dates one by one onto the attachment's own
        /// ContentDisposition, leaving its file name alone; a setter that throws is traced, later
        /// fields are skipped and construction still succeeds.
        /// </summary>
        public TempMailAttachment(string fileName, ContentType contentType, string contentId, ContentDisposition disposition) :
            this(fileName, contentType, contentId)
        {
            if (disposition != null)
            {
                try
                {
                    ContentDisposition.DispositionType = disposition.DispositionType;
                    ContentDisposition.Size = disposition.Size;
                    ContentDisposition.Inline = disposition.Inline;

                    ContentDisposition.CreationDate = disposition.CreationDate;
                    ContentDisposition.ModificationDate = disposition.ModificationDate;
                    ContentDisposition.ReadDate = disposition.ReadDate;
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Content-disposition des Anhangs konnte nicht festgelegt werden: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Lets the finalizer delete the file when Dispose was never called explicitly.
        /// </summary>
        ~TempMailAttachment()
        {
            this.Dispose(false);
        }

        public string FileName
        {
            get
            {
                return this.fileName;
            }
        }

        /// <summary>
        /// Releases the base attachment first, then deletes the file if it still exists.
        /// Finalization is suppressed only when explicit disposal actually removed the file, so a
        /// failed delete is tried again by the finalizer.
        /// </summary>
        protected override void  Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!string.IsNullOrEmpty(fileName))
            {
                if (File.Exists(fileName))
                {
                    if (Vallalia.IO.Path.TryDeleteFile(fileName, true))
                    {
                        if (disposing)
                        {
                            GC.SuppressFinalize(this);
                        }
                    }
                }
            }
        }
    }
}
