namespace Vallalia.Data.Online.WebDocument {
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DocumentServiceClient : System.ServiceModel.ClientBase<IDocumentService>, IDocumentService, IOnlineService {
        
        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginRegisterSessionDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndRegisterSessionDelegate;

        private System.Threading.SendOrPostCallback onRegisterSessionCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginKeepAliveDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndKeepAliveDelegate;

        private System.Threading.SendOrPostCallback onKeepAliveCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginDestroySessionDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndDestroySessionDelegate;

        private System.Threading.SendOrPostCallback onDestroySessionCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginLogoutDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndLogoutDelegate;

        private System.Threading.SendOrPostCallback onLogoutCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginCreateLockDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndCreateLockDelegate;

        private System.Threading.SendOrPostCallback onCreateLockCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginRemoveLockDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndRemoveLockDelegate;

        private System.Threading.SendOrPostCallback onRemoveLockCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginGetLizenzenDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndGetLizenzenDelegate;

        private System.Threading.SendOrPostCallback onGetLizenzenCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginLoadDokumentDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndLoadDokumentDelegate;

        private System.Threading.SendOrPostCallback onLoadDokumentCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginLoadDokumentCheckedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndLoadDokumentCheckedDelegate;

        private System.Threading.SendOrPostCallback onLoadDokumentCheckedCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginLoadDokumentContentDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndLoadDokumentContentDelegate;

        private System.Threading.SendOrPostCallback onLoadDokumentContentCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginLoadDokumentContentCheckedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndLoadDokumentContentCheckedDelegate;

        private System.Threading.SendOrPostCallback onLoadDokumentContentCheckedCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginCreateDokumentDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndCreateDokumentDelegate;

        private System.Threading.SendOrPostCallback onCreateDokumentCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginCreateDokumentCheckedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndCreateDokumentCheckedDelegate;

        private System.Threading.SendOrPostCallback onCreateDokumentCheckedCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginCreateMandantDokumentDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndCreateMandantDokumentDelegate;

        private System.Threading.SendOrPostCallback onCreateMandantDokumentCompletedDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate onBeginLoadMandantDokumenteDelegate;

        private System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate onEndLoadMandantDokumenteDelegate;

        private System.Threading.SendOrPostCallback onLoadMandantDokumenteCompletedDelegate;

        public DocumentServiceClient() {
        }
        
        public DocumentServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DocumentServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DocumentServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DocumentServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<RegisterSessionCompletedEventArgs> RegisterSessionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> KeepAliveCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DestroySessionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogoutCompleted;

        public event System.EventHandler<CreateLockCompletedEventArgs> CreateLockCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveLockCompleted;

        public event System.EventHandler<GetLizenzenCompletedEventArgs> GetLizenzenCompleted;

        public event System.EventHandler<LoadDokumentCompletedEventArgs> LoadDokumentCompleted;

        public event System.EventHandler<LoadDokumentCheckedCompletedEventArgs> LoadDokumentCheckedCompleted;

        public event System.EventHandler<LoadDokumentContentCompletedEventArgs> LoadDokumentContentCompleted;

        public event System.EventHandler<LoadDokumentContentCheckedCompletedEventArgs> LoadDokumentContentCheckedCompleted;

        public event System.EventHandler<CreateDokumentCompletedEventArgs> CreateDokumentCompleted;

        public event System.EventHandler<CreateDokumentCheckedCompletedEventArgs> CreateDokumentCheckedCompleted;

        public event System.EventHandler<CreateMandantDokumentCompletedEventArgs> CreateMandantDokumentCompleted;

        public event System.EventHandler<LoadMandantDokumenteCompletedEventArgs> LoadMandantDokumenteCompleted;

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
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.RegisterSessionCompleted(this, new RegisterSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RegisterSessionAsync(System.Guid sessionId) {
            this.RegisterSessionAsync(sessionId, null);
        }
        
        public void RegisterSessionAsync(System.Guid sessionId, object userState) {
            if ((this.onBeginRegisterSessionDelegate == null)) {
                this.onBeginRegisterSessionDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginRegisterSession);
            }
            if ((this.onEndRegisterSessionDelegate == null)) {
                this.onEndRegisterSessionDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndRegisterSession);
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
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.KeepAliveCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void KeepAliveAsync(System.Guid sessionId) {
            this.KeepAliveAsync(sessionId, null);
        }
        
        public void KeepAliveAsync(System.Guid sessionId, object userState) {
            if ((this.onBeginKeepAliveDelegate == null)) {
                this.onBeginKeepAliveDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginKeepAlive);
            }
            if ((this.onEndKeepAliveDelegate == null)) {
                this.onEndKeepAliveDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndKeepAlive);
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
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.DestroySessionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DestroySessionAsync(System.Guid sessionId) {
            this.DestroySessionAsync(sessionId, null);
        }
        
        public void DestroySessionAsync(System.Guid sessionId, object userState) {
            if ((this.onBeginDestroySessionDelegate == null)) {
                this.onBeginDestroySessionDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginDestroySession);
            }
            if ((this.onEndDestroySessionDelegate == null)) {
                this.onEndDestroySessionDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndDestroySession);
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
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.LogoutCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LogoutAsync() {
            this.LogoutAsync(null);
        }
        
        public void LogoutAsync(object userState) {
            if ((this.onBeginLogoutDelegate == null)) {
                this.onBeginLogoutDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginLogout);
            }
            if ((this.onEndLogoutDelegate == null)) {
                this.onEndLogoutDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndLogout);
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
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateLockCompleted(this, new CreateLockCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateLockAsync(string fileName, string programName) {
            this.CreateLockAsync(fileName, programName, null);
        }
        
        public void CreateLockAsync(string fileName, string programName, object userState) {
            if ((this.onBeginCreateLockDelegate == null)) {
                this.onBeginCreateLockDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginCreateLock);
            }
            if ((this.onEndCreateLockDelegate == null)) {
                this.onEndCreateLockDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndCreateLock);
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
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveLockCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RemoveLockAsync(string fileName) {
            this.RemoveLockAsync(fileName, null);
        }
        
        public void RemoveLockAsync(string fileName, object userState) {
            if ((this.onBeginRemoveLockDelegate == null)) {
                this.onBeginRemoveLockDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginRemoveLock);
            }
            if ((this.onEndRemoveLockDelegate == null)) {
                this.onEndRemoveLockDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndRemoveLock);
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
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLizenzenCompleted(this, new GetLizenzenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLizenzenAsync() {
            this.GetLizenzenAsync(null);
        }
        
        public void GetLizenzenAsync(object userState) {
            if ((this.onBeginGetLizenzenDelegate == null)) {
                this.onBeginGetLizenzenDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginGetLizenzen);
            }
            if ((this.onEndGetLizenzenDelegate == null)) {
                this.onEndGetLizenzenDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndGetLizenzen);
            }
            if ((this.onGetLizenzenCompletedDelegate == null)) {
                this.onGetLizenzenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLizenzenCompleted);
            }
            base.InvokeAsync(this.onBeginGetLizenzenDelegate, null, this.onEndGetLizenzenDelegate, this.onGetLizenzenCompletedDelegate, userState);
        }
        
        public TransportBox LoadDokument(long dokumentId) {
            return base.Channel.LoadDokument(dokumentId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadDokument(long dokumentId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadDokument(dokumentId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadDokument(System.IAsyncResult result) {
            return base.Channel.EndLoadDokument(result);
        }
        
        private System.IAsyncResult OnBeginLoadDokument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long dokumentId = ((long)(inValues[0]));
            return this.BeginLoadDokument(dokumentId, callback, asyncState);
        }
        
        private object[] OnEndLoadDokument(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadDokument(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadDokumentCompleted(object state) {
            if ((this.LoadDokumentCompleted != null)) {
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadDokumentCompleted(this, new LoadDokumentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadDokumentAsync(long dokumentId) {
            this.LoadDokumentAsync(dokumentId, null);
        }
        
        public void LoadDokumentAsync(long dokumentId, object userState) {
            if ((this.onBeginLoadDokumentDelegate == null)) {
                this.onBeginLoadDokumentDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginLoadDokument);
            }
            if ((this.onEndLoadDokumentDelegate == null)) {
                this.onEndLoadDokumentDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndLoadDokument);
            }
            if ((this.onLoadDokumentCompletedDelegate == null)) {
                this.onLoadDokumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDokumentCompleted);
            }
            base.InvokeAsync(this.onBeginLoadDokumentDelegate, new object[] {
                        dokumentId}, this.onEndLoadDokumentDelegate, this.onLoadDokumentCompletedDelegate, userState);
        }
        
        public TransportBox LoadDokumentChecked(long mandantId, long dokumentId) {
            return base.Channel.LoadDokumentChecked(mandantId, dokumentId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadDokumentChecked(long mandantId, long dokumentId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadDokumentChecked(mandantId, dokumentId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadDokumentChecked(System.IAsyncResult result) {
            return base.Channel.EndLoadDokumentChecked(result);
        }
        
        private System.IAsyncResult OnBeginLoadDokumentChecked(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long dokumentId = ((long)(inValues[1]));
            return this.BeginLoadDokumentChecked(mandantId, dokumentId, callback, asyncState);
        }
        
        private object[] OnEndLoadDokumentChecked(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadDokumentChecked(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadDokumentCheckedCompleted(object state) {
            if ((this.LoadDokumentCheckedCompleted != null)) {
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadDokumentCheckedCompleted(this, new LoadDokumentCheckedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadDokumentCheckedAsync(long mandantId, long dokumentId) {
            this.LoadDokumentCheckedAsync(mandantId, dokumentId, null);
        }
        
        public void LoadDokumentCheckedAsync(long mandantId, long dokumentId, object userState) {
            if ((this.onBeginLoadDokumentCheckedDelegate == null)) {
                this.onBeginLoadDokumentCheckedDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginLoadDokumentChecked);
            }
            if ((this.onEndLoadDokumentCheckedDelegate == null)) {
                this.onEndLoadDokumentCheckedDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndLoadDokumentChecked);
            }
            if ((this.onLoadDokumentCheckedCompletedDelegate == null)) {
                this.onLoadDokumentCheckedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDokumentCheckedCompleted);
            }
            base.InvokeAsync(this.onBeginLoadDokumentCheckedDelegate, new object[] {
                        mandantId,
                        dokumentId}, this.onEndLoadDokumentCheckedDelegate, this.onLoadDokumentCheckedCompletedDelegate, userState);
        }
        
        public System.IO.Stream LoadDokumentContent(long dokumentId) {
            return base.Channel.LoadDokumentContent(dokumentId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadDokumentContent(long dokumentId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadDokumentContent(dokumentId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadDokumentContent(System.IAsyncResult result) {
            return base.Channel.EndLoadDokumentContent(result);
        }
        
        private System.IAsyncResult OnBeginLoadDokumentContent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long dokumentId = ((long)(inValues[0]));
            return this.BeginLoadDokumentContent(dokumentId, callback, asyncState);
        }
        
        private object[] OnEndLoadDokumentContent(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndLoadDokumentContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadDokumentContentCompleted(object state) {
            if ((this.LoadDokumentContentCompleted != null)) {
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadDokumentContentCompleted(this, new LoadDokumentContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadDokumentContentAsync(long dokumentId) {
            this.LoadDokumentContentAsync(dokumentId, null);
        }
        
        public void LoadDokumentContentAsync(long dokumentId, object userState) {
            if ((this.onBeginLoadDokumentContentDelegate == null)) {
                this.onBeginLoadDokumentContentDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginLoadDokumentContent);
            }
            if ((this.onEndLoadDokumentContentDelegate == null)) {
                this.onEndLoadDokumentContentDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndLoadDokumentContent);
            }
            if ((this.onLoadDokumentContentCompletedDelegate == null)) {
                this.onLoadDokumentContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDokumentContentCompleted);
            }
            base.InvokeAsync(this.onBeginLoadDokumentContentDelegate, new object[] {
                        dokumentId}, this.onEndLoadDokumentContentDelegate, this.onLoadDokumentContentCompletedDelegate, userState);
        }
        
        public System.IO.Stream LoadDokumentContentChecked(long mandantId, long dokumentId) {
            return base.Channel.LoadDokumentContentChecked(mandantId, dokumentId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadDokumentContentChecked(long mandantId, long dokumentId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadDokumentContentChecked(mandantId, dokumentId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadDokumentContentChecked(System.IAsyncResult result) {
            return base.Channel.EndLoadDokumentContentChecked(result);
        }
        
        private System.IAsyncResult OnBeginLoadDokumentContentChecked(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long dokumentId = ((long)(inValues[1]));
            return this.BeginLoadDokumentContentChecked(mandantId, dokumentId, callback, asyncState);
        }
        
        private object[] OnEndLoadDokumentContentChecked(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndLoadDokumentContentChecked(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadDokumentContentCheckedCompleted(object state) {
            if ((this.LoadDokumentContentCheckedCompleted != null)) {
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadDokumentContentCheckedCompleted(this, new LoadDokumentContentCheckedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadDokumentContentCheckedAsync(long mandantId, long dokumentId) {
            this.LoadDokumentContentCheckedAsync(mandantId, dokumentId, null);
        }
        
        public void LoadDokumentContentCheckedAsync(long mandantId, long dokumentId, object userState) {
            if ((this.onBeginLoadDokumentContentCheckedDelegate == null)) {
                this.onBeginLoadDokumentContentCheckedDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginLoadDokumentContentChecked);
            }
            if ((this.onEndLoadDokumentContentCheckedDelegate == null)) {
                this.onEndLoadDokumentContentCheckedDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndLoadDokumentContentChecked);
            }
            if ((this.onLoadDokumentContentCheckedCompletedDelegate == null)) {
                this.onLoadDokumentContentCheckedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDokumentContentCheckedCompleted);
            }
            base.InvokeAsync(this.onBeginLoadDokumentContentCheckedDelegate, new object[] {
                        mandantId,
                        dokumentId}, this.onEndLoadDokumentContentCheckedDelegate, this.onLoadDokumentContentCheckedCompletedDelegate, userState);
        }
        
        public TransportBox CreateDokument(string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long mandantId, long fachbereichId, string bezeichnung, bool readOnly, TransportBox dokument) {
            return base.Channel.CreateDokument(fileName, guid, lastWriteTime, dokumentHerkunft, personId, mandantId, fachbereichId, bezeichnung, readOnly, dokument);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateDokument(string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long mandantId, long fachbereichId, string bezeichnung, bool readOnly, TransportBox dokument, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDokument(fileName, guid, lastWriteTime, dokumentHerkunft, personId, mandantId, fachbereichId, bezeichnung, readOnly, dokument, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndCreateDokument(System.IAsyncResult result) {
            return base.Channel.EndCreateDokument(result);
        }
        
        private System.IAsyncResult OnBeginCreateDokument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string fileName = ((string)(inValues[0]));
            System.Guid guid = ((System.Guid)(inValues[1]));
            System.DateTime lastWriteTime = ((System.DateTime)(inValues[2]));
            Vallalia.DokumentHerkunft dokumentHerkunft = ((Vallalia.DokumentHerkunft)(inValues[3]));
            long personId = ((long)(inValues[4]));
            long mandantId = ((long)(inValues[5]));
            long fachbereichId = ((long)(inValues[6]));
            string bezeichnung = ((string)(inValues[7]));
            bool readOnly = ((bool)(inValues[8]));
            TransportBox dokument = ((TransportBox)(inValues[9]));
            return this.BeginCreateDokument(fileName, guid, lastWriteTime, dokumentHerkunft, personId, mandantId, fachbereichId, bezeichnung, readOnly, dokument, callback, asyncState);
        }
        
        private object[] OnEndCreateDokument(System.IAsyncResult result) {
            TransportBox retVal = this.EndCreateDokument(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateDokumentCompleted(object state) {
            if ((this.CreateDokumentCompleted != null)) {
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateDokumentCompleted(this, new CreateDokumentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateDokumentAsync(string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long mandantId, long fachbereichId, string bezeichnung, bool readOnly, TransportBox dokument) {
            this.CreateDokumentAsync(fileName, guid, lastWriteTime, dokumentHerkunft, personId, mandantId, fachbereichId, bezeichnung, readOnly, dokument, null);
        }
        
        public void CreateDokumentAsync(string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long mandantId, long fachbereichId, string bezeichnung, bool readOnly, TransportBox dokument, object userState) {
            if ((this.onBeginCreateDokumentDelegate == null)) {
                this.onBeginCreateDokumentDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginCreateDokument);
            }
            if ((this.onEndCreateDokumentDelegate == null)) {
                this.onEndCreateDokumentDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndCreateDokument);
            }
            if ((this.onCreateDokumentCompletedDelegate == null)) {
                this.onCreateDokumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDokumentCompleted);
            }
            base.InvokeAsync(this.onBeginCreateDokumentDelegate, new object[] {
                        fileName,
                        guid,
                        lastWriteTime,
                        dokumentHerkunft,
                        personId,
                        mandantId,
                        fachbereichId,
                        bezeichnung,
                        readOnly,
                        dokument}, this.onEndCreateDokumentDelegate, this.onCreateDokumentCompletedDelegate, userState);
        }
        
        public TransportBox CreateDokumentChecked(long mandantId, string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long dokumentMandantId, long wirtschaftsjahrId, long fachbereichId, string bezeichnung, bool readOnly, TransportBox dokument) {
            return base.Channel.CreateDokumentChecked(mandantId, fileName, guid, lastWriteTime, dokumentHerkunft, personId, dokumentMandantId, wirtschaftsjahrId, fachbereichId, bezeichnung, readOnly, dokument);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateDokumentChecked(long mandantId, string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long dokumentMandantId, long wirtschaftsjahrId, long fachbereichId, string bezeichnung, bool readOnly, TransportBox dokument, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDokumentChecked(mandantId, fileName, guid, lastWriteTime, dokumentHerkunft, personId, dokumentMandantId, wirtschaftsjahrId, fachbereichId, bezeichnung, readOnly, dokument, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndCreateDokumentChecked(System.IAsyncResult result) {
            return base.Channel.EndCreateDokumentChecked(result);
        }
        
        private System.IAsyncResult OnBeginCreateDokumentChecked(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            string fileName = ((string)(inValues[1]));
            System.Guid guid = ((System.Guid)(inValues[2]));
            System.DateTime lastWriteTime = ((System.DateTime)(inValues[3]));
            Vallalia.DokumentHerkunft dokumentHerkunft = ((Vallalia.DokumentHerkunft)(inValues[4]));
            long personId = ((long)(inValues[5]));
            long dokumentMandantId = ((long)(inValues[6]));
            long wirtschaftsjahrId = ((long)(inValues[7]));
            long fachbereichId = ((long)(inValues[8]));
            string bezeichnung = ((string)(inValues[9]));
            bool readOnly = ((bool)(inValues[10]));
            TransportBox dokument = ((TransportBox)(inValues[11]));
            return this.BeginCreateDokumentChecked(mandantId, fileName, guid, lastWriteTime, dokumentHerkunft, personId, dokumentMandantId, wirtschaftsjahrId, fachbereichId, bezeichnung, readOnly, dokument, callback, asyncState);
        }
        
        private object[] OnEndCreateDokumentChecked(System.IAsyncResult result) {
            TransportBox retVal = this.EndCreateDokumentChecked(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateDokumentCheckedCompleted(object state) {
            if ((this.CreateDokumentCheckedCompleted != null)) {
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateDokumentCheckedCompleted(this, new CreateDokumentCheckedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateDokumentCheckedAsync(long mandantId, string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long dokumentMandantId, long wirtschaftsjahrId, long fachbereichId, string bezeichnung, bool readOnly, TransportBox dokument) {
            this.CreateDokumentCheckedAsync(mandantId, fileName, guid, lastWriteTime, dokumentHerkunft, personId, dokumentMandantId, wirtschaftsjahrId, fachbereichId, bezeichnung, readOnly, dokument, null);
        }
        
        public void CreateDokumentCheckedAsync(long mandantId, string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long dokumentMandantId, long wirtschaftsjahrId, long fachbereichId, string bezeichnung, bool readOnly, TransportBox dokument, object userState) {
            if ((this.onBeginCreateDokumentCheckedDelegate == null)) {
                this.onBeginCreateDokumentCheckedDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginCreateDokumentChecked);
            }
            if ((this.onEndCreateDokumentCheckedDelegate == null)) {
                this.onEndCreateDokumentCheckedDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndCreateDokumentChecked);
            }
            if ((this.onCreateDokumentCheckedCompletedDelegate == null)) {
                this.onCreateDokumentCheckedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDokumentCheckedCompleted);
            }
            base.InvokeAsync(this.onBeginCreateDokumentCheckedDelegate, new object[] {
                        mandantId,
                        fileName,
                        guid,
                        lastWriteTime,
                        dokumentHerkunft,
                        personId,
                        dokumentMandantId,
                        wirtschaftsjahrId,
                        fachbereichId,
                        bezeichnung,
                        readOnly,
                        dokument}, this.onEndCreateDokumentCheckedDelegate, this.onCreateDokumentCheckedCompletedDelegate, userState);
        }
        
        public TransportBox CreateMandantDokument(long mandantId, TransportBox fileContent, string filename, System.DateTime dateiDatum, Vallalia.DokumentHerkunft herkunft, string dateiBezeichnung, bool readOnly, long wirtschaftsjahrId) {
            return base.Channel.CreateMandantDokument(mandantId, fileContent, filename, dateiDatum, herkunft, dateiBezeichnung, readOnly, wirtschaftsjahrId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateMandantDokument(long mandantId, TransportBox fileContent, string filename, System.DateTime dateiDatum, Vallalia.DokumentHerkunft herkunft, string dateiBezeichnung, bool readOnly, long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateMandantDokument(mandantId, fileContent, filename, dateiDatum, herkunft, dateiBezeichnung, readOnly, wirtschaftsjahrId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndCreateMandantDokument(System.IAsyncResult result) {
            return base.Channel.EndCreateMandantDokument(result);
        }
        
        private System.IAsyncResult OnBeginCreateMandantDokument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            TransportBox fileContent = ((TransportBox)(inValues[1]));
            string filename = ((string)(inValues[2]));
            System.DateTime dateiDatum = ((System.DateTime)(inValues[3]));
            Vallalia.DokumentHerkunft herkunft = ((Vallalia.DokumentHerkunft)(inValues[4]));
            string dateiBezeichnung = ((string)(inValues[5]));
            bool readOnly = ((bool)(inValues[6]));
            long wirtschaftsjahrId = ((long)(inValues[7]));
            return this.BeginCreateMandantDokument(mandantId, fileContent, filename, dateiDatum, herkunft, dateiBezeichnung, readOnly, wirtschaftsjahrId, callback, asyncState);
        }
        
        private object[] OnEndCreateMandantDokument(System.IAsyncResult result) {
            TransportBox retVal = this.EndCreateMandantDokument(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateMandantDokumentCompleted(object state) {
            if ((this.CreateMandantDokumentCompleted != null)) {
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateMandantDokumentCompleted(this, new CreateMandantDokumentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateMandantDokumentAsync(long mandantId, TransportBox fileContent, string filename, System.DateTime dateiDatum, Vallalia.DokumentHerkunft herkunft, string dateiBezeichnung, bool readOnly, long wirtschaftsjahrId) {
            this.CreateMandantDokumentAsync(mandantId, fileContent, filename, dateiDatum, herkunft, dateiBezeichnung, readOnly, wirtschaftsjahrId, null);
        }
        
        public void CreateMandantDokumentAsync(long mandantId, TransportBox fileContent, string filename, System.DateTime dateiDatum, Vallalia.DokumentHerkunft herkunft, string dateiBezeichnung, bool readOnly, long wirtschaftsjahrId, object userState) {
            if ((this.onBeginCreateMandantDokumentDelegate == null)) {
                this.onBeginCreateMandantDokumentDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginCreateMandantDokument);
            }
            if ((this.onEndCreateMandantDokumentDelegate == null)) {
                this.onEndCreateMandantDokumentDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndCreateMandantDokument);
            }
            if ((this.onCreateMandantDokumentCompletedDelegate == null)) {
                this.onCreateMandantDokumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateMandantDokumentCompleted);
            }
            base.InvokeAsync(this.onBeginCreateMandantDokumentDelegate, new object[] {
                        mandantId,
                        fileContent,
                        filename,
                        dateiDatum,
                        herkunft,
                        dateiBezeichnung,
                        readOnly,
                        wirtschaftsjahrId}, this.onEndCreateMandantDokumentDelegate, this.onCreateMandantDokumentCompletedDelegate, userState);
        }
        
        public TransportBox LoadMandantDokumente(long mandantId, long[] wirtschaftsjahrIds, bool doksOhneWj, Vallalia.DokumentHerkunft[] herkuenfte, bool loadDokument) {
            return base.Channel.LoadMandantDokumente(mandantId, wirtschaftsjahrIds, doksOhneWj, herkuenfte, loadDokument);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMandantDokumente(long mandantId, long[] wirtschaftsjahrIds, bool doksOhneWj, Vallalia.DokumentHerkunft[] herkuenfte, bool loadDokument, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadMandantDokumente(mandantId, wirtschaftsjahrIds, doksOhneWj, herkuenfte, loadDokument, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadMandantDokumente(System.IAsyncResult result) {
            return base.Channel.EndLoadMandantDokumente(result);
        }
        
        private System.IAsyncResult OnBeginLoadMandantDokumente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long[] wirtschaftsjahrIds = ((long[])(inValues[1]));
            bool doksOhneWj = ((bool)(inValues[2]));
            Vallalia.DokumentHerkunft[] herkuenfte = ((Vallalia.DokumentHerkunft[])(inValues[3]));
            bool loadDokument = ((bool)(inValues[4]));
            return this.BeginLoadMandantDokumente(mandantId, wirtschaftsjahrIds, doksOhneWj, herkuenfte, loadDokument, callback, asyncState);
        }
        
        private object[] OnEndLoadMandantDokumente(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadMandantDokumente(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadMandantDokumenteCompleted(object state) {
            if ((this.LoadMandantDokumenteCompleted != null)) {
                System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IDocumentService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMandantDokumenteCompleted(this, new LoadMandantDokumenteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadMandantDokumenteAsync(long mandantId, long[] wirtschaftsjahrIds, bool doksOhneWj, Vallalia.DokumentHerkunft[] herkuenfte, bool loadDokument) {
            this.LoadMandantDokumenteAsync(mandantId, wirtschaftsjahrIds, doksOhneWj, herkuenfte, loadDokument, null);
        }
        
        public void LoadMandantDokumenteAsync(long mandantId, long[] wirtschaftsjahrIds, bool doksOhneWj, Vallalia.DokumentHerkunft[] herkuenfte, bool loadDokument, object userState) {
            if ((this.onBeginLoadMandantDokumenteDelegate == null)) {
                this.onBeginLoadMandantDokumenteDelegate = new System.ServiceModel.ClientBase<IDocumentService>.BeginOperationDelegate(this.OnBeginLoadMandantDokumente);
            }
            if ((this.onEndLoadMandantDokumenteDelegate == null)) {
                this.onEndLoadMandantDokumenteDelegate = new System.ServiceModel.ClientBase<IDocumentService>.EndOperationDelegate(this.OnEndLoadMandantDokumente);
            }
            if ((this.onLoadMandantDokumenteCompletedDelegate == null)) {
                this.onLoadMandantDokumenteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMandantDokumenteCompleted);
            }
            base.InvokeAsync(this.onBeginLoadMandantDokumenteDelegate, new object[] {
                        mandantId,
                        wirtschaftsjahrIds,
                        doksOhneWj,
                        herkuenfte,
                        loadDokument}, this.onEndLoadMandantDokumenteDelegate, this.onLoadMandantDokumenteCompletedDelegate, userState);
        }
    }
}
