/*
 * Sends the client side of a set of remote operations through a WCF ClientBase channel: saving and
 * deleting Abstimmungen, loading, saving and deleting AbstimmStatus records, loading Buchung
 * corrections, booking search, permission checks and Konto search. An operation can appear in up
 * to three forms: a blocking call that forwards straight to base.Channel, a Begin/End pair that
 * forwards the asynchronous calls, and an event-based XxxAsync method. The event-based form packs
 * its arguments into an object array and passes that array to ClientBase.InvokeAsync together with
 * three cached delegates. InvokeAsync then calls OnBeginXxx to unpack the array and start the
 * call, and OnEndXxx to finish it and wrap the reply. Finally it calls OnXxxCompleted, which
 * raises the XxxCompleted event. The cached delegate fields and the events are state shared across
 * this partial class, and the array order built in each XxxAsync must match the indices read back
 * in the matching OnBeginXxx.
 */
namespace Vallalia.Data.Online.WebFibu {
    using System;

    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
                /// <summary>
                /// ClientBase.InvokeAsync calls this with the array built in SaveAbstimmungenAsync.
                /// Slot 0 must hold a boxed long, because unboxing a boxed int to long throws
                /// InvalidCastException. Slot 1 must hold a TransportBox or null. The callback and
                /// asyncState come from InvokeAsync and are passed on unchanged, so that
                /// InvokeAsync can finish the call through OnEndSaveAbstimmungen.
                /// </summary>
                private System.IAsyncResult OnBeginSaveAbstimmungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            TransportBox abstimmungen = ((TransportBox)(inValues[1]));
            return this.BeginSaveAbstimmungen(mandantId, abstimmungen, callback, asyncState);
        }
        
        /// <summary>
        /// This runs after the Begin call completes. EndSaveAbstimmungen either returns the
        /// TransportBox reply or throws. If it throws, InvokeAsync catches the exception and
        /// reports it as e.Error instead of filling Results.
        /// </summary>
        private object[] OnEndSaveAbstimmungen(System.IAsyncResult result) {
            TransportBox retVal = this.EndSaveAbstimmungen(result);
            // The single-element array becomes e.Results in OnSaveAbstimmungenCompleted, so the
            // reply sits at index 0.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// InvokeAsync posts this back through the synchronization context captured when
        /// SaveAbstimmungenAsync was called, so on a UI thread the handlers run on that thread. If
        /// no handler is attached, the outcome is discarded, including any error.
        /// </summary>
        private void OnSaveAbstimmungenCompleted(object state) {
            if ((this.SaveAbstimmungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Results is the array from OnEndSaveAbstimmungen, or null when the call failed.
                // The new args carry it together with the error, the cancel flag and the caller's
                // userState.
                this.SaveAbstimmungenCompleted(this, new SaveAbstimmungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SaveAbstimmungenAsync(long mandantId, TransportBox abstimmungen) {
            // This overload passes a null userState, so handlers cannot tell overlapping
            // SaveAbstimmungen calls apart by UserState.
            this.SaveAbstimmungenAsync(mandantId, abstimmungen, null);
        }
        
        /// <remarks/>
        public void SaveAbstimmungenAsync(long mandantId, TransportBox abstimmungen, object userState) {
            // The three delegates are created on the first call and kept in fields. Every later
            // call on this client instance reuses the same delegate objects.
            if ((this.onBeginSaveAbstimmungenDelegate == null)) {
                this.onBeginSaveAbstimmungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveAbstimmungen);
            }
            if ((this.onEndSaveAbstimmungenDelegate == null)) {
                this.onEndSaveAbstimmungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveAbstimmungen);
            }
            if ((this.onSaveAbstimmungenCompletedDelegate == null)) {
                this.onSaveAbstimmungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveAbstimmungenCompleted);
            }
            // This array order fixes the indices that OnBeginSaveAbstimmungen reads: mandantId
            // goes into slot 0 and abstimmungen into slot 1. Swapping them would make the casts
            // there throw. InvokeAsync returns without waiting for the reply.
            base.InvokeAsync(this.onBeginSaveAbstimmungenDelegate, new object[] {
                        mandantId,
                        abstimmungen}, this.onEndSaveAbstimmungenDelegate, this.onSaveAbstimmungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This is a blocking call. It forwards to the channel and returns no value, and any
        /// communication or fault exception reaches the caller directly.
        /// </summary>
        public void DeleteAbstimmungen(long mandantId, TransportBox abstimmungen) {
            base.Channel.DeleteAbstimmungen(mandantId, abstimmungen);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteAbstimmungen(long mandantId, TransportBox abstimmungen, System.AsyncCallback callback, object asyncState) {
            // The caller must later pass the returned IAsyncResult to EndDeleteAbstimmungen. That
            // is where a failure of the operation surfaces.
            return base.Channel.BeginDeleteAbstimmungen(mandantId, abstimmungen, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDeleteAbstimmungen(System.IAsyncResult result) {
            // This completes the pending call. It has no result, but it rethrows a failure of the
            // remote operation.
            base.Channel.EndDeleteAbstimmungen(result);
        }
        
        /// <summary>
        /// Slot 0 is unboxed to long and slot 1 is cast to TransportBox, matching the order in
        /// which DeleteAbstimmungenAsync fills the array.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteAbstimmungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            TransportBox abstimmungen = ((TransportBox)(inValues[1]));
            return this.BeginDeleteAbstimmungen(mandantId, abstimmungen, callback, asyncState);
        }
        
        /// <summary>
        /// This returns null because the operation has no reply. OnDeleteAbstimmungenCompleted
        /// therefore builds plain AsyncCompletedEventArgs and never reads Results.
        /// </summary>
        private object[] OnEndDeleteAbstimmungen(System.IAsyncResult result) {
            // The End call still has to run, because it is where an error from the service is
            // raised and handed to InvokeAsync as e.Error.
            this.EndDeleteAbstimmungen(result);
            return null;
        }
        
        /// <summary>
        /// If no handler is subscribed, the completion and any error are discarded. Otherwise
        /// handlers receive only Error, Cancelled and UserState.
        /// </summary>
        private void OnDeleteAbstimmungenCompleted(object state) {
            if ((this.DeleteAbstimmungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteAbstimmungenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void DeleteAbstimmungenAsync(long mandantId, TransportBox abstimmungen) {
            // This delegates to the three-argument overload with a null userState.
            this.DeleteAbstimmungenAsync(mandantId, abstimmungen, null);
        }
        
        /// <remarks/>
        public void DeleteAbstimmungenAsync(long mandantId, TransportBox abstimmungen, object userState) {
            // The delegates are created lazily and cached per client instance, as for the other
            // operations in this class.
            if ((this.onBeginDeleteAbstimmungenDelegate == null)) {
                this.onBeginDeleteAbstimmungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginDeleteAbstimmungen);
            }
            if ((this.onEndDeleteAbstimmungenDelegate == null)) {
                this.onEndDeleteAbstimmungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndDeleteAbstimmungen);
            }
            if ((this.onDeleteAbstimmungenCompletedDelegate == null)) {
                this.onDeleteAbstimmungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteAbstimmungenCompleted);
            }
            // Slot 0 holds mandantId and slot 1 holds abstimmungen, matching
            // OnBeginDeleteAbstimmungen.
            base.InvokeAsync(this.onBeginDeleteAbstimmungenDelegate, new object[] {
                        mandantId,
                        abstimmungen}, this.onEndDeleteAbstimmungenDelegate, this.onDeleteAbstimmungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This load is keyed only by wirtschaftsjahrId, with no mandantId. It blocks until the
        /// TransportBox reply arrives or an exception is thrown.
        /// </summary>
        public TransportBox LoadAbstimmStatusse(long wirtschaftsjahrId) {
            return base.Channel.LoadAbstimmStatusse(wirtschaftsjahrId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadAbstimmStatusse(long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState) {
            // The returned IAsyncResult must be passed to EndLoadAbstimmStatusse to obtain the
            // TransportBox.
            return base.Channel.BeginLoadAbstimmStatusse(wirtschaftsjahrId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadAbstimmStatusse(System.IAsyncResult result) {
            // This returns the reply of the completed call, or rethrows the error of the
            // operation.
            return base.Channel.EndLoadAbstimmStatusse(result);
        }
        
        /// <summary>
        /// The array has a single slot, which holds the boxed wirtschaftsjahrId from
        /// LoadAbstimmStatusseAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadAbstimmStatusse(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            return this.BeginLoadAbstimmStatusse(wirtschaftsjahrId, callback, asyncState);
        }
        
        /// <summary>
        /// The reply is wrapped so that LoadAbstimmStatusseCompletedEventArgs can receive it
        /// through e.Results.
        /// </summary>
        private object[] OnEndLoadAbstimmStatusse(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadAbstimmStatusse(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// This runs on the captured synchronization context once the call has finished or failed.
        /// If no handler is attached, the result is lost.
        /// </summary>
        private void OnLoadAbstimmStatusseCompleted(object state) {
            if ((this.LoadAbstimmStatusseCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadAbstimmStatusseCompleted(this, new LoadAbstimmStatusseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadAbstimmStatusseAsync(long wirtschaftsjahrId) {
            // This forwards with a null userState.
            this.LoadAbstimmStatusseAsync(wirtschaftsjahrId, null);
        }
        
        /// <remarks/>
        public void LoadAbstimmStatusseAsync(long wirtschaftsjahrId, object userState) {
            // The delegate fields are filled on the first call only and then reused.
            if ((this.onBeginLoadAbstimmStatusseDelegate == null)) {
                this.onBeginLoadAbstimmStatusseDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadAbstimmStatusse);
            }
            if ((this.onEndLoadAbstimmStatusseDelegate == null)) {
                this.onEndLoadAbstimmStatusseDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadAbstimmStatusse);
            }
            if ((this.onLoadAbstimmStatusseCompletedDelegate == null)) {
                this.onLoadAbstimmStatusseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadAbstimmStatusseCompleted);
            }
            // The single argument goes into slot 0, which is the only index
            // OnBeginLoadAbstimmStatusse reads.
            base.InvokeAsync(this.onBeginLoadAbstimmStatusseDelegate, new object[] {
                        wirtschaftsjahrId}, this.onEndLoadAbstimmStatusseDelegate, this.onLoadAbstimmStatusseCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This blocking delete takes both a mandantId and an abstimmstatusId and returns nothing.
        /// Failures arrive as exceptions.
        /// </summary>
        public void DeleteAbstimmStatus(long mandantId, long abstimmstatusId) {
            base.Channel.DeleteAbstimmStatus(mandantId, abstimmstatusId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteAbstimmStatus(long mandantId, long abstimmstatusId, System.AsyncCallback callback, object asyncState) {
            // This forwards the asynchronous start. The result must be completed through
            // EndDeleteAbstimmStatus.
            return base.Channel.BeginDeleteAbstimmStatus(mandantId, abstimmstatusId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDeleteAbstimmStatus(System.IAsyncResult result) {
            // This has no return value, but it surfaces any failure of the remote delete.
            base.Channel.EndDeleteAbstimmStatus(result);
        }
        
        /// <summary>
        /// Both slots hold longs, so a swapped array in DeleteAbstimmStatusAsync would not throw.
        /// Instead it would exchange the ids silently: mandantId 5 with abstimmstatusId 12 would
        /// arrive as mandantId 12 and abstimmstatusId 5.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteAbstimmStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long abstimmstatusId = ((long)(inValues[1]));
            return this.BeginDeleteAbstimmStatus(mandantId, abstimmstatusId, callback, asyncState);
        }
        
        /// <summary>
        /// This returns null because there is no reply. The completion handler uses
        /// AsyncCompletedEventArgs, which never reads Results.
        /// </summary>
        private object[] OnEndDeleteAbstimmStatus(System.IAsyncResult result) {
            this.EndDeleteAbstimmStatus(result);
            return null;
        }
        
        /// <summary>
        /// Handlers receive only the error, the cancel flag and the userState. Without a
        /// subscriber, nothing is raised.
        /// </summary>
        private void OnDeleteAbstimmStatusCompleted(object state) {
            if ((this.DeleteAbstimmStatusCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteAbstimmStatusCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void DeleteAbstimmStatusAsync(long mandantId, long abstimmstatusId) {
            // This uses a null userState.
            this.DeleteAbstimmStatusAsync(mandantId, abstimmstatusId, null);
        }
        
        /// <remarks/>
        public void DeleteAbstimmStatusAsync(long mandantId, long abstimmstatusId, object userState) {
            // The cached delegates are shared by every DeleteAbstimmStatusAsync call on this
            // instance.
            if ((this.onBeginDeleteAbstimmStatusDelegate == null)) {
                this.onBeginDeleteAbstimmStatusDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginDeleteAbstimmStatus);
            }
            if ((this.onEndDeleteAbstimmStatusDelegate == null)) {
                this.onEndDeleteAbstimmStatusDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndDeleteAbstimmStatus);
            }
            if ((this.onDeleteAbstimmStatusCompletedDelegate == null)) {
                this.onDeleteAbstimmStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteAbstimmStatusCompleted);
            }
            // mandantId goes into slot 0 and abstimmstatusId into slot 1, in the exact order
            // OnBeginDeleteAbstimmStatus unboxes them.
            base.InvokeAsync(this.onBeginDeleteAbstimmStatusDelegate, new object[] {
                        mandantId,
                        abstimmstatusId}, this.onEndDeleteAbstimmStatusDelegate, this.onDeleteAbstimmStatusCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This save takes only the TransportBox, with no separate mandantId. It returns the
        /// TransportBox that the service sends back.
        /// </summary>
        public TransportBox SaveAbstimmStatus(TransportBox abstimmstatus) {
            return base.Channel.SaveAbstimmStatus(abstimmstatus);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveAbstimmStatus(TransportBox abstimmstatus, System.AsyncCallback callback, object asyncState) {
            // The result must be collected through EndSaveAbstimmStatus with the IAsyncResult
            // returned here.
            return base.Channel.BeginSaveAbstimmStatus(abstimmstatus, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSaveAbstimmStatus(System.IAsyncResult result) {
            // This yields the TransportBox reply of the finished save, or rethrows its failure.
            return base.Channel.EndSaveAbstimmStatus(result);
        }
        
        /// <summary>
        /// The array has a single slot, which holds the TransportBox passed to
        /// SaveAbstimmStatusAsync. A null TransportBox passes through the cast as null.
        /// </summary>
        private System.IAsyncResult OnBeginSaveAbstimmStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox abstimmstatus = ((TransportBox)(inValues[0]));
            return this.BeginSaveAbstimmStatus(abstimmstatus, callback, asyncState);
        }
        
        /// <summary>
        /// The reply is placed at index 0 of the array that later becomes e.Results.
        /// </summary>
        private object[] OnEndSaveAbstimmStatus(System.IAsyncResult result) {
            TransportBox retVal = this.EndSaveAbstimmStatus(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// This wraps the InvokeAsync outcome in SaveAbstimmStatusCompletedEventArgs. If no handler
        /// is attached, the reply and any error are dropped.
        /// </summary>
        private void OnSaveAbstimmStatusCompleted(object state) {
            if ((this.SaveAbstimmStatusCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveAbstimmStatusCompleted(this, new SaveAbstimmStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SaveAbstimmStatusAsync(TransportBox abstimmstatus) {
            // This forwards with a null userState.
            this.SaveAbstimmStatusAsync(abstimmstatus, null);
        }
        
        /// <remarks/>
        public void SaveAbstimmStatusAsync(TransportBox abstimmstatus, object userState) {
            // The three delegates are created on first use and reused afterwards.
            if ((this.onBeginSaveAbstimmStatusDelegate == null)) {
                this.onBeginSaveAbstimmStatusDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveAbstimmStatus);
            }
            if ((this.onEndSaveAbstimmStatusDelegate == null)) {
                this.onEndSaveAbstimmStatusDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveAbstimmStatus);
            }
            if ((this.onSaveAbstimmStatusCompletedDelegate == null)) {
                this.onSaveAbstimmStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveAbstimmStatusCompleted);
            }
            // abstimmstatus is the only element, read back at index 0 in OnBeginSaveAbstimmStatus.
            base.InvokeAsync(this.onBeginSaveAbstimmStatusDelegate, new object[] {
                        abstimmstatus}, this.onEndSaveAbstimmStatusDelegate, this.onSaveAbstimmStatusCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This forwards the mandantId, the typ value, the buchIds array and the mitTeilbuchungen
        /// flag unchanged, then blocks for the TransportBox reply.
        /// </summary>
        public TransportBox LoadBuchungKorrekturen(long mandantId, Vallalia.BuchungBilanzTypen typ, long[] buchIds, bool mitTeilbuchungen) {
            return base.Channel.LoadBuchungKorrekturen(mandantId, typ, buchIds, mitTeilbuchungen);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchungKorrekturen(long mandantId, Vallalia.BuchungBilanzTypen typ, long[] buchIds, bool mitTeilbuchungen, System.AsyncCallback callback, object asyncState) {
            // The returned IAsyncResult must be handed to EndLoadBuchungKorrekturen to get the
            // reply.
            return base.Channel.BeginLoadBuchungKorrekturen(mandantId, typ, buchIds, mitTeilbuchungen, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadBuchungKorrekturen(System.IAsyncResult result) {
            // This returns the TransportBox of the completed call, or rethrows its error.
            return base.Channel.EndLoadBuchungKorrekturen(result);
        }
        
        /// <summary>
        /// This reads four slots, 0 to 3, in the order LoadBuchungKorrekturenAsync fills them. Slot
        /// 1 is unboxed to Vallalia.BuchungBilanzTypen and slot 3 to bool. Slot 2 is cast back to
        /// long[] without copying, and a null buchIds stays null.
        /// </summary>
        private System.IAsyncResult OnBeginLoadBuchungKorrekturen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[1]));
            long[] buchIds = ((long[])(inValues[2]));
            bool mitTeilbuchungen = ((bool)(inValues[3]));
            return this.BeginLoadBuchungKorrekturen(mandantId, typ, buchIds, mitTeilbuchungen, callback, asyncState);
        }
        
        /// <summary>
        /// The reply is wrapped at index 0 for LoadBuchungKorrekturenCompletedEventArgs.
        /// </summary>
        private object[] OnEndLoadBuchungKorrekturen(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadBuchungKorrekturen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// This runs on the context captured by LoadBuchungKorrekturenAsync. If no handler is
        /// subscribed, nothing is raised.
        /// </summary>
        private void OnLoadBuchungKorrekturenCompleted(object state) {
            if ((this.LoadBuchungKorrekturenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBuchungKorrekturenCompleted(this, new LoadBuchungKorrekturenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadBuchungKorrekturenAsync(long mandantId, Vallalia.BuchungBilanzTypen typ, long[] buchIds, bool mitTeilbuchungen) {
            // This forwards with a null userState.
            this.LoadBuchungKorrekturenAsync(mandantId, typ, buchIds, mitTeilbuchungen, null);
        }
        
        /// <remarks/>
        public void LoadBuchungKorrekturenAsync(long mandantId, Vallalia.BuchungBilanzTypen typ, long[] buchIds, bool mitTeilbuchungen, object userState) {
            // The delegate fields are created once and then reused for each later call on this
            // instance.
            if ((this.onBeginLoadBuchungKorrekturenDelegate == null)) {
                this.onBeginLoadBuchungKorrekturenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadBuchungKorrekturen);
            }
            if ((this.onEndLoadBuchungKorrekturenDelegate == null)) {
                this.onEndLoadBuchungKorrekturenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadBuchungKorrekturen);
            }
            if ((this.onLoadBuchungKorrekturenCompletedDelegate == null)) {
                this.onLoadBuchungKorrekturenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungKorrekturenCompleted);
            }
            // The array order here (mandantId, typ, buchIds, mitTeilbuchungen) must stay in step
            // with the indices 0 to 3 read in OnBeginLoadBuchungKorrekturen.
            base.InvokeAsync(this.onBeginLoadBuchungKorrekturenDelegate, new object[] {
                        mandantId,
                        typ,
                        buchIds,
                        mitTeilbuchungen}, this.onEndLoadBuchungKorrekturenDelegate, this.onLoadBuchungKorrekturenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Each search criterion comes as a mode string followed by its values: a date range, an
        /// amount range, belegnummer, belegnummer2 and erfassungstext. This client does not
        /// interpret the mode strings. It forwards all fourteen arguments in order and blocks for
        /// the TransportBox reply.
        /// </summary>
        public TransportBox Search(long mandantId, long wirtschaftsjahrId, string dateMode, System.DateTime startDate, System.DateTime endeDate, string betragMode, decimal startBetrag, decimal endeBetrag, string belegnummerMode, string belegnummer, string belegnummer2Mode, string belegnummer2, string erfassungstextMode, string erfassungstext) {
            return base.Channel.Search(mandantId, wirtschaftsjahrId, dateMode, startDate, endeDate, betragMode, startBetrag, endeBetrag, belegnummerMode, belegnummer, belegnummer2Mode, belegnummer2, erfassungstextMode, erfassungstext);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearch(long mandantId, long wirtschaftsjahrId, string dateMode, System.DateTime startDate, System.DateTime endeDate, string betragMode, decimal startBetrag, decimal endeBetrag, string belegnummerMode, string belegnummer, string belegnummer2Mode, string belegnummer2, string erfassungstextMode, string erfassungstext, System.AsyncCallback callback, object asyncState) {
            // The same fourteen arguments are passed through, followed by the callback and
            // asyncState. The reply is collected with EndSearch.
            return base.Channel.BeginSearch(mandantId, wirtschaftsjahrId, dateMode, startDate, endeDate, betragMode, startBetrag, endeBetrag, belegnummerMode, belegnummer, belegnummer2Mode, belegnummer2, erfassungstextMode, erfassungstext, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearch(System.IAsyncResult result) {
            // This returns the search reply, or rethrows the failure of the call.
            return base.Channel.EndSearch(result);
        }
        
        /// <summary>
        /// This reads fourteen slots, 0 to 13. startDate and endeDate share a type, as do
        /// startBetrag and endeBetrag and the string pairs, so a misordered array in SearchAsync
        /// would shift values silently rather than throw. For example, swapping slots 6 and 7 turns
        /// an amount range of 10 to 500 into 500 to 10.
        /// </summary>
        private System.IAsyncResult OnBeginSearch(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            string dateMode = ((string)(inValues[2]));
            System.DateTime startDate = ((System.DateTime)(inValues[3]));
            System.DateTime endeDate = ((System.DateTime)(inValues[4]));
            string betragMode = ((string)(inValues[5]));
            decimal startBetrag = ((decimal)(inValues[6]));
            decimal endeBetrag = ((decimal)(inValues[7]));
            string belegnummerMode = ((string)(inValues[8]));
            string belegnummer = ((string)(inValues[9]));
            string belegnummer2Mode = ((string)(inValues[10]));
            string belegnummer2 = ((string)(inValues[11]));
            string erfassungstextMode = ((string)(inValues[12]));
            string erfassungstext = ((string)(inValues[13]));
            return this.BeginSearch(mandantId, wirtschaftsjahrId, dateMode, startDate, endeDate, betragMode, startBetrag, endeBetrag, belegnummerMode, belegnummer, belegnummer2Mode, belegnummer2, erfassungstextMode, erfassungstext, callback, asyncState);
        }
        
        /// <summary>
        /// The search reply goes into index 0 of the array that becomes e.Results.
        /// </summary>
        private object[] OnEndSearch(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearch(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// This wraps the InvokeAsync outcome in SearchCompletedEventArgs on the captured context.
        /// If no handler is attached, the outcome is discarded.
        /// </summary>
        private void OnSearchCompleted(object state) {
            if ((this.SearchCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchCompleted(this, new SearchCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SearchAsync(long mandantId, long wirtschaftsjahrId, string dateMode, System.DateTime startDate, System.DateTime endeDate, string betragMode, decimal startBetrag, decimal endeBetrag, string belegnummerMode, string belegnummer, string belegnummer2Mode, string belegnummer2, string erfassungstextMode, string erfassungstext) {
            // This forwards all fourteen criteria with a null userState.
            this.SearchAsync(mandantId, wirtschaftsjahrId, dateMode, startDate, endeDate, betragMode, startBetrag, endeBetrag, belegnummerMode, belegnummer, belegnummer2Mode, belegnummer2, erfassungstextMode, erfassungstext, null);
        }
        
        /// <remarks/>
        public void SearchAsync(long mandantId, long wirtschaftsjahrId, string dateMode, System.DateTime startDate, System.DateTime endeDate, string betragMode, decimal startBetrag, decimal endeBetrag, string belegnummerMode, string belegnummer, string belegnummer2Mode, string belegnummer2, string erfassungstextMode, string erfassungstext, object userState) {
            // The delegates are created lazily and cached for every later SearchAsync call.
            if ((this.onBeginSearchDelegate == null)) {
                this.onBeginSearchDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearch);
            }
            if ((this.onEndSearchDelegate == null)) {
                this.onEndSearchDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearch);
            }
            if ((this.onSearchCompletedDelegate == null)) {
                this.onSearchCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchCompleted);
            }
            // The element order below defines the slot numbers 0 to 13 read in OnBeginSearch.
            // Adding or reordering a criterion requires the same change there.
            base.InvokeAsync(this.onBeginSearchDelegate, new object[] {
                        mandantId,
                        wirtschaftsjahrId,
                        dateMode,
                        startDate,
                        endeDate,
                        betragMode,
                        startBetrag,
                        endeBetrag,
                        belegnummerMode,
                        belegnummer,
                        belegnummer2Mode,
                        belegnummer2,
                        erfassungstextMode,
                        erfassungstext}, this.onEndSearchDelegate, this.onSearchCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This blocks until the service answers true or false for the given mandantId. An error is
        /// thrown rather than returned as false.
        /// </summary>
        public bool HasAdminPrivilege(long mandantId) {
            return base.Channel.HasAdminPrivilege(mandantId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginHasAdminPrivilege(long mandantId, System.AsyncCallback callback, object asyncState) {
            // This starts the permission check. The answer is read through EndHasAdminPrivilege.
            return base.Channel.BeginHasAdminPrivilege(mandantId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndHasAdminPrivilege(System.IAsyncResult result) {
            // This returns the boolean answer, or rethrows the failure of the call.
            return base.Channel.EndHasAdminPrivilege(result);
        }
        
        /// <summary>
        /// The array has a single slot, which holds the boxed mandantId.
        /// </summary>
        private System.IAsyncResult OnBeginHasAdminPrivilege(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginHasAdminPrivilege(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// The bool answer is boxed into the single-element array so that
        /// HasAdminPrivilegeCompletedEventArgs can receive it through e.Results.
        /// </summary>
        private object[] OnEndHasAdminPrivilege(System.IAsyncResult result) {
            bool retVal = this.EndHasAdminPrivilege(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// If the call failed, Results is null and the error is carried in e.Error. Without a
        /// subscriber, neither is reported.
        /// </summary>
        private void OnHasAdminPrivilegeCompleted(object state) {
            if ((this.HasAdminPrivilegeCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.HasAdminPrivilegeCompleted(this, new HasAdminPrivilegeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void HasAdminPrivilegeAsync(long mandantId) {
            // This uses a null userState.
            this.HasAdminPrivilegeAsync(mandantId, null);
        }
        
        /// <remarks/>
        public void HasAdminPrivilegeAsync(long mandantId, object userState) {
            // The delegates are created on the first call and reused afterwards.
            if ((this.onBeginHasAdminPrivilegeDelegate == null)) {
                this.onBeginHasAdminPrivilegeDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginHasAdminPrivilege);
            }
            if ((this.onEndHasAdminPrivilegeDelegate == null)) {
                this.onEndHasAdminPrivilegeDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndHasAdminPrivilege);
            }
            if ((this.onHasAdminPrivilegeCompletedDelegate == null)) {
                this.onHasAdminPrivilegeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHasAdminPrivilegeCompleted);
            }
            // mandantId is the only element, matching index 0 in OnBeginHasAdminPrivilege.
            base.InvokeAsync(this.onBeginHasAdminPrivilegeDelegate, new object[] {
                        mandantId}, this.onEndHasAdminPrivilegeDelegate, this.onHasAdminPrivilegeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This is the same blocking true or false query pattern as HasAdminPrivilege, sent as the
        /// HasExportFibuRight operation.
        /// </summary>
        public bool HasExportFibuRight(long mandantId) {
            return base.Channel.HasExportFibuRight(mandantId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginHasExportFibuRight(long mandantId, System.AsyncCallback callback, object asyncState) {
            // The answer must be collected through EndHasExportFibuRight.
            return base.Channel.BeginHasExportFibuRight(mandantId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndHasExportFibuRight(System.IAsyncResult result) {
            // This returns the boolean reply, or rethrows the error of the call.
            return base.Channel.EndHasExportFibuRight(result);
        }
        
        /// <summary>
        /// This reads the mandantId from slot 0 of the array built in HasExportFibuRightAsync.
        /// </summary>
        private System.IAsyncResult OnBeginHasExportFibuRight(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginHasExportFibuRight(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// The boolean reply is boxed at index 0 for HasExportFibuRightCompletedEventArgs.
        /// </summary>
        private object[] OnEndHasExportFibuRight(System.IAsyncResult result) {
            bool retVal = this.EndHasExportFibuRight(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// This raises HasExportFibuRightCompleted on the captured context, or does nothing if no
        /// handler is attached.
        /// </summary>
        private void OnHasExportFibuRightCompleted(object state) {
            if ((this.HasExportFibuRightCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.HasExportFibuRightCompleted(this, new HasExportFibuRightCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void HasExportFibuRightAsync(long mandantId) {
            // This forwards with a null userState.
            this.HasExportFibuRightAsync(mandantId, null);
        }
        
        /// <remarks/>
        public void HasExportFibuRightAsync(long mandantId, object userState) {
            // The delegate fields are filled once and then shared by later calls.
            if ((this.onBeginHasExportFibuRightDelegate == null)) {
                this.onBeginHasExportFibuRightDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginHasExportFibuRight);
            }
            if ((this.onEndHasExportFibuRightDelegate == null)) {
                this.onEndHasExportFibuRightDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndHasExportFibuRight);
            }
            if ((this.onHasExportFibuRightCompletedDelegate == null)) {
                this.onHasExportFibuRightCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHasExportFibuRightCompleted);
            }
            // The single mandantId element corresponds to index 0 in OnBeginHasExportFibuRight.
            base.InvokeAsync(this.onBeginHasExportFibuRightDelegate, new object[] {
                        mandantId}, this.onEndHasExportFibuRightDelegate, this.onHasExportFibuRightCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This is a blocking true or false query for the HasExportAbschlussRight operation. A
        /// failed call throws instead of returning false.
        /// </summary>
        public bool HasExportAbschlussRight(long mandantId) {
            return base.Channel.HasExportAbschlussRight(mandantId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginHasExportAbschlussRight(long mandantId, System.AsyncCallback callback, object asyncState) {
            // The answer must be read with EndHasExportAbschlussRight.
            return base.Channel.BeginHasExportAbschlussRight(mandantId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndHasExportAbschlussRight(System.IAsyncResult result) {
            // This returns the boolean reply of the completed call, or rethrows its error.
            return base.Channel.EndHasExportAbschlussRight(result);
        }
        
        /// <summary>
        /// This unboxes the mandantId from slot 0, as HasExportAbschlussRightAsync stores it.
        /// </summary>
        private System.IAsyncResult OnBeginHasExportAbschlussRight(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginHasExportAbschlussRight(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// The boolean reply is boxed at index 0 so that the completed event args can read it from
        /// e.Results.
        /// </summary>
        private object[] OnEndHasExportAbschlussRight(System.IAsyncResult result) {
            bool retVal = this.EndHasExportAbschlussRight(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// This raises HasExportAbschlussRightCompleted through the captured context. The outcome
        /// is discarded if no handler is subscribed.
        /// </summary>
        private void OnHasExportAbschlussRightCompleted(object state) {
            if ((this.HasExportAbschlussRightCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.HasExportAbschlussRightCompleted(this, new HasExportAbschlussRightCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void HasExportAbschlussRightAsync(long mandantId) {
            // This forwards with a null userState.
            this.HasExportAbschlussRightAsync(mandantId, null);
        }
        
        /// <remarks/>
        public void HasExportAbschlussRightAsync(long mandantId, object userState) {
            // The delegates are created lazily and reused for every later call on this client.
            if ((this.onBeginHasExportAbschlussRightDelegate == null)) {
                this.onBeginHasExportAbschlussRightDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginHasExportAbschlussRight);
            }
            if ((this.onEndHasExportAbschlussRightDelegate == null)) {
                this.onEndHasExportAbschlussRightDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndHasExportAbschlussRight);
            }
            if ((this.onHasExportAbschlussRightCompletedDelegate == null)) {
                this.onHasExportAbschlussRightCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHasExportAbschlussRightCompleted);
            }
            // mandantId is the only element, read at index 0 in OnBeginHasExportAbschlussRight.
            base.InvokeAsync(this.onBeginHasExportAbschlussRightDelegate, new object[] {
                        mandantId}, this.onEndHasExportAbschlussRightDelegate, this.onHasExportAbschlussRightCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This forwards searchText, maxResults and the three flags for sachkonten, debitoren and
        /// kreditoren unchanged. No range check on maxResults happens here, so a value of zero or a
        /// negative value reaches the service as given.
        /// </summary>
        public TransportBox SearchKonto(long wirtschaftsjahrId, string searchText, int maxResults, bool sachkonten, bool debitoren, bool kreditoren) {
            return base.Channel.SearchKonto(wirtschaftsjahrId, searchText, maxResults, sachkonten, debitoren, kreditoren);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKonto(long wirtschaftsjahrId, string searchText, int maxResults, bool sachkonten, bool debitoren, bool kreditoren, System.AsyncCallback callback, object asyncState) {
            // This starts the Konto search with the same six arguments. The reply must be
            // collected through EndSearchKonto.
            return base.Channel.BeginSearchKonto(wirtschaftsjahrId, searchText, maxResults, sachkonten, debitoren, kreditoren, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKonto(System.IAsyncResult result) {
            // This returns the TransportBox reply of the finished search, or rethrows the error of
            // the call.
            return base.Channel.EndSearchKonto(result);
        }
    }
}
