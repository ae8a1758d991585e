/*
 * Copies a collection of AfA grouping positions element by element, serializes the copy with
 * BinaryFormatter into an in-memory buffer, and moves that buffer to and from the file through the
 * base binary file class. SetContentData fills the buffer, Save writes it from the start, and
 * GetContentData loads it back and deserializes it.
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
	/// <summary>
	/// Enthält die Definitionen der AfA-Gliederungen
	/// </summary>
	[Serializable]
	public class GliederungData
	{
		private readonly AfaWgPositionCollection positionen;

		public GliederungData()
		{
			this.positionen = new AfaWgPositionCollection();
		}
	}

	public class AfaGliederungFile : VallaliaBinaryFile
	{
		private MemoryStream contentStream;
		private string wmDrive;

		public AfaGliederungFile(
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

		public void SetContentData(AfaWgPositionCollection col)
		{
			// Truncating first makes a repeated call replace the earlier payload.
			this.contentStream.SetLength(0);
			var col2 = new AfaWgPositionCollection();

			AfaWgPosition pos = null, pos2 = null;
			// The typed loop casts each element, so any element that is not an AfaWgPosition
			// throws InvalidCastException.
			foreach(AfaWgPosition elem in col)
			{
				pos = elem;
				// The clone made with Clone(true), not the caller's element, is what gets
				// serialized.
				pos2 = (AfaWgPosition)pos.Clone(true);

				col2.Add(pos2);
			}
			
			var bf = new BinaryFormatter();
			bf.Serialize(this.contentStream, col2);
		}

		public void Save()
		{
			// Rewinds past the end left by serialization so the whole payload reaches the base
			// Save.
			this.contentStream.Position = 0;
			this.Save(this.contentStream);
		}

		public AfaWgPositionCollection GetContentData()
		{
			// The rewinds before and after loading make deserialization read from offset zero of
			// the buffer.
			this.contentStream.Position = 0;
			this.LoadContentData(this.contentStream);
			this.contentStream.Position = 0;

			var bf = new BinaryFormatter();
			bf.Binder = new AllowedTypesBinder(typeof(Stack<>));
			return (AfaWgPositionCollection)bf.Deserialize(this.contentStream);
		}

		/// <summary>
		/// Header text given to the base class for this file kind.
		/// </summary>
		protected override string CustomHeaderData => "AfaPos";

		public override CompressionTypes CompressionType => CompressionTypes.None;
	}
}
