/*
 * Writes report objects into a Deflate-compressed binary container file managed by the
 * VallaliaBinaryFile base class and reads them back. Each public static method checks its
 * arguments, opens a private instance with the file mode and access that suit the direction, and
 * hands off to Save or GetContentData. Those two methods run BinaryFormatter over the base class's
 * content stream. Writing works on a clone whose server-specific IDs are zeroed, and reading sets
 * a type binder before deserializing.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.IO;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Serialization;

namespace Vallalia.Rechnungswesen
{
	// ReportBinaryFile
	/// <summary>
	/// VallaliaBinaryFile für die Schnittstelle zwischen DesignerForms und RechnungMain.
	/// </summary>
	public sealed class ReportBinaryFile : VallaliaBinaryFile
    {
		/// <summary>
		/// Private, so instances exist only inside the static read and write methods, each disposed
		/// by a using block.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private ReportBinaryFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
			: base(fileName, fileMode, fileAccess, fileShare )
        {
        }

        protected override string CustomHeaderData => "RepBinFile";

        public override CompressionTypes CompressionType => CompressionTypes.DeflateStream;

        public static void WriteReport(string fileName, ReportBaseEx fileData)
        {
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("Keine Datei angegeben.");
			}
            if (fileData == null)
            {
                throw new ArgumentNullException(nameof(fileData));
            }

			// von serverspezifischen IDs reinigen
			fileData = (ReportBaseEx)fileData.Clone(true);
			// The zeroing targets the copy returned by Clone, not the report object the caller
			// passed in.
			fileData.ErstelltVonFirmaId = 0;
            fileData.DefaultHeaderId = 0;
            fileData.DefaultFooterId = 0;

            // OpenOrCreate creates a missing file, and the sharing flags let other handles read or
            // delete it while it is open for writing.
            FileMode fileMode = FileMode.OpenOrCreate;
            FileShare fileShare = FileShare.Read | FileShare.Delete;
            using (ReportBinaryFile binFile = new ReportBinaryFile(fileName, fileMode, FileAccess.ReadWrite, fileShare))
            {
                binFile.Save(fileData);
            }
        }

        public static void WriteReportFile(string fileName, ReportFile fileData)
        {
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("Keine Datei angegeben.");
			}
            if (fileData == null)
            {
                throw new ArgumentNullException(nameof(fileData));
            }

			// von serverspezifischen IDs reinigen
			fileData = (ReportFile)fileData.Clone(true);
			fileData.ErstelltVonFirmaId = 0;

			FileMode fileMode = FileMode.OpenOrCreate;
            FileShare fileShare = FileShare.Read | FileShare.Delete;
            using (ReportBinaryFile binFile = new ReportBinaryFile(fileName, fileMode, FileAccess.ReadWrite, fileShare))
            {
                binFile.Save(fileData);
            }
        }

		/// <summary>
		/// Shared by both write methods: gets the base class's content stream with true and
		/// serializes the whole object graph into it.
		/// </summary>
		private void Save(object fileData)
        {
            using (Stream stream = GetContentStream(true))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(stream, fileData);
                stream.Flush();
            }
        }

		public static ReportBaseEx ReadReport(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("Keine Datei angegeben.");
			}
			// Checked up front so a missing path gives FileNotFoundException with the file name
			// before the base class opens anything.
			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException("Datei existiert nicht.", fileName);
			}

			FileMode fileMode = FileMode.Open;
			FileShare fileShare = FileShare.Read | FileShare.Delete;
			using (ReportBinaryFile binFile = new ReportBinaryFile(fileName, fileMode, FileAccess.Read, fileShare))
			{
				// The as cast returns null when the stored object is not a ReportBaseEx, for
				// example a file written by WriteReportFile.
				return binFile.GetContentData() as ReportBaseEx;
			}
		}

		public static ReportFile ReadReportFile(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("Keine Datei angegeben.");
			}
			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException("Datei existiert nicht.", fileName);
			}

			FileMode fileMode = FileMode.Open;
			FileShare fileShare = FileShare.Read | FileShare.Delete;
			using (ReportBinaryFile binFile = new ReportBinaryFile(fileName, fileMode, FileAccess.Read, fileShare))
			{
				return binFile.GetContentData() as ReportFile;
			}
		}

		/// <summary>
		/// Shared by both read methods: gets the content stream with false and returns the
		/// deserialized object uncast.
		/// </summary>
		private object GetContentData()
        {
            using (Stream stream = GetContentStream(false))
			{
                BinaryFormatter bf = new BinaryFormatter();
                // The binder is set before Deserialize, so it is consulted for the types in the
                // stream during that call.
                bf.Binder = new AllowedTypesBinder(typeof(ReadOnlyCollection<>));
                return bf.Deserialize(stream);
            }
        }
    }
}
