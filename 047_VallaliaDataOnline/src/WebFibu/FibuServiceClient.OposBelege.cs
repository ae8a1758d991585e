/*
 * A WCF client proxy for the IFibuService contract, built on ClientBase. Each operation is offered
 * in up to three call styles. A blocking method and a Begin/End pair forward straight to
 * base.Channel. An event-based XxxAsync method goes through ClientBase.InvokeAsync. For that path,
 * three delegates are created once per operation and kept in fields. OnBeginXxx unpacks the
 * object[] of arguments and starts the Begin call, OnEndXxx finishes it and packs the results into
 * an object[], and OnXxxCompleted wraps those results in typed event args and raises the
 * XxxCompleted event.
 */
namespace Vallalia.Data.Online.WebFibu {
    using System.ServiceModel;
    using System;
    using System.ComponentModel;
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>, Vallalia.Data.Online.WebFibu.IFibuService, Vallalia.Data.Online.IOnlineService
    {    
        /// <summary>
        /// Finishes a call started with BeginLoadReportFooters and returns the TransportBox from
        /// the service. If the call has not finished yet, this blocks until it has. A fault or
        /// communication error from the call is thrown here, not in Begin. EditorBrowsable Advanced
        /// only hides the member from default IntelliSense lists and does not change how it runs.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadReportFooters(System.IAsyncResult result) {
            return base.Channel.EndLoadReportFooters(result);
        }
        
        /// <summary>
        /// Called by ClientBase.InvokeAsync with the array that LoadReportFootersAsync built. Index
        /// 0 must hold the ReportTypes array, or the cast throws InvalidCastException. A null
        /// element casts to a null array and is passed through unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginLoadReportFooters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.ReportTypes[] types = ((Vallalia.ReportTypes[])(inValues[0]));
            return this.BeginLoadReportFooters(types, callback, asyncState);
        }

        /// <summary>
        /// Runs when the channel signals completion. The single return value is wrapped as element
        /// 0 of the array that InvokeAsync later hands to the completed callback as e.Results. An
        /// exception thrown by End is captured by InvokeAsync and delivered as e.Error instead of
        /// escaping here.
        /// </summary>
        private object[] OnEndLoadReportFooters(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadReportFooters(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// InvokeAsync posts this callback through the synchronization context that was current
        /// when the Async method was called, so handlers on a UI thread can touch controls
        /// directly. The state object is always the InvokeAsyncCompletedEventArgs that InvokeAsync
        /// builds. If no handler is attached when the call completes, the result, including any
        /// error, is discarded without notice.
        /// </summary>
        private void OnLoadReportFootersCompleted(object state) {
            if ((this.LoadReportFootersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportFootersCompleted(this, new LoadReportFootersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState. Completed handlers then cannot tell apart several overlapping
        /// LoadReportFooters calls made this way.
        /// </summary>
        public void LoadReportFootersAsync(Vallalia.ReportTypes[] types) {
            this.LoadReportFootersAsync(types, null);
        }

        /// <summary>
        /// The three delegates are created on first use and reused for every later call on this
        /// client instance. The null checks take no lock, so two threads calling at once may each
        /// create a delegate. Both bind the same instance method, so whichever is stored behaves
        /// identically.
        /// </summary>
        public void LoadReportFootersAsync(Vallalia.ReportTypes[] types, object userState) {
            if ((this.onBeginLoadReportFootersDelegate == null)) {
                this.onBeginLoadReportFootersDelegate = new BeginOperationDelegate(this.OnBeginLoadReportFooters);
            }
            if ((this.onEndLoadReportFootersDelegate == null)) {
                this.onEndLoadReportFootersDelegate = new EndOperationDelegate(this.OnEndLoadReportFooters);
            }
            if ((this.onLoadReportFootersCompletedDelegate == null)) {
                this.onLoadReportFootersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportFootersCompleted);
            }
            // The argument array built here is the inValues that OnBeginLoadReportFooters reads.
            // Its order must stay in step with the indices used there. userState travels to
            // e.UserState in the completed handler.
            base.InvokeAsync(this.onBeginLoadReportFootersDelegate, new object[] {
                        types}, this.onEndLoadReportFootersDelegate, this.onLoadReportFootersCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks the calling thread until the service replies or the binding timeout raises an
        /// exception. The int array comes back exactly as the channel deserialized it.
        /// </summary>
        public int[] LoadMandantIABJahre(long mandantId) {
            return base.Channel.LoadMandantIABJahre(mandantId);
        }
        
        /// <summary>
        /// Starts the call without blocking and returns the IAsyncResult that must later be passed
        /// to EndLoadMandantIABJahre. The callback, if not null, runs when the reply arrives.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMandantIABJahre(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadMandantIABJahre(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the Begin call and returns its int array. Service faults surface as exceptions
        /// here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int[] EndLoadMandantIABJahre(System.IAsyncResult result) {
            return base.Channel.EndLoadMandantIABJahre(result);
        }
        
        /// <summary>
        /// Unboxing requires the exact type: the element must be a boxed long. A boxed int, such as
        /// 5 instead of 5L, would throw InvalidCastException. LoadMandantIABJahreAsync guarantees a
        /// long because its parameter is typed long.
        /// </summary>
        private System.IAsyncResult OnBeginLoadMandantIABJahre(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginLoadMandantIABJahre(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the int array as the single element of the result array that InvokeAsync stores in
        /// e.Results.
        /// </summary>
        private object[] OnEndLoadMandantIABJahre(System.IAsyncResult result) {
            int[] retVal = this.EndLoadMandantIABJahre(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Translates the generic completion arguments into LoadMandantIABJahreCompletedEventArgs,
        /// copying results, error, cancel flag and user state. The event is raised only when at
        /// least one handler is attached.
        /// </summary>
        private void OnLoadMandantIABJahreCompleted(object state) {
            if ((this.LoadMandantIABJahreCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadMandantIABJahreCompleted(this, new LoadMandantIABJahreCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with no user state, so e.UserState will be null in the completed
        /// handler.
        /// </summary>
        public void LoadMandantIABJahreAsync(long mandantId) {
            this.LoadMandantIABJahreAsync(mandantId, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the begin, end and completed delegates for this operation,
        /// then hands the boxed mandantId to InvokeAsync. Each call starts an independent request.
        /// Overlapping calls are allowed and are distinguished only by userState.
        /// </summary>
        public void LoadMandantIABJahreAsync(long mandantId, object userState) {
            if ((this.onBeginLoadMandantIABJahreDelegate == null)) {
                this.onBeginLoadMandantIABJahreDelegate = new BeginOperationDelegate(this.OnBeginLoadMandantIABJahre);
            }
            if ((this.onEndLoadMandantIABJahreDelegate == null)) {
                this.onEndLoadMandantIABJahreDelegate = new EndOperationDelegate(this.OnEndLoadMandantIABJahre);
            }
            if ((this.onLoadMandantIABJahreCompletedDelegate == null)) {
                this.onLoadMandantIABJahreCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMandantIABJahreCompleted);
            }
            base.InvokeAsync(this.onBeginLoadMandantIABJahreDelegate, new object[] {
                        mandantId}, this.onEndLoadMandantIABJahreDelegate, this.onLoadMandantIABJahreCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends both ids in a single blocking request and returns the TransportBox reply.
        /// </summary>
        public TransportBox LoadKostenstelle(long wirtschaftsjahrId, long kostenstellenId) {
            return base.Channel.LoadKostenstelle(wirtschaftsjahrId, kostenstellenId);
        }
        
        /// <summary>
        /// APM start for LoadKostenstelle. The IAsyncResult returned must be given to
        /// EndLoadKostenstelle to obtain the result or the error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKostenstelle(long wirtschaftsjahrId, long kostenstellenId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKostenstelle(wirtschaftsjahrId, kostenstellenId, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the Begin call finishes and returns its TransportBox. Exceptions from the
        /// call are rethrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadKostenstelle(System.IAsyncResult result) {
            return base.Channel.EndLoadKostenstelle(result);
        }
        
        /// <summary>
        /// Both arguments are longs. If the order in the array built by LoadKostenstelleAsync were
        /// swapped, the casts would still succeed and the ids would be silently exchanged. For
        /// example, {2024L, 7L} becomes wirtschaftsjahrId 2024 and kostenstellenId 7.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKostenstelle(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            long kostenstellenId = ((long)(inValues[1]));
            return this.BeginLoadKostenstelle(wirtschaftsjahrId, kostenstellenId, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the single TransportBox reply at index 0 of the results array for the completed
        /// callback.
        /// </summary>
        private object[] OnEndLoadKostenstelle(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadKostenstelle(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised through the captured synchronization context. Without subscribers the completed
        /// call leaves no trace.
        /// </summary>
        private void OnLoadKostenstelleCompleted(object state) {
            if ((this.LoadKostenstelleCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadKostenstelleCompleted(this, new LoadKostenstelleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void LoadKostenstelleAsync(long wirtschaftsjahrId, long kostenstellenId) {
            this.LoadKostenstelleAsync(wirtschaftsjahrId, kostenstellenId, null);
        }
        
        /// <summary>
        /// Sets up the cached delegates for this operation and queues the request. The array order
        /// below, wirtschaftsjahrId then kostenstellenId, is what OnBeginLoadKostenstelle relies
        /// on.
        /// </summary>
        public void LoadKostenstelleAsync(long wirtschaftsjahrId, long kostenstellenId, object userState) {
            if ((this.onBeginLoadKostenstelleDelegate == null)) {
                this.onBeginLoadKostenstelleDelegate = new BeginOperationDelegate(this.OnBeginLoadKostenstelle);
            }
            if ((this.onEndLoadKostenstelleDelegate == null)) {
                this.onEndLoadKostenstelleDelegate = new EndOperationDelegate(this.OnEndLoadKostenstelle);
            }
            if ((this.onLoadKostenstelleCompletedDelegate == null)) {
                this.onLoadKostenstelleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKostenstelleCompleted);
            }
            base.InvokeAsync(this.onBeginLoadKostenstelleDelegate, new object[] {
                        wirtschaftsjahrId,
                        kostenstellenId}, this.onEndLoadKostenstelleDelegate, this.onLoadKostenstelleCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call with four inputs. stichtag is sent as a DateTime, and its Kind is carried
        /// by the serializer as usual for DataContract DateTime values. The bool selects between
        /// two date modes on the service side, which this client passes through untouched.
        /// </summary>
        public TransportBox LoadKamData(long wirtschaftsjahrId, System.DateTime stichtag, long kontoId, bool buchungsDatumStattValutaDatum) {
            return base.Channel.LoadKamData(wirtschaftsjahrId, stichtag, kontoId, buchungsDatumStattValutaDatum);
        }
        
        /// <summary>
        /// Starts LoadKamData asynchronously with the same four inputs plus the APM callback and
        /// state. Pair it with EndLoadKamData.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKamData(long wirtschaftsjahrId, System.DateTime stichtag, long kontoId, bool buchungsDatumStattValutaDatum, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKamData(wirtschaftsjahrId, stichtag, kontoId, buchungsDatumStattValutaDatum, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a LoadKamData Begin call, blocking if needed, and returns the service's
        /// TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadKamData(System.IAsyncResult result) {
            return base.Channel.EndLoadKamData(result);
        }
        
        /// <summary>
        /// Reads four positional values. Index 0 and index 2 are both long, so only their position
        /// distinguishes year id from account id. Index 1 must be a boxed DateTime and index 3 a
        /// boxed bool, or unboxing throws.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKamData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            long kontoId = ((long)(inValues[2]));
            bool buchungsDatumStattValutaDatum = ((bool)(inValues[3]));
            return this.BeginLoadKamData(wirtschaftsjahrId, stichtag, kontoId, buchungsDatumStattValutaDatum, callback, asyncState);
        }
        
        /// <summary>
        /// Places the TransportBox reply at index 0 of the result array given to InvokeAsync.
        /// </summary>
        private object[] OnEndLoadKamData(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadKamData(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the InvokeAsync completion state into LoadKamDataCompletedEventArgs and raises
        /// the event on the captured context if anyone listens.
        /// </summary>
        private void OnLoadKamDataCompleted(object state) {
            if ((this.LoadKamDataCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadKamDataCompleted(this, new LoadKamDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload without user state, leaving e.UserState null.
        /// </summary>
        public void LoadKamDataAsync(long wirtschaftsjahrId, System.DateTime stichtag, long kontoId, bool buchungsDatumStattValutaDatum) {
            this.LoadKamDataAsync(wirtschaftsjahrId, stichtag, kontoId, buchungsDatumStattValutaDatum, null);
        }
        
        /// <summary>
        /// Creates each of the three delegates only if its field is still null, then hands
        /// InvokeAsync the four arguments. The order must match OnBeginLoadKamData: year id,
        /// stichtag, account id, flag.
        /// </summary>
        public void LoadKamDataAsync(long wirtschaftsjahrId, System.DateTime stichtag, long kontoId, bool buchungsDatumStattValutaDatum, object userState) {
            if ((this.onBeginLoadKamDataDelegate == null)) {
                this.onBeginLoadKamDataDelegate = new BeginOperationDelegate(this.OnBeginLoadKamData);
            }
            if ((this.onEndLoadKamDataDelegate == null)) {
                this.onEndLoadKamDataDelegate = new EndOperationDelegate(this.OnEndLoadKamData);
            }
            if ((this.onLoadKamDataCompletedDelegate == null)) {
                this.onLoadKamDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKamDataCompleted);
            }
            // The DateTime and bool are boxed into the object array here and unboxed again in
            // OnBeginLoadKamData.
            base.InvokeAsync(this.onBeginLoadKamDataDelegate, new object[] {
                        wirtschaftsjahrId,
                        stichtag,
                        kontoId,
                        buchungsDatumStattValutaDatum}, this.onEndLoadKamDataDelegate, this.onLoadKamDataCompletedDelegate, userState);
        }

        /// <summary>
        /// The ids travel inside a TransportBox rather than as a typed array. Whatever that box
        /// holds is sent as is, and the reply is another TransportBox.
        /// </summary>
        public TransportBox LoadOposBelegeByZahlungsplanIds(long wirtschaftsjahrId, TransportBox oposZahlungsPlanIds) {
            return base.Channel.LoadOposBelegeByZahlungsplanIds(wirtschaftsjahrId, oposZahlungsPlanIds);
        }
        
        /// <summary>
        /// APM start for this lookup. Keep the IAsyncResult for EndLoadOposBelegeByZahlungsplanIds.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadOposBelegeByZahlungsplanIds(long wirtschaftsjahrId, TransportBox oposZahlungsPlanIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadOposBelegeByZahlungsplanIds(wirtschaftsjahrId, oposZahlungsPlanIds, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the lookup and returns the reply box. Errors from the call are thrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadOposBelegeByZahlungsplanIds(System.IAsyncResult result) {
            return base.Channel.EndLoadOposBelegeByZahlungsplanIds(result);
        }
        
        /// <summary>
        /// The cast at index 1 is a reference conversion. A null element passes through as a null
        /// TransportBox, while any other type throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginLoadOposBelegeByZahlungsplanIds(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            TransportBox oposZahlungsPlanIds = ((TransportBox)(inValues[1]));
            return this.BeginLoadOposBelegeByZahlungsplanIds(wirtschaftsjahrId, oposZahlungsPlanIds, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the reply box as element 0 of the results array.
        /// </summary>
        private object[] OnEndLoadOposBelegeByZahlungsplanIds(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadOposBelegeByZahlungsplanIds(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadOposBelegeByZahlungsplanIdsCompleted with the copied results, error, cancel
        /// flag and user state, but only if a handler is attached.
        /// </summary>
        private void OnLoadOposBelegeByZahlungsplanIdsCompleted(object state) {
            if ((this.LoadOposBelegeByZahlungsplanIdsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadOposBelegeByZahlungsplanIdsCompleted(this, new LoadOposBelegeByZahlungsplanIdsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void LoadOposBelegeByZahlungsplanIdsAsync(long wirtschaftsjahrId, TransportBox oposZahlungsPlanIds) {
            this.LoadOposBelegeByZahlungsplanIdsAsync(wirtschaftsjahrId, oposZahlungsPlanIds, null);
        }
        
        /// <summary>
        /// The TransportBox reference is stored in the argument array and read back in
        /// OnBeginLoadOposBelegeByZahlungsplanIds. If the caller changes the box before the request
        /// is sent, the changed contents may be what goes out.
        /// </summary>
        public void LoadOposBelegeByZahlungsplanIdsAsync(long wirtschaftsjahrId, TransportBox oposZahlungsPlanIds, object userState) {
            if ((this.onBeginLoadOposBelegeByZahlungsplanIdsDelegate == null)) {
                this.onBeginLoadOposBelegeByZahlungsplanIdsDelegate = new BeginOperationDelegate(this.OnBeginLoadOposBelegeByZahlungsplanIds);
            }
            if ((this.onEndLoadOposBelegeByZahlungsplanIdsDelegate == null)) {
                this.onEndLoadOposBelegeByZahlungsplanIdsDelegate = new EndOperationDelegate(this.OnEndLoadOposBelegeByZahlungsplanIds);
            }
            if ((this.onLoadOposBelegeByZahlungsplanIdsCompletedDelegate == null)) {
                this.onLoadOposBelegeByZahlungsplanIdsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadOposBelegeByZahlungsplanIdsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadOposBelegeByZahlungsplanIdsDelegate, new object[] {
                        wirtschaftsjahrId,
                        oposZahlungsPlanIds}, this.onEndLoadOposBelegeByZahlungsplanIdsDelegate, this.onLoadOposBelegeByZahlungsplanIdsCompletedDelegate, userState);
        }

        /// <summary>
        /// Single-argument blocking call keyed only by the year id. It returns the service's
        /// TransportBox.
        /// </summary>
        public TransportBox LoadOffeneOposBelege(long wirtschaftsjahrId) {
            return base.Channel.LoadOffeneOposBelege(wirtschaftsjahrId);
        }
        
        /// <summary>
        /// Starts the same request asynchronously. Finish it with EndLoadOffeneOposBelege.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadOffeneOposBelege(long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadOffeneOposBelege(wirtschaftsjahrId, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the asynchronous request and returns its box, throwing any service fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadOffeneOposBelege(System.IAsyncResult result) {
            return base.Channel.EndLoadOffeneOposBelege(result);
        }
        
        /// <summary>
        /// Index 0 must be a boxed long, which LoadOffeneOposBelegeAsync ensures through its typed
        /// parameter.
        /// </summary>
        private System.IAsyncResult OnBeginLoadOffeneOposBelege(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            return this.BeginLoadOffeneOposBelege(wirtschaftsjahrId, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the reply at index 0 for the completed event.
        /// </summary>
        private object[] OnEndLoadOffeneOposBelege(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadOffeneOposBelege(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the outcome through LoadOffeneOposBelegeCompleted on the captured context.
        /// Nothing happens without subscribers.
        /// </summary>
        private void OnLoadOffeneOposBelegeCompleted(object state) {
            if ((this.LoadOffeneOposBelegeCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadOffeneOposBelegeCompleted(this, new LoadOffeneOposBelegeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null userState.
        /// </summary>
        public void LoadOffeneOposBelegeAsync(long wirtschaftsjahrId) {
            this.LoadOffeneOposBelegeAsync(wirtschaftsjahrId, null);
        }
        
        /// <summary>
        /// Lazily caches the delegates, then queues the call with the single year id.
        /// </summary>
        public void LoadOffeneOposBelegeAsync(long wirtschaftsjahrId, object userState) {
            if ((this.onBeginLoadOffeneOposBelegeDelegate == null)) {
                this.onBeginLoadOffeneOposBelegeDelegate = new BeginOperationDelegate(this.OnBeginLoadOffeneOposBelege);
            }
            if ((this.onEndLoadOffeneOposBelegeDelegate == null)) {
                this.onEndLoadOffeneOposBelegeDelegate = new EndOperationDelegate(this.OnEndLoadOffeneOposBelege);
            }
            if ((this.onLoadOffeneOposBelegeCompletedDelegate == null)) {
                this.onLoadOffeneOposBelegeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadOffeneOposBelegeCompleted);
            }
            base.InvokeAsync(this.onBeginLoadOffeneOposBelegeDelegate, new object[] {
                        wirtschaftsjahrId}, this.onEndLoadOffeneOposBelegeDelegate, this.onLoadOffeneOposBelegeCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking fetch keyed by the year id that returns a TransportBox.
        /// </summary>
        public TransportBox LoadMandantSettings(long wirtschaftsjahrId)
        {
            return base.Channel.LoadMandantSettings(wirtschaftsjahrId);
        }

        /// <summary>
        /// APM start. The returned IAsyncResult is required by EndLoadMandantSettings.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMandantSettings(long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadMandantSettings(wirtschaftsjahrId, callback, asyncState);
        }

        /// <summary>
        /// Blocks until done and returns the box. Faults are rethrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadMandantSettings(System.IAsyncResult result)
        {
            return base.Channel.EndLoadMandantSettings(result);
        }

        /// <summary>
        /// Unboxes the year id from position 0 of the array built in LoadMandantSettingsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadMandantSettings(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            return this.BeginLoadMandantSettings(wirtschaftsjahrId, callback, asyncState);
        }

        /// <summary>
        /// Wraps the single reply at index 0 of the results array.
        /// </summary>
        private object[] OnEndLoadMandantSettings(System.IAsyncResult result)
        {
            TransportBox retVal = this.EndLoadMandantSettings(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Builds LoadMandantSettingsCompletedEventArgs from the InvokeAsync state and raises the
        /// event if at least one handler is attached.
        /// </summary>
        private void OnLoadMandantSettingsCompleted(object state)
        {
            if ((this.LoadMandantSettingsCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadMandantSettingsCompleted(this, new LoadMandantSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void LoadMandantSettingsAsync(long wirtschaftsjahrId)
        {
            this.LoadMandantSettingsAsync(wirtschaftsjahrId, null);
        }

        /// <summary>
        /// Same lazy delegate setup as the other Async methods. Each field is filled at most once
        /// per client unless two threads race on the first call.
        /// </summary>
        public void LoadMandantSettingsAsync(long wirtschaftsjahrId, object userState)
        {
            if ((this.onBeginLoadMandantSettingsDelegate == null))
            {
                this.onBeginLoadMandantSettingsDelegate = new BeginOperationDelegate(this.OnBeginLoadMandantSettings);
            }
            if ((this.onEndLoadMandantSettingsDelegate == null))
            {
                this.onEndLoadMandantSettingsDelegate = new EndOperationDelegate(this.OnEndLoadMandantSettings);
            }
            if ((this.onLoadMandantSettingsCompletedDelegate == null))
            {
                this.onLoadMandantSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMandantSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadMandantSettingsDelegate, new object[] {
                        wirtschaftsjahrId}, this.onEndLoadMandantSettingsDelegate, this.onLoadMandantSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the decimal amount unchanged, with no rounding on this side, along with the year
        /// id.
        /// </summary>
        public TransportBox FindOposBelegByBetrag(long wirtschaftsjahrId, decimal betrag) {
            return base.Channel.FindOposBelegByBetrag(wirtschaftsjahrId, betrag);
        }
        
        /// <summary>
        /// Asynchronous start of the amount lookup. Pair it with EndFindOposBelegByBetrag.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginFindOposBelegByBetrag(long wirtschaftsjahrId, decimal betrag, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFindOposBelegByBetrag(wirtschaftsjahrId, betrag, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the lookup and returns the reply box, throwing any fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndFindOposBelegByBetrag(System.IAsyncResult result) {
            return base.Channel.EndFindOposBelegByBetrag(result);
        }
        
        /// <summary>
        /// Index 1 must be a boxed decimal. A boxed double such as 12.5 instead of 12.5m would
        /// throw on unboxing, but FindOposBelegByBetragAsync's typed parameter always stores a
        /// decimal.
        /// </summary>
        private System.IAsyncResult OnBeginFindOposBelegByBetrag(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            decimal betrag = ((decimal)(inValues[1]));
            return this.BeginFindOposBelegByBetrag(wirtschaftsjahrId, betrag, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the reply as the only element of the results array.
        /// </summary>
        private object[] OnEndFindOposBelegByBetrag(System.IAsyncResult result) {
            TransportBox retVal = this.EndFindOposBelegByBetrag(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises FindOposBelegByBetragCompleted on the captured context when someone is
        /// subscribed.
        /// </summary>
        private void OnFindOposBelegByBetragCompleted(object state) {
            if ((this.FindOposBelegByBetragCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.FindOposBelegByBetragCompleted(this, new FindOposBelegByBetragCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void FindOposBelegByBetragAsync(long wirtschaftsjahrId, decimal betrag) {
            this.FindOposBelegByBetragAsync(wirtschaftsjahrId, betrag, null);
        }
        
        /// <summary>
        /// Caches the delegates and queues the request with year id at index 0 and amount at index
        /// 1.
        /// </summary>
        public void FindOposBelegByBetragAsync(long wirtschaftsjahrId, decimal betrag, object userState) {
            if ((this.onBeginFindOposBelegByBetragDelegate == null)) {
                this.onBeginFindOposBelegByBetragDelegate = new BeginOperationDelegate(this.OnBeginFindOposBelegByBetrag);
            }
            if ((this.onEndFindOposBelegByBetragDelegate == null)) {
                this.onEndFindOposBelegByBetragDelegate = new EndOperationDelegate(this.OnEndFindOposBelegByBetrag);
            }
            if ((this.onFindOposBelegByBetragCompletedDelegate == null)) {
                this.onFindOposBelegByBetragCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFindOposBelegByBetragCompleted);
            }
            base.InvokeAsync(this.onBeginFindOposBelegByBetragDelegate, new object[] {
                        wirtschaftsjahrId,
                        betrag}, this.onEndFindOposBelegByBetragDelegate, this.onFindOposBelegByBetragCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends the account ids packed in a TransportBox and blocks for the TransportBox reply.
        /// </summary>
        public TransportBox LoadNamedKonten(long wirtschaftsjahrId, TransportBox kontoIds)
        {
            return base.Channel.LoadNamedKonten(wirtschaftsjahrId, kontoIds);
        }

        /// <summary>
        /// APM start. Keep the IAsyncResult for EndLoadNamedKonten.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadNamedKonten(long wirtschaftsjahrId, TransportBox kontoIds, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadNamedKonten(wirtschaftsjahrId, kontoIds, callback, asyncState);
        }

        /// <summary>
        /// Finishes the call and returns its box, rethrowing faults.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadNamedKonten(System.IAsyncResult result)
        {
            return base.Channel.EndLoadNamedKonten(result);
        }

        /// <summary>
        /// Reads year id from index 0 and the TransportBox from index 1. A null box is passed on as
        /// null.
        /// </summary>
        private System.IAsyncResult OnBeginLoadNamedKonten(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            TransportBox kontoIds = ((TransportBox)(inValues[1]));
            return this.BeginLoadNamedKonten(wirtschaftsjahrId, kontoIds, callback, asyncState);
        }

        /// <summary>
        /// Packs the reply at index 0.
        /// </summary>
        private object[] OnEndLoadNamedKonten(System.IAsyncResult result)
        {
            TransportBox retVal = this.EndLoadNamedKonten(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises LoadNamedKontenCompleted with the copied completion data if a handler is
        /// attached.
        /// </summary>
        private void OnLoadNamedKontenCompleted(object state)
        {
            if ((this.LoadNamedKontenCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadNamedKontenCompleted(this, new LoadNamedKontenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void LoadNamedKontenAsync(long wirtschaftsjahrId, TransportBox kontoIds)
        {
            this.LoadNamedKontenAsync(wirtschaftsjahrId, kontoIds, null);
        }

        /// <summary>
        /// Lazily builds the three delegates and queues the request. The box reference is captured
        /// in the argument array, not copied.
        /// </summary>
        public void LoadNamedKontenAsync(long wirtschaftsjahrId, TransportBox kontoIds, object userState)
        {
            if ((this.onBeginLoadNamedKontenDelegate == null))
            {
                this.onBeginLoadNamedKontenDelegate = new BeginOperationDelegate(this.OnBeginLoadNamedKonten);
            }
            if ((this.onEndLoadNamedKontenDelegate == null))
            {
                this.onEndLoadNamedKontenDelegate = new EndOperationDelegate(this.OnEndLoadNamedKonten);
            }
            if ((this.onLoadNamedKontenCompletedDelegate == null))
            {
                this.onLoadNamedKontenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadNamedKontenCompleted);
            }
            base.InvokeAsync(this.onBeginLoadNamedKontenDelegate, new object[] {
                        wirtschaftsjahrId,
                        kontoIds}, this.onEndLoadNamedKontenDelegate, this.onLoadNamedKontenCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends umsatzKamBuchung with the year id and returns the service's TransportBox reply.
        /// Because the call blocks, a timeout surfaces as an exception after the request may
        /// already have reached the service.
        /// </summary>
        public TransportBox SaveUmsatz(long wirtschaftsjahrId, TransportBox umsatzKamBuchung) {
            return base.Channel.SaveUmsatz(wirtschaftsjahrId, umsatzKamBuchung);
        }
        
        /// <summary>
        /// Starts SaveUmsatz without blocking. The IAsyncResult must go to EndSaveUmsatz to learn
        /// the outcome.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveUmsatz(long wirtschaftsjahrId, TransportBox umsatzKamBuchung, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveUmsatz(wirtschaftsjahrId, umsatzKamBuchung, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and returns the reply box. An exception here does not show whether
        /// the service acted on the request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSaveUmsatz(System.IAsyncResult result) {
            return base.Channel.EndSaveUmsatz(result);
        }
        
        /// <summary>
        /// Index 0 is the boxed year id and index 1 the TransportBox, in the order SaveUmsatzAsync
        /// builds them.
        /// </summary>
        private System.IAsyncResult OnBeginSaveUmsatz(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            TransportBox umsatzKamBuchung = ((TransportBox)(inValues[1]));
            return this.BeginSaveUmsatz(wirtschaftsjahrId, umsatzKamBuchung, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the reply at index 0 for the completed event.
        /// </summary>
        private object[] OnEndSaveUmsatz(System.IAsyncResult result) {
            TransportBox retVal = this.EndSaveUmsatz(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SaveUmsatzCompleted via the captured context. If nobody is subscribed, even an
        /// error result goes unseen.
        /// </summary>
        private void OnSaveUmsatzCompleted(object state) {
            if ((this.SaveUmsatzCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveUmsatzCompleted(this, new SaveUmsatzCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void SaveUmsatzAsync(long wirtschaftsjahrId, TransportBox umsatzKamBuchung) {
            this.SaveUmsatzAsync(wirtschaftsjahrId, umsatzKamBuchung, null);
        }
        
        /// <summary>
        /// Same lazy delegate caching as the other operations, then queues year id and box for
        /// InvokeAsync.
        /// </summary>
        public void SaveUmsatzAsync(long wirtschaftsjahrId, TransportBox umsatzKamBuchung, object userState) {
            if ((this.onBeginSaveUmsatzDelegate == null)) {
                this.onBeginSaveUmsatzDelegate = new BeginOperationDelegate(this.OnBeginSaveUmsatz);
            }
            if ((this.onEndSaveUmsatzDelegate == null)) {
                this.onEndSaveUmsatzDelegate = new EndOperationDelegate(this.OnEndSaveUmsatz);
            }
            if ((this.onSaveUmsatzCompletedDelegate == null)) {
                this.onSaveUmsatzCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveUmsatzCompleted);
            }
            base.InvokeAsync(this.onBeginSaveUmsatzDelegate, new object[] {
                        wirtschaftsjahrId,
                        umsatzKamBuchung}, this.onEndSaveUmsatzDelegate, this.onSaveUmsatzCompletedDelegate, userState);
        }

        /// <summary>
        /// The only operation here with an out parameter. It returns a long count-like value, and
        /// the channel fills invalidKamDts from the reply before this method returns.
        /// </summary>
        public long OffeneKamBuchungen(out TransportBox invalidKamDts, long wirtschaftsjahrId, System.DateTime stichtag) {
            return base.Channel.OffeneKamBuchungen(out invalidKamDts, wirtschaftsjahrId, stichtag);
        }
        
        /// <summary>
        /// The Begin half takes only the inputs. The out TransportBox is not available until
        /// EndOffeneKamBuchungen runs.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginOffeneKamBuchungen(long wirtschaftsjahrId, System.DateTime stichtag, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginOffeneKamBuchungen(wirtschaftsjahrId, stichtag, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the long result and assigns the out box from the same reply. Both come from one
        /// completed call, so they belong together.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public long EndOffeneKamBuchungen(out TransportBox invalidKamDts, System.IAsyncResult result) {
            return base.Channel.EndOffeneKamBuchungen(out invalidKamDts, result);
        }
        
        /// <summary>
        /// Index 0 is the boxed year id and index 1 the boxed stichtag. Unlike the other
        /// operations, no Async method in this class builds this array.
        /// </summary>
        private System.IAsyncResult OnBeginOffeneKamBuchungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            return this.BeginOffeneKamBuchungen(wirtschaftsjahrId, stichtag, callback, asyncState);
        }
        
        /// <summary>
        /// GetDefaultValueForInitialization gives default(TransportBox), that is null, before End
        /// overwrites it. In the results array the out value comes first and the return value
        /// second. For example, a return of 3 with box B yields {B, 3L}, so readers must take the
        /// long from index 1, not index 0 as elsewhere.
        /// </summary>
        private object[] OnEndOffeneKamBuchungen(System.IAsyncResult result) {
            TransportBox invalidKamDts = this.GetDefaultValueForInitialization<TransportBox>();
            long retVal = this.EndOffeneKamBuchungen(out invalidKamDts, result);
            return new object[] {
                    invalidKamDts,
                    retVal};
        }
    }
}
