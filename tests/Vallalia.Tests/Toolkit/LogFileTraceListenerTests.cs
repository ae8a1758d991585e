using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Vallalia.Diagnostics;
using Xunit;
using Path = System.IO.Path;

namespace Vallalia.Tests.Toolkit
{
    public class LogFileTraceListenerTests
    {
        [Fact]
        public void TraceEventsAreWrittenToTheLogFileWithTheirType()
        {
            var dir = Path.Combine(Path.GetTempPath(), "vallalia-log-" + Guid.NewGuid());
            try
            {
                string fileName;
                using (var listener = new LogFileTraceListener(dir, 120))
                {
                    listener.TraceEvent(null, "test", TraceEventType.Error, 1, "Dienst {0} fehlgeschlagen", "A");
                    listener.TraceEvent(null, "test", TraceEventType.Information, 2, "gestartet");
                    listener.Write("Teil 1, ");
                    listener.WriteLine("Teil 2");
                    listener.Write("offen");
                    listener.Flush();
                    fileName = listener.LogFile.FileName;
                    listener.Close();
                }

                Assert.Equal(dir, Path.GetDirectoryName(fileName));
                var lines = File.ReadAllLines(fileName);
                Assert.Equal(4, lines.Length);
                Assert.EndsWith("\tError\t" + Process.GetCurrentProcess().Id + "\tDienst A fehlgeschlagen", lines[0]);
                Assert.Contains("\tInfo\t", lines[1]);
                Assert.EndsWith("\tTeil 1, Teil 2", lines[2]);
                Assert.EndsWith("\toffen", lines[3]);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
