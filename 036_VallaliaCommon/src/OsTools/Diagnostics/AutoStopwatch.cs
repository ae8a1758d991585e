using System;
using System.Diagnostics;
using System.Globalization;

namespace Vallalia.Common.OsTools.Diagnostics
{
    /// <summary>
    /// Times a block (using): on Dispose, writes the caller's type, the name of the block and the elapsed milliseconds
    /// to the trace when the time reached the threshold (ms).
    /// </summary>
    public sealed class AutoStopwatch : IDisposable
    {
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private readonly object caller;
        private readonly long threshold;
        private readonly string format;
        private readonly object[] args;

        public AutoStopwatch(object caller, long threshold = 0, string format = null, params object[] args)
        {
            this.caller = caller;
            this.threshold = threshold;
            this.format = format ?? DiagnosticsExtensions.CallingMethod();
            this.args = args;
        }

        public void Dispose()
        {
            stopwatch.Stop();
            long elapsed = stopwatch.ElapsedMilliseconds;
            if (elapsed < threshold)
            {
                return;
            }
            string name = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}: {2} ms",
                caller == null ? "?" : caller.GetType().Name, name, elapsed));
        }
    }
}
