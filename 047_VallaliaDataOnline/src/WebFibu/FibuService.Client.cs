/*
 * Client-side proxy for the bookkeeping service contract IFibuService, in which every call ends up
 * on the WCF channel exposed by ClientBase.Channel. Each operation here has a synchronous wrapper
 * and a Begin method, and most also have an End method and event-based Async overloads. The
 * synchronous form blocks and returns the reply, plus an out message where the contract has one.
 * In the event-based path, the Async method packs its arguments into an object[] and hands three
 * cached delegates to ClientBase.InvokeAsync. An OnBegin method unpacks them, an OnEnd method
 * repacks the reply into an object[], and an OnCompleted callback raises the matching Completed
 * event through the AsyncOperation that InvokeAsync captured.
 */
#pragma warning disable 1591

namespace Vallalia.Data.Online.WebFibu {
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        
        /// <remarks/>
        public TransportBox CopySachkonto(out string message, TransportBox konto, TransportBox kontenplan, string newNumber, bool clearKontonummern) {
            // Blocks until the service replies and fills message from the reply's out parameter; a
            // fault or communication error comes out of Channel as an exception, not as a null
            // return.
            return base.Channel.CopySachkonto(out message, konto, kontenplan, newNumber, clearKontonummern);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCopySachkonto(TransportBox konto, TransportBox kontenplan, string newNumber, bool clearKontonummern, System.AsyncCallback callback, object asyncState) {
            // Starts the call without blocking; the returned IAsyncResult must later go to
            // EndCopySachkonto, which is the only place the out message and the returned
            // TransportBox become available.
            return base.Channel.BeginCopySachkonto(konto, kontenplan, newNumber, clearKontonummern, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndCopySachkonto(out string message, System.IAsyncResult result) {
            // Completes a call started by BeginCopySachkonto, waiting if the reply has not arrived
            // yet; any service error is thrown here rather than from the Begin call.
            return base.Channel.EndCopySachkonto(out message, result);
        }
        
        /// <summary>
        /// InvokeAsync hands back the object[] built in CopySachkontoAsync, and it is unpacked here
        /// in the same order: konto, kontenplan, newNumber, clearKontonummern. If one order changes
        /// without the other, these casts throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginCopySachkonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox konto = ((TransportBox)(inValues[0]));
            TransportBox kontenplan = ((TransportBox)(inValues[1]));
            string newNumber = ((string)(inValues[2]));
            // Unboxing to bool needs the element to be exactly a boxed bool, which holds because
            // CopySachkontoAsync boxes its own bool parameter.
            bool clearKontonummern = ((bool)(inValues[3]));
            return this.BeginCopySachkonto(konto, kontenplan, newNumber, clearKontonummern, callback, asyncState);
        }
        
        /// <summary>
        /// Called by InvokeAsync once the channel finishes; packs the reply as object[] { message,
        /// retVal }, so completed handlers find the out message at Results[0] and the returned
        /// TransportBox at Results[1].
        /// </summary>
        private object[] OnEndCopySachkonto(System.IAsyncResult result) {
            // Starts as default(string), that is null; as an out argument it is assigned by
            // EndCopySachkonto whenever that call returns normally.
            string message = this.GetDefaultValueForInitialization<string>();
            TransportBox retVal = this.EndCopySachkonto(out message, result);
            return new object[] {
                    message,
                    retVal};
        }
        
        /// <summary>
        /// Runs as the SendOrPostCallback after InvokeAsync has the outcome; state is the
        /// InvokeAsyncCompletedEventArgs, whose Results, Error, Cancelled and UserState are copied
        /// into the operation-specific event args.
        /// </summary>
        private void OnCopySachkontoCompleted(object state) {
            // With no subscriber the outcome is dropped, including any Error, so a failed call
            // goes unnoticed.
            if ((this.CopySachkontoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CopySachkontoCompleted(this, new CopySachkontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CopySachkontoAsync(TransportBox konto, TransportBox kontenplan, string newNumber, bool clearKontonummern) {
            // Uses a null userState; handlers that must tell overlapping calls apart should get
            // them through the overload that takes a userState.
            this.CopySachkontoAsync(konto, kontenplan, newNumber, clearKontonummern, null);
        }
        
        /// <remarks/>
        public void CopySachkontoAsync(TransportBox konto, TransportBox kontenplan, string newNumber, bool clearKontonummern, object userState) {
            // The three delegates are created on first use and kept in fields, so later calls
            // reuse the same instances instead of allocating new ones each time.
            if ((this.onBeginCopySachkontoDelegate == null)) {
                this.onBeginCopySachkontoDelegate = new BeginOperationDelegate(this.OnBeginCopySachkonto);
            }
            if ((this.onEndCopySachkontoDelegate == null)) {
                this.onEndCopySachkontoDelegate = new EndOperationDelegate(this.OnEndCopySachkonto);
            }
            if ((this.onCopySachkontoCompletedDelegate == null)) {
                this.onCopySachkontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCopySachkontoCompleted);
            }
            // InvokeAsync returns at once. It calls the Begin delegate with this argument array,
            // calls the End delegate when the channel completes, and then posts the Completed
            // delegate with either the packed results or the caught exception in Error.
            base.InvokeAsync(this.onBeginCopySachkontoDelegate, new object[] {
                        konto,
                        kontenplan,
                        newNumber,
                        clearKontonummern}, this.onEndCopySachkontoDelegate, this.onCopySachkontoCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public string CreateKontoIndex(TransportBox konto, long kontenplanId, string kontoNummer) {
            // Synchronous call that returns the string sent back by the service for konto,
            // kontenplanId and kontoNummer; with no out message, failures arrive only as
            // exceptions.
            return base.Channel.CreateKontoIndex(konto, kontenplanId, kontoNummer);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateKontoIndex(TransportBox konto, long kontenplanId, string kontoNummer, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start; pair the returned IAsyncResult with EndCreateKontoIndex to
            // obtain the string.
            return base.Channel.BeginCreateKontoIndex(konto, kontenplanId, kontoNummer, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndCreateKontoIndex(System.IAsyncResult result) {
            // Waits for the reply if needed and returns the string; a service error is thrown
            // here.
            return base.Channel.EndCreateKontoIndex(result);
        }
        
        /// <summary>
        /// Unpacks in the order konto, kontenplanId, kontoNummer used by CreateKontoIndexAsync;
        /// kontenplanId must be boxed as a long there, since unboxing a boxed int as long throws.
        /// </summary>
        private System.IAsyncResult OnBeginCreateKontoIndex(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox konto = ((TransportBox)(inValues[0]));
            long kontenplanId = ((long)(inValues[1]));
            string kontoNummer = ((string)(inValues[2]));
            return this.BeginCreateKontoIndex(konto, kontenplanId, kontoNummer, callback, asyncState);
        }
        
        /// <summary>
        /// A single-element result: the string from EndCreateKontoIndex sits at Results[0] for the
        /// completed event.
        /// </summary>
        private object[] OnEndCreateKontoIndex(System.IAsyncResult result) {
            string retVal = this.EndCreateKontoIndex(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateKontoIndexCompleted(object state) {
            // Without a CreateKontoIndexCompleted handler the string and any error are discarded.
            if ((this.CreateKontoIndexCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateKontoIndexCompleted(this, new CreateKontoIndexCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CreateKontoIndexAsync(TransportBox konto, long kontenplanId, string kontoNummer) {
            // Delegates with userState null.
            this.CreateKontoIndexAsync(konto, kontenplanId, kontoNummer, null);
        }
        
        /// <remarks/>
        public void CreateKontoIndexAsync(TransportBox konto, long kontenplanId, string kontoNummer, object userState) {
            // The delegates are created lazily once and cached for all later CreateKontoIndexAsync
            // calls on this client.
            if ((this.onBeginCreateKontoIndexDelegate == null)) {
                this.onBeginCreateKontoIndexDelegate = new BeginOperationDelegate(this.OnBeginCreateKontoIndex);
            }
            if ((this.onEndCreateKontoIndexDelegate == null)) {
                this.onEndCreateKontoIndexDelegate = new EndOperationDelegate(this.OnEndCreateKontoIndex);
            }
            if ((this.onCreateKontoIndexCompletedDelegate == null)) {
                this.onCreateKontoIndexCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateKontoIndexCompleted);
            }
            // Argument order here fixes the indexes read in OnBeginCreateKontoIndex: 0 konto, 1
            // kontenplanId, 2 kontoNummer.
            base.InvokeAsync(this.onBeginCreateKontoIndexDelegate, new object[] {
                        konto,
                        kontenplanId,
                        kontoNummer}, this.onEndCreateKontoIndexDelegate, this.onCreateKontoIndexCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool DeletePersonenkonto(out string message, long kontoId) {
            // Returns the service's bool and fills message from the reply; this wrapper adds no
            // checks of its own on kontoId.
            return base.Channel.DeletePersonenkonto(out message, kontoId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeletePersonenkonto(long kontoId, System.AsyncCallback callback, object asyncState) {
            // Starts the delete without blocking; the bool and message come only from
            // EndDeletePersonenkonto.
            return base.Channel.BeginDeletePersonenkonto(kontoId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndDeletePersonenkonto(out string message, System.IAsyncResult result) {
            // The out message is available only after this call returns, together with the bool.
            return base.Channel.EndDeletePersonenkonto(out message, result);
        }
        
        /// <summary>
        /// The only input is kontoId, so the array built by DeletePersonenkontoAsync has exactly
        /// one element.
        /// </summary>
        private System.IAsyncResult OnBeginDeletePersonenkonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long kontoId = ((long)(inValues[0]));
            return this.BeginDeletePersonenkonto(kontoId, callback, asyncState);
        }
        
        /// <summary>
        /// Packs message before the bool, so Results[0] is the text and Results[1] the flag. The
        /// CopySachkonto, Delete and Synchronize operations in this class share this two-slot
        /// layout with message first.
        /// </summary>
        private object[] OnEndDeletePersonenkonto(System.IAsyncResult result) {
            string message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndDeletePersonenkonto(out message, result);
            return new object[] {
                    message,
                    retVal};
        }
        
        private void OnDeletePersonenkontoCompleted(object state) {
            // No handler means the bool, the message and any error are all dropped.
            if ((this.DeletePersonenkontoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeletePersonenkontoCompleted(this, new DeletePersonenkontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void DeletePersonenkontoAsync(long kontoId) {
            // Delegates with userState null.
            this.DeletePersonenkontoAsync(kontoId, null);
        }
        
        /// <remarks/>
        public void DeletePersonenkontoAsync(long kontoId, object userState) {
            // Lazy, cached creation of the three delegates, as for the other operations.
            if ((this.onBeginDeletePersonenkontoDelegate == null)) {
                this.onBeginDeletePersonenkontoDelegate = new BeginOperationDelegate(this.OnBeginDeletePersonenkonto);
            }
            if ((this.onEndDeletePersonenkontoDelegate == null)) {
                this.onEndDeletePersonenkontoDelegate = new EndOperationDelegate(this.OnEndDeletePersonenkonto);
            }
            if ((this.onDeletePersonenkontoCompletedDelegate == null)) {
                this.onDeletePersonenkontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeletePersonenkontoCompleted);
            }
            // One-element argument array; its index 0 is what OnBeginDeletePersonenkonto reads.
            base.InvokeAsync(this.onBeginDeletePersonenkontoDelegate, new object[] {
                        kontoId}, this.onEndDeletePersonenkontoDelegate, this.onDeletePersonenkontoCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool DeletePersonenkonten(out string message, long[] kontoIds) {
            // Sends the whole kontoIds array in one request and gets back one bool and one message
            // for the batch, not one per id.
            return base.Channel.DeletePersonenkonten(out message, kontoIds);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeletePersonenkonten(long[] kontoIds, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of the batch delete; the result is collected with
            // EndDeletePersonenkonten.
            return base.Channel.BeginDeletePersonenkonten(kontoIds, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndDeletePersonenkonten(out string message, System.IAsyncResult result) {
            // Returns the single bool for the whole batch and sets message from the same reply.
            return base.Channel.EndDeletePersonenkonten(out message, result);
        }
        
        private System.IAsyncResult OnBeginDeletePersonenkonten(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Casting null to long[] succeeds, so a null kontoIds is passed on unchanged to
            // BeginDeletePersonenkonten.
            long[] kontoIds = ((long[])(inValues[0]));
            return this.BeginDeletePersonenkonten(kontoIds, callback, asyncState);
        }
        
        /// <summary>
        /// Same two-slot layout: the message at Results[0] and the batch bool at Results[1].
        /// </summary>
        private object[] OnEndDeletePersonenkonten(System.IAsyncResult result) {
            string message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndDeletePersonenkonten(out message, result);
            return new object[] {
                    message,
                    retVal};
        }
        
        private void OnDeletePersonenkontenCompleted(object state) {
            // Without a DeletePersonenkontenCompleted handler the outcome is discarded.
            if ((this.DeletePersonenkontenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeletePersonenkontenCompleted(this, new DeletePersonenkontenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void DeletePersonenkontenAsync(long[] kontoIds) {
            // Delegates with userState null.
            this.DeletePersonenkontenAsync(kontoIds, null);
        }
        
        /// <remarks/>
        public void DeletePersonenkontenAsync(long[] kontoIds, object userState) {
            // Delegates are built once per client instance and then reused.
            if ((this.onBeginDeletePersonenkontenDelegate == null)) {
                this.onBeginDeletePersonenkontenDelegate = new BeginOperationDelegate(this.OnBeginDeletePersonenkonten);
            }
            if ((this.onEndDeletePersonenkontenDelegate == null)) {
                this.onEndDeletePersonenkontenDelegate = new EndOperationDelegate(this.OnEndDeletePersonenkonten);
            }
            if ((this.onDeletePersonenkontenCompletedDelegate == null)) {
                this.onDeletePersonenkontenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeletePersonenkontenCompleted);
            }
            // The array itself is boxed as one element; it is not spread over several slots.
            base.InvokeAsync(this.onBeginDeletePersonenkontenDelegate, new object[] {
                        kontoIds}, this.onEndDeletePersonenkontenDelegate, this.onDeletePersonenkontenCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool SynchronizePersonenkontoWithAccess(out string message, long mandantId, long[] kontenIds) {
            // Sends mandantId with a list of account ids and returns one bool and message for the
            // whole request.
            return base.Channel.SynchronizePersonenkontoWithAccess(out message, mandantId, kontenIds);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSynchronizePersonenkontoWithAccess(long mandantId, long[] kontenIds, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start; finish it with EndSynchronizePersonenkontoWithAccess to get the
            // bool and message.
            return base.Channel.BeginSynchronizePersonenkontoWithAccess(mandantId, kontenIds, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndSynchronizePersonenkontoWithAccess(out string message, System.IAsyncResult result) {
            // Waits if needed, then returns the bool and fills message; errors are thrown here.
            return base.Channel.EndSynchronizePersonenkontoWithAccess(out message, result);
        }
        
        /// <summary>
        /// The order is mandantId then kontenIds, matching the array in
        /// SynchronizePersonenkontoWithAccessAsync; swapping them would make both the long cast and
        /// the long[] cast fail.
        /// </summary>
        private System.IAsyncResult OnBeginSynchronizePersonenkontoWithAccess(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long[] kontenIds = ((long[])(inValues[1]));
            return this.BeginSynchronizePersonenkontoWithAccess(mandantId, kontenIds, callback, asyncState);
        }
        
        /// <summary>
        /// message goes to Results[0] and the bool to Results[1], as with the other operations that
        /// have an out message.
        /// </summary>
        private object[] OnEndSynchronizePersonenkontoWithAccess(System.IAsyncResult result) {
            string message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndSynchronizePersonenkontoWithAccess(out message, result);
            return new object[] {
                    message,
                    retVal};
        }
        
        private void OnSynchronizePersonenkontoWithAccessCompleted(object state) {
            // No subscriber means the result and any error are lost.
            if ((this.SynchronizePersonenkontoWithAccessCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SynchronizePersonenkontoWithAccessCompleted(this, new SynchronizePersonenkontoWithAccessCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SynchronizePersonenkontoWithAccessAsync(long mandantId, long[] kontenIds) {
            // Delegates with userState null.
            this.SynchronizePersonenkontoWithAccessAsync(mandantId, kontenIds, null);
        }
        
        /// <remarks/>
        public void SynchronizePersonenkontoWithAccessAsync(long mandantId, long[] kontenIds, object userState) {
            // Cached delegates are shared by every SynchronizePersonenkontoWithAccessAsync call on
            // this client.
            if ((this.onBeginSynchronizePersonenkontoWithAccessDelegate == null)) {
                this.onBeginSynchronizePersonenkontoWithAccessDelegate = new BeginOperationDelegate(this.OnBeginSynchronizePersonenkontoWithAccess);
            }
            if ((this.onEndSynchronizePersonenkontoWithAccessDelegate == null)) {
                this.onEndSynchronizePersonenkontoWithAccessDelegate = new EndOperationDelegate(this.OnEndSynchronizePersonenkontoWithAccess);
            }
            if ((this.onSynchronizePersonenkontoWithAccessCompletedDelegate == null)) {
                this.onSynchronizePersonenkontoWithAccessCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSynchronizePersonenkontoWithAccessCompleted);
            }
            // mandantId at index 0 and kontenIds at index 1, matching
            // OnBeginSynchronizePersonenkontoWithAccess.
            base.InvokeAsync(this.onBeginSynchronizePersonenkontoWithAccessDelegate, new object[] {
                        mandantId,
                        kontenIds}, this.onEndSynchronizePersonenkontoWithAccessDelegate, this.onSynchronizePersonenkontoWithAccessCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public long[] CopyArchivKontoToMandantWithFunction(long mandantId, Vallalia.Kontenfunktionen kontenfunktion, long ktoPlanNr) {
            // Returns the long[] sent back by the service; kontenfunktion is a
            // Vallalia.Kontenfunktionen enum value sent with mandantId and ktoPlanNr.
            return base.Channel.CopyArchivKontoToMandantWithFunction(mandantId, kontenfunktion, ktoPlanNr);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCopyArchivKontoToMandantWithFunction(long mandantId, Vallalia.Kontenfunktionen kontenfunktion, long ktoPlanNr, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start; the long[] is obtained from
            // EndCopyArchivKontoToMandantWithFunction.
            return base.Channel.BeginCopyArchivKontoToMandantWithFunction(mandantId, kontenfunktion, ktoPlanNr, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public long[] EndCopyArchivKontoToMandantWithFunction(System.IAsyncResult result) {
            // Returns the long[] from the reply, or throws the service error.
            return base.Channel.EndCopyArchivKontoToMandantWithFunction(result);
        }
        
        /// <summary>
        /// The enum arrives boxed; unboxing to Vallalia.Kontenfunktionen works because the Async
        /// overload boxed a value of that same enum type.
        /// </summary>
        private System.IAsyncResult OnBeginCopyArchivKontoToMandantWithFunction(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.Kontenfunktionen kontenfunktion = ((Vallalia.Kontenfunktionen)(inValues[1]));
            // Both mandantId and ktoPlanNr are long, so a mix-up between index 0 and index 2 would
            // not fail a cast; the order must stay in step with the Async overload.
            long ktoPlanNr = ((long)(inValues[2]));
            return this.BeginCopyArchivKontoToMandantWithFunction(mandantId, kontenfunktion, ktoPlanNr, callback, asyncState);
        }
        
        /// <summary>
        /// The whole long[] is the single element Results[0]; handlers cast it back to long[] and
        /// do not find the ids in separate slots.
        /// </summary>
        private object[] OnEndCopyArchivKontoToMandantWithFunction(System.IAsyncResult result) {
            long[] retVal = this.EndCopyArchivKontoToMandantWithFunction(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCopyArchivKontoToMandantWithFunctionCompleted(object state) {
            // Without a handler the returned array and any error are discarded.
            if ((this.CopyArchivKontoToMandantWithFunctionCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CopyArchivKontoToMandantWithFunctionCompleted(this, new CopyArchivKontoToMandantWithFunctionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CopyArchivKontoToMandantWithFunctionAsync(long mandantId, Vallalia.Kontenfunktionen kontenfunktion, long ktoPlanNr) {
            // Delegates with userState null.
            this.CopyArchivKontoToMandantWithFunctionAsync(mandantId, kontenfunktion, ktoPlanNr, null);
        }
        
        /// <remarks/>
        public void CopyArchivKontoToMandantWithFunctionAsync(long mandantId, Vallalia.Kontenfunktionen kontenfunktion, long ktoPlanNr, object userState) {
            // Lazy, cached delegates, reused on every later call.
            if ((this.onBeginCopyArchivKontoToMandantWithFunctionDelegate == null)) {
                this.onBeginCopyArchivKontoToMandantWithFunctionDelegate = new BeginOperationDelegate(this.OnBeginCopyArchivKontoToMandantWithFunction);
            }
            if ((this.onEndCopyArchivKontoToMandantWithFunctionDelegate == null)) {
                this.onEndCopyArchivKontoToMandantWithFunctionDelegate = new EndOperationDelegate(this.OnEndCopyArchivKontoToMandantWithFunction);
            }
            if ((this.onCopyArchivKontoToMandantWithFunctionCompletedDelegate == null)) {
                this.onCopyArchivKontoToMandantWithFunctionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCopyArchivKontoToMandantWithFunctionCompleted);
            }
            // Order mandantId, kontenfunktion, ktoPlanNr defines indexes 0, 1 and 2 for the
            // unpacking in OnBeginCopyArchivKontoToMandantWithFunction.
            base.InvokeAsync(this.onBeginCopyArchivKontoToMandantWithFunctionDelegate, new object[] {
                        mandantId,
                        kontenfunktion,
                        ktoPlanNr}, this.onEndCopyArchivKontoToMandantWithFunctionDelegate, this.onCopyArchivKontoToMandantWithFunctionCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public long CopyArchivKontoToMandant(long mandantId, long archivKontoId) {
            // Returns the single long sent back by the service for mandantId and archivKontoId.
            return base.Channel.CopyArchivKontoToMandant(mandantId, archivKontoId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCopyArchivKontoToMandant(long mandantId, long archivKontoId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start; pair it with EndCopyArchivKontoToMandant.
            return base.Channel.BeginCopyArchivKontoToMandant(mandantId, archivKontoId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public long EndCopyArchivKontoToMandant(System.IAsyncResult result) {
            // Returns the long, or throws whatever error the service or channel reported.
            return base.Channel.EndCopyArchivKontoToMandant(result);
        }
        
        /// <summary>
        /// Both inputs are long, so swapping mandantId and archivKontoId would fail no cast and
        /// would send the call with the roles reversed; keep this order matched with
        /// CopyArchivKontoToMandantAsync.
        /// </summary>
        private System.IAsyncResult OnBeginCopyArchivKontoToMandant(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long archivKontoId = ((long)(inValues[1]));
            return this.BeginCopyArchivKontoToMandant(mandantId, archivKontoId, callback, asyncState);
        }
        
        /// <summary>
        /// The long is boxed into Results[0]; handlers must unbox it as long, not int.
        /// </summary>
        private object[] OnEndCopyArchivKontoToMandant(System.IAsyncResult result) {
            long retVal = this.EndCopyArchivKontoToMandant(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCopyArchivKontoToMandantCompleted(object state) {
            // No handler means the returned id and any error are dropped.
            if ((this.CopyArchivKontoToMandantCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CopyArchivKontoToMandantCompleted(this, new CopyArchivKontoToMandantCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CopyArchivKontoToMandantAsync(long mandantId, long archivKontoId) {
            // Delegates with userState null.
            this.CopyArchivKontoToMandantAsync(mandantId, archivKontoId, null);
        }
        
        /// <remarks/>
        public void CopyArchivKontoToMandantAsync(long mandantId, long archivKontoId, object userState) {
            // Delegates are created on first use and kept for reuse.
            if ((this.onBeginCopyArchivKontoToMandantDelegate == null)) {
                this.onBeginCopyArchivKontoToMandantDelegate = new BeginOperationDelegate(this.OnBeginCopyArchivKontoToMandant);
            }
            if ((this.onEndCopyArchivKontoToMandantDelegate == null)) {
                this.onEndCopyArchivKontoToMandantDelegate = new EndOperationDelegate(this.OnEndCopyArchivKontoToMandant);
            }
            if ((this.onCopyArchivKontoToMandantCompletedDelegate == null)) {
                this.onCopyArchivKontoToMandantCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCopyArchivKontoToMandantCompleted);
            }
            // Index 0 is mandantId and index 1 is archivKontoId; see the order rule in
            // OnBeginCopyArchivKontoToMandant.
            base.InvokeAsync(this.onBeginCopyArchivKontoToMandantDelegate, new object[] {
                        mandantId,
                        archivKontoId}, this.onEndCopyArchivKontoToMandantDelegate, this.onCopyArchivKontoToMandantCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool ExistsSachkontoKontonummer(TransportBox konto, long kontenplanId, string nummer) {
            // Returns the service's bool answer for konto, kontenplanId and nummer without any
            // local check.
            return base.Channel.ExistsSachkontoKontonummer(konto, kontenplanId, nummer);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExistsSachkontoKontonummer(TransportBox konto, long kontenplanId, string nummer, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start; the bool is read with EndExistsSachkontoKontonummer.
            return base.Channel.BeginExistsSachkontoKontonummer(konto, kontenplanId, nummer, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndExistsSachkontoKontonummer(System.IAsyncResult result) {
            // Returns the bool, or throws the service error captured by the channel.
            return base.Channel.EndExistsSachkontoKontonummer(result);
        }
        
        /// <summary>
        /// Unpacks konto, kontenplanId, nummer in the order built by
        /// ExistsSachkontoKontonummerAsync; the same layout as CreateKontoIndex but a different
        /// operation.
        /// </summary>
        private System.IAsyncResult OnBeginExistsSachkontoKontonummer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox konto = ((TransportBox)(inValues[0]));
            long kontenplanId = ((long)(inValues[1]));
            string nummer = ((string)(inValues[2]));
            return this.BeginExistsSachkontoKontonummer(konto, kontenplanId, nummer, callback, asyncState);
        }
        
        /// <summary>
        /// The bool is boxed into Results[0] for the completed event.
        /// </summary>
        private object[] OnEndExistsSachkontoKontonummer(System.IAsyncResult result) {
            bool retVal = this.EndExistsSachkontoKontonummer(result);
            return new object[] {
                    retVal};
        }
        
        private void OnExistsSachkontoKontonummerCompleted(object state) {
            // Without a handler the answer is discarded, so an Async caller that needs it must
            // subscribe before calling.
            if ((this.ExistsSachkontoKontonummerCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ExistsSachkontoKontonummerCompleted(this, new ExistsSachkontoKontonummerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ExistsSachkontoKontonummerAsync(TransportBox konto, long kontenplanId, string nummer) {
            // Delegates with userState null.
            this.ExistsSachkontoKontonummerAsync(konto, kontenplanId, nummer, null);
        }
        
        /// <remarks/>
        public void ExistsSachkontoKontonummerAsync(TransportBox konto, long kontenplanId, string nummer, object userState) {
            // Cached delegates, created once per client instance.
            if ((this.onBeginExistsSachkontoKontonummerDelegate == null)) {
                this.onBeginExistsSachkontoKontonummerDelegate = new BeginOperationDelegate(this.OnBeginExistsSachkontoKontonummer);
            }
            if ((this.onEndExistsSachkontoKontonummerDelegate == null)) {
                this.onEndExistsSachkontoKontonummerDelegate = new EndOperationDelegate(this.OnEndExistsSachkontoKontonummer);
            }
            if ((this.onExistsSachkontoKontonummerCompletedDelegate == null)) {
                this.onExistsSachkontoKontonummerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExistsSachkontoKontonummerCompleted);
            }
            // Indexes 0 to 2 here must match the casts in OnBeginExistsSachkontoKontonummer.
            base.InvokeAsync(this.onBeginExistsSachkontoKontonummerDelegate, new object[] {
                        konto,
                        kontenplanId,
                        nummer}, this.onEndExistsSachkontoKontonummerDelegate, this.onExistsSachkontoKontonummerCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool IsKontoVerdichtbar(long kontoId) {
            // Sends only kontoId and returns the bool from the service.
            return base.Channel.IsKontoVerdichtbar(kontoId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsKontoVerdichtbar(long kontoId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start; the bool comes from EndIsKontoVerdichtbar.
            return base.Channel.BeginIsKontoVerdichtbar(kontoId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsKontoVerdichtbar(System.IAsyncResult result) {
            // Waits if needed and returns the bool; errors are thrown here.
            return base.Channel.EndIsKontoVerdichtbar(result);
        }
        
        /// <summary>
        /// One input, so the argument array holds only kontoId at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginIsKontoVerdichtbar(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long kontoId = ((long)(inValues[0]));
            return this.BeginIsKontoVerdichtbar(kontoId, callback, asyncState);
        }
        
        /// <summary>
        /// Boxed bool at Results[0].
        /// </summary>
        private object[] OnEndIsKontoVerdichtbar(System.IAsyncResult result) {
            bool retVal = this.EndIsKontoVerdichtbar(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIsKontoVerdichtbarCompleted(object state) {
            // No subscriber means the answer and any error are lost.
            if ((this.IsKontoVerdichtbarCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsKontoVerdichtbarCompleted(this, new IsKontoVerdichtbarCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void IsKontoVerdichtbarAsync(long kontoId) {
            // Delegates with userState null.
            this.IsKontoVerdichtbarAsync(kontoId, null);
        }
        
        /// <remarks/>
        public void IsKontoVerdichtbarAsync(long kontoId, object userState) {
            // Lazy creation of the three delegates, reused afterwards.
            if ((this.onBeginIsKontoVerdichtbarDelegate == null)) {
                this.onBeginIsKontoVerdichtbarDelegate = new BeginOperationDelegate(this.OnBeginIsKontoVerdichtbar);
            }
            if ((this.onEndIsKontoVerdichtbarDelegate == null)) {
                this.onEndIsKontoVerdichtbarDelegate = new EndOperationDelegate(this.OnEndIsKontoVerdichtbar);
            }
            if ((this.onIsKontoVerdichtbarCompletedDelegate == null)) {
                this.onIsKontoVerdichtbarCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsKontoVerdichtbarCompleted);
            }
            // Single-element argument array read back by OnBeginIsKontoVerdichtbar.
            base.InvokeAsync(this.onBeginIsKontoVerdichtbarDelegate, new object[] {
                        kontoId}, this.onEndIsKontoVerdichtbarDelegate, this.onIsKontoVerdichtbarCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool IsKontoVerdichtet(long kontoId, System.DateTime stichtag) {
            // Sends kontoId together with the DateTime stichtag and returns the service's bool.
            return base.Channel.IsKontoVerdichtet(kontoId, stichtag);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsKontoVerdichtet(long kontoId, System.DateTime stichtag, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start; finish with EndIsKontoVerdichtet.
            return base.Channel.BeginIsKontoVerdichtet(kontoId, stichtag, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsKontoVerdichtet(System.IAsyncResult result) {
            // Returns the bool, or throws the reported error.
            return base.Channel.EndIsKontoVerdichtet(result);
        }
        
        private System.IAsyncResult OnBeginIsKontoVerdichtet(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long kontoId = ((long)(inValues[0]));
            // DateTime is a value type, so it is boxed in the argument array and unboxed here, and
            // the element must be exactly a DateTime.
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            return this.BeginIsKontoVerdichtet(kontoId, stichtag, callback, asyncState);
        }
        
        /// <summary>
        /// Boxed bool at Results[0].
        /// </summary>
        private object[] OnEndIsKontoVerdichtet(System.IAsyncResult result) {
            bool retVal = this.EndIsKontoVerdichtet(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIsKontoVerdichtetCompleted(object state) {
            // Without a handler the result and any error are discarded.
            if ((this.IsKontoVerdichtetCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsKontoVerdichtetCompleted(this, new IsKontoVerdichtetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void IsKontoVerdichtetAsync(long kontoId, System.DateTime stichtag) {
            // Delegates with userState null.
            this.IsKontoVerdichtetAsync(kontoId, stichtag, null);
        }
        
        /// <remarks/>
        public void IsKontoVerdichtetAsync(long kontoId, System.DateTime stichtag, object userState) {
            // Delegates are built once and cached, like those of every other operation here.
            if ((this.onBeginIsKontoVerdichtetDelegate == null)) {
                this.onBeginIsKontoVerdichtetDelegate = new BeginOperationDelegate(this.OnBeginIsKontoVerdichtet);
            }
            if ((this.onEndIsKontoVerdichtetDelegate == null)) {
                this.onEndIsKontoVerdichtetDelegate = new EndOperationDelegate(this.OnEndIsKontoVerdichtet);
            }
            if ((this.onIsKontoVerdichtetCompletedDelegate == null)) {
                this.onIsKontoVerdichtetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsKontoVerdichtetCompleted);
            }
            // kontoId at index 0 and stichtag at index 1, matching OnBeginIsKontoVerdichtet.
            base.InvokeAsync(this.onBeginIsKontoVerdichtetDelegate, new object[] {
                        kontoId,
                        stichtag}, this.onEndIsKontoVerdichtetDelegate, this.onIsKontoVerdichtetCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public int CountKamBuchungen(long kontoId) {
            // Sends kontoId and returns the int from the service; an error arrives as an
            // exception, not as a special int value.
            return base.Channel.CountKamBuchungen(kontoId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCountKamBuchungen(long kontoId, System.AsyncCallback callback, object asyncState) {
            // Starts the call without blocking; the callback runs once the channel completes, and
            // asyncState can be read from the returned IAsyncResult's AsyncState.
            return base.Channel.BeginCountKamBuchungen(kontoId, callback, asyncState);
        }
    }
}
#pragma warning restore 1591
