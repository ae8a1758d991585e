/*
 * Forwards one group of IFibuService operations to the service channel. The group covers OSS
 * special-report loads, a foreign VAT-ID check, checks for booking groups and a reordering of
 * booking ranges. Each operation can be called three ways: synchronously, as a Begin/End pair
 * passed straight to base.Channel, or event-based through an ...Async method. The event-based path
 * has a fixed order. The ...Async method packs its arguments into an object array and hands cached
 * delegates to ClientBase.InvokeAsync. OnBegin... unpacks that array and calls Begin..., OnEnd...
 * calls End... and packs the results, and On...Completed raises the matching Completed event.
 */
namespace Vallalia.Data.Online.WebFibu {
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {

        /// <summary>
        /// Finishes a call started by BeginLoadLastSondermeldungOSS. It must receive the
        /// IAsyncResult that Begin returned, because the channel uses that object to match the
        /// reply to the request. OnEndLoadLastSondermeldungOSS is also routed here, so the
        /// event-based path ends in this method as well.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadLastSondermeldungOSS(System.IAsyncResult result) {
            return base.Channel.EndLoadLastSondermeldungOSS(result);
        }
        
        /// <summary>
        /// InvokeAsync calls this with the array built in LoadLastSondermeldungOSSAsync. Index 0
        /// must hold the long[] of booking ids; any other element type there makes the cast throw.
        /// </summary>
        private System.IAsyncResult OnBeginLoadLastSondermeldungOSS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] buchungIds = ((long[])(inValues[0]));
            return this.BeginLoadLastSondermeldungOSS(buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single TransportBox in a one-element array. The event args built later receive
        /// this array as e.Results, so the box sits at index 0.
        /// </summary>
        private object[] OnEndLoadLastSondermeldungOSS(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadLastSondermeldungOSS(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// InvokeAsync posts this callback through the SynchronizationContext that was current when
        /// the Async method was called. In a UI application, handlers therefore run on the calling
        /// thread.
        /// </summary>
        private void OnLoadLastSondermeldungOSSCompleted(object state) {
            // With no subscriber, the result and any error in the state are dropped without
            // notice, because nothing else reads them.
            if ((this.LoadLastSondermeldungOSSCompleted != null)) {
                // The state is always the InvokeAsyncCompletedEventArgs that ClientBase built from
                // OnEndLoadLastSondermeldungOSS's array, or from the failure. A fault thrown by
                // End therefore arrives here as e.Error, not as a thrown exception.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadLastSondermeldungOSSCompleted(this, new LoadLastSondermeldungOSSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState, so handlers cannot tell concurrent calls of this overload apart
        /// by their UserState.
        /// </summary>
        public void LoadLastSondermeldungOSSAsync(long[] buchungIds) {
            this.LoadLastSondermeldungOSSAsync(buchungIds, null);
        }
        
        /// <summary>
        /// Each of the three delegates is created on its first use and kept in its field, so later
        /// calls reuse the same instances instead of allocating new ones. The Begin and End
        /// delegates turn the typed call into the untyped object-array form InvokeAsync expects,
        /// and the callback delivers the outcome through LoadLastSondermeldungOSSCompleted.
        /// </summary>
        public void LoadLastSondermeldungOSSAsync(long[] buchungIds, object userState) {
            if ((this.onBeginLoadLastSondermeldungOSSDelegate == null)) {
                this.onBeginLoadLastSondermeldungOSSDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadLastSondermeldungOSS);
            }
            if ((this.onEndLoadLastSondermeldungOSSDelegate == null)) {
                this.onEndLoadLastSondermeldungOSSDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadLastSondermeldungOSS);
            }
            if ((this.onLoadLastSondermeldungOSSCompletedDelegate == null)) {
                this.onLoadLastSondermeldungOSSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadLastSondermeldungOSSCompleted);
            }
            // The array built here is the inValues that OnBeginLoadLastSondermeldungOSS reads. The
            // element order must match the indices used there.
            base.InvokeAsync(this.onBeginLoadLastSondermeldungOSSDelegate, new object[] {
                        buchungIds}, this.onEndLoadLastSondermeldungOSSDelegate, this.onLoadLastSondermeldungOSSCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous load of a list for the given booking ids; it blocks until the channel
        /// returns the TransportBox.
        /// </summary>
        public TransportBox LoadListSondermeldungOSS(long[] buchungIds) {
            return base.Channel.LoadListSondermeldungOSS(buchungIds);
        }
        
        /// <summary>
        /// Starts the list load without blocking. The callback fires when the reply arrives, and
        /// asyncState comes back on the IAsyncResult. The EditorBrowsable Advanced attribute keeps
        /// this pair out of normal IntelliSense listings.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadListSondermeldungOSS(long[] buchungIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadListSondermeldungOSS(buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult that BeginLoadListSondermeldungOSS returned; service
        /// faults are thrown from here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadListSondermeldungOSS(System.IAsyncResult result) {
            return base.Channel.EndLoadListSondermeldungOSS(result);
        }
        
        /// <summary>
        /// Reads the booking ids from index 0 of the array built by LoadListSondermeldungOSSAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadListSondermeldungOSS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] buchungIds = ((long[])(inValues[0]));
            return this.BeginLoadListSondermeldungOSS(buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// The single result goes to index 0 of e.Results for
        /// LoadListSondermeldungOSSCompletedEventArgs.
        /// </summary>
        private object[] OnEndLoadListSondermeldungOSS(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadListSondermeldungOSS(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs through the captured synchronization context. Without a handler for
        /// LoadListSondermeldungOSSCompleted, the outcome is dropped.
        /// </summary>
        private void OnLoadListSondermeldungOSSCompleted(object state) {
            if ((this.LoadListSondermeldungOSSCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Error, Cancelled and UserState are passed on unchanged, so a handler must check
                // Error before reading the result.
                this.LoadListSondermeldungOSSCompleted(this, new LoadListSondermeldungOSSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same as the two-argument overload with a null userState.
        /// </summary>
        public void LoadListSondermeldungOSSAsync(long[] buchungIds) {
            this.LoadListSondermeldungOSSAsync(buchungIds, null);
        }
        
        /// <summary>
        /// Lazily caches the Begin, End and completion delegates for this operation, then starts
        /// the call. The method returns before the reply arrives.
        /// </summary>
        public void LoadListSondermeldungOSSAsync(long[] buchungIds, object userState) {
            if ((this.onBeginLoadListSondermeldungOSSDelegate == null)) {
                this.onBeginLoadListSondermeldungOSSDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadListSondermeldungOSS);
            }
            if ((this.onEndLoadListSondermeldungOSSDelegate == null)) {
                this.onEndLoadListSondermeldungOSSDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadListSondermeldungOSS);
            }
            if ((this.onLoadListSondermeldungOSSCompletedDelegate == null)) {
                this.onLoadListSondermeldungOSSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadListSondermeldungOSSCompleted);
            }
            // The one-element array here must line up with index 0 in
            // OnBeginLoadListSondermeldungOSS.
            base.InvokeAsync(this.onBeginLoadListSondermeldungOSSDelegate, new object[] {
                        buchungIds}, this.onEndLoadListSondermeldungOSSDelegate, this.onLoadListSondermeldungOSSCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous load by client id (mandantid) and an art value of the
        /// SonderMeldungOSSArtNiederWarenl enum. Unlike the two loads above, it takes no id list.
        /// </summary>
        public TransportBox LoadSondermeldungOSSMandantNiederlWarenl(long mandantid, Vallalia.SonderMeldungOSSArtNiederWarenl art) {
            return base.Channel.LoadSondermeldungOSSMandantNiederlWarenl(mandantid, art);
        }
        
        /// <summary>
        /// Begin half of the pair. mandantid and art are sent in this order, and asyncState returns
        /// on the IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadSondermeldungOSSMandantNiederlWarenl(long mandantid, Vallalia.SonderMeldungOSSArtNiederWarenl art, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadSondermeldungOSSMandantNiederlWarenl(mandantid, art, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginLoadSondermeldungOSSMandantNiederlWarenl.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadSondermeldungOSSMandantNiederlWarenl(System.IAsyncResult result) {
            return base.Channel.EndLoadSondermeldungOSSMandantNiederlWarenl(result);
        }
        
        /// <summary>
        /// Index 0 holds mandantid and index 1 holds art, which is the order used in
        /// LoadSondermeldungOSSMandantNiederlWarenlAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadSondermeldungOSSMandantNiederlWarenl(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxing needs the boxed value to be exactly a long. That holds here because the
            // Async method's parameter is declared long.
            long mandantid = ((long)(inValues[0]));
            Vallalia.SonderMeldungOSSArtNiederWarenl art = ((Vallalia.SonderMeldungOSSArtNiederWarenl)(inValues[1]));
            return this.BeginLoadSondermeldungOSSMandantNiederlWarenl(mandantid, art, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the one TransportBox at index 0 for the completed event args.
        /// </summary>
        private object[] OnEndLoadSondermeldungOSSMandantNiederlWarenl(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadSondermeldungOSSMandantNiederlWarenl(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadSondermeldungOSSMandantNiederlWarenlCompleted on the captured context, and
        /// only when a handler is attached.
        /// </summary>
        private void OnLoadSondermeldungOSSMandantNiederlWarenlCompleted(object state) {
            if ((this.LoadSondermeldungOSSMandantNiederlWarenlCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadSondermeldungOSSMandantNiederlWarenlCompleted(this, new LoadSondermeldungOSSMandantNiederlWarenlCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates to the three-argument overload with a null userState.
        /// </summary>
        public void LoadSondermeldungOSSMandantNiederlWarenlAsync(long mandantid, Vallalia.SonderMeldungOSSArtNiederWarenl art) {
            this.LoadSondermeldungOSSMandantNiederlWarenlAsync(mandantid, art, null);
        }
        
        /// <summary>
        /// Creates each of the three delegates on the first call only, then hands them to
        /// InvokeAsync with the boxed arguments.
        /// </summary>
        public void LoadSondermeldungOSSMandantNiederlWarenlAsync(long mandantid, Vallalia.SonderMeldungOSSArtNiederWarenl art, object userState) {
            if ((this.onBeginLoadSondermeldungOSSMandantNiederlWarenlDelegate == null)) {
                this.onBeginLoadSondermeldungOSSMandantNiederlWarenlDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadSondermeldungOSSMandantNiederlWarenl);
            }
            if ((this.onEndLoadSondermeldungOSSMandantNiederlWarenlDelegate == null)) {
                this.onEndLoadSondermeldungOSSMandantNiederlWarenlDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadSondermeldungOSSMandantNiederlWarenl);
            }
            if ((this.onLoadSondermeldungOSSMandantNiederlWarenlCompletedDelegate == null)) {
                this.onLoadSondermeldungOSSMandantNiederlWarenlCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadSondermeldungOSSMandantNiederlWarenlCompleted);
            }
            // Boxing mandantid and art here is what
            // OnBeginLoadSondermeldungOSSMandantNiederlWarenl unboxes. Reordering the two would
            // make both casts throw.
            base.InvokeAsync(this.onBeginLoadSondermeldungOSSMandantNiederlWarenlDelegate, new object[] {
                        mandantid,
                        art}, this.onEndLoadSondermeldungOSSMandantNiederlWarenlDelegate, this.onLoadSondermeldungOSSMandantNiederlWarenlCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous load of the entries whose ids are given in ossNiederlWarenIds.
        /// </summary>
        public TransportBox LoadSondermeldungOSSMandantNiederlWarenlByIds(long[] ossNiederlWarenIds) {
            return base.Channel.LoadSondermeldungOSSMandantNiederlWarenlByIds(ossNiederlWarenIds);
        }
        
        /// <summary>
        /// Starts the by-ids load without blocking. The result is collected with the matching End
        /// method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadSondermeldungOSSMandantNiederlWarenlByIds(long[] ossNiederlWarenIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadSondermeldungOSSMandantNiederlWarenlByIds(ossNiederlWarenIds, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginLoadSondermeldungOSSMandantNiederlWarenlByIds.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadSondermeldungOSSMandantNiederlWarenlByIds(System.IAsyncResult result) {
            return base.Channel.EndLoadSondermeldungOSSMandantNiederlWarenlByIds(result);
        }
        
        /// <summary>
        /// Takes the id array from index 0 of the array built in
        /// LoadSondermeldungOSSMandantNiederlWarenlByIdsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadSondermeldungOSSMandantNiederlWarenlByIds(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] ossNiederlWarenIds = ((long[])(inValues[0]));
            return this.BeginLoadSondermeldungOSSMandantNiederlWarenlByIds(ossNiederlWarenIds, callback, asyncState);
        }
        
        /// <summary>
        /// The result array has one element, the TransportBox at index 0.
        /// </summary>
        private object[] OnEndLoadSondermeldungOSSMandantNiederlWarenlByIds(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadSondermeldungOSSMandantNiederlWarenlByIds(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs through the captured context. Without a subscriber, the result and any error are
        /// discarded.
        /// </summary>
        private void OnLoadSondermeldungOSSMandantNiederlWarenlByIdsCompleted(object state) {
            if ((this.LoadSondermeldungOSSMandantNiederlWarenlByIdsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadSondermeldungOSSMandantNiederlWarenlByIdsCompleted(this, new LoadSondermeldungOSSMandantNiederlWarenlByIdsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Uses a null userState.
        /// </summary>
        public void LoadSondermeldungOSSMandantNiederlWarenlByIdsAsync(long[] ossNiederlWarenIds) {
            this.LoadSondermeldungOSSMandantNiederlWarenlByIdsAsync(ossNiederlWarenIds, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and starts the by-ids call through InvokeAsync.
        /// </summary>
        public void LoadSondermeldungOSSMandantNiederlWarenlByIdsAsync(long[] ossNiederlWarenIds, object userState) {
            if ((this.onBeginLoadSondermeldungOSSMandantNiederlWarenlByIdsDelegate == null)) {
                this.onBeginLoadSondermeldungOSSMandantNiederlWarenlByIdsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadSondermeldungOSSMandantNiederlWarenlByIds);
            }
            if ((this.onEndLoadSondermeldungOSSMandantNiederlWarenlByIdsDelegate == null)) {
                this.onEndLoadSondermeldungOSSMandantNiederlWarenlByIdsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadSondermeldungOSSMandantNiederlWarenlByIds);
            }
            if ((this.onLoadSondermeldungOSSMandantNiederlWarenlByIdsCompletedDelegate == null)) {
                this.onLoadSondermeldungOSSMandantNiederlWarenlByIdsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadSondermeldungOSSMandantNiederlWarenlByIdsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadSondermeldungOSSMandantNiederlWarenlByIdsDelegate, new object[] {
                        ossNiederlWarenIds}, this.onEndLoadSondermeldungOSSMandantNiederlWarenlByIdsDelegate, this.onLoadSondermeldungOSSMandantNiederlWarenlByIdsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Checks a foreign VAT id number for a client and a person id. The call returns a bool and
        /// also fills box through an out parameter, so the caller gets two results from one service
        /// call.
        /// </summary>
        public bool PruefenUStIdNummerAuslaendisch(out TransportBox box, long mandantId, string idNummer, long idNummerPersonId) {
            return base.Channel.PruefenUStIdNummerAuslaendisch(out box, mandantId, idNummer, idNummerPersonId);
        }
        
        /// <summary>
        /// The Begin half takes only the three input values, because the out parameter cannot be
        /// supplied before the reply exists.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPruefenUStIdNummerAuslaendisch(long mandantId, string idNummer, long idNummerPersonId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPruefenUStIdNummerAuslaendisch(mandantId, idNummer, idNummerPersonId, callback, asyncState);
        }
        
        /// <summary>
        /// The out box is filled only here, when the reply is collected, together with the bool
        /// result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndPruefenUStIdNummerAuslaendisch(out TransportBox box, System.IAsyncResult result) {
            return base.Channel.EndPruefenUStIdNummerAuslaendisch(out box, result);
        }
        
        /// <summary>
        /// Three values are unpacked in the order mandantId, idNummer, idNummerPersonId, matching
        /// the array built in PruefenUStIdNummerAuslaendischAsync.
        /// </summary>
        private System.IAsyncResult OnBeginPruefenUStIdNummerAuslaendisch(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            // A null idNummer casts to string without error. Whatever value the caller passed is
            // sent as it is.
            string idNummer = ((string)(inValues[1]));
            long idNummerPersonId = ((long)(inValues[2]));
            return this.BeginPruefenUStIdNummerAuslaendisch(mandantId, idNummer, idNummerPersonId, callback, asyncState);
        }
        
        private object[] OnEndPruefenUStIdNummerAuslaendisch(System.IAsyncResult result) {
            // Starts box at TransportBox's default value; End then overwrites it through its out
            // parameter.
            TransportBox box = this.GetDefaultValueForInitialization<TransportBox>();
            bool retVal = this.EndPruefenUStIdNummerAuslaendisch(out box, result);
            // The order is box at index 0 and the bool at index 1.
            // PruefenUStIdNummerAuslaendischCompletedEventArgs receives this array as e.Results,
            // so swapping the two entries changes what it finds at each index.
            return new object[] {
                    box,
                    retVal};
        }
        
        /// <summary>
        /// Raises PruefenUStIdNummerAuslaendischCompleted on the captured context, and only when a
        /// handler exists.
        /// </summary>
        private void OnPruefenUStIdNummerAuslaendischCompleted(object state) {
            if ((this.PruefenUStIdNummerAuslaendischCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.PruefenUStIdNummerAuslaendischCompleted(this, new PruefenUStIdNummerAuslaendischCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same as the four-argument overload with a null userState.
        /// </summary>
        public void PruefenUStIdNummerAuslaendischAsync(long mandantId, string idNummer, long idNummerPersonId) {
            this.PruefenUStIdNummerAuslaendischAsync(mandantId, idNummer, idNummerPersonId, null);
        }
        
        /// <summary>
        /// Lazily creates the three delegates for the check, then starts it. The bool and the box
        /// both arrive later through the Completed event.
        /// </summary>
        public void PruefenUStIdNummerAuslaendischAsync(long mandantId, string idNummer, long idNummerPersonId, object userState) {
            if ((this.onBeginPruefenUStIdNummerAuslaendischDelegate == null)) {
                this.onBeginPruefenUStIdNummerAuslaendischDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginPruefenUStIdNummerAuslaendisch);
            }
            if ((this.onEndPruefenUStIdNummerAuslaendischDelegate == null)) {
                this.onEndPruefenUStIdNummerAuslaendischDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndPruefenUStIdNummerAuslaendisch);
            }
            if ((this.onPruefenUStIdNummerAuslaendischCompletedDelegate == null)) {
                this.onPruefenUStIdNummerAuslaendischCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPruefenUStIdNummerAuslaendischCompleted);
            }
            // The three boxed values must stay in the order OnBeginPruefenUStIdNummerAuslaendisch
            // reads them: two longs at indices 0 and 2, and the string at index 1.
            base.InvokeAsync(this.onBeginPruefenUStIdNummerAuslaendischDelegate, new object[] {
                        mandantId,
                        idNummer,
                        idNummerPersonId}, this.onEndPruefenUStIdNummerAuslaendischDelegate, this.onPruefenUStIdNummerAuslaendischCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Unlike the load methods, the booking ids travel inside a TransportBox rather than a
        /// long[]. The searchOnlyASAusloeser flag is sent unchanged.
        /// </summary>
        public TransportBox IsSteuerabgrenzungVerbund(TransportBox buchungIds, bool searchOnlyASAusloeser) {
            return base.Channel.IsSteuerabgrenzungVerbund(buchungIds, searchOnlyASAusloeser);
        }
        
        /// <summary>
        /// Starts the check without blocking. The two inputs are sent with the callback and
        /// asyncState.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsSteuerabgrenzungVerbund(TransportBox buchungIds, bool searchOnlyASAusloeser, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsSteuerabgrenzungVerbund(buchungIds, searchOnlyASAusloeser, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginIsSteuerabgrenzungVerbund.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndIsSteuerabgrenzungVerbund(System.IAsyncResult result) {
            return base.Channel.EndIsSteuerabgrenzungVerbund(result);
        }
        
        /// <summary>
        /// Index 0 is the TransportBox and index 1 the boxed bool, in the order used by
        /// IsSteuerabgrenzungVerbundAsync.
        /// </summary>
        private System.IAsyncResult OnBeginIsSteuerabgrenzungVerbund(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchungIds = ((TransportBox)(inValues[0]));
            bool searchOnlyASAusloeser = ((bool)(inValues[1]));
            return this.BeginIsSteuerabgrenzungVerbund(buchungIds, searchOnlyASAusloeser, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single TransportBox result at index 0.
        /// </summary>
        private object[] OnEndIsSteuerabgrenzungVerbund(System.IAsyncResult result) {
            TransportBox retVal = this.EndIsSteuerabgrenzungVerbund(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises IsSteuerabgrenzungVerbundCompleted through the captured context, and only when a
        /// handler is attached.
        /// </summary>
        private void OnIsSteuerabgrenzungVerbundCompleted(object state) {
            if ((this.IsSteuerabgrenzungVerbundCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsSteuerabgrenzungVerbundCompleted(this, new IsSteuerabgrenzungVerbundCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Uses a null userState.
        /// </summary>
        public void IsSteuerabgrenzungVerbundAsync(TransportBox buchungIds, bool searchOnlyASAusloeser) {
            this.IsSteuerabgrenzungVerbundAsync(buchungIds, searchOnlyASAusloeser, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and starts the call through InvokeAsync.
        /// </summary>
        public void IsSteuerabgrenzungVerbundAsync(TransportBox buchungIds, bool searchOnlyASAusloeser, object userState) {
            if ((this.onBeginIsSteuerabgrenzungVerbundDelegate == null)) {
                this.onBeginIsSteuerabgrenzungVerbundDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginIsSteuerabgrenzungVerbund);
            }
            if ((this.onEndIsSteuerabgrenzungVerbundDelegate == null)) {
                this.onEndIsSteuerabgrenzungVerbundDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndIsSteuerabgrenzungVerbund);
            }
            if ((this.onIsSteuerabgrenzungVerbundCompletedDelegate == null)) {
                this.onIsSteuerabgrenzungVerbundCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsSteuerabgrenzungVerbundCompleted);
            }
            base.InvokeAsync(this.onBeginIsSteuerabgrenzungVerbundDelegate, new object[] {
                        buchungIds,
                        searchOnlyASAusloeser}, this.onEndIsSteuerabgrenzungVerbundDelegate, this.onIsSteuerabgrenzungVerbundCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns a bool and fills hauptAndSplitts through an out parameter from a single booking
        /// passed as a TransportBox.
        /// </summary>
        public bool IsSplittVerbund(out TransportBox hauptAndSplitts, TransportBox buchung) {
            return base.Channel.IsSplittVerbund(out hauptAndSplitts, buchung);
        }
        
        /// <summary>
        /// Begin sends only the booking. The out value cannot exist until End.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsSplittVerbund(TransportBox buchung, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsSplittVerbund(buchung, callback, asyncState);
        }
        
        /// <summary>
        /// Delivers both results of the call: the bool as the return value and the out
        /// TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsSplittVerbund(out TransportBox hauptAndSplitts, System.IAsyncResult result) {
            return base.Channel.EndIsSplittVerbund(out hauptAndSplitts, result);
        }
        
        /// <summary>
        /// Reads the booking from index 0.
        /// </summary>
        private System.IAsyncResult OnBeginIsSplittVerbund(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchung = ((TransportBox)(inValues[0]));
            return this.BeginIsSplittVerbund(buchung, callback, asyncState);
        }
        
        private object[] OnEndIsSplittVerbund(System.IAsyncResult result) {
            // Starts hauptAndSplitts at the type's default; End assigns it through the out
            // parameter.
            TransportBox hauptAndSplitts = this.GetDefaultValueForInitialization<TransportBox>();
            bool retVal = this.EndIsSplittVerbund(out hauptAndSplitts, result);
            // Order is hauptAndSplitts at index 0 and the bool at index 1, the same layout as for
            // PruefenUStIdNummerAuslaendisch.
            return new object[] {
                    hauptAndSplitts,
                    retVal};
        }
        
        /// <summary>
        /// Raises IsSplittVerbundCompleted on the captured context; without a handler, both results
        /// are dropped.
        /// </summary>
        private void OnIsSplittVerbundCompleted(object state) {
            if ((this.IsSplittVerbundCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsSplittVerbundCompleted(this, new IsSplittVerbundCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Uses a null userState.
        /// </summary>
        public void IsSplittVerbundAsync(TransportBox buchung) {
            this.IsSplittVerbundAsync(buchung, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and starts the call. Results arrive only through
        /// IsSplittVerbundCompleted.
        /// </summary>
        public void IsSplittVerbundAsync(TransportBox buchung, object userState) {
            if ((this.onBeginIsSplittVerbundDelegate == null)) {
                this.onBeginIsSplittVerbundDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginIsSplittVerbund);
            }
            if ((this.onEndIsSplittVerbundDelegate == null)) {
                this.onEndIsSplittVerbundDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndIsSplittVerbund);
            }
            if ((this.onIsSplittVerbundCompletedDelegate == null)) {
                this.onIsSplittVerbundCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsSplittVerbundCompleted);
            }
            base.InvokeAsync(this.onBeginIsSplittVerbundDelegate, new object[] {
                        buchung}, this.onEndIsSplittVerbundDelegate, this.onIsSplittVerbundCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes a client id, a fiscal-year id, two enum values and the booking ids in a
        /// TransportBox. Parameter order is mandantId, wirtschaftsjahrId, typ, betragTyp,
        /// buchungIds.
        /// </summary>
        public TransportBox IsSplittVerbundSimple(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds) {
            return base.Channel.IsSplittVerbundSimple(mandantId, wirtschaftsjahrId, typ, betragTyp, buchungIds);
        }
        
        /// <summary>
        /// Sends the same five inputs as the synchronous method, plus the callback and asyncState.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsSplittVerbundSimple(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsSplittVerbundSimple(mandantId, wirtschaftsjahrId, typ, betragTyp, buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginIsSplittVerbundSimple.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndIsSplittVerbundSimple(System.IAsyncResult result) {
            return base.Channel.EndIsSplittVerbundSimple(result);
        }
        
        /// <summary>
        /// Five values are unpacked. Here wirtschaftsjahrId is at index 1 and typ at index 2, the
        /// reverse of ReOrderBuchungenListRange. Copying one unpacking into the other would fail
        /// the casts, because a boxed long cannot be unboxed as an enum.
        /// </summary>
        private System.IAsyncResult OnBeginIsSplittVerbundSimple(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[2]));
            Vallalia.BuchungswertKennzeichen betragTyp = ((Vallalia.BuchungswertKennzeichen)(inValues[3]));
            TransportBox buchungIds = ((TransportBox)(inValues[4]));
            return this.BeginIsSplittVerbundSimple(mandantId, wirtschaftsjahrId, typ, betragTyp, buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Single TransportBox result at index 0.
        /// </summary>
        private object[] OnEndIsSplittVerbundSimple(System.IAsyncResult result) {
            TransportBox retVal = this.EndIsSplittVerbundSimple(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises IsSplittVerbundSimpleCompleted through the captured context, and only when
        /// subscribed.
        /// </summary>
        private void OnIsSplittVerbundSimpleCompleted(object state) {
            if ((this.IsSplittVerbundSimpleCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsSplittVerbundSimpleCompleted(this, new IsSplittVerbundSimpleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Uses a null userState.
        /// </summary>
        public void IsSplittVerbundSimpleAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds) {
            this.IsSplittVerbundSimpleAsync(mandantId, wirtschaftsjahrId, typ, betragTyp, buchungIds, null);
        }
        
        /// <summary>
        /// Caches the three delegates on first use and starts the call.
        /// </summary>
        public void IsSplittVerbundSimpleAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds, object userState) {
            if ((this.onBeginIsSplittVerbundSimpleDelegate == null)) {
                this.onBeginIsSplittVerbundSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginIsSplittVerbundSimple);
            }
            if ((this.onEndIsSplittVerbundSimpleDelegate == null)) {
                this.onEndIsSplittVerbundSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndIsSplittVerbundSimple);
            }
            if ((this.onIsSplittVerbundSimpleCompletedDelegate == null)) {
                this.onIsSplittVerbundSimpleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsSplittVerbundSimpleCompleted);
            }
            // Element order here must match the indices 0 to 4 read in
            // OnBeginIsSplittVerbundSimple.
            base.InvokeAsync(this.onBeginIsSplittVerbundSimpleDelegate, new object[] {
                        mandantId,
                        wirtschaftsjahrId,
                        typ,
                        betragTyp,
                        buchungIds}, this.onEndIsSplittVerbundSimpleDelegate, this.onIsSplittVerbundSimpleCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns nothing; the call blocks until the channel reports completion or throws a fault.
        /// Its parameter order puts typ before wirtschaftsjahrId, unlike IsSplittVerbundSimple.
        /// </summary>
        public void ReOrderBuchungenListRange(long mandantId, Vallalia.BuchungBilanzTypen typ, long wirtschaftsjahrId, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds) {
            base.Channel.ReOrderBuchungenListRange(mandantId, typ, wirtschaftsjahrId, betragTyp, buchungIds);
        }
        
        /// <summary>
        /// Begin half of the reorder, sending the five inputs in the synchronous method's order.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginReOrderBuchungenListRange(long mandantId, Vallalia.BuchungBilanzTypen typ, long wirtschaftsjahrId, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginReOrderBuchungenListRange(mandantId, typ, wirtschaftsjahrId, betragTyp, buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Returns no value. Calling it still matters, because service faults from the reorder are
        /// thrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndReOrderBuchungenListRange(System.IAsyncResult result) {
            base.Channel.EndReOrderBuchungenListRange(result);
        }
        
        /// <summary>
        /// Reads typ from index 1 and wirtschaftsjahrId from index 2, as
        /// ReOrderBuchungenListRangeAsync packs them.
        /// </summary>
        private System.IAsyncResult OnBeginReOrderBuchungenListRange(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[1]));
            long wirtschaftsjahrId = ((long)(inValues[2]));
            Vallalia.BuchungswertKennzeichen betragTyp = ((Vallalia.BuchungswertKennzeichen)(inValues[3]));
            TransportBox buchungIds = ((TransportBox)(inValues[4]));
            return this.BeginReOrderBuchungenListRange(mandantId, typ, wirtschaftsjahrId, betragTyp, buchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Nothing comes back to pack, so the result array is null. Completion and errors still
        /// reach the handler.
        /// </summary>
        private object[] OnEndReOrderBuchungenListRange(System.IAsyncResult result) {
            this.EndReOrderBuchungenListRange(result);
            return null;
        }
        
        /// <summary>
        /// Raises ReOrderBuchungenListRangeCompleted on the captured context, and only when a
        /// handler is attached.
        /// </summary>
        private void OnReOrderBuchungenListRangeCompleted(object state) {
            if ((this.ReOrderBuchungenListRangeCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs is used because there is no result. Handlers see
                // only Error, Cancelled and UserState.
                this.ReOrderBuchungenListRangeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Uses a null userState.
        /// </summary>
        public void ReOrderBuchungenListRangeAsync(long mandantId, Vallalia.BuchungBilanzTypen typ, long wirtschaftsjahrId, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds) {
            this.ReOrderBuchungenListRangeAsync(mandantId, typ, wirtschaftsjahrId, betragTyp, buchungIds, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and starts the reorder. The caller learns of success
        /// or failure only through ReOrderBuchungenListRangeCompleted.
        /// </summary>
        public void ReOrderBuchungenListRangeAsync(long mandantId, Vallalia.BuchungBilanzTypen typ, long wirtschaftsjahrId, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds, object userState) {
            if ((this.onBeginReOrderBuchungenListRangeDelegate == null)) {
                this.onBeginReOrderBuchungenListRangeDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginReOrderBuchungenListRange);
            }
            if ((this.onEndReOrderBuchungenListRangeDelegate == null)) {
                this.onEndReOrderBuchungenListRangeDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndReOrderBuchungenListRange);
            }
            if ((this.onReOrderBuchungenListRangeCompletedDelegate == null)) {
                this.onReOrderBuchungenListRangeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnReOrderBuchungenListRangeCompleted);
            }
            // The five boxed values must keep this order, which OnBeginReOrderBuchungenListRange
            // reads back by index.
            base.InvokeAsync(this.onBeginReOrderBuchungenListRangeDelegate, new object[] {
                        mandantId,
                        typ,
                        wirtschaftsjahrId,
                        betragTyp,
                        buchungIds}, this.onEndReOrderBuchungenListRangeDelegate, this.onReOrderBuchungenListRangeCompletedDelegate, userState);
        }
    }
}
