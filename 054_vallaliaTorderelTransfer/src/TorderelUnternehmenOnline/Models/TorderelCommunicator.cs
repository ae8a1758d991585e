/*
 * Wraps an OpenID Connect login and the accounting API calls behind one object. Callers
 * authenticate first: Authenticate loads the discovery document, shows the login dialog and
 * exchanges the returned code for a token. Then they call the load and create methods, each of
 * which passes the shared Discovery and Token to TorderelRequestManager. Assigning Token restarts
 * a Windows Forms timer that refreshes the token before it expires, and each refresh assigns Token
 * again, so the cycle repeats. Clients is a cached client list that most client-specific methods
 * check before sending a request, and Dispose stops the timer and logs out.
 */
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    public class TorderelCommunicator : IDisposable
    {
        #region Members

        /// <summary>
        /// Picks the sandbox discovery document instead of the production one in LoadDiscovery, and
        /// is fixed at construction.
        /// </summary>
        private readonly bool _useSandbox;

        /// <summary>
        /// Created on the first Token assignment and reused afterwards. As a Windows Forms timer,
        /// its Tick runs on the UI message loop, so refreshes happen only while that loop is
        /// pumping.
        /// </summary>
        private Timer _refreshTokenTimer;

        private Token _token;

        private readonly object _syncObj = new object();

        #endregion Members

        #region Constructor und Initialisierung

        /// <summary>
        /// PKCE data, nonce and state are generated once per instance, so repeated Authenticate
        /// calls on the same instance send the same values. A null redirectUri throws.
        /// </summary>
        public TorderelCommunicator(string redirectUri, bool useSandbox = false)
        {
            _useSandbox = useSandbox;

            ClientId = "YOUR_CLIENT_ID";
            ClientSecret = "YOUR_CLIENT_SECRET";
            RedirectUri = redirectUri ?? throw new ArgumentNullException(nameof(redirectUri));

            Pkce = Pkce.CreatePkceData();
            Nonce = CryptoRandom.CreateUniqueId(20);
            State = CryptoRandom.CreateUniqueId(20);
        }

        #endregion Constructor und Initialisierung

        #region Initialisierung

        public string ClientId { get; }

        public string ClientSecret { get; }

        public string RedirectUri { get; }

        public DiscoveryServer Discovery { get; private set; }

        public Jwks JsonWebKeySet { get; private set; }

        public Token Token
        {
            get { return _token; }
            // Assigning the same instance again returns early, so the timer is not restarted
            // without a new token.
            private set
            {
                if (ReferenceEquals(_token, value))
                {
                    return;
                }

                _token = value;

                // ExpiresIn is in seconds, and the timer fires one minute before expiry. For
                // example, ExpiresIn 3600 gives 3,600,000 − 60,000 = 3,540,000 ms, while ExpiresIn
                // 60 gives 0 ms, which StartRefreshTokenTimer raises to 30,000 ms.
                StartRefreshTokenTimer((_token.ExpiresIn * 1000) - 60000);
            }
        }

        public Pkce Pkce { get; }

        public string Nonce { get; }

        public string State { get; }

        public UserInfo UserInfo { get; private set; }

        public Clients Clients { get; private set; }

        #endregion Initialisierung

        #region Authorization und Token

        /// <summary>
        /// Fetches the discovery document only when none is loaded or force is true. The sandbox
        /// flag selects which well-known configuration address is queried.
        /// </summary>
        private void LoadDiscovery(bool force = false)
        {
            if (Discovery == null || force)
            {
                Discovery = _useSandbox
                    ? TorderelRequestManager.RequestDiscoveryServer(new Uri("https://login.torderel.de/openidsandbox/.well-known/openid-configuration"))
                    : TorderelRequestManager.RequestDiscoveryServer(new Uri("https://login.torderel.de/openid/.well-known/openid-configuration"));
            }
        }

        /// <summary>
        /// Does not load Discovery itself, so Authenticate (or another path that loads Discovery)
        /// must have run first.
        /// </summary>
        public void LoadJsonWebKeySet()
        {
            if (Discovery == null)
            {
                throw new InvalidOperationException("Discovery is not loaded.");
            }

            JsonWebKeySet = TorderelRequestManager.RequestJwks(Discovery);
        }

        /// <summary>
        /// Diese Methode ruft zunächst das OAuth Web Frontend in einem Dialog auf.
        /// Im Webfrontend wird der User aufgefordert sich einzuloggen und den angefragten Scopes zuzustimmen.
        /// Anschließend wird auf die RedirectUri weitergeleitet, deren Antwort vom Dialog ausgewertet wird.
        /// Mit dem erhaltenen Zugriffscode und dem PKCE Code Verifier wird danach der Zugriffstoken beim OAuth Server angefragt.
        /// </summary>
        public void Authenticate(IWin32Window owner)
        {
            // The second check below covers the case where loading still leaves Discovery null.
            if (Discovery == null)
            {
                LoadDiscovery();
            }

            if (Discovery == null)
            {
                throw new InvalidOperationException("Discovery is not loaded.");
            }

            // Builds the hybrid-flow authorization request (response_type "code id_token") with
            // this instance's state and nonce and the S256 PKCE challenge. The matching verifier
            // stays in Pkce for the later token exchange.
            var requestUri = new Uri($"{Discovery.AuthorizationEndpoint}"
                + "?state=" + HttpUtility.UrlEncode(State)
                + "&scope=" + HttpUtility.UrlEncode("openid email profile accounting:clients:read accounting:dxso-jobs accounting:documents")
                + "&response_type=" + HttpUtility.UrlEncode("code id_token")
                + "&redirect_uri=" + HttpUtility.UrlEncode(RedirectUri)
                + "&client_id=" + HttpUtility.UrlEncode(ClientId)
                + "&nonce=" + HttpUtility.UrlEncode(Nonce)
                + "&code_challenge=" + HttpUtility.UrlEncode(Pkce.CodeChallenge)
                + "&code_challenge_method=" + HttpUtility.UrlEncode("S256"));

            // Torderel Webanwendung mit dem generierten Link im Dialog öffnen
            TorderelAuthorization response = null;
            // The dialog is disposed before the token request. Only DialogResult.OK yields a
            // response, so cancelling or closing the dialog ends in the exception below.
            using (var dlg = new TorderelAuthorizationDialog(requestUri))
            {
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                {
                    response = dlg.Response;
                }
            }

            if (response == null)
            {
                throw new InvalidOperationException("Authorisierung fehlgeschlagen.");
            }

            // Erstmaliges abholen des Zugriffstokens
            Token = TorderelRequestManager.RequestFirstAccessTokenAsync<Token>(Discovery, response, Pkce, ClientId, ClientSecret, RedirectUri);
        }

        /// <summary>
        /// Used both by callers and by the timer tick. The new token goes through the Token setter,
        /// which reschedules the next refresh.
        /// </summary>
        public void RefreshToken()
        {
            AreRequiredApiPropertiesSet();
            Token = TorderelRequestManager.RequestNewAccesstoken<Token>(Discovery, Token, ClientId, ClientSecret);
        }

        /// <summary>
        /// Only traces and returns when no session exists, so Dispose can call this on an instance
        /// that never authenticated.
        /// </summary>
        public void Logout()
        {
            if (Discovery == null || Token == null)
            {
                Trace.TraceInformation("Logout nicht nötig, da Discovery oder Token nicht gesetzt ist.");
                return;
            }

            // Ausloggen der Session im externen Tool
            TorderelRequestManager.Logout(Discovery, Token, ClientId, ClientSecret, State, RedirectUri);
        }

        #endregion Authorization und Token

        #region Request TORDEREL API

        public void LoadUserInfo()
        {
            AreRequiredApiPropertiesSet();
            UserInfo = TorderelRequestManager.RequestUserInfo<UserInfo>(Discovery, Token);
        }

        /// <summary>
        /// Runs LoadClients on a thread-pool thread, so Clients is replaced from that thread.
        /// </summary>
        public async Task LoadClientsAsync()
        {
            await Task.Run(new Action(LoadClients));
        }

        public void LoadClients()
        {
            AreRequiredApiPropertiesSet();

            Clients = TorderelRequestManager.RequestClients<Clients>(Discovery, Token);
        }

        public async Task<Client> GetExtendedClientDataAsync(string clientId)
        {
            return await Task.Run(() => GetExtendedClientData(clientId));
        }

        /// <summary>
        /// Requires clientId to be in the cached Clients list. It fetches that client's basic data
        /// and hands it to Clients.Replace, then returns the fetched object.
        /// </summary>
        public Client GetExtendedClientData(string clientId)
        {
            if (Clients.GetClient(clientId) == null)
            {
                throw new InvalidOperationException();
            }

            var client = TorderelRequestManager.RequestBasicDataForClient<Client>(Discovery, Token, clientId);
            Clients.Replace(client);

            return client;
        }

        public async Task<DxsoProof> CreateDxsoJobAsync(int clientnumber, int consultantnumber, DxsoImportType importtype, string accountingMonth, IEnumerable<string> files)
        {
            return await Task.Run(() => CreateDxsoJob(clientnumber, consultantnumber, importtype, accountingMonth, files));
        }

        /// <summary>
        /// Resolves consultant and client numbers to a client id by checking the cached list,
        /// reloading it once if the client is not found, and failing if it is still missing. It
        /// then fetches the client's extended data and creates the job through the id-based
        /// overload.
        /// </summary>
        public DxsoProof CreateDxsoJob(int clientnumber, int consultantnumber, DxsoImportType importtype, string accountingMonth, IEnumerable<string> files)
        {
            if (clientnumber <= 0 || consultantnumber <= 0)
            {
                throw new ArgumentException("Fehlende TORDEREL Berater-/Mandantennummer.");
            }

            if (importtype == DxsoImportType.Unknown)
            {
                throw new ArgumentException("Fehlende Importart.");
            }

            if (files == null || !files.Any())
            {
                throw new ArgumentException("Keine Dateien für den DxsoJob angegeben.");
            }

            AreRequiredApiPropertiesSet();

            // Clients is null before any load. The null-conditional lets that case fall through to
            // the reload below.
            var client = Clients?.GetClient(clientnumber, consultantnumber);

            if (client == null)
            {
                LoadClients();
                client = Clients.GetClient(clientnumber, consultantnumber);
            }

            if (client == null)
            {
                throw new InvalidOperationException("Die TORDEREL Berater-/Mandantennummer ist TORDERELUnternehmen online nicht bekannt.");
            }

            client = GetExtendedClientData(client.Id);

            var proof = CreateDxsoJob(client.Id, importtype, accountingMonth, files);
            // Pairs the resolved client id with the job result returned by the id-based overload.
            return new DxsoProof(client.Id, proof);
        }

        /// <summary>
        /// Unlike the number-based overload, this one never loads Clients, so the list must already
        /// be loaded and contain clientId.
        /// </summary>
        public string CreateDxsoJob(string clientId, DxsoImportType importtype, string accountingMonth, IEnumerable<string> files)
        {
            if (importtype == DxsoImportType.Unknown)
            {
                throw new ArgumentException(nameof(importtype));
            }

            if (Clients.GetClient(clientId) == null)
            {
                throw new InvalidOperationException();
            }

            return TorderelRequestManager.CreateDataTransfer(Discovery, Token, clientId, importtype, accountingMonth, files);
        }

        /// <summary>
        /// Loads the client list on first use, so a status query works without a prior LoadClients
        /// call.
        /// </summary>
        public DxsoStatus GetDxsoStatus(string clientId, string jobId)
        {
            if (Clients == null)
            {
                LoadClients();
            }

            if (Clients?.GetClient(clientId) == null)
            {
                throw new InvalidOperationException($"clientId {clientId} wurde für die Statusabfrage nicht gefunden.");
            }

            return TorderelRequestManager.GetStatusOfDxsoJob(Discovery, Token, clientId, jobId);
        }

        public List<DxsoProtocolEntry> GetDxsoProtocolEntries(string clientId, string jobId)
        {
            if (Clients.GetClient(clientId) == null)
            {
                throw new InvalidOperationException();
            }

            return TorderelRequestManager.GetProtocolEntriesOfDxsoJob(Discovery, Token, clientId, jobId);
        }

        /// <summary>
        /// Erzeugung eines Beleges in TORDEREL Unternehmen online
        /// </summary>
        /// <param name="clientId">Mandanten-GUID</param>
        /// <param name="documentType">Belegart</param>
        /// <param name="files">Anhänge in Form von Dateipfaden</param>
        public void CreateAccountingDocument(string clientId, string documentType, IEnumerable<string> files)
        {
            // Passes the files straight through without checking clientId against Clients, unlike
            // the neighbouring methods.
            TorderelRequestManager.AttachFilesToAccountingDocuments(Discovery, Token, clientId, documentType, files);
        }

        public List<AccountDocumentType> LoadAccountingDocumentTypes(string clientId)
        {
            if (Clients.GetClient(clientId) == null)
            {
                throw new InvalidOperationException();
            }

            return TorderelRequestManager.GetAccountingDocumentTypes(Discovery, Token, clientId);
        }

        #endregion Request TORDEREL API

        /// <summary>
        /// Guard used before API calls. It throws if Discovery or Token is missing, so calls made
        /// before Authenticate fail with a clear message.
        /// </summary>
        private void AreRequiredApiPropertiesSet()
        {
            if (Discovery == null)
            {
                throw new InvalidOperationException("Discovery is not loaded.");
            }

            if (Token == null)
            {
                throw new InvalidOperationException("Token is not loaded.");
            }
        }

        /// <summary>
        /// Any interval below 30 seconds is raised to 30,000 ms. The Tick handler is attached only
        /// when the timer is first created, so it is never added twice. A running timer is stopped
        /// before the new interval is set, so the countdown starts over.
        /// </summary>
        private void StartRefreshTokenTimer(int interval)
        {
            if (interval < 30000)
            {
                interval = 30000;
            }

            if (_refreshTokenTimer == null)
            {
                _refreshTokenTimer = new Timer();
                _refreshTokenTimer.Tick += _refreshTokenTimer_Tick;
            }
            else
            {
                _refreshTokenTimer.Stop();
            }

            _refreshTokenTimer.Interval = interval;
            _refreshTokenTimer.Start();
        }

        /// <summary>
        /// Errors are traced. A failed refresh is retried after the minimum interval of the
        /// refresh timer.
        /// </summary>
        private void _refreshTokenTimer_Tick(object sender, EventArgs e)
        { 
            try
            {
                RefreshToken();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                // On success nothing is needed here, because assigning the new token in
                // RefreshToken already rescheduled the timer.
                StartRefreshTokenTimer(0);
            }
        }

        /// <summary>
        /// The timer is stopped and released before logging out, so no refresh tick runs during or
        /// after the logout. Nulling the field means a later Token assignment would create a fresh
        /// timer.
        /// </summary>
        public void Dispose()
        {
            if (_refreshTokenTimer != null)
            {
                _refreshTokenTimer.Stop();
                _refreshTokenTimer.Dispose();
                _refreshTokenTimer = null;
            }

            Logout();
        }
      
    }
}
