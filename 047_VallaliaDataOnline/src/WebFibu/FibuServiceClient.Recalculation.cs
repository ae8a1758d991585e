/*
 * Forwards each IFibuService operation in this part of FibuServiceClient to the WCF channel in up
 * to three styles: a blocking call, a Begin/End pair, and an event-based Async method. For the
 * event style, the public ...Async method creates three delegates per operation on first use,
 * caches them, and hands the arguments as an object[] to ClientBase.InvokeAsync. InvokeAsync runs
 * the OnBegin... helper, which unpacks that array by position and calls Begin.... It then runs the
 * OnEnd... helper, which calls End... and packs out values and the return value into a result
 * array. Finally it posts the On...Completed callback, which raises the matching ...Completed
 * event if a handler is attached. The cached delegate fields and the completed events are state
 * shared by all calls made on the same client instance.
 */
namespace Vallalia.Data.Online.WebFibu
{
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>, Vallalia.Data.Online.WebFibu.IFibuService, IOnlineService {

        /// <summary>
        /// Starts the remote UStVASecond_LoadLastMeldung call without blocking. The callback runs
        /// when the reply arrives, and asyncState travels back through the returned IAsyncResult.
        /// The attribute only hides the member from editor listings and does not change behaviour.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVASecond_LoadLastMeldung(long mandantId, int year, Vallalia.UStVAFormularArt formular, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVASecond_LoadLastMeldung(mandantId, year, formular, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult returned by BeginUStVASecond_LoadLastMeldung. It waits
        /// for the reply and returns the TransportBox. A failed remote call surfaces here as an
        /// exception, not in Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndUStVASecond_LoadLastMeldung(System.IAsyncResult result) {
            return base.Channel.EndUStVASecond_LoadLastMeldung(result);
        }
        
        /// <summary>
        /// Unpacks the argument array built by UStVASecond_LoadLastMeldungAsync. Indices and types
        /// must match the packing order exactly: 0 is the boxed long mandantId, 1 the boxed int
        /// year, 2 the formular enum. Unboxing to any other type, such as reading a boxed int as
        /// long, throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_LoadLastMeldung(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            int year = ((int)(inValues[1]));
            Vallalia.UStVAFormularArt formular = ((Vallalia.UStVAFormularArt)(inValues[2]));
            return this.BeginUStVASecond_LoadLastMeldung(mandantId, year, formular, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single return value in a one-element array, which InvokeAsync later exposes as
        /// Results in the completion state. Slot 0 therefore holds the TransportBox reply.
        /// </summary>
        private object[] OnEndUStVASecond_LoadLastMeldung(System.IAsyncResult result) {
            TransportBox retVal = this.EndUStVASecond_LoadLastMeldung(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs through the SendOrPostCallback that InvokeAsync posts once the call has finished.
        /// Here state is the InvokeAsyncCompletedEventArgs carrying Results, Error, Cancelled and
        /// the caller's userState. With no subscriber, the outcome is dropped, including any Error.
        /// </summary>
        private void OnUStVASecond_LoadLastMeldungCompleted(object state) {
            if ((this.UStVASecond_LoadLastMeldungCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_LoadLastMeldungCompleted(this, new UStVASecond_LoadLastMeldungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so completed handlers cannot use
        /// state to tell concurrent calls apart.
        /// </summary>
        public void UStVASecond_LoadLastMeldungAsync(long mandantId, int year, Vallalia.UStVAFormularArt formular) {
            this.UStVASecond_LoadLastMeldungAsync(mandantId, year, formular, null);
        }
        
        /// <summary>
        /// Creates each of the three delegates on first use and keeps them in fields, so later
        /// calls reuse the same instances. The object[] order here (mandantId, year, formular) is
        /// the contract that OnBeginUStVASecond_LoadLastMeldung reads back. Reordering or retyping
        /// one side without the other breaks the unboxing there.
        /// </summary>
        public void UStVASecond_LoadLastMeldungAsync(long mandantId, int year, Vallalia.UStVAFormularArt formular, object userState) {
            if ((this.onBeginUStVASecond_LoadLastMeldungDelegate == null)) {
                this.onBeginUStVASecond_LoadLastMeldungDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginUStVASecond_LoadLastMeldung);
            }
            if ((this.onEndUStVASecond_LoadLastMeldungDelegate == null)) {
                this.onEndUStVASecond_LoadLastMeldungDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndUStVASecond_LoadLastMeldung);
            }
            if ((this.onUStVASecond_LoadLastMeldungCompletedDelegate == null)) {
                this.onUStVASecond_LoadLastMeldungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_LoadLastMeldungCompleted);
            }
            // InvokeAsync returns at once. The TransportBox result reaches the caller only through
            // the UStVASecond_LoadLastMeldungCompleted event.
            this.InvokeAsync(this.onBeginUStVASecond_LoadLastMeldungDelegate, new object[] {
                        mandantId,
                        year,
                        formular}, this.onEndUStVASecond_LoadLastMeldungDelegate, this.onUStVASecond_LoadLastMeldungCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking variant keyed by buchungId plus formular rather than by mandantId and year. It
        /// waits on the channel and returns the TransportBox reply.
        /// </summary>
        public TransportBox UStVASecond_LoadLastMeldung2(long buchungId, Vallalia.UStVAFormularArt formular) {
            return base.Channel.UStVASecond_LoadLastMeldung2(buchungId, formular);
        }
        
        /// <summary>
        /// Begin half of the UStVASecond_LoadLastMeldung2 pair. Each call must be matched by
        /// exactly one EndUStVASecond_LoadLastMeldung2 that receives the IAsyncResult returned
        /// here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVASecond_LoadLastMeldung2(long buchungId, Vallalia.UStVAFormularArt formular, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVASecond_LoadLastMeldung2(buchungId, formular, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndUStVASecond_LoadLastMeldung2(System.IAsyncResult result) {
            return base.Channel.EndUStVASecond_LoadLastMeldung2(result);
        }
        
        /// <summary>
        /// Reads a two-slot layout: 0 is the boxed long buchungId and 1 the formular enum. This
        /// matches the array built in UStVASecond_LoadLastMeldung2Async.
        /// </summary>
        private System.IAsyncResult OnBeginUStVASecond_LoadLastMeldung2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long buchungId = ((long)(inValues[0]));
            Vallalia.UStVAFormularArt formular = ((Vallalia.UStVAFormularArt)(inValues[1]));
            return this.BeginUStVASecond_LoadLastMeldung2(buchungId, formular, callback, asyncState);
        }
        
        /// <summary>
        /// Result slot 0 carries the TransportBox returned by the End call.
        /// </summary>
        private object[] OnEndUStVASecond_LoadLastMeldung2(System.IAsyncResult result) {
            TransportBox retVal = this.EndUStVASecond_LoadLastMeldung2(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Builds the typed UStVASecond_LoadLastMeldung2CompletedEventArgs from the raw completion
        /// state and raises the event with this client as sender. Nothing is raised when there is
        /// no subscriber.
        /// </summary>
        private void OnUStVASecond_LoadLastMeldung2Completed(object state) {
            if ((this.UStVASecond_LoadLastMeldung2Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVASecond_LoadLastMeldung2Completed(this, new UStVASecond_LoadLastMeldung2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState that forwards to the full Async method.
        /// </summary>
        public void UStVASecond_LoadLastMeldung2Async(long buchungId, Vallalia.UStVAFormularArt formular) {
            this.UStVASecond_LoadLastMeldung2Async(buchungId, formular, null);
        }
        
        /// <summary>
        /// Uses the same lazy caching as the other Async methods, with separate delegate fields for
        /// this operation. Passing buchungId before formular keeps the order that
        /// OnBeginUStVASecond_LoadLastMeldung2 expects.
        /// </summary>
        public void UStVASecond_LoadLastMeldung2Async(long buchungId, Vallalia.UStVAFormularArt formular, object userState) {
            if ((this.onBeginUStVASecond_LoadLastMeldung2Delegate == null)) {
                this.onBeginUStVASecond_LoadLastMeldung2Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginUStVASecond_LoadLastMeldung2);
            }
            if ((this.onEndUStVASecond_LoadLastMeldung2Delegate == null)) {
                this.onEndUStVASecond_LoadLastMeldung2Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndUStVASecond_LoadLastMeldung2);
            }
            if ((this.onUStVASecond_LoadLastMeldung2CompletedDelegate == null)) {
                this.onUStVASecond_LoadLastMeldung2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_LoadLastMeldung2Completed);
            }
            this.InvokeAsync(this.onBeginUStVASecond_LoadLastMeldung2Delegate, new object[] {
                        buchungId,
                        formular}, this.onEndUStVASecond_LoadLastMeldung2Delegate, this.onUStVASecond_LoadLastMeldung2CompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that returns a bool and fills stornoFehler through an out parameter from
        /// the same reply. mandantId, zeitraum and art are passed through unchanged.
        /// </summary>
        public bool UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(out string[] stornoFehler, long mandantId, int zeitraum, Vallalia.UStVAFormularArt art) {
            return base.Channel.UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(out stornoFehler, mandantId, zeitraum, art);
        }
        
        /// <summary>
        /// Takes only the input arguments. stornoFehler is not part of Begin; it is delivered later
        /// by the End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(long mandantId, int zeitraum, Vallalia.UStVAFormularArt art, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(mandantId, zeitraum, art, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the bool and assigns stornoFehler from one reply. End must therefore be called
        /// exactly once per Begin to obtain both values.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(out string[] stornoFehler, System.IAsyncResult result) {
            return base.Channel.EndUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(out stornoFehler, result);
        }
        
        /// <summary>
        /// Reads three slots: 0 is the long mandantId, 1 the int zeitraum, 2 the art enum. This is
        /// the order in which UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungAsync packs them.
        /// </summary>
        private System.IAsyncResult OnBeginUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            int zeitraum = ((int)(inValues[1]));
            Vallalia.UStVAFormularArt art = ((Vallalia.UStVAFormularArt)(inValues[2]));
            return this.BeginUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(mandantId, zeitraum, art, callback, asyncState);
        }
        
        private object[] OnEndUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(System.IAsyncResult result) {
            // Starts from the default for string[], which is null, so the local has a value before
            // the End call overwrites it through out.
            string[] stornoFehler = this.GetDefaultValueForInitialization<string[]>();
            bool retVal = this.EndUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(out stornoFehler, result);
            // Places the out value first and the return value second, so Results[0] is
            // stornoFehler and Results[1] the bool. The completed-event args receive this array as
            // e.Results.
            return new object[] {
                    stornoFehler,
                    retVal};
        }
        
        /// <summary>
        /// Passes Results, Error, Cancelled and userState into the typed event args unchanged.
        /// Handlers should check Error and Cancelled before reading the two result values.
        /// </summary>
        private void OnUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompleted(object state) {
            if ((this.UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompleted(this, new UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungAsync(long mandantId, int zeitraum, Vallalia.UStVAFormularArt art) {
            this.UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungAsync(mandantId, zeitraum, art, null);
        }
        
        /// <summary>
        /// Caches the three delegates in this operation's own fields on first call. It then packs
        /// mandantId, zeitraum and art at indices 0 to 2 for
        /// OnBeginUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung.
        /// </summary>
        public void UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungAsync(long mandantId, int zeitraum, Vallalia.UStVAFormularArt art, object userState) {
            if ((this.onBeginUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungDelegate == null)) {
                this.onBeginUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung);
            }
            if ((this.onEndUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungDelegate == null)) {
                this.onEndUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung);
            }
            if ((this.onUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompletedDelegate == null)) {
                this.onUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompleted);
            }
            this.InvokeAsync(this.onBeginUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungDelegate, new object[] {
                        mandantId,
                        zeitraum,
                        art}, this.onEndUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungDelegate, this.onUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends mandantId and year and returns the TransportBox reply from the
        /// channel.
        /// </summary>
        public TransportBox LoadUStVARhytmen(long mandantId, int year) {
            return base.Channel.LoadUStVARhytmen(mandantId, year);
        }
        
        /// <summary>
        /// Starts LoadUStVARhytmen asynchronously. The returned IAsyncResult must later be passed
        /// to EndLoadUStVARhytmen.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadUStVARhytmen(long mandantId, int year, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadUStVARhytmen(mandantId, year, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a LoadUStVARhytmen call started by BeginLoadUStVARhytmen and returns its
        /// TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadUStVARhytmen(System.IAsyncResult result) {
            return base.Channel.EndLoadUStVARhytmen(result);
        }
        
        /// <summary>
        /// Reads two slots: 0 is the boxed long mandantId and 1 the boxed int year.
        /// </summary>
        private System.IAsyncResult OnBeginLoadUStVARhytmen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            int year = ((int)(inValues[1]));
            return this.BeginLoadUStVARhytmen(mandantId, year, callback, asyncState);
        }
        
        /// <summary>
        /// Slot 0 of the result array holds the TransportBox reply.
        /// </summary>
        private object[] OnEndLoadUStVARhytmen(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadUStVARhytmen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadUStVARhytmenCompleted with typed args built from the completion state, and
        /// only if a handler is attached.
        /// </summary>
        private void OnLoadUStVARhytmenCompleted(object state) {
            if ((this.LoadUStVARhytmenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadUStVARhytmenCompleted(this, new LoadUStVARhytmenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void LoadUStVARhytmenAsync(long mandantId, int year) {
            this.LoadUStVARhytmenAsync(mandantId, year, null);
        }
        
        /// <summary>
        /// Builds the delegates once, then hands mandantId and year to InvokeAsync in the order
        /// that OnBeginLoadUStVARhytmen reads.
        /// </summary>
        public void LoadUStVARhytmenAsync(long mandantId, int year, object userState) {
            if ((this.onBeginLoadUStVARhytmenDelegate == null)) {
                this.onBeginLoadUStVARhytmenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadUStVARhytmen);
            }
            if ((this.onEndLoadUStVARhytmenDelegate == null)) {
                this.onEndLoadUStVARhytmenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadUStVARhytmen);
            }
            if ((this.onLoadUStVARhytmenCompletedDelegate == null)) {
                this.onLoadUStVARhytmenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadUStVARhytmenCompleted);
            }
            this.InvokeAsync(this.onBeginLoadUStVARhytmenDelegate, new object[] {
                        mandantId,
                        year}, this.onEndLoadUStVARhytmenDelegate, this.onLoadUStVARhytmenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call with six inputs. The arrays typen and kontenIds and the TransportBox
        /// listFilter are passed to the channel as given, and the reply is a TransportBox.
        /// </summary>
        public TransportBox RecalculationBuchungen(long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, System.DateTime beginn, System.DateTime ende, long[] kontenIds, TransportBox listFilter) {
            return base.Channel.RecalculationBuchungen(wirtschaftsjahrId, typen, beginn, ende, kontenIds, listFilter);
        }
        
        /// <summary>
        /// Begin half of RecalculationBuchungen. It takes the same six inputs plus the callback and
        /// state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRecalculationBuchungen(long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, System.DateTime beginn, System.DateTime ende, long[] kontenIds, TransportBox listFilter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRecalculationBuchungen(wirtschaftsjahrId, typen, beginn, ende, kontenIds, listFilter, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for and returns the TransportBox of a RecalculationBuchungen call started by the
        /// Begin method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndRecalculationBuchungen(System.IAsyncResult result) {
            return base.Channel.EndRecalculationBuchungen(result);
        }
        
        /// <summary>
        /// Reads six slots in fixed order: 0 long wirtschaftsjahrId, 1 typen array, 2 beginn, 3
        /// ende, 4 kontenIds, 5 listFilter. Because beginn and ende are both DateTime, swapping
        /// their positions in the packing would still pass the casts and silently send the range
        /// reversed.
        /// </summary>
        private System.IAsyncResult OnBeginRecalculationBuchungen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            Vallalia.BuchungBilanzTypen[] typen = ((Vallalia.BuchungBilanzTypen[])(inValues[1]));
            System.DateTime beginn = ((System.DateTime)(inValues[2]));
            System.DateTime ende = ((System.DateTime)(inValues[3]));
            long[] kontenIds = ((long[])(inValues[4]));
            TransportBox listFilter = ((TransportBox)(inValues[5]));
            return this.BeginRecalculationBuchungen(wirtschaftsjahrId, typen, beginn, ende, kontenIds, listFilter, callback, asyncState);
        }
        
        /// <summary>
        /// The single TransportBox reply goes into slot 0.
        /// </summary>
        private object[] OnEndRecalculationBuchungen(System.IAsyncResult result) {
            TransportBox retVal = this.EndRecalculationBuchungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Wraps the completion state in RecalculationBuchungenCompletedEventArgs and raises the
        /// event, but only when a handler is attached.
        /// </summary>
        private void OnRecalculationBuchungenCompleted(object state) {
            if ((this.RecalculationBuchungenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.RecalculationBuchungenCompleted(this, new RecalculationBuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void RecalculationBuchungenAsync(long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, System.DateTime beginn, System.DateTime ende, long[] kontenIds, TransportBox listFilter) {
            this.RecalculationBuchungenAsync(wirtschaftsjahrId, typen, beginn, ende, kontenIds, listFilter, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the three delegates for this operation, then queues the call
        /// through InvokeAsync.
        /// </summary>
        public void RecalculationBuchungenAsync(long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, System.DateTime beginn, 
                System.DateTime ende, long[] kontenIds, TransportBox listFilter, object userState) {
            if ((this.onBeginRecalculationBuchungenDelegate == null)) {
                this.onBeginRecalculationBuchungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginRecalculationBuchungen);
            }
            if ((this.onEndRecalculationBuchungenDelegate == null)) {
                this.onEndRecalculationBuchungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndRecalculationBuchungen);
            }
            if ((this.onRecalculationBuchungenCompletedDelegate == null)) {
                this.onRecalculationBuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRecalculationBuchungenCompleted);
            }
            // Fills the slots in parameter order, so beginn lands at index 2 and ende at index 3,
            // where OnBeginRecalculationBuchungen reads them.
            this.InvokeAsync(this.onBeginRecalculationBuchungenDelegate, new object[] {
                        wirtschaftsjahrId,
                        typen,
                        beginn,
                        ende,
                        kontenIds,
                        listFilter}, this.onEndRecalculationBuchungenDelegate, this.onRecalculationBuchungenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking check that returns a bool and delivers a text in whyNotOrWarning through out,
        /// both from one reply.
        /// </summary>
        public bool RecalculationBuchungenCanRecalculate(out string whyNotOrWarning, TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ) {
            return base.Channel.RecalculationBuchungenCanRecalculate(out whyNotOrWarning, wirtschaftsjahr, typ);
        }
        
        /// <summary>
        /// Begin half of the check. Only wirtschaftsjahr and typ are sent; whyNotOrWarning comes
        /// back from the End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRecalculationBuchungenCanRecalculate(TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRecalculationBuchungenCanRecalculate(wirtschaftsjahr, typ, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the bool and sets whyNotOrWarning from the reply of the matching Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndRecalculationBuchungenCanRecalculate(out string whyNotOrWarning, System.IAsyncResult result) {
            return base.Channel.EndRecalculationBuchungenCanRecalculate(out whyNotOrWarning, result);
        }
        
        /// <summary>
        /// Reads two slots: 0 is the TransportBox wirtschaftsjahr and 1 the typ enum.
        /// </summary>
        private System.IAsyncResult OnBeginRecalculationBuchungenCanRecalculate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox wirtschaftsjahr = ((TransportBox)(inValues[0]));
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[1]));
            return this.BeginRecalculationBuchungenCanRecalculate(wirtschaftsjahr, typ, callback, asyncState);
        }
        
        private object[] OnEndRecalculationBuchungenCanRecalculate(System.IAsyncResult result) {
            // The default for string is null. The End call replaces it through out with the value
            // from the reply.
            string whyNotOrWarning = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndRecalculationBuchungenCanRecalculate(out whyNotOrWarning, result);
            // Results[0] is whyNotOrWarning and Results[1] the bool, the same out-first order used
            // by the other operations here.
            return new object[] {
                    whyNotOrWarning,
                    retVal};
        }
        
        /// <summary>
        /// Builds RecalculationBuchungenCanRecalculateCompletedEventArgs from the raw state and
        /// raises the event if it has subscribers.
        /// </summary>
        private void OnRecalculationBuchungenCanRecalculateCompleted(object state) {
            if ((this.RecalculationBuchungenCanRecalculateCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.RecalculationBuchungenCanRecalculateCompleted(this, new RecalculationBuchungenCanRecalculateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void RecalculationBuchungenCanRecalculateAsync(TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ) {
            this.RecalculationBuchungenCanRecalculateAsync(wirtschaftsjahr, typ, null);
        }
        
        /// <summary>
        /// Caches this operation's three delegates on first use, then packs wirtschaftsjahr and typ
        /// at indices 0 and 1.
        /// </summary>
        public void RecalculationBuchungenCanRecalculateAsync(TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ, object userState) {
            if ((this.onBeginRecalculationBuchungenCanRecalculateDelegate == null)) {
                this.onBeginRecalculationBuchungenCanRecalculateDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginRecalculationBuchungenCanRecalculate);
            }
            if ((this.onEndRecalculationBuchungenCanRecalculateDelegate == null)) {
                this.onEndRecalculationBuchungenCanRecalculateDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndRecalculationBuchungenCanRecalculate);
            }
            if ((this.onRecalculationBuchungenCanRecalculateCompletedDelegate == null)) {
                this.onRecalculationBuchungenCanRecalculateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRecalculationBuchungenCanRecalculateCompleted);
            }
            this.InvokeAsync(this.onBeginRecalculationBuchungenCanRecalculateDelegate, new object[] {
                        wirtschaftsjahr,
                        typ}, this.onEndRecalculationBuchungenCanRecalculateDelegate, this.onRecalculationBuchungenCanRecalculateCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same inputs as RecalculationBuchungenCanRecalculate, but the out value abAndWhy is a
        /// TransportBox rather than a string.
        /// </summary>
        public bool RecalculationBuchungenCanRecalculateAbDatum(out TransportBox abAndWhy, TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ) {
            return base.Channel.RecalculationBuchungenCanRecalculateAbDatum(out abAndWhy, wirtschaftsjahr, typ);
        }
        
        /// <summary>
        /// Begin half of the check. It sends wirtschaftsjahr and typ; abAndWhy arrives only through
        /// the End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRecalculationBuchungenCanRecalculateAbDatum(TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRecalculationBuchungenCanRecalculateAbDatum(wirtschaftsjahr, typ, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the bool and assigns abAndWhy from the reply that belongs to the given
        /// IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndRecalculationBuchungenCanRecalculateAbDatum(out TransportBox abAndWhy, System.IAsyncResult result) {
            return base.Channel.EndRecalculationBuchungenCanRecalculateAbDatum(out abAndWhy, result);
        }
        
        /// <summary>
        /// Reads two slots in the order used by RecalculationBuchungenCanRecalculateAbDatumAsync: 0
        /// is the TransportBox and 1 the typ enum.
        /// </summary>
        private System.IAsyncResult OnBeginRecalculationBuchungenCanRecalculateAbDatum(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox wirtschaftsjahr = ((TransportBox)(inValues[0]));
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[1]));
            return this.BeginRecalculationBuchungenCanRecalculateAbDatum(wirtschaftsjahr, typ, callback, asyncState);
        }
        
        private object[] OnEndRecalculationBuchungenCanRecalculateAbDatum(System.IAsyncResult result) {
            // Starts from the TransportBox default, null, which the End call overwrites through
            // out.
            TransportBox abAndWhy = this.GetDefaultValueForInitialization<TransportBox>();
            bool retVal = this.EndRecalculationBuchungenCanRecalculateAbDatum(out abAndWhy, result);
            // Results[0] is abAndWhy and Results[1] the bool.
            return new object[] {
                    abAndWhy,
                    retVal};
        }
        
        /// <summary>
        /// Raises RecalculationBuchungenCanRecalculateAbDatumCompleted with typed args carrying the
        /// two-slot Results, Error, Cancelled and userState.
        /// </summary>
        private void OnRecalculationBuchungenCanRecalculateAbDatumCompleted(object state) {
            if ((this.RecalculationBuchungenCanRecalculateAbDatumCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.RecalculationBuchungenCanRecalculateAbDatumCompleted(this, new RecalculationBuchungenCanRecalculateAbDatumCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void RecalculationBuchungenCanRecalculateAbDatumAsync(TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ) {
            this.RecalculationBuchungenCanRecalculateAbDatumAsync(wirtschaftsjahr, typ, null);
        }
        
        /// <summary>
        /// Caches the delegates once per client, then queues the call with wirtschaftsjahr and typ
        /// in slot order.
        /// </summary>
        public void RecalculationBuchungenCanRecalculateAbDatumAsync(TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ, object userState) {
            if ((this.onBeginRecalculationBuchungenCanRecalculateAbDatumDelegate == null)) {
                this.onBeginRecalculationBuchungenCanRecalculateAbDatumDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginRecalculationBuchungenCanRecalculateAbDatum);
            }
            if ((this.onEndRecalculationBuchungenCanRecalculateAbDatumDelegate == null)) {
                this.onEndRecalculationBuchungenCanRecalculateAbDatumDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndRecalculationBuchungenCanRecalculateAbDatum);
            }
            if ((this.onRecalculationBuchungenCanRecalculateAbDatumCompletedDelegate == null)) {
                this.onRecalculationBuchungenCanRecalculateAbDatumCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRecalculationBuchungenCanRecalculateAbDatumCompleted);
            }
            this.InvokeAsync(this.onBeginRecalculationBuchungenCanRecalculateAbDatumDelegate, new object[] {
                        wirtschaftsjahr,
                        typ}, this.onEndRecalculationBuchungenCanRecalculateAbDatumDelegate, this.onRecalculationBuchungenCanRecalculateAbDatumCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns no value; the call goes straight to the channel with both TransportBox arguments
        /// and the korrekturstatus enum.
        /// </summary>
        public void UStVAFirst_WriteUSTVAKorrektur(TransportBox buchungBilanzSavedOrRemoved, TransportBox buchungBilanzOriginal, Vallalia.UStVAKorrektur korrekturstatus) {
            base.Channel.UStVAFirst_WriteUSTVAKorrektur(buchungBilanzSavedOrRemoved, buchungBilanzOriginal, korrekturstatus);
        }
        
        /// <summary>
        /// Begin half of UStVAFirst_WriteUSTVAKorrektur. It sends both TransportBox values and
        /// korrekturstatus.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUStVAFirst_WriteUSTVAKorrektur(TransportBox buchungBilanzSavedOrRemoved, TransportBox buchungBilanzOriginal, Vallalia.UStVAKorrektur korrekturstatus, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUStVAFirst_WriteUSTVAKorrektur(buchungBilanzSavedOrRemoved, buchungBilanzOriginal, korrekturstatus, callback, asyncState);
        }
        
        /// <summary>
        /// Returns nothing but must still be called to finish the pair. A failure from the remote
        /// call is raised here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndUStVAFirst_WriteUSTVAKorrektur(System.IAsyncResult result) {
            base.Channel.EndUStVAFirst_WriteUSTVAKorrektur(result);
        }
        
        /// <summary>
        /// Reads three slots: 0 is buchungBilanzSavedOrRemoved, 1 buchungBilanzOriginal, 2
        /// korrekturstatus. Both TransportBox slots share a type, so swapping them in the packing
        /// would not fail the cast.
        /// </summary>
        private System.IAsyncResult OnBeginUStVAFirst_WriteUSTVAKorrektur(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchungBilanzSavedOrRemoved = ((TransportBox)(inValues[0]));
            TransportBox buchungBilanzOriginal = ((TransportBox)(inValues[1]));
            Vallalia.UStVAKorrektur korrekturstatus = ((Vallalia.UStVAKorrektur)(inValues[2]));
            return this.BeginUStVAFirst_WriteUSTVAKorrektur(buchungBilanzSavedOrRemoved, buchungBilanzOriginal, korrekturstatus, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation has neither out values nor a return value, so the
        /// completion state carries no Results.
        /// </summary>
        private object[] OnEndUStVAFirst_WriteUSTVAKorrektur(System.IAsyncResult result) {
            this.EndUStVAFirst_WriteUSTVAKorrektur(result);
            return null;
        }
        
        /// <summary>
        /// Uses plain AsyncCompletedEventArgs because there is nothing to expose as a result. Only
        /// Error, Cancelled and userState reach the handler.
        /// </summary>
        private void OnUStVAFirst_WriteUSTVAKorrekturCompleted(object state) {
            if ((this.UStVAFirst_WriteUSTVAKorrekturCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UStVAFirst_WriteUSTVAKorrekturCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void UStVAFirst_WriteUSTVAKorrekturAsync(TransportBox buchungBilanzSavedOrRemoved, TransportBox buchungBilanzOriginal, Vallalia.UStVAKorrektur korrekturstatus) {
            this.UStVAFirst_WriteUSTVAKorrekturAsync(buchungBilanzSavedOrRemoved, buchungBilanzOriginal, korrekturstatus, null);
        }
        
        /// <summary>
        /// Lazily creates the three delegates, then packs the two TransportBox values and
        /// korrekturstatus in the order that OnBeginUStVAFirst_WriteUSTVAKorrektur reads.
        /// </summary>
        public void UStVAFirst_WriteUSTVAKorrekturAsync(TransportBox buchungBilanzSavedOrRemoved, TransportBox buchungBilanzOriginal, Vallalia.UStVAKorrektur korrekturstatus, object userState) {
            if ((this.onBeginUStVAFirst_WriteUSTVAKorrekturDelegate == null)) {
                this.onBeginUStVAFirst_WriteUSTVAKorrekturDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginUStVAFirst_WriteUSTVAKorrektur);
            }
            if ((this.onEndUStVAFirst_WriteUSTVAKorrekturDelegate == null)) {
                this.onEndUStVAFirst_WriteUSTVAKorrekturDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndUStVAFirst_WriteUSTVAKorrektur);
            }
            if ((this.onUStVAFirst_WriteUSTVAKorrekturCompletedDelegate == null)) {
                this.onUStVAFirst_WriteUSTVAKorrekturCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVAFirst_WriteUSTVAKorrekturCompleted);
            }
            this.InvokeAsync(this.onBeginUStVAFirst_WriteUSTVAKorrekturDelegate, new object[] {
                        buchungBilanzSavedOrRemoved,
                        buchungBilanzOriginal,
                        korrekturstatus}, this.onEndUStVAFirst_WriteUSTVAKorrekturDelegate, this.onUStVAFirst_WriteUSTVAKorrekturCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that returns an int and sets minderungFuer through out, both taken from
        /// the same reply to the single TransportBox buchung.
        /// </summary>
        public int IstUStVAMinderungMoeglich(out Vallalia.UStVAMinderungKonten minderungFuer, TransportBox buchung) {
            return base.Channel.IstUStVAMinderungMoeglich(out minderungFuer, buchung);
        }
        
        /// <summary>
        /// Begin half of IstUStVAMinderungMoeglich. Only buchung is sent; minderungFuer is produced
        /// later by the End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIstUStVAMinderungMoeglich(TransportBox buchung, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIstUStVAMinderungMoeglich(buchung, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the int and assigns minderungFuer from the reply tied to the given IAsyncResult.
        /// It must be called once for each Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndIstUStVAMinderungMoeglich(out Vallalia.UStVAMinderungKonten minderungFuer, System.IAsyncResult result) {
            return base.Channel.EndIstUStVAMinderungMoeglich(out minderungFuer, result);
        }
    }
}
