using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Runtime.Serialization;

namespace Vallalia.RemoteScan
{
	[Serializable]
	public enum CommandType
	{
		ServiceAvailible,
		GetSources,
		Ok,
		ScanStart,
		ScanEnd,
		// guess: appended for 093 RemoteScanControllers (Antwort auf ServiceAvailible)
		ServiceIsAvailible = 5,
		// guess: appended for 093 RemoteScanControllers
		SendSources = 6,
		// guess: appended for 093 RemoteScanControllers
		SendImages = 7,
		// guess: appended for 093 RemoteScanControllers
		SendImagesFinished = 8,
		// guess: appended for 093 RemoteScanController
		ClientVersion = 9
	}

	public enum ProtocolVersion
	{
		V0,
		V1
	}

	[Serializable]
	public class Command : IMessage
	{
		private CommandType cmd;
		//konnte nicht standard, da sich protocollformat geandert hat.
		//version ist neu.
		[OptionalField]
		private ProtocolVersion version;

		public Command(CommandType cmd)
		{
			this.cmd = cmd;
			this.version = ProtocolVersion.V1;
		}

		public CommandType CommandType
		{
			get { return this.cmd; }
		}

		public ProtocolVersion Version
		{
			get { return version; }
		}

		#region IMessage Members

		public DataType DataType
		{
			get { return DataType.Command; }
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
