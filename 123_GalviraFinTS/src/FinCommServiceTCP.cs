/*
 * Opens and drives one TCP connection for FinTS message exchange. Connect takes an optional port
 * off the address and resolves the host to an IP address. It then connects directly or through the
 * static SOCKS5 proxy, and it marks the instance Connected only after every step has succeeded.
 * SendReceive writes one request buffer and reads one response buffer over the same network
 * stream, passing both directions through the optional filter given to Connect. Socket failures in
 * Connect and SendReceive go through one helper, which rethrows them as FinCommServiceException
 * with a category code.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Net;

using Xenocode.Client.Attributes;

namespace Galvira.FinTS
{
    /// <summary>
    /// TCP/IP Communication Service.
    /// </summary>
	/// <remarks>
    /// An implementation of the <see cref="IFinCommService"/> interface for communication over
    /// TCP/IP.
    /// <para>
    /// For special purposes, a default SOCKS5 proxy can be defined using the <see cref="Proxy"/>
    /// property.
	/// </para>
    /// </remarks>
    [RenameSymbol(false)] public class FinCommServiceTcp : IFinCommService
    {
        #region Construction

        // Construct with service provider.
        [EntryPoint]
        public FinCommServiceTcp()
        {
        }

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// Gets the default SOCKS5 proxy.
        /// </summary>
        /// <value>
        /// If set, the contained values are used to create the underlying communication channel.
        /// If <see langword="null"/> (default), no proxy is used.
        /// </value>
        public static FinSocks5Proxy Proxy
        {
            get
            {
                return g_aProxy;
            }
            set
            {
                // The value is kept in a static field, so it applies to every later Connect on
                // every instance. Connections that are already open are not affected.
                g_aProxy = value;
            }
        }

        // Implements IFinCommService.State
        public FinCommServiceState State
        {
            get { return m_nState; }
        }

        // Implements IFinCommService.CommAddress
        public String CommAddress
        {
            get { return m_sCommAddress; }
        }

        // Implements IFinCommService.CommAddressSuffix
        public String CommAddressSuffix
        {
            // TCP addresses have no suffix, so this always returns null, and the suffix passed to
            // Connect is ignored.
            get { return null; }
        }

        #endregion

        #endregion

        #region Methods

        #region Public

        // Implements IFinCommService.Connect
        public void Connect(String sCommAddress, String sCommAddressSuffix, IFinFilter aFilter)
        {
            if (sCommAddress == null)
            {
                throw new ArgumentNullException();
            }
            if (sCommAddress.Length == 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            // Only an instance that is already Connected is rejected, so an instance can connect
            // again after Disconnect or after a failed Connect.
            if (m_nState == FinCommServiceState.Connected)
            {
                throw new InvalidOperationException("CommService instance is already connected.");
            }
            // Address and filter are stored before the connection attempt, so they remain set even
            // if the attempt then fails.
            m_sCommAddress = sCommAddress;
            m_aFilter = aFilter;

            // Use default port.
            int nPort = 3000;
            int nColonIndex = sCommAddress.LastIndexOf(':');
            if ((nColonIndex >= 0) &&
                ((sCommAddress.IndexOf(':') == nColonIndex) || (sCommAddress[nColonIndex - 1] == ']')))
            {
                // Explicit port is specified, so strip it from address for now.
                try
                {
                    // If the text after the colon is not a number, Parse throws. The port then
                    // stays 3000 and the address is not cut, because the Substring assignment
                    // comes after the Parse.
                    nPort = Int32.Parse(sCommAddress.Substring(nColonIndex + 1));
                    sCommAddress = sCommAddress.Substring(0, nColonIndex);
                }
                catch
                {
                    // Int32.Parse() failed;
                    // Ignore and scan entire string as IP address components.
                }
            }

            // Convert string to IP address.
            IPAddress aIPAddress = _IPAddressFromCommAddress(sCommAddress);

            // The proxy is read once, so the direct-or-proxy choice and the later SOCKS5 handshake
            // use the same object. The destination is already resolved above, so the proxy is
            // always asked for an IP address, never a host name.
            FinSocks5Proxy aProxy = Proxy;
            try
            {
                m_aTcpClient = new TcpClient();
                if (aProxy == null)
                {
                    // Connect to destination.
                    m_aTcpClient.Connect(aIPAddress, nPort);
                }
                else
                {
                    // Convert string to IP address.
                    IPAddress aProxyAddress = _IPAddressFromCommAddress(aProxy.Address);

                    // Connect to SOCKS5 proxy server.
                    m_aTcpClient.Connect(aProxyAddress, aProxy.Port);
                }

                // Get stream for communication.
                m_aNetStream = m_aTcpClient.GetStream();

                // If using proxy, talk SOCKS5.
                if (aProxy != null)
                {
                    // Under SOCKS5, the client offers method 0x00 (no authentication) alone. It
                    // also offers 0x02 (user name/password) when both credentials are non-empty,
                    // and it sends them only if the server chooses 0x02.
                    byte[] vbClientAuthMethods;
                    if ((aProxy.UserName != null) && (aProxy.UserName.Length > 0) &&
                        (aProxy.Password != null) && (aProxy.Password.Length > 0))
                    {
                        vbClientAuthMethods = new Byte[] { 0x00, 0x02 };
                    }
                    else
                    {
                        vbClientAuthMethods = new Byte[] { 0x00 };
                    }

                    // Negotiate authentication.
                    byte bServerAuthMethod = FinSocks5.NegotiateAuthenticationMethod(
                        m_aNetStream, vbClientAuthMethods);
                    if (bServerAuthMethod == 0x02)
                    {
                        // Authenticate.
                        FinSocks5.Authenticate(m_aNetStream, aProxy.UserName, aProxy.Password);
                    }

                    // Request TCP/IP connection request.
                    FinSocks5.Connect(m_aNetStream, aIPAddress, nPort);
                }

                // Setting Connected as the very last step is what the finally block relies on to
                // tell success from failure.
                m_nState = FinCommServiceState.Connected;
            }
			catch (SocketException xSocket)
			{
				// This helper always throws, so the catch never falls through. Exceptions of other
				// types pass through unchanged, but they still trigger the cleanup below.
				_RethrowSocketException(xSocket);
			}
			finally
			{
				// If a client exists but the state is not Connected, something failed after the
				// TcpClient was created, including during the SOCKS5 handshake. The half-open
				// client is closed and dropped.
				if ((m_nState != FinCommServiceState.Connected) && (m_aTcpClient != null))
				{
					m_aTcpClient.Close();
					m_aTcpClient = null;
				}
			}
        }

        // Implements IFinCommService.Disconnect
        public void Disconnect()
        {
            // Shut down connection.
            if (m_nState == FinCommServiceState.Connected)
            {
                // The stream is closed before the client. A SocketException during closing is
                // swallowed, and finally still sets Disconnected so that a later Connect is
                // allowed.
                try
                {
                    m_aNetStream.Close();
                    m_aTcpClient.Close();
                    m_aTcpClient = null;
                }
                catch (SocketException)
                {
                    // Ignore SocketExceptions
                }
                finally
                {
                    m_nState = FinCommServiceState.Disconnected;
                }
            }
            // The filter is cleared even when no connection was open.
            m_aFilter = null;
        }

        // Implements IFinCommService.SendReceive
        public FinMessageBuffer SendReceive(FinMessageBuffer aReqBuf, int nTimeout)
        {
            if (aReqBuf == null)
            {
                throw new ArgumentNullException();
            }
            // A timeout of 0 passes this check. As TcpClient.ReceiveTimeout in milliseconds, 0
            // means the receive waits with no time limit.
            if (nTimeout < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (m_nState != FinCommServiceState.Connected)
            {
                throw new InvalidOperationException("There is no established connection.");
            }

            FinMessageBuffer aRspBuf = null;
            try
            {
                // Set receive timeout.
                m_aTcpClient.ReceiveTimeout = nTimeout;

                // Get send stream.
                Stream aSendStream = m_aNetStream;
                // The filter wraps the network stream again on every call, separately for each
                // direction. The wrapped streams are not closed here, so the connection stays
                // usable for the next call.
                if (m_aFilter != null)
                {
                    aSendStream = m_aFilter.OutputFilter(aSendStream);
                }

                // Send message.
                aReqBuf.Write(aSendStream);
                // The flush makes a buffering filter push the whole request out before the code
                // blocks waiting for the reply.
                aSendStream.Flush();

                // Get receive stream.
                Stream aReceiveStream = m_aNetStream;
                if (m_aFilter != null)
                {
                    aReceiveStream = m_aFilter.InputFilter(aReceiveStream);
                }

                // Receive reply.
                aRspBuf = FinMessageBuffer.Read(aReceiveStream);
            }
            catch (System.IO.IOException xIO)
            {
                // NetworkStream reports socket errors, such as a receive timeout, as an
                // IOException wrapping a SocketException. Those are mapped through the same table,
                // and any other I/O error becomes ProtocolError.
                if (xIO.InnerException is SocketException)
                {
                    _RethrowSocketException((SocketException)xIO.InnerException);
                }
                else
                {
                    throw new FinCommServiceException(
                        FinCommServiceExceptionCode.ProtocolError, "I/O Error", xIO);
                }
            }
            catch (SocketException xSocket)
            {
                _RethrowSocketException(xSocket);
            }
            return aRspBuf;
        }

        #endregion

        #region Helper Functions
		/// <summary>
		/// This backs the Proxy property and is shared by all instances. Null means connect
		/// directly.
		/// </summary>
		private static FinSocks5Proxy g_aProxy = null;

        // Convert FinTS Communication Address to IP Address.
        private IPAddress _IPAddressFromCommAddress(String sCommAddress)
        {
			IPAddress aIPAddress = null;

			// FinTS tells us "host" could be an IP number or a host name, "It MUST be evaluted in the FinTS client".
			// So let's figure out what it is.
            UriHostNameType nHostNameType = Uri.CheckHostName(sCommAddress);
            // Uri.CheckHostName classifies the text. Literal IPv4 and IPv6 addresses are parsed
            // directly, and names go to DNS. Anything else, including an empty string, becomes
            // BadCommAddress. The proxy address goes through the same path.
            switch (nHostNameType)
            {
                case UriHostNameType.IPv4:
                case UriHostNameType.IPv6:
                    aIPAddress = IPAddress.Parse(sCommAddress);
                    break;
                case UriHostNameType.Dns:
                    aIPAddress = _ResolveDns(sCommAddress);
                    break;
                default:
                    throw new FinCommServiceException(
                        FinCommServiceExceptionCode.BadCommAddress);
            }
            return aIPAddress;
        }

        // Resolve DNS name to IP address.
        private IPAddress _ResolveDns(String sCommAddress)
        {
            try
            {
                // The first IPv4 address in the DNS answer is preferred. If none is IPv4, the
                // first entry is kept, whatever its family.
                IPHostEntry aHostEntry = Dns.GetHostEntry(sCommAddress);
                IPAddress aIPAddress = aHostEntry.AddressList[0];
                foreach (IPAddress aAddress in aHostEntry.AddressList)
                {
                    if (aAddress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        aIPAddress = aAddress;
                        break;
                    }
                }
                return aIPAddress;
            }
            catch (SocketException xSocket)
            {
                // A failed lookup is reported as BadCommAddress rather than ConnectFailure, with
                // the socket error attached as the inner exception.
                throw new FinCommServiceException(
                    FinCommServiceExceptionCode.BadCommAddress, "Socket Error", xSocket);
            }
        }

        // Convert low-level exception into appropriate high-level exception.
        private void _RethrowSocketException(SocketException xSocket)
        {
            FinCommServiceExceptionCode nCode;
            // Socket error codes fall into three categories. Codes not listed here fall to
            // ProtocolError, the same as the first group.
            switch (xSocket.ErrorCode)
            {
                case 10050:
                case 10052:
                    nCode = FinCommServiceExceptionCode.ProtocolError;
                    break;
                case 10051:
                case 10060:
                case 10061:
                case 10064:
                case 10065:
                case 11001:
                case 11002:
                case 11004:
                    nCode = FinCommServiceExceptionCode.ConnectFailure;
                    break;
                case 10053:
                case 10054:
                    nCode = FinCommServiceExceptionCode.ConnectionClosed;
                    break;
                default:
                    nCode = FinCommServiceExceptionCode.ProtocolError;
                    break;
            }
            throw new FinCommServiceException(nCode, "Socket Error", xSocket);
        }

        #endregion

        #endregion

        #region Member Variables

        /// <summary>
        /// The state starts at the enum's default value and is set to Connected only at the end of
        /// a successful Connect.
        /// </summary>
        private FinCommServiceState m_nState;
        private String m_sCommAddress;
        private IFinFilter m_aFilter;
        private TcpClient m_aTcpClient;
        /// <summary>
        /// This stream is obtained from m_aTcpClient and is shared by both directions of
        /// SendReceive.
        /// </summary>
        private NetworkStream m_aNetStream;

        #endregion
    }
}
