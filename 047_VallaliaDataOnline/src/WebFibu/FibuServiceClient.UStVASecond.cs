/*
 * Forwards a set of UStVASecond service operations to the IFibuService channel held by the WCF
 * ClientBase, and offers each operation in up to three styles: a blocking call, a Begin/End pair,
 * and an event-based Async method. On the event-based path, the Async method boxes its arguments
 * into an object array and hands it to InvokeAsync. The private OnBegin helper then unpacks the
 * array by position and calls Begin. The OnEnd helper calls End and boxes the results back into an
 * array, and the OnCompleted helper raises the matching Completed event with typed arguments. The
 * three helper delegates per operation are built on the first Async call and cached in instance
 * fields, so later calls on the same client reuse them. Array positions are the only link between
 * each Async method and its OnBegin helper, so both must change together.
 */
namespace Vallalia.Data.Online.WebFibu {
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        
        /// <summary>
        /// Used as the BeginOperationDelegate that InvokeAsync calls. inValues is the array built
        /// by UStVASecond_IsMigrationAltePgUStVAAsync, so index 0 holds buchungIds. Any other type
        /// there makes the cast throw InvalidCastException, while a null element passes the cast
        /// and reaches the channel as null.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_IsMigrationAltePgUStVA(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] buchungIds = ((long[])(inValues[0]));
            return this.BeginUStVASecond_IsMigrationAltePgUStVA(buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Used as the EndOperationDelegate. End waits for the reply, and the long array is wrapped
        /// as the only element of the results array, so the typed Completed event args find it at
        /// Results[0]. An exception thrown by End is caught by InvokeAsync and reported as Error on
        /// the Completed event, not to the caller of the Async method.
        /// </summary>
        private object[] OnEndUStVASecond_IsMigrationAltePgUStVA(System.IAsyncResult result) {
            long[] retVal = this.EndUStVASecond_IsMigrationAltePgUStVA(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs as the SendOrPostCallback that InvokeAsync posts once the call is over. state is
        /// the ClientBase InvokeAsyncCompletedEventArgs carrying the boxed results, the error, the
        /// cancel flag and the userState. With no subscriber the whole body is skipped, so the
        /// result and any error are dropped without notice.
        /// </summary>
        private void OnUStVASecond_IsMigrationAltePgUStVACompleted(object state) {
            if ((this.UStVASecond_IsMigrationAltePgUStVACompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_IsMigrationAltePgUStVACompleted(this, new UStVASecond_IsMigrationAltePgUStVACompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState, so handlers of the Completed event cannot tell overlapping
        /// calls of this operation apart by UserState.
        /// </summary>
        public void UStVASecond_IsMigrationAltePgUStVAAsync(long[] buchungIds) {
            this.UStVASecond_IsMigrationAltePgUStVAAsync(buchungIds, null);
        }
        
        /// <summary>
        /// Returns at once; the long array result arrives only through
        /// UStVASecond_IsMigrationAltePgUStVACompleted, so a handler must be attached before
        /// calling or the reply is lost.
        /// </summary>
        public void UStVASecond_IsMigrationAltePgUStVAAsync(long[] buchungIds, object userState) {
            // Each of the three delegates is created on the first call and kept in a field of this
            // client instance, so later calls reuse the same delegate objects.
            if ((this.onBeginUStVASecond_IsMigrationAltePgUStVADelegate == null)) {
                this.onBeginUStVASecond_IsMigrationAltePgUStVADelegate = new BeginOperationDelegate(this.OnBeginUStVASecond_IsMigrationAltePgUStVA);
            }
            if ((this.onEndUStVASecond_IsMigrationAltePgUStVADelegate == null)) {
                this.onEndUStVASecond_IsMigrationAltePgUStVADelegate = new EndOperationDelegate(this.OnEndUStVASecond_IsMigrationAltePgUStVA);
            }
            if ((this.onUStVASecond_IsMigrationAltePgUStVACompletedDelegate == null)) {
                this.onUStVASecond_IsMigrationAltePgUStVACompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_IsMigrationAltePgUStVACompleted);
            }
            // Puts buchungIds at index 0, where OnBeginUStVASecond_IsMigrationAltePgUStVA reads
            // it. InvokeAsync captures the SynchronizationContext current at this call and posts
            // the completion callback to it, so in a UI app the Completed event is raised on the
            // UI thread.
            base.InvokeAsync(this.onBeginUStVASecond_IsMigrationAltePgUStVADelegate, new object[] {
                        buchungIds}, this.onEndUStVASecond_IsMigrationAltePgUStVADelegate, this.onUStVASecond_IsMigrationAltePgUStVACompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocks the calling thread until the service replies. Faults and communication errors
        /// come out of the channel as exceptions here, and the TransportBox is passed on as the
        /// channel returns it.
        /// </summary>
        public TransportBox UStVASecond_LoadLastUStVABuchungen(long[] buchungIds) {
            return base.Channel.UStVASecond_LoadLastUStVABuchungen(buchungIds);
        }
        
        /// <summary>
        /// Marked Advanced so editors may hide it from completion lists. The returned IAsyncResult
        /// must later be passed to EndUStVASecond_LoadLastUStVABuchungen on this client to get the
        /// TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVASecond_LoadLastUStVABuchungen(long[] buchungIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVASecond_LoadLastUStVABuchungen(buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks if the call has not finished. Any exception from the remote call is thrown here
        /// rather than from Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndUStVASecond_LoadLastUStVABuchungen(System.IAsyncResult result) {
            return base.Channel.EndUStVASecond_LoadLastUStVABuchungen(result);
        }
        
        /// <summary>
        /// Index 0 matches the single element packed by UStVASecond_LoadLastUStVABuchungenAsync, a
        /// long array of booking ids.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_LoadLastUStVABuchungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] buchungIds = ((long[])(inValues[0]));
            return this.BeginUStVASecond_LoadLastUStVABuchungen(buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// The TransportBox becomes Results[0]. If End throws, this array is never built and
        /// InvokeAsync carries the exception to the Completed event as Error.
        /// </summary>
        private object[] OnEndUStVASecond_LoadLastUStVABuchungen(System.IAsyncResult result) {
            TransportBox retVal = this.EndUStVASecond_LoadLastUStVABuchungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Same pattern as the other completion handlers. The typed event args receive the raw
        /// results array together with error, cancel flag and user state.
        /// </summary>
        private void OnUStVASecond_LoadLastUStVABuchungenCompleted(object state) {
            if ((this.UStVASecond_LoadLastUStVABuchungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_LoadLastUStVABuchungenCompleted(this, new UStVASecond_LoadLastUStVABuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void UStVASecond_LoadLastUStVABuchungenAsync(long[] buchungIds) {
            this.UStVASecond_LoadLastUStVABuchungenAsync(buchungIds, null);
        }
        
        /// <summary>
        /// Lazily builds and caches the three delegates, then starts the call through InvokeAsync.
        /// </summary>
        public void UStVASecond_LoadLastUStVABuchungenAsync(long[] buchungIds, object userState) {
            if ((this.onBeginUStVASecond_LoadLastUStVABuchungenDelegate == null)) {
                this.onBeginUStVASecond_LoadLastUStVABuchungenDelegate = new BeginOperationDelegate(this.OnBeginUStVASecond_LoadLastUStVABuchungen);
            }
            if ((this.onEndUStVASecond_LoadLastUStVABuchungenDelegate == null)) {
                this.onEndUStVASecond_LoadLastUStVABuchungenDelegate = new EndOperationDelegate(this.OnEndUStVASecond_LoadLastUStVABuchungen);
            }
            if ((this.onUStVASecond_LoadLastUStVABuchungenCompletedDelegate == null)) {
                this.onUStVASecond_LoadLastUStVABuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_LoadLastUStVABuchungenCompleted);
            }
            // Single-element array; its layout must match the index read in
            // OnBeginUStVASecond_LoadLastUStVABuchungen.
            base.InvokeAsync(this.onBeginUStVASecond_LoadLastUStVABuchungenDelegate, new object[] {
                        buchungIds}, this.onEndUStVASecond_LoadLastUStVABuchungenDelegate, this.onUStVASecond_LoadLastUStVABuchungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards all six arguments in the same order and returns the pair of shorts from the
        /// channel unchanged, with no check or conversion of either item on the client side.
        /// </summary>
        public System.ValueTuple<short, short> UStVASecond_IdentifyMonatJahr(long mandantId, bool isUStVAWithZM, System.DateTime datum, bool naechsteZeitraum, long buchungId, Vallalia.UStVAFormularArt formular) {
            return base.Channel.UStVASecond_IdentifyMonatJahr(mandantId, isUStVAWithZM, datum, naechsteZeitraum, buchungId, formular);
        }
        
        /// <summary>
        /// Takes the six operation arguments followed by the callback and state that the APM
        /// pattern adds; the channel does the actual sending.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVASecond_IdentifyMonatJahr(long mandantId, bool isUStVAWithZM, System.DateTime datum, bool naechsteZeitraum, long buchungId, Vallalia.UStVAFormularArt formular, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVASecond_IdentifyMonatJahr(mandantId, isUStVAWithZM, datum, naechsteZeitraum, buchungId, formular, callback, asyncState);
        }
        
        /// <summary>
        /// The ValueTuple is returned exactly as the channel produced it from the reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.ValueTuple<short, short> EndUStVASecond_IdentifyMonatJahr(System.IAsyncResult result) {
            return base.Channel.EndUStVASecond_IdentifyMonatJahr(result);
        }
        
        /// <summary>
        /// Reads six positions in the order the Async method packs them. Boxed value types unbox
        /// only to their exact type. For example, if index 0 held a boxed int 5, the (long) cast
        /// would throw InvalidCastException even though 5 fits in a long, so the packing and these
        /// casts must stay in step.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_IdentifyMonatJahr(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            bool isUStVAWithZM = ((bool)(inValues[1]));
            System.DateTime datum = ((System.DateTime)(inValues[2]));
            bool naechsteZeitraum = ((bool)(inValues[3]));
            long buchungId = ((long)(inValues[4]));
            Vallalia.UStVAFormularArt formular = ((Vallalia.UStVAFormularArt)(inValues[5]));
            return this.BeginUStVASecond_IdentifyMonatJahr(mandantId, isUStVAWithZM, datum, naechsteZeitraum, buchungId, formular, callback, asyncState);
        }
        
        /// <summary>
        /// The tuple is boxed as one object, so Results[0] holds the whole ValueTuple&lt;short,
        /// short&gt; and not two separate shorts.
        /// </summary>
        private object[] OnEndUStVASecond_IdentifyMonatJahr(System.IAsyncResult result) {
            System.ValueTuple<short, short> retVal = this.EndUStVASecond_IdentifyMonatJahr(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises UStVASecond_IdentifyMonatJahrCompleted only when a handler is attached; otherwise
        /// the tuple is discarded.
        /// </summary>
        private void OnUStVASecond_IdentifyMonatJahrCompleted(object state) {
            if ((this.UStVASecond_IdentifyMonatJahrCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_IdentifyMonatJahrCompleted(this, new UStVASecond_IdentifyMonatJahrCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void UStVASecond_IdentifyMonatJahrAsync(long mandantId, bool isUStVAWithZM, System.DateTime datum, bool naechsteZeitraum, long buchungId, Vallalia.UStVAFormularArt formular) {
            this.UStVASecond_IdentifyMonatJahrAsync(mandantId, isUStVAWithZM, datum, naechsteZeitraum, buchungId, formular, null);
        }
        
        /// <summary>
        /// Starts the six-argument call without blocking; the tuple arrives later through the
        /// Completed event.
        /// </summary>
        public void UStVASecond_IdentifyMonatJahrAsync(long mandantId, bool isUStVAWithZM, System.DateTime datum, bool naechsteZeitraum, long buchungId, Vallalia.UStVAFormularArt formular, object userState) {
            // The delegates are created once per client and reused on every later call of this
            // operation.
            if ((this.onBeginUStVASecond_IdentifyMonatJahrDelegate == null)) {
                this.onBeginUStVASecond_IdentifyMonatJahrDelegate = new BeginOperationDelegate(this.OnBeginUStVASecond_IdentifyMonatJahr);
            }
            if ((this.onEndUStVASecond_IdentifyMonatJahrDelegate == null)) {
                this.onEndUStVASecond_IdentifyMonatJahrDelegate = new EndOperationDelegate(this.OnEndUStVASecond_IdentifyMonatJahr);
            }
            if ((this.onUStVASecond_IdentifyMonatJahrCompletedDelegate == null)) {
                this.onUStVASecond_IdentifyMonatJahrCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_IdentifyMonatJahrCompleted);
            }
            // This order defines indices 0 to 5 read back by OnBeginUStVASecond_IdentifyMonatJahr:
            // mandantId, isUStVAWithZM, datum, naechsteZeitraum, buchungId, formular. Each value
            // is boxed with exactly its parameter type, which is what the unboxing casts there
            // require.
            base.InvokeAsync(this.onBeginUStVASecond_IdentifyMonatJahrDelegate, new object[] {
                        mandantId,
                        isUStVAWithZM,
                        datum,
                        naechsteZeitraum,
                        buchungId,
                        formular}, this.onEndUStVASecond_IdentifyMonatJahrDelegate, this.onUStVASecond_IdentifyMonatJahrCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends mandantId and the id array in one request and returns the bool from the channel as
        /// is.
        /// </summary>
        public bool UStVASecond_IsUStVAInPool(long mandantId, long[] buchungIds) {
            return base.Channel.UStVASecond_IsUStVAInPool(mandantId, buchungIds);
        }
        
        /// <summary>
        /// APM start for the pool check; the returned IAsyncResult pairs with
        /// EndUStVASecond_IsUStVAInPool.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVASecond_IsUStVAInPool(long mandantId, long[] buchungIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVASecond_IsUStVAInPool(mandantId, buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the reply is there and throws any error from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndUStVASecond_IsUStVAInPool(System.IAsyncResult result) {
            return base.Channel.EndUStVASecond_IsUStVAInPool(result);
        }
        
        /// <summary>
        /// Two positions: index 0 is mandantId as a boxed long, index 1 is buchungIds as a long
        /// array.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_IsUStVAInPool(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long[] buchungIds = ((long[])(inValues[1]));
            return this.BeginUStVASecond_IsUStVAInPool(mandantId, buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the bool so the completed event args can read it from Results[0].
        /// </summary>
        private object[] OnEndUStVASecond_IsUStVAInPool(System.IAsyncResult result) {
            bool retVal = this.EndUStVASecond_IsUStVAInPool(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises the typed event only if someone subscribed; a missing handler drops the bool and
        /// any error.
        /// </summary>
        private void OnUStVASecond_IsUStVAInPoolCompleted(object state) {
            if ((this.UStVASecond_IsUStVAInPoolCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_IsUStVAInPoolCompleted(this, new UStVASecond_IsUStVAInPoolCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void UStVASecond_IsUStVAInPoolAsync(long mandantId, long[] buchungIds) {
            this.UStVASecond_IsUStVAInPoolAsync(mandantId, buchungIds, null);
        }
        
        /// <summary>
        /// Sets up the cached delegates, then hands the arguments to InvokeAsync.
        /// </summary>
        public void UStVASecond_IsUStVAInPoolAsync(long mandantId, long[] buchungIds, object userState) {
            if ((this.onBeginUStVASecond_IsUStVAInPoolDelegate == null)) {
                this.onBeginUStVASecond_IsUStVAInPoolDelegate = new BeginOperationDelegate(this.OnBeginUStVASecond_IsUStVAInPool);
            }
            if ((this.onEndUStVASecond_IsUStVAInPoolDelegate == null)) {
                this.onEndUStVASecond_IsUStVAInPoolDelegate = new EndOperationDelegate(this.OnEndUStVASecond_IsUStVAInPool);
            }
            if ((this.onUStVASecond_IsUStVAInPoolCompletedDelegate == null)) {
                this.onUStVASecond_IsUStVAInPoolCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_IsUStVAInPoolCompleted);
            }
            // mandantId goes to index 0 and buchungIds to index 1, matching
            // OnBeginUStVASecond_IsUStVAInPool.
            base.InvokeAsync(this.onBeginUStVASecond_IsUStVAInPoolDelegate, new object[] {
                        mandantId,
                        buchungIds}, this.onEndUStVASecond_IsUStVAInPoolDelegate, this.onUStVASecond_IsUStVAInPoolCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Unlike UStVASecond_IsUStVAInPool, this takes jahr and monat instead of booking ids. No
        /// range check is made on either value before it is sent.
        /// </summary>
        public bool UStVASecond_IsUStVAInPool2(long mandantId, int jahr, int monat) {
            return base.Channel.UStVASecond_IsUStVAInPool2(mandantId, jahr, monat);
        }
        
        /// <summary>
        /// APM start; pair the returned IAsyncResult with EndUStVASecond_IsUStVAInPool2.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVASecond_IsUStVAInPool2(long mandantId, int jahr, int monat, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVASecond_IsUStVAInPool2(mandantId, jahr, monat, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the bool from the reply, or throws the call's error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndUStVASecond_IsUStVAInPool2(System.IAsyncResult result) {
            return base.Channel.EndUStVASecond_IsUStVAInPool2(result);
        }
        
        /// <summary>
        /// jahr and monat were boxed as int by the Async method, so the (int) casts match. Widening
        /// either parameter to long would need the packing and these casts changed together.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_IsUStVAInPool2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            int jahr = ((int)(inValues[1]));
            int monat = ((int)(inValues[2]));
            return this.BeginUStVASecond_IsUStVAInPool2(mandantId, jahr, monat, callback, asyncState);
        }
        
        /// <summary>
        /// The bool ends up at Results[0] of the completed event args.
        /// </summary>
        private object[] OnEndUStVASecond_IsUStVAInPool2(System.IAsyncResult result) {
            bool retVal = this.EndUStVASecond_IsUStVAInPool2(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises UStVASecond_IsUStVAInPool2Completed only when a handler is attached.
        /// </summary>
        private void OnUStVASecond_IsUStVAInPool2Completed(object state) {
            if ((this.UStVASecond_IsUStVAInPool2Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_IsUStVAInPool2Completed(this, new UStVASecond_IsUStVAInPool2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void UStVASecond_IsUStVAInPool2Async(long mandantId, int jahr, int monat) {
            this.UStVASecond_IsUStVAInPool2Async(mandantId, jahr, monat, null);
        }
        
        /// <summary>
        /// Starts the call without blocking; the answer comes only through the Completed event.
        /// </summary>
        public void UStVASecond_IsUStVAInPool2Async(long mandantId, int jahr, int monat, object userState) {
            // The cached delegates are built on first use and reused on every later call.
            if ((this.onBeginUStVASecond_IsUStVAInPool2Delegate == null)) {
                this.onBeginUStVASecond_IsUStVAInPool2Delegate = new BeginOperationDelegate(this.OnBeginUStVASecond_IsUStVAInPool2);
            }
            if ((this.onEndUStVASecond_IsUStVAInPool2Delegate == null)) {
                this.onEndUStVASecond_IsUStVAInPool2Delegate = new EndOperationDelegate(this.OnEndUStVASecond_IsUStVAInPool2);
            }
            if ((this.onUStVASecond_IsUStVAInPool2CompletedDelegate == null)) {
                this.onUStVASecond_IsUStVAInPool2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_IsUStVAInPool2Completed);
            }
            // Indices 0 to 2 are mandantId, jahr, monat, the order
            // OnBeginUStVASecond_IsUStVAInPool2 reads them back.
            base.InvokeAsync(this.onBeginUStVASecond_IsUStVAInPool2Delegate, new object[] {
                        mandantId,
                        jahr,
                        monat}, this.onEndUStVASecond_IsUStVAInPool2Delegate, this.onUStVASecond_IsUStVAInPool2CompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes the same three values as UStVASecond_IsUStVAInPool2 but returns the channel's
        /// TransportBox instead of a bool.
        /// </summary>
        public TransportBox UStVASecond_LoadUStVAInPool2(long mandantId, int jahr, int monat) {
            return base.Channel.UStVASecond_LoadUStVAInPool2(mandantId, jahr, monat);
        }
        
        /// <summary>
        /// APM start; the IAsyncResult must go back to EndUStVASecond_LoadUStVAInPool2.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVASecond_LoadUStVAInPool2(long mandantId, int jahr, int monat, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVASecond_LoadUStVAInPool2(mandantId, jahr, monat, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the reply arrives and returns the TransportBox, or throws the call's error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndUStVASecond_LoadUStVAInPool2(System.IAsyncResult result) {
            return base.Channel.EndUStVASecond_LoadUStVAInPool2(result);
        }
        
        /// <summary>
        /// Same three positions and int casts as the IsUStVAInPool2 helper, since both Async
        /// methods pack identical arrays.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_LoadUStVAInPool2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            int jahr = ((int)(inValues[1]));
            int monat = ((int)(inValues[2]));
            return this.BeginUStVASecond_LoadUStVAInPool2(mandantId, jahr, monat, callback, asyncState);
        }
        
        /// <summary>
        /// The TransportBox is stored at Results[0] for the typed event args.
        /// </summary>
        private object[] OnEndUStVASecond_LoadUStVAInPool2(System.IAsyncResult result) {
            TransportBox retVal = this.EndUStVASecond_LoadUStVAInPool2(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Skipped when no handler is attached, in which case the TransportBox is lost.
        /// </summary>
        private void OnUStVASecond_LoadUStVAInPool2Completed(object state) {
            if ((this.UStVASecond_LoadUStVAInPool2Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_LoadUStVAInPool2Completed(this, new UStVASecond_LoadUStVAInPool2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void UStVASecond_LoadUStVAInPool2Async(long mandantId, int jahr, int monat) {
            this.UStVASecond_LoadUStVAInPool2Async(mandantId, jahr, monat, null);
        }
        
        /// <summary>
        /// Creates the delegates on first use, then starts the call through InvokeAsync.
        /// </summary>
        public void UStVASecond_LoadUStVAInPool2Async(long mandantId, int jahr, int monat, object userState) {
            if ((this.onBeginUStVASecond_LoadUStVAInPool2Delegate == null)) {
                this.onBeginUStVASecond_LoadUStVAInPool2Delegate = new BeginOperationDelegate(this.OnBeginUStVASecond_LoadUStVAInPool2);
            }
            if ((this.onEndUStVASecond_LoadUStVAInPool2Delegate == null)) {
                this.onEndUStVASecond_LoadUStVAInPool2Delegate = new EndOperationDelegate(this.OnEndUStVASecond_LoadUStVAInPool2);
            }
            if ((this.onUStVASecond_LoadUStVAInPool2CompletedDelegate == null)) {
                this.onUStVASecond_LoadUStVAInPool2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_LoadUStVAInPool2Completed);
            }
            // Index order mandantId, jahr, monat must match OnBeginUStVASecond_LoadUStVAInPool2.
            base.InvokeAsync(this.onBeginUStVASecond_LoadUStVAInPool2Delegate, new object[] {
                        mandantId,
                        jahr,
                        monat}, this.onEndUStVASecond_LoadUStVAInPool2Delegate, this.onUStVASecond_LoadUStVAInPool2CompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes checkHauptmandant through as a plain flag. The client does nothing different for
        /// true or false; only the service acts on it.
        /// </summary>
        public bool UStVASecond_CheckVAIsSent(long mandantId, int jahr, int monat, bool checkHauptmandant) {
            return base.Channel.UStVASecond_CheckVAIsSent(mandantId, jahr, monat, checkHauptmandant);
        }
        
        /// <summary>
        /// APM start taking the four arguments plus callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVASecond_CheckVAIsSent(long mandantId, int jahr, int monat, bool checkHauptmandant, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVASecond_CheckVAIsSent(mandantId, jahr, monat, checkHauptmandant, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the service's bool or throws the error of the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndUStVASecond_CheckVAIsSent(System.IAsyncResult result) {
            return base.Channel.EndUStVASecond_CheckVAIsSent(result);
        }
        
        /// <summary>
        /// Four positions: long, int, int, bool. As elsewhere, each cast has to match the exact
        /// boxed type placed by the Async method.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_CheckVAIsSent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            int jahr = ((int)(inValues[1]));
            int monat = ((int)(inValues[2]));
            bool checkHauptmandant = ((bool)(inValues[3]));
            return this.BeginUStVASecond_CheckVAIsSent(mandantId, jahr, monat, checkHauptmandant, callback, asyncState);
        }
        
        /// <summary>
        /// The bool is boxed into Results[0].
        /// </summary>
        private object[] OnEndUStVASecond_CheckVAIsSent(System.IAsyncResult result) {
            bool retVal = this.EndUStVASecond_CheckVAIsSent(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises UStVASecond_CheckVAIsSentCompleted only when a handler is attached.
        /// </summary>
        private void OnUStVASecond_CheckVAIsSentCompleted(object state) {
            if ((this.UStVASecond_CheckVAIsSentCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_CheckVAIsSentCompleted(this, new UStVASecond_CheckVAIsSentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void UStVASecond_CheckVAIsSentAsync(long mandantId, int jahr, int monat, bool checkHauptmandant) {
            this.UStVASecond_CheckVAIsSentAsync(mandantId, jahr, monat, checkHauptmandant, null);
        }
        
        /// <summary>
        /// Builds the cached delegates if needed and starts the non-blocking call.
        /// </summary>
        public void UStVASecond_CheckVAIsSentAsync(long mandantId, int jahr, int monat, bool checkHauptmandant, object userState) {
            if ((this.onBeginUStVASecond_CheckVAIsSentDelegate == null)) {
                this.onBeginUStVASecond_CheckVAIsSentDelegate = new BeginOperationDelegate(this.OnBeginUStVASecond_CheckVAIsSent);
            }
            if ((this.onEndUStVASecond_CheckVAIsSentDelegate == null)) {
                this.onEndUStVASecond_CheckVAIsSentDelegate = new EndOperationDelegate(this.OnEndUStVASecond_CheckVAIsSent);
            }
            if ((this.onUStVASecond_CheckVAIsSentCompletedDelegate == null)) {
                this.onUStVASecond_CheckVAIsSentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_CheckVAIsSentCompleted);
            }
            // The order mandantId, jahr, monat, checkHauptmandant defines indices 0 to 3 for
            // OnBeginUStVASecond_CheckVAIsSent.
            base.InvokeAsync(this.onBeginUStVASecond_CheckVAIsSentDelegate, new object[] {
                        mandantId,
                        jahr,
                        monat,
                        checkHauptmandant}, this.onEndUStVASecond_CheckVAIsSentDelegate, this.onUStVASecond_CheckVAIsSentCompletedDelegate, userState);
        }
        
        /// <summary>
        /// The only operation shown with an out parameter. The channel fills fehler and also
        /// returns the bool, so one round trip gives the caller both.
        /// </summary>
        public bool UStVASecond_ResetMeldungMitStornoBuchung(out TransportBox fehler, long[] meldungIds) {
            return base.Channel.UStVASecond_ResetMeldungMitStornoBuchung(out fehler, meldungIds);
        }
        
        /// <summary>
        /// Takes only meldungIds, because fehler is a reply value and is not sent. It comes back
        /// through the End method instead.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVASecond_ResetMeldungMitStornoBuchung(long[] meldungIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVASecond_ResetMeldungMitStornoBuchung(meldungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the bool and writes fehler through out, both taken from the reply identified by
        /// result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndUStVASecond_ResetMeldungMitStornoBuchung(out TransportBox fehler, System.IAsyncResult result) {
            return base.Channel.EndUStVASecond_ResetMeldungMitStornoBuchung(out fehler, result);
        }
        
        /// <summary>
        /// Index 0 holds meldungIds, the only value packed by the Async method.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_ResetMeldungMitStornoBuchung(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] meldungIds = ((long[])(inValues[0]));
            return this.BeginUStVASecond_ResetMeldungMitStornoBuchung(meldungIds, callback, asyncState);
        }
        
        private object[] OnEndUStVASecond_ResetMeldungMitStornoBuchung(System.IAsyncResult result) {
            // GetDefaultValueForInitialization yields default(TransportBox); End replaces it
            // through the out parameter before the array is built.
            TransportBox fehler = this.GetDefaultValueForInitialization<TransportBox>();
            bool retVal = this.EndUStVASecond_ResetMeldungMitStornoBuchung(out fehler, result);
            // The out value comes first and the return value last, so fehler is Results[0] and the
            // bool is Results[1]. Swapping them would hand each reader of the event args the other
            // value.
            return new object[] {
                    fehler,
                    retVal};
        }
        
        /// <summary>
        /// The typed event args receive both boxed values in the two-element array built by
        /// OnEndUStVASecond_ResetMeldungMitStornoBuchung.
        /// </summary>
        private void OnUStVASecond_ResetMeldungMitStornoBuchungCompleted(object state) {
            if ((this.UStVASecond_ResetMeldungMitStornoBuchungCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_ResetMeldungMitStornoBuchungCompleted(this, new UStVASecond_ResetMeldungMitStornoBuchungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void UStVASecond_ResetMeldungMitStornoBuchungAsync(long[] meldungIds) {
            this.UStVASecond_ResetMeldungMitStornoBuchungAsync(meldungIds, null);
        }
        
        /// <summary>
        /// Starts the reset without blocking; fehler and the bool arrive together only through the
        /// Completed event.
        /// </summary>
        public void UStVASecond_ResetMeldungMitStornoBuchungAsync(long[] meldungIds, object userState) {
            // Delegates are created once and cached on this client for later calls.
            if ((this.onBeginUStVASecond_ResetMeldungMitStornoBuchungDelegate == null)) {
                this.onBeginUStVASecond_ResetMeldungMitStornoBuchungDelegate = new BeginOperationDelegate(this.OnBeginUStVASecond_ResetMeldungMitStornoBuchung);
            }
            if ((this.onEndUStVASecond_ResetMeldungMitStornoBuchungDelegate == null)) {
                this.onEndUStVASecond_ResetMeldungMitStornoBuchungDelegate = new EndOperationDelegate(this.OnEndUStVASecond_ResetMeldungMitStornoBuchung);
            }
            if ((this.onUStVASecond_ResetMeldungMitStornoBuchungCompletedDelegate == null)) {
                this.onUStVASecond_ResetMeldungMitStornoBuchungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_ResetMeldungMitStornoBuchungCompleted);
            }
            // One element, meldungIds at index 0. The out value fehler has no slot here because it
            // is produced by the reply.
            base.InvokeAsync(this.onBeginUStVASecond_ResetMeldungMitStornoBuchungDelegate, new object[] {
                        meldungIds}, this.onEndUStVASecond_ResetMeldungMitStornoBuchungDelegate, this.onUStVASecond_ResetMeldungMitStornoBuchungCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Named year rather than jahr, but like the other year values it is boxed and unboxed as
        /// int on the async path.
        /// </summary>
        public TransportBox UStVASecond_LoadListMeldungen(long mandantId, int year, Vallalia.UStVAFormularArt formular) {
            return base.Channel.UStVASecond_LoadListMeldungen(mandantId, year, formular);
        }
        
        /// <summary>
        /// APM start; the returned IAsyncResult goes to EndUStVASecond_LoadListMeldungen.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVASecond_LoadListMeldungen(long mandantId, int year, Vallalia.UStVAFormularArt formular, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVASecond_LoadListMeldungen(mandantId, year, formular, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until done and returns the TransportBox, or throws the call's error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndUStVASecond_LoadListMeldungen(System.IAsyncResult result) {
            return base.Channel.EndUStVASecond_LoadListMeldungen(result);
        }
        
        /// <summary>
        /// Index 2 is unboxed as UStVAFormularArt; the enum was boxed as that type by the Async
        /// method, so the cast matches.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_LoadListMeldungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            int year = ((int)(inValues[1]));
            Vallalia.UStVAFormularArt formular = ((Vallalia.UStVAFormularArt)(inValues[2]));
            return this.BeginUStVASecond_LoadListMeldungen(mandantId, year, formular, callback, asyncState);
        }
        
        /// <summary>
        /// The TransportBox is stored at Results[0].
        /// </summary>
        private object[] OnEndUStVASecond_LoadListMeldungen(System.IAsyncResult result) {
            TransportBox retVal = this.EndUStVASecond_LoadListMeldungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises UStVASecond_LoadListMeldungenCompleted only when a handler is attached.
        /// </summary>
        private void OnUStVASecond_LoadListMeldungenCompleted(object state) {
            if ((this.UStVASecond_LoadListMeldungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_LoadListMeldungenCompleted(this, new UStVASecond_LoadListMeldungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void UStVASecond_LoadListMeldungenAsync(long mandantId, int year, Vallalia.UStVAFormularArt formular) {
            this.UStVASecond_LoadListMeldungenAsync(mandantId, year, formular, null);
        }
        
        /// <summary>
        /// Starts the list load without blocking.
        /// </summary>
        public void UStVASecond_LoadListMeldungenAsync(long mandantId, int year, Vallalia.UStVAFormularArt formular, object userState) {
            // The three delegates are built on first use and reused afterwards.
            if ((this.onBeginUStVASecond_LoadListMeldungenDelegate == null)) {
                this.onBeginUStVASecond_LoadListMeldungenDelegate = new BeginOperationDelegate(this.OnBeginUStVASecond_LoadListMeldungen);
            }
            if ((this.onEndUStVASecond_LoadListMeldungenDelegate == null)) {
                this.onEndUStVASecond_LoadListMeldungenDelegate = new EndOperationDelegate(this.OnEndUStVASecond_LoadListMeldungen);
            }
            if ((this.onUStVASecond_LoadListMeldungenCompletedDelegate == null)) {
                this.onUStVASecond_LoadListMeldungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_LoadListMeldungenCompleted);
            }
            // Packs mandantId, year, formular at indices 0 to 2, the order
            // OnBeginUStVASecond_LoadListMeldungen reads.
            base.InvokeAsync(this.onBeginUStVASecond_LoadListMeldungenDelegate, new object[] {
                        mandantId,
                        year,
                        formular}, this.onEndUStVASecond_LoadListMeldungenDelegate, this.onUStVASecond_LoadListMeldungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocks until the reply arrives, with the same three arguments as
        /// UStVASecond_LoadListMeldungen, and returns the channel's TransportBox unchanged.
        /// </summary>
        public TransportBox UStVASecond_LoadLastMeldung(long mandantId, int year, Vallalia.UStVAFormularArt formular) {
            return base.Channel.UStVASecond_LoadLastMeldung(mandantId, year, formular);
        }
    }
}
