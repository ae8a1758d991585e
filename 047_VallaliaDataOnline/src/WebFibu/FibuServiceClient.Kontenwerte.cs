/*
 * Client-side proxy operations for a finance service: each operation is offered as a blocking
 * call, as a Begin/End pair and as an event-based Async method that later raises a matching
 * Completed event. The blocking and Begin/End members pass their arguments straight to the WCF
 * channel that ClientBase holds for IFibuService. An Async method first creates three delegates,
 * or reuses them from fields. It then packs its arguments into an object array and hands
 * everything to ClientBase.InvokeAsync. InvokeAsync calls the OnBegin delegate to unpack the array
 * and start the Begin call, and calls the OnEnd delegate to finish the call and wrap the result in
 * an array. Finally it posts the OnCompleted callback, which raises the typed event. The order in
 * which each Async method fills the array must match the indexes its OnBegin method reads.
 */
namespace Vallalia.Data.Online.WebFibu {
    using System;
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>, Vallalia.Data.Online.WebFibu.IFibuService, IOnlineService {
        /// <summary>
        /// Runs as the SendOrPostCallback that InvokeAsync posts when the call ends. The state
        /// argument carries the result array from the OnEnd delegate, any error, the cancel flag
        /// and the caller's userState.
        /// </summary>
        private void OnLoadMandantKostenstellenTraegerNrBezCompleted(object state) {
            // If no handler is subscribed, no event is raised and nothing reads the finished
            // call's result.
            if ((this.LoadMandantKostenstellenTraegerNrBezCompleted != null)) {
                // InvokeAsync posts an InvokeAsyncCompletedEventArgs as the callback state, so
                // this cast matches what the base class sends.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // The typed args take Results, Error, Cancelled and UserState unchanged and use
                // this client as the sender. The result array only comes from OnEnd when the end
                // call succeeded, so handlers should check Error and Cancelled before they use a
                // result.
                this.LoadMandantKostenstellenTraegerNrBezCompleted(this, new LoadMandantKostenstellenTraegerNrBezCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadMandantKostenstellenTraegerNrBezAsync(long mandantId) {
            // Forwards with a null userState, so handlers of this call see null as UserState.
            this.LoadMandantKostenstellenTraegerNrBezAsync(mandantId, null);
        }

        /// <remarks/>
        public void LoadMandantKostenstellenTraegerNrBezAsync(long mandantId, object userState) {
            // Each delegate is created on the first Async call and kept in a field. Later calls
            // reuse the same instances instead of building new ones.
            if ((this.onBeginLoadMandantKostenstellenTraegerNrBezDelegate == null)) {
                this.onBeginLoadMandantKostenstellenTraegerNrBezDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadMandantKostenstellenTraegerNrBez);
            }
            if ((this.onEndLoadMandantKostenstellenTraegerNrBezDelegate == null)) {
                this.onEndLoadMandantKostenstellenTraegerNrBezDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadMandantKostenstellenTraegerNrBez);
            }
            // Completion goes through a SendOrPostCallback because InvokeAsync posts it via the
            // synchronization context captured at the start. In a UI application the Completed
            // handler therefore runs on the thread that called this method.
            if ((this.onLoadMandantKostenstellenTraegerNrBezCompletedDelegate == null)) {
                this.onLoadMandantKostenstellenTraegerNrBezCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMandantKostenstellenTraegerNrBezCompleted);
            }
            // The array holds a single value, mandantId at index 0, which is where
            // OnBeginLoadMandantKostenstellenTraegerNrBez is expected to read it. InvokeAsync then
            // runs the begin delegate, the end delegate and the completion callback in that order.
            base.InvokeAsync(this.onBeginLoadMandantKostenstellenTraegerNrBezDelegate, new object[] {
                        mandantId}, this.onEndLoadMandantKostenstellenTraegerNrBezDelegate, this.onLoadMandantKostenstellenTraegerNrBezCompletedDelegate, userState);
        }

        /// <remarks/>
        public System.IO.Stream LoadMandantWirtschaftsgueterNrBez(long mandantId) {
            // Blocks the calling thread until the service replies. Service faults and
            // communication errors surface here as exceptions.
            return base.Channel.LoadMandantWirtschaftsgueterNrBez(mandantId);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMandantWirtschaftsgueterNrBez(long mandantId, System.AsyncCallback callback, object asyncState) {
            // Starts the call without blocking. The callback fires when the reply arrives, and
            // asyncState reaches it unchanged through the IAsyncResult.
            return base.Channel.BeginLoadMandantWirtschaftsgueterNrBez(mandantId, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadMandantWirtschaftsgueterNrBez(System.IAsyncResult result) {
            // Needs the IAsyncResult from the matching Begin call. It waits if that call has not
            // finished yet and rethrows any error the call produced.
            return base.Channel.EndLoadMandantWirtschaftsgueterNrBez(result);
        }
        
        /// <summary>
        /// Adapts the array form used by InvokeAsync to the typed Begin call; the callback and
        /// asyncState arrive from the base class, not from the caller.
        /// </summary>
        private System.IAsyncResult OnBeginLoadMandantWirtschaftsgueterNrBez(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxing requires a boxed long at index 0. An int boxed there would throw
            // InvalidCastException, and null would throw NullReferenceException.
            long mandantId = ((long)(inValues[0]));
            return this.BeginLoadMandantWirtschaftsgueterNrBez(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call started by OnBegin and returns its single result as a one-element
        /// array.
        /// </summary>
        private object[] OnEndLoadMandantWirtschaftsgueterNrBez(System.IAsyncResult result) {
            // Any error from the end call propagates out of here, and InvokeAsync reports it
            // through the event args' Error instead of a result.
            System.IO.Stream retVal = this.EndLoadMandantWirtschaftsgueterNrBez(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadMandantWirtschaftsgueterNrBezCompleted with the state that InvokeAsync
        /// posted, in the same way as the other completion callbacks here.
        /// </summary>
        private void OnLoadMandantWirtschaftsgueterNrBezCompleted(object state) {
            // Without a subscriber the Stream produced by the end call is left unread.
            if ((this.LoadMandantWirtschaftsgueterNrBezCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMandantWirtschaftsgueterNrBezCompleted(this, new LoadMandantWirtschaftsgueterNrBezCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadMandantWirtschaftsgueterNrBezAsync(long mandantId) {
            // Same call with null as userState.
            this.LoadMandantWirtschaftsgueterNrBezAsync(mandantId, null);
        }

        /// <remarks/>
        public void LoadMandantWirtschaftsgueterNrBezAsync(long mandantId, object userState) {
            // The delegate fields for this operation are filled on first use and stay set for the
            // lifetime of the client instance.
            if ((this.onBeginLoadMandantWirtschaftsgueterNrBezDelegate == null)) {
                this.onBeginLoadMandantWirtschaftsgueterNrBezDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadMandantWirtschaftsgueterNrBez);
            }
            if ((this.onEndLoadMandantWirtschaftsgueterNrBezDelegate == null)) {
                this.onEndLoadMandantWirtschaftsgueterNrBezDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadMandantWirtschaftsgueterNrBez);
            }
            if ((this.onLoadMandantWirtschaftsgueterNrBezCompletedDelegate == null)) {
                this.onLoadMandantWirtschaftsgueterNrBezCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMandantWirtschaftsgueterNrBezCompleted);
            }
            // mandantId goes in at index 0 to match the unboxing in
            // OnBeginLoadMandantWirtschaftsgueterNrBez.
            base.InvokeAsync(this.onBeginLoadMandantWirtschaftsgueterNrBezDelegate, new object[] {
                        mandantId}, this.onEndLoadMandantWirtschaftsgueterNrBezDelegate, this.onLoadMandantWirtschaftsgueterNrBezCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.IO.Stream LoadMandantPersonenkontenSimple(long mandantId, Vallalia.KontenTypen kontotyp, System.DateTime stichtag, string searchFromNumber, int count, bool forward) {
            // All six arguments pass to the channel unchanged and in this order. The client
            // performs no check on count, stichtag or searchFromNumber.
            return base.Channel.LoadMandantPersonenkontenSimple(mandantId, kontotyp, stichtag, searchFromNumber, count, forward);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMandantPersonenkontenSimple(long mandantId, Vallalia.KontenTypen kontotyp, System.DateTime stichtag, string searchFromNumber, int count, bool forward, System.AsyncCallback callback, object asyncState) {
            // Same six arguments as the blocking call, followed by the APM callback and state.
            return base.Channel.BeginLoadMandantPersonenkontenSimple(mandantId, kontotyp, stichtag, searchFromNumber, count, forward, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadMandantPersonenkontenSimple(System.IAsyncResult result) {
            // Returns the Stream for the call that the given IAsyncResult started. Using a result
            // from a different operation's Begin fails inside the channel.
            return base.Channel.EndLoadMandantPersonenkontenSimple(result);
        }
        
        /// <summary>
        /// Unpacks the six-element array that LoadMandantPersonenkontenSimpleAsync built. Each
        /// index must hold a box of exactly the type cast here.
        /// </summary>
        private System.IAsyncResult OnBeginLoadMandantPersonenkontenSimple(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            // Index 1 must hold a boxed KontenTypen value, as LoadMandantPersonenkontenSimpleAsync
            // places it.
            Vallalia.KontenTypen kontotyp = ((Vallalia.KontenTypen)(inValues[1]));
            System.DateTime stichtag = ((System.DateTime)(inValues[2]));
            // A null at index 3 passes through as a null string because string is a reference
            // type.
            string searchFromNumber = ((string)(inValues[3]));
            // Index 4 must be a boxed int. For example, count = 50 stored as a long would make
            // this unboxing throw InvalidCastException.
            int count = ((int)(inValues[4]));
            bool forward = ((bool)(inValues[5]));
            // The arguments are forwarded in the same order the public Begin method declares them.
            return this.BeginLoadMandantPersonenkontenSimple(mandantId, kontotyp, stichtag, searchFromNumber, count, forward, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the Stream from EndLoadMandantPersonenkontenSimple as element 0, the only element
        /// of the Results array.
        /// </summary>
        private object[] OnEndLoadMandantPersonenkontenSimple(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndLoadMandantPersonenkontenSimple(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback for the Personenkonten call, posted on the context captured when
        /// LoadMandantPersonenkontenSimpleAsync ran.
        /// </summary>
        private void OnLoadMandantPersonenkontenSimpleCompleted(object state) {
            if ((this.LoadMandantPersonenkontenSimpleCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // The Results array from OnEndLoadMandantPersonenkontenSimple goes into the typed
                // args as it is.
                this.LoadMandantPersonenkontenSimpleCompleted(this, new LoadMandantPersonenkontenSimpleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadMandantPersonenkontenSimpleAsync(long mandantId, Vallalia.KontenTypen kontotyp, System.DateTime stichtag, string searchFromNumber, int count, bool forward) {
            // Forwards with a null userState.
            this.LoadMandantPersonenkontenSimpleAsync(mandantId, kontotyp, stichtag, searchFromNumber, count, forward, null);
        }
        
        /// <remarks/>
        public void LoadMandantPersonenkontenSimpleAsync(long mandantId, Vallalia.KontenTypen kontotyp, System.DateTime stichtag, string searchFromNumber, int count, bool forward, object userState) {
            // The begin, end and completion delegates are created once and reused on every later
            // call.
            if ((this.onBeginLoadMandantPersonenkontenSimpleDelegate == null)) {
                this.onBeginLoadMandantPersonenkontenSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadMandantPersonenkontenSimple);
            }
            if ((this.onEndLoadMandantPersonenkontenSimpleDelegate == null)) {
                this.onEndLoadMandantPersonenkontenSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadMandantPersonenkontenSimple);
            }
            if ((this.onLoadMandantPersonenkontenSimpleCompletedDelegate == null)) {
                this.onLoadMandantPersonenkontenSimpleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMandantPersonenkontenSimpleCompleted);
            }
            // The order is mandantId 0, kontotyp 1, stichtag 2, searchFromNumber 3, count 4 and
            // forward 5. Reordering these entries without changing
            // OnBeginLoadMandantPersonenkontenSimple breaks the casts there.
            base.InvokeAsync(this.onBeginLoadMandantPersonenkontenSimpleDelegate, new object[] {
                        mandantId,
                        kontotyp,
                        stichtag,
                        searchFromNumber,
                        count,
                        forward}, this.onEndLoadMandantPersonenkontenSimpleDelegate, this.onLoadMandantPersonenkontenSimpleCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.IO.Stream LoadMandantSachkontenSimple(long mandantId, long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward) {
            // The signature matches LoadMandantPersonenkontenSimple except that index 1 is a long
            // kontenplanNr instead of a KontenTypen.
            return base.Channel.LoadMandantSachkontenSimple(mandantId, kontenplanNr, stichtag, searchFromNumber, count, forward);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMandantSachkontenSimple(long mandantId, long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward, System.AsyncCallback callback, object asyncState) {
            // Starts the Sachkonten call asynchronously with the same argument order as the
            // blocking call.
            return base.Channel.BeginLoadMandantSachkontenSimple(mandantId, kontenplanNr, stichtag, searchFromNumber, count, forward, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadMandantSachkontenSimple(System.IAsyncResult result) {
            // Ends the call that BeginLoadMandantSachkontenSimple started and rethrows its error,
            // if any.
            return base.Channel.EndLoadMandantSachkontenSimple(result);
        }
        
        /// <summary>
        /// Reads the array built by LoadMandantSachkontenSimpleAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadMandantSachkontenSimple(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            // Index 1 is a boxed long here, not an enum as in the Personenkonten variant. The two
            // arrays are not interchangeable.
            long kontenplanNr = ((long)(inValues[1]));
            System.DateTime stichtag = ((System.DateTime)(inValues[2]));
            string searchFromNumber = ((string)(inValues[3]));
            // A boxed int is required at index 4. The position of count must stay in step with the
            // Async method.
            int count = ((int)(inValues[4]));
            bool forward = ((bool)(inValues[5]));
            // Forwards the unpacked values together with the callback and state that InvokeAsync
            // supplied.
            return this.BeginLoadMandantSachkontenSimple(mandantId, kontenplanNr, stichtag, searchFromNumber, count, forward, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the single Stream result into a one-element array for InvokeAsync.
        /// </summary>
        private object[] OnEndLoadMandantSachkontenSimple(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndLoadMandantSachkontenSimple(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadMandantSachkontenSimpleCompleted once the call has finished or failed.
        /// </summary>
        private void OnLoadMandantSachkontenSimpleCompleted(object state) {
            if ((this.LoadMandantSachkontenSimpleCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Error and Cancelled are copied through, so handlers must check them before they
                // read the result.
                this.LoadMandantSachkontenSimpleCompleted(this, new LoadMandantSachkontenSimpleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadMandantSachkontenSimpleAsync(long mandantId, long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward) {
            // Overload that passes null as userState.
            this.LoadMandantSachkontenSimpleAsync(mandantId, kontenplanNr, stichtag, searchFromNumber, count, forward, null);
        }
        
        /// <remarks/>
        public void LoadMandantSachkontenSimpleAsync(long mandantId, long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward, object userState) {
            // The delegates are created only if their field is still null, so repeated calls do
            // not allocate new ones.
            if ((this.onBeginLoadMandantSachkontenSimpleDelegate == null)) {
                this.onBeginLoadMandantSachkontenSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadMandantSachkontenSimple);
            }
            if ((this.onEndLoadMandantSachkontenSimpleDelegate == null)) {
                this.onEndLoadMandantSachkontenSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadMandantSachkontenSimple);
            }
            if ((this.onLoadMandantSachkontenSimpleCompletedDelegate == null)) {
                this.onLoadMandantSachkontenSimpleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMandantSachkontenSimpleCompleted);
            }
            // Same six positions as OnBeginLoadMandantSachkontenSimple: mandantId, kontenplanNr,
            // stichtag, searchFromNumber, count, forward.
            base.InvokeAsync(this.onBeginLoadMandantSachkontenSimpleDelegate, new object[] {
                        mandantId,
                        kontenplanNr,
                        stichtag,
                        searchFromNumber,
                        count,
                        forward}, this.onEndLoadMandantSachkontenSimpleDelegate, this.onLoadMandantSachkontenSimpleCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.IO.Stream LoadKonten(long mandantId, long[] kontenIds, bool loadSachkontenKtoNrZuordnungen) {
            // kontenIds goes to the channel as given. The client has no null or empty check, so
            // the service decides what such input yields.
            return base.Channel.LoadKonten(mandantId, kontenIds, loadSachkontenKtoNrZuordnungen);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKonten(long mandantId, long[] kontenIds, bool loadSachkontenKtoNrZuordnungen, System.AsyncCallback callback, object asyncState) {
            // Starts LoadKonten asynchronously. The id array and the flag travel with the request.
            return base.Channel.BeginLoadKonten(mandantId, kontenIds, loadSachkontenKtoNrZuordnungen, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadKonten(System.IAsyncResult result) {
            // Completes the LoadKonten call and returns its Stream.
            return base.Channel.EndLoadKonten(result);
        }
        
        /// <summary>
        /// Unpacks mandantId, the id array and the flag from indexes 0 to 2.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKonten(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            // Casting null to long[] gives null rather than throwing, so a null kontenIds reaches
            // the Begin call unchanged.
            long[] kontenIds = ((long[])(inValues[1]));
            // Index 2 must be a boxed bool, or the unboxing throws.
            bool loadSachkontenKtoNrZuordnungen = ((bool)(inValues[2]));
            return this.BeginLoadKonten(mandantId, kontenIds, loadSachkontenKtoNrZuordnungen, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the Stream from EndLoadKonten as the only element of the result array.
        /// </summary>
        private object[] OnEndLoadKonten(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndLoadKonten(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback that raises LoadKontenCompleted from the posted state.
        /// </summary>
        private void OnLoadKontenCompleted(object state) {
            if ((this.LoadKontenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // The typed args get the raw Results array that OnEndLoadKonten produced.
                this.LoadKontenCompleted(this, new LoadKontenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadKontenAsync(long mandantId, long[] kontenIds, bool loadSachkontenKtoNrZuordnungen) {
            // Forwards with null as userState.
            this.LoadKontenAsync(mandantId, kontenIds, loadSachkontenKtoNrZuordnungen, null);
        }
        
        /// <remarks/>
        public void LoadKontenAsync(long mandantId, long[] kontenIds, bool loadSachkontenKtoNrZuordnungen, object userState) {
            // Lazily created delegate for the begin step, kept in a field for reuse.
            if ((this.onBeginLoadKontenDelegate == null)) {
                this.onBeginLoadKontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKonten);
            }
            if ((this.onEndLoadKontenDelegate == null)) {
                this.onEndLoadKontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKonten);
            }
            if ((this.onLoadKontenCompletedDelegate == null)) {
                this.onLoadKontenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKontenCompleted);
            }
            // The long[] occupies a single slot at index 1. It is stored as one object and is not
            // spread over several entries.
            base.InvokeAsync(this.onBeginLoadKontenDelegate, new object[] {
                        mandantId,
                        kontenIds,
                        loadSachkontenKtoNrZuordnungen}, this.onEndLoadKontenDelegate, this.onLoadKontenCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public System.IO.Stream LoadSachkonten(long[] kontenIds, bool loadKtoNrZuordnungen, bool loadReferencedKonten, bool loadDavonPos, bool loadStS) {
            // Unlike LoadKonten, this takes no mandantId: the id array comes first, followed by
            // four flags.
            return base.Channel.LoadSachkonten(kontenIds, loadKtoNrZuordnungen, loadReferencedKonten, loadDavonPos, loadStS);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadSachkonten(long[] kontenIds, bool loadKtoNrZuordnungen, bool loadReferencedKonten, bool loadDavonPos, bool loadStS, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of LoadSachkonten with the same five arguments in the same order.
            return base.Channel.BeginLoadSachkonten(kontenIds, loadKtoNrZuordnungen, loadReferencedKonten, loadDavonPos, loadStS, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadSachkonten(System.IAsyncResult result) {
            // Ends LoadSachkonten and returns its Stream.
            return base.Channel.EndLoadSachkonten(result);
        }
        
        /// <summary>
        /// Unpacks the five values that LoadSachkontenAsync placed in its array.
        /// </summary>
        private System.IAsyncResult OnBeginLoadSachkonten(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] kontenIds = ((long[])(inValues[0]));
            // Indexes 1 to 4 all hold bools. Swapping two of them in the Async method would still
            // compile and unbox without error, but would send the wrong flags.
            bool loadKtoNrZuordnungen = ((bool)(inValues[1]));
            bool loadReferencedKonten = ((bool)(inValues[2]));
            bool loadDavonPos = ((bool)(inValues[3]));
            bool loadStS = ((bool)(inValues[4]));
            // Flags are forwarded in declaration order: loadKtoNrZuordnungen,
            // loadReferencedKonten, loadDavonPos, loadStS.
            return this.BeginLoadSachkonten(kontenIds, loadKtoNrZuordnungen, loadReferencedKonten, loadDavonPos, loadStS, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the Stream from EndLoadSachkonten in a one-element array.
        /// </summary>
        private object[] OnEndLoadSachkonten(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndLoadSachkonten(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadSachkontenCompleted when the call ends.
        /// </summary>
        private void OnLoadSachkontenCompleted(object state) {
            if ((this.LoadSachkontenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // The args carry the Stream as element 0 of Results, with Error, Cancelled and
                // UserState.
                this.LoadSachkontenCompleted(this, new LoadSachkontenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadSachkontenAsync(long[] kontenIds, bool loadKtoNrZuordnungen, bool loadReferencedKonten, bool loadDavonPos, bool loadStS) {
            // Overload that passes null as userState.
            this.LoadSachkontenAsync(kontenIds, loadKtoNrZuordnungen, loadReferencedKonten, loadDavonPos, loadStS, null);
        }
        
        /// <remarks/>
        public void LoadSachkontenAsync(long[] kontenIds, bool loadKtoNrZuordnungen, bool loadReferencedKonten, bool loadDavonPos, bool loadStS, object userState) {
            // The delegates are built once per client instance.
            if ((this.onBeginLoadSachkontenDelegate == null)) {
                this.onBeginLoadSachkontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadSachkonten);
            }
            if ((this.onEndLoadSachkontenDelegate == null)) {
                this.onEndLoadSachkontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadSachkonten);
            }
            if ((this.onLoadSachkontenCompletedDelegate == null)) {
                this.onLoadSachkontenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadSachkontenCompleted);
            }
            // The order is kontenIds 0, the four flags at 1 to 4, matching the reads in
            // OnBeginLoadSachkonten.
            base.InvokeAsync(this.onBeginLoadSachkontenDelegate, new object[] {
                        kontenIds,
                        loadKtoNrZuordnungen,
                        loadReferencedKonten,
                        loadDavonPos,
                        loadStS}, this.onEndLoadSachkontenDelegate, this.onLoadSachkontenCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public TransportBox LoadKontenwerteKumuliert(long[] kontenIds, long mandantId, long wirtschaftsjahrId, Vallalia.KontenwertArt art) {
            // Returns a TransportBox instead of a Stream. kontenIds comes first and mandantId
            // second, which is the reverse of LoadKonten.
            return base.Channel.LoadKontenwerteKumuliert(kontenIds, mandantId, wirtschaftsjahrId, art);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKontenwerteKumuliert(long[] kontenIds, long mandantId, long wirtschaftsjahrId, Vallalia.KontenwertArt art, System.AsyncCallback callback, object asyncState) {
            // Starts the cumulative-values call without blocking.
            return base.Channel.BeginLoadKontenwerteKumuliert(kontenIds, mandantId, wirtschaftsjahrId, art, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadKontenwerteKumuliert(System.IAsyncResult result) {
            // Ends the call and returns the TransportBox that the channel delivered.
            return base.Channel.EndLoadKontenwerteKumuliert(result);
        }
        
        /// <summary>
        /// Reads kontenIds from index 0 and mandantId from index 1. This order differs from
        /// LoadKonten, so the two array layouts must not be mixed up.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKontenwerteKumuliert(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] kontenIds = ((long[])(inValues[0]));
            long mandantId = ((long)(inValues[1]));
            // Both mandantId and wirtschaftsjahrId are longs. Swapping them in the Async array
            // would unbox fine but query the wrong ids.
            long wirtschaftsjahrId = ((long)(inValues[2]));
            // Index 3 must hold a boxed KontenwertArt.
            Vallalia.KontenwertArt art = ((Vallalia.KontenwertArt)(inValues[3]));
            return this.BeginLoadKontenwerteKumuliert(kontenIds, mandantId, wirtschaftsjahrId, art, callback, asyncState);
        }
        
        private object[] OnEndLoadKontenwerteKumuliert(System.IAsyncResult result) {
            // The unqualified TransportBox in the signatures is looked up through the enclosing
            // namespaces, which include Vallalia.Data.
            Vallalia.Data.TransportBox retVal = this.EndLoadKontenwerteKumuliert(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadKontenwerteKumuliertCompleted with the TransportBox result array.
        /// </summary>
        private void OnLoadKontenwerteKumuliertCompleted(object state) {
            if ((this.LoadKontenwerteKumuliertCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // The result reaches handlers in element 0 of Results after they have checked
                // Error.
                this.LoadKontenwerteKumuliertCompleted(this, new LoadKontenwerteKumuliertCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadKontenwerteKumuliertAsync(long[] kontenIds, long mandantId, long wirtschaftsjahrId, Vallalia.KontenwertArt art) {
            // Overload that passes null as userState.
            this.LoadKontenwerteKumuliertAsync(kontenIds, mandantId, wirtschaftsjahrId, art, null);
        }
        
        /// <remarks/>
        public void LoadKontenwerteKumuliertAsync(long[] kontenIds, long mandantId, long wirtschaftsjahrId, Vallalia.KontenwertArt art, object userState) {
            // The begin delegate is created on first use.
            if ((this.onBeginLoadKontenwerteKumuliertDelegate == null)) {
                this.onBeginLoadKontenwerteKumuliertDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKontenwerteKumuliert);
            }
            if ((this.onEndLoadKontenwerteKumuliertDelegate == null)) {
                this.onEndLoadKontenwerteKumuliertDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKontenwerteKumuliert);
            }
            if ((this.onLoadKontenwerteKumuliertCompletedDelegate == null)) {
                this.onLoadKontenwerteKumuliertCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKontenwerteKumuliertCompleted);
            }
            // The layout is kontenIds, mandantId, wirtschaftsjahrId, art, in that order, as
            // OnBeginLoadKontenwerteKumuliert expects.
            base.InvokeAsync(this.onBeginLoadKontenwerteKumuliertDelegate, new object[] {
                        kontenIds,
                        mandantId,
                        wirtschaftsjahrId,
                        art}, this.onEndLoadKontenwerteKumuliertDelegate, this.onLoadKontenwerteKumuliertCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public TransportBox LoadKontenwerteStichtag(long[] kontenIds, long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ) {
            // The client does not check that beginn precedes ende. Both dates and typ go to the
            // channel unchanged.
            return base.Channel.LoadKontenwerteStichtag(kontenIds, mandantId, beginn, ende, typ);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKontenwerteStichtag(long[] kontenIds, long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start with the same date range and type.
            return base.Channel.BeginLoadKontenwerteStichtag(kontenIds, mandantId, beginn, ende, typ, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadKontenwerteStichtag(System.IAsyncResult result) {
            // Returns the TransportBox of the finished call.
            return base.Channel.EndLoadKontenwerteStichtag(result);
        }
        
        /// <summary>
        /// Unpacks five values: ids, mandant, two dates and the type.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKontenwerteStichtag(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] kontenIds = ((long[])(inValues[0]));
            long mandantId = ((long)(inValues[1]));
            // beginn at index 2 and ende at index 3 are both DateTime. Swapping them in the Async
            // array would go unnoticed by the casts.
            System.DateTime beginn = ((System.DateTime)(inValues[2]));
            System.DateTime ende = ((System.DateTime)(inValues[3]));
            // Index 4 must be a boxed BuchungBilanzTypen.
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[4]));
            return this.BeginLoadKontenwerteStichtag(kontenIds, mandantId, beginn, ende, typ, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the TransportBox as the single element of Results.
        /// </summary>
        private object[] OnEndLoadKontenwerteStichtag(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKontenwerteStichtag(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadKontenwerteStichtagCompleted from the posted InvokeAsync state.
        /// </summary>
        private void OnLoadKontenwerteStichtagCompleted(object state) {
            if ((this.LoadKontenwerteStichtagCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // The typed args receive the Results array unchanged.
                this.LoadKontenwerteStichtagCompleted(this, new LoadKontenwerteStichtagCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadKontenwerteStichtagAsync(long[] kontenIds, long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ) {
            // Overload that passes null as userState.
            this.LoadKontenwerteStichtagAsync(kontenIds, mandantId, beginn, ende, typ, null);
        }
        
        /// <remarks/>
        public void LoadKontenwerteStichtagAsync(long[] kontenIds, long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, object userState) {
            // The delegate fields for this operation are initialised only on the first call.
            if ((this.onBeginLoadKontenwerteStichtagDelegate == null)) {
                this.onBeginLoadKontenwerteStichtagDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKontenwerteStichtag);
            }
            if ((this.onEndLoadKontenwerteStichtagDelegate == null)) {
                this.onEndLoadKontenwerteStichtagDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKontenwerteStichtag);
            }
            if ((this.onLoadKontenwerteStichtagCompletedDelegate == null)) {
                this.onLoadKontenwerteStichtagCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKontenwerteStichtagCompleted);
            }
            // The array order must stay kontenIds, mandantId, beginn, ende, typ to match
            // OnBeginLoadKontenwerteStichtag.
            base.InvokeAsync(this.onBeginLoadKontenwerteStichtagDelegate, new object[] {
                        kontenIds,
                        mandantId,
                        beginn,
                        ende,
                        typ}, this.onEndLoadKontenwerteStichtagDelegate, this.onLoadKontenwerteStichtagCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public TransportBox LoadKontenwerteWirtschaftsjahr(long[] kontenIds, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ) {
            // Has no mandantId and only the fiscal-year id; the TransportBox is produced on the
            // service side.
            return base.Channel.LoadKontenwerteWirtschaftsjahr(kontenIds, wirtschaftsjahrId, typ);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKontenwerteWirtschaftsjahr(long[] kontenIds, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, System.AsyncCallback callback, object asyncState) {
            // Starts the fiscal-year values call asynchronously.
            return base.Channel.BeginLoadKontenwerteWirtschaftsjahr(kontenIds, wirtschaftsjahrId, typ, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadKontenwerteWirtschaftsjahr(System.IAsyncResult result) {
            // Ends it and rethrows any error.
            return base.Channel.EndLoadKontenwerteWirtschaftsjahr(result);
        }
        
        /// <summary>
        /// Three values: ids at 0, wirtschaftsjahrId at 1, typ at 2.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKontenwerteWirtschaftsjahr(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] kontenIds = ((long[])(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            // The enum is read from index 2 here, whereas it sits at index 4 in the Stichtag
            // variant.
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[2]));
            return this.BeginLoadKontenwerteWirtschaftsjahr(kontenIds, wirtschaftsjahrId, typ, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the TransportBox in a one-element array.
        /// </summary>
        private object[] OnEndLoadKontenwerteWirtschaftsjahr(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKontenwerteWirtschaftsjahr(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadKontenwerteWirtschaftsjahrCompleted if any handler is attached.
        /// </summary>
        private void OnLoadKontenwerteWirtschaftsjahrCompleted(object state) {
            if ((this.LoadKontenwerteWirtschaftsjahrCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // The handler gets this client as the sender and the copied completion data.
                this.LoadKontenwerteWirtschaftsjahrCompleted(this, new LoadKontenwerteWirtschaftsjahrCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadKontenwerteWirtschaftsjahrAsync(long[] kontenIds, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ) {
            // Overload that passes null as userState.
            this.LoadKontenwerteWirtschaftsjahrAsync(kontenIds, wirtschaftsjahrId, typ, null);
        }
        
        /// <remarks/>
        public void LoadKontenwerteWirtschaftsjahrAsync(long[] kontenIds, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, object userState) {
            // Lazily created begin delegate, reused on later calls.
            if ((this.onBeginLoadKontenwerteWirtschaftsjahrDelegate == null)) {
                this.onBeginLoadKontenwerteWirtschaftsjahrDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKontenwerteWirtschaftsjahr);
            }
            if ((this.onEndLoadKontenwerteWirtschaftsjahrDelegate == null)) {
                this.onEndLoadKontenwerteWirtschaftsjahrDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKontenwerteWirtschaftsjahr);
            }
            if ((this.onLoadKontenwerteWirtschaftsjahrCompletedDelegate == null)) {
                this.onLoadKontenwerteWirtschaftsjahrCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKontenwerteWirtschaftsjahrCompleted);
            }
            // The order kontenIds, wirtschaftsjahrId, typ matches the indexes read in
            // OnBeginLoadKontenwerteWirtschaftsjahr.
            base.InvokeAsync(this.onBeginLoadKontenwerteWirtschaftsjahrDelegate, new object[] {
                        kontenIds,
                        wirtschaftsjahrId,
                        typ}, this.onEndLoadKontenwerteWirtschaftsjahrDelegate, this.onLoadKontenwerteWirtschaftsjahrCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool HasVerrechnungskontenzuordnung(long mandantId) {
            // Only this blocking form exists for this operation. It returns the service's bool
            // directly and blocks until the reply arrives.
            return base.Channel.HasVerrechnungskontenzuordnung(mandantId);
        }
    }
}
