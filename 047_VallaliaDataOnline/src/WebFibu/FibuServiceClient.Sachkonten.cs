/*
 * Client-side proxy members that forward account-related requests to a remote service through the
 * channel owned by ClientBase. The requests cover personal accounts, ledger accounts, templates,
 * user names, client option strings and account loads by number and date range. Most operations
 * come in three forms: a blocking synchronous call, a Begin/End pair exposing the channel's
 * IAsyncResult pattern, and event-based Async overloads. An Async call packs its arguments into an
 * object array and passes it to ClientBase.InvokeAsync with three cached delegates. The private
 * OnBegin method unpacks the array by index and calls Begin, OnEnd wraps the reply in a
 * one-element array, and OnCompleted raises the matching Completed event. The delegate fields are
 * created on the first Async call of each operation and reused by every later call, so they are
 * state shared across calls.
 */
namespace Vallalia.Data.Online.WebFibu {
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        
        /// <summary>
        /// Starts the event-based call and returns at once; the outcome arrives only through the
        /// completion callback, never as a return value. The three delegate fields are built on the
        /// first call and reused afterwards. kreditor goes in the argument array as its only
        /// element, at index 0, and the begin delegate unpacks it from there. userState is handed
        /// back unchanged in the completion arguments, which lets a caller with several calls in
        /// flight tell them apart.
        /// </summary>
        public void CreateKreditorNumberAsync(TransportBox kreditor, object userState) {
            if ((this.onBeginCreateKreditorNumberDelegate == null)) {
                this.onBeginCreateKreditorNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginCreateKreditorNumber);
            }
            if ((this.onEndCreateKreditorNumberDelegate == null)) {
                this.onEndCreateKreditorNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndCreateKreditorNumber);
            }
            if ((this.onCreateKreditorNumberCompletedDelegate == null)) {
                this.onCreateKreditorNumberCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateKreditorNumberCompleted);
            }
            // InvokeAsync records the synchronization context current at this point and posts the
            // completion callback to it, so a call started on a UI thread completes on that
            // thread. On a thread with no context the callback runs on a pool thread. The argument
            // array, the two operation delegates and userState are passed together as one
            // operation.
            base.InvokeAsync(this.onBeginCreateKreditorNumberDelegate, new object[] {
                        kreditor}, this.onEndCreateKreditorNumberDelegate, this.onCreateKreditorNumberCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocks the calling thread until the service replies. Communication errors and service
        /// faults are thrown here directly to the caller, whereas the Async form never throws them
        /// and reports them only through the Error property of the completion event.
        /// </summary>
        public TransportBox GetPersonenkonto(long kontoId) {
            return base.Channel.GetPersonenkonto(kontoId);
        }
        
        /// <summary>
        /// Marked Advanced so editors hide it from completion lists by default; it stays public and
        /// callable. It returns immediately, and the IAsyncResult it hands back must be passed to
        /// EndGetPersonenkonto to obtain the TransportBox or the exception raised by the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPersonenkonto(long kontoId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPersonenkonto(kontoId, callback, asyncState);
        }
        
        /// <summary>
        /// If the operation has not finished yet, this blocks until it does. Any failure that
        /// happened during the call is thrown from here rather than from Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetPersonenkonto(System.IAsyncResult result) {
            return base.Channel.EndGetPersonenkonto(result);
        }
        
        /// <summary>
        /// inValues is the array built in GetPersonenkontoAsync, so index 0 must hold a boxed long.
        /// Unboxing requires the exact type: a boxed int at that index would throw
        /// InvalidCastException. The array's layout and the indexes read here must therefore change
        /// together.
        /// </summary>
        private System.IAsyncResult OnBeginGetPersonenkonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long kontoId = ((long)(inValues[0]));
            return this.BeginGetPersonenkonto(kontoId, callback, asyncState);
        }
        
        /// <summary>
        /// Runs when the channel signals completion. The single result is wrapped in a one-element
        /// array that InvokeAsync exposes as Results. If EndGetPersonenkonto throws, InvokeAsync
        /// catches the exception and reports it as Error instead of letting it escape.
        /// </summary>
        private object[] OnEndGetPersonenkonto(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetPersonenkonto(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Receives the InvokeAsyncCompletedEventArgs that ClientBase posted, as a plain object.
        /// With no handler subscribed nothing happens, so both the result and any error of this
        /// call are silently discarded.
        /// </summary>
        private void OnGetPersonenkontoCompleted(object state) {
            if ((this.GetPersonenkontoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Copies Results, Error, Cancelled and UserState into the typed arguments. When
                // the call failed, Results is null and Error holds the exception, so a handler has
                // to look at Error before relying on the result.
                this.GetPersonenkontoCompleted(this, new GetPersonenkontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand for the overload below with a null userState, which is fine when only one
        /// request is in flight at a time.
        /// </summary>
        public void GetPersonenkontoAsync(long kontoId) {
            this.GetPersonenkontoAsync(kontoId, null);
        }
        
        /// <summary>
        /// Same sequence as the other Async methods: create any missing delegate, then start the
        /// operation with kontoId boxed at index 0, where OnBeginGetPersonenkonto reads it.
        /// </summary>
        public void GetPersonenkontoAsync(long kontoId, object userState) {
            if ((this.onBeginGetPersonenkontoDelegate == null)) {
                this.onBeginGetPersonenkontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetPersonenkonto);
            }
            if ((this.onEndGetPersonenkontoDelegate == null)) {
                this.onEndGetPersonenkontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetPersonenkonto);
            }
            if ((this.onGetPersonenkontoCompletedDelegate == null)) {
                this.onGetPersonenkontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPersonenkontoCompleted);
            }
            base.InvokeAsync(this.onBeginGetPersonenkontoDelegate, new object[] {
                        kontoId}, this.onEndGetPersonenkontoDelegate, this.onGetPersonenkontoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking save. The TransportBox returned by the service comes back to the caller, and
        /// createNumberIfRequired is forwarded exactly as given.
        /// </summary>
        public TransportBox SavePersonenkonto(TransportBox konto, bool createNumberIfRequired) {
            return base.Channel.SavePersonenkonto(konto, createNumberIfRequired);
        }
        
        /// <summary>
        /// Starts the save without blocking. The IAsyncResult must later go to EndSavePersonenkonto
        /// to retrieve the returned TransportBox or the failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSavePersonenkonto(TransportBox konto, bool createNumberIfRequired, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSavePersonenkonto(konto, createNumberIfRequired, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSavePersonenkonto(System.IAsyncResult result) {
            return base.Channel.EndSavePersonenkonto(result);
        }
        
        /// <summary>
        /// Reads two positions from the array built in SavePersonenkontoAsync. For example, for the
        /// array {konto, true}, index 0 is cast back to TransportBox and index 1 is unboxed to the
        /// bool true. Swapping the order in either place breaks the casts at run time, not at
        /// compile time.
        /// </summary>
        private System.IAsyncResult OnBeginSavePersonenkonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox konto = ((TransportBox)(inValues[0]));
            bool createNumberIfRequired = ((bool)(inValues[1]));
            return this.BeginSavePersonenkonto(konto, createNumberIfRequired, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the saved TransportBox as the single element of Results; any failure is turned
        /// into Error by InvokeAsync.
        /// </summary>
        private object[] OnEndSavePersonenkonto(System.IAsyncResult result) {
            TransportBox retVal = this.EndSavePersonenkonto(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SavePersonenkontoCompleted on the captured context. When nothing is subscribed,
        /// the outcome of the save, including any error, is lost.
        /// </summary>
        private void OnSavePersonenkontoCompleted(object state) {
            if ((this.SavePersonenkontoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SavePersonenkontoCompleted(this, new SavePersonenkontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards to the three-argument overload with a null userState.
        /// </summary>
        public void SavePersonenkontoAsync(TransportBox konto, bool createNumberIfRequired) {
            this.SavePersonenkontoAsync(konto, createNumberIfRequired, null);
        }
        
        public void SavePersonenkontoAsync(TransportBox konto, bool createNumberIfRequired, object userState) {
            if ((this.onBeginSavePersonenkontoDelegate == null)) {
                this.onBeginSavePersonenkontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSavePersonenkonto);
            }
            if ((this.onEndSavePersonenkontoDelegate == null)) {
                this.onEndSavePersonenkontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSavePersonenkonto);
            }
            if ((this.onSavePersonenkontoCompletedDelegate == null)) {
                this.onSavePersonenkontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSavePersonenkontoCompleted);
            }
            // The array order, konto first and createNumberIfRequired second, is the layout that
            // OnBeginSavePersonenkonto expects.
            base.InvokeAsync(this.onBeginSavePersonenkontoDelegate, new object[] {
                        konto,
                        createNumberIfRequired}, this.onEndSavePersonenkontoDelegate, this.onSavePersonenkontoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking query keyed by mandantId; the reply comes back as a single TransportBox.
        /// </summary>
        public TransportBox GetSachkonten(long mandantId) {
            return base.Channel.GetSachkonten(mandantId);
        }
        
        /// <summary>
        /// Non-blocking start of the same query; it must be paired with EndGetSachkonten on the
        /// returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSachkonten(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSachkonten(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetSachkonten(System.IAsyncResult result) {
            return base.Channel.EndGetSachkonten(result);
        }
        
        /// <summary>
        /// Index 0 holds the boxed long placed there by GetSachkontenAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetSachkonten(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginGetSachkonten(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// One-element Results array holding the returned TransportBox.
        /// </summary>
        private object[] OnEndGetSachkonten(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetSachkonten(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the outcome only when a GetSachkontenCompleted handler is attached; otherwise
        /// it is dropped.
        /// </summary>
        private void OnGetSachkontenCompleted(object state) {
            if ((this.GetSachkontenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSachkontenCompleted(this, new GetSachkontenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSachkontenAsync(long mandantId) {
            this.GetSachkontenAsync(mandantId, null);
        }
        
        /// <summary>
        /// Caches the three delegates on first use, then starts the query with mandantId as the
        /// only array element.
        /// </summary>
        public void GetSachkontenAsync(long mandantId, object userState) {
            if ((this.onBeginGetSachkontenDelegate == null)) {
                this.onBeginGetSachkontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetSachkonten);
            }
            if ((this.onEndGetSachkontenDelegate == null)) {
                this.onEndGetSachkontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetSachkonten);
            }
            if ((this.onGetSachkontenCompletedDelegate == null)) {
                this.onGetSachkontenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSachkontenCompleted);
            }
            base.InvokeAsync(this.onBeginGetSachkontenDelegate, new object[] {
                        mandantId}, this.onEndGetSachkontenDelegate, this.onGetSachkontenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking lookup of a single record by id; the reply is a TransportBox, the same as for
        /// the list query above.
        /// </summary>
        public TransportBox GetSachkonto(long id) {
            return base.Channel.GetSachkonto(id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSachkonto(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSachkonto(id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetSachkonto(System.IAsyncResult result) {
            return base.Channel.EndGetSachkonto(result);
        }
        
        /// <summary>
        /// Index 0 carries the boxed id from GetSachkontoAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetSachkonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long id = ((long)(inValues[0]));
            return this.BeginGetSachkonto(id, callback, asyncState);
        }
        
        private object[] OnEndGetSachkonto(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetSachkonto(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Turns the posted state into GetSachkontoCompletedEventArgs for any subscribed handler.
        /// </summary>
        private void OnGetSachkontoCompleted(object state) {
            if ((this.GetSachkontoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSachkontoCompleted(this, new GetSachkontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSachkontoAsync(long id) {
            this.GetSachkontoAsync(id, null);
        }
        
        /// <summary>
        /// Starts the lookup with the same lazy delegate setup, passing id at index 0.
        /// </summary>
        public void GetSachkontoAsync(long id, object userState) {
            if ((this.onBeginGetSachkontoDelegate == null)) {
                this.onBeginGetSachkontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetSachkonto);
            }
            if ((this.onEndGetSachkontoDelegate == null)) {
                this.onEndGetSachkontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetSachkonto);
            }
            if ((this.onGetSachkontoCompletedDelegate == null)) {
                this.onGetSachkontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSachkontoCompleted);
            }
            base.InvokeAsync(this.onBeginGetSachkontoDelegate, new object[] {
                        id}, this.onEndGetSachkontoDelegate, this.onGetSachkontoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking query filtered by mandantId and a Kontenfunktionen value; both are forwarded to
        /// the channel unchanged.
        /// </summary>
        public TransportBox GetSachkontenByFunktion(long mandantId, Vallalia.Kontenfunktionen funktion) {
            return base.Channel.GetSachkontenByFunktion(mandantId, funktion);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSachkontenByFunktion(long mandantId, Vallalia.Kontenfunktionen funktion, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSachkontenByFunktion(mandantId, funktion, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetSachkontenByFunktion(System.IAsyncResult result) {
            return base.Channel.EndGetSachkontenByFunktion(result);
        }
        
        /// <summary>
        /// Two positions: the long at index 0 and the Kontenfunktionen value at index 1, matching
        /// the order in which GetSachkontenByFunktionAsync builds its array.
        /// </summary>
        private System.IAsyncResult OnBeginGetSachkontenByFunktion(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.Kontenfunktionen funktion = ((Vallalia.Kontenfunktionen)(inValues[1]));
            return this.BeginGetSachkontenByFunktion(mandantId, funktion, callback, asyncState);
        }
        
        private object[] OnEndGetSachkontenByFunktion(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetSachkontenByFunktion(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetSachkontenByFunktionCompleted with the single TransportBox result, or with
        /// Error set when the call failed.
        /// </summary>
        private void OnGetSachkontenByFunktionCompleted(object state) {
            if ((this.GetSachkontenByFunktionCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSachkontenByFunktionCompleted(this, new GetSachkontenByFunktionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSachkontenByFunktionAsync(long mandantId, Vallalia.Kontenfunktionen funktion) {
            this.GetSachkontenByFunktionAsync(mandantId, funktion, null);
        }
        
        /// <summary>
        /// Packs mandantId and funktion in that order; OnBeginGetSachkontenByFunktion reads them
        /// back by those positions.
        /// </summary>
        public void GetSachkontenByFunktionAsync(long mandantId, Vallalia.Kontenfunktionen funktion, object userState) {
            if ((this.onBeginGetSachkontenByFunktionDelegate == null)) {
                this.onBeginGetSachkontenByFunktionDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetSachkontenByFunktion);
            }
            if ((this.onEndGetSachkontenByFunktionDelegate == null)) {
                this.onEndGetSachkontenByFunktionDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetSachkontenByFunktion);
            }
            if ((this.onGetSachkontenByFunktionCompletedDelegate == null)) {
                this.onGetSachkontenByFunktionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSachkontenByFunktionCompleted);
            }
            base.InvokeAsync(this.onBeginGetSachkontenByFunktionDelegate, new object[] {
                        mandantId,
                        funktion}, this.onEndGetSachkontenByFunktionDelegate, this.onGetSachkontenByFunktionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking query taking three arguments; the stichtag DateTime is passed to the channel as
        /// given.
        /// </summary>
        public TransportBox GetSachkontenSimple(long mandantId, long kontenplanNr, System.DateTime stichtag) {
            return base.Channel.GetSachkontenSimple(mandantId, kontenplanNr, stichtag);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSachkontenSimple(long mandantId, long kontenplanNr, System.DateTime stichtag, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSachkontenSimple(mandantId, kontenplanNr, stichtag, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetSachkontenSimple(System.IAsyncResult result) {
            return base.Channel.EndGetSachkontenSimple(result);
        }
        
        /// <summary>
        /// Three positions, for example {mandantId, kontenplanNr, stichtag}: two boxed longs at 0
        /// and 1, then a boxed DateTime at 2. Each cast must match the boxed type exactly.
        /// </summary>
        private System.IAsyncResult OnBeginGetSachkontenSimple(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontenplanNr = ((long)(inValues[1]));
            System.DateTime stichtag = ((System.DateTime)(inValues[2]));
            return this.BeginGetSachkontenSimple(mandantId, kontenplanNr, stichtag, callback, asyncState);
        }
        
        private object[] OnEndGetSachkontenSimple(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetSachkontenSimple(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the outcome to GetSachkontenSimpleCompleted subscribers, if there are any.
        /// </summary>
        private void OnGetSachkontenSimpleCompleted(object state) {
            if ((this.GetSachkontenSimpleCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSachkontenSimpleCompleted(this, new GetSachkontenSimpleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSachkontenSimpleAsync(long mandantId, long kontenplanNr, System.DateTime stichtag) {
            this.GetSachkontenSimpleAsync(mandantId, kontenplanNr, stichtag, null);
        }
        
        /// <summary>
        /// Builds the three-element array in the order that OnBeginGetSachkontenSimple unpacks it.
        /// </summary>
        public void GetSachkontenSimpleAsync(long mandantId, long kontenplanNr, System.DateTime stichtag, object userState) {
            if ((this.onBeginGetSachkontenSimpleDelegate == null)) {
                this.onBeginGetSachkontenSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetSachkontenSimple);
            }
            if ((this.onEndGetSachkontenSimpleDelegate == null)) {
                this.onEndGetSachkontenSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetSachkontenSimple);
            }
            if ((this.onGetSachkontenSimpleCompletedDelegate == null)) {
                this.onGetSachkontenSimpleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSachkontenSimpleCompleted);
            }
            base.InvokeAsync(this.onBeginGetSachkontenSimpleDelegate, new object[] {
                        mandantId,
                        kontenplanNr,
                        stichtag}, this.onEndGetSachkontenSimpleDelegate, this.onGetSachkontenSimpleCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call passing mandantId and fileName to the service and returning its
        /// TransportBox.
        /// </summary>
        public TransportBox LoadTemplate(long mandantId, string fileName) {
            return base.Channel.LoadTemplate(mandantId, fileName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadTemplate(long mandantId, string fileName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadTemplate(mandantId, fileName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadTemplate(System.IAsyncResult result) {
            return base.Channel.EndLoadTemplate(result);
        }
        
        /// <summary>
        /// A null fileName passes the string cast here without error, because casting null to
        /// string is allowed, so null reaches BeginLoadTemplate unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginLoadTemplate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            string fileName = ((string)(inValues[1]));
            return this.BeginLoadTemplate(mandantId, fileName, callback, asyncState);
        }
        
        private object[] OnEndLoadTemplate(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadTemplate(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadTemplateCompleted with the returned TransportBox or the error.
        /// </summary>
        private void OnLoadTemplateCompleted(object state) {
            if ((this.LoadTemplateCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadTemplateCompleted(this, new LoadTemplateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadTemplateAsync(long mandantId, string fileName) {
            this.LoadTemplateAsync(mandantId, fileName, null);
        }
        
        /// <summary>
        /// Packs mandantId at index 0 and fileName at index 1 before starting the operation.
        /// </summary>
        public void LoadTemplateAsync(long mandantId, string fileName, object userState) {
            if ((this.onBeginLoadTemplateDelegate == null)) {
                this.onBeginLoadTemplateDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadTemplate);
            }
            if ((this.onEndLoadTemplateDelegate == null)) {
                this.onEndLoadTemplateDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadTemplate);
            }
            if ((this.onLoadTemplateCompletedDelegate == null)) {
                this.onLoadTemplateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadTemplateCompleted);
            }
            base.InvokeAsync(this.onBeginLoadTemplateDelegate, new object[] {
                        mandantId,
                        fileName}, this.onEndLoadTemplateDelegate, this.onLoadTemplateCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Unlike the account operations, this one returns a plain string from the service.
        /// </summary>
        public string UserNameFrom(long mandantId, string kuerzel) {
            return base.Channel.UserNameFrom(mandantId, kuerzel);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUserNameFrom(long mandantId, string kuerzel, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUserNameFrom(mandantId, kuerzel, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndUserNameFrom(System.IAsyncResult result) {
            return base.Channel.EndUserNameFrom(result);
        }
        
        private System.IAsyncResult OnBeginUserNameFrom(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            string kuerzel = ((string)(inValues[1]));
            return this.BeginUserNameFrom(mandantId, kuerzel, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the string result, which may itself be null, as the single element of Results.
        /// </summary>
        private object[] OnEndUserNameFrom(System.IAsyncResult result) {
            string retVal = this.EndUserNameFrom(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Hands the string result or the error to UserNameFromCompleted handlers.
        /// </summary>
        private void OnUserNameFromCompleted(object state) {
            if ((this.UserNameFromCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UserNameFromCompleted(this, new UserNameFromCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UserNameFromAsync(long mandantId, string kuerzel) {
            this.UserNameFromAsync(mandantId, kuerzel, null);
        }
        
        /// <summary>
        /// Packs mandantId and kuerzel in the order that OnBeginUserNameFrom reads them.
        /// </summary>
        public void UserNameFromAsync(long mandantId, string kuerzel, object userState) {
            if ((this.onBeginUserNameFromDelegate == null)) {
                this.onBeginUserNameFromDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginUserNameFrom);
            }
            if ((this.onEndUserNameFromDelegate == null)) {
                this.onEndUserNameFromDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndUserNameFrom);
            }
            if ((this.onUserNameFromCompletedDelegate == null)) {
                this.onUserNameFromCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUserNameFromCompleted);
            }
            base.InvokeAsync(this.onBeginUserNameFromDelegate, new object[] {
                        mandantId,
                        kuerzel}, this.onEndUserNameFromDelegate, this.onUserNameFromCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking read that returns the service's string for the given mandantId.
        /// </summary>
        public string GetMandantOptions(long mandantId) {
            return base.Channel.GetMandantOptions(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMandantOptions(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMandantOptions(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetMandantOptions(System.IAsyncResult result) {
            return base.Channel.EndGetMandantOptions(result);
        }
        
        private System.IAsyncResult OnBeginGetMandantOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginGetMandantOptions(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the string result as the single element of Results.
        /// </summary>
        private object[] OnEndGetMandantOptions(System.IAsyncResult result) {
            string retVal = this.EndGetMandantOptions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetMandantOptionsCompleted when a handler is attached.
        /// </summary>
        private void OnGetMandantOptionsCompleted(object state) {
            if ((this.GetMandantOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMandantOptionsCompleted(this, new GetMandantOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMandantOptionsAsync(long mandantId) {
            this.GetMandantOptionsAsync(mandantId, null);
        }
        
        /// <summary>
        /// Starts the read with mandantId as the only array element.
        /// </summary>
        public void GetMandantOptionsAsync(long mandantId, object userState) {
            if ((this.onBeginGetMandantOptionsDelegate == null)) {
                this.onBeginGetMandantOptionsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetMandantOptions);
            }
            if ((this.onEndGetMandantOptionsDelegate == null)) {
                this.onEndGetMandantOptionsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetMandantOptions);
            }
            if ((this.onGetMandantOptionsCompletedDelegate == null)) {
                this.onGetMandantOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMandantOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetMandantOptionsDelegate, new object[] {
                        mandantId}, this.onEndGetMandantOptionsDelegate, this.onGetMandantOptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Has no return value: the call returns once the channel call completes, and failures are
        /// thrown to the caller.
        /// </summary>
        public void SetMandantOptions(long mandantId, string value) {
            base.Channel.SetMandantOptions(mandantId, value);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetMandantOptions(long mandantId, string value, System.AsyncCallback callback, object asyncState) {
            // Begin half of the void operation; EndSetMandantOptions must still be called on the
            // IAsyncResult to observe any failure.
            return base.Channel.BeginSetMandantOptions(mandantId, value, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetMandantOptions(System.IAsyncResult result) {
            base.Channel.EndSetMandantOptions(result);
        }
        
        /// <summary>
        /// Index 0 holds the long and index 1 the string value; a null value is passed through the
        /// cast unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginSetMandantOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            string value = ((string)(inValues[1]));
            return this.BeginSetMandantOptions(mandantId, value, callback, asyncState);
        }
        
        /// <summary>
        /// The operation has no result, so null is returned as Results. Calling
        /// EndSetMandantOptions first is still required, because it is the step that surfaces a
        /// failed call as Error.
        /// </summary>
        private object[] OnEndSetMandantOptions(System.IAsyncResult result) {
            this.EndSetMandantOptions(result);
            return null;
        }
        
        private void OnSetMandantOptionsCompleted(object state) {
            if ((this.SetMandantOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Uses the plain AsyncCompletedEventArgs, which carries no result; a handler
                // learns whether the write succeeded only by checking Error and Cancelled.
                this.SetMandantOptionsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetMandantOptionsAsync(long mandantId, string value) {
            this.SetMandantOptionsAsync(mandantId, value, null);
        }
        
        /// <summary>
        /// Starts the write with mandantId and value packed in that order.
        /// </summary>
        public void SetMandantOptionsAsync(long mandantId, string value, object userState) {
            if ((this.onBeginSetMandantOptionsDelegate == null)) {
                this.onBeginSetMandantOptionsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSetMandantOptions);
            }
            if ((this.onEndSetMandantOptionsDelegate == null)) {
                this.onEndSetMandantOptionsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSetMandantOptions);
            }
            if ((this.onSetMandantOptionsCompletedDelegate == null)) {
                this.onSetMandantOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetMandantOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSetMandantOptionsDelegate, new object[] {
                        mandantId,
                        value}, this.onEndSetMandantOptionsDelegate, this.onSetMandantOptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking load with seven arguments: an account number range, a date range, a
        /// BuchungBilanzTypen value and a flag, all forwarded to the channel in the same order.
        /// </summary>
        public TransportBox LoadKontenByWjRangeAndNummerRange(long mandantId, long kontoVon, long kontoBis, System.DateTime datumVon, System.DateTime datumBis, Vallalia.BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb) {
            return base.Channel.LoadKontenByWjRangeAndNummerRange(mandantId, kontoVon, kontoBis, datumVon, datumBis, buchungBilanzTyp, loadWithFibuToHbOrHbToSb);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKontenByWjRangeAndNummerRange(long mandantId, long kontoVon, long kontoBis, System.DateTime datumVon, System.DateTime datumBis, Vallalia.BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKontenByWjRangeAndNummerRange(mandantId, kontoVon, kontoBis, datumVon, datumBis, buchungBilanzTyp, loadWithFibuToHbOrHbToSb, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadKontenByWjRangeAndNummerRange(System.IAsyncResult result) {
            return base.Channel.EndLoadKontenByWjRangeAndNummerRange(result);
        }
        
        /// <summary>
        /// The array from the Async overload must keep this exact layout. For example, index 0 is
        /// mandantId, 1 kontoVon, 2 kontoBis, 3 datumVon, 4 datumBis, 5 buchungBilanzTyp and 6 the
        /// bool flag. Putting a date at index 1 would fail the long cast at run time.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKontenByWjRangeAndNummerRange(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoVon = ((long)(inValues[1]));
            long kontoBis = ((long)(inValues[2]));
            System.DateTime datumVon = ((System.DateTime)(inValues[3]));
            System.DateTime datumBis = ((System.DateTime)(inValues[4]));
            Vallalia.BuchungBilanzTypen buchungBilanzTyp = ((Vallalia.BuchungBilanzTypen)(inValues[5]));
            bool loadWithFibuToHbOrHbToSb = ((bool)(inValues[6]));
            return this.BeginLoadKontenByWjRangeAndNummerRange(mandantId, kontoVon, kontoBis, datumVon, datumBis, buchungBilanzTyp, loadWithFibuToHbOrHbToSb, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the loaded TransportBox as the single element of Results.
        /// </summary>
        private object[] OnEndLoadKontenByWjRangeAndNummerRange(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadKontenByWjRangeAndNummerRange(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadKontenByWjRangeAndNummerRangeCompleted with the result or the error, and does
        /// nothing when no handler is attached.
        /// </summary>
        private void OnLoadKontenByWjRangeAndNummerRangeCompleted(object state) {
            if ((this.LoadKontenByWjRangeAndNummerRangeCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKontenByWjRangeAndNummerRangeCompleted(this, new LoadKontenByWjRangeAndNummerRangeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards all seven arguments unchanged with a null userState to the overload that starts
        /// the operation.
        /// </summary>
        public void LoadKontenByWjRangeAndNummerRangeAsync(long mandantId, long kontoVon, long kontoBis, System.DateTime datumVon, System.DateTime datumBis, Vallalia.BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb) {
            this.LoadKontenByWjRangeAndNummerRangeAsync(mandantId, kontoVon, kontoBis, datumVon, datumBis, buchungBilanzTyp, loadWithFibuToHbOrHbToSb, null);
        }
    }
}
