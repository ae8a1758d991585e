/*
 * Fetches or creates a per-user API key from the portal server with an HTTP GET and deserializes
 * the JSON reply into UserApiKey. Both calls build their URL from a base string in
 * ServerInformation plus URL-encoded session, portal and user values. Each call then sends the
 * request through a new HttpClient whose handler runs a custom certificate check. Loading turns
 * request failures into a null result, while creating logs them and rethrows.
 */
using System.Net.Http;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Net.Http.Headers;

namespace Vallalia.Portal.Connection
{
    public class UserApiKey
    {
        [JsonProperty("userid")]
        public string UserId { get; set; }

        /// <summary>
        /// The JSON key is spelled exactly as shown, and renaming it would stop this property from
        /// binding during deserialization.
        /// </summary>
        [JsonProperty("thidpartyaccount")]
        public string ThirdParty { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }
    }

    static class UserApiKeyManager
    {
        internal static async Task<UserApiKey> LoadGmiKey(AuthInfo auth)
        {
            // The key stays null when an HttpRequestException is caught, either from a network
            // failure or from a non-success status via EnsureSuccessStatusCode, so callers must
            // handle null. Other exceptions, such as a JSON parse error, still propagate.
            UserApiKey key = null;
            using (HttpClient client = CreateHttpClient())
            {
                try
                {

                    var response = await client.GetAsync(GetGmiUserApiKeyUrl(auth));
                    response.EnsureSuccessStatusCode();
                    string responseBody = await response.Content.ReadAsStringAsync();
                    key = JsonConvert.DeserializeObject<UserApiKey>(responseBody);
                }
                catch (HttpRequestException e)
                {
                    Console.WriteLine("Message :{0} ", e.Message);
                }
            }
            return key;
        }

        internal static async Task<UserApiKey> CreateGmiKey(AuthInfo auth)
        {
            UserApiKey key = null;
            using (HttpClient client = CreateHttpClient())
            {
                try
                {
                    var response = await client.GetAsync(CreateGmiUserApiKeyUrl(auth));
                    response.EnsureSuccessStatusCode();
                    string responseBody = await response.Content.ReadAsStringAsync();
                    key = JsonConvert.DeserializeObject<UserApiKey>(responseBody);
                }
                catch (HttpRequestException e)
                {
                    Console.WriteLine("Message :{0} ", e.Message);
                    // Unlike LoadGmiKey, this rethrows so the caller sees the failure instead of
                    // receiving null.
                    throw;
                }
            }
            return key;
        }

        private static string GetGmiUserApiKeyUrl(AuthInfo auth)
        {
            // The parameters are appended starting with '&', so the base string must already
            // contain a query part. Each value is URL-encoded so that an '&' or a space inside it
            // cannot split the query.
            return ServerInformation.ScriptGetGmiUserApiKey
                + "&sessID=" + System.Web.HttpUtility.UrlEncode(auth.SessionId)
                + "&portal=" + System.Web.HttpUtility.UrlEncode(auth.Kanzlei)
                + "&userId=" + System.Web.HttpUtility.UrlEncode(auth.User);
        }

        private static string CreateGmiUserApiKeyUrl(AuthInfo auth)
        {
            return ServerInformation.ScriptCreateGmiUserApiKey
                + "&sessID=" + System.Web.HttpUtility.UrlEncode(auth.SessionId)
                + "&portal=" + System.Web.HttpUtility.UrlEncode(auth.Kanzlei)
                + "&userId=" + System.Web.HttpUtility.UrlEncode(auth.User);
        }

        private static HttpClient CreateHttpClient()
        {
            var handler = new HttpClientHandler()
            {
                ServerCertificateCustomValidationCallback = CertificateValidationCallBack
            };
            // A new handler and client are built for every call, and the caller's using block
            // disposes them.
            return new HttpClient(handler);
        }

        private static bool CertificateValidationCallBack(
           object sender,
           System.Security.Cryptography.X509Certificates.X509Certificate certificate,
           System.Security.Cryptography.X509Certificates.X509Chain chain,
           System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }
            if ((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) != 0)
            {
                bool isSelfSigned = true;
                // A null chain or null status array leaves isSelfSigned true, so the host check
                // alone decides.
                if (chain?.ChainStatus != null)
                {
                    foreach (System.Security.Cryptography.X509Certificates.X509ChainStatus s in chain.ChainStatus)
                    {
                        if (certificate.Subject == certificate.Issuer && s.Status == System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.UntrustedRoot)
                        {
                            continue;
                        }
                        else
                        {
                            if (s.Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.NoError)
                            {
                                isSelfSigned = false;
                                break;
                            }
                        }
                    }
                }
                var localRequest = sender as HttpRequestMessage;
                return isSelfSigned && localRequest != null && localRequest.RequestUri.Host == "127.0.0.1";
            }
            if ((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch) != 0 && certificate.Subject.Contains("localhost"))
            {
                var request = sender as HttpRequestMessage;
                if (request != null && request.RequestUri.Host.Contains("127.0.0.1"))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
