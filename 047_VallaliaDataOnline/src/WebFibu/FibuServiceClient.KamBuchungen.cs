/*
 * Forwards calls for settings, global options, bank statements, bookings and account lists to the
 * WCF channel held by ClientBase, offering each operation in three calling styles. The blocking
 * method and the Begin/End pair pass straight to base.Channel, so the generated proxy does all
 * transport work and any channel exception reaches the caller directly. The event-based XxxAsync
 * style goes through ClientBase.InvokeAsync instead. There an OnBeginXxx helper unpacks an object
 * array of arguments by position and starts the Begin call, OnEndXxx finishes it and packs the
 * results into an object array, and OnXxxCompleted raises the matching Completed event. The three
 * helper delegates for each operation live in instance fields, are built on the first XxxAsync
 * call and are reused afterwards.
 */
namespace Vallalia.Data.Online.WebFibu {
    using System;
    
    
    public partial class FibuServiceClient : global::System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        
        /// <summary>
        /// The six arguments reach the begin helper only through the object array built below, in
        /// the order mandantId, userName, programName, sectionName, keyName, value. That array
        /// order is therefore the contract between this method and the helper that unpacks it.
        /// </summary>
        public void SaveConfigAsync(global::System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool value, object userState) {
            // Each delegate field is created on first use and then kept, so later calls reuse the
            // same three delegate instances instead of allocating new ones each time.
            if ((this.onBeginSaveConfigDelegate == null)) {
                this.onBeginSaveConfigDelegate = new BeginOperationDelegate(this.OnBeginSaveConfig);
            }
            if ((this.onEndSaveConfigDelegate == null)) {
                this.onEndSaveConfigDelegate = new EndOperationDelegate(this.OnEndSaveConfig);
            }
            if ((this.onSaveConfigCompletedDelegate == null)) {
                this.onSaveConfigCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnSaveConfigCompleted);
            }
            // InvokeAsync returns at once. The completion callback is posted through the
            // synchronization context captured for this call, so a UI subscriber receives the
            // Completed event on its own thread. userState comes back unchanged in the event args,
            // which lets a handler tell overlapping calls apart.
            base.InvokeAsync(this.onBeginSaveConfigDelegate, new object[] {
                        mandantId,
                        userName,
                        programName,
                        sectionName,
                        keyName,
                        value}, this.onEndSaveConfigDelegate, this.onSaveConfigCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call. Unlike SaveConfigAsync, no user name is sent from the client, only the
        /// mandant, program, section, key and flag. Errors from the service or the transport
        /// surface here as exceptions.
        /// </summary>
        public void SaveConfigAuthenticatedUser(global::System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool value) {
            base.Channel.SaveConfigAuthenticatedUser(mandantId, programName, sectionName, keyName, value);
        }
        
        /// <summary>
        /// Marked Advanced so editors may hide the Begin/End pair from completion lists. The
        /// returned IAsyncResult has to be handed to EndSaveConfigAuthenticatedUser to finish the
        /// call and to observe any error.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginSaveConfigAuthenticatedUser(global::System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool value, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveConfigAuthenticatedUser(mandantId, programName, sectionName, keyName, value, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the operation if it is still running and rethrows any error captured for it.
        /// result must come from the matching Begin call on this client.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSaveConfigAuthenticatedUser(global::System.IAsyncResult result) {
            base.Channel.EndSaveConfigAuthenticatedUser(result);
        }
        
        /// <summary>
        /// Adapter used by InvokeAsync. Index 0 is cast to long?, so a boxed null mandantId passes
        /// through as null. Indexes 1 to 3 are the three strings and index 4 unboxes the bool,
        /// matching the array built in SaveConfigAuthenticatedUserAsync.
        /// </summary>
        private global::System.IAsyncResult OnBeginSaveConfigAuthenticatedUser(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            global::System.Nullable<long> mandantId = ((global::System.Nullable<long>)(inValues[0]));
            string programName = ((string)(inValues[1]));
            string sectionName = ((string)(inValues[2]));
            string keyName = ((string)(inValues[3]));
            bool value = ((bool)(inValues[4]));
            return this.BeginSaveConfigAuthenticatedUser(mandantId, programName, sectionName, keyName, value, callback, asyncState);
        }
        
        /// <summary>
        /// The operation returns nothing, so null stands in for the result array. The Completed
        /// event then carries only the error, the cancel flag and the user state.
        /// </summary>
        private object[] OnEndSaveConfigAuthenticatedUser(global::System.IAsyncResult result) {
            this.EndSaveConfigAuthenticatedUser(result);
            return null;
        }
        
        /// <summary>
        /// state is the InvokeAsyncCompletedEventArgs that ClientBase builds after the end helper
        /// ran. With no handler attached, the outcome is dropped without notice, including any
        /// error.
        /// </summary>
        private void OnSaveConfigAuthenticatedUserCompleted(object state) {
            if ((this.SaveConfigAuthenticatedUserCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveConfigAuthenticatedUserCompleted(this, new global::System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so the Completed event reports a null
        /// UserState.
        /// </summary>
        public void SaveConfigAuthenticatedUserAsync(global::System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool value) {
            this.SaveConfigAuthenticatedUserAsync(mandantId, programName, sectionName, keyName, value, null);
        }
        
        /// <summary>
        /// Builds the five-element array in exactly the order OnBeginSaveConfigAuthenticatedUser
        /// reads it back: mandantId, programName, sectionName, keyName, value. A swap of the three
        /// strings here would still compile and run, but would save under the wrong section or key.
        /// </summary>
        public void SaveConfigAuthenticatedUserAsync(global::System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool value, object userState) {
            if ((this.onBeginSaveConfigAuthenticatedUserDelegate == null)) {
                this.onBeginSaveConfigAuthenticatedUserDelegate = new BeginOperationDelegate(this.OnBeginSaveConfigAuthenticatedUser);
            }
            if ((this.onEndSaveConfigAuthenticatedUserDelegate == null)) {
                this.onEndSaveConfigAuthenticatedUserDelegate = new EndOperationDelegate(this.OnEndSaveConfigAuthenticatedUser);
            }
            if ((this.onSaveConfigAuthenticatedUserCompletedDelegate == null)) {
                this.onSaveConfigAuthenticatedUserCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnSaveConfigAuthenticatedUserCompleted);
            }
            base.InvokeAsync(this.onBeginSaveConfigAuthenticatedUserDelegate, new object[] {
                        mandantId,
                        programName,
                        sectionName,
                        keyName,
                        value}, this.onEndSaveConfigAuthenticatedUserDelegate, this.onSaveConfigAuthenticatedUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// The box is serialized for transport, so changes made on the service side show up only in
        /// the returned box, not in the object passed in. Callers should continue with the return
        /// value.
        /// </summary>
        public Vallalia.Data.TransportBox SaveMandantSettings(Vallalia.Data.TransportBox mandantSettings) {
            return base.Channel.SaveMandantSettings(mandantSettings);
        }
        
        /// <summary>
        /// Starts the save without blocking. callback runs when the reply arrives, and asyncState
        /// is handed back through the IAsyncResult.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginSaveMandantSettings(Vallalia.Data.TransportBox mandantSettings, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveMandantSettings(mandantSettings, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the save started by BeginSaveMandantSettings and returns the box from the
        /// reply, rethrowing any error of the call.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndSaveMandantSettings(global::System.IAsyncResult result) {
            return base.Channel.EndSaveMandantSettings(result);
        }
        
        /// <summary>
        /// The array has a single element: index 0 holds the settings box. A null box is passed
        /// along as null.
        /// </summary>
        private global::System.IAsyncResult OnBeginSaveMandantSettings(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox mandantSettings = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginSaveMandantSettings(mandantSettings, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned box as element 0 of the result array, which ClientBase hands to the
        /// completed helper as e.Results. If the End call throws, this method never returns, and
        /// ClientBase reports the exception in e.Error instead.
        /// </summary>
        private object[] OnEndSaveMandantSettings(global::System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndSaveMandantSettings(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the result array together with error, cancel flag and user state into
        /// SaveMandantSettingsCompletedEventArgs, which is the type the subscriber receives.
        /// </summary>
        private void OnSaveMandantSettingsCompleted(object state) {
            if ((this.SaveMandantSettingsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveMandantSettingsCompleted(this, new SaveMandantSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload without user state; it delegates with null.
        /// </summary>
        public void SaveMandantSettingsAsync(Vallalia.Data.TransportBox mandantSettings) {
            this.SaveMandantSettingsAsync(mandantSettings, null);
        }
        
        /// <summary>
        /// Every call starts its own request. Nothing here keeps a second save from starting while
        /// a first is still running, and each completion is matched to its caller only through
        /// userState.
        /// </summary>
        public void SaveMandantSettingsAsync(Vallalia.Data.TransportBox mandantSettings, object userState) {
            if ((this.onBeginSaveMandantSettingsDelegate == null)) {
                this.onBeginSaveMandantSettingsDelegate = new BeginOperationDelegate(this.OnBeginSaveMandantSettings);
            }
            if ((this.onEndSaveMandantSettingsDelegate == null)) {
                this.onEndSaveMandantSettingsDelegate = new EndOperationDelegate(this.OnEndSaveMandantSettings);
            }
            if ((this.onSaveMandantSettingsCompletedDelegate == null)) {
                this.onSaveMandantSettingsCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnSaveMandantSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveMandantSettingsDelegate, new object[] {
                        mandantSettings}, this.onEndSaveMandantSettingsDelegate, this.onSaveMandantSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// No mandant, user or other argument is sent; the call simply returns the box the service
        /// delivers.
        /// </summary>
        public Vallalia.Data.TransportBox LoadGlobalOptions() {
            return base.Channel.LoadGlobalOptions();
        }
        
        /// <summary>
        /// Begin half of the asynchronous load. It takes only the callback and the state object,
        /// since the operation has no parameters.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginLoadGlobalOptions(global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadGlobalOptions(callback, asyncState);
        }
        
        /// <summary>
        /// Returns the options box from the completed reply, or rethrows the error of the call.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadGlobalOptions(global::System.IAsyncResult result) {
            return base.Channel.EndLoadGlobalOptions(result);
        }
        
        /// <summary>
        /// inValues is ignored here, which is why LoadGlobalOptionsAsync can pass null instead of
        /// an empty array.
        /// </summary>
        private global::System.IAsyncResult OnBeginLoadGlobalOptions(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            return this.BeginLoadGlobalOptions(callback, asyncState);
        }
        
        /// <summary>
        /// The loaded box becomes element 0 of the result array delivered with the Completed event.
        /// </summary>
        private object[] OnEndLoadGlobalOptions(global::System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadGlobalOptions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadGlobalOptionsCompleted only if someone subscribed; the results array goes
        /// into LoadGlobalOptionsCompletedEventArgs.
        /// </summary>
        private void OnLoadGlobalOptionsCompleted(object state) {
            if ((this.LoadGlobalOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadGlobalOptionsCompleted(this, new LoadGlobalOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void LoadGlobalOptionsAsync() {
            this.LoadGlobalOptionsAsync(null);
        }
        
        /// <summary>
        /// As with the other operations, the three delegates are cached on first use and reused by
        /// every later load.
        /// </summary>
        public void LoadGlobalOptionsAsync(object userState) {
            if ((this.onBeginLoadGlobalOptionsDelegate == null)) {
                this.onBeginLoadGlobalOptionsDelegate = new BeginOperationDelegate(this.OnBeginLoadGlobalOptions);
            }
            if ((this.onEndLoadGlobalOptionsDelegate == null)) {
                this.onEndLoadGlobalOptionsDelegate = new EndOperationDelegate(this.OnEndLoadGlobalOptions);
            }
            if ((this.onLoadGlobalOptionsCompletedDelegate == null)) {
                this.onLoadGlobalOptionsCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnLoadGlobalOptionsCompleted);
            }
            // null takes the place of the argument array because the operation has no parameters
            // and the begin helper never reads it.
            base.InvokeAsync(this.onBeginLoadGlobalOptionsDelegate, null, this.onEndLoadGlobalOptionsDelegate, this.onLoadGlobalOptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Nothing is returned; the only sign of success is that no exception is thrown.
        /// </summary>
        public void SaveGlobalOptions(Vallalia.Data.TransportBox options) {
            base.Channel.SaveGlobalOptions(options);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginSaveGlobalOptions(Vallalia.Data.TransportBox options, global::System.AsyncCallback callback, object asyncState) {
            // Starts the save; pair it with EndSaveGlobalOptions on this client.
            return base.Channel.BeginSaveGlobalOptions(options, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSaveGlobalOptions(global::System.IAsyncResult result) {
            // Completes the save and rethrows any error; there is no value to collect.
            base.Channel.EndSaveGlobalOptions(result);
        }
        
        /// <summary>
        /// Index 0 carries the options box that was put there by SaveGlobalOptionsAsync.
        /// </summary>
        private global::System.IAsyncResult OnBeginSaveGlobalOptions(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox options = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginSaveGlobalOptions(options, callback, asyncState);
        }
        
        /// <summary>
        /// Returns a null result array, so SaveGlobalOptionsCompleted uses the plain
        /// AsyncCompletedEventArgs with no result.
        /// </summary>
        private object[] OnEndSaveGlobalOptions(global::System.IAsyncResult result) {
            this.EndSaveGlobalOptions(result);
            return null;
        }
        
        /// <summary>
        /// Skips all work when nothing is subscribed; otherwise it reports error, cancel flag and
        /// user state.
        /// </summary>
        private void OnSaveGlobalOptionsCompleted(object state) {
            if ((this.SaveGlobalOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveGlobalOptionsCompleted(this, new global::System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void SaveGlobalOptionsAsync(Vallalia.Data.TransportBox options) {
            this.SaveGlobalOptionsAsync(options, null);
        }
        
        /// <summary>
        /// Sends a single-element array holding the options box through InvokeAsync.
        /// </summary>
        public void SaveGlobalOptionsAsync(Vallalia.Data.TransportBox options, object userState) {
            if ((this.onBeginSaveGlobalOptionsDelegate == null)) {
                this.onBeginSaveGlobalOptionsDelegate = new BeginOperationDelegate(this.OnBeginSaveGlobalOptions);
            }
            if ((this.onEndSaveGlobalOptionsDelegate == null)) {
                this.onEndSaveGlobalOptionsDelegate = new EndOperationDelegate(this.OnEndSaveGlobalOptions);
            }
            if ((this.onSaveGlobalOptionsCompletedDelegate == null)) {
                this.onSaveGlobalOptionsCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnSaveGlobalOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveGlobalOptionsDelegate, new object[] {
                        options}, this.onEndSaveGlobalOptionsDelegate, this.onSaveGlobalOptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// mandantId is a plain long here, unlike the nullable one in the settings calls, so a
        /// mandant value is always sent. remove is forwarded unchanged.
        /// </summary>
        public void MoveDtsKontoauszuege(long mandantId, Vallalia.Data.TransportBox auszuege, bool remove) {
            base.Channel.MoveDtsKontoauszuege(mandantId, auszuege, remove);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginMoveDtsKontoauszuege(long mandantId, Vallalia.Data.TransportBox auszuege, bool remove, global::System.AsyncCallback callback, object asyncState) {
            // Begin half; the three arguments go to the channel in the same order as in the
            // blocking call.
            return base.Channel.BeginMoveDtsKontoauszuege(mandantId, auszuege, remove, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndMoveDtsKontoauszuege(global::System.IAsyncResult result) {
            // Completes the move and rethrows any error; there is no return value.
            base.Channel.EndMoveDtsKontoauszuege(result);
        }
        
        /// <summary>
        /// Index 0 is unboxed as long, which works because MoveDtsKontoauszuegeAsync boxes a long
        /// there. Index 1 is the statements box and index 2 the remove flag.
        /// </summary>
        private global::System.IAsyncResult OnBeginMoveDtsKontoauszuege(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.Data.TransportBox auszuege = ((Vallalia.Data.TransportBox)(inValues[1]));
            bool remove = ((bool)(inValues[2]));
            return this.BeginMoveDtsKontoauszuege(mandantId, auszuege, remove, callback, asyncState);
        }
        
        /// <summary>
        /// A void operation, so the result array is null.
        /// </summary>
        private object[] OnEndMoveDtsKontoauszuege(global::System.IAsyncResult result) {
            this.EndMoveDtsKontoauszuege(result);
            return null;
        }
        
        /// <summary>
        /// Delivers the outcome as plain AsyncCompletedEventArgs, since there is no result to
        /// carry.
        /// </summary>
        private void OnMoveDtsKontoauszuegeCompleted(object state) {
            if ((this.MoveDtsKontoauszuegeCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.MoveDtsKontoauszuegeCompleted(this, new global::System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void MoveDtsKontoauszuegeAsync(long mandantId, Vallalia.Data.TransportBox auszuege, bool remove) {
            this.MoveDtsKontoauszuegeAsync(mandantId, auszuege, remove, null);
        }
        
        /// <summary>
        /// The array order mandantId, auszuege, remove must stay aligned with the indexes read in
        /// OnBeginMoveDtsKontoauszuege.
        /// </summary>
        public void MoveDtsKontoauszuegeAsync(long mandantId, Vallalia.Data.TransportBox auszuege, bool remove, object userState) {
            if ((this.onBeginMoveDtsKontoauszuegeDelegate == null)) {
                this.onBeginMoveDtsKontoauszuegeDelegate = new BeginOperationDelegate(this.OnBeginMoveDtsKontoauszuege);
            }
            if ((this.onEndMoveDtsKontoauszuegeDelegate == null)) {
                this.onEndMoveDtsKontoauszuegeDelegate = new EndOperationDelegate(this.OnEndMoveDtsKontoauszuege);
            }
            if ((this.onMoveDtsKontoauszuegeCompletedDelegate == null)) {
                this.onMoveDtsKontoauszuegeCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnMoveDtsKontoauszuegeCompleted);
            }
            base.InvokeAsync(this.onBeginMoveDtsKontoauszuegeDelegate, new object[] {
                        mandantId,
                        auszuege,
                        remove}, this.onEndMoveDtsKontoauszuegeDelegate, this.onMoveDtsKontoauszuegeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// The booking box and the key date are sent unchanged, and the service's answer comes back
        /// as a new box. No date normalization happens on this side.
        /// </summary>
        public Vallalia.Data.TransportBox ValidateKamBuchung(Vallalia.Data.TransportBox buchung, global::System.DateTime stichtag) {
            return base.Channel.ValidateKamBuchung(buchung, stichtag);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginValidateKamBuchung(Vallalia.Data.TransportBox buchung, global::System.DateTime stichtag, global::System.AsyncCallback callback, object asyncState) {
            // Begin half of the validation call.
            return base.Channel.BeginValidateKamBuchung(buchung, stichtag, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndValidateKamBuchung(global::System.IAsyncResult result) {
            // Returns the validation result box, or rethrows the error of the call.
            return base.Channel.EndValidateKamBuchung(result);
        }
        
        /// <summary>
        /// Index 1 unboxes to DateTime, a value type, so the key date travels by value inside the
        /// argument array.
        /// </summary>
        private global::System.IAsyncResult OnBeginValidateKamBuchung(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox buchung = ((Vallalia.Data.TransportBox)(inValues[0]));
            global::System.DateTime stichtag = ((global::System.DateTime)(inValues[1]));
            return this.BeginValidateKamBuchung(buchung, stichtag, callback, asyncState);
        }
        
        /// <summary>
        /// The result box becomes element 0 of the results passed to
        /// ValidateKamBuchungCompletedEventArgs.
        /// </summary>
        private object[] OnEndValidateKamBuchung(global::System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndValidateKamBuchung(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the context captured at call time, and only when a handler is attached.
        /// </summary>
        private void OnValidateKamBuchungCompleted(object state) {
            if ((this.ValidateKamBuchungCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ValidateKamBuchungCompleted(this, new ValidateKamBuchungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void ValidateKamBuchungAsync(Vallalia.Data.TransportBox buchung, global::System.DateTime stichtag) {
            this.ValidateKamBuchungAsync(buchung, stichtag, null);
        }
        
        /// <summary>
        /// Builds the argument array as buchung then stichtag, the order OnBeginValidateKamBuchung
        /// unpacks.
        /// </summary>
        public void ValidateKamBuchungAsync(Vallalia.Data.TransportBox buchung, global::System.DateTime stichtag, object userState) {
            if ((this.onBeginValidateKamBuchungDelegate == null)) {
                this.onBeginValidateKamBuchungDelegate = new BeginOperationDelegate(this.OnBeginValidateKamBuchung);
            }
            if ((this.onEndValidateKamBuchungDelegate == null)) {
                this.onEndValidateKamBuchungDelegate = new EndOperationDelegate(this.OnEndValidateKamBuchung);
            }
            if ((this.onValidateKamBuchungCompletedDelegate == null)) {
                this.onValidateKamBuchungCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnValidateKamBuchungCompleted);
            }
            base.InvokeAsync(this.onBeginValidateKamBuchungDelegate, new object[] {
                        buchung,
                        stichtag}, this.onEndValidateKamBuchungDelegate, this.onValidateKamBuchungCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Unlike most operations here, the reply is a typed KamBuchungFinished rather than a
        /// TransportBox. The three ids are forwarded unchanged and in this order.
        /// </summary>
        public Vallalia.Rechnungswesen.KamBuchungFinished FinishKamBuchung(long wirtschaftsjahrId, long kamBuchungId, long buchungBilanzId) {
            return base.Channel.FinishKamBuchung(wirtschaftsjahrId, kamBuchungId, buchungBilanzId);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginFinishKamBuchung(long wirtschaftsjahrId, long kamBuchungId, long buchungBilanzId, global::System.AsyncCallback callback, object asyncState) {
            // Begin half; pass the returned IAsyncResult to EndFinishKamBuchung.
            return base.Channel.BeginFinishKamBuchung(wirtschaftsjahrId, kamBuchungId, buchungBilanzId, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Rechnungswesen.KamBuchungFinished EndFinishKamBuchung(global::System.IAsyncResult result) {
            // Returns the KamBuchungFinished from the reply, or rethrows the error of the call.
            return base.Channel.EndFinishKamBuchung(result);
        }
        
        /// <summary>
        /// All three ids are longs read at indexes 0 to 2. Swapping kamBuchungId and
        /// buchungBilanzId in the async array would still compile and still reach the service, just
        /// with the ids mixed up.
        /// </summary>
        private global::System.IAsyncResult OnBeginFinishKamBuchung(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            long kamBuchungId = ((long)(inValues[1]));
            long buchungBilanzId = ((long)(inValues[2]));
            return this.BeginFinishKamBuchung(wirtschaftsjahrId, kamBuchungId, buchungBilanzId, callback, asyncState);
        }
        
        /// <summary>
        /// The typed result is boxed as element 0 of the result array.
        /// </summary>
        private object[] OnEndFinishKamBuchung(global::System.IAsyncResult result) {
            Vallalia.Rechnungswesen.KamBuchungFinished retVal = this.EndFinishKamBuchung(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Wraps the results in FinishKamBuchungCompletedEventArgs for the subscriber.
        /// </summary>
        private void OnFinishKamBuchungCompleted(object state) {
            if ((this.FinishKamBuchungCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.FinishKamBuchungCompleted(this, new FinishKamBuchungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void FinishKamBuchungAsync(long wirtschaftsjahrId, long kamBuchungId, long buchungBilanzId) {
            this.FinishKamBuchungAsync(wirtschaftsjahrId, kamBuchungId, buchungBilanzId, null);
        }
        
        /// <summary>
        /// Array order wirtschaftsjahrId, kamBuchungId, buchungBilanzId mirrors the parameter list
        /// and the indexes used in OnBeginFinishKamBuchung.
        /// </summary>
        public void FinishKamBuchungAsync(long wirtschaftsjahrId, long kamBuchungId, long buchungBilanzId, object userState) {
            if ((this.onBeginFinishKamBuchungDelegate == null)) {
                this.onBeginFinishKamBuchungDelegate = new BeginOperationDelegate(this.OnBeginFinishKamBuchung);
            }
            if ((this.onEndFinishKamBuchungDelegate == null)) {
                this.onEndFinishKamBuchungDelegate = new EndOperationDelegate(this.OnEndFinishKamBuchung);
            }
            if ((this.onFinishKamBuchungCompletedDelegate == null)) {
                this.onFinishKamBuchungCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnFinishKamBuchungCompleted);
            }
            base.InvokeAsync(this.onBeginFinishKamBuchungDelegate, new object[] {
                        wirtschaftsjahrId,
                        kamBuchungId,
                        buchungBilanzId}, this.onEndFinishKamBuchungDelegate, this.onFinishKamBuchungCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Two values come back from one reply: the returned box and the out parameter fehler. Both
        /// are set once the call returns without an exception.
        /// </summary>
        public Vallalia.Data.TransportBox BookKamBuchungen(out Vallalia.Data.TransportBox fehler, long mandantId, Vallalia.Data.TransportBox buchungen) {
            return base.Channel.BookKamBuchungen(out fehler, mandantId, buchungen);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginBookKamBuchungen(long mandantId, Vallalia.Data.TransportBox buchungen, global::System.AsyncCallback callback, object asyncState) {
            // The Begin call has no fehler parameter, because out values only exist once the reply
            // has arrived; EndBookKamBuchungen collects them.
            return base.Channel.BeginBookKamBuchungen(mandantId, buchungen, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndBookKamBuchungen(out Vallalia.Data.TransportBox fehler, global::System.IAsyncResult result) {
            // Fills fehler and returns the main box from the same completed reply, or rethrows the
            // error of the call.
            return base.Channel.EndBookKamBuchungen(out fehler, result);
        }
        
        /// <summary>
        /// Index 0 is the mandant id and index 1 the bookings box.
        /// </summary>
        private global::System.IAsyncResult OnBeginBookKamBuchungen(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.Data.TransportBox buchungen = ((Vallalia.Data.TransportBox)(inValues[1]));
            return this.BeginBookKamBuchungen(mandantId, buchungen, callback, asyncState);
        }
        
        /// <summary>
        /// fehler starts as the type's default from GetDefaultValueForInitialization and is
        /// overwritten by the End call. The result array puts fehler at index 0 and the return
        /// value at index 1, so anything reading e.Results must use that order.
        /// </summary>
        private object[] OnEndBookKamBuchungen(global::System.IAsyncResult result) {
            Vallalia.Data.TransportBox fehler = this.GetDefaultValueForInitialization<Vallalia.Data.TransportBox>();
            Vallalia.Data.TransportBox retVal = this.EndBookKamBuchungen(out fehler, result);
            return new object[] {
                    fehler,
                    retVal};
        }
        
        /// <summary>
        /// Passes the two-element result array on to BookKamBuchungenCompletedEventArgs.
        /// </summary>
        private void OnBookKamBuchungenCompleted(object state) {
            if ((this.BookKamBuchungenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.BookKamBuchungenCompleted(this, new BookKamBuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void BookKamBuchungenAsync(long mandantId, Vallalia.Data.TransportBox buchungen) {
            this.BookKamBuchungenAsync(mandantId, buchungen, null);
        }
        
        /// <summary>
        /// Sends mandantId and buchungen as a two-element array; the out value is not part of it
        /// and appears only in the results.
        /// </summary>
        public void BookKamBuchungenAsync(long mandantId, Vallalia.Data.TransportBox buchungen, object userState) {
            if ((this.onBeginBookKamBuchungenDelegate == null)) {
                this.onBeginBookKamBuchungenDelegate = new BeginOperationDelegate(this.OnBeginBookKamBuchungen);
            }
            if ((this.onEndBookKamBuchungenDelegate == null)) {
                this.onEndBookKamBuchungenDelegate = new EndOperationDelegate(this.OnEndBookKamBuchungen);
            }
            if ((this.onBookKamBuchungenCompletedDelegate == null)) {
                this.onBookKamBuchungenCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnBookKamBuchungenCompleted);
            }
            base.InvokeAsync(this.onBeginBookKamBuchungenDelegate, new object[] {
                        mandantId,
                        buchungen}, this.onEndBookKamBuchungenDelegate, this.onBookKamBuchungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// mandantId, the loadDebitoren flag and the key date are forwarded unchanged; the returned
        /// box comes straight from the channel.
        /// </summary>
        public Vallalia.Data.TransportBox GetPersonenkontenSimple(long mandantId, bool loadDebitoren, global::System.DateTime stichtag) {
            return base.Channel.GetPersonenkontenSimple(mandantId, loadDebitoren, stichtag);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetPersonenkontenSimple(long mandantId, bool loadDebitoren, global::System.DateTime stichtag, global::System.AsyncCallback callback, object asyncState) {
            // Begin half; its argument order matches the blocking call.
            return base.Channel.BeginGetPersonenkontenSimple(mandantId, loadDebitoren, stichtag, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetPersonenkontenSimple(global::System.IAsyncResult result) {
            // Returns the accounts box, or rethrows the error of the call.
            return base.Channel.EndGetPersonenkontenSimple(result);
        }
        
        /// <summary>
        /// Three arguments at fixed indexes: the mandant id, the loadDebitoren flag, then the key
        /// date, unboxed as long, bool and DateTime.
        /// </summary>
        private global::System.IAsyncResult OnBeginGetPersonenkontenSimple(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            bool loadDebitoren = ((bool)(inValues[1]));
            global::System.DateTime stichtag = ((global::System.DateTime)(inValues[2]));
            return this.BeginGetPersonenkontenSimple(mandantId, loadDebitoren, stichtag, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the box as the single result element.
        /// </summary>
        private object[] OnEndGetPersonenkontenSimple(global::System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetPersonenkontenSimple(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetPersonenkontenSimpleCompleted with results, error, cancel flag and user state.
        /// </summary>
        private void OnGetPersonenkontenSimpleCompleted(object state) {
            if ((this.GetPersonenkontenSimpleCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPersonenkontenSimpleCompleted(this, new GetPersonenkontenSimpleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void GetPersonenkontenSimpleAsync(long mandantId, bool loadDebitoren, global::System.DateTime stichtag) {
            this.GetPersonenkontenSimpleAsync(mandantId, loadDebitoren, stichtag, null);
        }
        
        /// <summary>
        /// The array order mandantId, loadDebitoren, stichtag has to match
        /// OnBeginGetPersonenkontenSimple.
        /// </summary>
        public void GetPersonenkontenSimpleAsync(long mandantId, bool loadDebitoren, global::System.DateTime stichtag, object userState) {
            if ((this.onBeginGetPersonenkontenSimpleDelegate == null)) {
                this.onBeginGetPersonenkontenSimpleDelegate = new BeginOperationDelegate(this.OnBeginGetPersonenkontenSimple);
            }
            if ((this.onEndGetPersonenkontenSimpleDelegate == null)) {
                this.onEndGetPersonenkontenSimpleDelegate = new EndOperationDelegate(this.OnEndGetPersonenkontenSimple);
            }
            if ((this.onGetPersonenkontenSimpleCompletedDelegate == null)) {
                this.onGetPersonenkontenSimpleCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnGetPersonenkontenSimpleCompleted);
            }
            base.InvokeAsync(this.onBeginGetPersonenkontenSimpleDelegate, new object[] {
                        mandantId,
                        loadDebitoren,
                        stichtag}, this.onEndGetPersonenkontenSimpleDelegate, this.onGetPersonenkontenSimpleCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same shape as GetPersonenkontenSimple, but without a key date argument.
        /// </summary>
        public Vallalia.Data.TransportBox GetPersonenkonten(long mandantId, bool loadDebitoren) {
            return base.Channel.GetPersonenkonten(mandantId, loadDebitoren);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetPersonenkonten(long mandantId, bool loadDebitoren, global::System.AsyncCallback callback, object asyncState) {
            // Begin half with mandant id and flag.
            return base.Channel.BeginGetPersonenkonten(mandantId, loadDebitoren, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetPersonenkonten(global::System.IAsyncResult result) {
            // Returns the accounts box from the completed call, or rethrows its error.
            return base.Channel.EndGetPersonenkonten(result);
        }
        
        /// <summary>
        /// Index 0 unboxes the mandant id and index 1 the loadDebitoren flag.
        /// </summary>
        private global::System.IAsyncResult OnBeginGetPersonenkonten(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            bool loadDebitoren = ((bool)(inValues[1]));
            return this.BeginGetPersonenkonten(mandantId, loadDebitoren, callback, asyncState);
        }
        
        /// <summary>
        /// Single result element holding the returned box.
        /// </summary>
        private object[] OnEndGetPersonenkonten(global::System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetPersonenkonten(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Only raised when a handler is attached; otherwise the result and any error are
        /// discarded.
        /// </summary>
        private void OnGetPersonenkontenCompleted(object state) {
            if ((this.GetPersonenkontenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPersonenkontenCompleted(this, new GetPersonenkontenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void GetPersonenkontenAsync(long mandantId, bool loadDebitoren) {
            this.GetPersonenkontenAsync(mandantId, loadDebitoren, null);
        }
        
        /// <summary>
        /// Two-element array, mandantId then loadDebitoren, passed through InvokeAsync with the
        /// cached delegates.
        /// </summary>
        public void GetPersonenkontenAsync(long mandantId, bool loadDebitoren, object userState) {
            if ((this.onBeginGetPersonenkontenDelegate == null)) {
                this.onBeginGetPersonenkontenDelegate = new BeginOperationDelegate(this.OnBeginGetPersonenkonten);
            }
            if ((this.onEndGetPersonenkontenDelegate == null)) {
                this.onEndGetPersonenkontenDelegate = new EndOperationDelegate(this.OnEndGetPersonenkonten);
            }
            if ((this.onGetPersonenkontenCompletedDelegate == null)) {
                this.onGetPersonenkontenCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnGetPersonenkontenCompleted);
            }
            base.InvokeAsync(this.onBeginGetPersonenkontenDelegate, new object[] {
                        mandantId,
                        loadDebitoren}, this.onEndGetPersonenkontenDelegate, this.onGetPersonenkontenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call keyed only by the mandant id; it returns the box as delivered by the
        /// service.
        /// </summary>
        public Vallalia.Data.TransportBox GetSachkontenForSelection(long mandantId) {
            return base.Channel.GetSachkontenForSelection(mandantId);
        }
        
        /// <summary>
        /// Begin half of the same call. Its IAsyncResult has to be completed by the matching End
        /// call on this client to get the box or the error.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public global::System.IAsyncResult BeginGetSachkontenForSelection(long mandantId, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSachkontenForSelection(mandantId, callback, asyncState);
        }
    }
}
