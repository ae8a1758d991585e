using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Vallalia.Environments;

public static class ExceptionExtensions
{
    /// <summary>
    /// Writes an exception that no caller handled to the trace and to the environment's logger;
    /// <paramref name="source"/> names where it was caught.
    /// </summary>
    public static void LogUnhandledException(this Exception exception, string source)
    {
        if (exception == null) return;

        Trace.TraceError($"{source}: {exception}");
        VallaliaEnvironment.CreateLogger(typeof(ExceptionExtensions)).LogCritical(exception, "{0}: unbehandelte Ausnahme", source);
    }
}
