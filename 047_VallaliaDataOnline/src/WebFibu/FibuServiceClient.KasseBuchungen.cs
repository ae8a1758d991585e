/*
 * Client-side proxy methods for the IFibuService contract that forward the LoadKommentarObject
 * operation and the Kasse operations over a System.ServiceModel channel. Most operations come in
 * three forms: a blocking call on base.Channel, a Begin/End pair in the IAsyncResult pattern, and
 * an XxxAsync method built on ClientBase.InvokeAsync. In the XxxAsync path, the arguments are
 * packed into an object array. OnBeginXxx unpacks them by position and calls BeginXxx, OnEndXxx
 * wraps the TransportBox reply into a one-element array, and OnXxxCompleted raises the
 * XxxCompleted event with that array, any error, the cancel flag and the caller's userState. The
 * three delegate fields per operation are created on the first XxxAsync call and reused on every
 * later call on the same client instance.
 */
namespace Vallalia.Data.Online.WebFibu {
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {

        /// <summary>
        /// Starts the call on the channel and returns without waiting. The reply has to be
        /// collected by passing the returned IAsyncResult to EndLoadKommentarObject, either inside
        /// callback or later. The attribute only hides the member from default IntelliSense lists
        /// and has no effect at run time.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKommentarObject(Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKommentarObject(zuordnung, zuordnungObjektId, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the call behind result and returns the TransportBox reply. A fault sent back
        /// by the service is thrown here, not from the Begin call, so exception handling belongs
        /// around this call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKommentarObject(System.IAsyncResult result) {
            return base.Channel.EndLoadKommentarObject(result);
        }
        
        /// <summary>
        /// Matches the BeginOperationDelegate signature that InvokeAsync expects. It reads the
        /// arguments back by position, so index 0 must hold zuordnung and index 1
        /// zuordnungObjektId, exactly as LoadKommentarObjectAsync packs them.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKommentarObject(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung = ((Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung)(inValues[0]));
            // Unboxing with (long) succeeds only for a boxed long. If the packing side ever stored
            // an int here, this cast would throw InvalidCastException.
            long zuordnungObjektId = ((long)(inValues[1]));
            return this.BeginLoadKommentarObject(zuordnung, zuordnungObjektId, callback, asyncState);
        }
        
        /// <summary>
        /// Matches EndOperationDelegate. InvokeAsync calls it once the channel reports completion,
        /// and the returned one-element array becomes e.Results. If EndLoadKommentarObject throws,
        /// InvokeAsync records the exception as e.Error instead of a result.
        /// </summary>
        private object[] OnEndLoadKommentarObject(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKommentarObject(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs as the SendOrPostCallback that InvokeAsync posts through the synchronization
        /// context captured when the call started. A caller on a UI thread therefore receives the
        /// event on that thread.
        /// </summary>
        private void OnLoadKommentarObjectCompleted(object state) {
            // With no subscriber attached, the finished call is dropped silently, including any
            // error it carried.
            if ((this.LoadKommentarObjectCompleted != null)) {
                // state is the InvokeAsyncCompletedEventArgs that InvokeAsync builds; its Results,
                // Error, Cancelled and UserState are copied into the typed event args.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKommentarObjectCompleted(this, new LoadKommentarObjectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Uses null as userState, so handlers cannot tell overlapping LoadKommentarObject calls
        /// apart through e.UserState.
        /// </summary>
        public void LoadKommentarObjectAsync(Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId) {
            this.LoadKommentarObjectAsync(zuordnung, zuordnungObjektId, null);
        }
        
        /// <summary>
        /// Event-based entry point: it returns immediately and reports only through
        /// LoadKommentarObjectCompleted, never through a return value or a thrown fault.
        /// </summary>
        public void LoadKommentarObjectAsync(Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId, object userState) {
            // The three delegates are created on the first call and kept in fields, so later calls
            // only allocate the argument array.
            if ((this.onBeginLoadKommentarObjectDelegate == null)) {
                this.onBeginLoadKommentarObjectDelegate = new BeginOperationDelegate(this.OnBeginLoadKommentarObject);
            }
            if ((this.onEndLoadKommentarObjectDelegate == null)) {
                this.onEndLoadKommentarObjectDelegate = new EndOperationDelegate(this.OnEndLoadKommentarObject);
            }
            if ((this.onLoadKommentarObjectCompletedDelegate == null)) {
                this.onLoadKommentarObjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKommentarObjectCompleted);
            }
            // The order of this array fixes the indices read in OnBeginLoadKommentarObject. For
            // example, zuordnungObjektId 42 is stored at inValues[1] and read back from there.
            // userState passes untouched into the completed event args.
            base.InvokeAsync(this.onBeginLoadKommentarObjectDelegate, new object[] {
                        zuordnung,
                        zuordnungObjektId}, this.onEndLoadKommentarObjectDelegate, this.onLoadKommentarObjectCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call: the calling thread waits until the service answers with a TransportBox or
        /// the channel throws.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKasseEinstellungen(long mandantId, long kontoId) {
            return base.Channel.LoadKasseEinstellungen(mandantId, kontoId);
        }
        
        /// <summary>
        /// Begin half of the IAsyncResult pair. The IAsyncResult it returns is the only handle
        /// EndLoadKasseEinstellungen accepts for this call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKasseEinstellungen(long mandantId, long kontoId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKasseEinstellungen(mandantId, kontoId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the reply of the call started by BeginLoadKasseEinstellungen; a fault from that
        /// call is raised here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKasseEinstellungen(System.IAsyncResult result) {
            return base.Channel.EndLoadKasseEinstellungen(result);
        }
        
        /// <summary>
        /// Reads two longs by position. Because both have the same type, swapping mandantId and
        /// kontoId in LoadKasseEinstellungenAsync would cause no cast error but would send the
        /// values exchanged. For mandantId 3 and kontoId 1200, inValues is [3, 1200], so 3 goes out
        /// as mandantId.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKasseEinstellungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            return this.BeginLoadKasseEinstellungen(mandantId, kontoId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single TransportBox reply so that InvokeAsync can carry it as the Results
        /// array.
        /// </summary>
        private object[] OnEndLoadKasseEinstellungen(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKasseEinstellungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured synchronization context. If nothing is subscribed to
        /// LoadKasseEinstellungenCompleted, the reply and any error are discarded.
        /// </summary>
        private void OnLoadKasseEinstellungenCompleted(object state) {
            if ((this.LoadKasseEinstellungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKasseEinstellungenCompleted(this, new LoadKasseEinstellungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with a null userState.
        /// </summary>
        public void LoadKasseEinstellungenAsync(long mandantId, long kontoId) {
            this.LoadKasseEinstellungenAsync(mandantId, kontoId, null);
        }
        
        /// <summary>
        /// Non-blocking form of LoadKasseEinstellungen; the outcome, including errors, arrives only
        /// in LoadKasseEinstellungenCompleted.
        /// </summary>
        public void LoadKasseEinstellungenAsync(long mandantId, long kontoId, object userState) {
            // Created lazily and then reused across calls on this client instance.
            if ((this.onBeginLoadKasseEinstellungenDelegate == null)) {
                this.onBeginLoadKasseEinstellungenDelegate = new BeginOperationDelegate(this.OnBeginLoadKasseEinstellungen);
            }
            if ((this.onEndLoadKasseEinstellungenDelegate == null)) {
                this.onEndLoadKasseEinstellungenDelegate = new EndOperationDelegate(this.OnEndLoadKasseEinstellungen);
            }
            if ((this.onLoadKasseEinstellungenCompletedDelegate == null)) {
                this.onLoadKasseEinstellungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKasseEinstellungenCompleted);
            }
            // mandantId goes to index 0 and kontoId to index 1; OnBeginLoadKasseEinstellungen
            // depends on this order.
            base.InvokeAsync(this.onBeginLoadKasseEinstellungenDelegate, new object[] {
                        mandantId,
                        kontoId}, this.onEndLoadKasseEinstellungenDelegate, this.onLoadKasseEinstellungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking save that sends einstellungen and returns the TransportBox the service answers
        /// with.
        /// </summary>
        public Vallalia.Data.TransportBox SaveKasseEinstellungen(Vallalia.Data.TransportBox einstellungen) {
            return base.Channel.SaveKasseEinstellungen(einstellungen);
        }
        
        /// <summary>
        /// Starts the save without waiting; pair it with EndSaveKasseEinstellungen using the
        /// returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKasseEinstellungen(Vallalia.Data.TransportBox einstellungen, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveKasseEinstellungen(einstellungen, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the save started by BeginSaveKasseEinstellungen and returns the service's
        /// answer or throws its fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndSaveKasseEinstellungen(System.IAsyncResult result) {
            return base.Channel.EndSaveKasseEinstellungen(result);
        }
        
        /// <summary>
        /// The only argument sits at index 0; a cast to TransportBox succeeds for null as well, so
        /// a null einstellungen reaches the channel unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginSaveKasseEinstellungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox einstellungen = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginSaveKasseEinstellungen(einstellungen, callback, asyncState);
        }
        
        /// <summary>
        /// Single-element result array consumed by SaveKasseEinstellungenCompletedEventArgs.
        /// </summary>
        private object[] OnEndSaveKasseEinstellungen(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndSaveKasseEinstellungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the finished save to SaveKasseEinstellungenCompleted when someone is
        /// subscribed; otherwise the outcome is lost.
        /// </summary>
        private void OnSaveKasseEinstellungenCompleted(object state) {
            if ((this.SaveKasseEinstellungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKasseEinstellungenCompleted(this, new SaveKasseEinstellungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void SaveKasseEinstellungenAsync(Vallalia.Data.TransportBox einstellungen) {
            this.SaveKasseEinstellungenAsync(einstellungen, null);
        }
        
        /// <summary>
        /// Starts the save through InvokeAsync and returns at once; the caller must not assume the
        /// save has happened until the completed event fires.
        /// </summary>
        public void SaveKasseEinstellungenAsync(Vallalia.Data.TransportBox einstellungen, object userState) {
            if ((this.onBeginSaveKasseEinstellungenDelegate == null)) {
                this.onBeginSaveKasseEinstellungenDelegate = new BeginOperationDelegate(this.OnBeginSaveKasseEinstellungen);
            }
            if ((this.onEndSaveKasseEinstellungenDelegate == null)) {
                this.onEndSaveKasseEinstellungenDelegate = new EndOperationDelegate(this.OnEndSaveKasseEinstellungen);
            }
            if ((this.onSaveKasseEinstellungenCompletedDelegate == null)) {
                this.onSaveKasseEinstellungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKasseEinstellungenCompleted);
            }
            // A one-element argument array, matching the single index read in
            // OnBeginSaveKasseEinstellungen.
            base.InvokeAsync(this.onBeginSaveKasseEinstellungenDelegate, new object[] {
                        einstellungen}, this.onEndSaveKasseEinstellungenDelegate, this.onSaveKasseEinstellungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking load that takes three long identifiers and returns the service's TransportBox.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKasseZeitraumdaten(long mandantId, long kontoId, long wId) {
            return base.Channel.LoadKasseZeitraumdaten(mandantId, kontoId, wId);
        }
        
        /// <summary>
        /// Starts LoadKasseZeitraumdaten without waiting; the arguments keep the same order as the
        /// blocking call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKasseZeitraumdaten(long mandantId, long kontoId, long wId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKasseZeitraumdaten(mandantId, kontoId, wId, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the TransportBox for the matching Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKasseZeitraumdaten(System.IAsyncResult result) {
            return base.Channel.EndLoadKasseZeitraumdaten(result);
        }
        
        /// <summary>
        /// Three longs are read at indices 0, 1 and 2. Because all three share the same type, only
        /// the packing order in LoadKasseZeitraumdatenAsync keeps mandantId, kontoId and wId from
        /// being mixed up, and a mix-up would not raise an error here.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKasseZeitraumdaten(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            long wId = ((long)(inValues[2]));
            return this.BeginLoadKasseZeitraumdaten(mandantId, kontoId, wId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the reply for InvokeAsync; an exception from EndLoadKasseZeitraumdaten becomes
        /// e.Error instead.
        /// </summary>
        private object[] OnEndLoadKasseZeitraumdaten(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKasseZeitraumdaten(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the outcome to LoadKasseZeitraumdatenCompleted on the synchronization context
        /// captured at start.
        /// </summary>
        private void OnLoadKasseZeitraumdatenCompleted(object state) {
            if ((this.LoadKasseZeitraumdatenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKasseZeitraumdatenCompleted(this, new LoadKasseZeitraumdatenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with a null userState.
        /// </summary>
        public void LoadKasseZeitraumdatenAsync(long mandantId, long kontoId, long wId) {
            this.LoadKasseZeitraumdatenAsync(mandantId, kontoId, wId, null);
        }
        
        /// <summary>
        /// Event-based form of LoadKasseZeitraumdaten.
        /// </summary>
        public void LoadKasseZeitraumdatenAsync(long mandantId, long kontoId, long wId, object userState) {
            // Each delegate is built once per client instance and reused.
            if ((this.onBeginLoadKasseZeitraumdatenDelegate == null)) {
                this.onBeginLoadKasseZeitraumdatenDelegate = new BeginOperationDelegate(this.OnBeginLoadKasseZeitraumdaten);
            }
            if ((this.onEndLoadKasseZeitraumdatenDelegate == null)) {
                this.onEndLoadKasseZeitraumdatenDelegate = new EndOperationDelegate(this.OnEndLoadKasseZeitraumdaten);
            }
            if ((this.onLoadKasseZeitraumdatenCompletedDelegate == null)) {
                this.onLoadKasseZeitraumdatenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKasseZeitraumdatenCompleted);
            }
            // Packed as mandantId, kontoId, wId; for example [3, 1200, 5] is read back as
            // mandantId 3, kontoId 1200 and wId 5.
            base.InvokeAsync(this.onBeginLoadKasseZeitraumdatenDelegate, new object[] {
                        mandantId,
                        kontoId,
                        wId}, this.onEndLoadKasseZeitraumdatenDelegate, this.onLoadKasseZeitraumdatenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking save of zrdata that returns the TransportBox the service sends back.
        /// </summary>
        public Vallalia.Data.TransportBox SaveKasseZeitraumdaten(Vallalia.Data.TransportBox zrdata) {
            return base.Channel.SaveKasseZeitraumdaten(zrdata);
        }
        
        /// <summary>
        /// Starts the save of zrdata without waiting for the service.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKasseZeitraumdaten(Vallalia.Data.TransportBox zrdata, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveKasseZeitraumdaten(zrdata, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the answer to the save started with the given IAsyncResult, or throws the fault
        /// it produced.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndSaveKasseZeitraumdaten(System.IAsyncResult result) {
            return base.Channel.EndSaveKasseZeitraumdaten(result);
        }
        
        /// <summary>
        /// Reads zrdata from index 0, the only slot filled by SaveKasseZeitraumdatenAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSaveKasseZeitraumdaten(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox zrdata = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginSaveKasseZeitraumdaten(zrdata, callback, asyncState);
        }
        
        /// <summary>
        /// Single reply wrapped for the completed event args.
        /// </summary>
        private object[] OnEndSaveKasseZeitraumdaten(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndSaveKasseZeitraumdaten(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Without a subscriber on SaveKasseZeitraumdatenCompleted, success and failure of the save
        /// both go unreported.
        /// </summary>
        private void OnSaveKasseZeitraumdatenCompleted(object state) {
            if ((this.SaveKasseZeitraumdatenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKasseZeitraumdatenCompleted(this, new SaveKasseZeitraumdatenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void SaveKasseZeitraumdatenAsync(Vallalia.Data.TransportBox zrdata) {
            this.SaveKasseZeitraumdatenAsync(zrdata, null);
        }
        
        /// <summary>
        /// Event-based save; it returns before the service has received the data.
        /// </summary>
        public void SaveKasseZeitraumdatenAsync(Vallalia.Data.TransportBox zrdata, object userState) {
            if ((this.onBeginSaveKasseZeitraumdatenDelegate == null)) {
                this.onBeginSaveKasseZeitraumdatenDelegate = new BeginOperationDelegate(this.OnBeginSaveKasseZeitraumdaten);
            }
            if ((this.onEndSaveKasseZeitraumdatenDelegate == null)) {
                this.onEndSaveKasseZeitraumdatenDelegate = new EndOperationDelegate(this.OnEndSaveKasseZeitraumdaten);
            }
            if ((this.onSaveKasseZeitraumdatenCompletedDelegate == null)) {
                this.onSaveKasseZeitraumdatenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKasseZeitraumdatenCompleted);
            }
            // A one-element array holding zrdata at index 0.
            base.InvokeAsync(this.onBeginSaveKasseZeitraumdatenDelegate, new object[] {
                        zrdata}, this.onEndSaveKasseZeitraumdatenDelegate, this.onSaveKasseZeitraumdatenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking load for one mandantId and kontoId over the range from vonDatum to bisDatum.
        /// Both dates are passed to the service as given, without any check on their order.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKasseBuchungen(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum) {
            return base.Channel.LoadKasseBuchungen(mandantId, kontoId, vonDatum, bisDatum);
        }
        
        /// <summary>
        /// Starts LoadKasseBuchungen without waiting; the date range travels with the call
        /// unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKasseBuchungen(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKasseBuchungen(mandantId, kontoId, vonDatum, bisDatum, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the TransportBox for the call started by BeginLoadKasseBuchungen.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKasseBuchungen(System.IAsyncResult result) {
            return base.Channel.EndLoadKasseBuchungen(result);
        }
        
        /// <summary>
        /// Reads four positional values: two longs, then two DateTime values.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKasseBuchungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            // DateTime is a value type, so it was boxed when packed and is unboxed here. Indices 2
            // and 3 must stay vonDatum and bisDatum in that order; swapping them on either side
            // would send the range reversed without any error at this layer.
            System.DateTime vonDatum = ((System.DateTime)(inValues[2]));
            System.DateTime bisDatum = ((System.DateTime)(inValues[3]));
            return this.BeginLoadKasseBuchungen(mandantId, kontoId, vonDatum, bisDatum, callback, asyncState);
        }
        
        /// <summary>
        /// The reply is wrapped as the sole entry of the Results array.
        /// </summary>
        private object[] OnEndLoadKasseBuchungen(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKasseBuchungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadKasseBuchungenCompleted only if a handler is attached.
        /// </summary>
        private void OnLoadKasseBuchungenCompleted(object state) {
            if ((this.LoadKasseBuchungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKasseBuchungenCompleted(this, new LoadKasseBuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with a null userState.
        /// </summary>
        public void LoadKasseBuchungenAsync(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum) {
            this.LoadKasseBuchungenAsync(mandantId, kontoId, vonDatum, bisDatum, null);
        }
        
        /// <summary>
        /// Event-based form of LoadKasseBuchungen that returns immediately.
        /// </summary>
        public void LoadKasseBuchungenAsync(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, object userState) {
            // Lazy one-time creation of the delegates used by InvokeAsync.
            if ((this.onBeginLoadKasseBuchungenDelegate == null)) {
                this.onBeginLoadKasseBuchungenDelegate = new BeginOperationDelegate(this.OnBeginLoadKasseBuchungen);
            }
            if ((this.onEndLoadKasseBuchungenDelegate == null)) {
                this.onEndLoadKasseBuchungenDelegate = new EndOperationDelegate(this.OnEndLoadKasseBuchungen);
            }
            if ((this.onLoadKasseBuchungenCompletedDelegate == null)) {
                this.onLoadKasseBuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKasseBuchungenCompleted);
            }
            // Packing order mandantId, kontoId, vonDatum, bisDatum must mirror the indices read in
            // OnBeginLoadKasseBuchungen.
            base.InvokeAsync(this.onBeginLoadKasseBuchungenDelegate, new object[] {
                        mandantId,
                        kontoId,
                        vonDatum,
                        bisDatum}, this.onEndLoadKasseBuchungenDelegate, this.onLoadKasseBuchungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking load that takes a string fuerTage in place of a date range; the string is sent
        /// as is, without parsing or validation on the client.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKasseBuchungenEx(long mandantId, long kontoId, string fuerTage) {
            return base.Channel.LoadKasseBuchungenEx(mandantId, kontoId, fuerTage);
        }
        
        /// <summary>
        /// Starts LoadKasseBuchungenEx without waiting.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKasseBuchungenEx(long mandantId, long kontoId, string fuerTage, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKasseBuchungenEx(mandantId, kontoId, fuerTage, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the TransportBox for the matching BeginLoadKasseBuchungenEx call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKasseBuchungenEx(System.IAsyncResult result) {
            return base.Channel.EndLoadKasseBuchungenEx(result);
        }
        
        /// <summary>
        /// Reads two longs and then a string. A null fuerTage survives the cast, because casting
        /// null to string succeeds.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKasseBuchungenEx(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            string fuerTage = ((string)(inValues[2]));
            return this.BeginLoadKasseBuchungenEx(mandantId, kontoId, fuerTage, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the reply for InvokeAsync.
        /// </summary>
        private object[] OnEndLoadKasseBuchungenEx(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKasseBuchungenEx(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes the outcome to LoadKasseBuchungenExCompleted when subscribed.
        /// </summary>
        private void OnLoadKasseBuchungenExCompleted(object state) {
            if ((this.LoadKasseBuchungenExCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKasseBuchungenExCompleted(this, new LoadKasseBuchungenExCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void LoadKasseBuchungenExAsync(long mandantId, long kontoId, string fuerTage) {
            this.LoadKasseBuchungenExAsync(mandantId, kontoId, fuerTage, null);
        }
        
        /// <summary>
        /// Event-based form of LoadKasseBuchungenEx.
        /// </summary>
        public void LoadKasseBuchungenExAsync(long mandantId, long kontoId, string fuerTage, object userState) {
            if ((this.onBeginLoadKasseBuchungenExDelegate == null)) {
                this.onBeginLoadKasseBuchungenExDelegate = new BeginOperationDelegate(this.OnBeginLoadKasseBuchungenEx);
            }
            if ((this.onEndLoadKasseBuchungenExDelegate == null)) {
                this.onEndLoadKasseBuchungenExDelegate = new EndOperationDelegate(this.OnEndLoadKasseBuchungenEx);
            }
            if ((this.onLoadKasseBuchungenExCompletedDelegate == null)) {
                this.onLoadKasseBuchungenExCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKasseBuchungenExCompleted);
            }
            // fuerTage is stored at index 2, after the two longs, as OnBeginLoadKasseBuchungenEx
            // expects.
            base.InvokeAsync(this.onBeginLoadKasseBuchungenExDelegate, new object[] {
                        mandantId,
                        kontoId,
                        fuerTage}, this.onEndLoadKasseBuchungenExDelegate, this.onLoadKasseBuchungenExCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking load keyed by mandantId and buchungId rather than by kontoId.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKasseBuchungHistory(long mandantId, long buchungId) {
            return base.Channel.LoadKasseBuchungHistory(mandantId, buchungId);
        }
        
        /// <summary>
        /// Starts LoadKasseBuchungHistory without waiting for the reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKasseBuchungHistory(long mandantId, long buchungId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKasseBuchungHistory(mandantId, buchungId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the reply, or throws the fault, for the given IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKasseBuchungHistory(System.IAsyncResult result) {
            return base.Channel.EndLoadKasseBuchungHistory(result);
        }
        
        /// <summary>
        /// buchungId is at index 1. Both values are longs, so swapping them would produce no cast
        /// error.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKasseBuchungHistory(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long buchungId = ((long)(inValues[1]));
            return this.BeginLoadKasseBuchungHistory(mandantId, buchungId, callback, asyncState);
        }
        
        /// <summary>
        /// The single reply becomes the Results array.
        /// </summary>
        private object[] OnEndLoadKasseBuchungHistory(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKasseBuchungHistory(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivered on the captured synchronization context; the outcome is dropped when nothing
        /// is subscribed.
        /// </summary>
        private void OnLoadKasseBuchungHistoryCompleted(object state) {
            if ((this.LoadKasseBuchungHistoryCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKasseBuchungHistoryCompleted(this, new LoadKasseBuchungHistoryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with a null userState.
        /// </summary>
        public void LoadKasseBuchungHistoryAsync(long mandantId, long buchungId) {
            this.LoadKasseBuchungHistoryAsync(mandantId, buchungId, null);
        }
        
        /// <summary>
        /// Event-based form of LoadKasseBuchungHistory.
        /// </summary>
        public void LoadKasseBuchungHistoryAsync(long mandantId, long buchungId, object userState) {
            if ((this.onBeginLoadKasseBuchungHistoryDelegate == null)) {
                this.onBeginLoadKasseBuchungHistoryDelegate = new BeginOperationDelegate(this.OnBeginLoadKasseBuchungHistory);
            }
            if ((this.onEndLoadKasseBuchungHistoryDelegate == null)) {
                this.onEndLoadKasseBuchungHistoryDelegate = new EndOperationDelegate(this.OnEndLoadKasseBuchungHistory);
            }
            if ((this.onLoadKasseBuchungHistoryCompletedDelegate == null)) {
                this.onLoadKasseBuchungHistoryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKasseBuchungHistoryCompleted);
            }
            // Array order mandantId, buchungId matches the reads in
            // OnBeginLoadKasseBuchungHistory.
            base.InvokeAsync(this.onBeginLoadKasseBuchungHistoryDelegate, new object[] {
                        mandantId,
                        buchungId}, this.onEndLoadKasseBuchungHistoryDelegate, this.onLoadKasseBuchungHistoryCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking load bounded by bisDatum and an int limit, both passed to the service
        /// unchanged; the client does not check limit for zero or negative values.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKasseBuchungstexte(long mandantId, long kontoId, System.DateTime bisDatum, int limit) {
            return base.Channel.LoadKasseBuchungstexte(mandantId, kontoId, bisDatum, limit);
        }
        
        /// <summary>
        /// Starts LoadKasseBuchungstexte without waiting.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKasseBuchungstexte(long mandantId, long kontoId, System.DateTime bisDatum, int limit, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKasseBuchungstexte(mandantId, kontoId, bisDatum, limit, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the TransportBox for the matching Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKasseBuchungstexte(System.IAsyncResult result) {
            return base.Channel.EndLoadKasseBuchungstexte(result);
        }
        
        /// <summary>
        /// Reads two longs, a DateTime and an int, in that positional order.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKasseBuchungstexte(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            System.DateTime bisDatum = ((System.DateTime)(inValues[2]));
            // The (int) unbox requires a boxed int. limit is packed from an int parameter so the
            // types match, but changing its type on only one side would make this line throw
            // InvalidCastException.
            int limit = ((int)(inValues[3]));
            return this.BeginLoadKasseBuchungstexte(mandantId, kontoId, bisDatum, limit, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the reply for the completed event args.
        /// </summary>
        private object[] OnEndLoadKasseBuchungstexte(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKasseBuchungstexte(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadKasseBuchungstexteCompleted only when a handler is attached.
        /// </summary>
        private void OnLoadKasseBuchungstexteCompleted(object state) {
            if ((this.LoadKasseBuchungstexteCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKasseBuchungstexteCompleted(this, new LoadKasseBuchungstexteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void LoadKasseBuchungstexteAsync(long mandantId, long kontoId, System.DateTime bisDatum, int limit) {
            this.LoadKasseBuchungstexteAsync(mandantId, kontoId, bisDatum, limit, null);
        }
        
        /// <summary>
        /// Event-based form of LoadKasseBuchungstexte.
        /// </summary>
        public void LoadKasseBuchungstexteAsync(long mandantId, long kontoId, System.DateTime bisDatum, int limit, object userState) {
            if ((this.onBeginLoadKasseBuchungstexteDelegate == null)) {
                this.onBeginLoadKasseBuchungstexteDelegate = new BeginOperationDelegate(this.OnBeginLoadKasseBuchungstexte);
            }
            if ((this.onEndLoadKasseBuchungstexteDelegate == null)) {
                this.onEndLoadKasseBuchungstexteDelegate = new EndOperationDelegate(this.OnEndLoadKasseBuchungstexte);
            }
            if ((this.onLoadKasseBuchungstexteCompletedDelegate == null)) {
                this.onLoadKasseBuchungstexteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKasseBuchungstexteCompleted);
            }
            // For example, (3, 1200, a date, 50) is packed as [3, 1200, date, 50], and
            // OnBeginLoadKasseBuchungstexte reads limit 50 from index 3.
            base.InvokeAsync(this.onBeginLoadKasseBuchungstexteDelegate, new object[] {
                        mandantId,
                        kontoId,
                        bisDatum,
                        limit}, this.onEndLoadKasseBuchungstexteDelegate, this.onLoadKasseBuchungstexteCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking save of buchungen that returns the TransportBox the service sends back.
        /// </summary>
        public Vallalia.Data.TransportBox SaveKasseBuchungen(Vallalia.Data.TransportBox buchungen) {
            return base.Channel.SaveKasseBuchungen(buchungen);
        }
        
        /// <summary>
        /// Starts the save of buchungen without waiting for it to finish.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKasseBuchungen(Vallalia.Data.TransportBox buchungen, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveKasseBuchungen(buchungen, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the save and returns the service's answer, or throws the fault it produced.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndSaveKasseBuchungen(System.IAsyncResult result) {
            return base.Channel.EndSaveKasseBuchungen(result);
        }
        
        /// <summary>
        /// buchungen is read from index 0; null passes the cast and is forwarded unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginSaveKasseBuchungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox buchungen = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginSaveKasseBuchungen(buchungen, callback, asyncState);
        }
        
        /// <summary>
        /// Single reply wrapped for SaveKasseBuchungenCompletedEventArgs.
        /// </summary>
        private object[] OnEndSaveKasseBuchungen(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndSaveKasseBuchungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Without a subscriber on SaveKasseBuchungenCompleted, a failed save raises nothing the
        /// caller can see.
        /// </summary>
        private void OnSaveKasseBuchungenCompleted(object state) {
            if ((this.SaveKasseBuchungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKasseBuchungenCompleted(this, new SaveKasseBuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState.
        /// </summary>
        public void SaveKasseBuchungenAsync(Vallalia.Data.TransportBox buchungen) {
            this.SaveKasseBuchungenAsync(buchungen, null);
        }
        
        /// <summary>
        /// Event-based save of buchungen; it returns before the service has processed it.
        /// </summary>
        public void SaveKasseBuchungenAsync(Vallalia.Data.TransportBox buchungen, object userState) {
            if ((this.onBeginSaveKasseBuchungenDelegate == null)) {
                this.onBeginSaveKasseBuchungenDelegate = new BeginOperationDelegate(this.OnBeginSaveKasseBuchungen);
            }
            if ((this.onEndSaveKasseBuchungenDelegate == null)) {
                this.onEndSaveKasseBuchungenDelegate = new EndOperationDelegate(this.OnEndSaveKasseBuchungen);
            }
            if ((this.onSaveKasseBuchungenCompletedDelegate == null)) {
                this.onSaveKasseBuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKasseBuchungenCompleted);
            }
            // A one-element array holding buchungen at index 0, as OnBeginSaveKasseBuchungen
            // expects.
            base.InvokeAsync(this.onBeginSaveKasseBuchungenDelegate, new object[] {
                        buchungen}, this.onEndSaveKasseBuchungenDelegate, this.onSaveKasseBuchungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that returns nothing to the caller; only an exception from the channel
        /// signals failure.
        /// </summary>
        public void DeleteKasseBuchungen(Vallalia.Data.TransportBox buchungen) {
            base.Channel.DeleteKasseBuchungen(buchungen);
        }
        
        /// <summary>
        /// Starts DeleteKasseBuchungen on the channel and returns the IAsyncResult that identifies
        /// the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteKasseBuchungen(Vallalia.Data.TransportBox buchungen, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteKasseBuchungen(buchungen, callback, asyncState);
        }
    }
}
