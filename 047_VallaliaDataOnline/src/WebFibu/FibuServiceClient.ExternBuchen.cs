/*
 * Forwards each IFibuService operation to the WCF channel held by ClientBase, offering up to three
 * ways to call it: a blocking call, a Begin/End pair built on IAsyncResult, and an event-based
 * ...Async method. The event-based path packs the arguments into an object array and hands it to
 * ClientBase.InvokeAsync along with three delegates. The On-Begin delegate unpacks that array by
 * position and calls the Begin method. When the call finishes, the On-End delegate calls the End
 * method and repacks any out values and the return value into a new array. ClientBase then posts
 * the completion delegate, which wraps results, error, cancel flag and user state in a typed
 * event-args object and raises the matching Completed event. The only per-instance state touched
 * here is the set of cached delegate fields, each built on first use.
 */
namespace Vallalia.Data.Online.WebFibu {
    using System;
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>, Vallalia.Data.Online.WebFibu.IFibuService, Vallalia.Data.Online.IOnlineService {
        
        /// <summary>
        /// Ends an asynchronous count started with BeginCountKamBuchungen and must be given the
        /// IAsyncResult from that Begin call. A fault reported by the service is thrown from this
        /// call. The Advanced attribute hides the method from default IntelliSense lists, which
        /// puts the event-based CountKamBuchungenAsync in front of callers.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndCountKamBuchungen(System.IAsyncResult result) {
            return base.Channel.EndCountKamBuchungen(result);
        }
        
        /// <summary>
        /// InvokeAsync calls this adapter with the packed argument array. Slot 0 must hold a boxed
        /// long: unboxing straight to long throws InvalidCastException for a boxed int or any other
        /// type. CountKamBuchungenAsync boxes its own long parameter, so the types always match on
        /// that path.
        /// </summary>
        private System.IAsyncResult OnBeginCountKamBuchungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long kontoId = ((long)(inValues[0]));
            return this.BeginCountKamBuchungen(kontoId, callback, asyncState);
        }
        
        /// <summary>
        /// Runs once the Begin call has completed. It ends the operation and boxes the int count
        /// into a one-element array, which ClientBase keeps as the Results of the completed event
        /// args. If EndCountKamBuchungen throws, ClientBase records the exception as Error and
        /// leaves Results null.
        /// </summary>
        private object[] OnEndCountKamBuchungen(System.IAsyncResult result) {
            int retVal = this.EndCountKamBuchungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// ClientBase posts this callback through the synchronization context captured when
        /// CountKamBuchungenAsync was called, so a call made on a UI thread raises the event there.
        /// The state argument is the InvokeAsyncCompletedEventArgs built by ClientBase. With no
        /// handler subscribed, the result is dropped without notice.
        /// </summary>
        private void OnCountKamBuchungenCompleted(object state) {
            if ((this.CountKamBuchungenCompleted != null)) {
                System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CountKamBuchungenCompleted(this, new CountKamBuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// With a null user state, handlers cannot use UserState to tell overlapping calls apart.
        /// </summary>
        public void CountKamBuchungenAsync(long kontoId) {
            this.CountKamBuchungenAsync(kontoId, null);
        }
        
        /// <summary>
        /// Returns at once. The count arrives later through CountKamBuchungenCompleted, or as Error
        /// in its event args if the call fails.
        /// </summary>
        public void CountKamBuchungenAsync(long kontoId, object userState) {
            // The three delegates are created on the first call and kept in fields, so later calls
            // on this instance reuse the same objects instead of allocating new ones each time.
            if ((this.onBeginCountKamBuchungenDelegate == null)) {
                this.onBeginCountKamBuchungenDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.BeginOperationDelegate(this.OnBeginCountKamBuchungen);
            }
            if ((this.onEndCountKamBuchungenDelegate == null)) {
                this.onEndCountKamBuchungenDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.EndOperationDelegate(this.OnEndCountKamBuchungen);
            }
            if ((this.onCountKamBuchungenCompletedDelegate == null)) {
                this.onCountKamBuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCountKamBuchungenCompleted);
            }
            // The array order must match the indices read in OnBeginCountKamBuchungen. Here
            // kontoId is the only element and goes to slot 0.
            base.InvokeAsync(this.onBeginCountKamBuchungenDelegate, new object[] {
                        kontoId}, this.onEndCountKamBuchungenDelegate, this.onCountKamBuchungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocks until the service replies or the channel throws. The channel fills the out
        /// parameter buchenErrors directly and also returns the main TransportBox.
        /// </summary>
        public TransportBox ExternBuchen(out TransportBox buchenErrors, long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck) {
            return base.Channel.ExternBuchen(out buchenErrors, mandantId, quelle, buchenArgs, onlyCheck);
        }
        
        /// <summary>
        /// Starts the same operation without blocking. The out value cannot be returned here; only
        /// EndExternBuchen delivers it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExternBuchen(long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExternBuchen(mandantId, quelle, buchenArgs, onlyCheck, callback, asyncState);
        }
        
        /// <summary>
        /// Takes the IAsyncResult from BeginExternBuchen and returns the main result plus
        /// buchenErrors through the out parameter. That is the same pair the blocking ExternBuchen
        /// hands back in one step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndExternBuchen(out TransportBox buchenErrors, System.IAsyncResult result) {
            return base.Channel.EndExternBuchen(out buchenErrors, result);
        }
        
        /// <summary>
        /// Unpacks the four boxed arguments from positions 0 to 3, in the order ExternBuchenAsync
        /// packs them. Changing the order on one side without the other breaks the unboxing casts
        /// at run time or passes values to the wrong parameter.
        /// </summary>
        private System.IAsyncResult OnBeginExternBuchen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            // The enum must arrive boxed as Vallalia.Buchungsquellen itself; a boxed int would
            // fail to unbox here.
            Vallalia.Buchungsquellen quelle = ((Vallalia.Buchungsquellen)(inValues[1]));
            TransportBox buchenArgs = ((TransportBox)(inValues[2]));
            // onlyCheck must arrive as a boxed bool, which the bool parameter of ExternBuchenAsync
            // guarantees.
            bool onlyCheck = ((bool)(inValues[3]));
            return this.BeginExternBuchen(mandantId, quelle, buchenArgs, onlyCheck, callback, asyncState);
        }
        
        private object[] OnEndExternBuchen(System.IAsyncResult result) {
            // buchenErrors starts as default(TransportBox), and EndExternBuchen assigns it through
            // out before it is read.
            TransportBox buchenErrors = base.GetDefaultValueForInitialization<TransportBox>();
            TransportBox retVal = this.EndExternBuchen(out buchenErrors, result);
            // Out value first, then return value: Results[0] is buchenErrors and Results[1] is the
            // returned TransportBox. Anything that reads the completed event args by index depends
            // on this order.
            return new object[] {
                    buchenErrors,
                    retVal};
        }
        
        private void OnExternBuchenCompleted(object state) {
            // Converts ClientBase's generic completion args into ExternBuchenCompletedEventArgs
            // and passes Results through unchanged. When Error is set, Results is null, so
            // handlers should check Error before reading either TransportBox.
            if ((this.ExternBuchenCompleted != null)) {
                System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ExternBuchenCompleted(this, new ExternBuchenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void ExternBuchenAsync(long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck) {
            this.ExternBuchenAsync(mandantId, quelle, buchenArgs, onlyCheck, null);
        }
        
        /// <summary>
        /// Non-blocking entry point. Both the main result and buchenErrors come back only through
        /// ExternBuchenCompleted.
        /// </summary>
        public void ExternBuchenAsync(long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck, object userState) {
            // Only the first call on this instance builds these delegates. Nothing here resets
            // them, so they live as long as the client object.
            if ((this.onBeginExternBuchenDelegate == null)) {
                this.onBeginExternBuchenDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.BeginOperationDelegate(this.OnBeginExternBuchen);
            }
            if ((this.onEndExternBuchenDelegate == null)) {
                this.onEndExternBuchenDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.EndOperationDelegate(this.OnEndExternBuchen);
            }
            if ((this.onExternBuchenCompletedDelegate == null)) {
                this.onExternBuchenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExternBuchenCompleted);
            }
            // quelle is boxed with its enum type Vallalia.Buchungsquellen, which is the exact type
            // OnBeginExternBuchen unboxes to. Argument order here fixes the slot indices used
            // there.
            base.InvokeAsync(this.onBeginExternBuchenDelegate, new object[] {
                        mandantId,
                        quelle,
                        buchenArgs,
                        onlyCheck}, this.onEndExternBuchenDelegate, this.onExternBuchenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that takes the same inputs as ExternBuchen but goes to a separate service
        /// operation. The channel fills its single out parameter before the method returns.
        /// </summary>
        public TransportBox ExternBuchenWithSpecialTransaction(out TransportBox buchenErrorsExceptionTransactionKontenwerte, long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck) {
            return base.Channel.ExternBuchenWithSpecialTransaction(out buchenErrorsExceptionTransactionKontenwerte, mandantId, quelle, buchenArgs, onlyCheck);
        }
        
        /// <summary>
        /// Non-blocking start. The out value is only available later from
        /// EndExternBuchenWithSpecialTransaction.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExternBuchenWithSpecialTransaction(long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExternBuchenWithSpecialTransaction(mandantId, quelle, buchenArgs, onlyCheck, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginExternBuchenWithSpecialTransaction. It returns
        /// the main result and fills the out parameter in the same step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndExternBuchenWithSpecialTransaction(out TransportBox buchenErrorsExceptionTransactionKontenwerte, System.IAsyncResult result) {
            return base.Channel.EndExternBuchenWithSpecialTransaction(out buchenErrorsExceptionTransactionKontenwerte, result);
        }
        
        /// <summary>
        /// Reads slots 0 to 3 in the order ExternBuchenWithSpecialTransactionAsync packs them. Slot
        /// 1 must hold a boxed Vallalia.Buchungsquellen, the same exact-type rule as in
        /// OnBeginExternBuchen.
        /// </summary>
        private System.IAsyncResult OnBeginExternBuchenWithSpecialTransaction(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.Buchungsquellen quelle = ((Vallalia.Buchungsquellen)(inValues[1]));
            TransportBox buchenArgs = ((TransportBox)(inValues[2]));
            bool onlyCheck = ((bool)(inValues[3]));
            return this.BeginExternBuchenWithSpecialTransaction(mandantId, quelle, buchenArgs, onlyCheck, callback, asyncState);
        }
        
        /// <summary>
        /// Uses the same layout as OnEndExternBuchen: the out value at index 0, the main result at
        /// index 1.
        /// </summary>
        private object[] OnEndExternBuchenWithSpecialTransaction(System.IAsyncResult result) {
            TransportBox buchenErrorsExceptionTransactionKontenwerte = base.GetDefaultValueForInitialization<TransportBox>();
            TransportBox retVal = this.EndExternBuchenWithSpecialTransaction(out buchenErrorsExceptionTransactionKontenwerte, result);
            return new object[] {
                    buchenErrorsExceptionTransactionKontenwerte,
                    retVal};
        }
        
        /// <summary>
        /// Raises ExternBuchenWithSpecialTransactionCompleted on the captured synchronization
        /// context. With no subscriber, both returned TransportBox values are dropped.
        /// </summary>
        private void OnExternBuchenWithSpecialTransactionCompleted(object state) {
            if ((this.ExternBuchenWithSpecialTransactionCompleted != null)) {
                System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ExternBuchenWithSpecialTransactionCompleted(this, new ExternBuchenWithSpecialTransactionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void ExternBuchenWithSpecialTransactionAsync(long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck) {
            this.ExternBuchenWithSpecialTransactionAsync(mandantId, quelle, buchenArgs, onlyCheck, null);
        }
        
        /// <summary>
        /// Event-based entry point. Its three delegates are cached in their own fields, separate
        /// from those of ExternBuchenAsync, so the two operations never share callbacks.
        /// </summary>
        public void ExternBuchenWithSpecialTransactionAsync(long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck, object userState) {
            if ((this.onBeginExternBuchenWithSpecialTransactionDelegate == null)) {
                this.onBeginExternBuchenWithSpecialTransactionDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.BeginOperationDelegate(this.OnBeginExternBuchenWithSpecialTransaction);
            }
            if ((this.onEndExternBuchenWithSpecialTransactionDelegate == null)) {
                this.onEndExternBuchenWithSpecialTransactionDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.EndOperationDelegate(this.OnEndExternBuchenWithSpecialTransaction);
            }
            if ((this.onExternBuchenWithSpecialTransactionCompletedDelegate == null)) {
                this.onExternBuchenWithSpecialTransactionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExternBuchenWithSpecialTransactionCompleted);
            }
            // The four values are packed in the order that
            // OnBeginExternBuchenWithSpecialTransaction reads back by index.
            base.InvokeAsync(this.onBeginExternBuchenWithSpecialTransactionDelegate, new object[] {
                        mandantId,
                        quelle,
                        buchenArgs,
                        onlyCheck}, this.onEndExternBuchenWithSpecialTransactionDelegate, this.onExternBuchenWithSpecialTransactionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns a bool, while the computed TransportBox comes back through the out parameter
        /// result, which the channel fills before returning.
        /// </summary>
        public bool CalculateBuchung(out TransportBox result, TransportBox buchung) {
            return base.Channel.CalculateBuchung(out result, buchung);
        }
        
        /// <summary>
        /// Non-blocking start. The computed TransportBox is only available from
        /// EndCalculateBuchung.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCalculateBuchung(TransportBox buchung, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCalculateBuchung(buchung, callback, asyncState);
        }
        
        /// <summary>
        /// The out parameter is called result1 because the name result is already taken by the
        /// IAsyncResult parameter. It carries the same value as the out result of CalculateBuchung.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndCalculateBuchung(out TransportBox result1, System.IAsyncResult result) {
            return base.Channel.EndCalculateBuchung(out result1, result);
        }
        
        private System.IAsyncResult OnBeginCalculateBuchung(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchung = ((TransportBox)(inValues[0]));
            return this.BeginCalculateBuchung(buchung, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the TransportBox at index 0 and the boxed bool at index 1. For example, a true
        /// return with box b yields { b, true }.
        /// </summary>
        private object[] OnEndCalculateBuchung(System.IAsyncResult result) {
            TransportBox result1 = base.GetDefaultValueForInitialization<TransportBox>();
            bool retVal = this.EndCalculateBuchung(out result1, result);
            return new object[] {
                    result1,
                    retVal};
        }
        
        /// <summary>
        /// Raises CalculateBuchungCompleted with both values. On failure, Error is set and Results
        /// is null.
        /// </summary>
        private void OnCalculateBuchungCompleted(object state) {
            if ((this.CalculateBuchungCompleted != null)) {
                System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CalculateBuchungCompleted(this, new CalculateBuchungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void CalculateBuchungAsync(TransportBox buchung) {
            this.CalculateBuchungAsync(buchung, null);
        }
        
        /// <summary>
        /// Non-blocking entry point. The bool and the computed TransportBox arrive together through
        /// CalculateBuchungCompleted.
        /// </summary>
        public void CalculateBuchungAsync(TransportBox buchung, object userState) {
            if ((this.onBeginCalculateBuchungDelegate == null)) {
                this.onBeginCalculateBuchungDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.BeginOperationDelegate(this.OnBeginCalculateBuchung);
            }
            if ((this.onEndCalculateBuchungDelegate == null)) {
                this.onEndCalculateBuchungDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.EndOperationDelegate(this.OnEndCalculateBuchung);
            }
            if ((this.onCalculateBuchungCompletedDelegate == null)) {
                this.onCalculateBuchungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCalculateBuchungCompleted);
            }
            // The single TransportBox goes into slot 0, which OnBeginCalculateBuchung casts back.
            base.InvokeAsync(this.onBeginCalculateBuchungDelegate, new object[] {
                        buchung}, this.onEndCalculateBuchungDelegate, this.onCalculateBuchungCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call. The two bool flags are passed through unchanged, and the service's whole
        /// answer is one TransportBox, so there are no out values.
        /// </summary>
        public TransportBox ValidateBuchung(TransportBox buchung, TransportBox maskeSettings, bool checkUStId, bool checkUStIdSts) {
            return base.Channel.ValidateBuchung(buchung, maskeSettings, checkUStId, checkUStIdSts);
        }
        
        /// <summary>
        /// Non-blocking start. The answer is fetched with EndValidateBuchung.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginValidateBuchung(TransportBox buchung, TransportBox maskeSettings, bool checkUStId, bool checkUStIdSts, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginValidateBuchung(buchung, maskeSettings, checkUStId, checkUStIdSts, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndValidateBuchung(System.IAsyncResult result) {
            return base.Channel.EndValidateBuchung(result);
        }
        
        /// <summary>
        /// Slots 0 and 1 are TransportBox values and slots 2 and 3 are bools. Swapping the two
        /// bools in ValidateBuchungAsync would still unbox without error and would silently
        /// exchange checkUStId and checkUStIdSts.
        /// </summary>
        private System.IAsyncResult OnBeginValidateBuchung(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchung = ((TransportBox)(inValues[0]));
            TransportBox maskeSettings = ((TransportBox)(inValues[1]));
            bool checkUStId = ((bool)(inValues[2]));
            bool checkUStIdSts = ((bool)(inValues[3]));
            return this.BeginValidateBuchung(buchung, maskeSettings, checkUStId, checkUStIdSts, callback, asyncState);
        }
        
        /// <summary>
        /// One-element result array holding the returned TransportBox at index 0.
        /// </summary>
        private object[] OnEndValidateBuchung(System.IAsyncResult result) {
            TransportBox retVal = this.EndValidateBuchung(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises ValidateBuchungCompleted on the captured synchronization context, or drops the
        /// result if no handler is attached.
        /// </summary>
        private void OnValidateBuchungCompleted(object state) {
            if ((this.ValidateBuchungCompleted != null)) {
                System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ValidateBuchungCompleted(this, new ValidateBuchungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void ValidateBuchungAsync(TransportBox buchung, TransportBox maskeSettings, bool checkUStId, bool checkUStIdSts) {
            this.ValidateBuchungAsync(buchung, maskeSettings, checkUStId, checkUStIdSts, null);
        }
        
        /// <summary>
        /// Non-blocking entry point. The result arrives through ValidateBuchungCompleted.
        /// </summary>
        public void ValidateBuchungAsync(TransportBox buchung, TransportBox maskeSettings, bool checkUStId, bool checkUStIdSts, object userState) {
            if ((this.onBeginValidateBuchungDelegate == null)) {
                this.onBeginValidateBuchungDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.BeginOperationDelegate(this.OnBeginValidateBuchung);
            }
            if ((this.onEndValidateBuchungDelegate == null)) {
                this.onEndValidateBuchungDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.EndOperationDelegate(this.OnEndValidateBuchung);
            }
            if ((this.onValidateBuchungCompletedDelegate == null)) {
                this.onValidateBuchungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnValidateBuchungCompleted);
            }
            // Packing order buchung, maskeSettings, checkUStId, checkUStIdSts matches the indices
            // 0 to 3 read in OnBeginValidateBuchung.
            base.InvokeAsync(this.onBeginValidateBuchungDelegate, new object[] {
                        buchung,
                        maskeSettings,
                        checkUStId,
                        checkUStIdSts}, this.onEndValidateBuchungDelegate, this.onValidateBuchungCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that passes mandantId and both flags to the channel as given and returns
        /// its TransportBox.
        /// </summary>
        public TransportBox GetCurrentFibuWirtschaftsjahr(long mandantId, bool fallbackBilanz, bool loadKontenplan) {
            return base.Channel.GetCurrentFibuWirtschaftsjahr(mandantId, fallbackBilanz, loadKontenplan);
        }
        
        /// <summary>
        /// Non-blocking start, paired with EndGetCurrentFibuWirtschaftsjahr.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCurrentFibuWirtschaftsjahr(long mandantId, bool fallbackBilanz, bool loadKontenplan, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCurrentFibuWirtschaftsjahr(mandantId, fallbackBilanz, loadKontenplan, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetCurrentFibuWirtschaftsjahr(System.IAsyncResult result) {
            return base.Channel.EndGetCurrentFibuWirtschaftsjahr(result);
        }
        
        /// <summary>
        /// fallbackBilanz sits at slot 1 and loadKontenplan at slot 2. Both are bools, so
        /// exchanging them in the packing array would not fail the casts and would quietly swap
        /// their meanings.
        /// </summary>
        private System.IAsyncResult OnBeginGetCurrentFibuWirtschaftsjahr(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            bool fallbackBilanz = ((bool)(inValues[1]));
            bool loadKontenplan = ((bool)(inValues[2]));
            return this.BeginGetCurrentFibuWirtschaftsjahr(mandantId, fallbackBilanz, loadKontenplan, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single returned TransportBox at index 0.
        /// </summary>
        private object[] OnEndGetCurrentFibuWirtschaftsjahr(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetCurrentFibuWirtschaftsjahr(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetCurrentFibuWirtschaftsjahrCompleted when a handler is attached.
        /// </summary>
        private void OnGetCurrentFibuWirtschaftsjahrCompleted(object state) {
            if ((this.GetCurrentFibuWirtschaftsjahrCompleted != null)) {
                System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCurrentFibuWirtschaftsjahrCompleted(this, new GetCurrentFibuWirtschaftsjahrCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCurrentFibuWirtschaftsjahrAsync(long mandantId, bool fallbackBilanz, bool loadKontenplan) {
            this.GetCurrentFibuWirtschaftsjahrAsync(mandantId, fallbackBilanz, loadKontenplan, null);
        }
        
        /// <summary>
        /// Non-blocking entry point. The three arguments are packed in the order the On-Begin
        /// adapter reads them.
        /// </summary>
        public void GetCurrentFibuWirtschaftsjahrAsync(long mandantId, bool fallbackBilanz, bool loadKontenplan, object userState) {
            if ((this.onBeginGetCurrentFibuWirtschaftsjahrDelegate == null)) {
                this.onBeginGetCurrentFibuWirtschaftsjahrDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.BeginOperationDelegate(this.OnBeginGetCurrentFibuWirtschaftsjahr);
            }
            if ((this.onEndGetCurrentFibuWirtschaftsjahrDelegate == null)) {
                this.onEndGetCurrentFibuWirtschaftsjahrDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.EndOperationDelegate(this.OnEndGetCurrentFibuWirtschaftsjahr);
            }
            if ((this.onGetCurrentFibuWirtschaftsjahrCompletedDelegate == null)) {
                this.onGetCurrentFibuWirtschaftsjahrCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCurrentFibuWirtschaftsjahrCompleted);
            }
            base.InvokeAsync(this.onBeginGetCurrentFibuWirtschaftsjahrDelegate, new object[] {
                        mandantId,
                        fallbackBilanz,
                        loadKontenplan}, this.onEndGetCurrentFibuWirtschaftsjahrDelegate, this.onGetCurrentFibuWirtschaftsjahrCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that fetches by mandantId and id. The loadKontenplan flag is passed to the
        /// channel unchanged.
        /// </summary>
        public TransportBox GetWirtschaftsjahr(long mandantId, long id, bool loadKontenplan) {
            return base.Channel.GetWirtschaftsjahr(mandantId, id, loadKontenplan);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetWirtschaftsjahr(long mandantId, long id, bool loadKontenplan, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWirtschaftsjahr(mandantId, id, loadKontenplan, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetWirtschaftsjahr(System.IAsyncResult result) {
            return base.Channel.EndGetWirtschaftsjahr(result);
        }
        
        /// <summary>
        /// mandantId and id are both longs at slots 0 and 1. Exchanging them would still unbox
        /// without error and would send the wrong values.
        /// </summary>
        private System.IAsyncResult OnBeginGetWirtschaftsjahr(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long id = ((long)(inValues[1]));
            bool loadKontenplan = ((bool)(inValues[2]));
            return this.BeginGetWirtschaftsjahr(mandantId, id, loadKontenplan, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single returned TransportBox at index 0.
        /// </summary>
        private object[] OnEndGetWirtschaftsjahr(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetWirtschaftsjahr(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetWirtschaftsjahrCompleted on the captured synchronization context, or drops the
        /// result if no handler is attached.
        /// </summary>
        private void OnGetWirtschaftsjahrCompleted(object state) {
            if ((this.GetWirtschaftsjahrCompleted != null)) {
                System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetWirtschaftsjahrCompleted(this, new GetWirtschaftsjahrCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetWirtschaftsjahrAsync(long mandantId, long id, bool loadKontenplan) {
            this.GetWirtschaftsjahrAsync(mandantId, id, loadKontenplan, null);
        }
        
        /// <summary>
        /// Non-blocking entry point, with the result delivered through GetWirtschaftsjahrCompleted.
        /// </summary>
        public void GetWirtschaftsjahrAsync(long mandantId, long id, bool loadKontenplan, object userState) {
            if ((this.onBeginGetWirtschaftsjahrDelegate == null)) {
                this.onBeginGetWirtschaftsjahrDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.BeginOperationDelegate(this.OnBeginGetWirtschaftsjahr);
            }
            if ((this.onEndGetWirtschaftsjahrDelegate == null)) {
                this.onEndGetWirtschaftsjahrDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.EndOperationDelegate(this.OnEndGetWirtschaftsjahr);
            }
            if ((this.onGetWirtschaftsjahrCompletedDelegate == null)) {
                this.onGetWirtschaftsjahrCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetWirtschaftsjahrCompleted);
            }
            base.InvokeAsync(this.onBeginGetWirtschaftsjahrDelegate, new object[] {
                        mandantId,
                        id,
                        loadKontenplan}, this.onEndGetWirtschaftsjahrDelegate, this.onGetWirtschaftsjahrCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call. The DateTime is handed to the channel as is, including whatever Kind it
        /// carries.
        /// </summary>
        public TransportBox GetWirtschaftsjahrByDate(long mandantId, System.DateTime date, bool loadKontenplan) {
            return base.Channel.GetWirtschaftsjahrByDate(mandantId, date, loadKontenplan);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetWirtschaftsjahrByDate(long mandantId, System.DateTime date, bool loadKontenplan, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWirtschaftsjahrByDate(mandantId, date, loadKontenplan, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetWirtschaftsjahrByDate(System.IAsyncResult result) {
            return base.Channel.EndGetWirtschaftsjahrByDate(result);
        }
        
        private System.IAsyncResult OnBeginGetWirtschaftsjahrByDate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            // Slot 1 must hold a boxed System.DateTime for this unboxing cast.
            // GetWirtschaftsjahrByDateAsync boxes its DateTime parameter, so the types match on
            // that path.
            System.DateTime date = ((System.DateTime)(inValues[1]));
            bool loadKontenplan = ((bool)(inValues[2]));
            return this.BeginGetWirtschaftsjahrByDate(mandantId, date, loadKontenplan, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single returned TransportBox at index 0.
        /// </summary>
        private object[] OnEndGetWirtschaftsjahrByDate(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetWirtschaftsjahrByDate(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetWirtschaftsjahrByDateCompleted when a handler is attached.
        /// </summary>
        private void OnGetWirtschaftsjahrByDateCompleted(object state) {
            if ((this.GetWirtschaftsjahrByDateCompleted != null)) {
                System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetWirtschaftsjahrByDateCompleted(this, new GetWirtschaftsjahrByDateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetWirtschaftsjahrByDateAsync(long mandantId, System.DateTime date, bool loadKontenplan) {
            this.GetWirtschaftsjahrByDateAsync(mandantId, date, loadKontenplan, null);
        }
        
        /// <summary>
        /// Non-blocking entry point. date is packed at slot 1, between mandantId and
        /// loadKontenplan.
        /// </summary>
        public void GetWirtschaftsjahrByDateAsync(long mandantId, System.DateTime date, bool loadKontenplan, object userState) {
            if ((this.onBeginGetWirtschaftsjahrByDateDelegate == null)) {
                this.onBeginGetWirtschaftsjahrByDateDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.BeginOperationDelegate(this.OnBeginGetWirtschaftsjahrByDate);
            }
            if ((this.onEndGetWirtschaftsjahrByDateDelegate == null)) {
                this.onEndGetWirtschaftsjahrByDateDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.EndOperationDelegate(this.OnEndGetWirtschaftsjahrByDate);
            }
            if ((this.onGetWirtschaftsjahrByDateCompletedDelegate == null)) {
                this.onGetWirtschaftsjahrByDateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetWirtschaftsjahrByDateCompleted);
            }
            base.InvokeAsync(this.onBeginGetWirtschaftsjahrByDateDelegate, new object[] {
                        mandantId,
                        date,
                        loadKontenplan}, this.onEndGetWirtschaftsjahrByDateDelegate, this.onGetWirtschaftsjahrByDateCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call taking only the id and returning the service's TransportBox.
        /// </summary>
        public TransportBox GetKontenplan(long id) {
            return base.Channel.GetKontenplan(id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKontenplan(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKontenplan(id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetKontenplan(System.IAsyncResult result) {
            return base.Channel.EndGetKontenplan(result);
        }
        
        /// <summary>
        /// Slot 0 must hold a boxed long, as packed by GetKontenplanAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetKontenplan(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long id = ((long)(inValues[0]));
            return this.BeginGetKontenplan(id, callback, asyncState);
        }
        
        private object[] OnEndGetKontenplan(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetKontenplan(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetKontenplanCompleted when a handler is attached. Otherwise the result is
        /// discarded.
        /// </summary>
        private void OnGetKontenplanCompleted(object state) {
            if ((this.GetKontenplanCompleted != null)) {
                System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKontenplanCompleted(this, new GetKontenplanCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKontenplanAsync(long id) {
            this.GetKontenplanAsync(id, null);
        }
        
        /// <summary>
        /// Non-blocking entry point. The single id goes into slot 0 of the argument array.
        /// </summary>
        public void GetKontenplanAsync(long id, object userState) {
            if ((this.onBeginGetKontenplanDelegate == null)) {
                this.onBeginGetKontenplanDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.BeginOperationDelegate(this.OnBeginGetKontenplan);
            }
            if ((this.onEndGetKontenplanDelegate == null)) {
                this.onEndGetKontenplanDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.EndOperationDelegate(this.OnEndGetKontenplan);
            }
            if ((this.onGetKontenplanCompletedDelegate == null)) {
                this.onGetKontenplanCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKontenplanCompleted);
            }
            base.InvokeAsync(this.onBeginGetKontenplanDelegate, new object[] {
                        id}, this.onEndGetKontenplanDelegate, this.onGetKontenplanCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call with no arguments.
        /// </summary>
        public TransportBox GetDavonPositionen() {
            return base.Channel.GetDavonPositionen();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDavonPositionen(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDavonPositionen(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetDavonPositionen(System.IAsyncResult result) {
            return base.Channel.EndGetDavonPositionen(result);
        }
        
        /// <summary>
        /// inValues is ignored because the operation takes no arguments, and
        /// GetDavonPositionenAsync passes null for it.
        /// </summary>
        private System.IAsyncResult OnBeginGetDavonPositionen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDavonPositionen(callback, asyncState);
        }
        
        private object[] OnEndGetDavonPositionen(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetDavonPositionen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetDavonPositionenCompleted when a handler is attached.
        /// </summary>
        private void OnGetDavonPositionenCompleted(object state) {
            if ((this.GetDavonPositionenCompleted != null)) {
                System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDavonPositionenCompleted(this, new GetDavonPositionenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDavonPositionenAsync() {
            this.GetDavonPositionenAsync(null);
        }
        
        public void GetDavonPositionenAsync(object userState) {
            if ((this.onBeginGetDavonPositionenDelegate == null)) {
                this.onBeginGetDavonPositionenDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.BeginOperationDelegate(this.OnBeginGetDavonPositionen);
            }
            if ((this.onEndGetDavonPositionenDelegate == null)) {
                this.onEndGetDavonPositionenDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.EndOperationDelegate(this.OnEndGetDavonPositionen);
            }
            if ((this.onGetDavonPositionenCompletedDelegate == null)) {
                this.onGetDavonPositionenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDavonPositionenCompleted);
            }
            // Passes null instead of an argument array. This holds only because
            // OnBeginGetDavonPositionen never reads inValues.
            base.InvokeAsync(this.onBeginGetDavonPositionenDelegate, null, this.onEndGetDavonPositionenDelegate, this.onGetDavonPositionenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// mandantId is nullable, so a null value is handed to the channel as is rather than being
        /// replaced by a number.
        /// </summary>
        public TransportBox GetKontenplaene(System.Nullable<long> mandantId) {
            return base.Channel.GetKontenplaene(mandantId);
        }
        
        /// <summary>
        /// Non-blocking start. The nullable mandantId is forwarded unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKontenplaene(System.Nullable<long> mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKontenplaene(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult from BeginGetKontenplaene. It returns the service's
        /// TransportBox or throws the call's failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetKontenplaene(System.IAsyncResult result) {
            return base.Channel.EndGetKontenplaene(result);
        }
    }
}
