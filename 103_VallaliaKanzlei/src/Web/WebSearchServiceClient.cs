namespace Vallalia.Kanzlei.Web {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WebSearchServiceClient : System.ServiceModel.ClientBase<IWebSearchService>, IWebSearchService {
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginRegisterSessionDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndRegisterSessionDelegate;
        
        private System.Threading.SendOrPostCallback onRegisterSessionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginKeepAliveDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndKeepAliveDelegate;
        
        private System.Threading.SendOrPostCallback onKeepAliveCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginDestroySessionDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndDestroySessionDelegate;
        
        private System.Threading.SendOrPostCallback onDestroySessionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginLogoutDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndLogoutDelegate;
        
        private System.Threading.SendOrPostCallback onLogoutCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginCreateLockDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndCreateLockDelegate;
        
        private System.Threading.SendOrPostCallback onCreateLockCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginRemoveLockDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndRemoveLockDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveLockCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginGetLizenzenDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndGetLizenzenDelegate;
        
        private System.Threading.SendOrPostCallback onGetLizenzenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginHelloDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndHelloDelegate;
        
        private System.Threading.SendOrPostCallback onHelloCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginFindDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndFindDelegate;
        
        private System.Threading.SendOrPostCallback onFindCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginSearchDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndSearchDelegate;
        
        private System.Threading.SendOrPostCallback onSearchCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginGetDocContentDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndGetDocContentDelegate;
        
        private System.Threading.SendOrPostCallback onGetDocContentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate onBeginGetAllowedMandantenDelegate;
        
        private System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate onEndGetAllowedMandantenDelegate;
        
        private System.Threading.SendOrPostCallback onGetAllowedMandantenCompletedDelegate;

        public WebSearchServiceClient() {
        }
        
        public WebSearchServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WebSearchServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebSearchServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebSearchServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public event System.EventHandler<RegisterSessionCompletedEventArgs> RegisterSessionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> KeepAliveCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DestroySessionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogoutCompleted;

        public event System.EventHandler<CreateLockCompletedEventArgs> CreateLockCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveLockCompleted;

        public event System.EventHandler<GetLizenzenCompletedEventArgs> GetLizenzenCompleted;

        public event System.EventHandler<HelloCompletedEventArgs> HelloCompleted;

        public event System.EventHandler<FindCompletedEventArgs> FindCompleted;

        public event System.EventHandler<SearchCompletedEventArgs> SearchCompleted;

        public event System.EventHandler<GetDocContentCompletedEventArgs> GetDocContentCompleted;

        public event System.EventHandler<GetAllowedMandantenCompletedEventArgs> GetAllowedMandantenCompleted;

        public bool RegisterSession(System.Guid sessionId) {
            return base.Channel.RegisterSession(sessionId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRegisterSession(System.Guid sessionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegisterSession(sessionId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndRegisterSession(System.IAsyncResult result) {
            return base.Channel.EndRegisterSession(result);
        }
        
        private System.IAsyncResult OnBeginRegisterSession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid sessionId = ((System.Guid)(inValues[0]));
            return this.BeginRegisterSession(sessionId, callback, asyncState);
        }
        
        private object[] OnEndRegisterSession(System.IAsyncResult result) {
            bool retVal = this.EndRegisterSession(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRegisterSessionCompleted(object state) {
            if ((this.RegisterSessionCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.RegisterSessionCompleted(this, new RegisterSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RegisterSessionAsync(System.Guid sessionId) {
            this.RegisterSessionAsync(sessionId, null);
        }
        
        public void RegisterSessionAsync(System.Guid sessionId, object userState) {
            if ((this.onBeginRegisterSessionDelegate == null)) {
                this.onBeginRegisterSessionDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginRegisterSession);
            }
            if ((this.onEndRegisterSessionDelegate == null)) {
                this.onEndRegisterSessionDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndRegisterSession);
            }
            if ((this.onRegisterSessionCompletedDelegate == null)) {
                this.onRegisterSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegisterSessionCompleted);
            }
            base.InvokeAsync(this.onBeginRegisterSessionDelegate, new object[] {
                        sessionId}, this.onEndRegisterSessionDelegate, this.onRegisterSessionCompletedDelegate, userState);
        }
        
        public void KeepAlive(System.Guid sessionId) {
            base.Channel.KeepAlive(sessionId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginKeepAlive(System.Guid sessionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginKeepAlive(sessionId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndKeepAlive(System.IAsyncResult result) {
            base.Channel.EndKeepAlive(result);
        }
        
        private System.IAsyncResult OnBeginKeepAlive(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid sessionId = ((System.Guid)(inValues[0]));
            return this.BeginKeepAlive(sessionId, callback, asyncState);
        }
        
        private object[] OnEndKeepAlive(System.IAsyncResult result) {
            this.EndKeepAlive(result);
            return null;
        }
        
        private void OnKeepAliveCompleted(object state) {
            if ((this.KeepAliveCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.KeepAliveCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void KeepAliveAsync(System.Guid sessionId) {
            this.KeepAliveAsync(sessionId, null);
        }
        
        public void KeepAliveAsync(System.Guid sessionId, object userState) {
            if ((this.onBeginKeepAliveDelegate == null)) {
                this.onBeginKeepAliveDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginKeepAlive);
            }
            if ((this.onEndKeepAliveDelegate == null)) {
                this.onEndKeepAliveDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndKeepAlive);
            }
            if ((this.onKeepAliveCompletedDelegate == null)) {
                this.onKeepAliveCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnKeepAliveCompleted);
            }
            base.InvokeAsync(this.onBeginKeepAliveDelegate, new object[] {
                        sessionId}, this.onEndKeepAliveDelegate, this.onKeepAliveCompletedDelegate, userState);
        }
        
        public void DestroySession(System.Guid sessionId) {
            base.Channel.DestroySession(sessionId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDestroySession(System.Guid sessionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDestroySession(sessionId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDestroySession(System.IAsyncResult result) {
            base.Channel.EndDestroySession(result);
        }
        
        private System.IAsyncResult OnBeginDestroySession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid sessionId = ((System.Guid)(inValues[0]));
            return this.BeginDestroySession(sessionId, callback, asyncState);
        }
        
        private object[] OnEndDestroySession(System.IAsyncResult result) {
            this.EndDestroySession(result);
            return null;
        }
        
        private void OnDestroySessionCompleted(object state) {
            if ((this.DestroySessionCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.DestroySessionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DestroySessionAsync(System.Guid sessionId) {
            this.DestroySessionAsync(sessionId, null);
        }
        
        public void DestroySessionAsync(System.Guid sessionId, object userState) {
            if ((this.onBeginDestroySessionDelegate == null)) {
                this.onBeginDestroySessionDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginDestroySession);
            }
            if ((this.onEndDestroySessionDelegate == null)) {
                this.onEndDestroySessionDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndDestroySession);
            }
            if ((this.onDestroySessionCompletedDelegate == null)) {
                this.onDestroySessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDestroySessionCompleted);
            }
            base.InvokeAsync(this.onBeginDestroySessionDelegate, new object[] {
                        sessionId}, this.onEndDestroySessionDelegate, this.onDestroySessionCompletedDelegate, userState);
        }
        
        public void Logout() {
            base.Channel.Logout();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLogout(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogout(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndLogout(System.IAsyncResult result) {
            base.Channel.EndLogout(result);
        }
        
        private System.IAsyncResult OnBeginLogout(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLogout(callback, asyncState);
        }
        
        private object[] OnEndLogout(System.IAsyncResult result) {
            this.EndLogout(result);
            return null;
        }
        
        private void OnLogoutCompleted(object state) {
            if ((this.LogoutCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.LogoutCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LogoutAsync() {
            this.LogoutAsync(null);
        }
        
        public void LogoutAsync(object userState) {
            if ((this.onBeginLogoutDelegate == null)) {
                this.onBeginLogoutDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginLogout);
            }
            if ((this.onEndLogoutDelegate == null)) {
                this.onEndLogoutDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndLogout);
            }
            if ((this.onLogoutCompletedDelegate == null)) {
                this.onLogoutCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogoutCompleted);
            }
            base.InvokeAsync(this.onBeginLogoutDelegate, null, this.onEndLogoutDelegate, this.onLogoutCompletedDelegate, userState);
        }
        
        public System.Tuple<bool, string> CreateLock(string fileName, string programName) {
            return base.Channel.CreateLock(fileName, programName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateLock(string fileName, string programName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateLock(fileName, programName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Tuple<bool, string> EndCreateLock(System.IAsyncResult result) {
            return base.Channel.EndCreateLock(result);
        }
        
        private System.IAsyncResult OnBeginCreateLock(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string fileName = ((string)(inValues[0]));
            string programName = ((string)(inValues[1]));
            return this.BeginCreateLock(fileName, programName, callback, asyncState);
        }
        
        private object[] OnEndCreateLock(System.IAsyncResult result) {
            System.Tuple<bool, string> retVal = this.EndCreateLock(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateLockCompleted(object state) {
            if ((this.CreateLockCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateLockCompleted(this, new CreateLockCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateLockAsync(string fileName, string programName) {
            this.CreateLockAsync(fileName, programName, null);
        }
        
        public void CreateLockAsync(string fileName, string programName, object userState) {
            if ((this.onBeginCreateLockDelegate == null)) {
                this.onBeginCreateLockDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginCreateLock);
            }
            if ((this.onEndCreateLockDelegate == null)) {
                this.onEndCreateLockDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndCreateLock);
            }
            if ((this.onCreateLockCompletedDelegate == null)) {
                this.onCreateLockCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateLockCompleted);
            }
            base.InvokeAsync(this.onBeginCreateLockDelegate, new object[] {
                        fileName,
                        programName}, this.onEndCreateLockDelegate, this.onCreateLockCompletedDelegate, userState);
        }
        
        public void RemoveLock(string fileName) {
            base.Channel.RemoveLock(fileName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveLock(string fileName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveLock(fileName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveLock(System.IAsyncResult result) {
            base.Channel.EndRemoveLock(result);
        }
        
        private System.IAsyncResult OnBeginRemoveLock(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string fileName = ((string)(inValues[0]));
            return this.BeginRemoveLock(fileName, callback, asyncState);
        }
        
        private object[] OnEndRemoveLock(System.IAsyncResult result) {
            this.EndRemoveLock(result);
            return null;
        }
        
        private void OnRemoveLockCompleted(object state) {
            if ((this.RemoveLockCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveLockCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RemoveLockAsync(string fileName) {
            this.RemoveLockAsync(fileName, null);
        }
        
        public void RemoveLockAsync(string fileName, object userState) {
            if ((this.onBeginRemoveLockDelegate == null)) {
                this.onBeginRemoveLockDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginRemoveLock);
            }
            if ((this.onEndRemoveLockDelegate == null)) {
                this.onEndRemoveLockDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndRemoveLock);
            }
            if ((this.onRemoveLockCompletedDelegate == null)) {
                this.onRemoveLockCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveLockCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveLockDelegate, new object[] {
                        fileName}, this.onEndRemoveLockDelegate, this.onRemoveLockCompletedDelegate, userState);
        }
        
        public Vallalia.Lizenzen.UserLizenzCollection GetLizenzen() {
            return base.Channel.GetLizenzen();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetLizenzen(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLizenzen(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Lizenzen.UserLizenzCollection EndGetLizenzen(System.IAsyncResult result) {
            return base.Channel.EndGetLizenzen(result);
        }
        
        private System.IAsyncResult OnBeginGetLizenzen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetLizenzen(callback, asyncState);
        }
        
        private object[] OnEndGetLizenzen(System.IAsyncResult result) {
            Vallalia.Lizenzen.UserLizenzCollection retVal = this.EndGetLizenzen(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLizenzenCompleted(object state) {
            if ((this.GetLizenzenCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLizenzenCompleted(this, new GetLizenzenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLizenzenAsync() {
            this.GetLizenzenAsync(null);
        }
        
        public void GetLizenzenAsync(object userState) {
            if ((this.onBeginGetLizenzenDelegate == null)) {
                this.onBeginGetLizenzenDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginGetLizenzen);
            }
            if ((this.onEndGetLizenzenDelegate == null)) {
                this.onEndGetLizenzenDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndGetLizenzen);
            }
            if ((this.onGetLizenzenCompletedDelegate == null)) {
                this.onGetLizenzenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLizenzenCompleted);
            }
            base.InvokeAsync(this.onBeginGetLizenzenDelegate, null, this.onEndGetLizenzenDelegate, this.onGetLizenzenCompletedDelegate, userState);
        }
        
        public int Hello() {
            return base.Channel.Hello();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginHello(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHello(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndHello(System.IAsyncResult result) {
            return base.Channel.EndHello(result);
        }
        
        private System.IAsyncResult OnBeginHello(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginHello(callback, asyncState);
        }
        
        private object[] OnEndHello(System.IAsyncResult result) {
            int retVal = this.EndHello(result);
            return new object[] {
                    retVal};
        }
        
        private void OnHelloCompleted(object state) {
            if ((this.HelloCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.HelloCompleted(this, new HelloCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void HelloAsync() {
            this.HelloAsync(null);
        }
        
        public void HelloAsync(object userState) {
            if ((this.onBeginHelloDelegate == null)) {
                this.onBeginHelloDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginHello);
            }
            if ((this.onEndHelloDelegate == null)) {
                this.onEndHelloDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndHello);
            }
            if ((this.onHelloCompletedDelegate == null)) {
                this.onHelloCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHelloCompleted);
            }
            base.InvokeAsync(this.onBeginHelloDelegate, null, this.onEndHelloDelegate, this.onHelloCompletedDelegate, userState);
        }
        
        public string[][] Find(string name, string inhalt) {
            return base.Channel.Find(name, inhalt);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginFind(string name, string inhalt, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFind(name, inhalt, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[][] EndFind(System.IAsyncResult result) {
            return base.Channel.EndFind(result);
        }
        
        private System.IAsyncResult OnBeginFind(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string name = ((string)(inValues[0]));
            string inhalt = ((string)(inValues[1]));
            return this.BeginFind(name, inhalt, callback, asyncState);
        }
        
        private object[] OnEndFind(System.IAsyncResult result) {
            string[][] retVal = this.EndFind(result);
            return new object[] {
                    retVal};
        }
        
        private void OnFindCompleted(object state) {
            if ((this.FindCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.FindCompleted(this, new FindCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FindAsync(string name, string inhalt) {
            this.FindAsync(name, inhalt, null);
        }
        
        public void FindAsync(string name, string inhalt, object userState) {
            if ((this.onBeginFindDelegate == null)) {
                this.onBeginFindDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginFind);
            }
            if ((this.onEndFindDelegate == null)) {
                this.onEndFindDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndFind);
            }
            if ((this.onFindCompletedDelegate == null)) {
                this.onFindCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFindCompleted);
            }
            base.InvokeAsync(this.onBeginFindDelegate, new object[] {
                        name,
                        inhalt}, this.onEndFindDelegate, this.onFindCompletedDelegate, userState);
        }
        
        public SearchResult[] Search(string name, string inhalt, long[] mandantIds) {
            return base.Channel.Search(name, inhalt, mandantIds);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearch(string name, string inhalt, long[] mandantIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearch(name, inhalt, mandantIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SearchResult[] EndSearch(System.IAsyncResult result) {
            return base.Channel.EndSearch(result);
        }

        private System.IAsyncResult OnBeginSearch(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string name = ((string)(inValues[0]));
            string inhalt = ((string)(inValues[1]));
            long[] mandantIds = ((long[])(inValues[2]));
            return this.BeginSearch(name, inhalt, mandantIds, callback, asyncState);
        }
        
        private object[] OnEndSearch(System.IAsyncResult result) {
            SearchResult[] retVal = this.EndSearch(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchCompleted(object state) {
            if ((this.SearchCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchCompleted(this, new SearchCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchAsync(string name, string inhalt, long[] mandantIds) {
            this.SearchAsync(name, inhalt, mandantIds, null);
        }
        
        public void SearchAsync(string name, string inhalt, long[] mandantIds, object userState) {
            if ((this.onBeginSearchDelegate == null)) {
                this.onBeginSearchDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginSearch);
            }
            if ((this.onEndSearchDelegate == null)) {
                this.onEndSearchDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndSearch);
            }
            if ((this.onSearchCompletedDelegate == null)) {
                this.onSearchCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchCompleted);
            }
            base.InvokeAsync(this.onBeginSearchDelegate, new object[] {
                        name,
                        inhalt,
                        mandantIds}, this.onEndSearchDelegate, this.onSearchCompletedDelegate, userState);
        }
        
        public System.IO.Stream GetDocContent(int resultId) {
            return base.Channel.GetDocContent(resultId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDocContent(int resultId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDocContent(resultId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndGetDocContent(System.IAsyncResult result) {
            return base.Channel.EndGetDocContent(result);
        }
        
        private System.IAsyncResult OnBeginGetDocContent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int resultId = ((int)(inValues[0]));
            return this.BeginGetDocContent(resultId, callback, asyncState);
        }
        
        private object[] OnEndGetDocContent(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndGetDocContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDocContentCompleted(object state) {
            if ((this.GetDocContentCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDocContentCompleted(this, new GetDocContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDocContentAsync(int resultId) {
            this.GetDocContentAsync(resultId, null);
        }
        
        public void GetDocContentAsync(int resultId, object userState) {
            if ((this.onBeginGetDocContentDelegate == null)) {
                this.onBeginGetDocContentDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginGetDocContent);
            }
            if ((this.onEndGetDocContentDelegate == null)) {
                this.onEndGetDocContentDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndGetDocContent);
            }
            if ((this.onGetDocContentCompletedDelegate == null)) {
                this.onGetDocContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDocContentCompleted);
            }
            base.InvokeAsync(this.onBeginGetDocContentDelegate, new object[] {
                        resultId}, this.onEndGetDocContentDelegate, this.onGetDocContentCompletedDelegate, userState);
        }
        
        public WebMandant[] GetAllowedMandanten() {
            return base.Channel.GetAllowedMandanten();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAllowedMandanten(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllowedMandanten(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public WebMandant[] EndGetAllowedMandanten(System.IAsyncResult result) {
            return base.Channel.EndGetAllowedMandanten(result);
        }
        
        private System.IAsyncResult OnBeginGetAllowedMandanten(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetAllowedMandanten(callback, asyncState);
        }
        
        private object[] OnEndGetAllowedMandanten(System.IAsyncResult result) {
            WebMandant[] retVal = this.EndGetAllowedMandanten(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAllowedMandantenCompleted(object state) {
            if ((this.GetAllowedMandantenCompleted != null)) {
                System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWebSearchService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAllowedMandantenCompleted(this, new GetAllowedMandantenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAllowedMandantenAsync() {
            this.GetAllowedMandantenAsync(null);
        }
        
        public void GetAllowedMandantenAsync(object userState) {
            if ((this.onBeginGetAllowedMandantenDelegate == null)) {
                this.onBeginGetAllowedMandantenDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.BeginOperationDelegate(this.OnBeginGetAllowedMandanten);
            }
            if ((this.onEndGetAllowedMandantenDelegate == null)) {
                this.onEndGetAllowedMandantenDelegate = new System.ServiceModel.ClientBase<IWebSearchService>.EndOperationDelegate(this.OnEndGetAllowedMandanten);
            }
            if ((this.onGetAllowedMandantenCompletedDelegate == null)) {
                this.onGetAllowedMandantenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllowedMandantenCompleted);
            }
            base.InvokeAsync(this.onBeginGetAllowedMandantenDelegate, null, this.onEndGetAllowedMandantenDelegate, this.onGetAllowedMandantenCompletedDelegate, userState);
        }
    }
}
