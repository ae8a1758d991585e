using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows.Forms;
using Vallalia.ApplicationServices;
using Vallalia.Dts;
using Vallalia.Portal.Connection;
using Xunit;

namespace Vallalia.Tests.Dts
{
    /// <summary>
    /// The start of the document transfer (010_VallaliaDts/src/Program.cs) up to its window loop:
    /// the session comes from the environment, one window runs per session, and a later start of
    /// the same session forwards "show download window" to it.
    /// </summary>
    public class DtsStartTests
    {
        private const string AuthVar = "vallalia.dts\tAuthInfo";
        private const string WorkDirVar = "vallalia.dts\tWorkDir";
        private const string SdlwVar = "vallalia.dts\tSDLW";

        [Fact]
        public void StartReadsItsSessionAndASecondStartShowsTheDownloads()
        {
            var work = Path.Combine(Path.GetTempPath(), "dts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(work, "dts", "download", "steuerbescheide"));
            File.WriteAllText(Path.Combine(work, "dts", "download", "steuerbescheide", "bescheid.pdf"), "%PDF");
            try
            {
                var session = "sess-" + Guid.NewGuid().ToString("N");
                var auth = new AuthInfo { Kanzlei = "kanzlei1", Mandantnummer = "10001", SessionId = session };
                using (var ms = new MemoryStream())
                {
                    new DataContractJsonSerializer(typeof(AuthInfo)).WriteObject(ms, auth);
                    Environment.SetEnvironmentVariable(AuthVar, Convert.ToBase64String(ms.ToArray()));
                }
                Environment.SetEnvironmentVariable(WorkDirVar, work);
                Environment.SetEnvironmentVariable(SdlwVar, "0");

                var args = DtsArgs.FromEnvironment();
                Assert.Equal(session, args.AuthInfo.SessionId);
                Assert.Equal("kanzlei1", args.AuthInfo.Kanzlei);
                Assert.Equal(work, args.WorkingFolder);
                Assert.False(args.ShowDownloadWindow);
                // the session data is not left for child processes
                Assert.Null(Environment.GetEnvironmentVariable(AuthVar));
                Assert.Null(DtsArgs.FromEnvironment());

                // as in Program.Run the manager comes before any window, so no UI context is current yet
                var context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                try
                {
                    RunFirstAndSecond(args);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(context);
                }
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }

        private static void RunFirstAndSecond(DtsArgs args)
        {
            using (var first = new SingleInstanceManager(args.AuthInfo.SessionId))
            using (var main = new DTSMain(args.AuthInfo, args.WorkingFolder, args.DokPrefix, args.ShowDownloadWindow))
            {
                Assert.NotEqual(IntPtr.Zero, main.Handle);
                Assert.True(first.IsFirstInstance);
                first.ApplicationMessageReceived += main.OnAppMessageReceived;
                Assert.False(main.DownloadWindowShown);

                using (var second = new SingleInstanceManager(args.AuthInfo.SessionId))
                {
                    Assert.False(second.IsFirstInstance);
                    Assert.True(second.SendApplicationMessage(new ShowDownloadWindowMessage()));
                }
                // the message arrives through the window's UI thread
                for (var i = 0; i < 100 && !main.DownloadWindowShown; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.True(main.DownloadWindowShown);
            }
        }
    }
}
