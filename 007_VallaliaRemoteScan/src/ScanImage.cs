/*
 * Message carrying one scanned image as raw bytes, tagged ScanImage and serialized whole with
 * BinaryFormatter.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Vallalia.RemoteScan
{
	[Serializable]
	public class ScanImage : IMessage
	{
		/// <summary>
		/// Stored and returned as given without copying, so later changes to the caller's array
		/// show up in the message.
		/// </summary>
		private byte[] image;

		public ScanImage(byte[] image)
		{
			this.image = image;
		}

		public byte[] Image
		{
			get
			{
				return this.image;
			}
		}

		#region IMessage Members

		public DataType DataType
		{
			get { return DataType.ScanImage; }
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
