/*
 * Calls IFibuService for cash reports, their entries, cash documents, a privilege value and a
 * booking export, and offers each call in three forms that all end on base.Channel. The plain
 * method calls the channel and blocks until the service answers. The Begin/End pair passes the
 * call through to the channel's asynchronous pattern. The ...Async form hands
 * ClientBase.InvokeAsync three delegates: InvokeAsync calls the OnBegin delegate with the
 * arguments packed in an object array, calls the OnEnd delegate when the operation finishes to
 * turn its outcome into an object array, and then posts the Completed delegate, which raises the
 * matching public event. The only state these calls share is the cached delegate fields, each
 * created on the first ...Async call and reused afterwards by the same client instance.
 */
namespace Vallalia.Data.Online.WebFibu {
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        
        /// <summary>
        /// Starts the save without blocking. Each of the three delegate fields is created only
        /// while it is still null, so repeated calls on one client reuse the same instances. The
        /// single argument travels in a one-element array, and InvokeAsync hands userState through
        /// to the completion so a caller can tell overlapping calls apart.
        /// </summary>
        public void SaveKassenBerichteAsync(Vallalia.Data.TransportBox kassenberichte, object userState) {
            if ((this.onBeginSaveKassenBerichteDelegate == null)) {
                this.onBeginSaveKassenBerichteDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveKassenBerichte);
            }
            if ((this.onEndSaveKassenBerichteDelegate == null)) {
                this.onEndSaveKassenBerichteDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveKassenBerichte);
            }
            if ((this.onSaveKassenBerichteCompletedDelegate == null)) {
                this.onSaveKassenBerichteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKassenBerichteCompleted);
            }
            // InvokeAsync returns at once. An exception raised while ending the call is not thrown
            // here; it comes back later in the Error of the completed event args.
            base.InvokeAsync(this.onBeginSaveKassenBerichteDelegate, new object[] {
                        kassenberichte}, this.onEndSaveKassenBerichteDelegate, this.onSaveKassenBerichteCompletedDelegate, userState);
        }
        /// <summary>
        /// Blocks the calling thread until the service replies. Nothing on this path catches
        /// exceptions, so a fault or communication failure is thrown straight to the caller.
        /// </summary>
        public void DeleteKassenberichte(Vallalia.Data.TransportBox kassenberichte) {
            base.Channel.DeleteKassenberichte(kassenberichte);
        }
        
        /// <summary>
        /// The Advanced editor state hides this Begin/End pair from default IntelliSense listings.
        /// The pair forwards straight to the channel, so each IAsyncResult returned here must be
        /// passed to EndDeleteKassenberichte to finish the call and see its outcome.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteKassenberichte(Vallalia.Data.TransportBox kassenberichte, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteKassenberichte(kassenberichte, callback, asyncState);
        }
        
        /// <summary>
        /// Returns nothing but still has to be called, because this is where the outcome of the
        /// delete, including any fault, is delivered to the caller.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDeleteKassenberichte(System.IAsyncResult result) {
            base.Channel.EndDeleteKassenberichte(result);
        }
        
        /// <summary>
        /// Unpacks the array built in DeleteKassenberichteAsync. Index 0 must hold a TransportBox
        /// or null: a null entry casts to a null box without error, while an object of any other
        /// type raises InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteKassenberichte(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox kassenberichte = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginDeleteKassenberichte(kassenberichte, callback, asyncState);
        }
        
        /// <summary>
        /// The operation has no result, so null stands in for the results array.
        /// OnDeleteKassenberichteCompleted accordingly builds plain AsyncCompletedEventArgs that
        /// carry no results.
        /// </summary>
        private object[] OnEndDeleteKassenberichte(System.IAsyncResult result) {
            this.EndDeleteKassenberichte(result);
            return null;
        }
        
        /// <summary>
        /// InvokeAsync posts this callback to the synchronization context captured when the call
        /// started, so a call begun on a UI thread completes on that thread. If no handler is
        /// attached, the outcome, including any error, is dropped without notice.
        /// </summary>
        private void OnDeleteKassenberichteCompleted(object state) {
            if ((this.DeleteKassenberichteCompleted != null)) {
                // state is the InvokeAsyncCompletedEventArgs that ClientBase posts. Only its
                // Error, Cancelled and UserState are copied into the public args.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteKassenberichteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState, so a handler cannot tell this call apart from another
        /// one started through the same overload.
        /// </summary>
        public void DeleteKassenberichteAsync(Vallalia.Data.TransportBox kassenberichte) {
            this.DeleteKassenberichteAsync(kassenberichte, null);
        }
        
        /// <summary>
        /// Uses the same three-delegate setup as the save path. Completion raises
        /// DeleteKassenberichteCompleted with only the error, the cancellation flag and userState,
        /// because a delete has no return value.
        /// </summary>
        public void DeleteKassenberichteAsync(Vallalia.Data.TransportBox kassenberichte, object userState) {
            if ((this.onBeginDeleteKassenberichteDelegate == null)) {
                this.onBeginDeleteKassenberichteDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginDeleteKassenberichte);
            }
            if ((this.onEndDeleteKassenberichteDelegate == null)) {
                this.onEndDeleteKassenberichteDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndDeleteKassenberichte);
            }
            if ((this.onDeleteKassenberichteCompletedDelegate == null)) {
                this.onDeleteKassenberichteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteKassenberichteCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteKassenberichteDelegate, new object[] {
                        kassenberichte}, this.onEndDeleteKassenberichteDelegate, this.onDeleteKassenberichteCompletedDelegate, userState);
        }
        /// <summary>
        /// Sends both ids to the service and returns the TransportBox it replies with. The client
        /// does no checks of its own, so zero or negative ids are sent exactly as given.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKassenBerichtBewegungen(long mandantId, long kassenberichtId) {
            return base.Channel.LoadKassenBerichtBewegungen(mandantId, kassenberichtId);
        }
        
        /// <summary>
        /// Passes the call straight to the channel's asynchronous pattern. The result is only
        /// available through EndLoadKassenBerichtBewegungen with the IAsyncResult returned here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKassenBerichtBewegungen(long mandantId, long kassenberichtId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKassenBerichtBewegungen(mandantId, kassenberichtId, callback, asyncState);
        }
        
        /// <summary>
        /// Hands back the service's TransportBox. It also rethrows, at this point, any fault the
        /// call produced.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKassenBerichtBewegungen(System.IAsyncResult result) {
            return base.Channel.EndLoadKassenBerichtBewegungen(result);
        }
        
        /// <summary>
        /// Index 0 is mandantId and index 1 is kassenberichtId, in the order
        /// LoadKassenBerichtBewegungenAsync packs them. Both are boxed longs, so swapping them
        /// would not throw but would query with the ids reversed. Unboxing demands the exact type:
        /// a boxed int 5 at index 0 would raise InvalidCastException even though 5 fits in a long.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKassenBerichtBewegungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kassenberichtId = ((long)(inValues[1]));
            return this.BeginLoadKassenBerichtBewegungen(mandantId, kassenberichtId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single return value as element 0. That one-element array becomes e.Results,
        /// which OnLoadKassenBerichtBewegungenCompleted passes on to
        /// LoadKassenBerichtBewegungenCompletedEventArgs.
        /// </summary>
        private object[] OnEndLoadKassenBerichtBewegungen(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKassenBerichtBewegungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Unlike the delete handlers, this handler passes e.Results along, so the loaded box
        /// reaches subscribers through the typed event args together with the error and
        /// cancellation flag.
        /// </summary>
        private void OnLoadKassenBerichtBewegungenCompleted(object state) {
            if ((this.LoadKassenBerichtBewegungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKassenBerichtBewegungenCompleted(this, new LoadKassenBerichtBewegungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState to the three-argument overload below.
        /// </summary>
        public void LoadKassenBerichtBewegungenAsync(long mandantId, long kassenberichtId) {
            this.LoadKassenBerichtBewegungenAsync(mandantId, kassenberichtId, null);
        }
        
        /// <summary>
        /// Packs mandantId and then kassenberichtId. This order must match the casts in
        /// OnBeginLoadKassenBerichtBewegungen, or the two ids silently trade places.
        /// </summary>
        public void LoadKassenBerichtBewegungenAsync(long mandantId, long kassenberichtId, object userState) {
            if ((this.onBeginLoadKassenBerichtBewegungenDelegate == null)) {
                this.onBeginLoadKassenBerichtBewegungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKassenBerichtBewegungen);
            }
            if ((this.onEndLoadKassenBerichtBewegungenDelegate == null)) {
                this.onEndLoadKassenBerichtBewegungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKassenBerichtBewegungen);
            }
            if ((this.onLoadKassenBerichtBewegungenCompletedDelegate == null)) {
                this.onLoadKassenBerichtBewegungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKassenBerichtBewegungenCompleted);
            }
            base.InvokeAsync(this.onBeginLoadKassenBerichtBewegungenDelegate, new object[] {
                        mandantId,
                        kassenberichtId}, this.onEndLoadKassenBerichtBewegungenDelegate, this.onLoadKassenBerichtBewegungenCompletedDelegate, userState);
        }
        /// <summary>
        /// Unlike DeleteKassenBerichtBewegungen, this call returns a TransportBox, so its async
        /// path carries a one-element results array where the delete path carries null.
        /// </summary>
        public Vallalia.Data.TransportBox SaveKassenBerichtBewegungen(long mandantId, Vallalia.Data.TransportBox bewegungen) {
            return base.Channel.SaveKassenBerichtBewegungen(mandantId, bewegungen);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKassenBerichtBewegungen(long mandantId, Vallalia.Data.TransportBox bewegungen, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveKassenBerichtBewegungen(mandantId, bewegungen, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndSaveKassenBerichtBewegungen(System.IAsyncResult result) {
            return base.Channel.EndSaveKassenBerichtBewegungen(result);
        }
        
        /// <summary>
        /// Index 0 is unboxed as long and index 1 is cast to TransportBox. A box placed at index 0
        /// would throw InvalidCastException, and so would a long at index 1, so the array order
        /// fixed in SaveKassenBerichtBewegungenAsync must be kept.
        /// </summary>
        private System.IAsyncResult OnBeginSaveKassenBerichtBewegungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.Data.TransportBox bewegungen = ((Vallalia.Data.TransportBox)(inValues[1]));
            return this.BeginSaveKassenBerichtBewegungen(mandantId, bewegungen, callback, asyncState);
        }
        
        /// <summary>
        /// The returned box becomes element 0 of the results array that ClientBase stores in
        /// e.Results.
        /// </summary>
        private object[] OnEndSaveKassenBerichtBewegungen(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndSaveKassenBerichtBewegungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// The typed SaveKassenBerichtBewegungenCompletedEventArgs receive the results array along
        /// with the error, the cancellation flag and userState.
        /// </summary>
        private void OnSaveKassenBerichtBewegungenCompleted(object state) {
            if ((this.SaveKassenBerichtBewegungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKassenBerichtBewegungenCompleted(this, new SaveKassenBerichtBewegungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void SaveKassenBerichtBewegungenAsync(long mandantId, Vallalia.Data.TransportBox bewegungen) {
            this.SaveKassenBerichtBewegungenAsync(mandantId, bewegungen, null);
        }
        
        /// <summary>
        /// Packs mandantId first and bewegungen second, matching the casts in
        /// OnBeginSaveKassenBerichtBewegungen.
        /// </summary>
        public void SaveKassenBerichtBewegungenAsync(long mandantId, Vallalia.Data.TransportBox bewegungen, object userState) {
            if ((this.onBeginSaveKassenBerichtBewegungenDelegate == null)) {
                this.onBeginSaveKassenBerichtBewegungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveKassenBerichtBewegungen);
            }
            if ((this.onEndSaveKassenBerichtBewegungenDelegate == null)) {
                this.onEndSaveKassenBerichtBewegungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveKassenBerichtBewegungen);
            }
            if ((this.onSaveKassenBerichtBewegungenCompletedDelegate == null)) {
                this.onSaveKassenBerichtBewegungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKassenBerichtBewegungenCompleted);
            }
            base.InvokeAsync(this.onBeginSaveKassenBerichtBewegungenDelegate, new object[] {
                        mandantId,
                        bewegungen}, this.onEndSaveKassenBerichtBewegungenDelegate, this.onSaveKassenBerichtBewegungenCompletedDelegate, userState);
        }
        /// <summary>
        /// Blocks until the service has processed the delete. The operation returns nothing, so
        /// success shows only as the absence of an exception.
        /// </summary>
        public void DeleteKassenBerichtBewegungen(long mandantId, Vallalia.Data.TransportBox bewegungen) {
            base.Channel.DeleteKassenBerichtBewegungen(mandantId, bewegungen);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteKassenBerichtBewegungen(long mandantId, Vallalia.Data.TransportBox bewegungen, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteKassenBerichtBewegungen(mandantId, bewegungen, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDeleteKassenBerichtBewegungen(System.IAsyncResult result) {
            base.Channel.EndDeleteKassenBerichtBewegungen(result);
        }
        
        /// <summary>
        /// Uses the same long-then-TransportBox layout as the save path. A null at index 0 would
        /// throw NullReferenceException when unboxed, while a null at index 1 simply passes a null
        /// box on.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteKassenBerichtBewegungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.Data.TransportBox bewegungen = ((Vallalia.Data.TransportBox)(inValues[1]));
            return this.BeginDeleteKassenBerichtBewegungen(mandantId, bewegungen, callback, asyncState);
        }
        
        /// <summary>
        /// No result exists, so null is returned. The completed handler therefore uses
        /// AsyncCompletedEventArgs and never reads Results.
        /// </summary>
        private object[] OnEndDeleteKassenBerichtBewegungen(System.IAsyncResult result) {
            this.EndDeleteKassenBerichtBewegungen(result);
            return null;
        }
        
        /// <summary>
        /// With no handler on DeleteKassenBerichtBewegungenCompleted, a failed delete started
        /// through the async path goes unreported.
        /// </summary>
        private void OnDeleteKassenBerichtBewegungenCompleted(object state) {
            if ((this.DeleteKassenBerichtBewegungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteKassenBerichtBewegungenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteKassenBerichtBewegungenAsync(long mandantId, Vallalia.Data.TransportBox bewegungen) {
            this.DeleteKassenBerichtBewegungenAsync(mandantId, bewegungen, null);
        }
        
        /// <summary>
        /// The delegates cached here belong to this operation only; each operation in the class
        /// keeps its own three fields.
        /// </summary>
        public void DeleteKassenBerichtBewegungenAsync(long mandantId, Vallalia.Data.TransportBox bewegungen, object userState) {
            if ((this.onBeginDeleteKassenBerichtBewegungenDelegate == null)) {
                this.onBeginDeleteKassenBerichtBewegungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginDeleteKassenBerichtBewegungen);
            }
            if ((this.onEndDeleteKassenBerichtBewegungenDelegate == null)) {
                this.onEndDeleteKassenBerichtBewegungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndDeleteKassenBerichtBewegungen);
            }
            if ((this.onDeleteKassenBerichtBewegungenCompletedDelegate == null)) {
                this.onDeleteKassenBerichtBewegungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteKassenBerichtBewegungenCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteKassenBerichtBewegungenDelegate, new object[] {
                        mandantId,
                        bewegungen}, this.onEndDeleteKassenBerichtBewegungenDelegate, this.onDeleteKassenBerichtBewegungenCompletedDelegate, userState);
        }
        /// <summary>
        /// Returns the int the service sends for the given mandantId. This method passes it through
        /// without interpreting it.
        /// </summary>
        public int GetKassePrivilege(long mandantId) {
            return base.Channel.GetKassePrivilege(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKassePrivilege(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKassePrivilege(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndGetKassePrivilege(System.IAsyncResult result) {
            return base.Channel.EndGetKassePrivilege(result);
        }
        
        /// <summary>
        /// mandantId must arrive as a boxed long at index 0, as GetKassePrivilegeAsync packs it.
        /// </summary>
        private System.IAsyncResult OnBeginGetKassePrivilege(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginGetKassePrivilege(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// The int return value is boxed into element 0. A handler that reads the raw results must
        /// unbox it as int: unboxing it as long would throw InvalidCastException.
        /// </summary>
        private object[] OnEndGetKassePrivilege(System.IAsyncResult result) {
            int retVal = this.EndGetKassePrivilege(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Hands e.Results to GetKassePrivilegeCompletedEventArgs, so subscribers receive the value
        /// through the typed args rather than the raw array.
        /// </summary>
        private void OnGetKassePrivilegeCompleted(object state) {
            if ((this.GetKassePrivilegeCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKassePrivilegeCompleted(this, new GetKassePrivilegeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKassePrivilegeAsync(long mandantId) {
            this.GetKassePrivilegeAsync(mandantId, null);
        }
        
        /// <summary>
        /// Packs only mandantId; the completion raises GetKassePrivilegeCompleted on the captured
        /// context.
        /// </summary>
        public void GetKassePrivilegeAsync(long mandantId, object userState) {
            if ((this.onBeginGetKassePrivilegeDelegate == null)) {
                this.onBeginGetKassePrivilegeDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKassePrivilege);
            }
            if ((this.onEndGetKassePrivilegeDelegate == null)) {
                this.onEndGetKassePrivilegeDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKassePrivilege);
            }
            if ((this.onGetKassePrivilegeCompletedDelegate == null)) {
                this.onGetKassePrivilegeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKassePrivilegeCompleted);
            }
            base.InvokeAsync(this.onBeginGetKassePrivilegeDelegate, new object[] {
                        mandantId}, this.onEndGetKassePrivilegeDelegate, this.onGetKassePrivilegeCompletedDelegate, userState);
        }
        /// <summary>
        /// vonDatum and bisDatum go to the channel unchanged. There is no range check here, so an
        /// empty or reversed range is sent to the service as given.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKasseDokumente(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum) {
            return base.Channel.LoadKasseDokumente(mandantId, kontoId, vonDatum, bisDatum);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKasseDokumente(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKasseDokumente(mandantId, kontoId, vonDatum, bisDatum, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKasseDokumente(System.IAsyncResult result) {
            return base.Channel.EndLoadKasseDokumente(result);
        }
        
        /// <summary>
        /// DateTime is a value type, so indexes 2 and 3 are unboxed; a null there would throw
        /// NullReferenceException rather than give a default date. Swapping the two dates, or
        /// mandantId and kontoId, would not throw at all, because each pair shares a type.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKasseDokumente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            System.DateTime vonDatum = ((System.DateTime)(inValues[2]));
            System.DateTime bisDatum = ((System.DateTime)(inValues[3]));
            return this.BeginLoadKasseDokumente(mandantId, kontoId, vonDatum, bisDatum, callback, asyncState);
        }
        
        /// <summary>
        /// The loaded box travels as element 0 of the results array.
        /// </summary>
        private object[] OnEndLoadKasseDokumente(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKasseDokumente(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes e.Results to LoadKasseDokumenteCompletedEventArgs together with the error, the
        /// cancellation flag and userState.
        /// </summary>
        private void OnLoadKasseDokumenteCompleted(object state) {
            if ((this.LoadKasseDokumenteCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKasseDokumenteCompleted(this, new LoadKasseDokumenteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadKasseDokumenteAsync(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum) {
            this.LoadKasseDokumenteAsync(mandantId, kontoId, vonDatum, bisDatum, null);
        }
        
        /// <summary>
        /// Packs the values as mandantId, kontoId, vonDatum, bisDatum. This is the order
        /// OnBeginLoadKasseDokumente reads back, index 0 to 3.
        /// </summary>
        public void LoadKasseDokumenteAsync(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, object userState) {
            if ((this.onBeginLoadKasseDokumenteDelegate == null)) {
                this.onBeginLoadKasseDokumenteDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKasseDokumente);
            }
            if ((this.onEndLoadKasseDokumenteDelegate == null)) {
                this.onEndLoadKasseDokumenteDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKasseDokumente);
            }
            if ((this.onLoadKasseDokumenteCompletedDelegate == null)) {
                this.onLoadKasseDokumenteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKasseDokumenteCompleted);
            }
            base.InvokeAsync(this.onBeginLoadKasseDokumenteDelegate, new object[] {
                        mandantId,
                        kontoId,
                        vonDatum,
                        bisDatum}, this.onEndLoadKasseDokumenteDelegate, this.onLoadKasseDokumenteCompletedDelegate, userState);
        }
        /// <summary>
        /// Loads by the mandantId and buchungId pair and returns the service's TransportBox without
        /// any processing.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKasseBuchungDokumente(long mandantId, long buchungId) {
            return base.Channel.LoadKasseBuchungDokumente(mandantId, buchungId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKasseBuchungDokumente(long mandantId, long buchungId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKasseBuchungDokumente(mandantId, buchungId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKasseBuchungDokumente(System.IAsyncResult result) {
            return base.Channel.EndLoadKasseBuchungDokumente(result);
        }
        
        /// <summary>
        /// Index 0 is mandantId and index 1 is buchungId; both are boxed longs, so reversing them
        /// in the array would not raise an error.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKasseBuchungDokumente(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long buchungId = ((long)(inValues[1]));
            return this.BeginLoadKasseBuchungDokumente(mandantId, buchungId, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the returned box in a one-element results array for the completed handler.
        /// </summary>
        private object[] OnEndLoadKasseBuchungDokumente(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKasseBuchungDokumente(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadKasseBuchungDokumenteCompleted(object state) {
            if ((this.LoadKasseBuchungDokumenteCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKasseBuchungDokumenteCompleted(this, new LoadKasseBuchungDokumenteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadKasseBuchungDokumenteAsync(long mandantId, long buchungId) {
            this.LoadKasseBuchungDokumenteAsync(mandantId, buchungId, null);
        }
        
        /// <summary>
        /// Packs the ids in the same mandantId, buchungId order as the synchronous method's
        /// parameters.
        /// </summary>
        public void LoadKasseBuchungDokumenteAsync(long mandantId, long buchungId, object userState) {
            if ((this.onBeginLoadKasseBuchungDokumenteDelegate == null)) {
                this.onBeginLoadKasseBuchungDokumenteDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKasseBuchungDokumente);
            }
            if ((this.onEndLoadKasseBuchungDokumenteDelegate == null)) {
                this.onEndLoadKasseBuchungDokumenteDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKasseBuchungDokumente);
            }
            if ((this.onLoadKasseBuchungDokumenteCompletedDelegate == null)) {
                this.onLoadKasseBuchungDokumenteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKasseBuchungDokumenteCompleted);
            }
            base.InvokeAsync(this.onBeginLoadKasseBuchungDokumenteDelegate, new object[] {
                        mandantId,
                        buchungId}, this.onEndLoadKasseBuchungDokumenteDelegate, this.onLoadKasseBuchungDokumenteCompletedDelegate, userState);
        }
        /// <summary>
        /// Takes the booking as a TransportBox and the document id as a long, so the box comes
        /// first here, unlike the id-first order of the load calls. The array in
        /// SaveKasseBuchungDokumentAsync and the casts in OnBeginSaveKasseBuchungDokument both keep
        /// the box first.
        /// </summary>
        public void SaveKasseBuchungDokument(Vallalia.Data.TransportBox buchung, long dokumentId) {
            base.Channel.SaveKasseBuchungDokument(buchung, dokumentId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKasseBuchungDokument(Vallalia.Data.TransportBox buchung, long dokumentId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveKasseBuchungDokument(buchung, dokumentId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSaveKasseBuchungDokument(System.IAsyncResult result) {
            base.Channel.EndSaveKasseBuchungDokument(result);
        }
        
        /// <summary>
        /// Index 0 is cast to TransportBox and index 1 is unboxed as long. A long placed first
        /// would throw InvalidCastException at the first cast.
        /// </summary>
        private System.IAsyncResult OnBeginSaveKasseBuchungDokument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox buchung = ((Vallalia.Data.TransportBox)(inValues[0]));
            long dokumentId = ((long)(inValues[1]));
            return this.BeginSaveKasseBuchungDokument(buchung, dokumentId, callback, asyncState);
        }
        
        /// <summary>
        /// A void operation, so the results array is null and only the error and cancellation state
        /// reach subscribers.
        /// </summary>
        private object[] OnEndSaveKasseBuchungDokument(System.IAsyncResult result) {
            this.EndSaveKasseBuchungDokument(result);
            return null;
        }
        
        /// <summary>
        /// With no handler on SaveKasseBuchungDokumentCompleted, both the success and any failure
        /// of the async save go unseen.
        /// </summary>
        private void OnSaveKasseBuchungDokumentCompleted(object state) {
            if ((this.SaveKasseBuchungDokumentCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKasseBuchungDokumentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveKasseBuchungDokumentAsync(Vallalia.Data.TransportBox buchung, long dokumentId) {
            this.SaveKasseBuchungDokumentAsync(buchung, dokumentId, null);
        }
        
        /// <summary>
        /// Packs buchung and dokumentId in the box-first order that OnBeginSaveKasseBuchungDokument
        /// expects.
        /// </summary>
        public void SaveKasseBuchungDokumentAsync(Vallalia.Data.TransportBox buchung, long dokumentId, object userState) {
            if ((this.onBeginSaveKasseBuchungDokumentDelegate == null)) {
                this.onBeginSaveKasseBuchungDokumentDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveKasseBuchungDokument);
            }
            if ((this.onEndSaveKasseBuchungDokumentDelegate == null)) {
                this.onEndSaveKasseBuchungDokumentDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveKasseBuchungDokument);
            }
            if ((this.onSaveKasseBuchungDokumentCompletedDelegate == null)) {
                this.onSaveKasseBuchungDokumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKasseBuchungDokumentCompleted);
            }
            base.InvokeAsync(this.onBeginSaveKasseBuchungDokumentDelegate, new object[] {
                        buchung,
                        dokumentId}, this.onEndSaveKasseBuchungDokumentDelegate, this.onSaveKasseBuchungDokumentCompletedDelegate, userState);
        }
        /// <summary>
        /// Shares the box-first parameter order of SaveKasseBuchungDokument. It blocks until the
        /// service answers and throws any fault directly.
        /// </summary>
        public void DeleteKasseBuchungDokument(Vallalia.Data.TransportBox buchung, long dokumentId) {
            base.Channel.DeleteKasseBuchungDokument(buchung, dokumentId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteKasseBuchungDokument(Vallalia.Data.TransportBox buchung, long dokumentId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteKasseBuchungDokument(buchung, dokumentId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDeleteKasseBuchungDokument(System.IAsyncResult result) {
            base.Channel.EndDeleteKasseBuchungDokument(result);
        }
        
        /// <summary>
        /// The casts mirror the save path: TransportBox at index 0 and a boxed long at index 1.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteKasseBuchungDokument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox buchung = ((Vallalia.Data.TransportBox)(inValues[0]));
            long dokumentId = ((long)(inValues[1]));
            return this.BeginDeleteKasseBuchungDokument(buchung, dokumentId, callback, asyncState);
        }
        
        /// <summary>
        /// No return value exists, so null is returned as the results array.
        /// </summary>
        private object[] OnEndDeleteKasseBuchungDokument(System.IAsyncResult result) {
            this.EndDeleteKasseBuchungDokument(result);
            return null;
        }
        
        /// <summary>
        /// Raises DeleteKasseBuchungDokumentCompleted with plain AsyncCompletedEventArgs, the same
        /// shape as the other void operations.
        /// </summary>
        private void OnDeleteKasseBuchungDokumentCompleted(object state) {
            if ((this.DeleteKasseBuchungDokumentCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteKasseBuchungDokumentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteKasseBuchungDokumentAsync(Vallalia.Data.TransportBox buchung, long dokumentId) {
            this.DeleteKasseBuchungDokumentAsync(buchung, dokumentId, null);
        }
        
        /// <summary>
        /// Packs buchung and dokumentId; the array order must stay aligned with
        /// OnBeginDeleteKasseBuchungDokument.
        /// </summary>
        public void DeleteKasseBuchungDokumentAsync(Vallalia.Data.TransportBox buchung, long dokumentId, object userState) {
            if ((this.onBeginDeleteKasseBuchungDokumentDelegate == null)) {
                this.onBeginDeleteKasseBuchungDokumentDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginDeleteKasseBuchungDokument);
            }
            if ((this.onEndDeleteKasseBuchungDokumentDelegate == null)) {
                this.onEndDeleteKasseBuchungDokumentDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndDeleteKasseBuchungDokument);
            }
            if ((this.onDeleteKasseBuchungDokumentCompletedDelegate == null)) {
                this.onDeleteKasseBuchungDokumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteKasseBuchungDokumentCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteKasseBuchungDokumentDelegate, new object[] {
                        buchung,
                        dokumentId}, this.onEndDeleteKasseBuchungDokumentDelegate, this.onDeleteKasseBuchungDokumentCompletedDelegate, userState);
        }
        /// <summary>
        /// Returns the System.IO.Stream the service sends back. This method neither reads nor
        /// closes it, so disposing the stream falls to the caller. The two int values and the bool
        /// flag are passed on as given.
        /// </summary>
        public System.IO.Stream ExportKasseBuchungen(long mandantId, Vallalia.Data.TransportBox buchungIds, int torderelBerater, int torderelMandant, bool copyToVbMandant) {
            return base.Channel.ExportKasseBuchungen(mandantId, buchungIds, torderelBerater, torderelMandant, copyToVbMandant);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExportKasseBuchungen(long mandantId, Vallalia.Data.TransportBox buchungIds, int torderelBerater, int torderelMandant, bool copyToVbMandant, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExportKasseBuchungen(mandantId, buchungIds, torderelBerater, torderelMandant, copyToVbMandant, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndExportKasseBuchungen(System.IAsyncResult result) {
            return base.Channel.EndExportKasseBuchungen(result);
        }
        
        private System.IAsyncResult OnBeginExportKasseBuchungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The five casts follow the order of the public method's parameters. torderelBerater and
            // torderelMandant are both int, so swapping them in the array would not throw.
            long mandantId = ((long)(inValues[0]));
            Vallalia.Data.TransportBox buchungIds = ((Vallalia.Data.TransportBox)(inValues[1]));
            int torderelBerater = ((int)(inValues[2]));
            int torderelMandant = ((int)(inValues[3]));
            // copyToVbMandant at index 4 is unboxed as bool. A null at this index, or at index 0,
            // 2 or 3, would throw NullReferenceException because all of those hold value types.
            bool copyToVbMandant = ((bool)(inValues[4]));
            return this.BeginExportKasseBuchungen(mandantId, buchungIds, torderelBerater, torderelMandant, copyToVbMandant, callback, asyncState);
        }
        
        /// <summary>
        /// The stream travels as element 0 of the results array and reaches subscribers through
        /// ExportKasseBuchungenCompletedEventArgs.
        /// </summary>
        private object[] OnEndExportKasseBuchungen(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndExportKasseBuchungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// With no handler on ExportKasseBuchungenCompleted, the stream in e.Results is not passed
        /// to anyone by this code.
        /// </summary>
        private void OnExportKasseBuchungenCompleted(object state) {
            if ((this.ExportKasseBuchungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ExportKasseBuchungenCompleted(this, new ExportKasseBuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState, keeping the five export arguments in the same order as
        /// the synchronous method.
        /// </summary>
        public void ExportKasseBuchungenAsync(long mandantId, Vallalia.Data.TransportBox buchungIds, int torderelBerater, int torderelMandant, bool copyToVbMandant) {
            this.ExportKasseBuchungenAsync(mandantId, buchungIds, torderelBerater, torderelMandant, copyToVbMandant, null);
        }
    }
}
