/*
 * Relays a group of IFibuService operations from this WCF client to the service channel. Each
 * operation is offered in three forms: a blocking call, a Begin/End pair, and an event-based Async
 * method with a matching Completed event. In the event-based form, the XAsync method caches three
 * delegates and hands the packed arguments to ClientBase.InvokeAsync. ClientBase then calls
 * OnBeginX, which unpacks the object array and starts BeginX. When the call finishes it calls
 * OnEndX, which runs EndX and packs the outputs into a new array. Last, OnXCompleted is posted
 * back and raises XCompleted with those outputs, any error, the cancel flag and the user state.
 */
namespace Vallalia.Data.Online.WebFibu {
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        /// <summary>
        /// Begin step for the event-based IstUStVAMinderungMoeglich call. ClientBase passes in the
        /// same array that IstUStVAMinderungMoeglichAsync built, so index 0 holds the booking box.
        /// </summary>
        private System.IAsyncResult OnBeginIstUStVAMinderungMoeglich(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // This is a reference cast, not an unboxing, so a null box passes and is sent on as
            // null. Any element that is not a TransportBox throws InvalidCastException here, and
            // ClientBase then reports the failure instead of a result.
            TransportBox buchung = ((TransportBox)(inValues[0]));
            // callback and asyncState come from ClientBase and must go through unchanged, because
            // ClientBase uses them to call OnEndIstUStVAMinderungMoeglich with the matching
            // IAsyncResult.
            return this.BeginIstUStVAMinderungMoeglich(buchung, callback, asyncState);
        }
        
        /// <summary>
        /// End step: gathers both outputs of the operation, the out parameter and the int return
        /// value, into the array that later appears as e.Results.
        /// </summary>
        private object[] OnEndIstUStVAMinderungMoeglich(System.IAsyncResult result) {
            // Starts from the default value of UStVAMinderungKonten through the ClientBase helper;
            // the End call below overwrites it through its out parameter.
            Vallalia.UStVAMinderungKonten minderungFuer = this.GetDefaultValueForInitialization<Vallalia.UStVAMinderungKonten>();
            // If the service call failed, this End call throws. ClientBase catches that exception
            // and hands it to the completion step as Error instead of a result array.
            int retVal = this.EndIstUStVAMinderungMoeglich(out minderungFuer, result);
            // The positions are fixed: index 0 is minderungFuer and index 1 is the int return
            // value. Whatever reads e.Results must use the same positions; swapping them would
            // give an int where an UStVAMinderungKonten is expected.
            return new object[] {
                    minderungFuer,
                    retVal};
        }
        
        /// <summary>
        /// Completion callback. ClientBase posts it through the synchronization context captured
        /// when the Async method was called, so in a UI app the handlers run on that thread.
        /// </summary>
        private void OnIstUStVAMinderungMoeglichCompleted(object state) {
            // With no subscriber, the outcome of the call, including any error, is dropped without
            // being seen anywhere.
            if ((this.IstUStVAMinderungMoeglichCompleted != null)) {
                // ClientBase passes its own InvokeAsyncCompletedEventArgs as the state object; the
                // cast only unwraps it.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Results is the two-element array from OnEndIstUStVAMinderungMoeglich. When the
                // End step threw, no such array exists and Error carries the exception.
                this.IstUStVAMinderungMoeglichCompleted(this, new IstUStVAMinderungMoeglichCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void IstUStVAMinderungMoeglichAsync(TransportBox buchung) {
            // Convenience overload that passes a null user state. Handlers then cannot tell
            // concurrent calls of this operation apart through e.UserState.
            this.IstUStVAMinderungMoeglichAsync(buchung, null);
        }
        
        /// <remarks/>
        public void IstUStVAMinderungMoeglichAsync(TransportBox buchung, object userState) {
            // Each of the three delegates is created on first use and kept in a field of the
            // client, so later calls reuse the same instances instead of allocating new ones.
            if ((this.onBeginIstUStVAMinderungMoeglichDelegate == null)) {
                this.onBeginIstUStVAMinderungMoeglichDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginIstUStVAMinderungMoeglich);
            }
            if ((this.onEndIstUStVAMinderungMoeglichDelegate == null)) {
                this.onEndIstUStVAMinderungMoeglichDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndIstUStVAMinderungMoeglich);
            }
            // The completion step must be a SendOrPostCallback because InvokeAsync posts it
            // through the synchronization context rather than calling it directly.
            if ((this.onIstUStVAMinderungMoeglichCompletedDelegate == null)) {
                this.onIstUStVAMinderungMoeglichCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIstUStVAMinderungMoeglichCompleted);
            }
            // Returns at once without waiting for the service. The order of the argument array
            // here must match the index that OnBeginIstUStVAMinderungMoeglich reads.
            this.InvokeAsync(this.onBeginIstUStVAMinderungMoeglichDelegate, new object[] {
                        buchung}, this.onEndIstUStVAMinderungMoeglichDelegate, this.onIstUStVAMinderungMoeglichCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that goes straight through the channel. Communication errors and service
        /// faults surface here as exceptions to the caller.
        /// </summary>
        public int IstUStVAMinderungGesetzt(long buchungId) {
            return base.Channel.IstUStVAMinderungGesetzt(buchungId);
        }


        /// <summary>
        /// The Advanced state only hides this member from default editor completion lists; it has
        /// no effect at runtime.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIstUStVAMinderungGesetzt(long buchungId, System.AsyncCallback callback, object asyncState) {
            // The returned IAsyncResult must later be passed to EndIstUStVAMinderungGesetzt on
            // this client to obtain the int result.
            return base.Channel.BeginIstUStVAMinderungGesetzt(buchungId, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the call started by the matching Begin has finished, then returns its int
        /// or rethrows its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndIstUStVAMinderungGesetzt(System.IAsyncResult result) {
            return base.Channel.EndIstUStVAMinderungGesetzt(result);
        }

        /// <summary>
        /// Unboxes index 0 as long. IstUStVAMinderungGesetztAsync boxes a long parameter, so the
        /// exact type the unboxing needs is guaranteed by that caller.
        /// </summary>
        private System.IAsyncResult OnBeginIstUStVAMinderungGesetzt(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long buchungId = ((long)(inValues[0]));
            return this.BeginIstUStVAMinderungGesetzt(buchungId, callback, asyncState);
        }
        
        /// <summary>
        /// Only the return value exists here, so it is packed into a one-element array.
        /// </summary>
        private object[] OnEndIstUStVAMinderungGesetzt(System.IAsyncResult result) {
            int retVal = this.EndIstUStVAMinderungGesetzt(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Repackages the generic ClientBase arguments into
        /// IstUStVAMinderungGesetztCompletedEventArgs before raising the event, so handlers get the
        /// operation-specific type.
        /// </summary>
        private void OnIstUStVAMinderungGesetztCompleted(object state) {
            if ((this.IstUStVAMinderungGesetztCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IstUStVAMinderungGesetztCompleted(this, new IstUStVAMinderungGesetztCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void IstUStVAMinderungGesetztAsync(long buchungId) {
            // Null user state, same as the other single-argument convenience overloads.
            this.IstUStVAMinderungGesetztAsync(buchungId, null);
        }
        
        /// <remarks/>
        public void IstUStVAMinderungGesetztAsync(long buchungId, object userState) {
            // Lazy creation means the first Async call of this operation pays for allocating the
            // delegates; later calls only perform the null checks.
            if ((this.onBeginIstUStVAMinderungGesetztDelegate == null)) {
                this.onBeginIstUStVAMinderungGesetztDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginIstUStVAMinderungGesetzt);
            }
            if ((this.onEndIstUStVAMinderungGesetztDelegate == null)) {
                this.onEndIstUStVAMinderungGesetztDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndIstUStVAMinderungGesetzt);
            }
            if ((this.onIstUStVAMinderungGesetztCompletedDelegate == null)) {
                this.onIstUStVAMinderungGesetztCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIstUStVAMinderungGesetztCompleted);
            }
            // The long id is boxed into the object array here and unboxed again in
            // OnBeginIstUStVAMinderungGesetzt.
            this.InvokeAsync(this.onBeginIstUStVAMinderungGesetztDelegate, new object[] {
                        buchungId}, this.onEndIstUStVAMinderungGesetztDelegate, this.onIstUStVAMinderungGesetztCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends four values in one call and gets nothing back, so success is signalled only by the
        /// absence of an exception.
        /// </summary>
        public void SpeichernUStVAMinderung(TransportBox buchung, int kennziffer, Vallalia.UStVAMinderungKonten minderungFuer, long stornierteBuchungId) {
            base.Channel.SpeichernUStVAMinderung(buchung, kennziffer, minderungFuer, stornierteBuchungId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSpeichernUStVAMinderung(TransportBox buchung, int kennziffer, Vallalia.UStVAMinderungKonten minderungFuer, long stornierteBuchungId, System.AsyncCallback callback, object asyncState) {
            // All four arguments go to the channel in the same order as the blocking form,
            // followed by callback and asyncState.
            return base.Channel.BeginSpeichernUStVAMinderung(buchung, kennziffer, minderungFuer, stornierteBuchungId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSpeichernUStVAMinderung(System.IAsyncResult result) {
            // Returns nothing, but it still has to be called to complete the operation and to
            // rethrow any failure from the service.
            base.Channel.EndSpeichernUStVAMinderung(result);
        }
        
        /// <summary>
        /// Unpacks four values in the order SpeichernUStVAMinderungAsync packs them. If a position
        /// is filled with the wrong type, the cast at that position throws.
        /// </summary>
        private System.IAsyncResult OnBeginSpeichernUStVAMinderung(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchung = ((TransportBox)(inValues[0]));
            // kennziffer must have been boxed as int. A boxed long or short holding the same value
            // would still fail to unbox here.
            int kennziffer = ((int)(inValues[1]));
            Vallalia.UStVAMinderungKonten minderungFuer = ((Vallalia.UStVAMinderungKonten)(inValues[2]));
            // stornierteBuchungId must have been boxed as long, which holds because the Async
            // overload takes a long parameter.
            long stornierteBuchungId = ((long)(inValues[3]));
            return this.BeginSpeichernUStVAMinderung(buchung, kennziffer, minderungFuer, stornierteBuchungId, callback, asyncState);
        }
        
        /// <summary>
        /// Void operation: End is still called so that failures reach e.Error, and null is returned
        /// because there are no results to pack.
        /// </summary>
        private object[] OnEndSpeichernUStVAMinderung(System.IAsyncResult result) {
            this.EndSpeichernUStVAMinderung(result);
            return null;
        }
        
        /// <summary>
        /// Raises the plain AsyncCompletedEventArgs, which carries no Results, because the
        /// operation returns nothing.
        /// </summary>
        private void OnSpeichernUStVAMinderungCompleted(object state) {
            if ((this.SpeichernUStVAMinderungCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SpeichernUStVAMinderungCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SpeichernUStVAMinderungAsync(TransportBox buchung, int kennziffer, Vallalia.UStVAMinderungKonten minderungFuer, long stornierteBuchungId) {
            // Delegates to the full overload with a null user state.
            this.SpeichernUStVAMinderungAsync(buchung, kennziffer, minderungFuer, stornierteBuchungId, null);
        }
        
        /// <remarks/>
        public void SpeichernUStVAMinderungAsync(TransportBox buchung, int kennziffer, Vallalia.UStVAMinderungKonten minderungFuer, long stornierteBuchungId, object userState) {
            // Same lazy caching as the other operations, kept in fields of its own so that
            // different operations never share delegates.
            if ((this.onBeginSpeichernUStVAMinderungDelegate == null)) {
                this.onBeginSpeichernUStVAMinderungDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSpeichernUStVAMinderung);
            }
            if ((this.onEndSpeichernUStVAMinderungDelegate == null)) {
                this.onEndSpeichernUStVAMinderungDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSpeichernUStVAMinderung);
            }
            if ((this.onSpeichernUStVAMinderungCompletedDelegate == null)) {
                this.onSpeichernUStVAMinderungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSpeichernUStVAMinderungCompleted);
            }
            // All four arguments are boxed in a fixed order: index 0 is buchung, 1 is kennziffer,
            // 2 is minderungFuer and 3 is stornierteBuchungId.
            this.InvokeAsync(this.onBeginSpeichernUStVAMinderungDelegate, new object[] {
                        buchung,
                        kennziffer,
                        minderungFuer,
                        stornierteBuchungId}, this.onEndSpeichernUStVAMinderungDelegate, this.onSpeichernUStVAMinderungCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request by booking id with no return value; an exception is the only sign of
        /// failure.
        /// </summary>
        public void LoeschenUStVAMinderung(long buchungId) {
            base.Channel.LoeschenUStVAMinderung(buchungId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoeschenUStVAMinderung(long buchungId, System.AsyncCallback callback, object asyncState) {
            // Starts the call on the channel; pair it with EndLoeschenUStVAMinderung.
            return base.Channel.BeginLoeschenUStVAMinderung(buchungId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndLoeschenUStVAMinderung(System.IAsyncResult result) {
            // Must be called even though it returns nothing, otherwise a service fault from the
            // Begin call is never observed.
            base.Channel.EndLoeschenUStVAMinderung(result);
        }
        
        /// <summary>
        /// Unboxes the single long id packed by LoeschenUStVAMinderungAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoeschenUStVAMinderung(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long buchungId = ((long)(inValues[0]));
            return this.BeginLoeschenUStVAMinderung(buchungId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null like the other void operations, so the completion step receives no results.
        /// </summary>
        private object[] OnEndLoeschenUStVAMinderung(System.IAsyncResult result) {
            this.EndLoeschenUStVAMinderung(result);
            return null;
        }
        
        /// <summary>
        /// Like the other void operations, the only information passed on is error, cancel flag and
        /// user state.
        /// </summary>
        private void OnLoeschenUStVAMinderungCompleted(object state) {
            if ((this.LoeschenUStVAMinderungCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoeschenUStVAMinderungCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoeschenUStVAMinderungAsync(long buchungId) {
            // Null user state overload.
            this.LoeschenUStVAMinderungAsync(buchungId, null);
        }
        
        /// <remarks/>
        public void LoeschenUStVAMinderungAsync(long buchungId, object userState) {
            // Delegate fields for this operation are filled on first use and never reset here.
            if ((this.onBeginLoeschenUStVAMinderungDelegate == null)) {
                this.onBeginLoeschenUStVAMinderungDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoeschenUStVAMinderung);
            }
            if ((this.onEndLoeschenUStVAMinderungDelegate == null)) {
                this.onEndLoeschenUStVAMinderungDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoeschenUStVAMinderung);
            }
            if ((this.onLoeschenUStVAMinderungCompletedDelegate == null)) {
                this.onLoeschenUStVAMinderungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoeschenUStVAMinderungCompleted);
            }
            // The id is the only argument, placed at index 0.
            this.InvokeAsync(this.onBeginLoeschenUStVAMinderungDelegate, new object[] {
                        buchungId}, this.onEndLoeschenUStVAMinderungDelegate, this.onLoeschenUStVAMinderungCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns the service's bool answer for the id. The client adds no caching, so every call
        /// is a separate round trip.
        /// </summary>
        public bool IsRapUrsprungsbuchung(long buchungId) {
            return base.Channel.IsRapUrsprungsbuchung(buchungId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsRapUrsprungsbuchung(long buchungId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of the same query; the bool arrives through
            // EndIsRapUrsprungsbuchung.
            return base.Channel.BeginIsRapUrsprungsbuchung(buchungId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsRapUrsprungsbuchung(System.IAsyncResult result) {
            // Blocks until the matching Begin has finished and returns its bool, or rethrows its
            // failure.
            return base.Channel.EndIsRapUrsprungsbuchung(result);
        }
        
        /// <summary>
        /// Unboxes the id at index 0 as long, matching the long parameter of
        /// IsRapUrsprungsbuchungAsync.
        /// </summary>
        private System.IAsyncResult OnBeginIsRapUrsprungsbuchung(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long buchungId = ((long)(inValues[0]));
            return this.BeginIsRapUrsprungsbuchung(buchungId, callback, asyncState);
        }
        
        /// <summary>
        /// The bool is boxed into element 0 of the result array; handlers read it back from
        /// e.Results.
        /// </summary>
        private object[] OnEndIsRapUrsprungsbuchung(System.IAsyncResult result) {
            bool retVal = this.EndIsRapUrsprungsbuchung(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured synchronization context. Any exception thrown by a handler occurs
        /// there, not inside the service call.
        /// </summary>
        private void OnIsRapUrsprungsbuchungCompleted(object state) {
            if ((this.IsRapUrsprungsbuchungCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsRapUrsprungsbuchungCompleted(this, new IsRapUrsprungsbuchungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void IsRapUrsprungsbuchungAsync(long buchungId) {
            // Null user state overload.
            this.IsRapUrsprungsbuchungAsync(buchungId, null);
        }
        
        /// <remarks/>
        public void IsRapUrsprungsbuchungAsync(long buchungId, object userState) {
            // Three cached delegates for this operation, built only once.
            if ((this.onBeginIsRapUrsprungsbuchungDelegate == null)) {
                this.onBeginIsRapUrsprungsbuchungDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginIsRapUrsprungsbuchung);
            }
            if ((this.onEndIsRapUrsprungsbuchungDelegate == null)) {
                this.onEndIsRapUrsprungsbuchungDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndIsRapUrsprungsbuchung);
            }
            if ((this.onIsRapUrsprungsbuchungCompletedDelegate == null)) {
                this.onIsRapUrsprungsbuchungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsRapUrsprungsbuchungCompleted);
            }
            // Fire-and-forget from the caller's point of view; the answer arrives only through
            // IsRapUrsprungsbuchungCompleted.
            this.InvokeAsync(this.onBeginIsRapUrsprungsbuchungDelegate, new object[] {
                        buchungId}, this.onEndIsRapUrsprungsbuchungDelegate, this.onIsRapUrsprungsbuchungCompletedDelegate, userState);
        }
        
        /// <summary>
        /// year is a short here, unlike the int year taken by GetLetzteUStVAAbgabeDateTime.
        /// </summary>
        public bool IsActiveUStVASecond(long mandantId, short year) {
            return base.Channel.IsActiveUStVASecond(mandantId, year);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsActiveUStVASecond(long mandantId, short year, System.AsyncCallback callback, object asyncState) {
            // Passes both query values and the ClientBase callback state on to the channel.
            return base.Channel.BeginIsActiveUStVASecond(mandantId, year, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsActiveUStVASecond(System.IAsyncResult result) {
            // Returns the bool of the call started by BeginIsActiveUStVASecond.
            return base.Channel.EndIsActiveUStVASecond(result);
        }
        
        /// <summary>
        /// Both values come from IsActiveUStVASecondAsync in the order mandantId, year.
        /// </summary>
        private System.IAsyncResult OnBeginIsActiveUStVASecond(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            // Unboxing needs the exact boxed type. The Async overload boxes year as short, so this
            // cast succeeds, whereas a boxed int of the same value would throw
            // InvalidCastException.
            short year = ((short)(inValues[1]));
            return this.BeginIsActiveUStVASecond(mandantId, year, callback, asyncState);
        }
        
        /// <summary>
        /// The one-element result array holds the boxed bool.
        /// </summary>
        private object[] OnEndIsActiveUStVASecond(System.IAsyncResult result) {
            bool retVal = this.EndIsActiveUStVASecond(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Skipped entirely when no handler is attached.
        /// </summary>
        private void OnIsActiveUStVASecondCompleted(object state) {
            if ((this.IsActiveUStVASecondCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsActiveUStVASecondCompleted(this, new IsActiveUStVASecondCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void IsActiveUStVASecondAsync(long mandantId, short year) {
            // Null user state overload.
            this.IsActiveUStVASecondAsync(mandantId, year, null);
        }
        
        /// <remarks/>
        public void IsActiveUStVASecondAsync(long mandantId, short year, object userState) {
            // Lazily created delegates for this two-argument operation.
            if ((this.onBeginIsActiveUStVASecondDelegate == null)) {
                this.onBeginIsActiveUStVASecondDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginIsActiveUStVASecond);
            }
            if ((this.onEndIsActiveUStVASecondDelegate == null)) {
                this.onEndIsActiveUStVASecondDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndIsActiveUStVASecond);
            }
            if ((this.onIsActiveUStVASecondCompletedDelegate == null)) {
                this.onIsActiveUStVASecondCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsActiveUStVASecondCompleted);
            }
            // Packs mandantId at index 0 and year at index 1; OnBeginIsActiveUStVASecond depends
            // on this order.
            this.InvokeAsync(this.onBeginIsActiveUStVASecondDelegate, new object[] {
                        mandantId,
                        year}, this.onEndIsActiveUStVASecondDelegate, this.onIsActiveUStVASecondCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends one TransportBox and returns the TransportBox built by the service. The returned
        /// box is deserialized from the reply, so it is a separate object from the one passed in.
        /// </summary>
        public TransportBox UStVAFirst_CheckUStVA(TransportBox buchungenMitOriginal) {
            return base.Channel.UStVAFirst_CheckUStVA(buchungenMitOriginal);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVAFirst_CheckUStVA(TransportBox buchungenMitOriginal, System.AsyncCallback callback, object asyncState) {
            // Starts the check without blocking; the resulting box comes from
            // EndUStVAFirst_CheckUStVA.
            return base.Channel.BeginUStVAFirst_CheckUStVA(buchungenMitOriginal, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndUStVAFirst_CheckUStVA(System.IAsyncResult result) {
            // Returns the box from the call started by the matching Begin, or rethrows its
            // failure.
            return base.Channel.EndUStVAFirst_CheckUStVA(result);
        }
        
        /// <summary>
        /// Reference cast of the single box argument; null passes through unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginUStVAFirst_CheckUStVA(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchungenMitOriginal = ((TransportBox)(inValues[0]));
            return this.BeginUStVAFirst_CheckUStVA(buchungenMitOriginal, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned box as element 0 of the result array.
        /// </summary>
        private object[] OnEndUStVAFirst_CheckUStVA(System.IAsyncResult result) {
            TransportBox retVal = this.EndUStVAFirst_CheckUStVA(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards Results, Error, Cancelled and UserState unchanged into
        /// UStVAFirst_CheckUStVACompletedEventArgs.
        /// </summary>
        private void OnUStVAFirst_CheckUStVACompleted(object state) {
            if ((this.UStVAFirst_CheckUStVACompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVAFirst_CheckUStVACompleted(this, new UStVAFirst_CheckUStVACompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void UStVAFirst_CheckUStVAAsync(TransportBox buchungenMitOriginal) {
            // Null user state overload.
            this.UStVAFirst_CheckUStVAAsync(buchungenMitOriginal, null);
        }
        
        /// <remarks/>
        public void UStVAFirst_CheckUStVAAsync(TransportBox buchungenMitOriginal, object userState) {
            // Delegates are cached per operation, so this call shares nothing with the other check
            // operations.
            if ((this.onBeginUStVAFirst_CheckUStVADelegate == null)) {
                this.onBeginUStVAFirst_CheckUStVADelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginUStVAFirst_CheckUStVA);
            }
            if ((this.onEndUStVAFirst_CheckUStVADelegate == null)) {
                this.onEndUStVAFirst_CheckUStVADelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndUStVAFirst_CheckUStVA);
            }
            if ((this.onUStVAFirst_CheckUStVACompletedDelegate == null)) {
                this.onUStVAFirst_CheckUStVACompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVAFirst_CheckUStVACompleted);
            }
            // The single box is passed as a one-element argument array.
            this.InvokeAsync(this.onBeginUStVAFirst_CheckUStVADelegate, new object[] {
                        buchungenMitOriginal}, this.onEndUStVAFirst_CheckUStVADelegate, this.onUStVAFirst_CheckUStVACompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking form: sends a box of bookings and receives a new box back from the service.
        /// </summary>
        public TransportBox UStVASecond_CheckUStVADialoge(TransportBox buchungen) {
            return base.Channel.UStVASecond_CheckUStVADialoge(buchungen);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVASecond_CheckUStVADialoge(TransportBox buchungen, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start on the channel; pair it with EndUStVASecond_CheckUStVADialoge.
            return base.Channel.BeginUStVASecond_CheckUStVADialoge(buchungen, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndUStVASecond_CheckUStVADialoge(System.IAsyncResult result) {
            // Waits for the matching Begin call and returns the box from the service.
            return base.Channel.EndUStVASecond_CheckUStVADialoge(result);
        }
        
        /// <summary>
        /// Index 0 is the box packed by UStVASecond_CheckUStVADialogeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_CheckUStVADialoge(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchungen = ((TransportBox)(inValues[0]));
            return this.BeginUStVASecond_CheckUStVADialoge(buchungen, callback, asyncState);
        }
        
        /// <summary>
        /// The returned box, possibly null, becomes the only element of the result array.
        /// </summary>
        private object[] OnEndUStVASecond_CheckUStVADialoge(System.IAsyncResult result) {
            TransportBox retVal = this.EndUStVASecond_CheckUStVADialoge(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Handlers receive the box through the operation-specific event args.
        /// </summary>
        private void OnUStVASecond_CheckUStVADialogeCompleted(object state) {
            if ((this.UStVASecond_CheckUStVADialogeCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_CheckUStVADialogeCompleted(this, new UStVASecond_CheckUStVADialogeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void UStVASecond_CheckUStVADialogeAsync(TransportBox buchungen) {
            // Null user state overload.
            this.UStVASecond_CheckUStVADialogeAsync(buchungen, null);
        }
        
        /// <remarks/>
        public void UStVASecond_CheckUStVADialogeAsync(TransportBox buchungen, object userState) {
            // First use of this operation creates its three delegates.
            if ((this.onBeginUStVASecond_CheckUStVADialogeDelegate == null)) {
                this.onBeginUStVASecond_CheckUStVADialogeDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginUStVASecond_CheckUStVADialoge);
            }
            if ((this.onEndUStVASecond_CheckUStVADialogeDelegate == null)) {
                this.onEndUStVASecond_CheckUStVADialogeDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndUStVASecond_CheckUStVADialoge);
            }
            if ((this.onUStVASecond_CheckUStVADialogeCompletedDelegate == null)) {
                this.onUStVASecond_CheckUStVADialogeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_CheckUStVADialogeCompleted);
            }
            // Returns immediately; the result arrives only through
            // UStVASecond_CheckUStVADialogeCompleted.
            this.InvokeAsync(this.onBeginUStVASecond_CheckUStVADialogeDelegate, new object[] {
                        buchungen}, this.onEndUStVASecond_CheckUStVADialogeDelegate, this.onUStVASecond_CheckUStVADialogeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the whole id array together with the flag in one call. An empty array is sent as
        /// empty, and the service alone decides the bool that comes back.
        /// </summary>
        public bool UStVAFirst_CheckUStVAInPool(long[] buchungIds, bool isRemoving) {
            return base.Channel.UStVAFirst_CheckUStVAInPool(buchungIds, isRemoving);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVAFirst_CheckUStVAInPool(long[] buchungIds, bool isRemoving, System.AsyncCallback callback, object asyncState) {
            // Both values go to the channel in the same order as in the blocking form.
            return base.Channel.BeginUStVAFirst_CheckUStVAInPool(buchungIds, isRemoving, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndUStVAFirst_CheckUStVAInPool(System.IAsyncResult result) {
            // Returns the bool from the matching Begin call.
            return base.Channel.EndUStVAFirst_CheckUStVAInPool(result);
        }
        
        /// <summary>
        /// long[] is a reference type, so index 0 is a reference cast rather than an unboxing, and
        /// a null array passes through.
        /// </summary>
        private System.IAsyncResult OnBeginUStVAFirst_CheckUStVAInPool(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] buchungIds = ((long[])(inValues[0]));
            // isRemoving was boxed as bool by UStVAFirst_CheckUStVAInPoolAsync and is unboxed back
            // to bool here.
            bool isRemoving = ((bool)(inValues[1]));
            return this.BeginUStVAFirst_CheckUStVAInPool(buchungIds, isRemoving, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the bool answer as the only result.
        /// </summary>
        private object[] OnEndUStVAFirst_CheckUStVAInPool(System.IAsyncResult result) {
            bool retVal = this.EndUStVAFirst_CheckUStVAInPool(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void OnUStVAFirst_CheckUStVAInPoolCompleted(object state) {
            if ((this.UStVAFirst_CheckUStVAInPoolCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVAFirst_CheckUStVAInPoolCompleted(this, new UStVAFirst_CheckUStVAInPoolCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void UStVAFirst_CheckUStVAInPoolAsync(long[] buchungIds, bool isRemoving) {
            // Null user state overload.
            this.UStVAFirst_CheckUStVAInPoolAsync(buchungIds, isRemoving, null);
        }
        
        /// <remarks/>
        public void UStVAFirst_CheckUStVAInPoolAsync(long[] buchungIds, bool isRemoving, object userState) {
            // Delegates for this operation are cached like the others.
            if ((this.onBeginUStVAFirst_CheckUStVAInPoolDelegate == null)) {
                this.onBeginUStVAFirst_CheckUStVAInPoolDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginUStVAFirst_CheckUStVAInPool);
            }
            if ((this.onEndUStVAFirst_CheckUStVAInPoolDelegate == null)) {
                this.onEndUStVAFirst_CheckUStVAInPoolDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndUStVAFirst_CheckUStVAInPool);
            }
            if ((this.onUStVAFirst_CheckUStVAInPoolCompletedDelegate == null)) {
                this.onUStVAFirst_CheckUStVAInPoolCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVAFirst_CheckUStVAInPoolCompleted);
            }
            // The array reference and the boxed flag are passed in that order; the array itself is
            // not copied here.
            this.InvokeAsync(this.onBeginUStVAFirst_CheckUStVAInPoolDelegate, new object[] {
                        buchungIds,
                        isRemoving}, this.onEndUStVAFirst_CheckUStVAInPoolDelegate, this.onUStVAFirst_CheckUStVAInPoolCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking query for a DateTime by mandantId and year. Here year is an int, so the async
        /// path boxes and unboxes it as int.
        /// </summary>
        public System.DateTime GetLetzteUStVAAbgabeDateTime(long mandantId, int year) {
            return base.Channel.GetLetzteUStVAAbgabeDateTime(mandantId, year);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetLetzteUStVAAbgabeDateTime(long mandantId, int year, System.AsyncCallback callback, object asyncState) {
            // Starts the query; the DateTime is delivered by EndGetLetzteUStVAAbgabeDateTime.
            return base.Channel.BeginGetLetzteUStVAAbgabeDateTime(mandantId, year, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.DateTime EndGetLetzteUStVAAbgabeDateTime(System.IAsyncResult result) {
            // Returns the DateTime of the call started by the matching Begin.
            return base.Channel.EndGetLetzteUStVAAbgabeDateTime(result);
        }
        
        /// <summary>
        /// Unpacks mandantId as long and year as int, the types GetLetzteUStVAAbgabeDateTimeAsync
        /// boxed them with.
        /// </summary>
        private System.IAsyncResult OnBeginGetLetzteUStVAAbgabeDateTime(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            int year = ((int)(inValues[1]));
            return this.BeginGetLetzteUStVAAbgabeDateTime(mandantId, year, callback, asyncState);
        }
        
        /// <summary>
        /// DateTime is a struct, so it is boxed into element 0 of the result array.
        /// </summary>
        private object[] OnEndGetLetzteUStVAAbgabeDateTime(System.IAsyncResult result) {
            System.DateTime retVal = this.EndGetLetzteUStVAAbgabeDateTime(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetLetzteUStVAAbgabeDateTimeCompleted with the boxed DateTime inside Results.
        /// </summary>
        private void OnGetLetzteUStVAAbgabeDateTimeCompleted(object state) {
            if ((this.GetLetzteUStVAAbgabeDateTimeCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLetzteUStVAAbgabeDateTimeCompleted(this, new GetLetzteUStVAAbgabeDateTimeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetLetzteUStVAAbgabeDateTimeAsync(long mandantId, int year) {
            // Null user state overload.
            this.GetLetzteUStVAAbgabeDateTimeAsync(mandantId, year, null);
        }
        
        /// <remarks/>
        public void GetLetzteUStVAAbgabeDateTimeAsync(long mandantId, int year, object userState) {
            // Delegates are created once and then reused.
            if ((this.onBeginGetLetzteUStVAAbgabeDateTimeDelegate == null)) {
                this.onBeginGetLetzteUStVAAbgabeDateTimeDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetLetzteUStVAAbgabeDateTime);
            }
            if ((this.onEndGetLetzteUStVAAbgabeDateTimeDelegate == null)) {
                this.onEndGetLetzteUStVAAbgabeDateTimeDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetLetzteUStVAAbgabeDateTime);
            }
            if ((this.onGetLetzteUStVAAbgabeDateTimeCompletedDelegate == null)) {
                this.onGetLetzteUStVAAbgabeDateTimeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLetzteUStVAAbgabeDateTimeCompleted);
            }
            // Order mandantId, then year, as OnBeginGetLetzteUStVAAbgabeDateTime expects.
            this.InvokeAsync(this.onBeginGetLetzteUStVAAbgabeDateTimeDelegate, new object[] {
                        mandantId,
                        year}, this.onEndGetLetzteUStVAAbgabeDateTimeDelegate, this.onGetLetzteUStVAAbgabeDateTimeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends an array of ids and returns the TransportBox built by the
        /// service.
        /// </summary>
        public TransportBox LoadLastSondermeldungOSS(long[] buchungIds) {
            return base.Channel.LoadLastSondermeldungOSS(buchungIds);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadLastSondermeldungOSS(long[] buchungIds, System.AsyncCallback callback, object asyncState) {
            // Starts the same request on the channel without blocking and returns the IAsyncResult
            // that identifies this call.
            return base.Channel.BeginLoadLastSondermeldungOSS(buchungIds, callback, asyncState);
        }
    }
}
