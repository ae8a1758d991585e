/*
 * Message holding the scanner sources on offer, tagged ScannerList; sources are appended in order
 * and the object is serialized whole with BinaryFormatter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Vallalia.RemoteScan
{
	[Serializable]
	public class ScannerList : IMessage
	{
		List<ScannerSource> sources;

		public ScannerList()
		{
			sources = new List<ScannerSource>();
		}

		public void AddSource(ScannerSource src)
		{
			sources.Add(src);
		}

		/// <summary>
		/// Returns the live list, so edits through it change what ToByteArray writes.
		/// </summary>
		public List<ScannerSource> Sources
		{
			get
			{
				return sources;
			}
		}

		#region IMessage Members

		public DataType DataType
		{
			get { return DataType.ScannerList; }
		}

		public byte[] ToByteArray()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryFormatter form = new BinaryFormatter();
				form.Serialize(stream, this);
				return stream.ToArray();
			}
		}

		#endregion
	}
}
