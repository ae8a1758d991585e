/*
 * Client-side proxy for a remote service contract, built on WCF's ClientBase, covering session
 * lifetime calls, named locks, licence lookup and report settings, headers and footers. Each
 * operation can be called three ways: a blocking call straight through the Channel, a Begin/End
 * pair in the IAsyncResult pattern, or an event-based ...Async method. The ...Async methods hand
 * ClientBase.InvokeAsync a begin adapter, an end adapter and a completion callback. ClientBase
 * then runs the Begin/End pair, packs any return value into an object array, and posts the
 * completion callback to the synchronization context that was current when the ...Async method was
 * called. That callback raises the matching ...Completed event.
 */
namespace Vallalia.Data.Online.WebFibu {
    using System;
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        /// <summary>
        /// Completion events for the event-based variants of further service operations.
        /// Subscribers read the outcome from the argument object. Events typed with plain
        /// AsyncCompletedEventArgs, such as ReOrderBuchungenListRangeCompleted or
        /// CheckPermissionCompleted, carry only Error, Cancelled and UserState and no result value.
        /// The other argument types take the operation's result as well. Because one event is
        /// shared by every outstanding call of its operation, a subscriber that starts several
        /// calls must use UserState to tell the replies apart.
        /// </summary>
        public event System.EventHandler<IsSteuerabgrenzungVerbundCompletedEventArgs> IsSteuerabgrenzungVerbundCompleted;
        public event System.EventHandler<IsSplittVerbundCompletedEventArgs> IsSplittVerbundCompleted;
        public event System.EventHandler<IsSplittVerbundSimpleCompletedEventArgs> IsSplittVerbundSimpleCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ReOrderBuchungenListRangeCompleted;
        public event System.EventHandler<LoadBuchungDetailCompletedEventArgs> LoadBuchungDetailCompleted;
        public event System.EventHandler<LoadBuchungTKontenCompletedEventArgs> LoadBuchungTKontenCompleted;
        public event System.EventHandler<LoadSummeErgebnisCompletedEventArgs> LoadSummeErgebnisCompleted;
        public event System.EventHandler<LoadSummeBuchungsartCompletedEventArgs> LoadSummeBuchungsartCompleted;
        public event System.EventHandler<IstTHLizenzCompletedEventArgs> IstTHLizenzCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CheckPermissionCompleted;
        public event System.EventHandler<GetUserDisplayNameCompletedEventArgs> GetUserDisplayNameCompleted;
        public event System.EventHandler<GetLizenznehmerCompletedEventArgs> GetLizenznehmerCompleted;
        public event System.EventHandler<CheckLicenceNewErfassungCompletedEventArgs> CheckLicenceNewErfassungCompleted;
        public event System.EventHandler<CheckLicenceNewKassenkontoCompletedEventArgs> CheckLicenceNewKassenkontoCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetActiveFirmaCompleted;
        public event System.EventHandler<LoadAllowedFirmenCompletedEventArgs> LoadAllowedFirmenCompleted;
        public event System.EventHandler<LoadAllowedMandantenCompletedEventArgs> LoadAllowedMandantenCompleted;
        public event System.EventHandler<LoadMandantPrivilegesCompletedEventArgs> LoadMandantPrivilegesCompleted;
        public event System.EventHandler<CheckPermissionReweCompletedEventArgs> CheckPermissionReweCompleted;
        public event System.EventHandler<LoadLaenderCompletedEventArgs> LoadLaenderCompleted;
        public event System.EventHandler<LoadSteuerschluesselCompletedEventArgs> LoadSteuerschluesselCompleted;
        public event System.EventHandler<IsFibuMaskeAktivCompletedEventArgs> IsFibuMaskeAktivCompleted;
        public event System.EventHandler<IsFibuMaskeAktiv2CompletedEventArgs> IsFibuMaskeAktiv2Completed;
        public event System.EventHandler<IsFibuMaskeAktivActiveVersionCompletedEventArgs> IsFibuMaskeAktivActiveVersionCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetStatusAktuellCompleted;
        public event System.EventHandler<LoadFibuJahreswechselInfosCompletedEventArgs> LoadFibuJahreswechselInfosCompleted;
        public event System.EventHandler<DoFibuJahreswechselCompletedEventArgs> DoFibuJahreswechselCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveFibuJahreswechselKontenSelectionCompleted;
        public event System.EventHandler<LoadVorlagenMandantCompletedEventArgs> LoadVorlagenMandantCompleted;
        public event System.EventHandler<LoadVorlagenArchivCompletedEventArgs> LoadVorlagenArchivCompleted;
        public event System.EventHandler<LoadMaskeSettingsCompletedEventArgs> LoadMaskeSettingsCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveMaskeSettingsCompleted;
        public event System.EventHandler<LoadMandantenDictCompletedEventArgs> LoadMandantenDictCompleted;
        public event System.EventHandler<LoadMandantWirtschaftsjahreCompletedEventArgs> LoadMandantWirtschaftsjahreCompleted;
        public event System.EventHandler<LoadMandantAndWirtschaftsjahrCompletedEventArgs> LoadMandantAndWirtschaftsjahrCompleted;
        public event System.EventHandler<LoadMandantKostenstellenTraegerNrBezCompletedEventArgs> LoadMandantKostenstellenTraegerNrBezCompleted;
        public event System.EventHandler<LoadMandantWirtschaftsgueterNrBezCompletedEventArgs> LoadMandantWirtschaftsgueterNrBezCompleted;
        public event System.EventHandler<LoadMandantPersonenkontenSimpleCompletedEventArgs> LoadMandantPersonenkontenSimpleCompleted;
        public event System.EventHandler<LoadMandantSachkontenSimpleCompletedEventArgs> LoadMandantSachkontenSimpleCompleted;
        public event System.EventHandler<LoadKontenCompletedEventArgs> LoadKontenCompleted;
        public event System.EventHandler<LoadSachkontenCompletedEventArgs> LoadSachkontenCompleted;
        public event System.EventHandler<LoadKontenwerteKumuliertCompletedEventArgs> LoadKontenwerteKumuliertCompleted;
        public event System.EventHandler<LoadKontenwerteStichtagCompletedEventArgs> LoadKontenwerteStichtagCompleted;
        public event System.EventHandler<LoadKontenwerteWirtschaftsjahrCompletedEventArgs> LoadKontenwerteWirtschaftsjahrCompleted;
        public event System.EventHandler<HasVerrechnungskontenzuordnungCompletedEventArgs> HasVerrechnungskontenzuordnungCompleted;
        public event System.EventHandler<LoadEuroUmrechnungskurseCompletedEventArgs> LoadEuroUmrechnungskurseCompleted;
        public event System.EventHandler<LoadBebuchteKontenCompletedEventArgs> LoadBebuchteKontenCompleted;
        public event System.EventHandler<LoadBuchungCompletedEventArgs> LoadBuchungCompleted;
        public event System.EventHandler<LoadBuchungByNrCompletedEventArgs> LoadBuchungByNrCompleted;
        public event System.EventHandler<LoadMinMaxCountBuchungenCompletedEventArgs> LoadMinMaxCountBuchungenCompleted;
        public event System.EventHandler<LoadBuchungenWithWjCompletedEventArgs> LoadBuchungenWithWjCompleted;
        public event System.EventHandler<LoadBuchungenWithDatesCompletedEventArgs> LoadBuchungenWithDatesCompleted;
        public event System.EventHandler<LoadBuchungenErstelltVonCompletedEventArgs> LoadBuchungenErstelltVonCompleted;
        public event System.EventHandler<LoadDeletedFibuBuchungenSimpleCompletedEventArgs> LoadDeletedFibuBuchungenSimpleCompleted;
        public event System.EventHandler<LoadBuchungenSeparatCompletedEventArgs> LoadBuchungenSeparatCompleted;
        public event System.EventHandler<LoadBuchungenCompletedEventArgs> LoadBuchungenCompleted;
        public event System.EventHandler<LoadBuchungenBilanzCompletedEventArgs> LoadBuchungenBilanzCompleted;
        public event System.EventHandler<LoadBuchungDokumenteCompletedEventArgs> LoadBuchungDokumenteCompleted;
        public event System.EventHandler<LoadLastBuchungstexteCompletedEventArgs> LoadLastBuchungstexteCompleted;
        public event System.EventHandler<LoadAbstimmungenCompletedEventArgs> LoadAbstimmungenCompleted;
        public event System.EventHandler<LoadAbstimmungenFuerKontoCompletedEventArgs> LoadAbstimmungenFuerKontoCompleted;
        public event System.EventHandler<SaveAbstimmungenCompletedEventArgs> SaveAbstimmungenCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAbstimmungenCompleted;
        public event System.EventHandler<LoadAbstimmStatusseCompletedEventArgs> LoadAbstimmStatusseCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAbstimmStatusCompleted;
        public event System.EventHandler<SaveAbstimmStatusCompletedEventArgs> SaveAbstimmStatusCompleted;
        public event System.EventHandler<LoadBuchungKorrekturenCompletedEventArgs> LoadBuchungKorrekturenCompleted;
        public event System.EventHandler<SearchCompletedEventArgs> SearchCompleted;
        public event System.EventHandler<HasAdminPrivilegeCompletedEventArgs> HasAdminPrivilegeCompleted;
        public event System.EventHandler<HasExportFibuRightCompletedEventArgs> HasExportFibuRightCompleted;
        public event System.EventHandler<HasExportAbschlussRightCompletedEventArgs> HasExportAbschlussRightCompleted;
        
        /// <summary>
        /// Same kind of event as the block above. Any new event of this kind needs a completion
        /// handler that checks for subscribers before raising it, as the handlers below do.
        /// </summary>
        public event System.EventHandler<SearchKontoCompletedEventArgs> SearchKontoCompleted;

        /// <summary>
        /// Blocking variant: the calling thread waits for the service's reply and gets its bool
        /// back. Faults and transport exceptions are thrown straight to the caller, whereas the
        /// RegisterSessionAsync path delivers them in the event's Error property. The client keeps
        /// no record of the Guid, so the caller must hold on to it for KeepAlive and
        /// DestroySession.
        /// </summary>
        public bool RegisterSession(System.Guid sessionId) {
            return base.Channel.RegisterSession(sessionId);
        }

        /// <summary>
        /// Starts the call in the IAsyncResult pattern and returns at once. The Advanced browsable
        /// state only hides the method from IntelliSense; it is still public. Every Begin must be
        /// matched by EndRegisterSession with the returned IAsyncResult, or the result and any
        /// exception are never observed.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRegisterSession(System.Guid sessionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegisterSession(sessionId, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call started by BeginRegisterSession. It blocks if the reply has not arrived
        /// yet, and it rethrows any fault raised during the call, so callbacks that call it should
        /// be ready to catch.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndRegisterSession(System.IAsyncResult result) {
            return base.Channel.EndRegisterSession(result);
        }
        
        /// <summary>
        /// Adapter that lets InvokeAsync start the operation from a positional object array. Index
        /// 0 must hold a boxed Guid, as RegisterSessionAsync supplies it. A null or wrongly typed
        /// slot would make this unboxing cast throw before any request is sent.
        /// </summary>
        private System.IAsyncResult OnBeginRegisterSession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid sessionId = ((System.Guid)(inValues[0]));
            return this.BeginRegisterSession(sessionId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the bool reply in a one-element array because InvokeAsync carries results only as
        /// object[]. This array is what OnRegisterSessionCompleted later receives as e.Results, so
        /// its order must agree with what RegisterSessionCompletedEventArgs reads.
        /// </summary>
        private object[] OnEndRegisterSession(System.IAsyncResult result) {
            bool retVal = this.EndRegisterSession(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs through the SendOrPostCallback that InvokeAsync posts back to the caller's
        /// synchronization context, which is the UI thread in a UI client. If nobody has
        /// subscribed, the reply and any error are dropped without a trace.
        /// </summary>
        private void OnRegisterSessionCompleted(object state) {
            if ((this.RegisterSessionCompleted != null)) {
                // ClientBase always passes its InvokeAsyncCompletedEventArgs as the post state, so
                // this cast matches what InvokeAsync supplies; e.Results is the array built by
                // OnEndRegisterSession.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.RegisterSessionCompleted(this, new RegisterSessionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes null as userState, so handlers cannot tell this call
        /// apart from other concurrent calls made the same way.
        /// </summary>
        public void RegisterSessionAsync(System.Guid sessionId) {
            this.RegisterSessionAsync(sessionId, null);
        }
        
        /// <summary>
        /// The three delegates are created once, on the first call, and then reused by every later
        /// call on this instance. Lazy creation avoids a new allocation per call. Per-call context
        /// travels only through userState, never through the delegates.
        /// </summary>
        public void RegisterSessionAsync(System.Guid sessionId, object userState) {
            if ((this.onBeginRegisterSessionDelegate == null)) {
                this.onBeginRegisterSessionDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginRegisterSession);
            }
            if ((this.onEndRegisterSessionDelegate == null)) {
                this.onEndRegisterSessionDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndRegisterSession);
            }
            if ((this.onRegisterSessionCompletedDelegate == null)) {
                this.onRegisterSessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegisterSessionCompleted);
            }
            // The object array built here is exactly what OnBeginRegisterSession unpacks. Adding a
            // parameter means extending this array and that adapter in the same order.
            base.InvokeAsync(this.onBeginRegisterSessionDelegate, new object[] {
                        sessionId}, this.onEndRegisterSessionDelegate, this.onRegisterSessionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call with no return value; any fault is thrown to the caller. The session id is
        /// passed in each time, because this client stores no session state of its own.
        /// </summary>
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
        
        /// <summary>
        /// Unpacks the single boxed Guid that KeepAliveAsync placed at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginKeepAlive(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid sessionId = ((System.Guid)(inValues[0]));
            return this.BeginKeepAlive(sessionId, callback, asyncState);
        }
        
        /// <summary>
        /// The operation returns nothing, so there is no result array. OnKeepAliveCompleted
        /// therefore builds a plain AsyncCompletedEventArgs without Results.
        /// </summary>
        private object[] OnEndKeepAlive(System.IAsyncResult result) {
            this.EndKeepAlive(result);
            return null;
        }
        
        /// <summary>
        /// Reports only error, cancellation and user state. A subscriber detects a failed
        /// keep-alive by checking e.Error for non-null.
        /// </summary>
        private void OnKeepAliveCompleted(object state) {
            if ((this.KeepAliveCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.KeepAliveCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void KeepAliveAsync(System.Guid sessionId) {
            this.KeepAliveAsync(sessionId, null);
        }
        
        /// <summary>
        /// Same lazy, cached delegate set-up as RegisterSessionAsync. Its completion delivers no
        /// result, only e.Error, e.Cancelled and e.UserState.
        /// </summary>
        public void KeepAliveAsync(System.Guid sessionId, object userState) {
            if ((this.onBeginKeepAliveDelegate == null)) {
                this.onBeginKeepAliveDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginKeepAlive);
            }
            if ((this.onEndKeepAliveDelegate == null)) {
                this.onEndKeepAliveDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndKeepAlive);
            }
            if ((this.onKeepAliveCompletedDelegate == null)) {
                this.onKeepAliveCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnKeepAliveCompleted);
            }
            base.InvokeAsync(this.onBeginKeepAliveDelegate, new object[] {
                        sessionId}, this.onEndKeepAliveDelegate, this.onKeepAliveCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that hands the session id to the service. The client keeps no session
        /// list, so it does not check whether the Guid was ever registered.
        /// </summary>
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
        
        /// <summary>
        /// Expects the boxed Guid at index 0 of the array built in DestroySessionAsync.
        /// </summary>
        private System.IAsyncResult OnBeginDestroySession(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid sessionId = ((System.Guid)(inValues[0]));
            return this.BeginDestroySession(sessionId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation yields no value; the completion event then uses plain
        /// AsyncCompletedEventArgs.
        /// </summary>
        private object[] OnEndDestroySession(System.IAsyncResult result) {
            this.EndDestroySession(result);
            return null;
        }
        
        private void OnDestroySessionCompleted(object state) {
            if ((this.DestroySessionCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DestroySessionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DestroySessionAsync(System.Guid sessionId) {
            this.DestroySessionAsync(sessionId, null);
        }
        
        /// <summary>
        /// Delegates are built on first use and cached. The single argument array carries only the
        /// session id.
        /// </summary>
        public void DestroySessionAsync(System.Guid sessionId, object userState) {
            if ((this.onBeginDestroySessionDelegate == null)) {
                this.onBeginDestroySessionDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginDestroySession);
            }
            if ((this.onEndDestroySessionDelegate == null)) {
                this.onEndDestroySessionDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndDestroySession);
            }
            if ((this.onDestroySessionCompletedDelegate == null)) {
                this.onDestroySessionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDestroySessionCompleted);
            }
            base.InvokeAsync(this.onBeginDestroySessionDelegate, new object[] {
                        sessionId}, this.onEndDestroySessionDelegate, this.onDestroySessionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes no session id, unlike the three session calls above. Whatever the service uses to
        /// pick the session comes from the channel or service side, not from an argument here.
        /// </summary>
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
        
        /// <summary>
        /// Ignores inValues, which is necessary because LogoutAsync passes null instead of an
        /// array. Indexing it would throw a NullReferenceException.
        /// </summary>
        private System.IAsyncResult OnBeginLogout(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLogout(callback, asyncState);
        }
        
        /// <summary>
        /// No return value to pack; returns null as the other void operations do.
        /// </summary>
        private object[] OnEndLogout(System.IAsyncResult result) {
            this.EndLogout(result);
            return null;
        }
        
        private void OnLogoutCompleted(object state) {
            if ((this.LogoutCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LogoutCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LogoutAsync() {
            this.LogoutAsync(null);
        }
        
        /// <summary>
        /// Passes null as the input array because Logout has no parameters. OnBeginLogout therefore
        /// never reads inValues.
        /// </summary>
        public void LogoutAsync(object userState) {
            if ((this.onBeginLogoutDelegate == null)) {
                this.onBeginLogoutDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLogout);
            }
            if ((this.onEndLogoutDelegate == null)) {
                this.onEndLogoutDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLogout);
            }
            if ((this.onLogoutCompletedDelegate == null)) {
                this.onLogoutCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogoutCompleted);
            }
            base.InvokeAsync(this.onBeginLogoutDelegate, null, this.onEndLogoutDelegate, this.onLogoutCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request that returns the service's Tuple&lt;bool, string&gt; unchanged. Both
        /// values are decided by the service; this client does not interpret them.
        /// </summary>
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
        
        /// <summary>
        /// Reads the two arguments by position: fileName at index 0 and programName at index 1.
        /// Swapping the order in CreateLockAsync would silently send the values in the wrong
        /// parameters, since both are strings and the casts would still succeed. A null string
        /// casts without error and is passed on as null.
        /// </summary>
        private System.IAsyncResult OnBeginCreateLock(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string fileName = ((string)(inValues[0]));
            string programName = ((string)(inValues[1]));
            return this.BeginCreateLock(fileName, programName, callback, asyncState);
        }
        
        /// <summary>
        /// The whole tuple becomes the single element of the result array, so
        /// CreateLockCompletedEventArgs receives one object and not two separate values.
        /// </summary>
        private object[] OnEndCreateLock(System.IAsyncResult result) {
            System.Tuple<bool, string> retVal = this.EndCreateLock(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the caller's synchronization context. When subscribed, it wraps the packed
        /// tuple together with the error, cancellation and user state.
        /// </summary>
        private void OnCreateLockCompleted(object state) {
            if ((this.CreateLockCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateLockCompleted(this, new CreateLockCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateLockAsync(string fileName, string programName) {
            this.CreateLockAsync(fileName, programName, null);
        }
        
        /// <summary>
        /// Builds the argument array in the order fileName, programName, which must stay in step
        /// with OnBeginCreateLock's indices.
        /// </summary>
        public void CreateLockAsync(string fileName, string programName, object userState) {
            if ((this.onBeginCreateLockDelegate == null)) {
                this.onBeginCreateLockDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginCreateLock);
            }
            if ((this.onEndCreateLockDelegate == null)) {
                this.onEndCreateLockDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndCreateLock);
            }
            if ((this.onCreateLockCompletedDelegate == null)) {
                this.onCreateLockCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateLockCompleted);
            }
            base.InvokeAsync(this.onBeginCreateLockDelegate, new object[] {
                        fileName,
                        programName}, this.onEndCreateLockDelegate, this.onCreateLockCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes only the file name; the program name given to CreateLock plays no part here. The
        /// client does not check that a lock was created first.
        /// </summary>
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
        
        /// <summary>
        /// Single string argument at index 0; a null there is cast without error and forwarded as
        /// is.
        /// </summary>
        private System.IAsyncResult OnBeginRemoveLock(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string fileName = ((string)(inValues[0]));
            return this.BeginRemoveLock(fileName, callback, asyncState);
        }
        
        private object[] OnEndRemoveLock(System.IAsyncResult result) {
            this.EndRemoveLock(result);
            return null;
        }
        
        /// <summary>
        /// Completion carries no result, only error, cancellation and user state.
        /// </summary>
        private void OnRemoveLockCompleted(object state) {
            if ((this.RemoveLockCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveLockCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RemoveLockAsync(string fileName) {
            this.RemoveLockAsync(fileName, null);
        }
        
        public void RemoveLockAsync(string fileName, object userState) {
            if ((this.onBeginRemoveLockDelegate == null)) {
                this.onBeginRemoveLockDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginRemoveLock);
            }
            if ((this.onEndRemoveLockDelegate == null)) {
                this.onEndRemoveLockDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndRemoveLock);
            }
            if ((this.onRemoveLockCompletedDelegate == null)) {
                this.onRemoveLockCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveLockCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveLockDelegate, new object[] {
                        fileName}, this.onEndRemoveLockDelegate, this.onRemoveLockCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking fetch of the licence collection, returned exactly as the channel yields it.
        /// </summary>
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
        
        /// <summary>
        /// Takes no arguments, so inValues, which GetLizenzenAsync passes as null, is never
        /// touched.
        /// </summary>
        private System.IAsyncResult OnBeginGetLizenzen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetLizenzen(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the licence collection as the only element of the result array for
        /// GetLizenzenCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetLizenzen(System.IAsyncResult result) {
            Vallalia.Lizenzen.UserLizenzCollection retVal = this.EndGetLizenzen(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLizenzenCompleted(object state) {
            if ((this.GetLizenzenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLizenzenCompleted(this, new GetLizenzenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLizenzenAsync() {
            this.GetLizenzenAsync(null);
        }
        
        /// <summary>
        /// Cached delegates as elsewhere. The input array is null because the operation has no
        /// parameters.
        /// </summary>
        public void GetLizenzenAsync(object userState) {
            if ((this.onBeginGetLizenzenDelegate == null)) {
                this.onBeginGetLizenzenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetLizenzen);
            }
            if ((this.onEndGetLizenzenDelegate == null)) {
                this.onEndGetLizenzenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetLizenzen);
            }
            if ((this.onGetLizenzenCompletedDelegate == null)) {
                this.onGetLizenzenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLizenzenCompleted);
            }
            base.InvokeAsync(this.onBeginGetLizenzenDelegate, null, this.onEndGetLizenzenDelegate, this.onGetLizenzenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for one settings group, identified by its 64-bit id.
        /// </summary>
        public TransportBox LoadReportSettingsGroup(long groupId) {
            return base.Channel.LoadReportSettingsGroup(groupId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadReportSettingsGroup(long groupId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReportSettingsGroup(groupId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadReportSettingsGroup(System.IAsyncResult result) {
            return base.Channel.EndLoadReportSettingsGroup(result);
        }
        
        /// <summary>
        /// Unboxing requires the exact boxed type, so index 0 must hold a long.
        /// LoadReportSettingsGroupAsync always boxes its long parameter, so this holds; a boxed int
        /// 5 placed there by other code would throw InvalidCastException rather than convert to 5L.
        /// </summary>
        private System.IAsyncResult OnBeginLoadReportSettingsGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long groupId = ((long)(inValues[0]));
            return this.BeginLoadReportSettingsGroup(groupId, callback, asyncState);
        }
        
        /// <summary>
        /// The TransportBox reply becomes the single element that
        /// LoadReportSettingsGroupCompletedEventArgs receives.
        /// </summary>
        private object[] OnEndLoadReportSettingsGroup(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadReportSettingsGroup(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadReportSettingsGroupCompleted(object state) {
            if ((this.LoadReportSettingsGroupCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportSettingsGroupCompleted(this, new LoadReportSettingsGroupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadReportSettingsGroupAsync(long groupId) {
            this.LoadReportSettingsGroupAsync(groupId, null);
        }
        
        /// <summary>
        /// The long groupId is boxed into the argument array here and unboxed again in
        /// OnBeginLoadReportSettingsGroup.
        /// </summary>
        public void LoadReportSettingsGroupAsync(long groupId, object userState) {
            if ((this.onBeginLoadReportSettingsGroupDelegate == null)) {
                this.onBeginLoadReportSettingsGroupDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadReportSettingsGroup);
            }
            if ((this.onEndLoadReportSettingsGroupDelegate == null)) {
                this.onEndLoadReportSettingsGroupDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadReportSettingsGroup);
            }
            if ((this.onLoadReportSettingsGroupCompletedDelegate == null)) {
                this.onLoadReportSettingsGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportSettingsGroupCompleted);
            }
            base.InvokeAsync(this.onBeginLoadReportSettingsGroupDelegate, new object[] {
                        groupId}, this.onEndLoadReportSettingsGroupDelegate, this.onLoadReportSettingsGroupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the array of report types and returns the service's TransportBox. A null or empty
        /// array is forwarded unchanged; how the service treats it is decided on the service side.
        /// </summary>
        public TransportBox LoadReportHeaders(Vallalia.ReportTypes[] types) {
            return base.Channel.LoadReportHeaders(types);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadReportHeaders(Vallalia.ReportTypes[] types, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReportHeaders(types, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadReportHeaders(System.IAsyncResult result) {
            return base.Channel.EndLoadReportHeaders(result);
        }
        
        /// <summary>
        /// The cast to ReportTypes[] succeeds for a null entry too, so a null types array reaches
        /// BeginLoadReportHeaders unchanged. The same array reference that was passed to
        /// LoadReportHeadersAsync is handed on; it is not copied.
        /// </summary>
        private System.IAsyncResult OnBeginLoadReportHeaders(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.ReportTypes[] types = ((Vallalia.ReportTypes[])(inValues[0]));
            return this.BeginLoadReportHeaders(types, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the TransportBox reply as the single element of the result array.
        /// </summary>
        private object[] OnEndLoadReportHeaders(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadReportHeaders(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadReportHeadersCompleted(object state) {
            if ((this.LoadReportHeadersCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportHeadersCompleted(this, new LoadReportHeadersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadReportHeadersAsync(Vallalia.ReportTypes[] types) {
            this.LoadReportHeadersAsync(types, null);
        }
        
        /// <summary>
        /// Places the caller's array reference at index 0, matching the cast in
        /// OnBeginLoadReportHeaders.
        /// </summary>
        public void LoadReportHeadersAsync(Vallalia.ReportTypes[] types, object userState) {
            if ((this.onBeginLoadReportHeadersDelegate == null)) {
                this.onBeginLoadReportHeadersDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadReportHeaders);
            }
            if ((this.onEndLoadReportHeadersDelegate == null)) {
                this.onEndLoadReportHeadersDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadReportHeaders);
            }
            if ((this.onLoadReportHeadersCompletedDelegate == null)) {
                this.onLoadReportHeadersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportHeadersCompleted);
            }
            base.InvokeAsync(this.onBeginLoadReportHeadersDelegate, new object[] {
                        types}, this.onEndLoadReportHeadersDelegate, this.onLoadReportHeadersCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking footer request taking the same report-type array as LoadReportHeaders and
        /// returning the service's TransportBox as is.
        /// </summary>
        public TransportBox LoadReportFooters(Vallalia.ReportTypes[] types)
        {
            return this.Channel.LoadReportFooters(types);
        }

        /// <summary>
        /// Starts the footer request in the IAsyncResult pattern; the caller must finish it with
        /// the matching End call to get the TransportBox and observe any failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadReportFooters(Vallalia.ReportTypes[] types, System.AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginLoadReportFooters(types, callback, asyncState);
        }
    }
}
