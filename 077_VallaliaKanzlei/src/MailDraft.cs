using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Writes a new mail as an unsent draft (.eml with "X-Unsent: 1", MIME multipart with the attachments) and
    /// opens it with the program that the system has for .eml files, which shows it for editing and sending.
    /// </summary>
    /// <remarks>
    /// The MIME text is written here: SmtpClient's pickup directory refuses a mail without recipients on
    /// .NET Framework, and a new mail from a letter has none yet.
    /// </remarks>
    internal static class MailDraft
    {
        internal static string Open(string from, string to, string cc, string bcc, string subject, string body, bool bodyIsHtml,
            string[] fileNames, string[] displayNames, bool important)
        {
            string file = Write(from, to, cc, bcc, subject, body, bodyIsHtml, fileNames, displayNames, important);
            Show(file);
            return file;
        }

        /// <summary>
        /// Opens the draft with the program for .eml files; on Unix through xdg-open, since Mono's shell execute
        /// refuses a file without the execute bit ("Access denied") instead of handing it to the desktop.
        /// </summary>
        internal static void Show(string file)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + file + "\"") { UseShellExecute = false });
            else
                Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
        }

        private static string Write(string from, string to, string cc, string bcc, string subject, string body, bool bodyIsHtml,
            string[] fileNames, string[] displayNames, bool important)
        {
            string boundary = "----=_Part_" + Guid.NewGuid().ToString("N");
            StringBuilder mail = new StringBuilder();
            AddHeader(mail, "From", from);
            AddHeader(mail, "To", to);
            AddHeader(mail, "Cc", cc);
            AddHeader(mail, "Bcc", bcc);
            mail.Append("Subject: ").Append(Encode(subject ?? string.Empty)).Append("\r\n");
            mail.Append("Date: ").Append(DateTime.Now.ToString("ddd, dd MMM yyyy HH:mm:ss ", System.Globalization.CultureInfo.InvariantCulture))
                .Append(DateTime.Now.ToString("zzz").Replace(":", string.Empty)).Append("\r\n");
            mail.Append("X-Unsent: 1\r\n");
            if (important) mail.Append("X-Priority: 1\r\nImportance: High\r\n");
            mail.Append("MIME-Version: 1.0\r\n");
            mail.Append("Content-Type: multipart/mixed; boundary=\"").Append(boundary).Append("\"\r\n\r\n");

            mail.Append("--").Append(boundary).Append("\r\n");
            mail.Append("Content-Type: ").Append(bodyIsHtml ? "text/html" : "text/plain").Append("; charset=utf-8\r\n");
            mail.Append("Content-Transfer-Encoding: base64\r\n\r\n");
            mail.Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(body ?? string.Empty), Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");

            if (fileNames != null)
            {
                for (int i = 0; i < fileNames.Length; i++)
                {
                    if (string.IsNullOrEmpty(fileNames[i])) continue;
                    string name = displayNames != null && i < displayNames.Length && !string.IsNullOrEmpty(displayNames[i])
                        ? displayNames[i] : Path.GetFileName(fileNames[i]);
                    mail.Append("--").Append(boundary).Append("\r\n");
                    mail.Append("Content-Type: application/octet-stream; name=\"").Append(Encode(name)).Append("\"\r\n");
                    mail.Append("Content-Transfer-Encoding: base64\r\n");
                    mail.Append("Content-Disposition: attachment; filename=\"").Append(Encode(name)).Append("\"\r\n\r\n");
                    mail.Append(Convert.ToBase64String(File.ReadAllBytes(fileNames[i]), Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");
                }
            }
            mail.Append("--").Append(boundary).Append("--\r\n");

            string dir = Path.Combine(Path.GetTempPath(), "VallaliaMail");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".eml");
            File.WriteAllText(file, mail.ToString(), Encoding.ASCII);
            return file;
        }

        private static void AddHeader(StringBuilder mail, string name, string addresses)
        {
            if (!string.IsNullOrEmpty(addresses))
                mail.Append(name).Append(": ").Append(Encode(addresses.Replace(';', ','))).Append("\r\n");
        }

        /// <summary>Plain ASCII stays; other text becomes an RFC 2047 encoded word.</summary>
        private static string Encode(string text)
        {
            foreach (char c in text)
            {
                if (c > 126 || c < 32)
                    return "=?utf-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) + "?=";
            }
            return text;
        }
    }
}
