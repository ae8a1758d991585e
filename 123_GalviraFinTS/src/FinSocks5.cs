using System;
using System.IO;
using System.Net;


namespace Galvira.FinTS
{
	//_____________________________________________________________________________________________

	/// <summary>
	///    <para>Implementation of the SOCKS Protocol, V5.</para>
	/// </summary>
	internal class FinSocks5
	{
		//_________________________________________________________________________________________
		//
		// Instance private constants.


		private const byte			VERSION						= 5;


		//_________________________________________________________________________________________
		//
		// Public static methods.


		/// <summary>
		///    Writes the Client Greeting, reads the Server Method Selection Message.
		///    Returns the selected authentication method. However, if none of the
		///    specified client methods is acceptable to the server, it will throw
		///    an exception.
		/// </summary>
        internal static byte NegotiateAuthenticationMethod(Stream aStream,
            byte[] vbAuthenticationMethods)
        {
            return NegotiateAuthenticationMethod(aStream, aStream, vbAuthenticationMethods);
        }


		/// <summary>
		///    Writes the Client Greeting, reads the Server Method Selection Message.
		///    Returns the selected authentication method. However, if none of the
		///    specified client methods is acceptable to the server, it will throw
		///    an exception.
		/// </summary>
        internal static byte NegotiateAuthenticationMethod(Stream aWriteStream,
            Stream aReadStream, byte[] vbAuthenticationMethods)
		{
            if (aWriteStream == null || aReadStream == null || vbAuthenticationMethods == null)
				throw new ArgumentNullException();

            if (!aWriteStream.CanWrite || !aReadStream.CanRead)
				throw new ArgumentException();

			// The method count must fit into the single count byte, so 1 to 255 methods.
			if (vbAuthenticationMethods.Length <= 0  ||  vbAuthenticationMethods.Length > 255)
				throw new ArgumentException();

            aWriteStream.WriteByte(VERSION);
            aWriteStream.WriteByte((byte)vbAuthenticationMethods.Length);
            aWriteStream.Write(vbAuthenticationMethods, 0, vbAuthenticationMethods.Length);
            aWriteStream.Flush();

            // The server's version byte is read only to move the stream on; it is not checked.
            byte socksVersion = _ReadByte(aReadStream);
            byte method = _ReadByte(aReadStream);

			// 0xFF is the SOCKS5 reply for "no acceptable method".
			if (method == 0xFF)
				throw new FinCommServiceException(FinCommServiceExceptionCode.
					ProxyError, "Socks5: No acceptable authentication methods.");

			return method;
		}


		/// <summary>
		///    When in Username/Password Authentication Method, calls this
		///    method to send username/password to the server.
		///    Throws exception if authentication fails.
		/// </summary>
		internal static void Authenticate(System.IO.Stream aStream,
			string sUserName, string sPassword)
		{
            Authenticate(aStream, aStream, sUserName, sPassword);
		}


		/// <summary>
		///    When in Username/Password Authentication Method, calls this
		///    method to send username/password to the server.
		///    Throws exception if authentication fails.
		/// </summary>
		internal static void Authenticate(System.IO.Stream aWriteStream,
			System.IO.Stream aReadStream, string sUserName, string sPassword)
		{
            if (aWriteStream == null || aReadStream == null || sUserName == null || sPassword == null)
				throw new ArgumentNullException();

            if (!aWriteStream.CanWrite || !aReadStream.CanRead)
				throw new ArgumentException();

			// Each length must fit into one byte, so 1 to 255 characters.
			if ((sUserName.Length < 1  ||  sUserName.Length > 255)
				 ||  (sPassword.Length < 1  ||  sPassword.Length > 255))
					throw new ArgumentException();

            aWriteStream.WriteByte(0x01); // 1 = Version of Username AuthenticationMethod
            aWriteStream.WriteByte((byte)sUserName.Length);
            foreach (char c in sUserName)
                aWriteStream.WriteByte(Convert.ToByte(c));

            aWriteStream.WriteByte((byte)sPassword.Length);
            foreach (char c in sPassword)
                aWriteStream.WriteByte(Convert.ToByte(c));

            aWriteStream.Flush();
            byte socksVersion = _ReadByte(aReadStream);
            byte status = _ReadByte(aReadStream);

            // Any nonzero status counts as failure.
            if (status != 0)
                throw new FinCommServiceException(FinCommServiceExceptionCode.
                    ProxyError, "Socks5: Authentication failure!");
        }


		/// <summary>
		///    Sends a connect request.
		/// </summary>
		internal static void Connect(System.IO.Stream aStream,
			IPAddress aIPAddress, int nPort)
		{
			Connect(aStream, aStream, aIPAddress, nPort);
		}

		
		/// <summary>
		///    Sends a connect request.
		/// </summary>
		internal static void Connect(System.IO.Stream aWriteStream,
			System.IO.Stream aReadStream, IPAddress aIPAddress, int nPort)
		{
			FinSocksRequest aRequest	= new FinSocksRequest(
				CommandType.Connect, aIPAddress, nPort);
			aRequest.Send(aWriteStream, aReadStream);
		}


		//_________________________________________________________________________________________
		//
		// Private static methods.


		private static int _GetAddressLength(IPAddress aIPAddress)
		{
			return _GetAddressLength(_GetAddressType(aIPAddress));
		}


		private static int _GetAddressLength(AddressType nAddressType)
		{
			switch (nAddressType)
			{
			case AddressType.IPV4: return 4;
			case AddressType.IPV6: return 16;
			default: throw new NotSupportedException();
			}
		}


		private static AddressType _GetAddressType(IPAddress aIPAddress)
		{
			byte[] vbBytes					= aIPAddress.GetAddressBytes();
			int nLength						= vbBytes.Length;
			// v4 -> 4 bytes
			if (nLength == 4)
				return AddressType.IPV4;
            // GetAddressBytes returns only 4 or 16 bytes, so anything that is not 4 bytes is IPv6.
            return AddressType.IPV6; // The only other allowed value for nLength is 16
		}
		

		private static byte _ReadByte(Stream aStream)
		{
			int nResult						= aStream.ReadByte();
			if (nResult == -1)
				throw new FinCommServiceException(
					FinCommServiceExceptionCode.ProxyError,
					"Socks5: Unexpected end of stream.");
			return (byte) nResult;
		}


		private static AddressType _ReadAddressType(Stream aStream)
		{
			byte bAddressType				= _ReadByte(aStream);
			switch (bAddressType)
			{
			case (byte) AddressType.IPV4:	return AddressType.IPV4;
			case (byte) AddressType.IPV6:	return AddressType.IPV6;
			default:						throw new NotSupportedException();
			}
		}


		private static byte[] _ReadAddress(Stream aStream, AddressType nAddressType)
		{
			int nLength						= _GetAddressLength(nAddressType);
			byte[] bAddress					= new byte[nLength];
			_ReadBuffer(aStream, bAddress);
			return bAddress;
		}


		private static int _ReadPort(Stream aStream)
		{
			byte[] vb						= new byte[2];
			_ReadBuffer(aStream, vb);
			// The port is big-endian: 0x1F 0x90 gives 8080.
			int nPort						= (int) vb[0]*0x100 + (int) vb[1];
			return nPort;
		}


		private static int _ReadBuffer(Stream aStream, byte[] vbBuffer)
		{
			int nBytesRead					= 0;
			while (nBytesRead < vbBuffer.Length)
			{
				// Read may return fewer bytes than asked, so the loop runs until the buffer is
				// full; 0 means the stream ended early.
				int nRead					= aStream.Read(vbBuffer, nBytesRead, vbBuffer.Length - nBytesRead);
				if (nRead <= 0)
					throw new FinCommServiceException(
						FinCommServiceExceptionCode.ProxyError,
						"Socks5: Unexpected end of stream.");
				nBytesRead					+= nRead;
			}
			return nBytesRead;
		}


		private static string _GetReplyErrorMessage(byte bReply)
		{
			string sError					= null;
			if (bReply > 0)
			{
				sError						= "Socks5: Request failed with error code:";
				// The code is joined without a space, for example "...error code:5:Connection
				// refused.".
				sError						+= (int) bReply;
				string sErrorDetails		= _GetReplyErrorDetails(bReply);
				if (sErrorDetails != null  &&  sErrorDetails != string.Empty)
					sError					+= ":" + sErrorDetails;
			}
			return sError;
		}


		private static string _GetReplyErrorDetails(byte bReply)
		{
			switch (bReply)
			{
				case 1:		return "General SOCKS server failure.";
				case 2:		return "Connection not allowed by ruleset.";
				case 3:		return "Network unreachable.";
                case 4:     return "Host unreachable.";
				case 5:		return "Connection refused.";
				case 6:		return "TTL expired.";
				case 7:		return "Command not supported.";
				case 8:		return "Address type not supported.";
				default:	return null;
			}
		}


		private static void _FillAddress(byte[] vb, int nOffset, IPAddress aIPAddress)
		{
			byte[]	vbBytes						= aIPAddress.GetAddressBytes();
			AddressType	nSockAddressType		= _GetAddressType(aIPAddress);
			switch (nSockAddressType)
			{
			case AddressType.IPV4:
				vb[nOffset++]					= vbBytes[0];
				vb[nOffset++]					= vbBytes[1];
				vb[nOffset++]					= vbBytes[2];
				vb[nOffset++]					= vbBytes[3];
				break;
			case AddressType.IPV6:
				throw new NotSupportedException();
			default:
				throw new NotSupportedException();
			}
		}


		private static void _FillPort(byte[] vb, int nOffset, int nPort)
		{
			vb[nOffset++]					= (byte) (nPort >> 8);
			vb[nOffset++]					= (byte) (nPort & 0xFF);
		}
		

		//_________________________________________________________________________________________
		//
		// Implementation suport types.


		private class FinSocksRequest
		{
			/// <summary>
			/// Initializes a new instance of the SocksRequest class
			/// with a specified command, and the IP address and port
			/// number to connect to.
			/// </summary>
			internal FinSocksRequest(CommandType nCommandType,
				IPAddress aIPAddress, int nPort)
			{
				CommandType = nCommandType;
				Address = aIPAddress;
				Port = nPort;
			}


			internal CommandType CommandType
			{
				get {return m_nCommandType;}
				set {m_nCommandType = value;}
			}

            /// <value>
            /// An IPAddress representing the SOCKS server. Note that to translate a domain
            /// name to an IPAddress, you can use the Dns class.
            /// </value>
            internal IPAddress Address
			{
				get {return m_aIPAddress;}
				set 
				{
					if (value == null)
						throw new ArgumentNullException();

					m_aIPAddress = value;
				}
			}

            /// <value>
            /// The destination port to connect through the SOCKS server. Should be between 0 and 65535 (inclusive).
            /// </value>
			internal int Port
			{
				get { return m_nPort; }
				set 
				{
					if (value < 0 || value > 65535)
						throw new ArgumentException();

					m_nPort = value;
				}
			}

			/// <summary>
			///		Converts request to low-level array of bytes, using the low-level type codes
			///		found in the SOCKS V5 Draft Request Message Fromat.
			/// </summary>
			internal byte[] MakeRequest()
			{
				// Version, command, reserved and address type take 4 bytes, then the address, then
				// 2 port bytes: 10 bytes for IPv4.
				int nRequestLength			= 4 + _GetAddressLength(m_aIPAddress) + 2;
				byte[] vbRequest			= new byte[nRequestLength];

				vbRequest[0]				= VERSION;
				vbRequest[1]				= (byte) m_nCommandType;
				// The reserved byte must be 0 in SOCKS5.
				vbRequest[2]				= 0x00;
				vbRequest[3]				= (byte) _GetAddressType(m_aIPAddress);
				_FillAddress(vbRequest, 4, m_aIPAddress);
				// The port goes into the last two bytes, so its offset follows the address length.
				_FillPort(vbRequest, nRequestLength-2, m_nPort);

				return vbRequest;
			}


			/// <summary>
			/// Sends the request to the proxy server and waits for a response.
			/// </summary>
            internal void Send(Stream aWriteStream, Stream aReadStream)
            {
                if (aWriteStream == null || aReadStream == null)
					throw new ArgumentNullException();

				byte[] vbRequest			= MakeRequest();

                aWriteStream.Write(vbRequest, 0, vbRequest.Length);
                aWriteStream.Flush();
                _Receive(aReadStream);
            }


			private void _Receive(Stream aStream)
			{
				byte	bVersion			= _ReadByte(aStream);
				byte	bReply				= _ReadByte(aStream);
				byte	bReserved			= _ReadByte(aStream);
				AddressType nAddressType	= _ReadAddressType(aStream);
					// Don't need to use these, but gotta read them
					// so the data stream will be ready for the third step
				byte[] bBoundAddress		= _ReadAddress(aStream, nAddressType);
                // The whole reply, including the bound address and port, is read before the error
                // check, so on success the stream is positioned at the tunnelled data.
                _ReadPort(aStream);
				if (bReply != 0x00)
				{
					string sError			= _GetReplyErrorMessage(bReply);
					throw new FinCommServiceException(
						FinCommServiceExceptionCode.ProxyError,
						sError);
				}
			}

			private CommandType m_nCommandType;
			private IPAddress m_aIPAddress;
			private int m_nPort;
		}
		
		private enum AddressType : byte
		{
			IPV4				= (byte) 0x01,
			/// <summary>
			/// These values are the SOCKS5 ATYP codes; domain names (3) are not supported.
			/// </summary>
			IPV6				= (byte) 0x04
		}

		private enum CommandType : byte
		{
			Connect				= (byte) 0x01
		}
	}
}
