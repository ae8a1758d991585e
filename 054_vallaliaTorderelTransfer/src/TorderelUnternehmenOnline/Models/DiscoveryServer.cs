/*
 * Holds an OpenID Connect discovery document read by Json.NET and derives the accounting REST API
 * addresses from it. The JSON keys map onto endpoint URIs and lists of supported values. Api takes
 * scheme and authority from the userinfo endpoint, ClientsEndpoint appends the accounting clients
 * path to it, and the Get methods append a client ID and, where asked, a job ID. Both derived URIs
 * are computed on first read and then kept.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
	[Serializable]
	public class DiscoveryServer
	{
		private Uri _apiUri;

		#region constructor
		/// <summary>
		/// Starting the lists empty means a document that lacks these keys still leaves them
		/// non-null.
		/// </summary>
		public DiscoveryServer()
		{
			ResponseTypesSupported = new List<string>();
			SubjectTypesSupported = new List<string>();
			IdTokenSigningAlgValuesSupported = new List<string>();
		}
		#endregion constructor

		#region public Properties

		[JsonProperty(PropertyName = "issuer")]
		public Uri Issuer { get; set; }

		[JsonProperty(PropertyName = "jwks_uri")]
		public Uri JwksUri { get; set; }

		[JsonProperty(PropertyName = "authorization_endpoint")]
		public Uri AuthorizationEndpoint { get; set; }

		[JsonProperty(PropertyName = "token_endpoint")]
		public Uri TokenEndpoint { get; set; }

		[JsonProperty(PropertyName = "userinfo_endpoint")]
		public Uri UserinfoEndpoint { get; set; }

		[JsonProperty(PropertyName = "revocation_endpoint")]
		public Uri RevocationEndpoint { get; set; }

		[JsonProperty(PropertyName = "check_session_iframe")]
		public Uri CheckSessionIframe { get; set; }

		[JsonProperty(PropertyName = "end_session_endpoint")]
		public Uri EndSessionEndpoint { get; set; }

		[JsonProperty(PropertyName = "response_types_supported")]
		public List<string> ResponseTypesSupported { get; set; }

		[JsonProperty(PropertyName = "subject_types_supported")]
		public List<string> SubjectTypesSupported { get; set; }

		[JsonProperty(PropertyName = "id_token_signing_alg_values_supported")]
		public List<string> IdTokenSigningAlgValuesSupported { get; set; }

		private Uri _clientsEndpoint;

		public Uri Api
		{
			get
			{
				// Cutting LocalPath out of the absolute URI leaves scheme, host and port. For a
				// userinfo path of /connect/userinfo only the authority remains, and Uri prints
				// that with a trailing slash, which ClientsEndpoint relies on when it appends
				// accounting/v1/clients without one.
				if (_apiUri == null && UserinfoEndpoint != null)
				{
					_apiUri = new Uri(UserinfoEndpoint.AbsoluteUri.Replace(UserinfoEndpoint.LocalPath, ""));
				}

				return _apiUri;
			}
		}

		public Uri ClientsEndpoint
		{
			get
			{
				// This stays null while Api is null, that is, until UserinfoEndpoint is set. Once
				// built it is not rebuilt.
				if (Api != null && _clientsEndpoint == null)
				{
					_clientsEndpoint = new Uri(
						$"{Api}accounting/v1/clients");
				}
				return _clientsEndpoint;
			}
		}

		/// <summary>
		/// For client 123 this gives the clients URI followed by /123/document-types.
		/// </summary>
		public Uri GetClientAccountingDocumentTypes(string clientId)
		{
			return new Uri($"{ClientsEndpoint}/{clientId}/document-types");
		}

		public Uri GetClientBasicDataEndpoint(string clientId)
		{
			return new Uri($"{ClientsEndpoint}/{clientId}");
		}

		public Uri GetAccountingDocumentsDocumentTypesEndpoint(string clientId)
		{
			return new Uri($"{ClientsEndpoint}/{clientId}/document-types");
		}

		public Uri GetTransferAccountingDocumentEndpoint(string clientId)
		{
			return new Uri($"{ClientsEndpoint}/{clientId}/documents");
		}

		public Uri GetDxsoJobsEndpoint(string clientId)
		{
			return new Uri($"{ClientsEndpoint}/{clientId}/dxso-jobs/");
		}

		public Uri GetDxsoJobsFilesEndpoint(string clientId, string jobId)
		{
			return new Uri($"{ClientsEndpoint}/{clientId}/dxso-jobs/{jobId}/files");
		}

		public Uri GetDxsoJobEndpoint(string clientId, string jobId)
		{
			return new Uri($"{ClientsEndpoint}/{clientId}/dxso-jobs/{jobId}");
		}

		public Uri GetDxsoJobProtocolEntriesEndpoint(string clientId, string jobId)
		{
			return new Uri($"{ClientsEndpoint}/{clientId}/dxso-jobs/{jobId}/protocol-entries");
		}
		#endregion public Properties
	}
}
