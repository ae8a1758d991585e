using System;
using System.Diagnostics;

namespace Vallalia.Diagnostics
{
	/// <summary>
	/// Ablaufverfolgung der Anmeldung (aus den Aufrufern UserAgent, AuthServerClient,
	/// MandFinder und AspMandantAuthenticator geschrieben).
	/// </summary>
	public static class AuthTrace
	{
		private static readonly TraceSource traceSource = new TraceSource("Vallalia.Security", SourceLevels.Warning);

		/// <summary>Die Quelle der Ablaufverfolgung.</summary>
		public static TraceSource TraceSource
		{
			get { return traceSource; }
		}

		public static void TraceError(string format, params object[] args)
		{
			traceSource.TraceEvent(TraceEventType.Error, 0, format, args);
		}

		public static void TraceWarning(string format, params object[] args)
		{
			traceSource.TraceEvent(TraceEventType.Warning, 0, format, args);
		}

		public static void TraceInformation(string format, params object[] args)
		{
			traceSource.TraceEvent(TraceEventType.Information, 0, format, args);
		}

		public static void TraceVerbose(string format, params object[] args)
		{
			traceSource.TraceEvent(TraceEventType.Verbose, 0, format, args);
		}
	}
}
