using System;
using System.Diagnostics;
using System.IO;
using Vallalia.IO;
using Path = Vallalia.IO.Path;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltet einen temporären Anhang. Er löscht beim <see cref="Dispose()"/> die Datei. Das Erzeugen der Datei ist die Aufgabe des Erzeugers dieses Objektes.
	/// </summary>
	[DebuggerDisplay("{Name} -> {TempFileName} {TimeStamp}")]
	public class TempAttachment : MarshalByRefObject, IDisposable
	{
		private readonly IAttachment attachment;
		private readonly string tempDirName;

		/// <summary>
		/// Becomes null once the file is deleted or found missing. TempFileName and Exists then
		/// throw ObjectDisposedException.
		/// </summary>
		private string tempFileName;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="attachment">Der zugrundeliegende Anhang.</param>
		/// <param name="tempFileName">Der Pfad zur temporären Datei.</param>
		public TempAttachment(IAttachment attachment, string tempFileName)
			: this(attachment, tempFileName, null)
		{
		}

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="attachment">Der zugrundeliegende Anhang.</param>
		/// <param name="tempFileName">Der Pfad zur temporären Datei.</param>
		/// <param name="tempDirName">Der Pfad zum temporären Verzeichnis.</param>
		public TempAttachment(IAttachment attachment, string tempFileName, string tempDirName)
			: this(attachment)
		{
			if (string.IsNullOrEmpty(tempFileName))
				throw new ArgumentException("Kein Dateiname angegeben.");
			this.tempFileName = tempFileName;
			this.tempDirName = tempDirName;
		}

		/// <summary>
		/// Shared by the public constructors so that attachment is checked before the file name.
		/// </summary>
		private TempAttachment(IAttachment attachment)
		{
			this.attachment = attachment ?? throw new ArgumentNullException("attachment");
		}

		/// <summary>
		/// Gibt die temporäre Datei bei der Finalisierung frei.
		/// </summary>
		~TempAttachment()
		{
			Dispose(false);
		}

		/// <summary>Der Pfad zu der temporären Datei.</summary>
		public string TempFileName
		{
			get
			{
				if (tempFileName is null)
					throw new ObjectDisposedException(GetType().Name);
				return tempFileName;
			}
		}

		/// <summary>Gibt an, ob die temporäre Datei existiert.</summary>
		public bool Exists
		{
			get
			{
				return File.Exists(TempFileName);
			}
		}

		/// <summary>Der Zeitstempel des Anhangs.</summary>
		public DateTime TimeStamp
		{
			get
			{
				// TempAttachmentCollection compares this with the requested attachment's Datum to
				// tell whether this copy is outdated.
				return attachment.Datum;
			}
		}

		/// <summary>Der Dateiname des Anhangs.</summary>
		public string Name
		{
			get
			{
				return attachment?.FileName;
			}
		}

		/// <summary>Der Anhang.</summary>
		public IAttachment Attachment
		{
			get
			{
				return attachment;
			}
		}

		/// <summary>
		/// Gibt die von dieser Instanz belegten Ressourcen wieder frei.
		/// </summary>
		public void Dispose()
		{
			// GC.SuppressFinalize is left to Dispose(bool), which calls it only once the file is
			// gone.
			Dispose(true);
		}

		/// <summary>
		/// Gibt die von dieser Instanz belegten Ressourcen wieder frei.
		/// </summary>
		/// <param name="disposing">Wenn disposing wahr ist , werden die von diesem Objekt und allen Objekten, auf die dieses Objekt verweist, gehaltenen Ressourcen freigegeben. Wenn diese Option auf falsch festgelegt ist, dann werden verwaltete Ressourcen von Objekten, auf die dieses Objekt verweist, nicht freigegeben, aber nicht verwaltete Ressourcen für dieses Objekt werden freigegeben.</param>
		protected virtual void Dispose(bool disposing)
		{
			// A file that has already disappeared counts as deleted.
			if (!string.IsNullOrEmpty(tempFileName) && !File.Exists(tempFileName)) {
				tempFileName = null;
			}
			if (!string.IsNullOrEmpty(tempFileName)) {
				if (Path.TryDeleteFile(tempFileName, true)) {
					tempFileName = null;
					// The directory is removed only after its file was deleted.
					// Directory.Delete(string) removes only an empty directory, and a failure is
					// only traced.
					if (!string.IsNullOrEmpty(tempDirName)) {
						// Private Temp Directories müssen hier explizit gelöscht werden.
						try {
							Directory.Delete(tempDirName);
						}
						catch (Exception ex) {
							Trace.TraceWarning(@"Temporäres Verzeichnis {0} konnte nicht gelöscht werden: {1}", tempDirName, ex.Message);
						}
					}
				}
				else {
					// Deletion failed, so the lease is renewed. On an explicit Dispose the object
					// is also re-registered for finalization, so a later finalizer run retries the
					// deletion.
					TempAttachmentCollection.RenewLease(this);
					if (disposing) {
						GC.ReRegisterForFinalize(this);
					}
				}
			}
			if (tempFileName is null && disposing) {
				GC.SuppressFinalize(this);
			}
		}
	}
}
