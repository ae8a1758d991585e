using System;
using System.IO;
using System.Threading;
using Vallalia.ApplicationServices;
using Vallalia.Interop.Kanzleiorganisation;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Interop
{
    /// <summary>A mail job hands its attachment to the mail module, which opens a draft carrying it; once the module
    /// reports the mail done, the job's temporary attachment file is released.</summary>
    public class MailJobTests
    {
        [Fact]
        public void DraftCarriesTheAttachmentAndTheTempFileIsReleased()
        {
            // A stand-in for the desktop's opener records which file it was asked to open.
            string bin = Path.Combine(Path.GetTempPath(), "mailjob_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(bin);
            string opened = Path.Combine(bin, "opened.txt");
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
            using (var chmod = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "+x \"" + Path.Combine(bin, "xdg-open") + "\"") { UseShellExecute = false }))
                chmod.WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                string file = Path.GetTempFileName();
                File.WriteAllText(file, "Bescheid 2025");
                var job = new MailJob(1, "10001", "mandant@example.org", null, null, "Ihr Bescheid", null);
                job.AttAttachment(new TempAttachment(new VorgangAttachment { Id = 3, Name = "bescheid.txt" }, file));
                MailCompletedEventArgs done = null;
                job.Completed += (s, e) => done = e;

                job.Start(new Mailversand("C:"));

                Assert.NotNull(done);
                Assert.Same(job, done.UserState);
                Assert.Null(done.Error);
                Assert.False(File.Exists(file));
                for (int i = 0; i < 100 && !File.Exists(opened); i++)
                    Thread.Sleep(100);
                string draft = File.ReadAllText(File.ReadAllText(opened).Trim());
                Assert.Contains("To: mandant@example.org", draft);
                Assert.Contains("Subject: Ihr Bescheid", draft);
                Assert.Contains("filename=\"" + Path.GetFileName(file) + "\"", draft);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
