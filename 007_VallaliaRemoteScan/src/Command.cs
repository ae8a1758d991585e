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
		ScanEnd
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
