/*
 * Forwards a set of service operations to a WCF channel in three calling styles. The synchronous
 * methods and the Begin/End pairs pass their arguments straight to base.Channel. The XxxAsync
 * methods pack their arguments into an object array and give it to ClientBase.InvokeAsync,
 * together with three delegates. InvokeAsync calls the OnBegin method, which unpacks the array by
 * position and calls Begin. It then calls the OnEnd method, which wraps the End result in a
 * one-element array, and posts the OnCompleted method, which raises the matching Completed event.
 * The delegate fields are created on first use and reused by every later call on the same client
 * instance.
 */
namespace Vallalia.Data.Online.WebFibu
{
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService
    {
        /// <summary>
        /// InvokeAsync uses this as its end step. EndLoadBuchungenErstelltVon finishes the channel
        /// call, and its single return value is wrapped in a one-element array. InvokeAsync hands
        /// that array on as Results to the completion callback. If the End call throws, InvokeAsync
        /// catches the exception and reports it through Error, so it never reaches the code that
        /// called the Async method.
        /// </summary>
        private object[] OnEndLoadBuchungenErstelltVon(System.IAsyncResult result)
        {
            return new object[] {
            this.EndLoadBuchungenErstelltVon(result)};
        }

        /// <summary>
        /// InvokeAsync posts this callback to the synchronization context it captured when the
        /// Async method was called. In a UI application, subscribers therefore run on that UI
        /// thread. If no handler is attached, the outcome of the call is dropped silently, and that
        /// includes any error.
        /// </summary>
        private void OnLoadBuchungenErstelltVonCompleted(object state)
        {
            if (null != this.LoadBuchungenErstelltVonCompleted)
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Results, Error, Cancelled and UserState are copied unchanged into the
                // operation-specific event args, so each handler gets the one-element result array
                // and the caller's state object for this call.
                this.LoadBuchungenErstelltVonCompleted(this, new LoadBuchungenErstelltVonCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes null as userState. Handlers therefore can't use UserState to tell apart several
        /// outstanding calls of this operation.
        /// </summary>
        public void LoadBuchungenErstelltVonAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] arten, System.Nullable<bool> includeDeleted)
        {
            this.LoadBuchungenErstelltVonAsync(mandantId, wirtschaftsjahrId, typ, arten, includeDeleted, null);
        }

        /// <summary>
        /// Each of the three delegate fields is created only while it is still null. Later calls
        /// reuse the same delegate instances instead of allocating new ones.
        /// </summary>
        public void LoadBuchungenErstelltVonAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] arten, System.Nullable<bool> includeDeleted, object userState)
        {
            if ((this.onBeginLoadBuchungenErstelltVonDelegate == null))
            {
                this.onBeginLoadBuchungenErstelltVonDelegate = new BeginOperationDelegate(this.OnBeginLoadBuchungenErstelltVon);
            }
            if ((this.onEndLoadBuchungenErstelltVonDelegate == null))
            {
                this.onEndLoadBuchungenErstelltVonDelegate = new EndOperationDelegate(this.OnEndLoadBuchungenErstelltVon);
            }
            if ((this.onLoadBuchungenErstelltVonCompletedDelegate == null))
            {
                this.onLoadBuchungenErstelltVonCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungenErstelltVonCompleted);
            }
            // The argument order mandantId, wirtschaftsjahrId, typ, arten, includeDeleted must
            // match the positions the begin delegate unpacks. A null includeDeleted is boxed as
            // null and stays null when cast back to bool?. The method returns once the call has
            // been started, and the result arrives only through LoadBuchungenErstelltVonCompleted.
            base.InvokeAsync(this.onBeginLoadBuchungenErstelltVonDelegate, new object[] {
                    mandantId,
                    wirtschaftsjahrId,
                    typ,
                    arten,
                    includeDeleted}, this.onEndLoadBuchungenErstelltVonDelegate, this.onLoadBuchungenErstelltVonCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks the calling thread until the service replies. The Stream from the channel is
        /// returned as it is, and reading it is left to the caller.
        /// </summary>
        public System.IO.Stream LoadDeletedFibuBuchungenSimple(long mandantId, long wirtschaftsjahrId, TransportBox filter)
        {
            return base.Channel.LoadDeletedFibuBuchungenSimple(mandantId, wirtschaftsjahrId, filter);
        }

        /// <summary>
        /// Starts the call in the IAsyncResult pattern. The callback runs when the channel call
        /// completes, and EndLoadDeletedFibuBuchungenSimple must then be called with the same
        /// IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadDeletedFibuBuchungenSimple(long mandantId, long wirtschaftsjahrId, TransportBox filter, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadDeletedFibuBuchungenSimple(mandantId, wirtschaftsjahrId, filter, callback, asyncState);
        }

        /// <summary>
        /// Returns the Stream, or rethrows the failure of the call that the given IAsyncResult
        /// belongs to.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadDeletedFibuBuchungenSimple(System.IAsyncResult result)
        {
            return base.Channel.EndLoadDeletedFibuBuchungenSimple(result);
        }
        
        /// <summary>
        /// Reads the array built by LoadDeletedFibuBuchungenSimpleAsync by position: index 0 is
        /// mandantId, 1 is wirtschaftsjahrId, 2 is filter. The casts unbox exactly, so if the
        /// packing order changed and a TransportBox sat at index 0, the long cast would throw
        /// InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginLoadDeletedFibuBuchungenSimple(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            TransportBox filter = ((TransportBox)(inValues[2]));
            return this.BeginLoadDeletedFibuBuchungenSimple(mandantId, wirtschaftsjahrId, filter, callback, asyncState);
        }

        /// <summary>
        /// The Stream is the only element of the result array, so it is Results[0] in the completed
        /// event.
        /// </summary>
        private object[] OnEndLoadDeletedFibuBuchungenSimple(System.IAsyncResult result)
        {
            return new object[] {
            this.EndLoadDeletedFibuBuchungenSimple(result)};
        }

        /// <summary>
        /// Raises LoadDeletedFibuBuchungenSimpleCompleted on the captured context. When nobody is
        /// subscribed, the returned Stream is never handed to anyone.
        /// </summary>
        private void OnLoadDeletedFibuBuchungenSimpleCompleted(object state)
        {
            if (null != this.LoadDeletedFibuBuchungenSimpleCompleted)
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadDeletedFibuBuchungenSimpleCompleted(this, new LoadDeletedFibuBuchungenSimpleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with a null user state.
        /// </summary>
        public void LoadDeletedFibuBuchungenSimpleAsync(long mandantId, long wirtschaftsjahrId, TransportBox filter)
        {
            this.LoadDeletedFibuBuchungenSimpleAsync(mandantId, wirtschaftsjahrId, filter, null);
        }

        /// <summary>
        /// Lazily creates and caches the begin, end and completion delegates for this operation,
        /// then starts the call and returns without waiting for the reply.
        /// </summary>
        public void LoadDeletedFibuBuchungenSimpleAsync(long mandantId, long wirtschaftsjahrId, TransportBox filter, object userState)
        {
            if ((this.onBeginLoadDeletedFibuBuchungenSimpleDelegate == null))
            {
                this.onBeginLoadDeletedFibuBuchungenSimpleDelegate = new BeginOperationDelegate(this.OnBeginLoadDeletedFibuBuchungenSimple);
            }
            if ((this.onEndLoadDeletedFibuBuchungenSimpleDelegate == null))
            {
                this.onEndLoadDeletedFibuBuchungenSimpleDelegate = new EndOperationDelegate(this.OnEndLoadDeletedFibuBuchungenSimple);
            }
            if ((this.onLoadDeletedFibuBuchungenSimpleCompletedDelegate == null))
            {
                this.onLoadDeletedFibuBuchungenSimpleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDeletedFibuBuchungenSimpleCompleted);
            }
            // The three values must stay in the order that OnBeginLoadDeletedFibuBuchungenSimple
            // reads them, because that method pulls them out by index.
            base.InvokeAsync(this.onBeginLoadDeletedFibuBuchungenSimpleDelegate, new object[] {
                    mandantId,
                    wirtschaftsjahrId,
                    filter}, this.onEndLoadDeletedFibuBuchungenSimpleDelegate, this.onLoadDeletedFibuBuchungenSimpleCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks until the service returns a TransportBox for the given period, filters and
        /// account ids. The eight arguments go to the channel in the same order they come in.
        /// </summary>
        public TransportBox LoadBuchungenSeparat(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, long[] kontenIds, bool loadWithFibuToHbOrHbToSb, bool teilBuchungenMitHauptbuchungen)
        {
            return base.Channel.LoadBuchungenSeparat(mandantId, beginn, ende, typ, buchungsarten, kontenIds, loadWithFibuToHbOrHbToSb, teilBuchungenMitHauptbuchungen);
        }

        /// <summary>
        /// Begin half of the eight-argument call. End must be called later with the IAsyncResult
        /// returned here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchungenSeparat(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, long[] kontenIds, bool loadWithFibuToHbOrHbToSb, bool teilBuchungenMitHauptbuchungen, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadBuchungenSeparat(mandantId, beginn, ende, typ, buchungsarten, kontenIds, loadWithFibuToHbOrHbToSb, teilBuchungenMitHauptbuchungen, callback, asyncState);
        }

        /// <summary>
        /// Finishes the call started by BeginLoadBuchungenSeparat and returns its TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadBuchungenSeparat(System.IAsyncResult result)
        {
            return base.Channel.EndLoadBuchungenSeparat(result);
        }
        
        /// <summary>
        /// Unpacks eight positional values. beginn and ende are both DateTime at indexes 1 and 2,
        /// and the two flags are both bool at 6 and 7, so swapping either pair in the packing array
        /// would still run but would silently exchange their meanings. For example,
        /// LoadBuchungenSeparatAsync(..., kontenIds, true, false) puts true at index 6 and false at
        /// index 7, so loadWithFibuToHbOrHbToSb is true and teilBuchungenMitHauptbuchungen is
        /// false.
        /// </summary>
        private System.IAsyncResult OnBeginLoadBuchungenSeparat(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            System.DateTime beginn = ((System.DateTime)(inValues[1]));
            System.DateTime ende = ((System.DateTime)(inValues[2]));
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[3]));
            Vallalia.BuchungswertKennzeichen[] buchungsarten = ((Vallalia.BuchungswertKennzeichen[])(inValues[4]));
            long[] kontenIds = ((long[])(inValues[5]));
            bool loadWithFibuToHbOrHbToSb = ((bool)(inValues[6]));
            bool teilBuchungenMitHauptbuchungen = ((bool)(inValues[7]));
            return this.BeginLoadBuchungenSeparat(mandantId, beginn, ende, typ, buchungsarten, kontenIds, loadWithFibuToHbOrHbToSb, teilBuchungenMitHauptbuchungen, callback, asyncState);
        }

        /// <summary>
        /// The TransportBox becomes Results[0] for the completed event.
        /// </summary>
        private object[] OnEndLoadBuchungenSeparat(System.IAsyncResult result)
        {
            return new object[] {
            this.EndLoadBuchungenSeparat(result)};
        }

        /// <summary>
        /// Forwards the completion state of the LoadBuchungenSeparat call to subscribers of
        /// LoadBuchungenSeparatCompleted, if there are any.
        /// </summary>
        private void OnLoadBuchungenSeparatCompleted(object state)
        {
            if (null != this.LoadBuchungenSeparatCompleted)
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBuchungenSeparatCompleted(this, new LoadBuchungenSeparatCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload without a user state. It passes null as the ninth argument.
        /// </summary>
        public void LoadBuchungenSeparatAsync(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, long[] kontenIds, bool loadWithFibuToHbOrHbToSb, bool teilBuchungenMitHauptbuchungen)
        {
            this.LoadBuchungenSeparatAsync(mandantId, beginn, ende, typ, buchungsarten, kontenIds, loadWithFibuToHbOrHbToSb, teilBuchungenMitHauptbuchungen, null);
        }

        /// <summary>
        /// Caches the three delegates on first use and starts the call without blocking.
        /// </summary>
        public void LoadBuchungenSeparatAsync(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, long[] kontenIds, bool loadWithFibuToHbOrHbToSb, bool teilBuchungenMitHauptbuchungen, object userState)
        {
            if ((this.onBeginLoadBuchungenSeparatDelegate == null))
            {
                this.onBeginLoadBuchungenSeparatDelegate = new BeginOperationDelegate(this.OnBeginLoadBuchungenSeparat);
            }
            if ((this.onEndLoadBuchungenSeparatDelegate == null))
            {
                this.onEndLoadBuchungenSeparatDelegate = new EndOperationDelegate(this.OnEndLoadBuchungenSeparat);
            }
            if ((this.onLoadBuchungenSeparatCompletedDelegate == null))
            {
                this.onLoadBuchungenSeparatCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungenSeparatCompleted);
            }
            // The order here fixes the indexes 0 to 7 that OnBeginLoadBuchungenSeparat reads. The
            // arrays buchungsarten and kontenIds are stored as references, so the arrays read back
            // at indexes 4 and 5 are the caller's own array objects.
            base.InvokeAsync(this.onBeginLoadBuchungenSeparatDelegate, new object[] {
                    mandantId,
                    beginn,
                    ende,
                    typ,
                    buchungsarten,
                    kontenIds,
                    loadWithFibuToHbOrHbToSb,
                    teilBuchungenMitHauptbuchungen}, this.onEndLoadBuchungenSeparatDelegate, this.onLoadBuchungenSeparatCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks until the service replies for the given booking ids. The reply comes back as a
        /// Stream, which the caller must read.
        /// </summary>
        public System.IO.Stream LoadBuchungen(long[] buchungIds, bool loadTeilbuchungenForHauptbuchung, bool loadHauptbuchungForTeilbuchungen)
        {
            return base.Channel.LoadBuchungen(buchungIds, loadTeilbuchungenForHauptbuchung, loadHauptbuchungForTeilbuchungen);
        }

        /// <summary>
        /// Begin half of LoadBuchungen. The two bool flags are passed in the same order as in the
        /// synchronous method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchungen(long[] buchungIds, bool loadTeilbuchungenForHauptbuchung, bool loadHauptbuchungForTeilbuchungen, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadBuchungen(buchungIds, loadTeilbuchungenForHauptbuchung, loadHauptbuchungForTeilbuchungen, callback, asyncState);
        }

        /// <summary>
        /// Ends the call started by BeginLoadBuchungen and yields its Stream, or throws the call's
        /// failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadBuchungen(System.IAsyncResult result)
        {
            return base.Channel.EndLoadBuchungen(result);
        }
        
        /// <summary>
        /// buchungIds comes from index 0. The two flags at 1 and 2 are both bool, so their order in
        /// LoadBuchungenAsync alone decides which one means loading Teilbuchungen and which one
        /// means loading the Hauptbuchung; no type check would catch a swap.
        /// </summary>
        private System.IAsyncResult OnBeginLoadBuchungen(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long[] buchungIds = ((long[])(inValues[0]));
            bool loadTeilbuchungenForHauptbuchung = ((bool)(inValues[1]));
            bool loadHauptbuchungForTeilbuchungen = ((bool)(inValues[2]));
            return this.BeginLoadBuchungen(buchungIds, loadTeilbuchungenForHauptbuchung, loadHauptbuchungForTeilbuchungen, callback, asyncState);
        }

        /// <summary>
        /// Wraps the Stream as the single result element.
        /// </summary>
        private object[] OnEndLoadBuchungen(System.IAsyncResult result)
        {
            return new object[] {
            this.EndLoadBuchungen(result)};
        }

        /// <summary>
        /// Hands the Stream and the call state to LoadBuchungenCompleted subscribers. Without
        /// subscribers, the Stream is never passed on.
        /// </summary>
        private void OnLoadBuchungenCompleted(object state)
        {
            if (null != this.LoadBuchungenCompleted)
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBuchungenCompleted(this, new LoadBuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with null as user state.
        /// </summary>
        public void LoadBuchungenAsync(long[] buchungIds, bool loadTeilbuchungenForHauptbuchung, bool loadHauptbuchungForTeilbuchungen)
        {
            this.LoadBuchungenAsync(buchungIds, loadTeilbuchungenForHauptbuchung, loadHauptbuchungForTeilbuchungen, null);
        }

        /// <summary>
        /// Creates the three delegates once per client, then starts the call and returns
        /// immediately.
        /// </summary>
        public void LoadBuchungenAsync(long[] buchungIds, bool loadTeilbuchungenForHauptbuchung, bool loadHauptbuchungForTeilbuchungen, object userState)
        {
            if ((this.onBeginLoadBuchungenDelegate == null))
            {
                this.onBeginLoadBuchungenDelegate = new BeginOperationDelegate(this.OnBeginLoadBuchungen);
            }
            if ((this.onEndLoadBuchungenDelegate == null))
            {
                this.onEndLoadBuchungenDelegate = new EndOperationDelegate(this.OnEndLoadBuchungen);
            }
            if ((this.onLoadBuchungenCompletedDelegate == null))
            {
                this.onLoadBuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungenCompleted);
            }
            // Packs the id array and both flags in the order that OnBeginLoadBuchungen unpacks
            // them.
            base.InvokeAsync(this.onBeginLoadBuchungenDelegate, new object[] {
                    buchungIds,
                    loadTeilbuchungenForHauptbuchung,
                    loadHauptbuchungForTeilbuchungen}, this.onEndLoadBuchungenDelegate, this.onLoadBuchungenCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks until the service returns a TransportBox for the given ids. This operation takes
        /// only an id array, with no year or filter arguments.
        /// </summary>
        public TransportBox LoadBuchungenBilanz(long[] buchungsIds)
        {
            return base.Channel.LoadBuchungenBilanz(buchungsIds);
        }

        /// <summary>
        /// Begin half of LoadBuchungenBilanz in the IAsyncResult pattern.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchungenBilanz(long[] buchungsIds, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadBuchungenBilanz(buchungsIds, callback, asyncState);
        }

        /// <summary>
        /// Completes the call and returns its TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadBuchungenBilanz(System.IAsyncResult result)
        {
            return base.Channel.EndLoadBuchungenBilanz(result);
        }
        
        /// <summary>
        /// The only element, index 0, is the caller's id array, cast back to long[].
        /// </summary>
        private System.IAsyncResult OnBeginLoadBuchungenBilanz(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long[] buchungsIds = ((long[])(inValues[0]));
            return this.BeginLoadBuchungenBilanz(buchungsIds, callback, asyncState);
        }

        /// <summary>
        /// Wraps the TransportBox as Results[0].
        /// </summary>
        private object[] OnEndLoadBuchungenBilanz(System.IAsyncResult result)
        {
            return new object[] {
            this.EndLoadBuchungenBilanz(result)};
        }

        /// <summary>
        /// Raises LoadBuchungenBilanzCompleted with the results and the state of this call. It does
        /// nothing if no handler is attached.
        /// </summary>
        private void OnLoadBuchungenBilanzCompleted(object state)
        {
            if (null != this.LoadBuchungenBilanzCompleted)
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBuchungenBilanzCompleted(this, new LoadBuchungenBilanzCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload with a null user state.
        /// </summary>
        public void LoadBuchungenBilanzAsync(long[] buchungsIds)
        {
            this.LoadBuchungenBilanzAsync(buchungsIds, null);
        }

        /// <summary>
        /// Lazily builds the three delegates, then starts the call without blocking.
        /// </summary>
        public void LoadBuchungenBilanzAsync(long[] buchungsIds, object userState)
        {
            if ((this.onBeginLoadBuchungenBilanzDelegate == null))
            {
                this.onBeginLoadBuchungenBilanzDelegate = new BeginOperationDelegate(this.OnBeginLoadBuchungenBilanz);
            }
            if ((this.onEndLoadBuchungenBilanzDelegate == null))
            {
                this.onEndLoadBuchungenBilanzDelegate = new EndOperationDelegate(this.OnEndLoadBuchungenBilanz);
            }
            if ((this.onLoadBuchungenBilanzCompletedDelegate == null))
            {
                this.onLoadBuchungenBilanzCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungenBilanzCompleted);
            }
            // A one-element array carries the id array, so the begin delegate reads it from index
            // 0.
            base.InvokeAsync(this.onBeginLoadBuchungenBilanzDelegate, new object[] {
                    buchungsIds}, this.onEndLoadBuchungenBilanzDelegate, this.onLoadBuchungenBilanzCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks until the service returns a TransportBox for a single booking id.
        /// </summary>
        public TransportBox LoadBuchungDokumente(long buchungId)
        {
            return base.Channel.LoadBuchungDokumente(buchungId);
        }

        /// <summary>
        /// Begin half for a single id. Pair it with EndLoadBuchungDokumente.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchungDokumente(long buchungId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadBuchungDokumente(buchungId, callback, asyncState);
        }

        /// <summary>
        /// Finishes the call and returns the service's TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadBuchungDokumente(System.IAsyncResult result)
        {
            return base.Channel.EndLoadBuchungDokumente(result);
        }
        
        /// <summary>
        /// The id is boxed as a long, so it must be unboxed as long. A cast to int here would throw
        /// InvalidCastException even for small values.
        /// </summary>
        private System.IAsyncResult OnBeginLoadBuchungDokumente(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long buchungId = ((long)(inValues[0]));
            return this.BeginLoadBuchungDokumente(buchungId, callback, asyncState);
        }

        /// <summary>
        /// Single TransportBox result wrapped for InvokeAsync.
        /// </summary>
        private object[] OnEndLoadBuchungDokumente(System.IAsyncResult result)
        {
            return new object[] {
            this.EndLoadBuchungDokumente(result)};
        }

        /// <summary>
        /// Forwards the outcome to LoadBuchungDokumenteCompleted handlers on the captured context.
        /// </summary>
        private void OnLoadBuchungDokumenteCompleted(object state)
        {
            if (null != this.LoadBuchungDokumenteCompleted)
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBuchungDokumenteCompleted(this, new LoadBuchungDokumenteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with null as user state.
        /// </summary>
        public void LoadBuchungDokumenteAsync(long buchungId)
        {
            this.LoadBuchungDokumenteAsync(buchungId, null);
        }

        /// <summary>
        /// Caches the delegates on first use and starts the call asynchronously.
        /// </summary>
        public void LoadBuchungDokumenteAsync(long buchungId, object userState)
        {
            if ((this.onBeginLoadBuchungDokumenteDelegate == null))
            {
                this.onBeginLoadBuchungDokumenteDelegate = new BeginOperationDelegate(this.OnBeginLoadBuchungDokumente);
            }
            if ((this.onEndLoadBuchungDokumenteDelegate == null))
            {
                this.onEndLoadBuchungDokumenteDelegate = new EndOperationDelegate(this.OnEndLoadBuchungDokumente);
            }
            if ((this.onLoadBuchungDokumenteCompletedDelegate == null))
            {
                this.onLoadBuchungDokumenteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungDokumenteCompleted);
            }
            // A one-element array holding the boxed id.
            base.InvokeAsync(this.onBeginLoadBuchungDokumenteDelegate, new object[] {
                    buchungId}, this.onEndLoadBuchungDokumenteDelegate, this.onLoadBuchungDokumenteCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks until the service returns a TransportBox. limit is a uint, so a negative value
        /// can't be passed, and zero is sent to the service unchanged.
        /// </summary>
        public TransportBox LoadLastBuchungstexte(System.DateTime belegDatum, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen kennzeichen, long kontoId, uint limit)
        {
            return base.Channel.LoadLastBuchungstexte(belegDatum, typ, kennzeichen, kontoId, limit);
        }

        /// <summary>
        /// Begin half with the five arguments in the same order as the synchronous method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadLastBuchungstexte(System.DateTime belegDatum, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen kennzeichen, long kontoId, uint limit, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadLastBuchungstexte(belegDatum, typ, kennzeichen, kontoId, limit, callback, asyncState);
        }

        /// <summary>
        /// Ends the call and returns its TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadLastBuchungstexte(System.IAsyncResult result)
        {
            return base.Channel.EndLoadLastBuchungstexte(result);
        }
        
        /// <summary>
        /// Five values are unpacked by index. limit at index 4 was boxed as uint and must be
        /// unboxed as uint; an int cast would throw even though the value fits. typ and kennzeichen
        /// are different enum types, so exchanging indexes 1 and 2 would make a cast fail rather
        /// than swap them silently.
        /// </summary>
        private System.IAsyncResult OnBeginLoadLastBuchungstexte(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.DateTime belegDatum = ((System.DateTime)(inValues[0]));
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[1]));
            Vallalia.BuchungswertKennzeichen kennzeichen = ((Vallalia.BuchungswertKennzeichen)(inValues[2]));
            long kontoId = ((long)(inValues[3]));
            uint limit = ((uint)(inValues[4]));
            return this.BeginLoadLastBuchungstexte(belegDatum, typ, kennzeichen, kontoId, limit, callback, asyncState);
        }

        /// <summary>
        /// Wraps the TransportBox as Results[0].
        /// </summary>
        private object[] OnEndLoadLastBuchungstexte(System.IAsyncResult result)
        {
            return new object[] {
            this.EndLoadLastBuchungstexte(result)};
        }

        /// <summary>
        /// Raises LoadLastBuchungstexteCompleted, if anyone is subscribed, with the copied results,
        /// error, cancel flag and user state.
        /// </summary>
        private void OnLoadLastBuchungstexteCompleted(object state)
        {
            if (null != this.LoadLastBuchungstexteCompleted)
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadLastBuchungstexteCompleted(this, new LoadLastBuchungstexteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with null as user state.
        /// </summary>
        public void LoadLastBuchungstexteAsync(System.DateTime belegDatum, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen kennzeichen, long kontoId, uint limit)
        {
            this.LoadLastBuchungstexteAsync(belegDatum, typ, kennzeichen, kontoId, limit, null);
        }

        /// <summary>
        /// Lazily creates the three delegates, then starts the call without waiting.
        /// </summary>
        public void LoadLastBuchungstexteAsync(System.DateTime belegDatum, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen kennzeichen, long kontoId, uint limit, object userState)
        {
            if ((this.onBeginLoadLastBuchungstexteDelegate == null))
            {
                this.onBeginLoadLastBuchungstexteDelegate = new BeginOperationDelegate(this.OnBeginLoadLastBuchungstexte);
            }
            if ((this.onEndLoadLastBuchungstexteDelegate == null))
            {
                this.onEndLoadLastBuchungstexteDelegate = new EndOperationDelegate(this.OnEndLoadLastBuchungstexte);
            }
            if ((this.onLoadLastBuchungstexteCompletedDelegate == null))
            {
                this.onLoadLastBuchungstexteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadLastBuchungstexteCompleted);
            }
            // The packing order belegDatum, typ, kennzeichen, kontoId, limit defines indexes 0 to
            // 4 for OnBeginLoadLastBuchungstexte.
            base.InvokeAsync(this.onBeginLoadLastBuchungstexteDelegate, new object[] {
                    belegDatum,
                    typ,
                    kennzeichen,
                    kontoId,
                    limit}, this.onEndLoadLastBuchungstexteDelegate, this.onLoadLastBuchungstexteCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks until the service returns a TransportBox for the given year id and booking ids.
        /// </summary>
        public TransportBox LoadAbstimmungen(long wirtschaftsjahrId, long[] buchungIds)
        {
            return base.Channel.LoadAbstimmungen(wirtschaftsjahrId, buchungIds);
        }

        /// <summary>
        /// Begin half of LoadAbstimmungen. Pair it with EndLoadAbstimmungen.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadAbstimmungen(long wirtschaftsjahrId, long[] buchungIds, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadAbstimmungen(wirtschaftsjahrId, buchungIds, callback, asyncState);
        }

        /// <summary>
        /// Finishes the call and returns its TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadAbstimmungen(System.IAsyncResult result)
        {
            return base.Channel.EndLoadAbstimmungen(result);
        }
        
        /// <summary>
        /// Index 0 is the year id as a long, and index 1 is the id array. Because the two have
        /// different types, a swapped packing order would fail on the cast instead of running.
        /// </summary>
        private System.IAsyncResult OnBeginLoadAbstimmungen(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            long[] buchungIds = ((long[])(inValues[1]));
            return this.BeginLoadAbstimmungen(wirtschaftsjahrId, buchungIds, callback, asyncState);
        }

        /// <summary>
        /// Wraps the TransportBox as the single result element.
        /// </summary>
        private object[] OnEndLoadAbstimmungen(System.IAsyncResult result)
        {
            return new object[] {
            this.EndLoadAbstimmungen(result)};
        }

        /// <summary>
        /// Delivers the outcome to LoadAbstimmungenCompleted handlers. It does nothing when there
        /// are none.
        /// </summary>
        private void OnLoadAbstimmungenCompleted(object state)
        {
            if (null != this.LoadAbstimmungenCompleted)
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadAbstimmungenCompleted(this, new LoadAbstimmungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with null as user state.
        /// </summary>
        public void LoadAbstimmungenAsync(long wirtschaftsjahrId, long[] buchungIds)
        {
            this.LoadAbstimmungenAsync(wirtschaftsjahrId, buchungIds, null);
        }

        /// <summary>
        /// Caches the delegates on first use and starts the call asynchronously.
        /// </summary>
        public void LoadAbstimmungenAsync(long wirtschaftsjahrId, long[] buchungIds, object userState)
        {
            if ((this.onBeginLoadAbstimmungenDelegate == null))
            {
                this.onBeginLoadAbstimmungenDelegate = new BeginOperationDelegate(this.OnBeginLoadAbstimmungen);
            }
            if ((this.onEndLoadAbstimmungenDelegate == null))
            {
                this.onEndLoadAbstimmungenDelegate = new EndOperationDelegate(this.OnEndLoadAbstimmungen);
            }
            if ((this.onLoadAbstimmungenCompletedDelegate == null))
            {
                this.onLoadAbstimmungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadAbstimmungenCompleted);
            }
            // Packs the year id first and the id array second, matching OnBeginLoadAbstimmungen.
            base.InvokeAsync(this.onBeginLoadAbstimmungenDelegate, new object[] {
                    wirtschaftsjahrId,
                    buchungIds}, this.onEndLoadAbstimmungenDelegate, this.onLoadAbstimmungenCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks until the service returns a TransportBox. Unlike LoadAbstimmungen, this method
        /// takes the account id first and the year id second.
        /// </summary>
        public TransportBox LoadAbstimmungenFuerKonto(long kontoId, long wirtschaftsjahrId)
        {
            return base.Channel.LoadAbstimmungenFuerKonto(kontoId, wirtschaftsjahrId);
        }

        /// <summary>
        /// Begin half with the account id first, then the year id.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadAbstimmungenFuerKonto(long kontoId, long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadAbstimmungenFuerKonto(kontoId, wirtschaftsjahrId, callback, asyncState);
        }

        /// <summary>
        /// Ends the call and returns its TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadAbstimmungenFuerKonto(System.IAsyncResult result)
        {
            return base.Channel.EndLoadAbstimmungenFuerKonto(result);
        }
        
        /// <summary>
        /// Both values are longs. If the packing order in LoadAbstimmungenFuerKontoAsync were
        /// reversed, for example kontoId 42 and year 7 packed as 7 then 42, the service would get
        /// account 7 and year 42 without any error.
        /// </summary>
        private System.IAsyncResult OnBeginLoadAbstimmungenFuerKonto(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long kontoId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            return this.BeginLoadAbstimmungenFuerKonto(kontoId, wirtschaftsjahrId, callback, asyncState);
        }

        /// <summary>
        /// Wraps the TransportBox as Results[0].
        /// </summary>
        private object[] OnEndLoadAbstimmungenFuerKonto(System.IAsyncResult result)
        {
            return new object[] {
            this.EndLoadAbstimmungenFuerKonto(result)};
        }

        /// <summary>
        /// Raises LoadAbstimmungenFuerKontoCompleted on the captured context when a handler is
        /// attached.
        /// </summary>
        private void OnLoadAbstimmungenFuerKontoCompleted(object state)
        {
            if (null != this.LoadAbstimmungenFuerKontoCompleted)
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadAbstimmungenFuerKontoCompleted(this, new LoadAbstimmungenFuerKontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with null as user state.
        /// </summary>
        public void LoadAbstimmungenFuerKontoAsync(long kontoId, long wirtschaftsjahrId)
        {
            this.LoadAbstimmungenFuerKontoAsync(kontoId, wirtschaftsjahrId, null);
        }

        /// <summary>
        /// Creates the three delegates once, then starts the call without blocking.
        /// </summary>
        public void LoadAbstimmungenFuerKontoAsync(long kontoId, long wirtschaftsjahrId, object userState)
        {
            if ((this.onBeginLoadAbstimmungenFuerKontoDelegate == null))
            {
                this.onBeginLoadAbstimmungenFuerKontoDelegate = new BeginOperationDelegate(this.OnBeginLoadAbstimmungenFuerKonto);
            }
            if ((this.onEndLoadAbstimmungenFuerKontoDelegate == null))
            {
                this.onEndLoadAbstimmungenFuerKontoDelegate = new EndOperationDelegate(this.OnEndLoadAbstimmungenFuerKonto);
            }
            if ((this.onLoadAbstimmungenFuerKontoCompletedDelegate == null))
            {
                this.onLoadAbstimmungenFuerKontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadAbstimmungenFuerKontoCompleted);
            }
            // The order kontoId, wirtschaftsjahrId must stay the same as in
            // OnBeginLoadAbstimmungenFuerKonto.
            base.InvokeAsync(this.onBeginLoadAbstimmungenFuerKontoDelegate, new object[] {
                    kontoId,
                    wirtschaftsjahrId}, this.onEndLoadAbstimmungenFuerKontoDelegate, this.onLoadAbstimmungenFuerKontoCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks while the given TransportBox is sent for mandantId, and returns the TransportBox
        /// the service replies with. This method writes nothing back into abstimmungen, so callers
        /// must use the return value to see the service's result.
        /// </summary>
        public TransportBox SaveAbstimmungen(long mandantId, TransportBox abstimmungen)
        {
            return base.Channel.SaveAbstimmungen(mandantId, abstimmungen);
        }

        /// <summary>
        /// Begin half of the save. EndSaveAbstimmungen must be called with the returned
        /// IAsyncResult to get the reply or the failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveAbstimmungen(long mandantId, TransportBox abstimmungen, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSaveAbstimmungen(mandantId, abstimmungen, callback, asyncState);
        }

        /// <summary>
        /// Completes the save and returns the service's TransportBox, or rethrows the failure of
        /// the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSaveAbstimmungen(System.IAsyncResult result)
        {
            return base.Channel.EndSaveAbstimmungen(result);
        }
    }
}
