using System;
using System.IO;
using System.Text;
using Vallalia.Compression;

namespace Vallalia.IO
{
	/// <summary>
	/// Basis der vallalia-Binärdateien: ein Kopf (Kennung der Dateiart, Versionen, Komprimierung) und der
	/// komprimierte Inhalt, den die abgeleitete Klasse über <see cref="GetContentStream"/> schreibt und liest.
	/// </summary>
	public abstract class VallaliaBinaryFile : IDisposable
	{
		/// <summary>
		/// Die Arten, in denen der Inhalt komprimiert wird.
		/// </summary>
		public enum CompressionTypes
		{
			None = 0,
			Compress = 1,
			Compressed = Compress,
			Zip = 2,
			Gzip = 3,
			GZip = Gzip,
			DeflateStream = 4,
			LZMAStream = 5,
		}

		const string Signature = "VallaliaBinaryFile";
		const int HeaderFormat = 1;

		readonly string fileName;
		readonly bool disposeFile = true;
		Stream file;

		protected VallaliaBinaryFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
		{
			if (string.IsNullOrEmpty(fileName)) {
				throw new ArgumentException("Keine Datei angegeben.", "fileName");
			}
			this.fileName = fileName;
			file = new FileStream(fileName, fileMode, fileAccess, fileShare);
		}

		/// <summary>
		/// Liest und schreibt die Datei in einem offenen Datenstrom (etwa einer Ressource); mit disposeStream wird er beim
		/// Schließen der Datei mitgeschlossen.
		/// </summary>
		protected VallaliaBinaryFile(Stream sourceStream, bool disposeStream)
		{
			if (sourceStream == null) {
				throw new ArgumentNullException("sourceStream");
			}
			this.fileName = sourceStream is FileStream fs ? fs.Name : string.Empty;
			file = sourceStream;
			disposeFile = disposeStream;
		}

		/// <summary>
		/// Die Kennung der Dateiart; eine Datei wird nur gelesen, wenn ihr Kopf diese Kennung trägt.
		/// </summary>
		protected abstract string CustomHeaderData { get; }

		/// <summary>
		/// Die Komprimierung, mit der der Inhalt geschrieben wird.
		/// </summary>
		public virtual CompressionTypes CompressionType
		{
			get { return CompressionTypes.None; }
		}

		public string FileName
		{
			get { return fileName; }
		}

		/// <summary>
		/// Die Version der Dateiart, die die Datei geschrieben hat (aus ihrem Kopf); null, wenn die Datei keinen gültigen Kopf hat.
		/// </summary>
		public Version FileVersion
		{
			get
			{
				CheckDisposed();
				file.Position = 0;
				var header = ReadHeader(file);
				return header == null ? null : header.FileVersion;
			}
		}

		/// <summary>
		/// Gibt einen Datenstrom für den Inhalt zurück. Zum Schreiben (write true) wird der Inhalt beim Schließen
		/// des Datenstroms in die Datei geschrieben; zum Lesen enthält er den entpackten Inhalt der Datei.
		/// </summary>
		protected Stream GetContentStream(bool write)
		{
			CheckDisposed();
			if (write) {
				return new ContentWriter(this);
			}
			var content = new MemoryStream();
			LoadContentData(content);
			content.Position = 0;
			return content;
		}

		/// <summary>
		/// Schreibt Kopf und Inhalt (ab der aktuellen Position von content) in die Datei; ein früherer Inhalt wird ersetzt.
		/// </summary>
		protected void Save(Stream content)
		{
			if (content == null) {
				throw new ArgumentNullException("content");
			}
			CheckDisposed();
			file.SetLength(0);
			using (var writer = new BinaryWriter(file, Encoding.UTF8, true)) {
				writer.Write(Signature);
				writer.Write(HeaderFormat);
				writer.Write(CustomHeaderData ?? string.Empty);
				writer.Write(typeof(VallaliaBinaryFile).Assembly.GetName().Version.ToString());
				writer.Write(GetType().Assembly.GetName().Version.ToString());
				writer.Write((int)CompressionType);
			}
			StreamCompression.Compress(content, file, CompressionType);
			file.Flush();
		}

		/// <summary>
		/// Liest den Inhalt der Datei entpackt nach target.
		/// </summary>
		/// <exception cref="InvalidDataException">Die Datei ist keine Datei dieser Art.</exception>
		protected void LoadContentData(Stream target)
		{
			if (target == null) {
				throw new ArgumentNullException("target");
			}
			CheckDisposed();
			file.Position = 0;
			var header = ReadHeader(file);
			if (header == null || !string.Equals(header.CustomHeaderData, CustomHeaderData, StringComparison.Ordinal)) {
				throw new InvalidDataException("Die Datei '" + fileName + "' ist keine gültige Datei der Art '" + CustomHeaderData + "'.");
			}
			StreamCompression.Decompress(file, target, header.Compression);
		}

		/// <summary>
		/// Liest den Kopf einer Datei. Ist die Datei keine vallalia-Binärdatei, sind alle Rückgaben null.
		/// </summary>
		/// <param name="fileName">Die Datei.</param>
		/// <param name="customHeaderData">Die Kennung der Dateiart.</param>
		/// <param name="environmentVersion">Die Version der Umgebung (des Dateiformats), die die Datei geschrieben hat.</param>
		/// <param name="fileVersion">Die Version der Dateiart, die die Datei geschrieben hat.</param>
		public static void GetFileInfo(string fileName, out string customHeaderData, out Version environmentVersion, out Version fileVersion)
		{
			using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)) {
				var header = ReadHeader(stream);
				customHeaderData = header == null ? null : header.CustomHeaderData;
				environmentVersion = header == null ? null : header.EnvironmentVersion;
				fileVersion = header == null ? null : header.FileVersion;
			}
		}

		static Header ReadHeader(Stream stream)
		{
			try {
				using (var reader = new BinaryReader(stream, Encoding.UTF8, true)) {
					if (reader.ReadString() != Signature || reader.ReadInt32() != HeaderFormat) {
						return null;
					}
					return new Header {
						CustomHeaderData = reader.ReadString(),
						EnvironmentVersion = new Version(reader.ReadString()),
						FileVersion = new Version(reader.ReadString()),
						Compression = (CompressionTypes)reader.ReadInt32(),
					};
				}
			} catch (EndOfStreamException) {
				return null;
			} catch (IOException) {
				return null;
			} catch (FormatException) {
				return null;
			} catch (ArgumentException) {
				return null;
			}
		}

		void CheckDisposed()
		{
			if (file == null) {
				throw new ObjectDisposedException(GetType().Name);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && file != null) {
				if (disposeFile) {
					file.Dispose();
				}
				file = null;
			}
		}

		sealed class Header
		{
			public string CustomHeaderData;
			public Version EnvironmentVersion;
			public Version FileVersion;
			public CompressionTypes Compression;
		}

		/// <summary>
		/// Sammelt den Inhalt im Speicher und schreibt ihn beim Schließen in die Datei.
		/// </summary>
		sealed class ContentWriter : MemoryStream
		{
			VallaliaBinaryFile owner;

			public ContentWriter(VallaliaBinaryFile owner)
			{
				this.owner = owner;
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing && owner != null) {
					var o = owner;
					owner = null;
					Position = 0;
					o.Save(this);
				}
				base.Dispose(disposing);
			}
		}
	}
}
