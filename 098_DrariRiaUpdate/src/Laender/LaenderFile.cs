/*
 * Wraps a zip-compressed VallaliaBinaryFile tagged with the header text "LandListe" and moves a
 * whole LandFileDatas graph in and out of it with BinaryFormatter. Save takes the type
 * LaenderExporter produces, and GetContentData returns the type LaenderImporter.StartImport
 * consumes.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.IO;
using Vallalia.Serialization;

namespace DrariRia.Update.Laender
{
	public class LaenderFile : VallaliaBinaryFile
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public LaenderFile(string fileName, System.IO.FileMode fileMode, System.IO.FileAccess fileAccess, System.IO.FileShare fileShare) : base(fileName, fileMode, fileAccess, fileShare)
		{
		}

		protected override string CustomHeaderData
		{
			get
			{
				return "LandListe";
			}
		}

		public override CompressionTypes CompressionType
		{
			get
			{
				return CompressionTypes.Zip;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Save(LandFileDatas fileDatas)
		{
			if(fileDatas == null)
				throw new ArgumentNullException("fileDatas");
			// The content stream is requested with true for writing and with false for reading
			// (see GetContentData). It is flushed before disposal so all serialized bytes reach
			// the content.
			using(var contentStream = GetContentStream(true)) {
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(contentStream, fileDatas);
				contentStream.Flush();
			}
		}

		public LandFileDatas GetContentData()
		{
			using(var contentStream = GetContentStream(false)) {
				BinaryFormatter formatter = new BinaryFormatter();
				// The binder is consulted for every type name in the stream before the object
				// graph is rebuilt.
				formatter.Binder = new AllowedTypesBinder();
				return (LandFileDatas) formatter.Deserialize(contentStream);
			}
		}
	}
}
