/*
 * Forwards one group of service operations to a remote service contract through the client's
 * channel. The operations cover cost centres, cost objects, their groups, text blocks and account
 * charts, and each comes in up to three forms: a blocking call, a Begin/End pair, and an
 * event-based XAsync method with an XCompleted event. An XAsync call lazily creates three
 * delegates that it stores in per-operation fields on the client, packs its arguments into an
 * object array and hands everything to ClientBase.InvokeAsync. The base class then calls OnBeginX
 * to unpack the array and start the Begin call. When the reply arrives it calls OnEndX to collect
 * the result, and it posts OnXCompleted to the captured synchronization context, which raises the
 * event.
 */
namespace Vallalia.Data.Online.WebFibu {
    using System;
    using System.Web.Services;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using Vallalia.Data.Stammdaten;
    using Vallalia.BusinessObjects;
    using Vallalia.WebClientLib;
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>, Vallalia.Data.Online.WebFibu.IFibuService, IOnlineService {
        
        /// <summary>
        /// Called by InvokeAsync with the argument array built in GetKontenplaeneAsync. It turns
        /// that array back into a typed Begin call, passing on the callback and state that the base
        /// class needs to track the operation.
        /// </summary>
        private System.IAsyncResult OnBeginGetKontenplaene(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The cast to a nullable long also accepts a null array slot. For example,
            // GetKontenplaeneAsync(null) stores null at index 0, and this line yields a mandantId
            // with no value instead of throwing.
            System.Nullable<long> mandantId = ((System.Nullable<long>)(inValues[0]));
            return this.BeginGetKontenplaene(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Runs after the channel reports completion. Any exception thrown by EndGetKontenplaene,
        /// such as a service fault or a timeout, is caught by the base class and reported as Error
        /// in the completion args rather than thrown to the caller.
        /// </summary>
        private object[] OnEndGetKontenplaene(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetKontenplaene(result);
            // InvokeAsync expects the results as an object array, so the single return value is
            // wrapped here. The completed-event args later read it back from index 0 of e.Results.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Posted by InvokeAsync through the synchronization context captured when
        /// GetKontenplaeneAsync was called, so in a UI program subscribers run on the thread that
        /// started the call.
        /// </summary>
        private void OnGetKontenplaeneCompleted(object state) {
            // With no subscriber the result and any error are dropped without notice, so a caller
            // that needs the outcome must attach its handler before the call completes.
            if ((this.GetKontenplaeneCompleted != null)) {
                // The state object passed to a SendOrPostCallback by InvokeAsync is always its
                // InvokeAsyncCompletedEventArgs, so this cast holds for every call routed through
                // GetKontenplaeneAsync.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Results, Error, Cancelled and UserState are copied unchanged into the typed args
                // that subscribers receive.
                this.GetKontenplaeneCompleted(this, new GetKontenplaeneCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with no user state. Completions of overlapping calls then cannot be
        /// told apart by UserState.
        /// </summary>
        public void GetKontenplaeneAsync(System.Nullable<long> mandantId) {
            this.GetKontenplaeneAsync(mandantId, null);
        }
        
        /// <summary>
        /// Starts the event-based form of GetKontenplaene and returns at once. The outcome arrives
        /// only through the GetKontenplaeneCompleted event, and userState is handed back unchanged
        /// as e.UserState.
        /// </summary>
        public void GetKontenplaeneAsync(System.Nullable<long> mandantId, object userState) {
            // The three delegates are built on first use and kept in fields, so later calls on the
            // same client reuse the same instances instead of allocating new ones.
            if ((this.onBeginGetKontenplaeneDelegate == null)) {
                this.onBeginGetKontenplaeneDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKontenplaene);
            }
            if ((this.onEndGetKontenplaeneDelegate == null)) {
                this.onEndGetKontenplaeneDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKontenplaene);
            }
            // This callback is what InvokeAsync posts to the captured context once the End step
            // has produced results or an error.
            if ((this.onGetKontenplaeneCompletedDelegate == null)) {
                this.onGetKontenplaeneCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKontenplaeneCompleted);
            }
            // The order of elements in this array must match the indexes read in
            // OnBeginGetKontenplaene. Only one value is passed here, at index 0.
            base.InvokeAsync(this.onBeginGetKontenplaeneDelegate, new object[] {
                        mandantId}, this.onEndGetKontenplaeneDelegate, this.onGetKontenplaeneCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that returns only when the service replies. It goes through base.Channel,
        /// which opens the channel on first use, and communication failures surface here as
        /// exceptions.
        /// </summary>
        public Vallalia.Data.TransportBox GetTextbausteineArchiv(Vallalia.ArchivKennzeichnen archivKz) {
            return base.Channel.GetTextbausteineArchiv(archivKz);
        }
        
        /// <summary>
        /// The Advanced setting hides the Begin/End methods from default IntelliSense lists. They
        /// remain public and are also the path used internally by the event-based form.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetTextbausteineArchiv(Vallalia.ArchivKennzeichnen archivKz, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTextbausteineArchiv(archivKz, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult returned by the matching BeginGetTextbausteineArchiv
        /// call. It blocks if the reply has not yet arrived.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetTextbausteineArchiv(System.IAsyncResult result) {
            return base.Channel.EndGetTextbausteineArchiv(result);
        }
        
        /// <summary>
        /// Unpacks the archive flag stored by GetTextbausteineArchivAsync and starts the Begin call
        /// with the callback and state supplied by InvokeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetTextbausteineArchiv(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxes the enum value stored at index 0 and expects exactly that enum type in this
            // slot.
            Vallalia.ArchivKennzeichnen archivKz = ((Vallalia.ArchivKennzeichnen)(inValues[0]));
            return this.BeginGetTextbausteineArchiv(archivKz, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the service result in a one-element array so the completed-event args can read it
        /// back from index 0.
        /// </summary>
        private object[] OnEndGetTextbausteineArchiv(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetTextbausteineArchiv(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetTextbausteineArchivCompleted on the captured context, and only if someone has
        /// subscribed.
        /// </summary>
        private void OnGetTextbausteineArchivCompleted(object state) {
            if ((this.GetTextbausteineArchivCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetTextbausteineArchivCompleted(this, new GetTextbausteineArchivCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state, so e.UserState is null in the completion event.
        /// </summary>
        public void GetTextbausteineArchivAsync(Vallalia.ArchivKennzeichnen archivKz) {
            this.GetTextbausteineArchivAsync(archivKz, null);
        }
        
        /// <summary>
        /// Same lazy setup as the other XAsync methods, using the three TextbausteineArchiv
        /// delegate fields.
        /// </summary>
        public void GetTextbausteineArchivAsync(Vallalia.ArchivKennzeichnen archivKz, object userState) {
            if ((this.onBeginGetTextbausteineArchivDelegate == null)) {
                this.onBeginGetTextbausteineArchivDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetTextbausteineArchiv);
            }
            if ((this.onEndGetTextbausteineArchivDelegate == null)) {
                this.onEndGetTextbausteineArchivDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetTextbausteineArchiv);
            }
            if ((this.onGetTextbausteineArchivCompletedDelegate == null)) {
                this.onGetTextbausteineArchivCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTextbausteineArchivCompleted);
            }
            // The single archivKz argument travels in slot 0 of this array to
            // OnBeginGetTextbausteineArchiv.
            base.InvokeAsync(this.onBeginGetTextbausteineArchivDelegate, new object[] {
                        archivKz}, this.onEndGetTextbausteineArchivDelegate, this.onGetTextbausteineArchivCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that passes both the mandant id and the archive flag to the service, and
        /// returns the service's TransportBox.
        /// </summary>
        public Vallalia.Data.TransportBox GetTextbausteineMandant(long mandantId, bool includeArchiv) {
            return base.Channel.GetTextbausteineMandant(mandantId, includeArchiv);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetTextbausteineMandant(long mandantId, bool includeArchiv, System.AsyncCallback callback, object asyncState) {
            // Starts the call without blocking. The result is later fetched with
            // EndGetTextbausteineMandant using the IAsyncResult returned here.
            return base.Channel.BeginGetTextbausteineMandant(mandantId, includeArchiv, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetTextbausteineMandant(System.IAsyncResult result) {
            return base.Channel.EndGetTextbausteineMandant(result);
        }
        
        /// <summary>
        /// Reads two values from the array built in GetTextbausteineMandantAsync. Index 0 is the id
        /// and index 1 is the flag.
        /// </summary>
        private System.IAsyncResult OnBeginGetTextbausteineMandant(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            // A boxed bool must sit at index 1. Swapping the two entries in the array would make
            // the unboxing cast throw at run time.
            bool includeArchiv = ((bool)(inValues[1]));
            // The arguments are passed on in the same order as the service signature expects.
            return this.BeginGetTextbausteineMandant(mandantId, includeArchiv, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the TransportBox once the reply has arrived and wraps it in a one-element
        /// array.
        /// </summary>
        private object[] OnEndGetTextbausteineMandant(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetTextbausteineMandant(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the completion to GetTextbausteineMandantCompleted subscribers on the captured
        /// context.
        /// </summary>
        private void OnGetTextbausteineMandantCompleted(object state) {
            if ((this.GetTextbausteineMandantCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetTextbausteineMandantCompleted(this, new GetTextbausteineMandantCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with no user state, forwarding the same two arguments.
        /// </summary>
        public void GetTextbausteineMandantAsync(long mandantId, bool includeArchiv) {
            this.GetTextbausteineMandantAsync(mandantId, includeArchiv, null);
        }
        
        /// <summary>
        /// Event-based form of GetTextbausteineMandant. It returns immediately, and the outcome
        /// comes through GetTextbausteineMandantCompleted.
        /// </summary>
        public void GetTextbausteineMandantAsync(long mandantId, bool includeArchiv, object userState) {
            if ((this.onBeginGetTextbausteineMandantDelegate == null)) {
                this.onBeginGetTextbausteineMandantDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetTextbausteineMandant);
            }
            if ((this.onEndGetTextbausteineMandantDelegate == null)) {
                this.onEndGetTextbausteineMandantDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetTextbausteineMandant);
            }
            if ((this.onGetTextbausteineMandantCompletedDelegate == null)) {
                this.onGetTextbausteineMandantCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTextbausteineMandantCompleted);
            }
            // The array order here defines the indexes read back in
            // OnBeginGetTextbausteineMandant, so both places must change together.
            base.InvokeAsync(this.onBeginGetTextbausteineMandantDelegate, new object[] {
                        mandantId,
                        includeArchiv}, this.onEndGetTextbausteineMandantDelegate, this.onGetTextbausteineMandantCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking existence check. It returns the service's true or false for the number within
        /// the given mandant.
        /// </summary>
        public bool ExistsKostenstellenNumber(long mandantId, long number) {
            return base.Channel.ExistsKostenstellenNumber(mandantId, number);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExistsKostenstellenNumber(long mandantId, long number, System.AsyncCallback callback, object asyncState) {
            // Begin half of the existence check. The bool answer is only available through
            // EndExistsKostenstellenNumber.
            return base.Channel.BeginExistsKostenstellenNumber(mandantId, number, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the service's bool answer for the matching Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndExistsKostenstellenNumber(System.IAsyncResult result) {
            return base.Channel.EndExistsKostenstellenNumber(result);
        }
        
        /// <summary>
        /// Both values are longs, so swapping the two indexes would not throw. It would silently
        /// ask about the wrong number in the wrong mandant.
        /// </summary>
        private System.IAsyncResult OnBeginExistsKostenstellenNumber(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            // For example, ExistsKostenstellenNumberAsync(5, 120) stores {5, 120}, so mandantId is
            // 5 and number is 120 here.
            long number = ((long)(inValues[1]));
            return this.BeginExistsKostenstellenNumber(mandantId, number, callback, asyncState);
        }
        
        /// <summary>
        /// The bool result is boxed into the results array. The typed completed-event args read it
        /// back from index 0.
        /// </summary>
        private object[] OnEndExistsKostenstellenNumber(System.IAsyncResult result) {
            bool retVal = this.EndExistsKostenstellenNumber(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises ExistsKostenstellenNumberCompleted only when a handler is attached. Without one,
        /// the answer is discarded.
        /// </summary>
        private void OnExistsKostenstellenNumberCompleted(object state) {
            if ((this.ExistsKostenstellenNumberCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ExistsKostenstellenNumberCompleted(this, new ExistsKostenstellenNumberCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void ExistsKostenstellenNumberAsync(long mandantId, long number) {
            this.ExistsKostenstellenNumberAsync(mandantId, number, null);
        }
        
        /// <summary>
        /// Lazily creates the three ExistsKostenstellenNumber delegates, then starts the call
        /// through InvokeAsync.
        /// </summary>
        public void ExistsKostenstellenNumberAsync(long mandantId, long number, object userState) {
            if ((this.onBeginExistsKostenstellenNumberDelegate == null)) {
                this.onBeginExistsKostenstellenNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginExistsKostenstellenNumber);
            }
            if ((this.onEndExistsKostenstellenNumberDelegate == null)) {
                this.onEndExistsKostenstellenNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndExistsKostenstellenNumber);
            }
            if ((this.onExistsKostenstellenNumberCompletedDelegate == null)) {
                this.onExistsKostenstellenNumberCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExistsKostenstellenNumberCompleted);
            }
            // Builds the argument array that OnBeginExistsKostenstellenNumber reads at indexes 0
            // and 1.
            base.InvokeAsync(this.onBeginExistsKostenstellenNumberDelegate, new object[] {
                        mandantId,
                        number}, this.onEndExistsKostenstellenNumberDelegate, this.onExistsKostenstellenNumberCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking existence check for a cost-object number, following the same pattern as
        /// ExistsKostenstellenNumber.
        /// </summary>
        public bool ExistsKostentraegerNumber(long mandantId, long number) {
            return base.Channel.ExistsKostentraegerNumber(mandantId, number);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExistsKostentraegerNumber(long mandantId, long number, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExistsKostentraegerNumber(mandantId, number, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndExistsKostentraegerNumber(System.IAsyncResult result) {
            return base.Channel.EndExistsKostentraegerNumber(result);
        }
        
        /// <summary>
        /// The index order must match the array built in ExistsKostentraegerNumberAsync. Mixing up
        /// the two longs would not be caught at run time.
        /// </summary>
        private System.IAsyncResult OnBeginExistsKostentraegerNumber(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long number = ((long)(inValues[1]));
            return this.BeginExistsKostentraegerNumber(mandantId, number, callback, asyncState);
        }
        
        private object[] OnEndExistsKostentraegerNumber(System.IAsyncResult result) {
            bool retVal = this.EndExistsKostentraegerNumber(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises ExistsKostentraegerNumberCompleted with the boxed bool result, or with the error
        /// from the End step.
        /// </summary>
        private void OnExistsKostentraegerNumberCompleted(object state) {
            if ((this.ExistsKostentraegerNumberCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ExistsKostentraegerNumberCompleted(this, new ExistsKostentraegerNumberCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ExistsKostentraegerNumberAsync(long mandantId, long number) {
            this.ExistsKostentraegerNumberAsync(mandantId, number, null);
        }
        
        /// <summary>
        /// Same lazy delegate setup and InvokeAsync call as the other XAsync methods, here for the
        /// cost-object existence check.
        /// </summary>
        public void ExistsKostentraegerNumberAsync(long mandantId, long number, object userState) {
            if ((this.onBeginExistsKostentraegerNumberDelegate == null)) {
                this.onBeginExistsKostentraegerNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginExistsKostentraegerNumber);
            }
            if ((this.onEndExistsKostentraegerNumberDelegate == null)) {
                this.onEndExistsKostentraegerNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndExistsKostentraegerNumber);
            }
            if ((this.onExistsKostentraegerNumberCompletedDelegate == null)) {
                this.onExistsKostentraegerNumberCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExistsKostentraegerNumberCompleted);
            }
            base.InvokeAsync(this.onBeginExistsKostentraegerNumberDelegate, new object[] {
                        mandantId,
                        number}, this.onEndExistsKostentraegerNumberDelegate, this.onExistsKostentraegerNumberCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking fetch of one record by id. The record comes back inside a TransportBox.
        /// </summary>
        public Vallalia.Data.TransportBox GetKostenstelle(long id) {
            return base.Channel.GetKostenstelle(id);
        }
        
        /// <summary>
        /// Begin half of GetKostenstelle. The IAsyncResult returned must later be passed to
        /// EndGetKostenstelle.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKostenstelle(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKostenstelle(id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetKostenstelle(System.IAsyncResult result) {
            return base.Channel.EndGetKostenstelle(result);
        }
        
        /// <summary>
        /// Unboxes the id stored by GetKostenstelleAsync at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetKostenstelle(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long id = ((long)(inValues[0]));
            return this.BeginGetKostenstelle(id, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the fetched TransportBox for the results array of InvokeAsync.
        /// </summary>
        private object[] OnEndGetKostenstelle(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetKostenstelle(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetKostenstelleCompleted on the captured context, with e.Results holding the
        /// fetched box at index 0.
        /// </summary>
        private void OnGetKostenstelleCompleted(object state) {
            if ((this.GetKostenstelleCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKostenstelleCompleted(this, new GetKostenstelleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKostenstelleAsync(long id) {
            this.GetKostenstelleAsync(id, null);
        }
        
        /// <summary>
        /// Starts the fetch without blocking, and passes userState through so the completion can be
        /// matched to this call.
        /// </summary>
        public void GetKostenstelleAsync(long id, object userState) {
            if ((this.onBeginGetKostenstelleDelegate == null)) {
                this.onBeginGetKostenstelleDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKostenstelle);
            }
            if ((this.onEndGetKostenstelleDelegate == null)) {
                this.onEndGetKostenstelleDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKostenstelle);
            }
            if ((this.onGetKostenstelleCompletedDelegate == null)) {
                this.onGetKostenstelleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKostenstelleCompleted);
            }
            base.InvokeAsync(this.onBeginGetKostenstelleDelegate, new object[] {
                        id}, this.onEndGetKostenstelleDelegate, this.onGetKostenstelleCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the given TransportBox to the service and returns the TransportBox the service
        /// replies with. The two are separate objects as far as this call is concerned.
        /// </summary>
        public Vallalia.Data.TransportBox SaveKostenstelle(Vallalia.Data.TransportBox kostenstelle) {
            return base.Channel.SaveKostenstelle(kostenstelle);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKostenstelle(Vallalia.Data.TransportBox kostenstelle, System.AsyncCallback callback, object asyncState) {
            // Begin half of the save. The reply box is obtained only through EndSaveKostenstelle.
            return base.Channel.BeginSaveKostenstelle(kostenstelle, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndSaveKostenstelle(System.IAsyncResult result) {
            return base.Channel.EndSaveKostenstelle(result);
        }
        
        /// <summary>
        /// Casts slot 0 back to TransportBox. A null box passes this cast and is forwarded to the
        /// service as is.
        /// </summary>
        private System.IAsyncResult OnBeginSaveKostenstelle(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox kostenstelle = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginSaveKostenstelle(kostenstelle, callback, asyncState);
        }
        
        /// <summary>
        /// Holds the box returned by the service as the only result of the asynchronous save.
        /// </summary>
        private object[] OnEndSaveKostenstelle(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndSaveKostenstelle(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SaveKostenstelleCompleted. Subscribers should check e.Error, because a failed
        /// save arrives here rather than as a thrown exception.
        /// </summary>
        private void OnSaveKostenstelleCompleted(object state) {
            if ((this.SaveKostenstelleCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKostenstelleCompleted(this, new SaveKostenstelleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with no user state, forwarding the box to be saved.
        /// </summary>
        public void SaveKostenstelleAsync(Vallalia.Data.TransportBox kostenstelle) {
            this.SaveKostenstelleAsync(kostenstelle, null);
        }
        
        /// <summary>
        /// Event-based save. It returns before the service has processed the box.
        /// </summary>
        public void SaveKostenstelleAsync(Vallalia.Data.TransportBox kostenstelle, object userState) {
            if ((this.onBeginSaveKostenstelleDelegate == null)) {
                this.onBeginSaveKostenstelleDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveKostenstelle);
            }
            if ((this.onEndSaveKostenstelleDelegate == null)) {
                this.onEndSaveKostenstelleDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveKostenstelle);
            }
            if ((this.onSaveKostenstelleCompletedDelegate == null)) {
                this.onSaveKostenstelleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKostenstelleCompleted);
            }
            base.InvokeAsync(this.onBeginSaveKostenstelleDelegate, new object[] {
                        kostenstelle}, this.onEndSaveKostenstelleDelegate, this.onSaveKostenstelleCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking fetch of all cost-centre records for one mandant, returned in a single
        /// TransportBox.
        /// </summary>
        public Vallalia.Data.TransportBox GetKostenstellen(long mandantId) {
            return base.Channel.GetKostenstellen(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKostenstellen(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKostenstellen(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetKostenstellen(System.IAsyncResult result) {
            return base.Channel.EndGetKostenstellen(result);
        }
        
        /// <summary>
        /// Unboxes the mandant id from slot 0, as stored by GetKostenstellenAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetKostenstellen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginGetKostenstellen(mandantId, callback, asyncState);
        }
        
        private object[] OnEndGetKostenstellen(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetKostenstellen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the list result to GetKostenstellenCompleted subscribers on the captured
        /// context.
        /// </summary>
        private void OnGetKostenstellenCompleted(object state) {
            if ((this.GetKostenstellenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKostenstellenCompleted(this, new GetKostenstellenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKostenstellenAsync(long mandantId) {
            this.GetKostenstellenAsync(mandantId, null);
        }
        
        /// <summary>
        /// Lazy delegate setup, then InvokeAsync with a one-element argument array holding the
        /// mandant id.
        /// </summary>
        public void GetKostenstellenAsync(long mandantId, object userState) {
            if ((this.onBeginGetKostenstellenDelegate == null)) {
                this.onBeginGetKostenstellenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKostenstellen);
            }
            if ((this.onEndGetKostenstellenDelegate == null)) {
                this.onEndGetKostenstellenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKostenstellen);
            }
            if ((this.onGetKostenstellenCompletedDelegate == null)) {
                this.onGetKostenstellenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKostenstellenCompleted);
            }
            base.InvokeAsync(this.onBeginGetKostenstellenDelegate, new object[] {
                        mandantId}, this.onEndGetKostenstellenDelegate, this.onGetKostenstellenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking fetch of all cost-object records for one mandant.
        /// </summary>
        public Vallalia.Data.TransportBox GetKostentraegers(long mandantId) {
            return base.Channel.GetKostentraegers(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKostentraegers(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKostentraegers(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetKostentraegers(System.IAsyncResult result) {
            return base.Channel.EndGetKostentraegers(result);
        }
        
        /// <summary>
        /// Reads the single mandant id packed by GetKostentraegersAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetKostentraegers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginGetKostentraegers(mandantId, callback, asyncState);
        }
        
        private object[] OnEndGetKostentraegers(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetKostentraegers(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetKostentraegersCompleted, but only when a handler is attached.
        /// </summary>
        private void OnGetKostentraegersCompleted(object state) {
            if ((this.GetKostentraegersCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKostentraegersCompleted(this, new GetKostentraegersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKostentraegersAsync(long mandantId) {
            this.GetKostentraegersAsync(mandantId, null);
        }
        
        /// <summary>
        /// Event-based form of GetKostentraegers, using its own three delegate fields.
        /// </summary>
        public void GetKostentraegersAsync(long mandantId, object userState) {
            if ((this.onBeginGetKostentraegersDelegate == null)) {
                this.onBeginGetKostentraegersDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKostentraegers);
            }
            if ((this.onEndGetKostentraegersDelegate == null)) {
                this.onEndGetKostentraegersDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKostentraegers);
            }
            if ((this.onGetKostentraegersCompletedDelegate == null)) {
                this.onGetKostentraegersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKostentraegersCompleted);
            }
            base.InvokeAsync(this.onBeginGetKostentraegersDelegate, new object[] {
                        mandantId}, this.onEndGetKostentraegersDelegate, this.onGetKostentraegersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking existence check for a cost-centre group number within a mandant.
        /// </summary>
        public bool ExistsKostenstellengruppeNumber(long mandantId, long number) {
            return base.Channel.ExistsKostenstellengruppeNumber(mandantId, number);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExistsKostenstellengruppeNumber(long mandantId, long number, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExistsKostenstellengruppeNumber(mandantId, number, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndExistsKostenstellengruppeNumber(System.IAsyncResult result) {
            return base.Channel.EndExistsKostenstellengruppeNumber(result);
        }
        
        /// <summary>
        /// Index 0 is the mandant id and index 1 is the number, matching the array built in
        /// ExistsKostenstellengruppeNumberAsync.
        /// </summary>
        private System.IAsyncResult OnBeginExistsKostenstellengruppeNumber(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long number = ((long)(inValues[1]));
            return this.BeginExistsKostenstellengruppeNumber(mandantId, number, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the bool answer into a one-element results array.
        /// </summary>
        private object[] OnEndExistsKostenstellengruppeNumber(System.IAsyncResult result) {
            bool retVal = this.EndExistsKostenstellengruppeNumber(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises ExistsKostenstellengruppeNumberCompleted with the boxed answer, or with the error
        /// from the End step.
        /// </summary>
        private void OnExistsKostenstellengruppeNumberCompleted(object state) {
            if ((this.ExistsKostenstellengruppeNumberCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ExistsKostenstellengruppeNumberCompleted(this, new ExistsKostenstellengruppeNumberCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ExistsKostenstellengruppeNumberAsync(long mandantId, long number) {
            this.ExistsKostenstellengruppeNumberAsync(mandantId, number, null);
        }
        
        /// <summary>
        /// Same lazy setup and two-argument packing as the other existence checks.
        /// </summary>
        public void ExistsKostenstellengruppeNumberAsync(long mandantId, long number, object userState) {
            if ((this.onBeginExistsKostenstellengruppeNumberDelegate == null)) {
                this.onBeginExistsKostenstellengruppeNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginExistsKostenstellengruppeNumber);
            }
            if ((this.onEndExistsKostenstellengruppeNumberDelegate == null)) {
                this.onEndExistsKostenstellengruppeNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndExistsKostenstellengruppeNumber);
            }
            if ((this.onExistsKostenstellengruppeNumberCompletedDelegate == null)) {
                this.onExistsKostenstellengruppeNumberCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExistsKostenstellengruppeNumberCompleted);
            }
            base.InvokeAsync(this.onBeginExistsKostenstellengruppeNumberDelegate, new object[] {
                        mandantId,
                        number}, this.onEndExistsKostenstellengruppeNumberDelegate, this.onExistsKostenstellengruppeNumberCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking existence check for a cost-object group number within a mandant.
        /// </summary>
        public bool ExistsKostentraegergruppeNumber(long mandantId, long number) {
            return base.Channel.ExistsKostentraegergruppeNumber(mandantId, number);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExistsKostentraegergruppeNumber(long mandantId, long number, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExistsKostentraegergruppeNumber(mandantId, number, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndExistsKostentraegergruppeNumber(System.IAsyncResult result) {
            return base.Channel.EndExistsKostentraegergruppeNumber(result);
        }
        
        /// <summary>
        /// The two longs must be read in the order they were packed by
        /// ExistsKostentraegergruppeNumberAsync.
        /// </summary>
        private System.IAsyncResult OnBeginExistsKostentraegergruppeNumber(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long number = ((long)(inValues[1]));
            return this.BeginExistsKostentraegergruppeNumber(mandantId, number, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the bool answer for the results array of InvokeAsync.
        /// </summary>
        private object[] OnEndExistsKostentraegergruppeNumber(System.IAsyncResult result) {
            bool retVal = this.EndExistsKostentraegergruppeNumber(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the completion to ExistsKostentraegergruppeNumberCompleted subscribers, if
        /// there are any.
        /// </summary>
        private void OnExistsKostentraegergruppeNumberCompleted(object state) {
            if ((this.ExistsKostentraegergruppeNumberCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ExistsKostentraegergruppeNumberCompleted(this, new ExistsKostentraegergruppeNumberCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ExistsKostentraegergruppeNumberAsync(long mandantId, long number) {
            this.ExistsKostentraegergruppeNumberAsync(mandantId, number, null);
        }
        
        /// <summary>
        /// Lazily creates the delegates, then starts the call with mandantId at index 0 and number
        /// at index 1.
        /// </summary>
        public void ExistsKostentraegergruppeNumberAsync(long mandantId, long number, object userState) {
            if ((this.onBeginExistsKostentraegergruppeNumberDelegate == null)) {
                this.onBeginExistsKostentraegergruppeNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginExistsKostentraegergruppeNumber);
            }
            if ((this.onEndExistsKostentraegergruppeNumberDelegate == null)) {
                this.onEndExistsKostentraegergruppeNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndExistsKostentraegergruppeNumber);
            }
            if ((this.onExistsKostentraegergruppeNumberCompletedDelegate == null)) {
                this.onExistsKostentraegergruppeNumberCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExistsKostentraegergruppeNumberCompleted);
            }
            base.InvokeAsync(this.onBeginExistsKostentraegergruppeNumberDelegate, new object[] {
                        mandantId,
                        number}, this.onEndExistsKostentraegergruppeNumberDelegate, this.onExistsKostentraegergruppeNumberCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking fetch of one cost-centre group by id, returned in a TransportBox.
        /// </summary>
        public Vallalia.Data.TransportBox GetKostenstellengruppe(long id) {
            return base.Channel.GetKostenstellengruppe(id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKostenstellengruppe(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKostenstellengruppe(id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndGetKostenstellengruppe(System.IAsyncResult result) {
            return base.Channel.EndGetKostenstellengruppe(result);
        }
        
        /// <summary>
        /// Unboxes the group id from slot 0 and starts the Begin call with the callback and state
        /// supplied by InvokeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetKostenstellengruppe(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long id = ((long)(inValues[0]));
            return this.BeginGetKostenstellengruppe(id, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the group's TransportBox once the reply arrives and wraps it as the single
        /// result at index 0.
        /// </summary>
        private object[] OnEndGetKostenstellengruppe(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndGetKostenstellengruppe(result);
            return new object[] {
                    retVal};
        }
    }
}
