/*
 * Client-side proxy for the accounting service's import, booking-dump, preselect, CSV-settings and
 * configuration operations. Each operation is offered in three call styles over one WCF channel.
 * Synchronous methods and Begin/End pairs forward straight to ClientBase.Channel. The event-based
 * XxxAsync methods pack their arguments into an object array and pass it to ClientBase.InvokeAsync
 * together with three delegates that are cached in fields. The base class calls OnBeginXxx, which
 * unpacks the array by position, then OnEndXxx, which wraps any return value in an array, and
 * finally posts OnXxxCompleted, which raises the XxxCompleted event; the array order written in
 * XxxAsync must match the indexes read in OnBeginXxx.
 */
namespace Vallalia.Data.Online.WebFibu {
    using System;
    using System.CodeDom.Compiler;
    using System.ServiceModel;


    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {

        /// <summary>
        /// Starts the account unlock call in event-based style. mandantId and kontoId go into slots
        /// 0 and 1 of the argument array, and userState travels untouched to the completion event
        /// so a handler can tell overlapping calls apart.
        /// </summary>
        public void UnlockKontoAsync(long mandantId, long kontoId, object userState) {
            // A null field means this is the first UnlockKontoAsync call on this client instance.
            // After this call the same delegate objects are reused by every later call instead of
            // being allocated again.
            if ((this.onBeginUnlockKontoDelegate == null)) {
                this.onBeginUnlockKontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginUnlockKonto);
            }
            // The end delegate is what InvokeAsync calls with the IAsyncResult to collect the
            // reply, either at once when the call completed synchronously or later from the async
            // callback.
            if ((this.onEndUnlockKontoDelegate == null)) {
                this.onEndUnlockKontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndUnlockKonto);
            }
            // InvokeAsync posts this SendOrPostCallback through the AsyncOperation it creates.
            // That operation captures the current SynchronizationContext when one exists, so the
            // completion handler runs there instead of on an I/O thread.
            if ((this.onUnlockKontoCompletedDelegate == null)) {
                this.onUnlockKontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUnlockKontoCompleted);
            }
            // InvokeAsync does not throw for failures of the call itself. Exceptions from the
            // begin or end step are caught and passed to the completion callback as the Error, so
            // callers must check the event args rather than wrap this call in try/catch.
            base.InvokeAsync(this.onBeginUnlockKontoDelegate, new object[] {
                        mandantId,
                        kontoId}, this.onEndUnlockKontoDelegate, this.onUnlockKontoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocks until the service answers and forwards all five arguments unchanged and in the
        /// same order. A service fault surfaces here as an exception thrown by the channel call.
        /// </summary>
        public void SaveImportedData(long wirtschaftsjahrId, TransportBox data, string importedFileName, System.DateTime importedFileDatum, TransportBox importedFileContent) {
            base.Channel.SaveImportedData(wirtschaftsjahrId, data, importedFileName, importedFileDatum, importedFileContent);
        }
        
        /// <summary>
        /// Raw IAsyncResult-pattern entry point. EditorBrowsable Advanced hides it from default
        /// member lists. callback and asyncState go straight to the channel, and the returned
        /// IAsyncResult must later be handed to EndSaveImportedData.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveImportedData(long wirtschaftsjahrId, TransportBox data, string importedFileName, System.DateTime importedFileDatum, TransportBox importedFileContent, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveImportedData(wirtschaftsjahrId, data, importedFileName, importedFileDatum, importedFileContent, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a BeginSaveImportedData call and must receive that call's IAsyncResult. A
        /// fault from the service is thrown here, not in the Begin method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSaveImportedData(System.IAsyncResult result) {
            base.Channel.EndSaveImportedData(result);
        }
        
        /// <summary>
        /// Runs inside InvokeAsync and reads the array built by SaveImportedDataAsync by position:
        /// 0 wirtschaftsjahrId, 1 data, 2 importedFileName, 3 importedFileDatum, 4
        /// importedFileContent. Swapping slots 1 and 4 in the Async method would still run, but it
        /// would send data and importedFileContent the wrong way round.
        /// </summary>
        private System.IAsyncResult OnBeginSaveImportedData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxing needs the exact boxed type. A boxed int in slot 0 would throw
            // InvalidCastException, which is avoided only because SaveImportedDataAsync takes a
            // long parameter.
            long wirtschaftsjahrId = ((long)(inValues[0]));
            TransportBox data = ((TransportBox)(inValues[1]));
            string importedFileName = ((string)(inValues[2]));
            // Unboxing a null slot to DateTime would throw NullReferenceException. The Async
            // overload cannot put null here because its parameter is a non-nullable DateTime.
            System.DateTime importedFileDatum = ((System.DateTime)(inValues[3]));
            TransportBox importedFileContent = ((TransportBox)(inValues[4]));
            // The callback and asyncState supplied by InvokeAsync are passed through unchanged, so
            // the base class can match this begin with its own end processing.
            return this.BeginSaveImportedData(wirtschaftsjahrId, data, importedFileName, importedFileDatum, importedFileContent, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation has no result. The matching completed handler builds
        /// plain AsyncCompletedEventArgs and never reads Results.
        /// </summary>
        private object[] OnEndSaveImportedData(System.IAsyncResult result) {
            this.EndSaveImportedData(result);
            return null;
        }
        
        /// <summary>
        /// Receives the InvokeAsyncCompletedEventArgs that InvokeAsync posts once the call has
        /// ended. Only Error, Cancelled and UserState are copied, since there is no reply. When no
        /// handler is attached nothing is raised, and the outcome, including any error, is not
        /// observed.
        /// </summary>
        private void OnSaveImportedDataCompleted(object state) {
            if ((this.SaveImportedDataCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveImportedDataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes null as userState, so a completion handler cannot tell
        /// overlapping calls apart by their state.
        /// </summary>
        public void SaveImportedDataAsync(long wirtschaftsjahrId, TransportBox data, string importedFileName, System.DateTime importedFileDatum, TransportBox importedFileContent) {
            this.SaveImportedDataAsync(wirtschaftsjahrId, data, importedFileName, importedFileDatum, importedFileContent, null);
        }
        
        /// <summary>
        /// Uses the same lazy delegate setup as the other Async methods. The array built below
        /// fixes the positions that OnBeginSaveImportedData reads; for example, importedFileDatum
        /// is boxed into slot 3 and unboxed from there as DateTime.
        /// </summary>
        public void SaveImportedDataAsync(long wirtschaftsjahrId, TransportBox data, string importedFileName, System.DateTime importedFileDatum, TransportBox importedFileContent, object userState) {
            if ((this.onBeginSaveImportedDataDelegate == null)) {
                this.onBeginSaveImportedDataDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveImportedData);
            }
            if ((this.onEndSaveImportedDataDelegate == null)) {
                this.onEndSaveImportedDataDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveImportedData);
            }
            if ((this.onSaveImportedDataCompletedDelegate == null)) {
                this.onSaveImportedDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveImportedDataCompleted);
            }
            // The five values are boxed in parameter order. Adding a parameter means extending
            // this array and the indexes in OnBeginSaveImportedData together.
            base.InvokeAsync(this.onBeginSaveImportedDataDelegate, new object[] {
                        wirtschaftsjahrId,
                        data,
                        importedFileName,
                        importedFileDatum,
                        importedFileContent}, this.onEndSaveImportedDataDelegate, this.onSaveImportedDataCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous forward of the tenant id and the dumps container. The TransportBox is passed
        /// through without being inspected here.
        /// </summary>
        public void SaveBuchungBilanzDumps(long mandantId, TransportBox dumps) {
            base.Channel.SaveBuchungBilanzDumps(mandantId, dumps);
        }
        
        /// <summary>
        /// Hidden from default member lists like the other Begin/End members. The IAsyncResult
        /// returned here is the only handle EndSaveBuchungBilanzDumps accepts.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveBuchungBilanzDumps(long mandantId, TransportBox dumps, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveBuchungBilanzDumps(mandantId, dumps, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSaveBuchungBilanzDumps(System.IAsyncResult result) {
            base.Channel.EndSaveBuchungBilanzDumps(result);
        }
        
        /// <summary>
        /// Two slots: 0 holds a boxed long mandantId and 1 holds the dumps TransportBox. A null in
        /// slot 1 simply yields a null dumps argument, because reference casts accept null.
        /// </summary>
        private System.IAsyncResult OnBeginSaveBuchungBilanzDumps(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            TransportBox dumps = ((TransportBox)(inValues[1]));
            return this.BeginSaveBuchungBilanzDumps(mandantId, dumps, callback, asyncState);
        }
        
        /// <summary>
        /// There is no reply value, so null is returned and no Results reach the event.
        /// </summary>
        private object[] OnEndSaveBuchungBilanzDumps(System.IAsyncResult result) {
            this.EndSaveBuchungBilanzDumps(result);
            return null;
        }
        
        /// <summary>
        /// Raises SaveBuchungBilanzDumpsCompleted only when a handler is attached. The handler sees
        /// the captured Error, the Cancelled flag and the caller's UserState.
        /// </summary>
        private void OnSaveBuchungBilanzDumpsCompleted(object state) {
            if ((this.SaveBuchungBilanzDumpsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveBuchungBilanzDumpsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void SaveBuchungBilanzDumpsAsync(long mandantId, TransportBox dumps) {
            this.SaveBuchungBilanzDumpsAsync(mandantId, dumps, null);
        }
        
        /// <summary>
        /// On the first call, creates the three delegates bound to the SaveBuchungBilanzDumps
        /// helpers, then starts the call with a two-slot array in the same order as the parameters.
        /// </summary>
        public void SaveBuchungBilanzDumpsAsync(long mandantId, TransportBox dumps, object userState) {
            if ((this.onBeginSaveBuchungBilanzDumpsDelegate == null)) {
                this.onBeginSaveBuchungBilanzDumpsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveBuchungBilanzDumps);
            }
            if ((this.onEndSaveBuchungBilanzDumpsDelegate == null)) {
                this.onEndSaveBuchungBilanzDumpsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveBuchungBilanzDumps);
            }
            if ((this.onSaveBuchungBilanzDumpsCompletedDelegate == null)) {
                this.onSaveBuchungBilanzDumpsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveBuchungBilanzDumpsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveBuchungBilanzDumpsDelegate, new object[] {
                        mandantId,
                        dumps}, this.onEndSaveBuchungBilanzDumpsDelegate, this.onSaveBuchungBilanzDumpsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// kamBuchungIds arrives as a TransportBox rather than a typed list. This client passes it
        /// on as is and leaves reading its contents to the service.
        /// </summary>
        public void DeleteBuchungBilanzDumps(long mandantId, TransportBox kamBuchungIds) {
            base.Channel.DeleteBuchungBilanzDumps(mandantId, kamBuchungIds);
        }
        
        /// <summary>
        /// The asynchronous form carries the same two arguments plus the channel's callback and
        /// state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteBuchungBilanzDumps(long mandantId, TransportBox kamBuchungIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteBuchungBilanzDumps(mandantId, kamBuchungIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDeleteBuchungBilanzDumps(System.IAsyncResult result) {
            base.Channel.EndDeleteBuchungBilanzDumps(result);
        }
        
        /// <summary>
        /// Slot 0 is unboxed as long and slot 1 is cast to TransportBox, in the order written by
        /// DeleteBuchungBilanzDumpsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteBuchungBilanzDumps(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            TransportBox kamBuchungIds = ((TransportBox)(inValues[1]));
            return this.BeginDeleteBuchungBilanzDumps(mandantId, kamBuchungIds, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because deletion has no reply. Any fault thrown by
        /// EndDeleteBuchungBilanzDumps is caught by InvokeAsync and becomes the Error of the
        /// completion event.
        /// </summary>
        private object[] OnEndDeleteBuchungBilanzDumps(System.IAsyncResult result) {
            this.EndDeleteBuchungBilanzDumps(result);
            return null;
        }
        
        /// <summary>
        /// Converts the posted state into plain AsyncCompletedEventArgs for
        /// DeleteBuchungBilanzDumpsCompleted. Handlers should check Error before assuming the
        /// deletion took place.
        /// </summary>
        private void OnDeleteBuchungBilanzDumpsCompleted(object state) {
            if ((this.DeleteBuchungBilanzDumpsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteBuchungBilanzDumpsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void DeleteBuchungBilanzDumpsAsync(long mandantId, TransportBox kamBuchungIds) {
            this.DeleteBuchungBilanzDumpsAsync(mandantId, kamBuchungIds, null);
        }
        
        /// <summary>
        /// Reuses the cached delegates after the first call. Only the argument array and userState
        /// differ between calls.
        /// </summary>
        public void DeleteBuchungBilanzDumpsAsync(long mandantId, TransportBox kamBuchungIds, object userState) {
            if ((this.onBeginDeleteBuchungBilanzDumpsDelegate == null)) {
                this.onBeginDeleteBuchungBilanzDumpsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginDeleteBuchungBilanzDumps);
            }
            if ((this.onEndDeleteBuchungBilanzDumpsDelegate == null)) {
                this.onEndDeleteBuchungBilanzDumpsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndDeleteBuchungBilanzDumps);
            }
            if ((this.onDeleteBuchungBilanzDumpsCompletedDelegate == null)) {
                this.onDeleteBuchungBilanzDumpsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteBuchungBilanzDumpsCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteBuchungBilanzDumpsDelegate, new object[] {
                        mandantId,
                        kamBuchungIds}, this.onEndDeleteBuchungBilanzDumpsDelegate, this.onDeleteBuchungBilanzDumpsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// filterMode is a plain int and filterText is a string. Neither is checked here, so
        /// whatever values the caller supplies reach the service.
        /// </summary>
        public void SaveUserBuchungPreselect(long mandantId, long kamBuchungId, int filterMode, string filterText) {
            base.Channel.SaveUserBuchungPreselect(mandantId, kamBuchungId, filterMode, filterText);
        }
        
        /// <summary>
        /// Same four arguments as the blocking form, followed by the channel callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveUserBuchungPreselect(long mandantId, long kamBuchungId, int filterMode, string filterText, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveUserBuchungPreselect(mandantId, kamBuchungId, filterMode, filterText, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSaveUserBuchungPreselect(System.IAsyncResult result) {
            base.Channel.EndSaveUserBuchungPreselect(result);
        }
        
        /// <summary>
        /// Reads four slots: 0 mandantId, 1 kamBuchungId, 2 filterMode, 3 filterText. Slots 0 and 1
        /// are both long, so swapping them in the Async array would still run but send the two ids
        /// reversed.
        /// </summary>
        private System.IAsyncResult OnBeginSaveUserBuchungPreselect(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kamBuchungId = ((long)(inValues[1]));
            // filterMode must be boxed as int. A boxed long or enum in slot 2 would fail to unbox
            // with InvalidCastException.
            int filterMode = ((int)(inValues[2]));
            string filterText = ((string)(inValues[3]));
            return this.BeginSaveUserBuchungPreselect(mandantId, kamBuchungId, filterMode, filterText, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the save has no reply.
        /// </summary>
        private object[] OnEndSaveUserBuchungPreselect(System.IAsyncResult result) {
            this.EndSaveUserBuchungPreselect(result);
            return null;
        }
        
        /// <summary>
        /// Raises SaveUserBuchungPreselectCompleted with the error, cancellation flag and user
        /// state, and with no result.
        /// </summary>
        private void OnSaveUserBuchungPreselectCompleted(object state) {
            if ((this.SaveUserBuchungPreselectCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveUserBuchungPreselectCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void SaveUserBuchungPreselectAsync(long mandantId, long kamBuchungId, int filterMode, string filterText) {
            this.SaveUserBuchungPreselectAsync(mandantId, kamBuchungId, filterMode, filterText, null);
        }
        
        /// <summary>
        /// The array below must keep the order mandantId, kamBuchungId, filterMode, filterText that
        /// OnBeginSaveUserBuchungPreselect reads by index.
        /// </summary>
        public void SaveUserBuchungPreselectAsync(long mandantId, long kamBuchungId, int filterMode, string filterText, object userState) {
            if ((this.onBeginSaveUserBuchungPreselectDelegate == null)) {
                this.onBeginSaveUserBuchungPreselectDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveUserBuchungPreselect);
            }
            if ((this.onEndSaveUserBuchungPreselectDelegate == null)) {
                this.onEndSaveUserBuchungPreselectDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveUserBuchungPreselect);
            }
            if ((this.onSaveUserBuchungPreselectCompletedDelegate == null)) {
                this.onSaveUserBuchungPreselectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveUserBuchungPreselectCompleted);
            }
            base.InvokeAsync(this.onBeginSaveUserBuchungPreselectDelegate, new object[] {
                        mandantId,
                        kamBuchungId,
                        filterMode,
                        filterText}, this.onEndSaveUserBuchungPreselectDelegate, this.onSaveUserBuchungPreselectCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking load that returns the service's TransportBox for the given tenant id.
        /// </summary>
        public TransportBox LoadUserBuchungFilter(long mandantId) {
            return base.Channel.LoadUserBuchungFilter(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadUserBuchungFilter(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadUserBuchungFilter(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the same TransportBox the blocking call would. It must be given the IAsyncResult
        /// from BeginLoadUserBuchungFilter.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadUserBuchungFilter(System.IAsyncResult result) {
            return base.Channel.EndLoadUserBuchungFilter(result);
        }
        
        /// <summary>
        /// A single slot holding the boxed mandantId.
        /// </summary>
        private System.IAsyncResult OnBeginLoadUserBuchungFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginLoadUserBuchungFilter(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the reply in a one-element array that InvokeAsync passes on as e.Results. A null
        /// reply still gives an array holding one null; if EndLoadUserBuchungFilter throws, no
        /// array is produced and the exception becomes the event's Error.
        /// </summary>
        private object[] OnEndLoadUserBuchungFilter(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadUserBuchungFilter(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Unlike the void operations, this passes e.Results on to
        /// LoadUserBuchungFilterCompletedEventArgs, so handlers can read the reply along with Error
        /// and Cancelled.
        /// </summary>
        private void OnLoadUserBuchungFilterCompleted(object state) {
            if ((this.LoadUserBuchungFilterCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadUserBuchungFilterCompleted(this, new LoadUserBuchungFilterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void LoadUserBuchungFilterAsync(long mandantId) {
            this.LoadUserBuchungFilterAsync(mandantId, null);
        }
        
        /// <summary>
        /// Caches the three delegates on first use and starts the call with a one-slot array.
        /// </summary>
        public void LoadUserBuchungFilterAsync(long mandantId, object userState) {
            if ((this.onBeginLoadUserBuchungFilterDelegate == null)) {
                this.onBeginLoadUserBuchungFilterDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadUserBuchungFilter);
            }
            if ((this.onEndLoadUserBuchungFilterDelegate == null)) {
                this.onEndLoadUserBuchungFilterDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadUserBuchungFilter);
            }
            if ((this.onLoadUserBuchungFilterCompletedDelegate == null)) {
                this.onLoadUserBuchungFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadUserBuchungFilterCompleted);
            }
            base.InvokeAsync(this.onBeginLoadUserBuchungFilterDelegate, new object[] {
                        mandantId}, this.onEndLoadUserBuchungFilterDelegate, this.onLoadUserBuchungFilterCompletedDelegate, userState);
        }
        
        /// <summary>
        /// mandantId is nullable here, so callers may send no tenant id at all. What the service
        /// does with null is decided on its side.
        /// </summary>
        public TransportBox LoadCsvImportSettings(System.Nullable<long> mandantId) {
            return base.Channel.LoadCsvImportSettings(mandantId);
        }
        
        /// <summary>
        /// The nullable id is passed through to the channel unchanged, null included.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadCsvImportSettings(System.Nullable<long> mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadCsvImportSettings(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadCsvImportSettings(System.IAsyncResult result) {
            return base.Channel.EndLoadCsvImportSettings(result);
        }
        
        private System.IAsyncResult OnBeginLoadCsvImportSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Casting the slot back to Nullable<long> turns a null entry into a null mandantId and
            // a boxed long into a value. For example, passing 7 boxes a long 7, which comes back
            // here as 7.
            System.Nullable<long> mandantId = ((System.Nullable<long>)(inValues[0]));
            return this.BeginLoadCsvImportSettings(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the reply into a one-element Results array for
        /// LoadCsvImportSettingsCompletedEventArgs.
        /// </summary>
        private object[] OnEndLoadCsvImportSettings(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadCsvImportSettings(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised only when a handler is attached. The result array is forwarded as it came from
        /// OnEndLoadCsvImportSettings.
        /// </summary>
        private void OnLoadCsvImportSettingsCompleted(object state) {
            if ((this.LoadCsvImportSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadCsvImportSettingsCompleted(this, new LoadCsvImportSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState. The nullable mandantId may itself be null.
        /// </summary>
        public void LoadCsvImportSettingsAsync(System.Nullable<long> mandantId) {
            this.LoadCsvImportSettingsAsync(mandantId, null);
        }
        
        /// <summary>
        /// The boxed Nullable&lt;long&gt; stored below is either null or a boxed long, which are
        /// the two forms OnBeginLoadCsvImportSettings can unbox.
        /// </summary>
        public void LoadCsvImportSettingsAsync(System.Nullable<long> mandantId, object userState) {
            if ((this.onBeginLoadCsvImportSettingsDelegate == null)) {
                this.onBeginLoadCsvImportSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadCsvImportSettings);
            }
            if ((this.onEndLoadCsvImportSettingsDelegate == null)) {
                this.onEndLoadCsvImportSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadCsvImportSettings);
            }
            if ((this.onLoadCsvImportSettingsCompletedDelegate == null)) {
                this.onLoadCsvImportSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadCsvImportSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadCsvImportSettingsDelegate, new object[] {
                        mandantId}, this.onEndLoadCsvImportSettingsDelegate, this.onLoadCsvImportSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// The save returns a TransportBox of its own, so callers receive the service's reply
        /// rather than the settings they sent.
        /// </summary>
        public TransportBox SaveCsvImportSettings(TransportBox settings) {
            return base.Channel.SaveCsvImportSettings(settings);
        }
        
        /// <summary>
        /// The async form takes only the settings box besides callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveCsvImportSettings(TransportBox settings, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveCsvImportSettings(settings, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSaveCsvImportSettings(System.IAsyncResult result) {
            return base.Channel.EndSaveCsvImportSettings(result);
        }
        
        /// <summary>
        /// Slot 0 is cast to TransportBox, and a null entry passes through as null settings.
        /// </summary>
        private System.IAsyncResult OnBeginSaveCsvImportSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox settings = ((TransportBox)(inValues[0]));
            return this.BeginSaveCsvImportSettings(settings, callback, asyncState);
        }
        
        /// <summary>
        /// Unlike the other save operations, this one has a reply. It is wrapped in a one-element
        /// array so the completed event can expose it.
        /// </summary>
        private object[] OnEndSaveCsvImportSettings(System.IAsyncResult result) {
            TransportBox retVal = this.EndSaveCsvImportSettings(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Builds SaveCsvImportSettingsCompletedEventArgs from e.Results, so handlers can read the
        /// service's reply after checking Error.
        /// </summary>
        private void OnSaveCsvImportSettingsCompleted(object state) {
            if ((this.SaveCsvImportSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveCsvImportSettingsCompleted(this, new SaveCsvImportSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void SaveCsvImportSettingsAsync(TransportBox settings) {
            this.SaveCsvImportSettingsAsync(settings, null);
        }
        
        /// <summary>
        /// Starts the call with a one-slot array holding the settings box.
        /// </summary>
        public void SaveCsvImportSettingsAsync(TransportBox settings, object userState) {
            if ((this.onBeginSaveCsvImportSettingsDelegate == null)) {
                this.onBeginSaveCsvImportSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveCsvImportSettings);
            }
            if ((this.onEndSaveCsvImportSettingsDelegate == null)) {
                this.onEndSaveCsvImportSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveCsvImportSettings);
            }
            if ((this.onSaveCsvImportSettingsCompletedDelegate == null)) {
                this.onSaveCsvImportSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveCsvImportSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveCsvImportSettingsDelegate, new object[] {
                        settings}, this.onEndSaveCsvImportSettingsDelegate, this.onSaveCsvImportSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// defaultValue is sent to the service together with the lookup keys. The returned bool is
        /// the service's answer, and this client applies no fallback of its own.
        /// </summary>
        public bool LoadConfig(System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool defaultValue) {
            return base.Channel.LoadConfig(mandantId, userName, programName, sectionName, keyName, defaultValue);
        }
        
        /// <summary>
        /// The Begin form carries the same six arguments in the same order, then the callback and
        /// state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadConfig(System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool defaultValue, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadConfig(mandantId, userName, programName, sectionName, keyName, defaultValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndLoadConfig(System.IAsyncResult result) {
            return base.Channel.EndLoadConfig(result);
        }
        
        /// <summary>
        /// Reads six slots: 0 mandantId, 1 userName, 2 programName, 3 sectionName, 4 keyName, 5
        /// defaultValue. The four strings are interchangeable to the casts, so any reordering in
        /// LoadConfigAsync would go undetected and look up the wrong key.
        /// </summary>
        private System.IAsyncResult OnBeginLoadConfig(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Nullable<long> mandantId = ((System.Nullable<long>)(inValues[0]));
            string userName = ((string)(inValues[1]));
            string programName = ((string)(inValues[2]));
            string sectionName = ((string)(inValues[3]));
            string keyName = ((string)(inValues[4]));
            // Slot 5 must be a boxed bool. A null there would throw NullReferenceException on
            // unboxing, which cannot happen through LoadConfigAsync because its parameter is a
            // non-nullable bool.
            bool defaultValue = ((bool)(inValues[5]));
            return this.BeginLoadConfig(mandantId, userName, programName, sectionName, keyName, defaultValue, callback, asyncState);
        }
        
        /// <summary>
        /// The bool reply is boxed into a one-element array, so e.Results[0] is a boxed bool after
        /// a successful call.
        /// </summary>
        private object[] OnEndLoadConfig(System.IAsyncResult result) {
            bool retVal = this.EndLoadConfig(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Wraps e.Results in LoadConfigCompletedEventArgs for LoadConfigCompleted handlers.
        /// </summary>
        private void OnLoadConfigCompleted(object state) {
            if ((this.LoadConfigCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadConfigCompleted(this, new LoadConfigCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void LoadConfigAsync(System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool defaultValue) {
            this.LoadConfigAsync(mandantId, userName, programName, sectionName, keyName, defaultValue, null);
        }
        
        /// <summary>
        /// The six values below must stay in the order OnBeginLoadConfig unpacks them, ending with
        /// defaultValue in slot 5.
        /// </summary>
        public void LoadConfigAsync(System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool defaultValue, object userState) {
            if ((this.onBeginLoadConfigDelegate == null)) {
                this.onBeginLoadConfigDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadConfig);
            }
            if ((this.onEndLoadConfigDelegate == null)) {
                this.onEndLoadConfigDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadConfig);
            }
            if ((this.onLoadConfigCompletedDelegate == null)) {
                this.onLoadConfigCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadConfigCompleted);
            }
            base.InvokeAsync(this.onBeginLoadConfigDelegate, new object[] {
                        mandantId,
                        userName,
                        programName,
                        sectionName,
                        keyName,
                        defaultValue}, this.onEndLoadConfigDelegate, this.onLoadConfigCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same lookup as LoadConfig but without a userName argument. Its arrays therefore hold
        /// five slots, and every index after mandantId is one lower than in LoadConfig.
        /// </summary>
        public bool LoadConfigAuthenticatedUser(System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool defaultValue) {
            return base.Channel.LoadConfigAuthenticatedUser(mandantId, programName, sectionName, keyName, defaultValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadConfigAuthenticatedUser(System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool defaultValue, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadConfigAuthenticatedUser(mandantId, programName, sectionName, keyName, defaultValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndLoadConfigAuthenticatedUser(System.IAsyncResult result) {
            return base.Channel.EndLoadConfigAuthenticatedUser(result);
        }
        
        /// <summary>
        /// programName sits in slot 1 here, where LoadConfig has userName. Code copied between the
        /// two methods must have every index adjusted.
        /// </summary>
        private System.IAsyncResult OnBeginLoadConfigAuthenticatedUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Nullable<long> mandantId = ((System.Nullable<long>)(inValues[0]));
            string programName = ((string)(inValues[1]));
            string sectionName = ((string)(inValues[2]));
            string keyName = ((string)(inValues[3]));
            bool defaultValue = ((bool)(inValues[4]));
            return this.BeginLoadConfigAuthenticatedUser(mandantId, programName, sectionName, keyName, defaultValue, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the bool reply into the one-element Results array.
        /// </summary>
        private object[] OnEndLoadConfigAuthenticatedUser(System.IAsyncResult result) {
            bool retVal = this.EndLoadConfigAuthenticatedUser(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadConfigAuthenticatedUserCompleted with the boxed bool result, when a handler
        /// is attached.
        /// </summary>
        private void OnLoadConfigAuthenticatedUserCompleted(object state) {
            if ((this.LoadConfigAuthenticatedUserCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadConfigAuthenticatedUserCompleted(this, new LoadConfigAuthenticatedUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void LoadConfigAuthenticatedUserAsync(System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool defaultValue) {
            this.LoadConfigAuthenticatedUserAsync(mandantId, programName, sectionName, keyName, defaultValue, null);
        }
        
        /// <summary>
        /// The five-slot array below must match OnBeginLoadConfigAuthenticatedUser, with
        /// defaultValue in slot 4.
        /// </summary>
        public void LoadConfigAuthenticatedUserAsync(System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool defaultValue, object userState) {
            if ((this.onBeginLoadConfigAuthenticatedUserDelegate == null)) {
                this.onBeginLoadConfigAuthenticatedUserDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadConfigAuthenticatedUser);
            }
            if ((this.onEndLoadConfigAuthenticatedUserDelegate == null)) {
                this.onEndLoadConfigAuthenticatedUserDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadConfigAuthenticatedUser);
            }
            if ((this.onLoadConfigAuthenticatedUserCompletedDelegate == null)) {
                this.onLoadConfigAuthenticatedUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadConfigAuthenticatedUserCompleted);
            }
            base.InvokeAsync(this.onBeginLoadConfigAuthenticatedUserDelegate, new object[] {
                        mandantId,
                        programName,
                        sectionName,
                        keyName,
                        defaultValue}, this.onEndLoadConfigAuthenticatedUserDelegate, this.onLoadConfigAuthenticatedUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Writes a single bool under the given key path. value takes the position that LoadConfig
        /// uses for defaultValue.
        /// </summary>
        public void SaveConfig(System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool value) {
            base.Channel.SaveConfig(mandantId, userName, programName, sectionName, keyName, value);
        }
        
        /// <summary>
        /// Same six arguments as the blocking SaveConfig, then the callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveConfig(System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool value, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveConfig(mandantId, userName, programName, sectionName, keyName, value, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSaveConfig(System.IAsyncResult result) {
            base.Channel.EndSaveConfig(result);
        }
        
        /// <summary>
        /// Reads the same six-slot layout as OnBeginLoadConfig, with value in slot 5 in place of
        /// defaultValue.
        /// </summary>
        private System.IAsyncResult OnBeginSaveConfig(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Nullable<long> mandantId = ((System.Nullable<long>)(inValues[0]));
            string userName = ((string)(inValues[1]));
            string programName = ((string)(inValues[2]));
            string sectionName = ((string)(inValues[3]));
            string keyName = ((string)(inValues[4]));
            bool value = ((bool)(inValues[5]));
            return this.BeginSaveConfig(mandantId, userName, programName, sectionName, keyName, value, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because saving a setting has no reply.
        /// </summary>
        private object[] OnEndSaveConfig(System.IAsyncResult result) {
            this.EndSaveConfig(result);
            return null;
        }
        
        /// <summary>
        /// Reports only Error, Cancelled and UserState, because SaveConfig returns nothing.
        /// </summary>
        private void OnSaveConfigCompleted(object state) {
            if ((this.SaveConfigCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveConfigCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState to the SaveConfigAsync overload that takes a userState.
        /// </summary>
        public void SaveConfigAsync(System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool value) {
            this.SaveConfigAsync(mandantId, userName, programName, sectionName, keyName, value, null);
        }
    }
}
