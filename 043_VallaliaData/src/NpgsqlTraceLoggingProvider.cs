/*
 * Hands Npgsql a new NpgsqlTraceLogger for every logger name it requests.
 */
using Npgsql.Logging;

namespace Vallalia.Data
{
    internal class NpgsqlTraceLoggingProvider : INpgsqlLoggingProvider
    {
        public NpgsqlLogger CreateLogger(string name)
        {
            return new NpgsqlTraceLogger();
        }
    }
}
