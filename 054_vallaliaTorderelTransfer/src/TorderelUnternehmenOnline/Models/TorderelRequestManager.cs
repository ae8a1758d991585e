/*
 * Talks to the remote identity and accounting service through HttpWebRequest, with Json.NET for
 * bodies. A caller first loads the DiscoveryServer, whose endpoint URIs every other method reads.
 * The token methods exchange an authorization code with PKCE, or a refresh token, for a token
 * using HTTP Basic client credentials, and the API methods send that token's access token as a
 * Bearer header. Data transfers run as a job: create it, upload files as multipart form data, then
 * mark it ready. Most API methods turn a WebException into a TorderelRequestException through
 * TranslateException, while other exceptions are traced and the method returns its default result.
 */
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
	/// <summary>
	/// Class to get all necessary object and information from and to Torderel.
	/// </summary>
	internal static class TorderelRequestManager
	{
		#region public methods

		/// <summary>
		/// Requests the discovery server.
		/// </summary>
		/// <param name="discoveryUri">The discovery URI.</param>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException"></exception>
		internal static DiscoveryServer RequestDiscoveryServer(Uri discoveryUri)
		{
			// Anonymous GET of the discovery JSON. Nothing here catches, so a WebException from
			// GetResponse reaches the caller unchanged.
			var torderelRequest = (HttpWebRequest)WebRequest.Create(discoveryUri);
			torderelRequest.Method = "GET";
			torderelRequest.Accept = "application/json";
			using (var torderelResponse = (HttpWebResponse)torderelRequest.GetResponse())
			using (var responseStream = new StreamReader(torderelResponse.GetResponseStream() ?? throw new InvalidOperationException()))
			{
				// Keys absent from the JSON leave the matching Uri properties null, and the later
				// requests built from them depend on those values.
				return JsonConvert.DeserializeObject<DiscoveryServer>(responseStream.ReadToEnd());
			}
		}

		/// <summary>
		/// Requests the JWKS.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException"></exception>
		internal static Jwks RequestJwks(DiscoveryServer discovery)
		{
			// discovery.JwksUri must already be filled by RequestDiscoveryServer. The key set
			// comes back as Jwks with no error translation.
			var torderelRequest = (HttpWebRequest)WebRequest.Create(discovery.JwksUri);
			torderelRequest.Method = "GET";
			torderelRequest.Accept = "application/json";
			using (var torderelResponse = (HttpWebResponse)torderelRequest.GetResponse())
			using (var responseStream = new StreamReader(torderelResponse.GetResponseStream() ?? throw new InvalidOperationException()))
			{
				return JsonConvert.DeserializeObject<Jwks>(responseStream.ReadToEnd());
			}
		}

		/// <summary>
		/// Reads the authorization response string.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <returns></returns>
		internal static TorderelAuthorization ReadAuthorizationResponseString(string s)
		{
			string code = null;
			string idToken = null;
			string state = null;
			string sessionState = null;

			// Each match is a run of word characters ending in '=' followed by everything up to
			// the next '&'. For "cb?code=abc&session_state=s1" this yields "code=" with "abc" and
			// "session_state=" with "s1". Because \w includes '_', session_state is matched whole
			// and is not mistaken for state.
			var regex = new Regex(@"(?'typ'\w{1,}=)(?'value'[^&]*)");
			foreach (Match match in regex.Matches(s))
			{
				// Unknown keys are ignored, a repeated key keeps its last value, absent keys stay
				// null, and values are passed on without URL-decoding.
				switch (match.Groups["typ"].Value)
				{
					case "code=":
						code = match.Groups["value"].Value;
						break;
					case "id_token=":
						idToken = match.Groups["value"].Value;
						break;
					case "state=":
						state = match.Groups["value"].Value;
						break;
					case "session_state=":
						sessionState = match.Groups["value"].Value;
						break;
				}
			}

			return new TorderelAuthorization(code, idToken, state, sessionState);
		}

		/// <summary>
		/// Requests the first access token.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="authorizationResponse">The authorization response.</param>
		/// <param name="pkce">The PKCE.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="clientSecret">The client secret.</param>
		/// <param name="redirectUri">The redirect URI.</param>
		/// <returns></returns>
		internal static T RequestFirstAccessTokenAsync<T>(DiscoveryServer discovery, TorderelAuthorization authorizationResponse,
			Pkce pkce, string clientId, string clientSecret, string redirectUri) where T : IToken
		{
			try
			{
				var request = System.Net.WebRequest.Create(discovery.TokenEndpoint);
				// The form body carries redirect_uri, code, the PKCE code_verifier and grant_type,
				// each URL-encoded, so the ASCII encoding below loses no characters.
				var data = "redirect_uri=" + HttpUtility.UrlEncode(redirectUri) +
						   "&code=" + HttpUtility.UrlEncode(authorizationResponse.Code) + "&code_verifier=" + HttpUtility.UrlEncode(pkce.CodeVerifier) + "&grant_type=" + HttpUtility.UrlEncode("authorization_code");
				var byteArray = System.Text.Encoding.ASCII.GetBytes(data);
				request.Method = "POST";
				var networkCredential = new NetworkCredential(clientId, clientSecret);
				// Client ID and secret are offered as Basic credentials registered only for the
				// token endpoint URI.
				var cache = new CredentialCache { { discovery.TokenEndpoint, "Basic", networkCredential } };
				request.PreAuthenticate = true;
				request.Credentials = cache;
				request.ContentType = "application/x-www-form-urlencoded";
				// ContentLength is fixed before the body is written, so it must match the byte
				// count written below.
				request.ContentLength = byteArray.Length;
				using (var requestStream = request.GetRequestStream())
				{
					requestStream.Write(byteArray, 0, byteArray.Length);
				}
				using (var torderelResponse = (HttpWebResponse)request.GetResponse())
				using (var responseStream = new StreamReader(torderelResponse.GetResponseStream() ?? throw new InvalidOperationException()))
				{
					// T must implement IToken so that the expiry below can be set on whatever
					// Json.NET fills in.
					var token = JsonConvert.DeserializeObject<T>(responseStream.ReadToEnd());
					// The expiry is the local clock plus ExpiresIn seconds, taken after the body
					// is read. ExpiresIn 3600 gives one hour from now.
					token.RefreshTokenExpiryDate = DateTime.Now.AddSeconds(token.ExpiresIn);
					return token;
				}
			}
			catch (WebException ex)
			{
				// An HTTP error is turned into a TorderelRequestException that carries the service's
				// error body when there is one.
				throw TranslateException(ex);
			}
		}

		/// <summary>
		/// Requests the new access token.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="refreshToken">The refresh token.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="clientSecret">The client secret.</param>
		/// <returns></returns>
		internal static T RequestNewAccesstoken<T>(DiscoveryServer discovery, IToken refreshToken, string clientId, string clientSecret) where T : IToken
		{
			var request = System.Net.WebRequest.Create(discovery.TokenEndpoint);
			// This is the same Basic-authenticated form POST as the first token request, with only
			// the refresh token and grant type in the body. There is no catch here, so a
			// WebException propagates untranslated.
			var data = "refresh_token=" + HttpUtility.UrlEncode(refreshToken.RefreshToken) + "&grant_type=" + HttpUtility.UrlEncode("refresh_token");
			var byteArray = System.Text.Encoding.ASCII.GetBytes(data);
			request.Method = "POST";
			var networkCredential = new NetworkCredential(clientId, clientSecret);
			var cache = new CredentialCache { { discovery.TokenEndpoint, "Basic", networkCredential } };
			request.PreAuthenticate = true;
			request.Credentials = cache;
			request.ContentType = "application/x-www-form-urlencoded";
			request.ContentLength = byteArray.Length;
			using (var requestStream = request.GetRequestStream())
			{
				requestStream.Write(byteArray, 0, byteArray.Length);
			}
			using (var torderelResponse = (HttpWebResponse)request.GetResponse())
			using (var responseStream = new StreamReader(torderelResponse.GetResponseStream() ?? throw new InvalidOperationException()))
			{
				var token = JsonConvert.DeserializeObject<T>(responseStream.ReadToEnd());
				token.RefreshTokenExpiryDate = DateTime.Now.AddSeconds(token.ExpiresIn);
				return token;
			}
		}

		/// <summary>
		/// Logouts the specified discovery.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="clientSecret">The client secret.</param>
		/// <param name="state">The state.</param>
		/// <param name="logoutRedirectUri">The logout redirect URI.</param>
		internal static void Logout(DiscoveryServer discovery, IToken token, string clientId, string clientSecret, string state, string logoutRedirectUri)
		{
			// The end-session call is a GET whose query holds the ID token as id_token_hint and
			// the URL-encoded post-logout redirect. The body is read to the end and discarded, so
			// success means only that no exception was thrown.
			var request = (HttpWebRequest)WebRequest.Create($"{discovery.EndSessionEndpoint}?" + "id_token_hint=" + HttpUtility.UrlEncode(token.Idtoken) + "&post_logout_redirect_uri=" + HttpUtility.UrlEncode(logoutRedirectUri));
			request.Method = "GET";
			using (var response = (HttpWebResponse)request.GetResponse())
			using (var responseStream = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException()))
			{
				responseStream.ReadToEnd();
			}
		}

		/// <summary>
		/// Requests the userinfo.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <returns></returns>
		internal static T RequestUserInfo<T>(DiscoveryServer discovery, Token token) where T : IUserInfo
		{
			// Goes through the shared Bearer GET helper. WebExceptions are not translated here.
			using (var response = (HttpWebResponse)GetTorderelApiHttpWebRequest(discovery.UserinfoEndpoint, token.AccessToken).GetResponse())
			using (var responseStream = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException()))
			{
				return JsonConvert.DeserializeObject<T>(responseStream.ReadToEnd());
			}
		}

		/// <summary>
		/// Requests the clients.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <returns></returns>
		internal static T RequestClients<T>(DiscoveryServer discovery, Token token) where T : IClients
		{
			var request = GetTorderelApiHttpWebRequest(discovery.ClientsEndpoint, token.AccessToken);
			// default(T) is what the caller gets when a non-HTTP failure is logged below.
			T clients = default;
			try
			{
				using (var response = (HttpWebResponse)request.GetResponse())
				using (var responseStream = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException()))
				{
					// HTTP errors are rethrown as TorderelRequestException, while every other
					// exception is logged and swallowed.
					clients = JsonConvert.DeserializeObject<T>(responseStream.ReadToEnd());
				}
			}
			catch (WebException ex)
			{
				throw TranslateException(ex);
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}

			return clients;
		}

		/// <summary>
		/// Requests the basic data for client.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">discovery</exception>
		internal static T RequestBasicDataForClient<T>(DiscoveryServer discovery, Token token, string clientId) where T : Client
		{
			// These checks run before any request. An empty clientId is also reported as
			// ArgumentNullException.
			if (discovery == null)
				throw new ArgumentNullException(nameof(discovery));
			if (token == null)
				throw new ArgumentNullException(nameof(token));
			if (string.IsNullOrEmpty(clientId))
				throw new ArgumentNullException(nameof(clientId));

			T client = default;
			try
			{
				// The URI is clients/{clientId} under the accounting API root derived in
				// DiscoveryServer.
				using (var response = (HttpWebResponse)GetTorderelApiHttpWebRequest(discovery.GetClientBasicDataEndpoint(clientId), token.AccessToken).GetResponse())
				using (var responseStream = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException()))
				{
					client = JsonConvert.DeserializeObject<T>(responseStream.ReadToEnd());
				}
			}
			catch (WebException ex)
			{
				throw TranslateException(ex);
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}

			return client;
		}

		/// <summary>
		/// Get all accounting document types from one client.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">discovery</exception>
		public static List<AccountDocumentType> GetAccountingDocumentTypes(DiscoveryServer discovery, Token token, string clientId)
		{
			if (discovery == null)
				throw new ArgumentNullException(nameof(discovery));
			if (token == null)
				throw new ArgumentNullException(nameof(token));
			if (string.IsNullOrEmpty(clientId))
				throw new ArgumentNullException(nameof(clientId));

			// The result starts as an empty list, so a logged non-HTTP failure returns an empty
			// list instead of null. A JSON body of null would still replace it with null.
			var accountingDocumentTypes = new List<AccountDocumentType>();
			try
			{
				using (var response = (HttpWebResponse)GetTorderelApiHttpWebRequest(discovery.GetAccountingDocumentsDocumentTypesEndpoint(clientId), token.AccessToken).GetResponse())
				using (var responseStream = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException()))
				{
					accountingDocumentTypes = JsonConvert.DeserializeObject<List<AccountDocumentType>>(responseStream.ReadToEnd());
				}
			}
			catch (WebException ex)
			{
				throw TranslateException(ex);
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}

			return accountingDocumentTypes;
		}

		/// <summary>
		/// Creates the data transfer.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="importType"></param>
		/// <param name="accountingMonth"></param>
		/// <param name="files">The files.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">
		/// discovery
		/// </exception>
		internal static string CreateDataTransfer(DiscoveryServer discovery, Token token, string clientId, DxsoImportType importType, string accountingMonth, IEnumerable<string> files)
		{
			// The three steps must run in this order, all against the job ID from the create
			// response: create the job, upload the files into it, then mark it ready. If creation
			// logged a non-HTTP failure and returned null, AttachFilesToDxsoJob stops with
			// ArgumentNullException for cdtr before any upload.
			var dtr = CreateDxsoJob(discovery, token, clientId, importType, accountingMonth);
			AttachFilesToDxsoJob(discovery, token, clientId, dtr, files);
			FinalizeDxsoJob(discovery, token, clientId, dtr);
			return dtr.Id;
		}

		/// <summary>
		/// Creates the dxso job.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="importType"></param>
		/// <param name="accountingMonth"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">
		/// discovery
		/// </exception>
		/// <exception cref="System.InvalidOperationException"></exception>
		internal static DataTransferResponse CreateDxsoJob(DiscoveryServer discovery, Token token, string clientId, DxsoImportType importType, string accountingMonth)
		{
			if (discovery == null)
				throw new ArgumentNullException(nameof(discovery));
			if (token == null)
				throw new ArgumentNullException(nameof(token));
			if (string.IsNullOrEmpty(clientId))
				throw new ArgumentNullException(nameof(clientId));

			DataTransferResponse dtr = null;
			try
			{
				// Sends a POST to the dxso-jobs collection with a JSON body of the form
				// {"import_type": ..., "configuration": {"accounting_month": ...}}. import_type
				// uses Json.NET's default serialization of the enum type.
				var createJobRequest = (HttpWebRequest)WebRequest.Create($"{discovery.GetDxsoJobsEndpoint(clientId)}");
				createJobRequest.Method = "POST";
				createJobRequest.Accept = "application/json";
				createJobRequest.ContentType = "application/json;charset=UTF-8";
				// The Bearer header is added by hand because this request is a POST with a JSON
				// body, not the GET the shared helper builds.
				createJobRequest.Headers.Add("Authorization", "Bearer " + HttpUtility.UrlEncode(token.AccessToken));
				using (var sw = new StreamWriter(createJobRequest.GetRequestStream()))
				{
					var requestString = JsonConvert.SerializeObject(new
					{
						import_type = importType,
						configuration =
						new
						{
							accounting_month = accountingMonth
						}
					});
					sw.Write(requestString);
					sw.Flush();
				}
				using (var torderelResponse = (HttpWebResponse)createJobRequest.GetResponse())
				using (var responseStream = new StreamReader(torderelResponse.GetResponseStream() ?? throw new InvalidOperationException()))
				{
					dtr = JsonConvert.DeserializeObject<DataTransferResponse>(responseStream.ReadToEnd());
				}
			}
			catch (WebException ex)
			{
				var ex2 = TranslateException(ex);
				// A service fault whose description names restapi.InvalidDxsoImportTargetFault is
				// rewritten with a German message that names the affected folder by import type
				// and the missing accounting month. The Error and the original WebException are
				// kept. A missing Error or Description makes the condition false, so the
				// translated exception is thrown as it is.
				if (ex2.Error?.Description?.Contains("restapi.InvalidDxsoImportTargetFault") == true)
				{
					string message;
					switch (importType)
					{
						case DxsoImportType.AccountsPayableLedgerImport:
							message =
								$"Für den Rechnungsausgangsordner in TORDERELUnternehmen online fehlt der Zeitraum {accountingMonth}. Bitte legen Sie den Zeitraum für diesen Ordner in TORDERELUnternehmen online fest.";
							break;
						case DxsoImportType.AccountsReceivableLedgerImport:
							message =
								$"Für den Rechnungseingangsordner in TORDERELUnternehmen online fehlt der Zeitraum {accountingMonth}. Bitte legen Sie den Zeitraum für diesen Ordner in TORDERELUnternehmen online fest.";
							break;
						case DxsoImportType.CashLedgerImport:
							message =
								$"Für den Kassenordner in TORDERELUnternehmen online fehlt der Zeitraum {accountingMonth}. Bitte legen Sie den Zeitraum für diesen Ordner in TORDERELUnternehmen online fest.";
							break;
						default:
							message =
								$"Für den Datentransfer(Ordner) nach TORDERELUnternehmen online fehlt der Zeitraum {accountingMonth}. Bitte legen Sie den Zeitraum für diesen Ordner in TORDERELUnternehmen online fest.";
							break;
					}

					ex2 = new TorderelRequestException(ex2.Error, message, ex2.InnerException);
				}
				throw ex2;
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}

			// This is null when a non-HTTP failure was logged above.
			return dtr;
		}

		/// <summary>
		/// Translates the exception.
		/// </summary>
		/// <param name="we">The we.</param>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException"></exception>
		private static TorderelRequestException TranslateException(WebException we)
		{
			// No response object means the request got no HTTP answer, so there is no error body.
			// The exception carries a null Error and the WebException's own message.
			if (we.Response == null)
			{
				Trace.TraceError(we.ToString());
				return new TorderelRequestException(null, we.Message, we);
			}

			using (var responseStream = new StreamReader((we.Response).GetResponseStream() ?? throw new InvalidOperationException()))
			{
				var jsonString = responseStream.ReadToEnd();
				System.Diagnostics.Trace.TraceError("Exception-Response: " + jsonString);
				// The error body is expected to be JSON; if it is not, the exception from parsing
				// it escapes instead of a TorderelRequestException.
				var message = JsonConvert.DeserializeObject<Error>(jsonString);
				Trace.TraceError(we.ToString());
				// For a 404 the message is replaced by a German text saying the resource no longer
				// exists, while any other status keeps the WebException message. Both keep the
				// parsed Error and the WebException as inner exception.
				if (we.Response != null && ((HttpWebResponse)we.Response).StatusCode == HttpStatusCode.NotFound)
				{
					return new TorderelRequestException(message,
													"Die gesuchte Ressource existiert in TORDERELUnternehmen online nicht mehr.",
													we);
				}

				return new TorderelRequestException(message, we.Message, we);
			}
		}

		/// <summary>
		/// Attaches the files to dxso job.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="cdtr">The CDTR.</param>
		/// <param name="files">The files.</param>
		/// <exception cref="System.ArgumentNullException">
		/// discovery
		/// </exception>
		/// <exception cref="System.InvalidOperationException"></exception>
		private static void AttachFilesToDxsoJob(DiscoveryServer discovery, Token token, string clientId, DataTransferResponse cdtr, IEnumerable<string> files)
		{
			if (discovery == null)
				throw new ArgumentNullException(nameof(discovery));
			if (token == null)
				throw new ArgumentNullException(nameof(token));
			if (string.IsNullOrEmpty(clientId))
				throw new ArgumentNullException(nameof(clientId));
			// cdtr must carry the job ID returned by CreateDxsoJob, since the files URI is built
			// from it.
			if (cdtr == null || string.IsNullOrEmpty(cdtr.Id))
				throw new ArgumentNullException(nameof(cdtr));
			if (files == null)
				throw new ArgumentNullException(nameof(files));

			try
			{
				// The boundary is a fresh value per call, taken from the current tick count in
				// hex. Each part starts with CRLF--boundary CRLF, which also ends the previous
				// part's data, and the final delimiter adds the closing --.
				var boundary = "----=" + DateTime.Now.Ticks.ToString("x");
				var beginBoundary = Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
				var endBoundary = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

				var request =
					(HttpWebRequest)WebRequest.Create($"{discovery.GetDxsoJobsFilesEndpoint(clientId, cdtr.Id)}");
				request.ContentType = "multipart/form-data; boundary=\"" + boundary + "\"";
				request.Method = "POST";
				request.KeepAlive = true;
				request.Headers.Add("Authorization", "Bearer " + HttpUtility.UrlEncode(token.AccessToken));
				request.Headers.Add("MIME-Version", "1.0");

				using (var requestStream = request.GetRequestStream())
				{
					// Each file becomes one part named files, sent under its bare file name
					// without directory and copied in 2048-byte chunks. An empty sequence sends
					// only the closing delimiter.
					foreach (var fi in files)
					{
						if (!File.Exists(fi))
						{
							throw new InvalidOperationException("Die Datei '" + fi + "' existiert nicht.");
						}
						var fiInfo = new FileInfo(fi);
						var buffer = new byte[2048];
						var partMetadata = Encoding.UTF8.GetBytes(
							"Content-Disposition: form-data; name=\"files\"; filename=\"" + fiInfo.Name + "\"\r\n" +
							"Content-Type: application/octet-stream\r\n\r\n");
						requestStream.Write(beginBoundary, 0, beginBoundary.Length);
						requestStream.Write(partMetadata, 0, partMetadata.Length);
						using (var fileStream = new FileStream(fiInfo.FullName, FileMode.Open, FileAccess.Read))
						{
							while (true)
							{
								// Read returns 0 only at end of file, which ends the copy. A short
								// read writes just the bytes read.
								var bytesRead = fileStream.Read(buffer, 0, buffer.Length);
								if (bytesRead == 0)
								{
									break;
								}
								requestStream.Write(buffer, 0, bytesRead);
							}
						}
					}
					requestStream.Write(endBoundary, 0, endBoundary.Length);
					// The response is requested only after the closing delimiter is written, and
					// its body is drained without use.
					var torderelRequestStream = request.GetResponse().GetResponseStream();

					using (var sr = new StreamReader(torderelRequestStream ?? throw new InvalidOperationException()))
					{
						// just discard the result...
						sr.ReadToEnd();
					}
				}
			}
			catch (WebException ex)
			{
				throw TranslateException(ex);
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}
		}

		/// <summary>
		/// Finalizes the dxso job.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="cdtr">The CDTR.</param>
		/// <exception cref="System.ArgumentNullException">
		/// discovery
		/// </exception>
		/// <exception cref="System.InvalidOperationException"></exception>
		private static void FinalizeDxsoJob(DiscoveryServer discovery, Token token, string clientId, DataTransferResponse cdtr)
		{
			if (discovery == null)
				throw new ArgumentNullException(nameof(discovery));
			if (token == null)
				throw new ArgumentNullException(nameof(token));
			if (string.IsNullOrEmpty(clientId))
				throw new ArgumentNullException(nameof(clientId));
			if (cdtr == null || string.IsNullOrEmpty(cdtr.Id))
				throw new ArgumentNullException(nameof(cdtr));

			try
			{
				var finalizeJobRequest =
					(HttpWebRequest)WebRequest.Create($"{discovery.GetDxsoJobEndpoint(clientId, cdtr.Id)}");
				finalizeJobRequest.Method = "PUT";
				// A PUT with merge-patch content type marks the job ready. This is the last step
				// of CreateDataTransfer and needs the job ID from cdtr.
				finalizeJobRequest.ContentType = "application/merge-patch+json";
				finalizeJobRequest.Headers.Add("Authorization", "Bearer " + HttpUtility.UrlEncode(token.AccessToken));
				using (var sw = new StreamWriter(finalizeJobRequest.GetRequestStream()))
				{
					sw.Write("{ \"ready\" : \"true\" }");
					sw.Flush();
				}
				using (var torderelResponse = (HttpWebResponse)finalizeJobRequest.GetResponse())
				using (var responseStream = new StreamReader(torderelResponse.GetResponseStream() ?? throw new InvalidOperationException()))
				{
					responseStream.ReadToEnd();
				}
			}
			catch (WebException ex)
			{
				throw TranslateException(ex);
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}
		}

		/// <summary>
		/// Cancels the dxso job.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="jobId">The job identifier.</param>
		internal static void CancelDxsoJob(DiscoveryServer discovery, Token token, string clientId, string jobId)
		{
			try
			{
				// Reuses the Bearer GET helper and switches the method to DELETE before the
				// request is sent. The Accept header stays application/json.
				var cancelJobRequest = GetTorderelApiHttpWebRequest(discovery.GetDxsoJobEndpoint(clientId, jobId), token.AccessToken);
				cancelJobRequest.Method = "DELETE";
				using (var torderelResponse = (HttpWebResponse)cancelJobRequest.GetResponse())
				using (var responseStream = new StreamReader(torderelResponse.GetResponseStream() ?? throw new InvalidOperationException()))
				{
					responseStream.ReadToEnd();
				}
			}
			catch (WebException ex)
			{
				throw TranslateException(ex);
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}
		}

		/// <summary>
		/// Gets the status of dxso job.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="jobId">The job identifier.</param>
		/// <returns></returns>
		internal static DxsoStatus GetStatusOfDxsoJob(DiscoveryServer discovery, Token token, string clientId, string jobId)
		{
			// This stays null when a non-HTTP failure is logged below, so callers must handle a
			// null status.
			DxsoStatus s = null;
			try
			{
				var request = GetTorderelApiHttpWebRequest(discovery.GetDxsoJobEndpoint(clientId, jobId), token.AccessToken);
				using (var torderelResponse = (HttpWebResponse)request.GetResponse())
				using (var responseStream = new StreamReader(torderelResponse.GetResponseStream() ?? throw new InvalidOperationException()))
				{
					s = JsonConvert.DeserializeObject<DxsoStatus>(responseStream.ReadToEnd());
				}
			}
			catch (WebException ex)
			{
				throw TranslateException(ex);
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}

			return s;
		}

		/// <summary>
		/// Gets the protocol entries of dxso job.
		/// </summary>
		/// <param name="discovery">The discovery.</param>
		/// <param name="token">The token.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="jobId">The job identifier.</param>
		/// <returns></returns>
		internal static List<DxsoProtocolEntry> GetProtocolEntriesOfDxsoJob(DiscoveryServer discovery, Token token, string clientId, string jobId)
		{
			// This is null, not an empty list, when a non-HTTP failure is logged below.
			List<DxsoProtocolEntry> entries = null;

			try
			{
				var request = GetTorderelApiHttpWebRequest(discovery.GetDxsoJobProtocolEntriesEndpoint(clientId, jobId), token.AccessToken);
				using (var torderelResponse = (HttpWebResponse)request.GetResponse())
				using (var responseStream = new StreamReader(torderelResponse.GetResponseStream() ?? throw new InvalidOperationException()))
				{
					entries = JsonConvert.DeserializeObject<List<DxsoProtocolEntry>>(responseStream.ReadToEnd());
				}
			}
			catch (WebException ex)
			{
				throw TranslateException(ex);
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}

			return entries;
		}

		/// <summary>
		/// Gets the torderel API HTTP web request.
		/// </summary>
		/// <param name="endpoint">The endpoint.</param>
		/// <param name="accessToken">The access token.</param>
		/// <returns></returns>
		private static HttpWebRequest GetTorderelApiHttpWebRequest(Uri endpoint, string accessToken)
		{
			// Builds an unsent GET with Accept application/json and a Bearer header from the
			// access token. Callers may change Method before calling GetResponse, as CancelDxsoJob
			// does.
			var request = (HttpWebRequest)WebRequest.Create(endpoint);
			request.Method = "GET";
			request.Accept = "application/json";
			request.Headers.Add("Authorization", "Bearer " + HttpUtility.UrlEncode(accessToken));
			return request;
		}

		/// <summary>
		/// Uploads files as accounting documents in one multipart POST to the client's documents
		/// endpoint. A first part named metadata carries JSON with the document type and a fixed
		/// comment, followed by one part named file per file. documentType is not checked: null
		/// appears as JSON null in the metadata and as an empty string in the part headers.
		/// </summary>
		internal static void AttachFilesToAccountingDocuments(DiscoveryServer discovery, Token token, string clientId,
			string documentType, IEnumerable<string> files)
		{
			if (discovery == null)
				throw new ArgumentNullException(nameof(discovery));
			if (token == null)
				throw new ArgumentNullException(nameof(token));
			if (string.IsNullOrEmpty(clientId))
				throw new ArgumentNullException(nameof(clientId));
			if (files == null)
				throw new ArgumentNullException(nameof(files));

			try
			{
				var boundary = "----=" + DateTime.Now.Ticks.ToString("x");
				var beginBoundary = Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
				var endBoundary = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

				var request =
					(HttpWebRequest)WebRequest.Create($"{discovery.GetTransferAccountingDocumentEndpoint(clientId)}");
				request.ContentType = "multipart/form-data; boundary=\"" + boundary + "\"";
				request.Method = "POST";
				request.KeepAlive = true;
				request.Headers.Add("Authorization", "Bearer " + HttpUtility.UrlEncode(token.AccessToken));

				using (var requestStream = request.GetRequestStream())
				{
					// The metadata part has no Content-Type line. Its boundary is written before
					// the loop, so it is always the first part, even when files is empty.
					var metadataStr = JsonConvert.SerializeObject(new { document_type = documentType, comment = "sended from vallalia.onlineconnect" });
					var metadataBytes = Encoding.UTF8.GetBytes($"Content-Disposition: form-data; name=\"metadata\"\r\n\r\n{metadataStr}\r\n");

					requestStream.Write(beginBoundary, 0, beginBoundary.Length);
					requestStream.Write(metadataBytes, 0, metadataBytes.Length);

					foreach (var fi in files)
					{
						if (!File.Exists(fi))
						{
							throw new InvalidOperationException("Die Datei '" + fi + "' existiert nicht.");
						}
						var fiInfo = new FileInfo(fi);
						var buffer = new byte[2048];
						// Each file part repeats the document type, both as a document_type
						// parameter in Content-Disposition and as an extra document_type header
						// line.
						var partMetadata = Encoding.UTF8.GetBytes(
							"Content-Disposition: form-data; name=\"file\"; document_type=\"" + documentType + "\"; filename=\"" + fiInfo.Name + "\"\r\n" +
							"Content-Type: application/octet-stream\r\n" +
							$"document_type:" + documentType + "\r\n\r\n");
						requestStream.Write(beginBoundary, 0, beginBoundary.Length);
						requestStream.Write(partMetadata, 0, partMetadata.Length);
						using (var fileStream = new FileStream(fiInfo.FullName, FileMode.Open, FileAccess.Read))
						{
							while (true)
							{
								var bytesRead = fileStream.Read(buffer, 0, buffer.Length);
								if (bytesRead == 0)
								{
									break;
								}
								requestStream.Write(buffer, 0, bytesRead);
							}
						}
					}
					// The closing delimiter follows the last file, or follows the metadata part
					// when there are no files.
					requestStream.Write(endBoundary, 0, endBoundary.Length);
					var torderelRequestStream = request.GetResponse().GetResponseStream();

					using (var sr = new StreamReader(torderelRequestStream ?? throw new InvalidOperationException()))
					{
						// just discard the result...
						sr.ReadToEnd();
					}
				}
			}
			catch (WebException ex)
			{
				throw TranslateException(ex);
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
			}
		}
		#endregion public methods
	}
}
