/*
 * Zip-compressed VallaliaBinaryFile with the header text "RechtListe" that stores and reloads a
 * RechtsformDatas graph through BinaryFormatter, in the same way LaenderFile handles country data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.IO;
using Vallalia.Serialization;

namespace DrariRia.Update.Rechtsformen
{
	public class RechtsformenFile : VallaliaBinaryFile
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RechtsformenFile(string fileName, System.IO.FileMode fileMode, System.IO.FileAccess fileAccess, System.IO.FileShare fileShare) : base(fileName, fileMode, fileAccess, fileShare)
		{
		}

		public override CompressionTypes CompressionType
		{
			get
			{
				return CompressionTypes.Zip;
			}
		}

		protected override string CustomHeaderData
		{
			get
			{
				return "RechtListe";
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Save(RechtsformDatas fileDatas)
		{
			// A null argument is rejected before the content stream is opened.
			if(fileDatas == null) {
				throw new ArgumentNullException("fileDatas");
			}
			using(System.IO.Stream contentStream = GetContentStream(true)) {
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(contentStream, fileDatas);
				contentStream.Flush();
			}
		}

		public RechtsformDatas GetContentData()
		{
			using(System.IO.Stream contentStream = GetContentStream(false)) {
				BinaryFormatter formatter = new BinaryFormatter();
				// Unlike in LaenderFile, the binder is constructed with typeof(Stack<>) as an
				// argument; it is consulted for each type name while the Rechtsform objects are
				// rebuilt.
				formatter.Binder = new AllowedTypesBinder(typeof(Stack<>));
				return (RechtsformDatas) formatter.Deserialize(contentStream);
			}
		}

	}
}
