/*
 * Wraps one WCF channel to the licence service. The constructor builds a BasicHttp binding whose
 * security follows the endpoint's scheme, and every call reuses that channel until Dispose.
 * StartTransaction returns a LicenseTransaction, which PrepareTransaction checks; depending on its
 * result, the transaction is passed to Commit or not. CancelTransaction drops a transaction by
 * kanzlei and transaction id. The transaction, user-licence, overview and contract calls validate
 * their arguments, send encoded init data where the contract asks for it, and route any failure
 * through ConvertException. Callers of those calls therefore see a LicenseTransactionException
 * with a German message and a TransactionErrorCode. The other calls go straight to the channel,
 * and the two reset-code calls only turn service faults into ArgumentException.
 */
using System;
using System.IO;
using C1.C1Preview;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Lizenzen
{
    /// <summary>
    /// The debugger shows the endpoint address instead of the type name.
    /// </summary>
    [DebuggerDisplay("{address}")]
    public sealed class LizenzServiceClient : IDisposable
	{
		private Web.ILizenzService client;
        private readonly EndpointAddress address;
		public static readonly string ETAXLicSeparator = "\r\n--#!ETAX!#--\r\n";

		/// <summary>
		/// true selects the plain-HTTP endpoint and false the HTTPS one, which the string
		/// constructor then binds with transport security.
		/// </summary>
		public LizenzServiceClient(bool local)
			: this(local
				? "http://onlinelizenz.example/WcfLizenzService/LizenzService.svc"
				: "https://licensing.example/lizenzservice/LizenzService.svc")
		{}

		/// <summary>
		/// Throws for null or empty text, and new Uri throws for a relative or malformed address,
		/// so no channel exists for a bad address.
		/// </summary>
		public LizenzServiceClient(string endpointAddress)
		{
			if (string.IsNullOrEmpty(endpointAddress)) throw new ArgumentException("Keine Dienst-Adresse angegeben.");

			Uri uri = new Uri(endpointAddress);

			// Only an https scheme switches on transport security. Streamed MTOM transfer lets
			// protocol and PDF streams of up to 100 MB arrive without being held as one buffered
			// message.
			var binding = new BasicHttpBinding(uri.Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
			{
				TransferMode = TransferMode.Streamed,
				MessageEncoding = WSMessageEncoding.Mtom,
				MaxReceivedMessageSize = 104857600, // data transfer size 100MB
				MaxBufferSize = 104857600,
			};
			// Byte arrays in a message are capped at 1 MiB (1048576) and strings at 128 KB,
			// independent of the 100 MB message size.
			binding.ReaderQuotas.MaxArrayLength = 1048576;
			// Sending may take 2 minutes and receiving 5, so a slow protocol download surfaces as
			// a TimeoutException, which ConvertException maps to TransactionErrorCode.Timeout.
			binding.SendTimeout = TimeSpan.FromMinutes(2);
			binding.ReceiveTimeout = TimeSpan.FromMinutes(5);
			binding.ReaderQuotas.MaxStringContentLength = 0x20000; // 128 KB

			// The address field is assigned inside the call, so Uri reports the same
			// EndpointAddress the channel uses.
			client = ChannelFactory<Web.ILizenzService>.CreateChannel(binding, address = new EndpointAddress(uri));
		}

		public Uri Uri
		{
			get { return address.Uri; }
		}

		public LicenseTransaction StartTransaction(Guid kanzleiKennung, string userName)
		{
			// Guid.Empty is rejected before any network call. Because this throw sits outside the
			// try, it reaches the caller as a plain ArgumentException.
			if (kanzleiKennung == Guid.Empty) throw new ArgumentException("Ungültige Kanzleikennung.", "kanzleiKennung");
			try
			{
				// The init data is built from the same kennung that is sent beside it, inside the
				// try, so an encoding failure is converted as well.
				return client.StartTransaction(kanzleiKennung, GetInitData(kanzleiKennung), userName);
			}
			catch (Exception ex)
			{
				throw ConvertException(ex);
			}
		}

		/// <summary>
		/// Versucht eine Lizenztransaktion einzuleiten. Es gibt 3 Zustände, die zurückgeliefert werden können:
		/// <list type="number">
		/// <item>bool-Rückgabe = true: Es gab Änderungen, das Protokoll wird zurückgeliefert (siehe <see cref="protocol"/>)</item>
		/// <item>bool-Rückgabe = false, pending-Info wird zurückgeliefert: Es gab Änderungen, die noch bestätigt werden müssen (siehe <see cref="pending"/>)</item>
		/// <item>bool-Rückgabe = false, pending-Info ist null: Es gab keine Änderungen, die Transaktion kann direkt abgeschlossen werden (Anruf der Methode <see cref="Commit"/> nicht nötig)</item>
		/// </list>
		/// Im Fehlerfall wird eine Exception geworfen.
		/// </summary>
		public bool PrepareTransaction(LicenseTransaction transaction, out C1PrintDocument protocol, out PendingTransaction pending, out string[] warnings)
		{
			if (transaction == null) throw new ArgumentNullException("transaction");
			// A transaction that reports an Error text is refused, with that text as the exception
			// message, before anything is sent.
			string error = transaction.Error;
			if (!string.IsNullOrEmpty(error)) throw new ArgumentException(error, "transaction");

			var msg = new Web.TransactionMessage(transaction);
			try
			{
				var result = client.PrepareTransaction(msg);

				pending = result.PendingTransaction;
				// A missing warnings array becomes an empty one, so callers can iterate without a
				// null check.
				warnings = result.Warnings ?? Array.Empty<string>();
				// The using disposes the protocol stream on every path out, including the early
				// returns and an exception.
				using (result.Protocol)
				{
					if (pending != null)
					{ // new licences must be confirmed by the user
                        protocol = null;
						using (var mem = new MemoryStream())
						{
							result.Protocol.CopyTo(mem);
							if (mem.Length > 0) pending.PdfProtocol = mem.ToArray();
						}
						return false;
					}
					else if (result.ContainsChanges)
					{
						// The document is loaded inside the using, while the stream is still open.
						protocol = new C1PrintDocument();
						protocol.Load(result.Protocol);
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				throw ConvertException(ex);
			}
			// Reached when nothing is pending and the result holds no changes, which is the third
			// state of the summary.
			protocol = null;
			return false;
		}

		/// <summary>
		/// Schließt die Transaktion ab. Bei Bedarf wird ein Änderungsprotokoll in pdfFileName geschrieben.
		/// </summary>
		/// <returns>false wenn es keine Änderungen gab, true wenn ein Änderungsprotokoll geschrieben wurde</returns>
		public bool Commit(LicenseTransaction transaction, string pdfFileName)
		{
			if (transaction == null) throw new ArgumentNullException("transaction");
			string error = transaction.Error;
			if (!string.IsNullOrEmpty(error)) throw new ArgumentException(error, "transaction");

			// The file is opened with FileMode.Create before the service call, so an existing file
			// is truncated even when the result has no changes or the call fails. FileShare.Read
			// lets other readers open it meanwhile. Errors opening the file are outside the try
			// and are not converted.
			using (FileStream pdf = new FileStream(pdfFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
			{
				var msg = new Web.TransactionMessage(transaction);
				try
				{
					var result = client.Commit(msg);
					// With no changes the file stays empty and nothing is read from the protocol
					// stream.
					if (!result.ContainsChanges) return false;
					using (result.Protocol)
						result.Protocol.CopyTo(pdf);
					return true;
				}
				catch (Exception ex)
				{
					throw ConvertException(ex);
				}
			}
		}

		public bool CancelTransaction(Guid kanzleiKennung, Guid transactionId)
		{
			// Both ids must be non-empty. The bool is the service's answer, passed on unchanged.
			if (kanzleiKennung == Guid.Empty) throw new ArgumentException("Ungültige Kanzleikennung.", "kanzleiKennung");
			if (transactionId == Guid.Empty) throw new ArgumentException("Ungültige Transaktionskennung.", "transactionId");
			try
			{
				return client.CancelTransaction(kanzleiKennung, transactionId);
			}
			catch (Exception ex)
			{
				throw ConvertException(ex);
			}
		}

		public Web.LicenseRequestResponseCode GetLicenseForUser(Guid kanzleiKennung, Guid firmaKennung, long webUserId, out string result)
		{
			if (kanzleiKennung == Guid.Empty) throw new ArgumentException("Ungültige Kanzleikennung.", "kanzleiKennung");
			if (firmaKennung == Guid.Empty) throw new ArgumentException("Ungültige Installationskennung.", "firmaKennung");
			// The web user id must be positive, so 0 and negative ids fail before the request is
			// built.
			if (webUserId <= 0L) throw new ArgumentException("Ungültige Web-Benutzer-Id.", "webUserId");
			try
			{
				var msg = new Web.LicenseRequestMessage(kanzleiKennung, firmaKennung, webUserId);
				var response = client.GetLicenseForUser(msg);
				// The result out value is only assigned on success. On failure the converted
				// exception leaves the method instead.
				result = response.Response;
				return response.ResultCode;
			}
			catch (Exception ex)
			{
				throw ConvertException(ex);
			}
		}

		/// <summary>
		/// The returned stream is not disposed here, so the caller owns it. This overload calls
		/// GetUserOverview on the service, while the next one calls GetUserGroupOverview with a key
		/// date, firm id and remote user ids.
		/// </summary>
		public Stream GetUserOverview(Guid kanzleiKennung, string userName)
		{
			if (kanzleiKennung == Guid.Empty) throw new ArgumentException("Ungültige Kanzleikennung.", "kanzleiKennung");

			try
			{
				return client.GetUserOverview(kanzleiKennung, GetInitData(kanzleiKennung), userName);
			}
			catch (Exception ex)
			{
				throw ConvertException(ex);
			}
		}
		
		public Stream GetUserOverview(Guid kanzleiKennung, string userName, DateTime stichtag, Guid firmaId, long[] remoteUserIds, bool includeGebuehren)
		{
			if (kanzleiKennung == Guid.Empty) throw new ArgumentException("Ungültige Kanzleikennung.", "kanzleiKennung");

			try
			{
				return client.GetUserGroupOverview(kanzleiKennung, GetInitData(kanzleiKennung), userName, stichtag, firmaId, remoteUserIds, includeGebuehren);
			}
			catch (Exception ex)
			{
				throw ConvertException(ex);
			}
		}

		/// <summary>
		/// Unlike the overview calls, this one sends no init data, only the kanzlei id.
		/// </summary>
		public Stream GetVertrag(Guid kanzleiKennung)
		{
			if (kanzleiKennung == Guid.Empty) throw new ArgumentException("Ungültige Kanzleikennung.", "kanzleiKennung");

			try
			{
				return client.GetVertrag(kanzleiKennung);
			}
			catch (Exception ex)
			{
				throw ConvertException(ex);
			}
		}

		/// <summary>
		/// Returns the exception instead of throwing it, so callers write "throw
		/// ConvertException(ex)". The order of the checks matters: EndpointNotFoundException,
		/// FaultException, SecurityNegotiationException and ActionNotSupportedException all derive
		/// from CommunicationException. If the CommunicationException branch came first, it would
		/// swallow all four. TimeoutException is not a CommunicationException and could sit
		/// anywhere.
		/// </summary>
		private static LicenseTransactionException ConvertException(Exception ex)
		{
			if (ex is EndpointNotFoundException) {
				Trace.TraceError("Keine Verbindung zum Lizenzdienst: {0}",ex);
                return new LicenseTransactionException(TransactionErrorCode.CantConnect, "Es kann keine Verbindung zum Lizenzdienst hergestellt werden. Stellen Sie sicher, dass keine Firewall die Verbindung blockiert und versuchen Sie es später nochmal.\r\nSollte das Problem länger bestehen, melden Sie sich bitte bei der vallalia-software AG.");
            } else if (ex is TimeoutException) {
				Trace.TraceError("Zeitüberschreitung beim warten auf einer Antwort vom Lizenzdienst: {0}",ex);
                return new LicenseTransactionException(TransactionErrorCode.Timeout, "Der angeforderte Vorgang dauert zu lange. Stellen Sie sicher, dass eine Internetverbindung besteht und versuchen Sie es später nochmal.\r\nSollte das Problem länger bestehen, melden Sie sich bitte bei der vallalia-software AG.");
            } else if (ex is FaultException<Web.LicenseTransactionError> fault) {
				// For a typed fault, the server's own code and message are passed through
				// unchanged instead of a local text.
				Trace.TraceError("Transaktionsfehler: {0} {1} {2}",ex, fault.Detail.Code, fault.Detail.Message);
                return new LicenseTransactionException(fault.Detail.Code, fault.Detail.Message);
			} else if (ex is SecurityNegotiationException secu) {	
				Trace.TraceError("Gesicherte Verbindung zum Lizenzdienst nicht möglich: {0}",ex);
                // Here and in the last branch, the original exception is handed to
                // LicenseTransactionException together with its message.
                return new LicenseTransactionException(TransactionErrorCode.CantConnect, "Eine gesicherte Verbindung zum Lizenzdienst kann nicht aufgebaut werden.", ex.Message, null, null, secu);
            } else if (ex is ActionNotSupportedException) {
                Trace.TraceError("Programmstand veraltet: {0}",ex);
                return new LicenseTransactionException(TransactionErrorCode.InternalError, "Ihr Programmstand ist veraltet. Stellen Sie sicher, dass das aktuelle Internetupdate eingespielt ist.");
            } else if (ex is CommunicationException) {
                Trace.TraceError("Verbindung zum Lizenzdienst abgebrochen: {0}",ex);
                return new LicenseTransactionException(TransactionErrorCode.CommunicationError, "Die Verbindung zum Lizenzdienst wurde abgebrochen. Stellen Sie sicher, dass eine Internetverbindung besteht.");
            } else {
                Trace.TraceError("Fehler bei der Kommunikation mit dem Lizenzdienst: {0}",ex);
				return new LicenseTransactionException(TransactionErrorCode.Unknown, "Fehler bei der Kommunikation mit dem Lizenzdienst.", ex.Message, null, null, ex);
			}
		}

		/// <summary>
		/// Builds a 24-byte block: the 16 Guid bytes at offset 0, then the 8 bytes of today's OLE
		/// Automation date as a double at offset 16 (16 + 8 = 24). The block then goes through
		/// LicenseEncoder.Encode. Because DateTime.Today is used, the result changes from day to
		/// day.
		/// </summary>
		private static byte[] GetInitData(Guid lizenzKennung)
		{
			byte[] init = new byte[24];
			lizenzKennung.ToByteArray().CopyTo(init, 0);
			BitConverter.GetBytes(DateTime.Today.ToOADate()).CopyTo(init, 16);
			return LicenseEncoder.Encode(init);
		}

		/// <summary>
		/// Hidden from ordinary IntelliSense. Like the other Pauschale calls, this passes straight
		/// to the channel, so raw WCF exceptions reach the caller without conversion.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string GetPauschalenServiceUri()
		{
			return client.GetPauschalenServiceUri();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LizenzPauschale LoadPauschale(int id)
		{
			return client.LoadPauschale(id);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public List<LizenzPauschale> LoadPauschalen(string adresscode)
		{
			return client.LoadPauschalen(adresscode);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool EndPauschale(int pauschaleId, DateTime ende)
		{
			return client.EndPauschale(pauschaleId, ende);
		}

        /// <summary>
        /// Returns the service's bool unchanged and does not convert exceptions.
        /// </summary>
        public bool StartUpdatePauschalen()
        {
            return client.StartUpdatePauschalen();
        }       

        public bool StartUpdateStatistik(DateTime von, DateTime bis)
        {
			return client.StartUpdateStatistik(von, bis);
        }

		public Kunde GetKunde(Guid lizenzKennung)
		{
			return client.GetKunde(lizenzKennung);
		}

		/// <summary>
		/// Adds Environment.UserName as the issuing user. Only LicenseTransactionError faults
		/// become ArgumentException carrying the server message; the fault itself is not attached,
		/// and every other exception propagates as it is.
		/// </summary>
		public string GenerateResetPasswordCode(string adresscode, int ticketNr, long mdId, int mdNummer, string passHash, string angefordertVon)
		{
			try
			{
				return client.GenerateResetPasswordCode(adresscode, ticketNr, mdId, mdNummer, passHash, angefordertVon, Environment.UserName);
			}
			catch (FaultException<Web.LicenseTransactionError> fault)
			{
				throw new ArgumentException(fault.Detail.Message);
			}
		}

		/// <summary>
		/// Works the same way as the previous method but sends the licence file bytes instead of an
		/// address code.
		/// </summary>
		public string GenerateETLResetPasswordCode(byte[] licFile, int ticketNr, long mdId, int mdNummer, string passHash, string angefordertVon)
		{
			try
			{
				return client.GenerateETLResetPasswordCode(licFile, ticketNr, mdId, mdNummer, passHash, angefordertVon, Environment.UserName);
			}
			catch (FaultException<Web.LicenseTransactionError> fault)
			{
				throw new ArgumentException(fault.Detail.Message);
			}
		}

		public ILizenzAdresse[] GetAdressenList()
		{
			// The service returns a LizenzAdresse array, which reaches callers through array
			// covariance. Storing a different ILizenzAdresse implementation into it would throw
			// ArrayTypeMismatchException.
			var list = client.GetAdressenList();
			return list;
		}

		/// <summary>
		/// Disposes the channel through IDisposable and nulls the field, so a second Dispose does
		/// nothing.
		/// </summary>
		public void Dispose()
		{
			if (client != null)
			{
				(client as IDisposable)?.Dispose();
				client = null;
			}
		}
	}
}
