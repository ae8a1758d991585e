using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Vallalia.Diagnostics
{
	/// <summary>
	/// Gibt Trace-Meldungen aus, die in eine (unendlich fortlaufende) Protokolldatei gespeichert werden.
	/// </summary>
	/// <seealso cref="LogFile"/>
	[DebuggerDisplay("{logFile.FileName}")]
	public class LogFileTraceListener : TraceListener
	{
		/// <summary>
		/// Every write goes to this one file, and the Close and Dispose overrides forward to it, so
		/// closing the listener also closes the log file.
		/// </summary>
		private LogFile logFile;
		/// <summary>
		/// Collects text from Write calls until the next WriteLine, Close or Dispose emits it as
		/// one entry. It is null whenever nothing is buffered.
		/// </summary>
		private string pendingWrite;
		/// <summary>
		/// Guards every access to <see cref="pendingWrite"/>.
		/// </summary>
		private readonly object pendingWriteLock = new object();
		
		/// <summary>
		/// Erzeugt einen neuen <see cref="LogFileTraceListener"/> der die Daten in einer Protokolldatei in einem Unterverzeichnis des
		/// angegebenen Laufwerks speichert.
		/// </summary>
		/// <param name="laufwerk">Der Laufwerksbuchstabe wie z.B. <c>"D"</c>, oder <see langword="null"/>.</param>
		public LogFileTraceListener(string laufwerk, string appName) : this(laufwerk, appName, 30)
		{
		}
		
		/// <summary>
		/// Erzeugt einen neuen <see cref="LogFileTraceListener"/> der die Daten in einer Protokolldatei speichert.
		/// </summary>
		/// <param name="laufwerk">Der Laufwerksbuchstabe wie z.B. <c>"D"</c>, oder <see langword="null"/>.</param>
		/// <param name="maxAgeInDays">Das Alter der ältesten Logs in Tagen, welches d.h. die Anzahl der gespeicherten Dateien begrenzt.</param>
		public LogFileTraceListener(string laufwerk, string appName, int maxAgeInDays)
		{
			// The 120 is passed to LogFile without being interpreted here.
			logFile = new LogFile(laufwerk, appName, maxAgeInDays, 120);
		}

		/// <summary>
		/// Erzeugt einen neuen <see cref="LogFileTraceListener"/> der die Daten in einer Protokolldatei im angegebenen Verzeichnis speichert.
		/// </summary>
		public LogFileTraceListener(string logDirectory, int maxAgeInDays)
		{
			logFile = LogFile.InDirectory(logDirectory, null, maxAgeInDays, 120);
		}
		
		/// <summary>
		/// Schreibt die Fehlernachricht in die Log-Datei.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id)
		{
			// Delegates to the base class, which builds a message and routes it to WriteLine, so
			// these events are logged as Info entries.
			base.TraceEvent(eventCache, source, eventType, id);
		}
		
		/// <summary>
		/// Schreibt die Fehlernachricht in die Log-Datei.
		/// </summary>
		/// <param name="eventCache">A <see cref="System.Diagnostics.TraceEventCache"/> object that contains the current process ID, thread ID, and call stack information.</param>
		/// <param name="source">A name used to identify the output, typically the name of the application that generated the trace event.</param>
		/// <param name="eventType">One of the <see cref="TraceEventType"/> values specifying the type of event that has caused the trace.</param>
		/// <param name="id">A numeric identifier for the event.</param>
		/// <param name="format">A format string that contains zero or more format items, which correspond to objects in the args array.</param>
		/// <param name="args">An object array containing zero or more objects to format.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
		{
			// A null args array skips string.Format, so braces in the format text are written
			// literally instead of throwing.
			if (args == null)
			{
				TraceEvent(eventCache, source, eventType, id, format);
			}
			else
			{
				TraceEvent(eventCache, source, eventType, id, string.Format(format, args));
			}
		}
		
		/// <summary>
		/// Schreibt die Fehlernachricht in die Log-Datei.
		/// </summary>
		/// <param name="eventCache">A <see cref="System.Diagnostics.TraceEventCache"/> object that contains the current process ID, thread ID, and call stack information.</param>
		/// <param name="source">A name used to identify the output, typically the name of the application that generated the trace event.</param>
		/// <param name="eventType">One of the <see cref="TraceEventType"/> values specifying the type of event that has caused the trace.</param>
		/// <param name="id">A numeric identifier for the event.</param>
		/// <param name="message">The trace message to write.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
		{
			// The filter is checked here because this overload writes directly and does not pass
			// through the base class check.
			if (this.Filter != null && !this.Filter.ShouldTrace(eventCache, source, eventType, id, message, null, null, null))
				return;
			
			LogEntryType entryType;
			switch (eventType)
			{
				case TraceEventType.Critical:
				case TraceEventType.Error:
					entryType = LogEntryType.Error;
					break;
				case TraceEventType.Information:
				case TraceEventType.Verbose:
					entryType = LogEntryType.Info;
					break;
				case TraceEventType.Warning:
					entryType = LogEntryType.Warning;
					break;
				case TraceEventType.Start:
				case TraceEventType.Stop:
				case TraceEventType.Suspend:
				case TraceEventType.Resume:
				case TraceEventType.Transfer:
				// Activity events and any unknown value are recorded as warnings, so they stay
				// visible next to real warnings.
				default:
					entryType = LogEntryType.Warning;
					break;
			}

			// The source and id are not written, only the type and the message.
			logFile.LogEntry(entryType, message, false);
		}
		
		/// <summary>
		/// <see cref="TraceListener.Fail(string)"/>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Fail(string message)
		{
			logFile.LogError(message);
		}
		
		/// <summary>
		/// <see cref="TraceListener.Fail(string, string)"/>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Fail(string message, string detailMessage)
		{
			logFile.LogError(message + Environment.NewLine + detailMessage);
		}
		
		/// <summary>
		/// <see cref="TraceListener.Write(object)"/>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Write(object o)
		{
			Write(o, null);
		}
		
		/// <summary>
		/// <see cref="TraceListener.Write(object , string)"/>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Write(object o, string category)
		{
			Write(o == null ? "null" : o.ToString(), category);
		}
		
		/// <summary>
		/// <see cref="TraceListener.Write(string)"/>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Write(string message)
		{
			Write(message, null);
		}
		
		/// <summary>
		/// <see cref="TraceListener.Write(string, string)"/>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Write(string message, string category)
		{
			// Nothing is written yet. The category is ignored, and a null message adds nothing.
			lock (pendingWriteLock) {
				pendingWrite += message;
			}
		}
		
		/// <summary>
		/// Schreibt den Fehler in die Log-Datei.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteLine(object o)
		{
			WriteLine(o, null);
		}
		
		/// <summary>
		/// Schreibt den Fehler in die Log-Datei.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteLine(object o, string category)
		{
			WriteLine(o == null ? "null" : o.ToString(), category);
		}
		
		/// <summary>
		/// Schreibt den Fehler in die Log-Datei.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteLine(string message)
		{
			WriteLine(message, "Trace");
		}
		
		/// <summary>
		/// Schreibt den Fehler in die Log-Datei.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteLine(string message, string category)
		{
			// Any text buffered by earlier Write calls becomes the start of this line. If the
			// buffer is null, it simply adds nothing.
			lock (pendingWriteLock) {
				logFile.LogEntry(LogEntryType.Info, pendingWrite + message, false);
				pendingWrite = null;
			}
		}
		
		/// <summary>
		/// Fügt die im Puffer stehenden Daten in die Log-Datei ein.
		/// </summary>
		public override void Flush()
		{
			logFile.Flush();
		}

		public override void Close()
		{
			// Buffered text is saved before closing, otherwise it would be lost.
			SavePendingWrite();
			logFile.Close();
		}

		/// <summary>
		/// Liefert die verwendete Protokolldatei.
		/// </summary>
		public LogFile LogFile
		{
			get {
				return logFile;
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				// Only runs on an explicit Dispose, because the log file must not be touched from
				// a finalizer.
				SavePendingWrite();
				((IDisposable) logFile).Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Liefert einen Wert der angibt, dass der TraceListener threadsafe ist.
		/// </summary>
		public override bool IsThreadSafe {
			get {
				// The framework uses this flag to skip its global lock. The pendingWrite buffer
				// is guarded by its own lock.
				return true;
			}
		}
		
		private void SavePendingWrite()
		{
			lock (pendingWriteLock) {
				if (!string.IsNullOrEmpty(pendingWrite)) {
					logFile.LogInfo(pendingWrite);
					pendingWrite = null;
				}
			}
		}
	}
}
