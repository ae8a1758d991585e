/*
 * Frames and unframes byte messages for the remote scan link and turns payloads back into IMessage
 * objects. GetHeaderData puts a one-byte marker, the payload length and the payload's MD5 hash in
 * front of a payload. CheckGetData reverses this after checking the length and the hash.
 * GetMessageFromBytes then deserializes the payload with BinaryFormatter, and MessageBinder limits
 * which types that may create.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Net.Sockets;
using Vallalia.Kanzlei.Scan;

namespace Vallalia.RemoteScan
{
	public class ComHelper
	{
		public const byte MagicByte = 0x47;
		public const int MagicByteLength = 1;
		public const int DataSizeLength = 4;
		public const int ChecksumLength = 16;
		/// <summary>
		/// The header is 1 + 4 + 16 = 21 bytes, so a 100-byte payload becomes a 121-byte frame.
		/// </summary>
		public const int TotalHeaderLength = MagicByteLength + DataSizeLength + ChecksumLength;

		public static IMessage GetMessageFromBytes(byte[] bytes)
		{
			// Empty input yields null instead of a message.
			if (bytes.Length == 0)
				return null;
			using (MemoryStream stream = new MemoryStream(bytes))
			{
				BinaryFormatter form = new BinaryFormatter();
				// The binder makes Deserialize throw SerializationException for any type it does
				// not allow.
				form.Binder = new MessageBinder();
				return (IMessage)form.Deserialize(stream);
			}
		}

		public static byte[] GetMD5Hash(byte[] bytes)
		{			
			return new MD5CryptoServiceProvider().ComputeHash(bytes);
		}

		public static bool CheckGetData(byte[] readed, out byte[] data)
		{
			data = readed;
			// Input that is too short to hold a header and payload, or that does not start with
			// the marker, is passed through unframed as data with success.
			if (readed.Length <= TotalHeaderLength || readed[0] != MagicByte)
				return true;
			int length = BitConverter.ToInt32(readed, MagicByteLength);
			if (readed.Length != length + TotalHeaderLength)
			{
				ExtendedTrace.WriteLine("Fehlerhafte Header länge!");
				return false;
			}
			data = new byte[length];
			Array.Copy(readed, TotalHeaderLength, data, 0, length);
			byte[] hash = GetMD5Hash(data);
			for (int i = 0; i < ChecksumLength; ++i)
			{
				// Offset 5 is MagicByteLength + DataSizeLength, where the stored hash begins.
				if (hash[i] != readed[i + 5])
				{
					ExtendedTrace.WriteLine("Hash stimmt nicht überein!");
					return false;
				}
			}
			return true;
		}

		public static byte[] GetHeaderData(byte[] bytes)
		{
			using(MemoryStream stream = new MemoryStream(ComHelper.TotalHeaderLength + bytes.Length))
			{
				stream.WriteByte(ComHelper.MagicByte);
				stream.Write(BitConverter.GetBytes(bytes.Length), 0, DataSizeLength);
				stream.Write(GetMD5Hash(bytes), 0, ChecksumLength);
				stream.Write(bytes, 0, bytes.Length);
				return stream.ToArray();
			}
		}

	}

	internal sealed class MessageBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName, false);
			if (type == null || !IsAllowed(type))
				throw new SerializationException("Unerlaubter Typ: " + typeName);
			return type;
		}

		private static bool IsAllowed(Type type)
		{
			if (type.IsArray)
				return IsAllowed(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsAllowed(type.GetGenericArguments()[0]);
			return type.Assembly == typeof(ComHelper).Assembly || type.IsPrimitive || type == typeof(string) || type == typeof(Guid);
		}
	}
}
