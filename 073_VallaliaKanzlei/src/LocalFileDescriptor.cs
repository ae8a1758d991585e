using System.IO;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// FileDescriptor für eine Datei im Dateisystem.
	/// </summary>
	public class LocalFileDescriptor : Vallalia.Win32.FileDescriptor
	{
		private readonly FileInfo fileInfo;
		private readonly string displayName;
		/// <summary>
		/// Initialisiert ein neues FileDescriptor-Objekt.
		/// </summary>
		/// <param name="fileName">Pfad der Datei.</param>
		/// <exception cref="FileNotFoundException"><paramref name="fileName"/> existiert nicht.</exception>
		public LocalFileDescriptor(string fileName)
			: this(fileName, null)
		{
		}
		/// <summary>
		/// Initialisiert ein neues FileDescriptor-Objekt.
		/// </summary>
		/// <param name="fileName">Pfad der Datei.</param>
		/// <param name="displayName">Anzeigename.</param>
		/// <exception cref="FileNotFoundException"><paramref name="fileName"/> existiert nicht.</exception>
		public LocalFileDescriptor(string fileName, string displayName)
		{
			if (string.IsNullOrEmpty(fileName))
				throw new System.ArgumentException("Kein Dateiname angegeben.", nameof(fileName));

			// FileInfo caches its state, so the properties below may show values from when the
			// file was first queried rather than its current state.
			this.fileInfo = new FileInfo(fileName);

			if (!fileInfo.Exists)
				throw new FileNotFoundException("Datei nicht gefunden.", fileName);

			this.displayName = displayName;
		}
		/// <summary>
		/// Dateiname.
		/// </summary>
		public override string FileName
		{
			get 
			{
				// A non-empty display name replaces the real file name; the path used for reading
				// is not affected.
				if (!string.IsNullOrEmpty(displayName))
					return displayName;

				return fileInfo.Name; 
			}
		}
		/// <summary>
		/// Erstellungszeit.
		/// </summary>
		public override System.DateTime CreationTime
		{
			get { return fileInfo.CreationTime; }
		}
		/// <summary>
		/// Zeit des letztes Schreibzugriffs.
		/// </summary>
		public override System.DateTime LastWriteTime
		{
			get { return fileInfo.LastWriteTime; }
		}
		/// <summary>
		/// Zeit des letztes Lesezugriffs.
		/// </summary>
		public override System.DateTime LastAccessTime 
		{
			get { return fileInfo.LastAccessTime; }
		}
		/// <summary>
		/// Dateiattribute.
		/// </summary>
		public override FileAttributes Attributes
		{
			get { return fileInfo.Attributes; }
		}
		/// <summary>
		/// Größe der Datei.
		/// </summary>
		public override long Size
		{
			get { return fileInfo.Length; }
		}
		/// <summary>
		/// <see cref="FileInfo.OpenRead"/>.
		/// </summary>
		protected override Stream GetStreamCore()
		{
			// Each call opens a new read stream, which the caller must dispose.
			return fileInfo.OpenRead();
		}
	}
}
