/*
 * Diagnostic helpers for turning exceptions into readable text, writing them to the trace log,
 * parsing version strings with fallbacks and naming a method further up the call stack. Formatted
 * and the tracing overloads share a recursive formatter that adds OleDb error details when present
 * and nests every inner exception below its outer one.
 */
using System;
using System.Data.OleDb;
using System.Diagnostics;
using System.Text;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Diagnostics
{
    public static class DiagnosticsExtensions
    {
        public static string Formatted(this Exception exception)
        {
            return TraceException(exception);
        }

        /// <summary>
        /// Sections appear in this order: type, message, optional OleDb details, stack trace, then
        /// the inner exception formatted by the same method, so a chain of three exceptions gives
        /// three nested blocks.
        /// </summary>
        private static string TraceException(Exception exception)
        {
            var sb2 = new StringBuilder();
            sb2.AppendLine("-- Type --");
            sb2.AppendLine(exception.GetType().ToString());
            sb2.AppendLine("-- Message --");
            sb2.AppendLine(exception.Message);
            var oleEx = exception as OleDbException;

            // ReSharper disable once UseNullPropagation
            if (oleEx != null)
            {
                sb2.AppendLine("-- OleDb-Details --");
                sb2.AppendLine("ErrorCode: " + oleEx.ErrorCode);
                // Each OleDb error gets its own block with its index, message, native code, source
                // and SQL state.
                for (var i = 0; i < oleEx.Errors.Count; i++)
                {
                    sb2.AppendLine(
                        "Index #" + i + "\n" +
                        "Message: " + oleEx.Errors[i].Message + "\n" +
                        "Native: " + oleEx.Errors[i].NativeError + "\n" +
                        "Source: " + oleEx.Errors[i].Source + "\n" +
                        "SQL: " + oleEx.Errors[i].SQLState + "\n"
                        );
                }
            }
            sb2.AppendLine("-- StackTrace --");
            sb2.AppendLine(exception.StackTrace);
            if (exception.InnerException == null)
                return sb2.ToString();
            sb2.AppendLine("== InnerException ==");
            sb2.AppendLine(TraceException(exception.InnerException));
            return sb2.ToString();
        }

        [PublicAPI]
        public static void TraceException(this Trace trace, object caller, string functionName, Exception exception)
        {
            TraceException(caller, functionName, exception);
        }

        [PublicAPI]
        public static void TraceException(object caller, string functionName, Exception exception)
        {
            // Writes a single TraceError entry whose header names the exception type and caller
            // type, using "Static call" when caller is null.
            Trace.TraceError($"{exception.GetType()} in {caller?.GetType().ToString() ?? "Static call"}:{functionName}\n{TraceException(exception)}");
        }

        [PublicAPI]
        public static Version SafeVersion(this string versionString, string defaultVersion = null)
        {
            try
            {
                return new Version(versionString);
            }
            catch
            {
                try
                {
                    return new Version(string.IsNullOrEmpty(defaultVersion) ? "1.0.0.0" : defaultVersion);
                }
                catch
                {
                    return new Version();
                }
            }
        }

        /// <summary>
        /// Liefert den Namen der Methode, die die Methode, die CallingMethod aufruft
        /// </summary>
        /// <param name="depth">Anzahl der zu durchlaufenden Methoden-Calls (repeasted call)</param>
        /// <returns>Methodenname</returns>
        [PublicAPI]
        public static string CallingMethod(int depth = 2)
        {
            if (depth < 2)
            {
                throw new ArgumentOutOfRangeException(nameof(depth), "Min 2");
            }
            // Frame 0 is CallingMethod itself and frame 1 its caller, so the default depth 2 names
            // the method that called the caller.
            var frames = new StackTrace().GetFrames();
            if (frames == null)
            {
                return "?";
            }

            // A depth beyond the stack returns "??", while a missing frame array returns "?".
            var stackFrame = frames.Length > depth ? frames[depth] : null;
            if (stackFrame == null)
            {
                return "??";
            }
            var info = stackFrame.GetMethod();
            return (info.DeclaringType?.Name ?? "???" ) + "." + info.Name;
        }
    }
}
