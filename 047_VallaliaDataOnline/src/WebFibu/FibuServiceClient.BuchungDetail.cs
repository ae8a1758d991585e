/*
 * A client-side proxy that forwards each operation to the remote service through the ClientBase
 * channel. The operations load booking details, T-account data and summed results, check licences
 * and permissions, fetch display names and set the active company. Each operation can be called
 * three ways: a blocking call straight on Channel, a Begin/End pair for the IAsyncResult pattern,
 * and an event-based *Async method. The *Async path boxes the arguments into an object array and
 * hands them to ClientBase.InvokeAsync with three delegates. OnBegin* unpacks that array by index
 * and calls Begin*, OnEnd* calls End* and wraps the result, and On*Completed raises the matching
 * event. Those three delegates are built on first use and cached in instance fields shared by
 * later calls of the same operation.
 */
namespace Vallalia.Data.Online.WebFibu {
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        
        /// <summary>
        /// Blocks until the service replies and returns the TransportBox exactly as the channel
        /// hands it back. A service fault or communication failure arrives here as an exception,
        /// never as a special return value.
        /// </summary>
        public TransportBox LoadBuchungDetail(long buchungId) {
            return base.Channel.LoadBuchungDetail(buchungId);
        }
        
        /// <summary>
        /// EditorBrowsableState.Advanced hides this from default IntelliSense listings without
        /// restricting access. Starts the call without blocking. The returned IAsyncResult must
        /// later be given to EndLoadBuchungDetail on this same client. asyncState travels unchanged
        /// to the callback and to result.AsyncState.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchungDetail(long buchungId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadBuchungDetail(buchungId, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes a call begun by BeginLoadBuchungDetail. It blocks if the reply has not arrived
        /// yet, and any error raised by the remote call is thrown from here rather than from Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadBuchungDetail(System.IAsyncResult result) {
            return base.Channel.EndLoadBuchungDetail(result);
        }
        
        /// <summary>
        /// Adapter with the BeginOperationDelegate shape used by InvokeAsync. inValues is the array
        /// built in LoadBuchungDetailAsync, so index 0 is always a boxed long. Unboxing any other
        /// type there would throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginLoadBuchungDetail(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long buchungId = ((long)(inValues[0]));
            return this.BeginLoadBuchungDetail(buchungId, callback, asyncState);
        }
        
        /// <summary>
        /// InvokeAsync expects results as an object array, so the single TransportBox is wrapped in
        /// a one-element array; that array becomes e.Results in the completion handler. If
        /// EndLoadBuchungDetail throws, InvokeAsync catches the exception and reports it as e.Error
        /// instead of letting it escape.
        /// </summary>
        private object[] OnEndLoadBuchungDetail(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadBuchungDetail(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Posted by InvokeAsync through the synchronization context captured when the call
        /// started, so on a UI thread the event fires on that thread. With no subscriber the
        /// outcome, including any error, is silently dropped.
        /// </summary>
        private void OnLoadBuchungDetailCompleted(object state) {
            if ((this.LoadBuchungDetailCompleted != null)) {
                // The state posted by ClientBase is always an InvokeAsyncCompletedEventArgs, so
                // this cast holds. Results, Error, Cancelled and UserState are copied into the
                // operation-specific args type.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBuchungDetailCompleted(this, new LoadBuchungDetailCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passing null as userState means overlapping calls cannot be told apart in the completion
        /// handler.
        /// </summary>
        public void LoadBuchungDetailAsync(long buchungId) {
            this.LoadBuchungDetailAsync(buchungId, null);
        }
        
        /// <summary>
        /// Returns at once and reports only through the LoadBuchungDetailCompleted event. Each of
        /// the three checks below creates its delegate only when the field is still null, so the
        /// first call allocates them and every later call reuses them.
        /// </summary>
        public void LoadBuchungDetailAsync(long buchungId, object userState) {
            if ((this.onBeginLoadBuchungDetailDelegate == null)) {
                this.onBeginLoadBuchungDetailDelegate = new BeginOperationDelegate(this.OnBeginLoadBuchungDetail);
            }
            if ((this.onEndLoadBuchungDetailDelegate == null)) {
                this.onEndLoadBuchungDetailDelegate = new EndOperationDelegate(this.OnEndLoadBuchungDetail);
            }
            if ((this.onLoadBuchungDetailCompletedDelegate == null)) {
                this.onLoadBuchungDetailCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungDetailCompleted);
            }
            // The order of this array is the contract that OnBeginLoadBuchungDetail reads back by
            // index: element 0 is buchungId.
            base.InvokeAsync(this.onBeginLoadBuchungDetailDelegate, new object[] {
                        buchungId}, this.onEndLoadBuchungDetailDelegate, this.onLoadBuchungDetailCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same blocking pattern as LoadBuchungDetail with the same buchungId key. Only the remote
        /// operation invoked differs, and it also yields a TransportBox.
        /// </summary>
        public TransportBox LoadBuchungTKonten(long buchungId) {
            return base.Channel.LoadBuchungTKonten(buchungId);
        }
        
        /// <summary>
        /// Starts LoadBuchungTKonten asynchronously. Pair it with EndLoadBuchungTKonten, not with
        /// the End method of another operation, because each End expects the IAsyncResult from its
        /// own Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchungTKonten(long buchungId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadBuchungTKonten(buchungId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadBuchungTKonten(System.IAsyncResult result) {
            return base.Channel.EndLoadBuchungTKonten(result);
        }
        
        private System.IAsyncResult OnBeginLoadBuchungTKonten(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Element 0 is the boxed buchungId placed there by LoadBuchungTKontenAsync.
            long buchungId = ((long)(inValues[0]));
            return this.BeginLoadBuchungTKonten(buchungId, callback, asyncState);
        }
        
        private object[] OnEndLoadBuchungTKonten(System.IAsyncResult result) {
            // The one-element array carries the TransportBox to
            // LoadBuchungTKontenCompletedEventArgs through e.Results.
            TransportBox retVal = this.EndLoadBuchungTKonten(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadBuchungTKontenCompleted(object state) {
            // A null event means no handler is attached, and the finished call is then ignored.
            if ((this.LoadBuchungTKontenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBuchungTKontenCompleted(this, new LoadBuchungTKontenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadBuchungTKontenAsync(long buchungId) {
            // Forwards with a null userState.
            this.LoadBuchungTKontenAsync(buchungId, null);
        }
        
        public void LoadBuchungTKontenAsync(long buchungId, object userState) {
            // The delegate fields for this operation are separate from those of LoadBuchungDetail,
            // so the two operations never share cached delegates.
            if ((this.onBeginLoadBuchungTKontenDelegate == null)) {
                this.onBeginLoadBuchungTKontenDelegate = new BeginOperationDelegate(this.OnBeginLoadBuchungTKonten);
            }
            if ((this.onEndLoadBuchungTKontenDelegate == null)) {
                this.onEndLoadBuchungTKontenDelegate = new EndOperationDelegate(this.OnEndLoadBuchungTKonten);
            }
            if ((this.onLoadBuchungTKontenCompletedDelegate == null)) {
                this.onLoadBuchungTKontenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungTKontenCompleted);
            }
            // buchungId is boxed at index 0, which is where OnBeginLoadBuchungTKonten unboxes it.
            base.InvokeAsync(this.onBeginLoadBuchungTKontenDelegate, new object[] {
                        buchungId}, this.onEndLoadBuchungTKontenDelegate, this.onLoadBuchungTKontenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the mandantId, the wirtschaftsjahrId and an array of BuchungBilanzTypen in a
        /// single call and returns the TransportBox from the service.
        /// </summary>
        public TransportBox LoadSummeErgebnis(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen) {
            return base.Channel.LoadSummeErgebnis(mandantId, wirtschaftsjahrId, typen);
        }
        
        /// <summary>
        /// All three arguments travel together, and callback and asyncState behave as in the other
        /// Begin methods.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadSummeErgebnis(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadSummeErgebnis(mandantId, wirtschaftsjahrId, typen, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadSummeErgebnis(System.IAsyncResult result) {
            return base.Channel.EndLoadSummeErgebnis(result);
        }
        
        private System.IAsyncResult OnBeginLoadSummeErgebnis(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The positions follow LoadSummeErgebnisAsync: 0 is mandantId, 1 is wirtschaftsjahrId
            // and 2 is typen. Reordering the array there without changing these indices would fail
            // the casts or swap the two ids silently, since both are longs.
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            // A null typen passes through, because casting null to an array type succeeds where
            // unboxing null into a long would throw.
            Vallalia.BuchungBilanzTypen[] typen = ((Vallalia.BuchungBilanzTypen[])(inValues[2]));
            return this.BeginLoadSummeErgebnis(mandantId, wirtschaftsjahrId, typen, callback, asyncState);
        }
        
        private object[] OnEndLoadSummeErgebnis(System.IAsyncResult result) {
            // Wraps the TransportBox at index 0 for LoadSummeErgebnisCompletedEventArgs.
            TransportBox retVal = this.EndLoadSummeErgebnis(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadSummeErgebnisCompleted(object state) {
            // Drops the result when nothing is subscribed to LoadSummeErgebnisCompleted.
            if ((this.LoadSummeErgebnisCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadSummeErgebnisCompleted(this, new LoadSummeErgebnisCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadSummeErgebnisAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen) {
            // Forwards with a null userState.
            this.LoadSummeErgebnisAsync(mandantId, wirtschaftsjahrId, typen, null);
        }
        
        public void LoadSummeErgebnisAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, object userState) {
            // Lazily creates and caches the three LoadSummeErgebnis delegates, one null check per
            // field.
            if ((this.onBeginLoadSummeErgebnisDelegate == null)) {
                this.onBeginLoadSummeErgebnisDelegate = new BeginOperationDelegate(this.OnBeginLoadSummeErgebnis);
            }
            if ((this.onEndLoadSummeErgebnisDelegate == null)) {
                this.onEndLoadSummeErgebnisDelegate = new EndOperationDelegate(this.OnEndLoadSummeErgebnis);
            }
            if ((this.onLoadSummeErgebnisCompletedDelegate == null)) {
                this.onLoadSummeErgebnisCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadSummeErgebnisCompleted);
            }
            // The array holds the two boxed longs followed by the typen array reference itself, in
            // the order OnBeginLoadSummeErgebnis expects.
            base.InvokeAsync(this.onBeginLoadSummeErgebnisDelegate, new object[] {
                        mandantId,
                        wirtschaftsjahrId,
                        typen}, this.onEndLoadSummeErgebnisDelegate, this.onLoadSummeErgebnisCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Like LoadSummeErgebnis, but also sends an array of BuchungswertKennzeichen, so four
        /// values reach the service in one call.
        /// </summary>
        public TransportBox LoadSummeBuchungsart(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, Vallalia.BuchungswertKennzeichen[] arten) {
            return base.Channel.LoadSummeBuchungsart(mandantId, wirtschaftsjahrId, typen, arten);
        }
        
        /// <summary>
        /// Begin form of LoadSummeBuchungsart. Both arrays are passed along as given.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadSummeBuchungsart(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, Vallalia.BuchungswertKennzeichen[] arten, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadSummeBuchungsart(mandantId, wirtschaftsjahrId, typen, arten, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadSummeBuchungsart(System.IAsyncResult result) {
            return base.Channel.EndLoadSummeBuchungsart(result);
        }
        
        private System.IAsyncResult OnBeginLoadSummeBuchungsart(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unpacks four values: 0 mandantId, 1 wirtschaftsjahrId, 2 typen, 3 arten. This
            // matches the array built in LoadSummeBuchungsartAsync.
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            Vallalia.BuchungBilanzTypen[] typen = ((Vallalia.BuchungBilanzTypen[])(inValues[2]));
            // As with typen, a null arten survives the cast unchanged.
            Vallalia.BuchungswertKennzeichen[] arten = ((Vallalia.BuchungswertKennzeichen[])(inValues[3]));
            return this.BeginLoadSummeBuchungsart(mandantId, wirtschaftsjahrId, typen, arten, callback, asyncState);
        }
        
        private object[] OnEndLoadSummeBuchungsart(System.IAsyncResult result) {
            // Result shape matches the other loaders: one TransportBox in a one-element array.
            TransportBox retVal = this.EndLoadSummeBuchungsart(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadSummeBuchungsartCompleted(object state) {
            // Handlers of LoadSummeBuchungsartCompleted receive Results, Error, Cancelled and
            // UserState copied from ClientBase.
            if ((this.LoadSummeBuchungsartCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadSummeBuchungsartCompleted(this, new LoadSummeBuchungsartCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadSummeBuchungsartAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, Vallalia.BuchungswertKennzeichen[] arten) {
            // Forwards with a null userState.
            this.LoadSummeBuchungsartAsync(mandantId, wirtschaftsjahrId, typen, arten, null);
        }
        
        public void LoadSummeBuchungsartAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, Vallalia.BuchungswertKennzeichen[] arten, object userState) {
            // First call creates the three delegates. Later calls reuse them.
            if ((this.onBeginLoadSummeBuchungsartDelegate == null)) {
                this.onBeginLoadSummeBuchungsartDelegate = new BeginOperationDelegate(this.OnBeginLoadSummeBuchungsart);
            }
            if ((this.onEndLoadSummeBuchungsartDelegate == null)) {
                this.onEndLoadSummeBuchungsartDelegate = new EndOperationDelegate(this.OnEndLoadSummeBuchungsart);
            }
            if ((this.onLoadSummeBuchungsartCompletedDelegate == null)) {
                this.onLoadSummeBuchungsartCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadSummeBuchungsartCompleted);
            }
            // Four boxed elements whose order OnBeginLoadSummeBuchungsart depends on.
            base.InvokeAsync(this.onBeginLoadSummeBuchungsartDelegate, new object[] {
                        mandantId,
                        wirtschaftsjahrId,
                        typen,
                        arten}, this.onEndLoadSummeBuchungsartDelegate, this.onLoadSummeBuchungsartCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes no arguments and returns a bool reported by the service.
        /// </summary>
        public bool IstTHLizenz() {
            return base.Channel.IstTHLizenz();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIstTHLizenz(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIstTHLizenz(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIstTHLizenz(System.IAsyncResult result) {
            return base.Channel.EndIstTHLizenz(result);
        }
        
        /// <summary>
        /// inValues is ignored here because IstTHLizenzAsync passes null for it.
        /// </summary>
        private System.IAsyncResult OnBeginIstTHLizenz(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginIstTHLizenz(callback, asyncState);
        }
        
        private object[] OnEndIstTHLizenz(System.IAsyncResult result) {
            // The bool is boxed into a one-element array so InvokeAsync can carry it as e.Results.
            bool retVal = this.EndIstTHLizenz(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIstTHLizenzCompleted(object state) {
            // No subscriber means the bool is discarded.
            if ((this.IstTHLizenzCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IstTHLizenzCompleted(this, new IstTHLizenzCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IstTHLizenzAsync() {
            // Forwards with a null userState.
            this.IstTHLizenzAsync(null);
        }
        
        public void IstTHLizenzAsync(object userState) {
            // Caches the IstTHLizenz delegates on first use.
            if ((this.onBeginIstTHLizenzDelegate == null)) {
                this.onBeginIstTHLizenzDelegate = new BeginOperationDelegate(this.OnBeginIstTHLizenz);
            }
            if ((this.onEndIstTHLizenzDelegate == null)) {
                this.onEndIstTHLizenzDelegate = new EndOperationDelegate(this.OnEndIstTHLizenz);
            }
            if ((this.onIstTHLizenzCompletedDelegate == null)) {
                this.onIstTHLizenzCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIstTHLizenzCompleted);
            }
            // null is passed as inValues because the operation takes no arguments, and
            // OnBeginIstTHLizenz never reads it.
            base.InvokeAsync(this.onBeginIstTHLizenzDelegate, null, this.onEndIstTHLizenzDelegate, this.onIstTHLizenzCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns nothing, so a caller learns the outcome only from whether this call throws.
        /// </summary>
        public void CheckPermission(Vallalia.Security.MandantPrivilege privilege, long mandantId) {
            base.Channel.CheckPermission(privilege, mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckPermission(Vallalia.Security.MandantPrivilege privilege, long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckPermission(privilege, mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndCheckPermission(System.IAsyncResult result) {
            base.Channel.EndCheckPermission(result);
        }
        
        private System.IAsyncResult OnBeginCheckPermission(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 is the MandantPrivilege and index 1 the mandantId, in the order
            // CheckPermissionAsync builds them.
            Vallalia.Security.MandantPrivilege privilege = ((Vallalia.Security.MandantPrivilege)(inValues[0]));
            long mandantId = ((long)(inValues[1]));
            return this.BeginCheckPermission(privilege, mandantId, callback, asyncState);
        }
        
        private object[] OnEndCheckPermission(System.IAsyncResult result) {
            // Called only to complete the call and surface errors. It returns null because there
            // is no result to carry.
            this.EndCheckPermission(result);
            return null;
        }
        
        private void OnCheckPermissionCompleted(object state) {
            if ((this.CheckPermissionCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Uses the plain AsyncCompletedEventArgs with no Results, since the operation has
                // no return value. Handlers must inspect e.Error to learn whether the check
                // failed.
                this.CheckPermissionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckPermissionAsync(Vallalia.Security.MandantPrivilege privilege, long mandantId) {
            // Forwards with a null userState.
            this.CheckPermissionAsync(privilege, mandantId, null);
        }
        
        public void CheckPermissionAsync(Vallalia.Security.MandantPrivilege privilege, long mandantId, object userState) {
            // Lazily creates and caches the CheckPermission delegates.
            if ((this.onBeginCheckPermissionDelegate == null)) {
                this.onBeginCheckPermissionDelegate = new BeginOperationDelegate(this.OnBeginCheckPermission);
            }
            if ((this.onEndCheckPermissionDelegate == null)) {
                this.onEndCheckPermissionDelegate = new EndOperationDelegate(this.OnEndCheckPermission);
            }
            if ((this.onCheckPermissionCompletedDelegate == null)) {
                this.onCheckPermissionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckPermissionCompleted);
            }
            // privilege is boxed at index 0 and mandantId at index 1.
            base.InvokeAsync(this.onBeginCheckPermissionDelegate, new object[] {
                        privilege,
                        mandantId}, this.onEndCheckPermissionDelegate, this.onCheckPermissionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes no arguments and returns whatever string the service sends back.
        /// </summary>
        public string GetUserDisplayName() {
            return base.Channel.GetUserDisplayName();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUserDisplayName(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserDisplayName(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetUserDisplayName(System.IAsyncResult result) {
            return base.Channel.EndGetUserDisplayName(result);
        }
        
        private System.IAsyncResult OnBeginGetUserDisplayName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Ignores inValues, which GetUserDisplayNameAsync sets to null.
            return this.BeginGetUserDisplayName(callback, asyncState);
        }
        
        private object[] OnEndGetUserDisplayName(System.IAsyncResult result) {
            // Wraps the string at index 0 for GetUserDisplayNameCompletedEventArgs.
            string retVal = this.EndGetUserDisplayName(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUserDisplayNameCompleted(object state) {
            // Returns quietly when GetUserDisplayNameCompleted has no handlers.
            if ((this.GetUserDisplayNameCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUserDisplayNameCompleted(this, new GetUserDisplayNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUserDisplayNameAsync() {
            // Forwards with a null userState.
            this.GetUserDisplayNameAsync(null);
        }
        
        public void GetUserDisplayNameAsync(object userState) {
            // Delegates are created once and cached.
            if ((this.onBeginGetUserDisplayNameDelegate == null)) {
                this.onBeginGetUserDisplayNameDelegate = new BeginOperationDelegate(this.OnBeginGetUserDisplayName);
            }
            if ((this.onEndGetUserDisplayNameDelegate == null)) {
                this.onEndGetUserDisplayNameDelegate = new EndOperationDelegate(this.OnEndGetUserDisplayName);
            }
            if ((this.onGetUserDisplayNameCompletedDelegate == null)) {
                this.onGetUserDisplayNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserDisplayNameCompleted);
            }
            // Passes null inValues, matching an operation without arguments.
            base.InvokeAsync(this.onBeginGetUserDisplayNameDelegate, null, this.onEndGetUserDisplayNameDelegate, this.onGetUserDisplayNameCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends only mandantId and returns a string from the service.
        /// </summary>
        public string GetLizenznehmer(long mandantId) {
            return base.Channel.GetLizenznehmer(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetLizenznehmer(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLizenznehmer(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetLizenznehmer(System.IAsyncResult result) {
            return base.Channel.EndGetLizenznehmer(result);
        }
        
        private System.IAsyncResult OnBeginGetLizenznehmer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxes mandantId from index 0.
            long mandantId = ((long)(inValues[0]));
            return this.BeginGetLizenznehmer(mandantId, callback, asyncState);
        }
        
        private object[] OnEndGetLizenznehmer(System.IAsyncResult result) {
            // Wraps the string result for GetLizenznehmerCompletedEventArgs.
            string retVal = this.EndGetLizenznehmer(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLizenznehmerCompleted(object state) {
            // Ignored when no handler is attached.
            if ((this.GetLizenznehmerCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLizenznehmerCompleted(this, new GetLizenznehmerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLizenznehmerAsync(long mandantId) {
            // Forwards with a null userState.
            this.GetLizenznehmerAsync(mandantId, null);
        }
        
        public void GetLizenznehmerAsync(long mandantId, object userState) {
            // Lazily creates and caches the GetLizenznehmer delegates.
            if ((this.onBeginGetLizenznehmerDelegate == null)) {
                this.onBeginGetLizenznehmerDelegate = new BeginOperationDelegate(this.OnBeginGetLizenznehmer);
            }
            if ((this.onEndGetLizenznehmerDelegate == null)) {
                this.onEndGetLizenznehmerDelegate = new EndOperationDelegate(this.OnEndGetLizenznehmer);
            }
            if ((this.onGetLizenznehmerCompletedDelegate == null)) {
                this.onGetLizenznehmerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLizenznehmerCompleted);
            }
            // A one-element array holds the boxed mandantId.
            base.InvokeAsync(this.onBeginGetLizenznehmerDelegate, new object[] {
                        mandantId}, this.onEndGetLizenznehmerDelegate, this.onGetLizenznehmerCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends a mandantId and a belegdatum and returns the LicenseCheckResult produced by the
        /// service.
        /// </summary>
        public Vallalia.Lizenzen.LicenseCheckResult CheckLicenceNewErfassung(long mandantId, System.DateTime belegdatum) {
            return base.Channel.CheckLicenceNewErfassung(mandantId, belegdatum);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckLicenceNewErfassung(long mandantId, System.DateTime belegdatum, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckLicenceNewErfassung(mandantId, belegdatum, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Lizenzen.LicenseCheckResult EndCheckLicenceNewErfassung(System.IAsyncResult result) {
            return base.Channel.EndCheckLicenceNewErfassung(result);
        }
        
        private System.IAsyncResult OnBeginCheckLicenceNewErfassung(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 is mandantId and index 1 is belegdatum. Both are boxed value types, so both
            // casts are unboxing conversions that need the exact type.
            long mandantId = ((long)(inValues[0]));
            System.DateTime belegdatum = ((System.DateTime)(inValues[1]));
            return this.BeginCheckLicenceNewErfassung(mandantId, belegdatum, callback, asyncState);
        }
        
        private object[] OnEndCheckLicenceNewErfassung(System.IAsyncResult result) {
            // The LicenseCheckResult goes into a one-element array for the completion event args.
            Vallalia.Lizenzen.LicenseCheckResult retVal = this.EndCheckLicenceNewErfassung(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCheckLicenceNewErfassungCompleted(object state) {
            // Without a subscriber the licence result is dropped.
            if ((this.CheckLicenceNewErfassungCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckLicenceNewErfassungCompleted(this, new CheckLicenceNewErfassungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckLicenceNewErfassungAsync(long mandantId, System.DateTime belegdatum) {
            // Forwards with a null userState.
            this.CheckLicenceNewErfassungAsync(mandantId, belegdatum, null);
        }
        
        public void CheckLicenceNewErfassungAsync(long mandantId, System.DateTime belegdatum, object userState) {
            // Lazily creates and caches the delegates for this operation.
            if ((this.onBeginCheckLicenceNewErfassungDelegate == null)) {
                this.onBeginCheckLicenceNewErfassungDelegate = new BeginOperationDelegate(this.OnBeginCheckLicenceNewErfassung);
            }
            if ((this.onEndCheckLicenceNewErfassungDelegate == null)) {
                this.onEndCheckLicenceNewErfassungDelegate = new EndOperationDelegate(this.OnEndCheckLicenceNewErfassung);
            }
            if ((this.onCheckLicenceNewErfassungCompletedDelegate == null)) {
                this.onCheckLicenceNewErfassungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckLicenceNewErfassungCompleted);
            }
            // Boxes mandantId and belegdatum in the order OnBeginCheckLicenceNewErfassung reads
            // them.
            base.InvokeAsync(this.onBeginCheckLicenceNewErfassungDelegate, new object[] {
                        mandantId,
                        belegdatum}, this.onEndCheckLicenceNewErfassungDelegate, this.onCheckLicenceNewErfassungCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Checks with only a mandantId and returns a LicenseCheckResult, unlike
        /// CheckLicenceNewErfassung, which also sends a date.
        /// </summary>
        public Vallalia.Lizenzen.LicenseCheckResult CheckLicenceNewKassenkonto(long mandantId) {
            return base.Channel.CheckLicenceNewKassenkonto(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckLicenceNewKassenkonto(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckLicenceNewKassenkonto(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Lizenzen.LicenseCheckResult EndCheckLicenceNewKassenkonto(System.IAsyncResult result) {
            return base.Channel.EndCheckLicenceNewKassenkonto(result);
        }
        
        private System.IAsyncResult OnBeginCheckLicenceNewKassenkonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxes mandantId from index 0.
            long mandantId = ((long)(inValues[0]));
            return this.BeginCheckLicenceNewKassenkonto(mandantId, callback, asyncState);
        }
        
        private object[] OnEndCheckLicenceNewKassenkonto(System.IAsyncResult result) {
            // Wraps the LicenseCheckResult for CheckLicenceNewKassenkontoCompletedEventArgs.
            Vallalia.Lizenzen.LicenseCheckResult retVal = this.EndCheckLicenceNewKassenkonto(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCheckLicenceNewKassenkontoCompleted(object state) {
            // Ignored when CheckLicenceNewKassenkontoCompleted has no handler.
            if ((this.CheckLicenceNewKassenkontoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckLicenceNewKassenkontoCompleted(this, new CheckLicenceNewKassenkontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckLicenceNewKassenkontoAsync(long mandantId) {
            // Forwards with a null userState.
            this.CheckLicenceNewKassenkontoAsync(mandantId, null);
        }
        
        public void CheckLicenceNewKassenkontoAsync(long mandantId, object userState) {
            // Builds each delegate on first use and reuses it afterwards.
            if ((this.onBeginCheckLicenceNewKassenkontoDelegate == null)) {
                this.onBeginCheckLicenceNewKassenkontoDelegate = new BeginOperationDelegate(this.OnBeginCheckLicenceNewKassenkonto);
            }
            if ((this.onEndCheckLicenceNewKassenkontoDelegate == null)) {
                this.onEndCheckLicenceNewKassenkontoDelegate = new EndOperationDelegate(this.OnEndCheckLicenceNewKassenkonto);
            }
            if ((this.onCheckLicenceNewKassenkontoCompletedDelegate == null)) {
                this.onCheckLicenceNewKassenkontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckLicenceNewKassenkontoCompleted);
            }
            // A single boxed mandantId is the only input.
            base.InvokeAsync(this.onBeginCheckLicenceNewKassenkontoDelegate, new object[] {
                        mandantId}, this.onEndCheckLicenceNewKassenkontoDelegate, this.onCheckLicenceNewKassenkontoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns nothing, so success is signalled only by the absence of an exception.
        /// </summary>
        public void SetActiveFirma(long id) {
            base.Channel.SetActiveFirma(id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetActiveFirma(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetActiveFirma(id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetActiveFirma(System.IAsyncResult result) {
            base.Channel.EndSetActiveFirma(result);
        }
        
        private System.IAsyncResult OnBeginSetActiveFirma(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxes the id from index 0.
            long id = ((long)(inValues[0]));
            return this.BeginSetActiveFirma(id, callback, asyncState);
        }
        
        private object[] OnEndSetActiveFirma(System.IAsyncResult result) {
            // Returns null because SetActiveFirma produces no result. Its job is only to complete
            // the call so errors reach e.Error.
            this.EndSetActiveFirma(result);
            return null;
        }
        
        private void OnSetActiveFirmaCompleted(object state) {
            if ((this.SetActiveFirmaCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs without Results, so handlers check e.Error and
                // e.Cancelled.
                this.SetActiveFirmaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards to the overload that takes a userState, passing null.
        /// </summary>
        public void SetActiveFirmaAsync(long id) {
            this.SetActiveFirmaAsync(id, null);
        }
    }
}
