/*
 * Exposes remote finance-service operations on the client side: open KAM bookings, saved KAM
 * searches, match-score settings, text building blocks and a DbtKrdKndNr pattern. Most operations
 * come in three forms: a blocking call that forwards straight to the WCF channel, a Begin/End pair
 * that forwards to the channel's asynchronous contract, and an event-based XxxAsync method. On the
 * event path, XxxAsync packs its arguments into an object array and hands them to
 * ClientBase.InvokeAsync together with three cached delegates. InvokeAsync then calls OnBeginXxx,
 * which unpacks the array by position, and OnEndXxx, which turns the End result into an object
 * array. Finally it posts OnXxxCompleted, which raises the XxxCompleted event. The state shared
 * across calls is the per-operation delegate fields and the Completed events on this client
 * instance.
 */
namespace Vallalia.Data.Online.WebFibu {
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.ServiceModel;
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        
        /// <summary>
        /// Completion callback that InvokeAsync posts once an OffeneKamBuchungen call has finished
        /// or failed. If nothing is subscribed to OffeneKamBuchungenCompleted, the result and any
        /// Error are dropped without a trace.
        /// </summary>
        private void OnOffeneKamBuchungenCompleted(object state) {
            if ((this.OffeneKamBuchungenCompleted != null)) {
                // The state is the completed-args object that ClientBase builds for InvokeAsync.
                // Its Results holds the array the end delegate returned, and Error holds any
                // exception raised while ending the call.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Repackages Results, Error, Cancelled and UserState into the operation-specific
                // args type so subscribers receive a typed result. UserState is whatever object
                // the caller passed to OffeneKamBuchungenAsync, which lets overlapping calls be
                // told apart.
                this.OffeneKamBuchungenCompleted(this, new OffeneKamBuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes null as userState. Completions of several such calls in
        /// flight therefore carry the same UserState and can only be matched by order or content.
        /// </summary>
        public void OffeneKamBuchungenAsync(long wirtschaftsjahrId, System.DateTime stichtag) {
            this.OffeneKamBuchungenAsync(wirtschaftsjahrId, stichtag, null);
        }
        
        public void OffeneKamBuchungenAsync(long wirtschaftsjahrId, System.DateTime stichtag, object userState) {
            // The begin, end and completed delegates are created on first use and kept in fields,
            // so every later call on this client reuses the same three instances instead of
            // allocating new ones.
            if ((this.onBeginOffeneKamBuchungenDelegate == null)) {
                this.onBeginOffeneKamBuchungenDelegate = new BeginOperationDelegate(this.OnBeginOffeneKamBuchungen);
            }
            if ((this.onEndOffeneKamBuchungenDelegate == null)) {
                this.onEndOffeneKamBuchungenDelegate = new EndOperationDelegate(this.OnEndOffeneKamBuchungen);
            }
            if ((this.onOffeneKamBuchungenCompletedDelegate == null)) {
                this.onOffeneKamBuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOffeneKamBuchungenCompleted);
            }
            // InvokeAsync returns at once, and the outcome arrives only through
            // OffeneKamBuchungenCompleted. The array order is a contract with the begin delegate:
            // index 0 holds wirtschaftsjahrId boxed as long, and index 1 holds stichtag boxed as
            // DateTime.
            base.InvokeAsync(this.onBeginOffeneKamBuchungenDelegate, new object[] {
                        wirtschaftsjahrId,
                        stichtag}, this.onEndOffeneKamBuchungenDelegate, this.onOffeneKamBuchungenCompletedDelegate, userState);
        }
        /// <inheritdoc/>
        public TransportBox LoadKamSuchen(long wirtschaftsjahrId) {
            // Blocking call: the calling thread waits for the service reply. Communication errors
            // and service faults surface here as exceptions, not through LoadKamSuchenCompleted.
            return base.Channel.LoadKamSuchen(wirtschaftsjahrId);
        }
        
        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKamSuchen(long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState) {
            // Begin half of the asynchronous pair. The callback runs when the reply arrives, and
            // the returned IAsyncResult must be handed to EndLoadKamSuchen to obtain the
            // TransportBox.
            return base.Channel.BeginLoadKamSuchen(wirtschaftsjahrId, callback, asyncState);
        }
        /// <summary>
        /// EditorBrowsable Advanced only hides the member from the default IntelliSense view; it is
        /// still public. End rethrows any error of the call that Begin started.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public TransportBox EndLoadKamSuchen(System.IAsyncResult result) {
            return base.Channel.EndLoadKamSuchen(result);

        }
        
        private System.IAsyncResult OnBeginLoadKamSuchen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unpacks by position. Slot 0 was boxed from the long parameter of LoadKamSuchenAsync,
            // so the unboxing cast succeeds. A boxed int in that slot would throw
            // InvalidCastException, because unboxing requires the exact type.
            long wirtschaftsjahrId  = ((long)(inValues[0]));
            // Calls through this class's own Begin method rather than the channel directly, so the
            // event path and the public Begin/End path share one route to the channel.
            return this.BeginLoadKamSuchen(wirtschaftsjahrId , callback, asyncState);
        }
        
        private object[] OnEndLoadKamSuchen(System.IAsyncResult result) {
            // Ending the call here means any fault from the service is thrown inside InvokeAsync's
            // machinery. It then reaches subscribers as Error rather than propagating to the
            // caller of LoadKamSuchenAsync.
            TransportBox retVal = this.EndLoadKamSuchen(result);
            // Wraps the single TransportBox in a one-element array. InvokeAsync stores this array
            // as Results, so the value sits at Results[0] when OnLoadKamSuchenCompleted builds its
            // args.
            return new object[] {
                    retVal};
        }
        
        private void OnLoadKamSuchenCompleted(object state) {
            // With no subscriber the loaded TransportBox is discarded; attach the handler before
            // calling LoadKamSuchenAsync, since the event may fire before a late subscription.
            if ((this.LoadKamSuchenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKamSuchenCompleted(this, new LoadKamSuchenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <inheritdoc/>
        public void LoadKamSuchenAsync(long wirtschaftsjahrId) {
            // Forwards with a null userState, so the completed event reports UserState as null.
            this.LoadKamSuchenAsync(wirtschaftsjahrId, null);
        }
        
        /// <inheritdoc/>
        public void LoadKamSuchenAsync(long wirtschaftsjahrId, object userState) {
            // Same lazy caching as for the other operations: the delegates are built once per
            // client and reused for every LoadKamSuchenAsync call.
            if ((this.onBeginLoadKamSuchenDelegate == null)) {
                this.onBeginLoadKamSuchenDelegate = new BeginOperationDelegate(this.OnBeginLoadKamSuchen);
            }
            if ((this.onEndLoadKamSuchenDelegate == null)) {
                this.onEndLoadKamSuchenDelegate = new EndOperationDelegate(this.OnEndLoadKamSuchen);
            }
            if ((this.onLoadKamSuchenCompletedDelegate == null)) {
                this.onLoadKamSuchenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKamSuchenCompleted);
            }
            // A one-slot array: only wirtschaftsjahrId travels to OnBeginLoadKamSuchen, which
            // reads it back from index 0.
            base.InvokeAsync(this.onBeginLoadKamSuchenDelegate, new object[] {
                        wirtschaftsjahrId}, this.onEndLoadKamSuchenDelegate, this.onLoadKamSuchenCompletedDelegate, userState);
        }
        /// <inheritdoc/>
        public TransportBox SaveKamSuche(long wirtschaftsjahrId, TransportBox kamSuche) {
            // Blocking save that sends wirtschaftsjahrId and the kamSuche box and returns the
            // TransportBox the service replies with. The caller keeps its own kamSuche object; the
            // reply is a separate value.
            return base.Channel.SaveKamSuche(wirtschaftsjahrId, kamSuche);
        }
        
        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKamSuche(long wirtschaftsjahrId, TransportBox kamSuche, System.AsyncCallback callback, object asyncState) {
            // Begin half of the asynchronous save; pass the returned IAsyncResult to
            // EndSaveKamSuche to collect the service's TransportBox.
            return base.Channel.BeginSaveKamSuche(wirtschaftsjahrId, kamSuche, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public TransportBox EndSaveKamSuche(System.IAsyncResult result) {
            // Rethrows any failure of the save started by BeginSaveKamSuche and otherwise yields
            // the service's reply box.
            return base.Channel.EndSaveKamSuche(result);

        }
        
        private System.IAsyncResult OnBeginSaveKamSuche(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId  = ((long)(inValues[0]));
            // Slot 1 is cast with a reference conversion to TransportBox. A null kamSuche
            // therefore passes through unchanged, and any non-TransportBox object in that slot
            // would throw InvalidCastException.
            TransportBox kamSuche  = ((TransportBox)(inValues[1]));
            return this.BeginSaveKamSuche(wirtschaftsjahrId , kamSuche , callback, asyncState);
        }
        
        private object[] OnEndSaveKamSuche(System.IAsyncResult result) {
            // The reply box becomes Results[0] for SaveKamSucheCompletedEventArgs. A save that
            // fails yields no array; the exception goes to Error instead.
            TransportBox retVal = this.EndSaveKamSuche(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveKamSucheCompleted(object state) {
            // Raises SaveKamSucheCompleted only when a handler is attached; otherwise the returned
            // box and any error are lost.
            if ((this.SaveKamSucheCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKamSucheCompleted(this, new SaveKamSucheCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <inheritdoc/>
        public void SaveKamSucheAsync(long wirtschaftsjahrId, TransportBox kamSuche) {
            // Null userState variant of SaveKamSucheAsync.
            this.SaveKamSucheAsync(wirtschaftsjahrId, kamSuche, null);
        }
        
        /// <inheritdoc/>
        public void SaveKamSucheAsync(long wirtschaftsjahrId, TransportBox kamSuche, object userState) {
            // Delegates are built on first use and cached for all later SaveKamSucheAsync calls on
            // this instance.
            if ((this.onBeginSaveKamSucheDelegate == null)) {
                this.onBeginSaveKamSucheDelegate = new BeginOperationDelegate(this.OnBeginSaveKamSuche);
            }
            if ((this.onEndSaveKamSucheDelegate == null)) {
                this.onEndSaveKamSucheDelegate = new EndOperationDelegate(this.OnEndSaveKamSuche);
            }
            if ((this.onSaveKamSucheCompletedDelegate == null)) {
                this.onSaveKamSucheCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKamSucheCompleted);
            }
            // Packs in parameter order: index 0 is wirtschaftsjahrId as long and index 1 is
            // kamSuche. OnBeginSaveKamSuche reads the same indices, so both sides must change
            // together.
            base.InvokeAsync(this.onBeginSaveKamSucheDelegate, new object[] {
                        wirtschaftsjahrId,
                        kamSuche}, this.onEndSaveKamSucheDelegate, this.onSaveKamSucheCompletedDelegate, userState);
        }
        /// <inheritdoc/>
        public void DeleteKamSuche(long wirtschaftsjahrId, TransportBox kamSuche) {
            // Blocking delete with no return value. Success is signalled only by the absence of an
            // exception.
            base.Channel.DeleteKamSuche(wirtschaftsjahrId, kamSuche);
        }
        
        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteKamSuche(long wirtschaftsjahrId, TransportBox kamSuche, System.AsyncCallback callback, object asyncState) {
            // Begin half of the asynchronous delete; EndDeleteKamSuche must be called with the
            // result to observe errors.
            return base.Channel.BeginDeleteKamSuche(wirtschaftsjahrId, kamSuche, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public void EndDeleteKamSuche(System.IAsyncResult result) {
            // Returns nothing; its only observable effect is rethrowing a failure of the delete.
            base.Channel.EndDeleteKamSuche(result);
        }
        
        private System.IAsyncResult OnBeginDeleteKamSuche(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId  = ((long)(inValues[0]));
            // Same layout as the save: index 0 is the long wirtschaftsjahrId and index 1 is the
            // TransportBox to delete.
            TransportBox kamSuche  = ((TransportBox)(inValues[1]));
            return this.BeginDeleteKamSuche(wirtschaftsjahrId , kamSuche , callback, asyncState);
        }
        
        private object[] OnEndDeleteKamSuche(System.IAsyncResult result) {
            // Ends the call so that faults are captured, then returns null because a void
            // operation has nothing to pass on. Results is therefore null for this operation.
            this.EndDeleteKamSuche(result);
            return null;
        }
        
        private void OnDeleteKamSucheCompleted(object state) {
            if ((this.DeleteKamSucheCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Uses plain AsyncCompletedEventArgs because Results carries nothing here;
                // subscribers see only Error, Cancelled and UserState.
                this.DeleteKamSucheCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <inheritdoc/>
        public void DeleteKamSucheAsync(long wirtschaftsjahrId, TransportBox kamSuche) {
            // Null userState variant of DeleteKamSucheAsync.
            this.DeleteKamSucheAsync(wirtschaftsjahrId, kamSuche, null);
        }
        
        /// <inheritdoc/>
        public void DeleteKamSucheAsync(long wirtschaftsjahrId, TransportBox kamSuche, object userState) {
            // Lazy one-time creation of the three delegates used by InvokeAsync for this
            // operation.
            if ((this.onBeginDeleteKamSucheDelegate == null)) {
                this.onBeginDeleteKamSucheDelegate = new BeginOperationDelegate(this.OnBeginDeleteKamSuche);
            }
            if ((this.onEndDeleteKamSucheDelegate == null)) {
                this.onEndDeleteKamSucheDelegate = new EndOperationDelegate(this.OnEndDeleteKamSuche);
            }
            if ((this.onDeleteKamSucheCompletedDelegate == null)) {
                this.onDeleteKamSucheCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteKamSucheCompleted);
            }
            // The two-slot array must match the indices read by OnBeginDeleteKamSuche: 0 for the
            // id and 1 for the box.
            base.InvokeAsync(this.onBeginDeleteKamSucheDelegate, new object[] {
                        wirtschaftsjahrId,
                        kamSuche}, this.onEndDeleteKamSucheDelegate, this.onDeleteKamSucheCompletedDelegate, userState);
        }
        /// <inheritdoc/>
        public string LoadMatchScore(long mandantId, bool everyOne, string defaultValue) {
            // Blocking call that forwards mandantId, everyOne and defaultValue unchanged and
            // returns the service's string.
            return base.Channel.LoadMatchScore(mandantId, everyOne, defaultValue);
        }
        
        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMatchScore(long mandantId, bool everyOne, string defaultValue, System.AsyncCallback callback, object asyncState) {
            // Begin half of the asynchronous load; EndLoadMatchScore yields the string.
            return base.Channel.BeginLoadMatchScore(mandantId, everyOne, defaultValue, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string EndLoadMatchScore(System.IAsyncResult result) {
            // Rethrows a failed load or returns the string reply.
            return base.Channel.EndLoadMatchScore(result);

        }
        
        private System.IAsyncResult OnBeginLoadMatchScore(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Three positional slots of three different types. For example,
            // LoadMatchScoreAsync(42, true, "x") packs {42L, true, "x"}, and these casts rebuild
            // mandantId 42, everyOne true and defaultValue "x" before the Begin call.
            long mandantId  = ((long)(inValues[0]));
            bool everyOne  = ((bool)(inValues[1]));
            // The string cast accepts null, so a null defaultValue reaches the channel unchanged.
            string defaultValue  = ((string)(inValues[2]));
            return this.BeginLoadMatchScore(mandantId , everyOne , defaultValue , callback, asyncState);
        }
        
        private object[] OnEndLoadMatchScore(System.IAsyncResult result) {
            // The reply string becomes Results[0]; a failed call produces no array and sets Error
            // instead.
            string retVal = this.EndLoadMatchScore(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadMatchScoreCompleted(object state) {
            // Skips raising the event when no handler is attached, discarding the loaded value.
            if ((this.LoadMatchScoreCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMatchScoreCompleted(this, new LoadMatchScoreCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <inheritdoc/>
        public void LoadMatchScoreAsync(long mandantId, bool everyOne, string defaultValue) {
            // Null userState variant of LoadMatchScoreAsync.
            this.LoadMatchScoreAsync(mandantId, everyOne, defaultValue, null);
        }
        
        /// <inheritdoc/>
        public void LoadMatchScoreAsync(long mandantId, bool everyOne, string defaultValue, object userState) {
            // Delegates are created once and cached for every LoadMatchScoreAsync call on this
            // client.
            if ((this.onBeginLoadMatchScoreDelegate == null)) {
                this.onBeginLoadMatchScoreDelegate = new BeginOperationDelegate(this.OnBeginLoadMatchScore);
            }
            if ((this.onEndLoadMatchScoreDelegate == null)) {
                this.onEndLoadMatchScoreDelegate = new EndOperationDelegate(this.OnEndLoadMatchScore);
            }
            if ((this.onLoadMatchScoreCompletedDelegate == null)) {
                this.onLoadMatchScoreCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMatchScoreCompleted);
            }
            // Order mandantId, everyOne, defaultValue matches slots 0, 1 and 2 in
            // OnBeginLoadMatchScore; reordering either side breaks the unboxing casts.
            base.InvokeAsync(this.onBeginLoadMatchScoreDelegate, new object[] {
                        mandantId,
                        everyOne,
                        defaultValue}, this.onEndLoadMatchScoreDelegate, this.onLoadMatchScoreCompletedDelegate, userState);
        }
        /// <inheritdoc/>
        public void SaveMatchScore(long mandantId, bool everyOne, string value) {
            // Blocking save of the score string for mandantId with the everyOne flag. It returns
            // nothing and throws on failure.
            base.Channel.SaveMatchScore(mandantId, everyOne, value);
        }
        
        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveMatchScore(long mandantId, bool everyOne, string value, System.AsyncCallback callback, object asyncState) {
            // Begin half of the asynchronous save; call EndSaveMatchScore to observe its outcome.
            return base.Channel.BeginSaveMatchScore(mandantId, everyOne, value, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public void EndSaveMatchScore(System.IAsyncResult result) {
            // Only rethrows a failure; a void operation has no reply.
            base.Channel.EndSaveMatchScore(result);
        }
        
        private System.IAsyncResult OnBeginSaveMatchScore(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Same three-slot layout as LoadMatchScore, with value in slot 2 instead of
            // defaultValue.
            long mandantId  = ((long)(inValues[0]));
            bool everyOne  = ((bool)(inValues[1]));
            string value  = ((string)(inValues[2]));
            return this.BeginSaveMatchScore(mandantId , everyOne , value , callback, asyncState);
        }
        
        private object[] OnEndSaveMatchScore(System.IAsyncResult result) {
            // Void operation, so the end delegate returns null and the completed args never read
            // Results.
            this.EndSaveMatchScore(result);
            return null;
        }
        
        private void OnSaveMatchScoreCompleted(object state) {
            if ((this.SaveMatchScoreCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs: callers learn only whether the save failed or was
                // cancelled.
                this.SaveMatchScoreCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <inheritdoc/>
        public void SaveMatchScoreAsync(long mandantId, bool everyOne, string value) {
            // Null userState variant of SaveMatchScoreAsync.
            this.SaveMatchScoreAsync(mandantId, everyOne, value, null);
        }
        
        /// <inheritdoc/>
        public void SaveMatchScoreAsync(long mandantId, bool everyOne, string value, object userState) {
            // Lazily built delegates, reused by every SaveMatchScoreAsync call.
            if ((this.onBeginSaveMatchScoreDelegate == null)) {
                this.onBeginSaveMatchScoreDelegate = new BeginOperationDelegate(this.OnBeginSaveMatchScore);
            }
            if ((this.onEndSaveMatchScoreDelegate == null)) {
                this.onEndSaveMatchScoreDelegate = new EndOperationDelegate(this.OnEndSaveMatchScore);
            }
            if ((this.onSaveMatchScoreCompletedDelegate == null)) {
                this.onSaveMatchScoreCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveMatchScoreCompleted);
            }
            // The packing order must match slots 0 to 2 read by OnBeginSaveMatchScore.
            base.InvokeAsync(this.onBeginSaveMatchScoreDelegate, new object[] {
                        mandantId,
                        everyOne,
                        value}, this.onEndSaveMatchScoreDelegate, this.onSaveMatchScoreCompletedDelegate, userState);
        }
        /// <inheritdoc/>
        public void ClearMandantScoreSettings(long mandantId) {
            // Blocking call that passes only mandantId; no value comes back, and failures arrive
            // as exceptions.
            base.Channel.ClearMandantScoreSettings(mandantId);
        }
        
        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginClearMandantScoreSettings(long mandantId, System.AsyncCallback callback, object asyncState) {
            // Begin half of the asynchronous clear; EndClearMandantScoreSettings must receive the
            // returned IAsyncResult.
            return base.Channel.BeginClearMandantScoreSettings(mandantId, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public void EndClearMandantScoreSettings(System.IAsyncResult result) {
            // Rethrows any failure of the clear.
            base.Channel.EndClearMandantScoreSettings(result);
        }
        
        private System.IAsyncResult OnBeginClearMandantScoreSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The single slot 0 holds mandantId boxed as long.
            long mandantId  = ((long)(inValues[0]));
            return this.BeginClearMandantScoreSettings(mandantId , callback, asyncState);
        }
        
        private object[] OnEndClearMandantScoreSettings(System.IAsyncResult result) {
            // Nothing to return, so null is handed back to InvokeAsync.
            this.EndClearMandantScoreSettings(result);
            return null;
        }
        
        private void OnClearMandantScoreSettingsCompleted(object state) {
            if ((this.ClearMandantScoreSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Subscribers get only Error, Cancelled and UserState, since the clear has no
                // result.
                this.ClearMandantScoreSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <inheritdoc/>
        public void ClearMandantScoreSettingsAsync(long mandantId) {
            // Null userState variant of ClearMandantScoreSettingsAsync.
            this.ClearMandantScoreSettingsAsync(mandantId, null);
        }
        
        /// <inheritdoc/>
        public void ClearMandantScoreSettingsAsync(long mandantId, object userState) {
            // Delegates are created on first use and cached.
            if ((this.onBeginClearMandantScoreSettingsDelegate == null)) {
                this.onBeginClearMandantScoreSettingsDelegate = new BeginOperationDelegate(this.OnBeginClearMandantScoreSettings);
            }
            if ((this.onEndClearMandantScoreSettingsDelegate == null)) {
                this.onEndClearMandantScoreSettingsDelegate = new EndOperationDelegate(this.OnEndClearMandantScoreSettings);
            }
            if ((this.onClearMandantScoreSettingsCompletedDelegate == null)) {
                this.onClearMandantScoreSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnClearMandantScoreSettingsCompleted);
            }
            // The one-slot array carries mandantId to index 0 of the begin delegate.
            base.InvokeAsync(this.onBeginClearMandantScoreSettingsDelegate, new object[] {
                        mandantId}, this.onEndClearMandantScoreSettingsDelegate, this.onClearMandantScoreSettingsCompletedDelegate, userState);
        }
        /// <inheritdoc/>
        public void DeleteKamBuchung(long wirtschaftsjahrId, TransportBox kamBuchung) {
            // Blocking delete of kamBuchung within wirtschaftsjahrId; no return value, and errors
            // are thrown.
            base.Channel.DeleteKamBuchung(wirtschaftsjahrId, kamBuchung);
        }
        
        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteKamBuchung(long wirtschaftsjahrId, TransportBox kamBuchung, System.AsyncCallback callback, object asyncState) {
            // Begin half of the asynchronous delete; pair it with EndDeleteKamBuchung.
            return base.Channel.BeginDeleteKamBuchung(wirtschaftsjahrId, kamBuchung, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public void EndDeleteKamBuchung(System.IAsyncResult result) {
            // Rethrows any failure of the delete.
            base.Channel.EndDeleteKamBuchung(result);
        }
        
        private System.IAsyncResult OnBeginDeleteKamBuchung(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId  = ((long)(inValues[0]));
            // Slot 1 is cast to TransportBox; a null box passes through unchanged.
            TransportBox kamBuchung  = ((TransportBox)(inValues[1]));
            return this.BeginDeleteKamBuchung(wirtschaftsjahrId , kamBuchung , callback, asyncState);
        }
        
        private object[] OnEndDeleteKamBuchung(System.IAsyncResult result) {
            // Void operation, so null Results.
            this.EndDeleteKamBuchung(result);
            return null;
        }
        
        private void OnDeleteKamBuchungCompleted(object state) {
            if ((this.DeleteKamBuchungCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Plain completed args; only the error, cancellation and user state reach
                // subscribers.
                this.DeleteKamBuchungCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <inheritdoc/>
        public void DeleteKamBuchungAsync(long wirtschaftsjahrId, TransportBox kamBuchung) {
            // Null userState variant of DeleteKamBuchungAsync.
            this.DeleteKamBuchungAsync(wirtschaftsjahrId, kamBuchung, null);
        }
        
        /// <inheritdoc/>
        public void DeleteKamBuchungAsync(long wirtschaftsjahrId, TransportBox kamBuchung, object userState) {
            // Lazy one-time creation of the three delegates.
            if ((this.onBeginDeleteKamBuchungDelegate == null)) {
                this.onBeginDeleteKamBuchungDelegate = new BeginOperationDelegate(this.OnBeginDeleteKamBuchung);
            }
            if ((this.onEndDeleteKamBuchungDelegate == null)) {
                this.onEndDeleteKamBuchungDelegate = new EndOperationDelegate(this.OnEndDeleteKamBuchung);
            }
            if ((this.onDeleteKamBuchungCompletedDelegate == null)) {
                this.onDeleteKamBuchungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteKamBuchungCompleted);
            }
            // Slot order is 0 for wirtschaftsjahrId and 1 for kamBuchung, matching
            // OnBeginDeleteKamBuchung.
            base.InvokeAsync(this.onBeginDeleteKamBuchungDelegate, new object[] {
                        wirtschaftsjahrId,
                        kamBuchung}, this.onEndDeleteKamBuchungDelegate, this.onDeleteKamBuchungCompletedDelegate, userState);
        }
        
        /// <inheritdoc/>
        public string LoadBausteine(long mandantId, long loadForMandant, string verwendung) {
            // Blocking call forwarding mandantId, loadForMandant and verwendung, returning the
            // service's string.
            return base.Channel.LoadBausteine(mandantId, loadForMandant, verwendung);
        }
        
        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBausteine(long mandantId, long loadForMandant, string verwendung, System.AsyncCallback callback, object asyncState) {
            // Begin half of the asynchronous load; EndLoadBausteine yields the string.
            return base.Channel.BeginLoadBausteine(mandantId, loadForMandant, verwendung, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string EndLoadBausteine(System.IAsyncResult result) {
            // Rethrows a failed load or returns the reply string.
            return base.Channel.EndLoadBausteine(result);

        }
        
        private System.IAsyncResult OnBeginLoadBausteine(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId  = ((long)(inValues[0]));
            // Slots 0 and 1 are both longs. Swapping mandantId and loadForMandant on either side
            // would still pass the casts and silently send the ids the wrong way round.
            long loadForMandant  = ((long)(inValues[1]));
            string verwendung  = ((string)(inValues[2]));
            return this.BeginLoadBausteine(mandantId , loadForMandant , verwendung , callback, asyncState);
        }
        
        private object[] OnEndLoadBausteine(System.IAsyncResult result) {
            // The string becomes Results[0] for LoadBausteineCompletedEventArgs.
            string retVal = this.EndLoadBausteine(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadBausteineCompleted(object state) {
            // With no handler attached, the loaded string and any error are discarded.
            if ((this.LoadBausteineCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBausteineCompleted(this, new LoadBausteineCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <inheritdoc/>
        public void LoadBausteineAsync(long mandantId, long loadForMandant, string verwendung) {
            // Null userState variant of LoadBausteineAsync.
            this.LoadBausteineAsync(mandantId, loadForMandant, verwendung, null);
        }
        
        /// <inheritdoc/>
        public void LoadBausteineAsync(long mandantId, long loadForMandant, string verwendung, object userState) {
            // Delegates are built once and reused for every LoadBausteineAsync call.
            if ((this.onBeginLoadBausteineDelegate == null)) {
                this.onBeginLoadBausteineDelegate = new BeginOperationDelegate(this.OnBeginLoadBausteine);
            }
            if ((this.onEndLoadBausteineDelegate == null)) {
                this.onEndLoadBausteineDelegate = new EndOperationDelegate(this.OnEndLoadBausteine);
            }
            if ((this.onLoadBausteineCompletedDelegate == null)) {
                this.onLoadBausteineCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBausteineCompleted);
            }
            // Packs mandantId, loadForMandant and verwendung into slots 0 to 2, in the same order
            // OnBeginLoadBausteine reads them.
            base.InvokeAsync(this.onBeginLoadBausteineDelegate, new object[] {
                        mandantId,
                        loadForMandant,
                        verwendung}, this.onEndLoadBausteineDelegate, this.onLoadBausteineCompletedDelegate, userState);
        }
        /// <inheritdoc/>
        public void SaveBausteine(long mandantId, string bausteine, long loadForMandant, string verwendung) {
            // Blocking save. Note the parameter order: bausteine comes second, before
            // loadForMandant and verwendung. Nothing is returned, and failures are thrown.
            base.Channel.SaveBausteine(mandantId, bausteine, loadForMandant, verwendung);
        }
        
        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveBausteine(long mandantId, string bausteine, long loadForMandant, string verwendung, System.AsyncCallback callback, object asyncState) {
            // Begin half of the asynchronous save, with the same argument order as the blocking
            // call.
            return base.Channel.BeginSaveBausteine(mandantId, bausteine, loadForMandant, verwendung, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public void EndSaveBausteine(System.IAsyncResult result) {
            // Rethrows any failure of the save.
            base.Channel.EndSaveBausteine(result);
        }
        
        private System.IAsyncResult OnBeginSaveBausteine(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Slots alternate types: 0 long, 1 string, 2 long, 3 string. Swapping the two longs or
            // the two strings would not throw, so the order must follow SaveBausteineAsync
            // exactly.
            long mandantId  = ((long)(inValues[0]));
            string bausteine  = ((string)(inValues[1]));
            long loadForMandant  = ((long)(inValues[2]));
            string verwendung  = ((string)(inValues[3]));
            return this.BeginSaveBausteine(mandantId , bausteine , loadForMandant , verwendung , callback, asyncState);
        }
        
        private object[] OnEndSaveBausteine(System.IAsyncResult result) {
            // Void operation, so null Results.
            this.EndSaveBausteine(result);
            return null;
        }
        
        private void OnSaveBausteineCompleted(object state) {
            if ((this.SaveBausteineCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Plain completed args without a result.
                this.SaveBausteineCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <inheritdoc/>
        public void SaveBausteineAsync(long mandantId, string bausteine, long loadForMandant, string verwendung) {
            // Null userState variant of SaveBausteineAsync.
            this.SaveBausteineAsync(mandantId, bausteine, loadForMandant, verwendung, null);
        }
        
        /// <inheritdoc/>
        public void SaveBausteineAsync(long mandantId, string bausteine, long loadForMandant, string verwendung, object userState) {
            // Lazily created delegates, cached per client.
            if ((this.onBeginSaveBausteineDelegate == null)) {
                this.onBeginSaveBausteineDelegate = new BeginOperationDelegate(this.OnBeginSaveBausteine);
            }
            if ((this.onEndSaveBausteineDelegate == null)) {
                this.onEndSaveBausteineDelegate = new EndOperationDelegate(this.OnEndSaveBausteine);
            }
            if ((this.onSaveBausteineCompletedDelegate == null)) {
                this.onSaveBausteineCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveBausteineCompleted);
            }
            // Four slots in signature order; must match indices 0 to 3 in OnBeginSaveBausteine.
            base.InvokeAsync(this.onBeginSaveBausteineDelegate, new object[] {
                        mandantId,
                        bausteine,
                        loadForMandant,
                        verwendung}, this.onEndSaveBausteineDelegate, this.onSaveBausteineCompletedDelegate, userState);
        }
        /// <inheritdoc/>
        public void ClearMandantBausteine(long mandantId, string verwendung) {
            // Blocking clear for mandantId and verwendung; no reply, and errors are thrown.
            base.Channel.ClearMandantBausteine(mandantId, verwendung);
        }
        
        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginClearMandantBausteine(long mandantId, string verwendung, System.AsyncCallback callback, object asyncState) {
            // Begin half of the asynchronous clear; pass the result to EndClearMandantBausteine.
            return base.Channel.BeginClearMandantBausteine(mandantId, verwendung, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public void EndClearMandantBausteine(System.IAsyncResult result) {
            // Rethrows any failure of the clear.
            base.Channel.EndClearMandantBausteine(result);
        }
        
        private System.IAsyncResult OnBeginClearMandantBausteine(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Slot 0 is the long mandantId and slot 1 is the verwendung string, which may be null.
            long mandantId  = ((long)(inValues[0]));
            string verwendung  = ((string)(inValues[1]));
            return this.BeginClearMandantBausteine(mandantId , verwendung , callback, asyncState);
        }
        
        private object[] OnEndClearMandantBausteine(System.IAsyncResult result) {
            // Void operation, so null Results.
            this.EndClearMandantBausteine(result);
            return null;
        }
        
        private void OnClearMandantBausteineCompleted(object state) {
            if ((this.ClearMandantBausteineCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Subscribers see only Error, Cancelled and UserState.
                this.ClearMandantBausteineCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <inheritdoc/>
        public void ClearMandantBausteineAsync(long mandantId, string verwendung) {
            // Null userState variant of ClearMandantBausteineAsync.
            this.ClearMandantBausteineAsync(mandantId, verwendung, null);
        }
        
        /// <inheritdoc/>
        public void ClearMandantBausteineAsync(long mandantId, string verwendung, object userState) {
            // Delegates are created on first use and cached.
            if ((this.onBeginClearMandantBausteineDelegate == null)) {
                this.onBeginClearMandantBausteineDelegate = new BeginOperationDelegate(this.OnBeginClearMandantBausteine);
            }
            if ((this.onEndClearMandantBausteineDelegate == null)) {
                this.onEndClearMandantBausteineDelegate = new EndOperationDelegate(this.OnEndClearMandantBausteine);
            }
            if ((this.onClearMandantBausteineCompletedDelegate == null)) {
                this.onClearMandantBausteineCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnClearMandantBausteineCompleted);
            }
            // Two slots in the order read by OnBeginClearMandantBausteine.
            base.InvokeAsync(this.onBeginClearMandantBausteineDelegate, new object[] {
                        mandantId,
                        verwendung}, this.onEndClearMandantBausteineDelegate, this.onClearMandantBausteineCompletedDelegate, userState);
        }
        /// <inheritdoc/>
        public string LoadLoadDbtKrdKndNrPattern(long mandantId, long loadForMandant) {
            // Blocking call returning the pattern string for mandantId and loadForMandant;
            // failures arrive as exceptions.
            return base.Channel.LoadLoadDbtKrdKndNrPattern(mandantId, loadForMandant);
        }
        
        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadLoadDbtKrdKndNrPattern(long mandantId, long loadForMandant, System.AsyncCallback callback, object asyncState) {
            // Begin half of the asynchronous load; EndLoadLoadDbtKrdKndNrPattern yields the
            // string.
            return base.Channel.BeginLoadLoadDbtKrdKndNrPattern(mandantId, loadForMandant, callback, asyncState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string EndLoadLoadDbtKrdKndNrPattern(System.IAsyncResult result) {
            // Rethrows a failed load or returns the reply string.
            return base.Channel.EndLoadLoadDbtKrdKndNrPattern(result);

        }
        
        private System.IAsyncResult OnBeginLoadLoadDbtKrdKndNrPattern(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId  = ((long)(inValues[0]));
            // Both slots are longs, so swapping mandantId and loadForMandant would pass the casts
            // unnoticed.
            long loadForMandant  = ((long)(inValues[1]));
            return this.BeginLoadLoadDbtKrdKndNrPattern(mandantId , loadForMandant , callback, asyncState);
        }
        
        private object[] OnEndLoadLoadDbtKrdKndNrPattern(System.IAsyncResult result) {
            // Wraps the string in a one-element array so it sits at Results[0] of the completed
            // args.
            string retVal = this.EndLoadLoadDbtKrdKndNrPattern(result);
            return new object[] {
                    retVal};
        }
    }
}
