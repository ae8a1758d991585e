/*
 * Builds a bundle of AfA laws and allowed special-AfA entries from managers opened on the given
 * drive path, serializes it with BinaryFormatter into an in-memory buffer, and moves that buffer
 * to and from the file through the base binary file class. SetContentData fills the buffer and
 * Save writes it out, while GetContentData loads the buffer from the file and deserializes it. The
 * buffer is the shared state between these calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.IO;
using Vallalia.Rechnungswesen;
using Vallalia.Serialization;

namespace Vallalia.Anlag.Stammdaten.Updater
{
	public class AfaArtenFile : VallaliaBinaryFile
	{
		/// <summary>
		/// Holds the serialized payload between the content calls and the file; it is set to null
		/// on dispose, so any later call throws NullReferenceException.
		/// </summary>
		private MemoryStream contentStream;
		private string wmDrive;

		public AfaArtenFile(
			string wmDrive,
			string fileName,
			FileMode fileMode,
			FileAccess fileAccess,
			FileShare fileShare)
			: base(fileName, fileMode, fileAccess, fileShare)
		{
			this.contentStream = new MemoryStream();
			this.wmDrive = wmDrive;
		}

		public void SetContentData(VallaliaDbConnection con)
		{
			var datas = new AfaGesetzDatas();

			using (var wmm = new ManagerPool(this.wmDrive))
			{
				datas.Gesetze.AddRange(AfaLoader.LoadAfaGesetze(wmm));

				// The allowed entries are loaded with an empty id array and the current time; if
				// LoadList returns null, the null-conditional yields null and AddRange throws
				// ArgumentNullException.
				datas.ErlaubteSAfas.AddRange(wmm.GetManager<AfaArtErlaubteSAfaManager>().LoadList<AfaAfaArtErlaubteSAfa>(new long[0], DateTime.Now, null)?.Values);
				// Must run after both lists are filled, because it resolves the entries' type ids
				// against the laws just added.
				datas.SetErlaubteSAfAsGuids();
			}

			// Truncating first makes a repeated call replace the payload instead of appending a
			// second object after it.
			this.contentStream.SetLength(0);
			var bf = new BinaryFormatter();
			bf.Serialize(this.contentStream, datas);
		}

		public void Save()
		{
			// Serialization leaves the position at the end, so without rewinding the base Save
			// would get only the empty tail.
			this.contentStream.Position = 0;
			this.Save(this.contentStream);
		}

		public AfaGesetzDatas GetContentData()
		{
			// The rewinds before and after loading make deserialization start at offset zero of
			// whatever the load leaves in the buffer.
			this.contentStream.Position = 0;
			this.LoadContentData(this.contentStream);
			this.contentStream.Position = 0;

			var bf = new BinaryFormatter();
			bf.Binder = new AllowedTypesBinder(typeof(Stack<>));
			return (AfaGesetzDatas)bf.Deserialize(this.contentStream);
		}

		public override CompressionTypes CompressionType => CompressionTypes.None;

		protected override string CustomHeaderData => "AfaArten";

		protected override void Dispose(bool disposing)
		{
			if(disposing && this.contentStream != null)
			{
				this.contentStream.Dispose();
				this.contentStream = null;
			}

			base.Dispose(disposing);
		}
	}
}
