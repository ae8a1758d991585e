using System;
using System.IO;
using System.Linq;
using Vallalia.Net.Mail;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class MimeMailLoaderTests
    {
        [Fact]
        public void EmlFileGivesHeadersBodyAndAttachment()
        {
            var file = Path.Combine(Path.GetTempPath(), "vallalia-mail-" + Guid.NewGuid() + ".eml");
            File.WriteAllText(file, string.Join("\r\n",
                "From: =?iso-8859-1?Q?J=FCrgen_M=FCller?= <juergen@example.org>",
                "To: kanzlei@example.org, \"Anna Schmitt\" <anna@example.org>",
                "Subject: =?utf-8?B?R3LDvMOfZSBhdXMg?=",
                " =?utf-8?B?S8O2bG4=?=",
                "Date: Tue, 01 Jul 2025 10:00:00 +0200",
                "MIME-Version: 1.0",
                "Content-Type: multipart/mixed; boundary=\"XYZ\"",
                "",
                "--XYZ",
                "Content-Type: text/plain; charset=iso-8859-1",
                "Content-Transfer-Encoding: quoted-printable",
                "",
                "anbei der Bescheid f=FCr 2024, den wir=",
                " erhalten haben.",
                "--XYZ",
                "Content-Type: application/pdf; name=\"Bescheid.pdf\"",
                "Content-Transfer-Encoding: base64",
                "Content-Disposition: attachment; filename=\"Bescheid.pdf\"",
                "",
                "JVBERi0xLjQK",
                "--XYZ--",
                ""), System.Text.Encoding.ASCII);
            try
            {
                using (var message = MimeMailLoader.ParseFile(file))
                {
                    Assert.Equal("Grüße aus Köln", message.Subject);
                    Assert.Equal("Jürgen Müller", message.From.DisplayName);
                    Assert.Equal(new[] { "kanzlei@example.org", "anna@example.org" }, message.To.Select(a => a.Address).ToArray());
                    Assert.Contains("anbei der Bescheid für 2024, den wir erhalten haben.", message.Body);
                    Assert.False(message.IsBodyHtml);

                    var attachment = Assert.Single(message.Attachments);
                    Assert.Equal("Bescheid.pdf", attachment.Name);
                    using (var reader = new StreamReader(attachment.ContentStream))
                        Assert.StartsWith("%PDF-1.4", reader.ReadToEnd());
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AMalformedContentDispositionIsPassedOverAndTheAttachmentKept()
        {
            var file = Path.Combine(Path.GetTempPath(), "vallalia-mail-" + Guid.NewGuid() + ".eml");
            File.WriteAllText(file, string.Join("\r\n",
                "From: juergen@example.org",
                "Subject: Mahnung",
                "MIME-Version: 1.0",
                "Content-Type: multipart/mixed; boundary=\"XYZ\"",
                "",
                "--XYZ",
                "Content-Type: text/plain",
                "",
                "anbei",
                "--XYZ",
                "Content-Type: application/pdf; name=\"Mahnung.pdf\"",
                "Content-Transfer-Encoding: base64",
                "Content-Disposition: attachment; filename=\"Mahnung.pdf",
                "",
                "JVBERi0xLjQK",
                "--XYZ--",
                ""), System.Text.Encoding.ASCII);
            try
            {
                // the unclosed quote makes MimeHelper throw its FormatException, which the loader passes over
                using (var message = MimeMailLoader.ParseFile(file))
                    Assert.Equal("Mahnung.pdf", Assert.Single(message.Attachments).Name);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AQuotedDisplayNameWithACommaGivesOneRecipient()
        {
            var file = Path.Combine(Path.GetTempPath(), "vallalia-mail-" + Guid.NewGuid() + ".eml");
            File.WriteAllText(file, string.Join("\r\n",
                "From: juergen@example.org",
                "To: \"Schmitt, Anna\" <anna@example.org>, kanzlei@example.org",
                "Subject: Termin",
                "",
                "Guten Tag",
                ""), System.Text.Encoding.ASCII);
            try
            {
                using (var message = MimeMailLoader.ParseFile(file))
                {
                    Assert.Equal(new[] { "anna@example.org", "kanzlei@example.org" }, message.To.Select(a => a.Address).ToArray());
                    Assert.Equal("Schmitt, Anna", message.To[0].DisplayName);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
