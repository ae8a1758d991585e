using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace Vallalia.Diagnostics
{
	/// <summary>
	/// Eine fortlaufende Protokolldatei: je Anwendung, Rechner und Tag eine Datei, die bei Überschreiten der
	/// Größe in einer weiteren Datei fortgesetzt wird. Dateien, die älter als die angegebene Anzahl Tage sind,
	/// werden beim Öffnen gelöscht.
	/// </summary>
	[DebuggerDisplay("{FileName}")]
	public class LogFile : IDisposable
	{
		readonly object sync = new object();
		readonly string pathName;
		readonly string filePrefix;
		readonly int maxAgeInDays;
		readonly long maxFileSize;
		StreamWriter writer;
		string fileName;
		DateTime fileDate;
		bool disposed;

		/// <summary>
		/// Erzeugt eine Protokolldatei.
		/// </summary>
		/// <param name="laufwerk">Das Laufwerk (z.B. <c>"D"</c>) oder Verzeichnis über winhmd; die Datei liegt in
		/// winhmd\daten\logs darunter. Bei null im lokalen Anwendungsdatenverzeichnis.</param>
		/// <param name="appName">Der Name der Anwendung, mit dem der Dateiname beginnt; null für den Namen des Prozesses.</param>
		/// <param name="maxAgeInDays">Das Alter in Tagen, ab dem alte Dateien gelöscht werden.</param>
		/// <param name="maxFileSizeInMB">Die Größe in MB, ab der eine weitere Datei begonnen wird.</param>
		public LogFile(string laufwerk, string appName, int maxAgeInDays, int maxFileSizeInMB)
			: this(GetPathName(laufwerk), appName, maxAgeInDays, maxFileSizeInMB, true)
		{
		}

		LogFile(string pathName, string appName, int maxAgeInDays, int maxFileSizeInMB, bool isPathName)
		{
			this.pathName = pathName;
			if (string.IsNullOrEmpty(appName)) {
				appName = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
			}
			filePrefix = appName + "_" + Environment.MachineName + "_";
			this.maxAgeInDays = maxAgeInDays;
			maxFileSize = Math.Max(1, maxFileSizeInMB) * 1024L * 1024L;
		}

		/// <summary>
		/// Erzeugt eine Protokolldatei im angegebenen Verzeichnis.
		/// </summary>
		public static LogFile InDirectory(string pathName, string appName, int maxAgeInDays, int maxFileSizeInMB)
		{
			if (string.IsNullOrEmpty(pathName)) {
				throw new ArgumentException("Kein Verzeichnis angegeben.", "pathName");
			}
			return new LogFile(pathName, appName, maxAgeInDays, maxFileSizeInMB, true);
		}

		/// <summary>
		/// Das Verzeichnis der Protokolldateien.
		/// </summary>
		public string PathName
		{
			get { return pathName; }
		}

		/// <summary>
		/// Die Datei, in die zuletzt geschrieben wurde bzw. als nächste geschrieben wird.
		/// </summary>
		public string FileName
		{
			get {
				lock (sync) {
					return fileName ?? Path.Combine(pathName, filePrefix + DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".log");
				}
			}
		}

		public bool Disposed
		{
			get { return disposed; }
		}

		public bool LogInfo(string message)
		{
			return LogEntry(LogEntryType.Info, message, false);
		}

		public bool LogWarning(string message)
		{
			return LogEntry(LogEntryType.Warning, message, false);
		}

		public bool LogError(string message)
		{
			return LogEntry(LogEntryType.Error, message, false);
		}

		public bool LogEntry(LogEntryType type, string message)
		{
			return LogEntry(type, message, false);
		}

		/// <summary>
		/// Schreibt einen Eintrag (Zeit, Art, Prozess, Text). Gibt false zurück, wenn er nicht geschrieben werden konnte.
		/// </summary>
		public bool LogEntry(LogEntryType type, string message, bool appendStackTrace)
		{
			var text = new StringBuilder();
			text.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
			text.Append('\t').Append(type == LogEntryType.Error ? "Error" : type == LogEntryType.Warning ? "Warning" : "Info");
			text.Append('\t').Append(Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture));
			text.Append('\t').Append(message);
			if (appendStackTrace) {
				text.AppendLine().Append(new StackTrace(1, true));
			}
			lock (sync) {
				if (disposed) {
					return false;
				}
				try {
					EnsureWriter();
					writer.WriteLine(text.ToString());
					return true;
				} catch (IOException) {
					CloseWriter();
					return false;
				} catch (UnauthorizedAccessException) {
					CloseWriter();
					return false;
				}
			}
		}

		public void Flush()
		{
			lock (sync) {
				if (writer != null) {
					writer.Flush();
				}
			}
		}

		/// <summary>
		/// Schließt die Datei; ein weiterer Eintrag öffnet sie wieder.
		/// </summary>
		public void Close()
		{
			lock (sync) {
				CloseWriter();
			}
		}

		public void Dispose()
		{
			lock (sync) {
				CloseWriter();
				disposed = true;
			}
		}

		void EnsureWriter()
		{
			if (writer != null && fileDate == DateTime.Today && writer.BaseStream.Length < maxFileSize) {
				return;
			}
			CloseWriter();
			Directory.CreateDirectory(pathName);
			DeleteOldFiles();
			fileDate = DateTime.Today;
			var baseName = filePrefix + fileDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
			var name = Path.Combine(pathName, baseName + ".log");
			for (int part = 2; File.Exists(name) && new FileInfo(name).Length >= maxFileSize; part++) {
				name = Path.Combine(pathName, baseName + "_" + part.ToString(CultureInfo.InvariantCulture) + ".log");
			}
			var stream = new FileStream(name, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
			writer = new StreamWriter(stream, Encoding.UTF8);
			fileName = name;
		}

		void DeleteOldFiles()
		{
			var limit = DateTime.Now.AddDays(-maxAgeInDays);
			foreach (var file in Directory.GetFiles(pathName, filePrefix + "*.log")) {
				try {
					if (File.GetLastWriteTime(file) < limit) {
						File.Delete(file);
					}
				} catch (IOException) {
				} catch (UnauthorizedAccessException) {
				}
			}
		}

		void CloseWriter()
		{
			if (writer != null) {
				try {
					writer.Dispose();
				} catch (IOException) {
				}
				writer = null;
			}
		}

		static string GetPathName(string laufwerk)
		{
			if (string.IsNullOrEmpty(laufwerk)) {
				return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "vallalia"), "logs");
			}
			var drive = laufwerk.TrimEnd('\\', '/', ':');
			if (drive.Length == 1 && char.IsLetter(drive[0])) {
				laufwerk = drive + @":\";
			}
			return Path.Combine(laufwerk, @"winhmd\daten\logs");
		}
	}
}
