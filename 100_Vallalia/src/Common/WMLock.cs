using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using Vallalia.IO;
using System.Threading;
using Path = System.IO.Path;

namespace Vallalia.Common {
	/// <summary>
	/// Halten Sie eine Instanz dieser Klasse über die gesamte Dauer
	/// einer Operation, um Kollisionen mit anderen Nutzern vorzubeugen.
	/// </summary>
	public class WMLock : IDisposable {

		public static event EventHandler<EnumProgressEventArgs> EnumProgress;

		public const string SwUpdateLockName = "swupdate";
		public const string PsqlUpdateLockName = "dbupdate";
		
		public static List<WMLock> GetExistentLocks(string wmDrive) {
			return GetExistentLocks(wmDrive, null);
		}

		public static List<WMLock> GetExistentLocks(string wmDrive, string ignoreFile) {
			// A null prefix turns the search pattern into "*.tmp", so every lock file in the
			// folder is listed.
			return new List<WMLock>(EnumExistentLocks<WMLock>(wmDrive, DefaultLockPath, null, ignoreFile, null));
		}

#region Enumerieren
		/// <summary>
		/// Gibt ein Enumerable der vorhandenen Tempdateien zurück.
		/// Die Sperren setzen kein Laufwerk voraus. Das heißt es kann auch mit 
		/// reinen Pfaden (Translationdemo1) gearbeitet werden.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="laufwerk"></param>
		/// <param name="prefix"></param>
		/// <param name="ignoreFile">Vollständiger Dateiname, der nicht angezeigt werden soll (null: alle anzeigen).</param>
		/// <returns></returns>
		public static IEnumerable<T> EnumExistentLocks<T>(string laufwerk,
				string prefix,
				string ignoreFile,
				ProgressChangedDelegate progressChanged) where T : WMLock {
			return EnumExistentLocks<T>(laufwerk, DefaultLockPath, prefix, ignoreFile, progressChanged);
		}

		/// <summary>
		/// Uses checkIfDead = true, so locks no process holds open are left out.
		/// </summary>
		public static IEnumerable<T> EnumExistentLocks<T>(string laufwerk, string path, string prefix, string ignoreFile, ProgressChangedDelegate progressChanged) where T : WMLock {
			return EnumExistentLocks<T>(laufwerk, path, prefix, ignoreFile, true, progressChanged);
		}
		/// <summary>
		/// Gibt ein Enumerable der vorhandenen Tempdateien zurück.
		/// Die Sperren setzen kein Laufwerk voraus. Das heißt es kann auch mit 
		/// reinen Pfaden (Translationdemo1) gearbeitet werden.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="laufwerk"></param>
		/// <param name="path"></param>
		/// <param name="prefix"></param>
		/// <param name="ignoreFile">Vollständiger Dateiname, der nicht angezeigt werden soll (null: alle anzeigen).</param>
		/// <param name="checkIfDead">Wenn true, werden Dateien übersprungen, die von keinem Prozess mehr gesperrt sind.</param>
		/// <returns></returns>
		public static IEnumerable<T> EnumExistentLocks<T>(string laufwerk,
				string path, string prefix,
				string ignoreFile, bool checkIfDead,
				ProgressChangedDelegate progressChanged) where T : WMLock {
			// This is an iterator, so these argument checks run only when enumeration starts, not
			// at the call.
			if (string.IsNullOrEmpty(laufwerk)) {
				throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
			}
			if (string.IsNullOrEmpty(path)) {
				throw new ArgumentException("Kein Pfad angegeben.", "path");
			}
			string fullPath = Path.Combine(laufwerk, path);
			// Matches are full paths, which is why ignoreFile must be a full path too; a null
			// ignoreFile matches nothing.
			string[] fileNames = Directory.GetFiles(fullPath, prefix + "*.tmp", SearchOption.TopDirectoryOnly);
			int all = fileNames.Length;
			int i;
			string progressText;
			for (i = 0; i < all; ++i) {
				progressText = fileNames[i];
				if (progressChanged != null) {
					progressChanged(progressText, -1);
				}
				try {
					if (string.Equals(progressText, ignoreFile, StringComparison.OrdinalIgnoreCase)) {
						continue;
					}
					T lockObj = null;
					FileStream stream = null;
					if (checkIfDead) {
						try {
							// The owner holds the file with write access and shares only reading,
							// so opening it for ReadWrite fails with IOException while it is
							// alive. If the open succeeds, nobody holds the file and it is skipped
							// as dead.
							using (stream = new FileStream(progressText, FileMode.Open, FileAccess.ReadWrite)) {
							}
							// The finally block still reports progress for skipped files.
							continue;
						} catch (IOException) {
						}
					}
					try {
						// Sharing write and delete is required to open a file that the owner keeps
						// open for writing with DeleteOnClose.
						using (stream = new FileStream(progressText, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete)) {
							// T needs a non-public constructor taking only the drive string.
							// Without one the MissingMethodException is rethrown below instead of
							// silently skipping the file.
							lockObj = Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance, null, new[] { laufwerk }, null) as T;
							// ReSharper disable PossibleNullReferenceException
							lockObj.LoadFileContent(stream);
							// ReSharper restore PossibleNullReferenceException
						}
					} catch (IOException) {
						continue;
					} catch (MissingMethodException) {
						throw;
					}
					if (lockObj == null) {
						continue;
					}
					OnEnumProgress(lockObj);
					yield return lockObj;
				} finally {
					if (progressChanged != null) {
						// The percentage is always computed inside the loop, so all > 0. For
						// example, 3 files report 33, 66 and 100. -1 marks the start of a file,
						// and -2 marks the end of the run.
						progressChanged(progressText, (i + 1) * 100 / all);
					}
				}
			}
			if (progressChanged != null) {
				progressChanged(string.Empty, -2);
			}
		}
#endregion

		/// <summary>
		/// Erstellt ein exklusiven Arbeitslock. Gibt null zurück, wenn bereits ein Lock dieser Ressource existiert.
		/// </summary>
		public static WMLock CreateExclusive(string wmDrive, string fileName, string progName, string sbName, out WMLock existing) {
			string fullLockFileName;
			// There is a gap between this check and the creation below. The exclusive constructor
			// uses CreateNew, so a file created by someone else in between makes it throw rather
			// than share the lock.
			if (OpenExisting(wmDrive, fileName, out fullLockFileName, out existing)) {
				return null;
			}
			var created = new WMLock(fullLockFileName, progName, sbName, null, true);
			created.laufwerk = wmDrive;
			return created;
		}
		/// <summary>
		/// Öffnet ein exklusives Arbeitslock. Gibt true zurück, wenn bereits ein Lock dieser Ressource existiert und tatsächlich verwendet wird.
		/// </summary>
		public static bool OpenExisting(string wmDrive, string fileName, out WMLock existing) {
			string fullLockFileName;
			return OpenExisting(wmDrive, fileName, out fullLockFileName, out existing);
		}

		private static bool OpenExisting(string wmDrive, string fileName, out string fullName, out WMLock existing) {
			if (string.IsNullOrEmpty(wmDrive)) {
				throw new ArgumentException("Kein Laufwerk angegeben.");
			}
			if (string.IsNullOrEmpty(fileName)) {
				throw new ArgumentException("Kein Dateiname angegeben.");
			}
			fullName = Path.Combine(Path.Combine(wmDrive, DefaultLockPath), fileName + ".tmp");
			if (File.Exists(fullName)) {
				// ReSharper disable EmptyGeneralCatchClause
				try {
					try {
						// Same liveness probe as in enumeration. An openable file is a dead
						// leftover; it is deleted and the caller may create a new one.
						using (new FileStream(fullName, FileMode.Open, FileAccess.ReadWrite)) {
						}
						File.Delete(fullName);
					} catch (IOException) {
						using (var stream = new FileStream(fullName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete)) {
							// data was successfully loaded, file is in use
							existing = new WMLock(wmDrive);
							existing.LoadFileContent(stream);
						}
						return true;
					}
				} catch (FileNotFoundException) {

				}
				// ReSharper restore EmptyGeneralCatchClause
			}
			existing = null;
			return false;
		}

		/// <summary>
		/// Löscht alle Temp-Dateien (*.tmp), die im Pfad winhmd\lock anzutreffen sind.
		/// </summary>
		/// <returns>Anzahl gelöschter Dateien</returns>
		public static int CleanUpFiles(string wmDrive) {
			int ret = 0;
			string path = LockPath(wmDrive);
			if (Directory.Exists(path)) {
				// The name carries day, month and two-digit year. A ".log" extension keeps it out
				// of the "*.tmp" search below.
				string logFileName = Vallalia.IO.Path.CreateTempFileName(path, string.Format("CleanUp {0} ", DateTime.Now.ToString("ddMMyy")), "log");
				using (var writer = File.CreateText(logFileName)) {
					foreach (string fileName in Directory.GetFiles(path, "*.tmp", SearchOption.TopDirectoryOnly)) {
						try {
							// Live lock files cannot be read or deleted while their owner holds
							// them. The IOException skips them, so only removed files are counted
							// and logged.
							string content = string.Join(";", File.ReadAllLines(fileName));
							DateTime date = File.GetCreationTime(fileName);
							File.Delete(fileName);
							writer.WriteLine("{0};{1};{2}", fileName, date.ToString(), content);
							ret++;
						} catch (IOException) {
						}
					}
				}
				// Leaves no empty log behind when nothing was removed.
				if (ret == 0) {
					File.Delete(logFileName);
				}
			}
			return ret;
		}

		/// <summary>
		/// Gibt den vollständigen Platz für die Lockdateien zurück
		/// </summary>
		public static string LockPath(string wmDrive) {
			return Path.Combine(wmDrive, DefaultLockPath);
		}

		protected static void OnEnumProgress(WMLock item) {
			if (item == null) {
				throw new ArgumentNullException("item");
			}
			if (EnumProgress != null) {
				EnumProgress(null, new EnumProgressEventArgs(item));
			}
		}

		protected const string DefaultLockPath = "winhmd\\lock";
		protected const string DefaultLockPrefix = "wml";

		private string laufwerk;
		private string fileName;
		private string progName;
		private string machineName;
		private string userName;
		private FileStream createdFile;
		private bool disposed;

		private static string GetLockFileName(string wmDrive, string path, string prefix) {
			return Vallalia.IO.Path.CreateTempFileName(Path.Combine(wmDrive, path), prefix, "tmp");
		}

		/// <summary>
		/// Setzt den Sperre auf die gesamte Anwendung und erzeugt eine eindeutige tmp-Datei im Lock-Ordner
		/// des winhmd-Verzeichnisses.
		/// </summary>
		/// <param name="wmDrive"></param>
		/// <param name="progName"></param>
		/// <param name="sachbearbeiterName"></param>
		public WMLock(string wmDrive, string progName, string sachbearbeiterName) :
		this(wmDrive, null, null, progName, sachbearbeiterName, null) {
		}

		/// <summary>
		/// error = true makes any call a compile error; the chained constructor does not set
		/// laufwerk, hence the assignment below.
		/// </summary>
		[Obsolete("Statische Methode CreateExclusive() verwenden.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public WMLock(string wmDrive, string lockFileName, string progName, string sachbearbeiterName) :
		this(Path.Combine(Path.Combine(wmDrive, DefaultLockPath), lockFileName), progName, sachbearbeiterName, null, true) {
			laufwerk = wmDrive;
		}
		/// <summary>
		/// Legt eine Lockdatei auf jedem beliebigen Laufwerk mit wählbaren Pfad bzw. Dateinamen an.
		/// ACHTUNG: Die Sperren beider Ressourcen sind unabhängig voneinander. Wenn Sie also 
		/// einen globalen Lock erzeugen möchten, müssen Sie strikt dasselbe
		/// Verzeichnis und denselben Prefix verwenden.
		/// Die Sperren setzen kein Laufwerk voraus. Das heißt es kann auch mit 
		/// reinen Pfaden (Translationdemo1) gearbeitet werden.
		/// </summary>
		/// <param name="laufwerk"></param>
		/// <param name="path"></param>
		/// <param name="fileNamePrefix"></param>
		/// <param name="progName"></param>
		/// <param name="sachbearbeiterName"></param>
		/// <param name="extraContent">Zusätzlicher Inhalt der Datei (z. B. SessionID)</param>
		protected WMLock(string laufwerk, string path, string fileNamePrefix, string progName, string sachbearbeiterName, string extraContent) :
		this(GetLockFileName(laufwerk, string.IsNullOrEmpty(path) ? DefaultLockPath : path, string.IsNullOrEmpty(fileNamePrefix) ? DefaultLockPrefix : fileNamePrefix), progName, sachbearbeiterName, extraContent, false) {
			this.laufwerk = laufwerk;
		}

		/// <summary>
		/// Erstellt einen leeren Lock, dessen Daten von außerhalb geladen werden können
		/// </summary>
		/// <param name="laufwerk"></param>
		protected WMLock(string laufwerk) {
			this.laufwerk = laufwerk;
		}

		/// <summary>
		/// Exclusive locks use a fixed name, so a leftover file is deleted first. Delete fails
		/// while another process still holds it.
		/// </summary>
		private WMLock(string fullLockFileName, string progName, string sachbearbeiterName, string extraContent, bool exclusive) {
			FileMode fileMode;
			if (exclusive) {
				if (File.Exists(fullLockFileName)) {
					File.Delete(fullLockFileName);
				}
				fileMode = FileMode.CreateNew;
			} else {
				fileMode = FileMode.Create;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(fullLockFileName));
			// DeleteOnClose removes the file when the handle closes, including on process exit.
			// That is why an existing file that nobody holds counts as dead. FileShare.Read lets
			// others read the content.
			createdFile = new FileStream(fullLockFileName, fileMode, FileAccess.ReadWrite, FileShare.Read, 512, FileOptions.DeleteOnClose);
			fileName = fullLockFileName;
			userName = sachbearbeiterName;
			this.progName = progName;
			try {
				machineName = Environment.MachineName;
			} catch (InvalidOperationException) {
				// Mono under Unix
				machineName = "unbekannt";
			}
			string content = GetFileContent(extraContent);
			// Writing and reading both use Encoding.Default, the machine's ANSI code page.
			// Non-ASCII names can read differently on machines with another code page.
			byte[] buffer = Encoding.Default.GetBytes(content);
			createdFile.Write(buffer, 0, buffer.Length);
			createdFile.Flush();
		}

		/// <summary>
		/// Destruktor, sollte bei netzlaufwerken bzw aktiven sperren nicht aufgerufen werden.
		/// sonst kann erhebliche "Lag" auftraten
		/// </summary>
		~WMLock() {
			Dispose(false);
		}
		/// <summary>
		/// Das Laufwerk/Der Dateiname
		/// </summary>
		public string Laufwerk {
			get {
				return laufwerk;
			}
		}
		/// <summary>
		/// Name des Anwenders
		/// </summary>
		public string UserName {
			get {
				return userName;
			}
		}
		/// <summary>
		/// Name des lokalen Rechners
		/// </summary>
		public string PCName {
			get {
				return machineName;
			}
		}
		/// <summary>
		/// Arbeitsprogramm auf dem lokalen Rechner
		/// </summary>
		public string ProgName {
			get {
				return progName;
			}
		}
		/// <summary>
		/// Vollständiger Pfad zu dem erzeugten Lockfile
		/// </summary>
		public string FileName {
			get {
				return fileName;
			}
		}

		public override string ToString() {
			return string.Format("{0} {1} auf {2} {3}", FileName, userName, machineName, progName);
		}
		/// <summary>
		/// Verarbeitet den Inhalt einer Datei
		/// </summary>
		/// <param name="rows"></param>
		protected virtual void ParseContent(string[] rows) {
			// Splits only at the first ';', so the user name may contain ';' but the machine name
			// must not. For example, "PC1;user1" gives machine PC1 and user user1.
			var parts = rows[0].Split(new[] { ';' }, 2);
			if (parts.Length == 2) {
				machineName = parts[0];
				userName = parts[1];
			}
			// The second row is the program; any extra content from row three on is left to
			// overriding classes.
			if (rows.Length > 1) {
				progName = rows[1];
			}
		}
		/// <summary>
		/// Erzeugt die Datei
		/// </summary>
		/// <param name="extra"></param>
		/// <returns></returns>
		private string GetFileContent(string extra) {
			// Layout: "machine;user", newline, program, and optionally a newline plus extra.
			// ParseContent must stay in step with this.
			string baseStr = machineName + ";" + userName + Environment.NewLine + progName;
			if (string.IsNullOrEmpty(extra)) {
				return baseStr;
			} else {
				return baseStr + Environment.NewLine + extra;
			}
		}
		/// <summary>
		/// Lädt den Inhalt einer Datei
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		private bool LoadFileContent(FileStream stream) {
			try {
				if (stream.Length > 0) {
					byte[] buffer = new byte[stream.Length];
					stream.Read(buffer, 0, (int)stream.Length);
					string content = Encoding.Default.GetString(buffer);
					if (!string.IsNullOrEmpty(content)) {
						string[] rows = content.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
						ParseContent(rows);
					}
				}
				return true;
			} catch (IOException) {
				return false;
			}
		}
		/// <summary>
		/// Löscht die Lock-Datei
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
			if (disposed) {
				return;
			} else {
				// Closing the stream deletes the lock file via DeleteOnClose. The finalizer path
				// passes false and does not touch the stream here.
				if (disposing && createdFile != null) {
					createdFile.Dispose();
					createdFile = null;
				}
				fileName = null;
				disposed = true;
			}
		}

		/// <summary>
		/// Dient der Rückgabe von Ergebniss des Enumerierens eines Locks.
		/// </summary>
		public class EnumProgressEventArgs : EventArgs {
			private WMLock wmLock;

			internal EnumProgressEventArgs(WMLock wmLock) {
				this.wmLock = wmLock;
			}

			public WMLock WMLock {
				get {
					return wmLock;
				}
			}
		}
	}
}
