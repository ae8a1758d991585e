/*
 * Client members for a group of IFibuService operations, covering the Kasse, Kassenbericht and
 * Belegnummer calls, each forwarding to the WCF channel that ClientBase manages. Most operations
 * come in three forms: a blocking call, a Begin/End pair for the IAsyncResult pattern, and an
 * event-based *Async method. The *Async path packs its arguments into an object array and hands
 * ClientBase.InvokeAsync three delegates. A begin adapter unpacks the array, an end adapter
 * repacks the reply into an array, and a completion callback raises the matching *Completed event.
 * Those three delegates are created on first use and cached in instance fields, so later calls
 * reuse them.
 */
namespace Vallalia.Data.Online.WebFibu {
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        /// <summary>
        /// Finishes a delete started through the Begin/End pattern and has no result to hand back.
        /// A fault or communication error from the remote call surfaces when this End call runs,
        /// not when the call begins. The Advanced attribute only hides the member from default
        /// IntelliSense listings.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDeleteKasseBuchungen(System.IAsyncResult result) {
            base.Channel.EndDeleteKasseBuchungen(result);
        }
        
        /// <summary>
        /// Begin adapter that InvokeAsync calls with the array built in DeleteKasseBuchungenAsync.
        /// Slot 0 must hold the TransportBox, so the array layout there and this cast have to
        /// change together, or the cast throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteKasseBuchungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox buchungen = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginDeleteKasseBuchungen(buchungen, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter for a void operation. It still calls EndDeleteKasseBuchungen so that errors
        /// are observed and the call completes, then returns null because there are no results to
        /// carry.
        /// </summary>
        private object[] OnEndDeleteKasseBuchungen(System.IAsyncResult result) {
            this.EndDeleteKasseBuchungen(result);
            return null;
        }
        
        /// <summary>
        /// Completion callback that InvokeAsync posts once the call has ended. If nobody subscribed
        /// to DeleteKasseBuchungenCompleted, the outcome is dropped, including any error. Plain
        /// AsyncCompletedEventArgs is enough here because the delete returns no value, so e.Results
        /// is not read.
        /// </summary>
        private void OnDeleteKasseBuchungenCompleted(object state) {
            if ((this.DeleteKasseBuchungenCompleted != null)) {
                // The state passed to a SendOrPostCallback is typed object, so it is cast back to
                // the ClientBase completion arguments. These carry Error, Cancelled, UserState
                // and, for value-returning calls, Results.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteKasseBuchungenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that starts the delete with a null userState, so handlers cannot
        /// tell concurrent calls apart by their state.
        /// </summary>
        public void DeleteKasseBuchungenAsync(Vallalia.Data.TransportBox buchungen) {
            this.DeleteKasseBuchungenAsync(buchungen, null);
        }
        
        /// <summary>
        /// Event-based entry point for the delete. The three delegates are built lazily and cached,
        /// so repeated calls allocate no new delegates. The call returns right away, and the
        /// outcome arrives only through DeleteKasseBuchungenCompleted.
        /// </summary>
        public void DeleteKasseBuchungenAsync(Vallalia.Data.TransportBox buchungen, object userState) {
            if ((this.onBeginDeleteKasseBuchungenDelegate == null)) {
                this.onBeginDeleteKasseBuchungenDelegate = new BeginOperationDelegate(this.OnBeginDeleteKasseBuchungen);
            }
            if ((this.onEndDeleteKasseBuchungenDelegate == null)) {
                this.onEndDeleteKasseBuchungenDelegate = new EndOperationDelegate(this.OnEndDeleteKasseBuchungen);
            }
            if ((this.onDeleteKasseBuchungenCompletedDelegate == null)) {
                this.onDeleteKasseBuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteKasseBuchungenCompleted);
            }
            // InvokeAsync runs the begin delegate with this one-element array, feeds the
            // IAsyncResult to the end delegate, and posts the completion delegate through the
            // synchronization context captured when the call started. That is typically the UI
            // thread in a desktop client.
            base.InvokeAsync(this.onBeginDeleteKasseBuchungenDelegate, new object[] {
                        buchungen}, this.onEndDeleteKasseBuchungenDelegate, this.onDeleteKasseBuchungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking form: the calling thread waits for the service reply and receives the
        /// TransportBox directly. Faults are thrown here rather than reported through an event.
        /// </summary>
        public Vallalia.Data.TransportBox GetKasseEndgültigFibuBis(long mandantId, long kontoId, long wjId, bool inFibu) {
            return base.Channel.GetKasseEndgültigFibuBis(mandantId, kontoId, wjId, inFibu);
        }
        
        /// <summary>
        /// Starts the same request without blocking. The caller must later pass the returned
        /// IAsyncResult to EndGetKasseEndgültigFibuBis to obtain the TransportBox or the error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKasseEndgültigFibuBis(long mandantId, long kontoId, long wjId, bool inFibu, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKasseEndgültigFibuBis(mandantId, kontoId, wjId, inFibu, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the request begun by BeginGetKasseEndgültigFibuBis and returns its
        /// TransportBox. This is also where a remote fault is thrown.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetKasseEndgültigFibuBis(System.IAsyncResult result) {
            return base.Channel.EndGetKasseEndgültigFibuBis(result);
        }
        
        /// <summary>
        /// Unpacks the four boxed values in the order GetKasseEndgültigFibuBisAsync stores them.
        /// Unboxing needs the exact type, so slots 0 to 2 must hold long and slot 3 a bool; a boxed
        /// int at slot 0 would throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginGetKasseEndgültigFibuBis(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            long wjId = ((long)(inValues[2]));
            bool inFibu = ((bool)(inValues[3]));
            return this.BeginGetKasseEndgültigFibuBis(mandantId, kontoId, wjId, inFibu, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single TransportBox into a one-element array. That array becomes e.Results,
        /// which GetKasseEndgültigFibuBisCompletedEventArgs receives.
        /// </summary>
        private object[] OnEndGetKasseEndgültigFibuBis(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetKasseEndgültigFibuBis(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetKasseEndgültigFibuBisCompleted with the results array and the error, cancel
        /// and userState values. When Error is set, the results array may be missing, so handlers
        /// check Error before reading the result.
        /// </summary>
        private void OnGetKasseEndgültigFibuBisCompleted(object state) {
            if ((this.GetKasseEndgültigFibuBisCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKasseEndgültigFibuBisCompleted(this, new GetKasseEndgültigFibuBisCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the request with a null userState.
        /// </summary>
        public void GetKasseEndgültigFibuBisAsync(long mandantId, long kontoId, long wjId, bool inFibu) {
            this.GetKasseEndgültigFibuBisAsync(mandantId, kontoId, wjId, inFibu, null);
        }
        
        /// <summary>
        /// Caches the adapter delegates on first use, then queues the call. The argument array
        /// order here defines the indexes read in OnBeginGetKasseEndgültigFibuBis.
        /// </summary>
        public void GetKasseEndgültigFibuBisAsync(long mandantId, long kontoId, long wjId, bool inFibu, object userState) {
            if ((this.onBeginGetKasseEndgültigFibuBisDelegate == null)) {
                this.onBeginGetKasseEndgültigFibuBisDelegate = new BeginOperationDelegate(this.OnBeginGetKasseEndgültigFibuBis);
            }
            if ((this.onEndGetKasseEndgültigFibuBisDelegate == null)) {
                this.onEndGetKasseEndgültigFibuBisDelegate = new EndOperationDelegate(this.OnEndGetKasseEndgültigFibuBis);
            }
            if ((this.onGetKasseEndgültigFibuBisCompletedDelegate == null)) {
                this.onGetKasseEndgültigFibuBisCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKasseEndgültigFibuBisCompleted);
            }
            // The array is built from typed parameters, so mandantId, kontoId and wjId are boxed
            // as long and inFibu as bool, matching the casts in the begin adapter.
            base.InvokeAsync(this.onBeginGetKasseEndgültigFibuBisDelegate, new object[] {
                        mandantId,
                        kontoId,
                        wjId,
                        inFibu}, this.onEndGetKasseEndgültigFibuBisDelegate, this.onGetKasseEndgültigFibuBisCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call over a date span from vonDatum to bisDatum for one mandantId and kontoId.
        /// It returns the service's TransportBox unchanged.
        /// </summary>
        public Vallalia.Data.TransportBox GetKasseEinnahmenAusgaben(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum) {
            return base.Channel.GetKasseEinnahmenAusgaben(mandantId, kontoId, vonDatum, bisDatum);
        }
        
        /// <summary>
        /// Non-blocking start of GetKasseEinnahmenAusgaben. The two DateTime values pass to the
        /// channel as they are, and this client does not convert or check them.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKasseEinnahmenAusgaben(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKasseEinnahmenAusgaben(mandantId, kontoId, vonDatum, bisDatum, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call and returns the TransportBox, or throws the error raised during the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetKasseEinnahmenAusgaben(System.IAsyncResult result) {
            return base.Channel.EndGetKasseEinnahmenAusgaben(result);
        }
        
        /// <summary>
        /// Slots 0 and 1 must be boxed long and slots 2 and 3 boxed DateTime. A reordering in
        /// GetKasseEinnahmenAusgabenAsync would swap vonDatum and bisDatum without any error, since
        /// both share one type.
        /// </summary>
        private System.IAsyncResult OnBeginGetKasseEinnahmenAusgaben(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            System.DateTime vonDatum = ((System.DateTime)(inValues[2]));
            System.DateTime bisDatum = ((System.DateTime)(inValues[3]));
            return this.BeginGetKasseEinnahmenAusgaben(mandantId, kontoId, vonDatum, bisDatum, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the reply into slot 0 of a new array for the completion event args.
        /// </summary>
        private object[] OnEndGetKasseEinnahmenAusgaben(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetKasseEinnahmenAusgaben(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Builds GetKasseEinnahmenAusgabenCompletedEventArgs from e.Results and raises the event,
        /// but only when a handler is attached.
        /// </summary>
        private void OnGetKasseEinnahmenAusgabenCompleted(object state) {
            if ((this.GetKasseEinnahmenAusgabenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKasseEinnahmenAusgabenCompleted(this, new GetKasseEinnahmenAusgabenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the request with a null userState.
        /// </summary>
        public void GetKasseEinnahmenAusgabenAsync(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum) {
            this.GetKasseEinnahmenAusgabenAsync(mandantId, kontoId, vonDatum, bisDatum, null);
        }
        
        /// <summary>
        /// Same lazy setup as the other *Async methods, using the three fields specific to
        /// GetKasseEinnahmenAusgaben, so operations do not share delegates.
        /// </summary>
        public void GetKasseEinnahmenAusgabenAsync(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, object userState) {
            if ((this.onBeginGetKasseEinnahmenAusgabenDelegate == null)) {
                this.onBeginGetKasseEinnahmenAusgabenDelegate = new BeginOperationDelegate(this.OnBeginGetKasseEinnahmenAusgaben);
            }
            if ((this.onEndGetKasseEinnahmenAusgabenDelegate == null)) {
                this.onEndGetKasseEinnahmenAusgabenDelegate = new EndOperationDelegate(this.OnEndGetKasseEinnahmenAusgaben);
            }
            if ((this.onGetKasseEinnahmenAusgabenCompletedDelegate == null)) {
                this.onGetKasseEinnahmenAusgabenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKasseEinnahmenAusgabenCompleted);
            }
            // Argument order mandantId, kontoId, vonDatum, bisDatum must stay in step with indexes
            // 0 to 3 in OnBeginGetKasseEinnahmenAusgaben.
            base.InvokeAsync(this.onBeginGetKasseEinnahmenAusgabenDelegate, new object[] {
                        mandantId,
                        kontoId,
                        vonDatum,
                        bisDatum}, this.onEndGetKasseEinnahmenAusgabenDelegate, this.onGetKasseEinnahmenAusgabenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request keyed by mandantId, wirtschaftsjahrId, kontoId and a date. The answer
        /// comes back wrapped in a TransportBox rather than as a bare number.
        /// </summary>
        public Vallalia.Data.TransportBox GetKasseLetzteBelegnummer(long mandantId, long wirtschaftsjahrId, long kontoId, System.DateTime datum) {
            return base.Channel.GetKasseLetzteBelegnummer(mandantId, wirtschaftsjahrId, kontoId, datum);
        }
        
        /// <summary>
        /// Begin half of GetKasseLetzteBelegnummer. The IAsyncResult it returns is required by
        /// EndGetKasseLetzteBelegnummer.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKasseLetzteBelegnummer(long mandantId, long wirtschaftsjahrId, long kontoId, System.DateTime datum, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKasseLetzteBelegnummer(mandantId, wirtschaftsjahrId, kontoId, datum, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the TransportBox produced by the call begun above.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetKasseLetzteBelegnummer(System.IAsyncResult result) {
            return base.Channel.EndGetKasseLetzteBelegnummer(result);
        }
        
        /// <summary>
        /// Here wirtschaftsjahrId sits at index 1 and kontoId at index 2, which is a different
        /// order from most other operations in this class. Both are long, so a swapped array would
        /// pass silently with the IDs exchanged.
        /// </summary>
        private System.IAsyncResult OnBeginGetKasseLetzteBelegnummer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            long kontoId = ((long)(inValues[2]));
            System.DateTime datum = ((System.DateTime)(inValues[3]));
            return this.BeginGetKasseLetzteBelegnummer(mandantId, wirtschaftsjahrId, kontoId, datum, callback, asyncState);
        }
        
        /// <summary>
        /// Single reply value is placed in a one-element results array.
        /// </summary>
        private object[] OnEndGetKasseLetzteBelegnummer(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetKasseLetzteBelegnummer(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards results, error, cancellation and userState to
        /// GetKasseLetzteBelegnummerCompleted subscribers.
        /// </summary>
        private void OnGetKasseLetzteBelegnummerCompleted(object state) {
            if ((this.GetKasseLetzteBelegnummerCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKasseLetzteBelegnummerCompleted(this, new GetKasseLetzteBelegnummerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the request with a null userState.
        /// </summary>
        public void GetKasseLetzteBelegnummerAsync(long mandantId, long wirtschaftsjahrId, long kontoId, System.DateTime datum) {
            this.GetKasseLetzteBelegnummerAsync(mandantId, wirtschaftsjahrId, kontoId, datum, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the begin, end and completion delegates for this operation,
        /// then queues the call.
        /// </summary>
        public void GetKasseLetzteBelegnummerAsync(long mandantId, long wirtschaftsjahrId, long kontoId, System.DateTime datum, object userState) {
            if ((this.onBeginGetKasseLetzteBelegnummerDelegate == null)) {
                this.onBeginGetKasseLetzteBelegnummerDelegate = new BeginOperationDelegate(this.OnBeginGetKasseLetzteBelegnummer);
            }
            if ((this.onEndGetKasseLetzteBelegnummerDelegate == null)) {
                this.onEndGetKasseLetzteBelegnummerDelegate = new EndOperationDelegate(this.OnEndGetKasseLetzteBelegnummer);
            }
            if ((this.onGetKasseLetzteBelegnummerCompletedDelegate == null)) {
                this.onGetKasseLetzteBelegnummerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKasseLetzteBelegnummerCompleted);
            }
            // The order is mandantId, wirtschaftsjahrId, kontoId, datum, matching the unpacking in
            // OnBeginGetKasseLetzteBelegnummer.
            base.InvokeAsync(this.onBeginGetKasseLetzteBelegnummerDelegate, new object[] {
                        mandantId,
                        wirtschaftsjahrId,
                        kontoId,
                        datum}, this.onEndGetKasseLetzteBelegnummerDelegate, this.onGetKasseLetzteBelegnummerCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request with a DateTime and a bool flag named geloeschte. The flag goes to the
        /// service unchanged, and this client does not interpret it.
        /// </summary>
        public Vallalia.Data.TransportBox GetKasseLetztesBuchungsdatum(long mandantId, long kontoId, System.DateTime datum, bool geloeschte) {
            return base.Channel.GetKasseLetztesBuchungsdatum(mandantId, kontoId, datum, geloeschte);
        }
        
        /// <summary>
        /// Begin half of GetKasseLetztesBuchungsdatum, passing all four values plus the callback
        /// and state straight to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKasseLetztesBuchungsdatum(long mandantId, long kontoId, System.DateTime datum, bool geloeschte, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKasseLetztesBuchungsdatum(mandantId, kontoId, datum, geloeschte, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call and returns its TransportBox, or throws the error from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetKasseLetztesBuchungsdatum(System.IAsyncResult result) {
            return base.Channel.EndGetKasseLetztesBuchungsdatum(result);
        }
        
        /// <summary>
        /// Index 2 must hold a boxed DateTime and index 3 a boxed bool. Any other boxed type makes
        /// the cast throw before the request is sent.
        /// </summary>
        private System.IAsyncResult OnBeginGetKasseLetztesBuchungsdatum(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            System.DateTime datum = ((System.DateTime)(inValues[2]));
            bool geloeschte = ((bool)(inValues[3]));
            return this.BeginGetKasseLetztesBuchungsdatum(mandantId, kontoId, datum, geloeschte, callback, asyncState);
        }
        
        /// <summary>
        /// Result goes into slot 0 of a new array for
        /// GetKasseLetztesBuchungsdatumCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetKasseLetztesBuchungsdatum(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetKasseLetztesBuchungsdatum(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetKasseLetztesBuchungsdatumCompleted only when a handler is attached; otherwise
        /// the result is discarded.
        /// </summary>
        private void OnGetKasseLetztesBuchungsdatumCompleted(object state) {
            if ((this.GetKasseLetztesBuchungsdatumCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKasseLetztesBuchungsdatumCompleted(this, new GetKasseLetztesBuchungsdatumCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the request with a null userState.
        /// </summary>
        public void GetKasseLetztesBuchungsdatumAsync(long mandantId, long kontoId, System.DateTime datum, bool geloeschte) {
            this.GetKasseLetztesBuchungsdatumAsync(mandantId, kontoId, datum, geloeschte, null);
        }
        
        /// <summary>
        /// Caches the three delegates on first use and queues the call.
        /// </summary>
        public void GetKasseLetztesBuchungsdatumAsync(long mandantId, long kontoId, System.DateTime datum, bool geloeschte, object userState) {
            if ((this.onBeginGetKasseLetztesBuchungsdatumDelegate == null)) {
                this.onBeginGetKasseLetztesBuchungsdatumDelegate = new BeginOperationDelegate(this.OnBeginGetKasseLetztesBuchungsdatum);
            }
            if ((this.onEndGetKasseLetztesBuchungsdatumDelegate == null)) {
                this.onEndGetKasseLetztesBuchungsdatumDelegate = new EndOperationDelegate(this.OnEndGetKasseLetztesBuchungsdatum);
            }
            if ((this.onGetKasseLetztesBuchungsdatumCompletedDelegate == null)) {
                this.onGetKasseLetztesBuchungsdatumCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKasseLetztesBuchungsdatumCompleted);
            }
            // Four values in the order mandantId, kontoId, datum, geloeschte.
            base.InvokeAsync(this.onBeginGetKasseLetztesBuchungsdatumDelegate, new object[] {
                        mandantId,
                        kontoId,
                        datum,
                        geloeschte}, this.onEndGetKasseLetztesBuchungsdatumDelegate, this.onGetKasseLetztesBuchungsdatumCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking void call with five arguments. Nothing comes back, so success is known only
        /// from the absence of an exception.
        /// </summary>
        public void UpdateBelegnummern(long mandantId, long kontoId, System.DateTime bisDatum, long belegNr, int wert) {
            base.Channel.UpdateBelegnummern(mandantId, kontoId, bisDatum, belegNr, wert);
        }
        
        /// <summary>
        /// Begin half of UpdateBelegnummern. wert is an int here while the other numeric arguments
        /// are long.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdateBelegnummern(long mandantId, long kontoId, System.DateTime bisDatum, long belegNr, int wert, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateBelegnummern(mandantId, kontoId, bisDatum, belegNr, wert, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the update. It returns nothing but throws if the call failed, so it must still
        /// be called to learn the outcome.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndUpdateBelegnummern(System.IAsyncResult result) {
            base.Channel.EndUpdateBelegnummern(result);
        }
        
        /// <summary>
        /// Five slots: indexes 0, 1 and 3 unbox as long, index 2 as DateTime, and index 4 as int.
        /// Boxing wert as long, such as 1L, would fail here because unboxing needs the exact type.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateBelegnummern(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            System.DateTime bisDatum = ((System.DateTime)(inValues[2]));
            long belegNr = ((long)(inValues[3]));
            int wert = ((int)(inValues[4]));
            return this.BeginUpdateBelegnummern(mandantId, kontoId, bisDatum, belegNr, wert, callback, asyncState);
        }
        
        /// <summary>
        /// As with the delete, the end adapter is for a void operation. It calls End for its side
        /// effects and returns null.
        /// </summary>
        private object[] OnEndUpdateBelegnummern(System.IAsyncResult result) {
            this.EndUpdateBelegnummern(result);
            return null;
        }
        
        /// <summary>
        /// Uses AsyncCompletedEventArgs without results, because UpdateBelegnummern returns
        /// nothing.
        /// </summary>
        private void OnUpdateBelegnummernCompleted(object state) {
            if ((this.UpdateBelegnummernCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateBelegnummernCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the update with a null userState.
        /// </summary>
        public void UpdateBelegnummernAsync(long mandantId, long kontoId, System.DateTime bisDatum, long belegNr, int wert) {
            this.UpdateBelegnummernAsync(mandantId, kontoId, bisDatum, belegNr, wert, null);
        }
        
        /// <summary>
        /// Caches the delegates, then queues the five-argument update.
        /// </summary>
        public void UpdateBelegnummernAsync(long mandantId, long kontoId, System.DateTime bisDatum, long belegNr, int wert, object userState) {
            if ((this.onBeginUpdateBelegnummernDelegate == null)) {
                this.onBeginUpdateBelegnummernDelegate = new BeginOperationDelegate(this.OnBeginUpdateBelegnummern);
            }
            if ((this.onEndUpdateBelegnummernDelegate == null)) {
                this.onEndUpdateBelegnummernDelegate = new EndOperationDelegate(this.OnEndUpdateBelegnummern);
            }
            if ((this.onUpdateBelegnummernCompletedDelegate == null)) {
                this.onUpdateBelegnummernCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateBelegnummernCompleted);
            }
            // The typed int parameter wert is boxed as int, which is what
            // OnBeginUpdateBelegnummern expects at index 4.
            base.InvokeAsync(this.onBeginUpdateBelegnummernDelegate, new object[] {
                        mandantId,
                        kontoId,
                        bisDatum,
                        belegNr,
                        wert}, this.onEndUpdateBelegnummernDelegate, this.onUpdateBelegnummernCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call keyed by mandantId, kontoId and wjId, returning the service's
        /// TransportBox.
        /// </summary>
        public Vallalia.Data.TransportBox GetKasseBebuchteTage(long mandantId, long kontoId, long wjId) {
            return base.Channel.GetKasseBebuchteTage(mandantId, kontoId, wjId);
        }
        
        /// <summary>
        /// Begin half of GetKasseBebuchteTage, with three long arguments plus callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKasseBebuchteTage(long mandantId, long kontoId, long wjId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKasseBebuchteTage(mandantId, kontoId, wjId, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call and returns its TransportBox, or throws the error from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetKasseBebuchteTage(System.IAsyncResult result) {
            return base.Channel.EndGetKasseBebuchteTage(result);
        }
        
        /// <summary>
        /// Three slots, each unboxed as long, in the order set by GetKasseBebuchteTageAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetKasseBebuchteTage(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            long wjId = ((long)(inValues[2]));
            return this.BeginGetKasseBebuchteTage(mandantId, kontoId, wjId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the reply in a one-element array for the completion args.
        /// </summary>
        private object[] OnEndGetKasseBebuchteTage(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetKasseBebuchteTage(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetKasseBebuchteTageCompleted with results, error, cancellation and userState
        /// when a handler exists.
        /// </summary>
        private void OnGetKasseBebuchteTageCompleted(object state) {
            if ((this.GetKasseBebuchteTageCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKasseBebuchteTageCompleted(this, new GetKasseBebuchteTageCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the request with a null userState.
        /// </summary>
        public void GetKasseBebuchteTageAsync(long mandantId, long kontoId, long wjId) {
            this.GetKasseBebuchteTageAsync(mandantId, kontoId, wjId, null);
        }
        
        /// <summary>
        /// Lazy delegate setup identical in shape to the other operations, using
        /// GetKasseBebuchteTage's own fields.
        /// </summary>
        public void GetKasseBebuchteTageAsync(long mandantId, long kontoId, long wjId, object userState) {
            if ((this.onBeginGetKasseBebuchteTageDelegate == null)) {
                this.onBeginGetKasseBebuchteTageDelegate = new BeginOperationDelegate(this.OnBeginGetKasseBebuchteTage);
            }
            if ((this.onEndGetKasseBebuchteTageDelegate == null)) {
                this.onEndGetKasseBebuchteTageDelegate = new EndOperationDelegate(this.OnEndGetKasseBebuchteTage);
            }
            if ((this.onGetKasseBebuchteTageCompletedDelegate == null)) {
                this.onGetKasseBebuchteTageCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKasseBebuchteTageCompleted);
            }
            // Three-element argument array in the order mandantId, kontoId, wjId.
            base.InvokeAsync(this.onBeginGetKasseBebuchteTageDelegate, new object[] {
                        mandantId,
                        kontoId,
                        wjId}, this.onEndGetKasseBebuchteTageDelegate, this.onGetKasseBebuchteTageCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking load over the span from vonDatum to bisDatum for one mandantId and kontoId. The
        /// signature matches GetKasseEinnahmenAusgaben but targets a different service operation.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKassenBerichte(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum) {
            return base.Channel.LoadKassenBerichte(mandantId, kontoId, vonDatum, bisDatum);
        }
        
        /// <summary>
        /// Begin half of LoadKassenBerichte.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKassenBerichte(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKassenBerichte(mandantId, kontoId, vonDatum, bisDatum, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the loaded TransportBox, or throws the error from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKassenBerichte(System.IAsyncResult result) {
            return base.Channel.EndLoadKassenBerichte(result);
        }
        
        /// <summary>
        /// Same slot layout as OnBeginGetKasseEinnahmenAusgaben: two longs followed by two
        /// DateTimes.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKassenBerichte(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            System.DateTime vonDatum = ((System.DateTime)(inValues[2]));
            System.DateTime bisDatum = ((System.DateTime)(inValues[3]));
            return this.BeginLoadKassenBerichte(mandantId, kontoId, vonDatum, bisDatum, callback, asyncState);
        }
        
        /// <summary>
        /// The reply becomes e.Results[0] for LoadKassenBerichteCompletedEventArgs.
        /// </summary>
        private object[] OnEndLoadKassenBerichte(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKassenBerichte(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadKassenBerichteCompleted only when a handler is attached.
        /// </summary>
        private void OnLoadKassenBerichteCompleted(object state) {
            if ((this.LoadKassenBerichteCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKassenBerichteCompleted(this, new LoadKassenBerichteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the load with a null userState.
        /// </summary>
        public void LoadKassenBerichteAsync(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum) {
            this.LoadKassenBerichteAsync(mandantId, kontoId, vonDatum, bisDatum, null);
        }
        
        /// <summary>
        /// Caches the three delegates for this operation, then queues the call.
        /// </summary>
        public void LoadKassenBerichteAsync(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, object userState) {
            if ((this.onBeginLoadKassenBerichteDelegate == null)) {
                this.onBeginLoadKassenBerichteDelegate = new BeginOperationDelegate(this.OnBeginLoadKassenBerichte);
            }
            if ((this.onEndLoadKassenBerichteDelegate == null)) {
                this.onEndLoadKassenBerichteDelegate = new EndOperationDelegate(this.OnEndLoadKassenBerichte);
            }
            if ((this.onLoadKassenBerichteCompletedDelegate == null)) {
                this.onLoadKassenBerichteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKassenBerichteCompleted);
            }
            // Order mandantId, kontoId, vonDatum, bisDatum, mirrored by the begin adapter.
            base.InvokeAsync(this.onBeginLoadKassenBerichteDelegate, new object[] {
                        mandantId,
                        kontoId,
                        vonDatum,
                        bisDatum}, this.onEndLoadKassenBerichteDelegate, this.onLoadKassenBerichteCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call taking a mandantId and a single kassenberichtId, returning the service's
        /// TransportBox.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKassenBerichtHistory(long mandantId, long kassenberichtId) {
            return base.Channel.LoadKassenBerichtHistory(mandantId, kassenberichtId);
        }
        
        /// <summary>
        /// Begin half of LoadKassenBerichtHistory, with two long arguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKassenBerichtHistory(long mandantId, long kassenberichtId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKassenBerichtHistory(mandantId, kassenberichtId, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the history request and returns its TransportBox, or throws the error from the
        /// call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKassenBerichtHistory(System.IAsyncResult result) {
            return base.Channel.EndLoadKassenBerichtHistory(result);
        }
        
        /// <summary>
        /// Two boxed longs: mandantId at index 0 and kassenberichtId at index 1.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKassenBerichtHistory(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kassenberichtId = ((long)(inValues[1]));
            return this.BeginLoadKassenBerichtHistory(mandantId, kassenberichtId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the TransportBox into the results array.
        /// </summary>
        private object[] OnEndLoadKassenBerichtHistory(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKassenBerichtHistory(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadKassenBerichtHistoryCompleted with the results array and completion state.
        /// </summary>
        private void OnLoadKassenBerichtHistoryCompleted(object state) {
            if ((this.LoadKassenBerichtHistoryCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKassenBerichtHistoryCompleted(this, new LoadKassenBerichtHistoryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the request with a null userState.
        /// </summary>
        public void LoadKassenBerichtHistoryAsync(long mandantId, long kassenberichtId) {
            this.LoadKassenBerichtHistoryAsync(mandantId, kassenberichtId, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and queues the two-argument call.
        /// </summary>
        public void LoadKassenBerichtHistoryAsync(long mandantId, long kassenberichtId, object userState) {
            if ((this.onBeginLoadKassenBerichtHistoryDelegate == null)) {
                this.onBeginLoadKassenBerichtHistoryDelegate = new BeginOperationDelegate(this.OnBeginLoadKassenBerichtHistory);
            }
            if ((this.onEndLoadKassenBerichtHistoryDelegate == null)) {
                this.onEndLoadKassenBerichtHistoryDelegate = new EndOperationDelegate(this.OnEndLoadKassenBerichtHistory);
            }
            if ((this.onLoadKassenBerichtHistoryCompletedDelegate == null)) {
                this.onLoadKassenBerichtHistoryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKassenBerichtHistoryCompleted);
            }
            base.InvokeAsync(this.onBeginLoadKassenBerichtHistoryDelegate, new object[] {
                        mandantId,
                        kassenberichtId}, this.onEndLoadKassenBerichtHistoryDelegate, this.onLoadKassenBerichtHistoryCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking save that sends a TransportBox and receives a TransportBox back. What the
        /// returned box holds is decided by the service.
        /// </summary>
        public Vallalia.Data.TransportBox SaveKassenBerichte(Vallalia.Data.TransportBox kassenberichte) {
            return base.Channel.SaveKassenBerichte(kassenberichte);
        }
        
        /// <summary>
        /// Begin half of SaveKassenBerichte. The TransportBox is passed to the channel as it is.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKassenBerichte(Vallalia.Data.TransportBox kassenberichte, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveKassenBerichte(kassenberichte, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the save and returns the service's TransportBox, or throws the error from the
        /// save.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndSaveKassenBerichte(System.IAsyncResult result) {
            return base.Channel.EndSaveKassenBerichte(result);
        }
        
        /// <summary>
        /// Slot 0 must be the TransportBox that SaveKassenBerichteAsync packed.
        /// </summary>
        private System.IAsyncResult OnBeginSaveKassenBerichte(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox kassenberichte = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginSaveKassenBerichte(kassenberichte, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the returned TransportBox into a one-element results array.
        /// </summary>
        private object[] OnEndSaveKassenBerichte(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndSaveKassenBerichte(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SaveKassenBerichteCompleted with the reply and completion state, or drops them
        /// when no handler is attached.
        /// </summary>
        private void OnSaveKassenBerichteCompleted(object state) {
            if ((this.SaveKassenBerichteCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKassenBerichteCompleted(this, new SaveKassenBerichteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the save with a null userState through the two-argument overload.
        /// </summary>
        public void SaveKassenBerichteAsync(Vallalia.Data.TransportBox kassenberichte) {
            this.SaveKassenBerichteAsync(kassenberichte, null);
        }
    }
}
