/*
 * Routes Npgsql driver log messages to System.Diagnostics.Trace. Error and Fatal go to TraceError,
 * Warn goes to TraceWarning, and Trace and every other level go to TraceInformation. An attached
 * exception is written as a second entry at the same level.
 */
using System;
using System.Diagnostics;
using Npgsql.Logging;

namespace Vallalia.Data
{
    internal class NpgsqlTraceLogger : NpgsqlLogger
    {
        public override bool IsEnabled(NpgsqlLogLevel level)
        {
            // Returning true for every level makes Npgsql pass on all messages, debug and trace
            // included, so any filtering is left to the Trace listeners.
            return true;
        }

        public override void Log(NpgsqlLogLevel level, int connectorId, string msg, Exception exception = null)
        {
            switch (level)
            {
                case NpgsqlLogLevel.Trace:
                    Trace.TraceInformation(msg);
                    if (exception != null)
                    {
                        Trace.TraceInformation(exception.ToString());
                    }
                    break;

                case NpgsqlLogLevel.Error:
                case NpgsqlLogLevel.Fatal:
                    Trace.TraceError(msg);
                    if (exception != null)
                    {
                        Trace.TraceError(exception.ToString());
                    }
                    break;

                case NpgsqlLogLevel.Warn:
                    Trace.TraceWarning(msg);
                    if (exception != null)
                    {
                        Trace.TraceWarning(exception.ToString());
                    }
                    break;

                default:
                    Trace.TraceInformation(msg);
                    if (exception != null)
                    {
                        Trace.TraceInformation(exception.ToString());
                    }
                    break;
            }
        }
    }
}
