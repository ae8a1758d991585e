/*
 * Wraps the generated workflow service proxy together with its binding and ASP environment. Create
 * builds an HTTPS binding with basic credentials taken from the environment. Login info and the
 * web user list are fetched once and cached, and WebUser picks the matching entry from them.
 * Dispose logs out over a new short-timeout client built on the same binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using Vallalia.Common.OsTools.Text;
using Vallalia.Data;
using Vallalia.Web;
using vallalia.workflow3online.Web;

namespace vallalia.workflow3online.Models
{
    internal sealed class WorkflowServiceClient : IDisposable
    {
        private readonly AspEnvironment _environment;

        private List<WebUserBase> _alleWebuser;
        private Web.WorkflowServiceClient _client;
        private BasicHttpBinding _clientBinding;
        private string[] _userInfo;

        private WebUserBase _webUser;

        /// <summary>
        /// Private so that instances come only from Create, which always supplies a client and
        /// binding.
        /// </summary>
        private WorkflowServiceClient(AspEnvironment environment, Web.WorkflowServiceClient client, BasicHttpBinding clientBinding)
        {
            _environment = environment ?? throw new ArgumentNullException(nameof(environment));
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _clientBinding = clientBinding ?? throw new ArgumentNullException(nameof(clientBinding));
        }

        public Web.WorkflowServiceClient Client => _client;

        public string[] UserInfo => _userInfo ?? (_userInfo = TransportCompressor.UnBox<string[]>(_client.GetLoginInfo()));

        /// <summary>
        /// Compares Portal and PortalUserId with entries 4 and 5 of the login info; a null result
        /// is not cached, so a failed match queries again on the next read.
        /// </summary>
        public WebUserBase WebUser =>
            _webUser ?? (_webUser = AlleWebUser.FirstOrDefault(w =>
                            w.Portal == UserInfo[4].ToInt() &&
                            w.PortalUserId == UserInfo[5]));

        public List<WebUserBase> AlleWebUser => _alleWebuser ??
                                                (_alleWebuser =
                                                    TransportCompressor.UnBox<List<WebUserBase>>(_client
                                                        .AlleWebUser()));

        /// <summary>
        /// Allows a wrapper to be passed wherever the generated proxy type is expected.
        /// </summary>
        public static implicit operator Web.WorkflowServiceClient(WorkflowServiceClient client) => client._client;

        internal static WorkflowServiceClient Create(AspEnvironment environment)
        {
            BasicHttpBinding clientBinding = null;
            Web.WorkflowServiceClient client = null;
            CreateClient(environment, ref client, ref clientBinding);
            return new WorkflowServiceClient(environment, client, clientBinding);
        }

        private static void CreateClient(AspEnvironment environment, ref Web.WorkflowServiceClient client,
            ref BasicHttpBinding clientBinding)
        {
            // A binding supplied by the caller is reused as is, which lets Logout keep its
            // shortened timeouts.
            if (clientBinding is null)
            {
                clientBinding = new BasicHttpBinding(BasicHttpSecurityMode.Transport)
                {
                    TransferMode = TransferMode.StreamedResponse
                };
                clientBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                // 200 * 1024^2 = 209,715,200 bytes as the largest accepted response.
                clientBinding.MaxReceivedMessageSize = 200 * (int) Math.Pow(1024, 2);
                clientBinding.SendTimeout = TimeSpan.FromMinutes(15);
                clientBinding.MessageEncoding = WSMessageEncoding.Mtom;
                // The array quota is raised to the same size so that large byte arrays in a
                // response fit within it.
                clientBinding.ReaderQuotas.MaxArrayLength = (int) clientBinding.MaxReceivedMessageSize;
            }

            EndpointAddress endPointAddress = new EndpointAddress(environment.GetServiceUri("WebWorkflow"));
            client = new vallalia.workflow3online.Web.WorkflowServiceClient(clientBinding, endPointAddress);
            if (!(client.ClientCredentials is null))
            {
                // The user name is the Berater and the User joined by a backslash.
                client.ClientCredentials.UserName.UserName = environment.Berater + @"\" + environment.User;
                client.ClientCredentials.UserName.Password = environment.Password;
            }

            // ServicePointManager is static, so this callback applies to every HTTPS connection in
            // the process, not just this client.
            ServicePointManager.ServerCertificateValidationCallback =
                new RemoteCertificateValidationCallback(environment.VerifyServiceCertificate);
        }

        /// <summary>
        /// Closes the working client, shortens every timeout to five seconds, and sends Logout over
        /// a newly created client. Any exception aborts whichever client is current, so disposal
        /// does not hang or throw.
        /// </summary>
        private void Logout()
        {
            if (_client is null || _clientBinding is null)
            {
                return;
            }

            try
            {
                _client.Close();
                _client = null;
                _clientBinding.OpenTimeout = TimeSpan.FromSeconds(5);
                _clientBinding.SendTimeout = TimeSpan.FromSeconds(5);
                _clientBinding.ReceiveTimeout = TimeSpan.FromSeconds(5);
                CreateClient(_environment, ref _client, ref _clientBinding);
                _client.Logout();
                _client.Close();
            }
            catch
            {
                _client?.Abort();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Logout runs only while both client and binding exist; afterwards both are cleared, so
        /// calling Dispose again does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (_client != null && _clientBinding != null)
            {
                Logout();
            }

            _client = null;
            _clientBinding = null;
        }
    }
}
