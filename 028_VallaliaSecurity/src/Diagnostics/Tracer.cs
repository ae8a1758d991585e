using System;
using System.Diagnostics;

namespace Vallalia.Security.Diagnostics
{
    public static class Tracer
    {
        private static TraceSource source = null;

        /// <summary>
        /// Traces a string with information. Uses the trace listeners that are configured
        /// for the TraceSource "VallaliaAuthTraceSource" in the web.config or app.config of the application.
        /// </summary>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An object array containing zero or more objects to format.</param>
        public static void TraceInformation(string format, params object[] args)
        {
            // Each call takes one snapshot of the property so the null check and the trace use the
            // same instance.
            TraceSource s = AuthSource;
            if (s == null)
                Trace.TraceInformation(format, args);
            else
                s.TraceEvent(TraceEventType.Information, 0, format, args);
        }

        /// <summary>
        /// Traces a string with warning information. Uses the trace listeners that are configured
        /// for the TraceSource "VallaliaAuthTraceSource" in the web.config or app.config of the application.
        /// </summary>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An object array containing zero or more objects to format.</param>
        public static void TraceWarning(string format, params object[] args)
        {
            TraceSource s = AuthSource;
            if (s == null)
            {
                Trace.TraceWarning(format, args);
                // Warnings and errors are flushed at once so they reach the listeners even if the
                // process ends soon after; information and verbose traces are not flushed.
                Trace.Flush();
            }
            else
            {
                s.TraceEvent(TraceEventType.Warning, 0, format, args);
                s.Flush();
            }
        }

        /// <summary>
        /// Traces a string with error information. Uses the trace listeners that are configured
        /// for the TraceSource "VallaliaAuthTraceSource" in the web.config or app.config of the application.
        /// </summary>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An object array containing zero or more objects to format.</param>
        public static void TraceError(string format, params object[] args)
        {
            TraceSource s = AuthSource;
            if (s == null)
            {
                Trace.TraceError(format, args);
                Trace.Flush();
            }
            else
            {
                s.TraceEvent(TraceEventType.Error, 0, format, args);
                s.Flush();
            }
        }

        /// <summary>
        /// Traces a verbose string with information. Uses the trace listeners that are configured
        /// for the TraceSource "VallaliaAuthTraceSource" in the web.config or app.config of the application.
        /// </summary>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An object array containing zero or more objects to format.</param>
        public static void TraceVerbose(string format, params object[] args)
        {
            TraceSource s = AuthSource;
            // Without a configured source, verbose messages fall back to information level, since
            // standard tracing has no verbose method.
            if (s == null)
                Trace.TraceInformation(format, args);
            else
                s.TraceEvent(TraceEventType.Verbose, 0, format, args);
        }

        /// <summary>Die Quelle der Ablaufverfolgung (null, wenn der Host keine hinterlegt hat).</summary>
        public static TraceSource TraceSource
        {
            get { return AuthSource; }
        }

        /// <summary>
        /// The trace source is read from the AppDomain data slot "VallaliaAuthTraceSource", so the
        /// host must store a TraceSource there; a missing slot or an object of another type yields
        /// null.
        /// </summary>
        private static TraceSource AuthSource
        {
            get
            {
                // Only a found source is cached, so a null result is looked up again on every call
                // and a source stored later is still picked up; once cached, a newer slot value is
                // ignored.
                if (source == null)
                {
                    source = AppDomain.CurrentDomain.GetData("VallaliaAuthTraceSource") as TraceSource;
                }

                return source;
            }
        }
    }
}
