/*
 * Message asking for a scan with one ScannerSource, tagged ScanImageCommand; ToByteArray
 * serializes the whole object, source included, with BinaryFormatter.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Vallalia.RemoteScan
{
	[Serializable]
	public class ScanCommand : IMessage
	{
		/// <summary>
		/// The source is kept by reference, so settings changed on it after construction are
		/// serialized too.
		/// </summary>
		private ScannerSource src;

		public ScanCommand(ScannerSource src)
		{
			this.src = src;
		}

		public ScannerSource Source
		{
			get { return this.src; }
		}

		#region IMessage Members

		public DataType DataType
		{
			get { return DataType.ScanImageCommand; }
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
