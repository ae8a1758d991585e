using System;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Writes a new mail as an unsent draft (.eml, "X-Unsent: 1") and opens it with the program that the
    /// system has for .eml files, which shows it for editing and sending.
    /// </summary>
    internal static class MailDraft
    {
        internal static string Open(string from, string to, string cc, string bcc, string subject, string body, bool bodyIsHtml,
            string[] fileNames, string[] displayNames, bool important)
        {
            string dir = Path.Combine(Path.GetTempPath(), "VallaliaMail", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);

            using (MailMessage message = new MailMessage())
            {
                // guess: an unsent draft needs a sender only for the file; the mail program puts in its account
                message.From = new MailAddress(string.IsNullOrEmpty(from) ? Environment.UserName + "@localhost" : from);
                if (!string.IsNullOrEmpty(to)) message.To.Add(to.Replace(';', ','));
                if (!string.IsNullOrEmpty(cc)) message.CC.Add(cc.Replace(';', ','));
                if (!string.IsNullOrEmpty(bcc)) message.Bcc.Add(bcc.Replace(';', ','));
                message.Subject = subject ?? string.Empty;
                message.Body = body ?? string.Empty;
                message.IsBodyHtml = bodyIsHtml;
                message.Headers.Add("X-Unsent", "1");
                if (important) message.Priority = MailPriority.High;

                if (fileNames != null)
                {
                    for (int i = 0; i < fileNames.Length; i++)
                    {
                        if (string.IsNullOrEmpty(fileNames[i])) continue;
                        Attachment att = new Attachment(fileNames[i]);
                        if (displayNames != null && i < displayNames.Length && !string.IsNullOrEmpty(displayNames[i]))
                            att.Name = displayNames[i];
                        message.Attachments.Add(att);
                    }
                }

                using (SmtpClient client = new SmtpClient())
                {
                    client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    client.PickupDirectoryLocation = dir;
                    client.Send(message);
                }
            }

            string file = Directory.GetFiles(dir, "*.eml")[0];
            Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
            return file;
        }
    }
}
