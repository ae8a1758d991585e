#pragma warning disable 1591

namespace Vallalia.Data.Online.WebFibu {
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        /// <summary>
        /// Begin helper for the event path of CheckSachkontenMandantKanzlei. InvokeAsync hands back
        /// the array built in CheckSachkontenMandantKanzleiAsync, and each slot is read by its
        /// fixed position, from 0 for the date to 6 for the global check types. Unboxing must name
        /// the exact boxed type, so a boxed int placed in slot 2 would throw InvalidCastException
        /// here rather than widen to long.
        /// </summary>
        private System.IAsyncResult OnBeginCheckSachkontenMandantKanzlei(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime auswertungsdatum = ((System.DateTime)(inValues[0]));
            Vallalia.Abschlussarten abschluss = ((Vallalia.Abschlussarten)(inValues[1]));
            long kontenplanId = ((long)(inValues[2]));
            long currentMandantId = ((long)(inValues[3]));
            // The array slots are plain reference casts. A null supplied by the caller arrives
            // here as null and is passed on unchanged to BeginCheckSachkontenMandantKanzlei.
            long[] currentKontenIds = ((long[])(inValues[4]));
            Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties = ((Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[])(inValues[5]));
            Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals = ((Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[])(inValues[6]));
            // callback and asyncState are the values InvokeAsync supplied. Passing them through
            // unchanged is what lets ClientBase run the End helper once the call finishes.
            return this.BeginCheckSachkontenMandantKanzlei(auswertungsdatum, abschluss, kontenplanId, currentMandantId, currentKontenIds, currentProperties, currentGlobals, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call and wraps its single TransportBox in a one-element array, which
        /// ClientBase carries as Results in the completion arguments. If the call failed, the
        /// exception thrown by EndCheckSachkontenMandantKanzlei leaves this method, and ClientBase
        /// reports it as Error instead.
        /// </summary>
        private object[] OnEndCheckSachkontenMandantKanzlei(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndCheckSachkontenMandantKanzlei(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// ClientBase posts this completion helper through the AsyncOperation it captured when the
        /// call started, so under a synchronization context such as a UI thread it runs on that
        /// context. The state it receives is the InvokeAsyncCompletedEventArgs that ClientBase
        /// built, which is why it is cast directly.
        /// </summary>
        private void OnCheckSachkontenMandantKanzleiCompleted(object state) {
            // With no subscriber attached, the outcome of the call, including any error, is
            // dropped without notice.
            if ((this.CheckSachkontenMandantKanzleiCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // The typed event arguments receive the array from
                // OnEndCheckSachkontenMandantKanzlei together with the error, the cancel flag and
                // the caller's userState, unchanged.
                this.CheckSachkontenMandantKanzleiCompleted(this, new CheckSachkontenMandantKanzleiCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// This overload sends null as userState, so a handler cannot tell overlapping calls of
        /// this operation apart through UserState.
        /// </summary>
        public void CheckSachkontenMandantKanzleiAsync(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals) {
            this.CheckSachkontenMandantKanzleiAsync(auswertungsdatum, abschluss, kontenplanId, currentMandantId, currentKontenIds, currentProperties, currentGlobals, null);
        }
        
        /// <summary>
        /// Starts the call without blocking and returns at once; the outcome arrives only through
        /// CheckSachkontenMandantKanzleiCompleted. The three delegates are created on the first
        /// call and kept in fields, so every later call reuses the same instances.
        /// </summary>
        public void CheckSachkontenMandantKanzleiAsync(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, object userState) {
            if ((this.onBeginCheckSachkontenMandantKanzleiDelegate == null)) {
                this.onBeginCheckSachkontenMandantKanzleiDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginCheckSachkontenMandantKanzlei);
            }
            if ((this.onEndCheckSachkontenMandantKanzleiDelegate == null)) {
                this.onEndCheckSachkontenMandantKanzleiDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndCheckSachkontenMandantKanzlei);
            }
            if ((this.onCheckSachkontenMandantKanzleiCompletedDelegate == null)) {
                this.onCheckSachkontenMandantKanzleiCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckSachkontenMandantKanzleiCompleted);
            }
            // The order of this array is the contract with OnBeginCheckSachkontenMandantKanzlei,
            // which reads slot 0 as the date and slot 6 as the global check types. Adding or
            // moving a parameter means changing both places. The date, the enum and the ids are
            // boxed here.
            base.InvokeAsync(this.onBeginCheckSachkontenMandantKanzleiDelegate, new object[] {
                        auswertungsdatum,
                        abschluss,
                        kontenplanId,
                        currentMandantId,
                        currentKontenIds,
                        currentProperties,
                        currentGlobals}, this.onEndCheckSachkontenMandantKanzleiDelegate, this.onCheckSachkontenMandantKanzleiCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous call that blocks until the reply arrives. There is no try/catch, so any
        /// exception raised by the channel reaches the caller directly. The three compare
        /// parameters follow the seven shared ones, in this same order on every path below.
        /// </summary>
        public Vallalia.Data.TransportBox CheckSachkontenMandantMandant(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, long compareMandantId, int compareMandantKontoStellenerweiterung, bool compareMandantKontoStellenerweiterungTruncate) {
            return base.Channel.CheckSachkontenMandantMandant(auswertungsdatum, abschluss, kontenplanId, currentMandantId, currentKontenIds, currentProperties, currentGlobals, compareMandantId, compareMandantKontoStellenerweiterung, compareMandantKontoStellenerweiterungTruncate);
        }

        /// <summary>
        /// Begin half of the IAsyncResult pattern. The attribute hides it from IntelliSense under
        /// default editor settings. Each Begin call is to be finished by one
        /// EndCheckSachkontenMandantMandant call that receives the IAsyncResult returned here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckSachkontenMandantMandant(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, long compareMandantId, int compareMandantKontoStellenerweiterung, bool compareMandantKontoStellenerweiterungTruncate, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckSachkontenMandantMandant(auswertungsdatum, abschluss, kontenplanId, currentMandantId, currentKontenIds, currentProperties, currentGlobals, compareMandantId, compareMandantKontoStellenerweiterung, compareMandantKontoStellenerweiterungTruncate, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the TransportBox for a call started by BeginCheckSachkontenMandantMandant; if
        /// that call failed, its exception is thrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndCheckSachkontenMandantMandant(System.IAsyncResult result) {
            return base.Channel.EndCheckSachkontenMandantMandant(result);
        }
        
        /// <summary>
        /// Reads ten slots in the order CheckSachkontenMandantMandantAsync builds them. Slots 0 to
        /// 6 hold the same values as in the Kanzlei variant, followed by compareMandantId at 7 as
        /// long, the Stellenerweiterung value at 8 as int and the truncate flag at 9 as bool.
        /// </summary>
        private System.IAsyncResult OnBeginCheckSachkontenMandantMandant(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime auswertungsdatum = ((System.DateTime)(inValues[0]));
            Vallalia.Abschlussarten abschluss = ((Vallalia.Abschlussarten)(inValues[1]));
            long kontenplanId = ((long)(inValues[2]));
            long currentMandantId = ((long)(inValues[3]));
            long[] currentKontenIds = ((long[])(inValues[4]));
            Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties = ((Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[])(inValues[5]));
            Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals = ((Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[])(inValues[6]));
            long compareMandantId = ((long)(inValues[7]));
            // Slot 8 is the only int among the numbers. Reading it as long would throw, because
            // the boxed value is an int.
            int compareMandantKontoStellenerweiterung = ((int)(inValues[8]));
            bool compareMandantKontoStellenerweiterungTruncate = ((bool)(inValues[9]));
            // callback and asyncState come from InvokeAsync and pass through unchanged, so that
            // ClientBase can complete the call through OnEndCheckSachkontenMandantMandant.
            return this.BeginCheckSachkontenMandantMandant(auswertungsdatum, abschluss, kontenplanId, currentMandantId, currentKontenIds, currentProperties, currentGlobals, compareMandantId, compareMandantKontoStellenerweiterung, compareMandantKontoStellenerweiterungTruncate, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the TransportBox at index 0 of a new array. A failure thrown by the End call is
        /// caught by ClientBase and reported as Error.
        /// </summary>
        private object[] OnEndCheckSachkontenMandantMandant(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndCheckSachkontenMandantMandant(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs when ClientBase posts the completion. It raises
        /// CheckSachkontenMandantMandantCompleted only if a handler is attached; with none, the
        /// result is discarded.
        /// </summary>
        private void OnCheckSachkontenMandantMandantCompleted(object state) {
            if ((this.CheckSachkontenMandantMandantCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckSachkontenMandantMandantCompleted(this, new CheckSachkontenMandantMandantCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that sends null as userState.
        /// </summary>
        public void CheckSachkontenMandantMandantAsync(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, long compareMandantId, int compareMandantKontoStellenerweiterung, bool compareMandantKontoStellenerweiterungTruncate) {
            this.CheckSachkontenMandantMandantAsync(auswertungsdatum, abschluss, kontenplanId, currentMandantId, currentKontenIds, currentProperties, currentGlobals, compareMandantId, compareMandantKontoStellenerweiterung, compareMandantKontoStellenerweiterungTruncate, null);
        }
        
        /// <summary>
        /// Uses the same lazy delegate setup as the other operations and then calls InvokeAsync,
        /// returning before the service answers. The array below fixes ten positions that
        /// OnBeginCheckSachkontenMandantMandant depends on, and inserting a value shifts every
        /// later index.
        /// </summary>
        public void CheckSachkontenMandantMandantAsync(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, long compareMandantId, int compareMandantKontoStellenerweiterung, bool compareMandantKontoStellenerweiterungTruncate, object userState) {
            if ((this.onBeginCheckSachkontenMandantMandantDelegate == null)) {
                this.onBeginCheckSachkontenMandantMandantDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginCheckSachkontenMandantMandant);
            }
            if ((this.onEndCheckSachkontenMandantMandantDelegate == null)) {
                this.onEndCheckSachkontenMandantMandantDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndCheckSachkontenMandantMandant);
            }
            if ((this.onCheckSachkontenMandantMandantCompletedDelegate == null)) {
                this.onCheckSachkontenMandantMandantCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckSachkontenMandantMandantCompleted);
            }
            // For example, compareMandantId lands at index 7 because seven shared values come
            // before it, and the truncate flag is last at index 9.
            base.InvokeAsync(this.onBeginCheckSachkontenMandantMandantDelegate, new object[] {
                        auswertungsdatum,
                        abschluss,
                        kontenplanId,
                        currentMandantId,
                        currentKontenIds,
                        currentProperties,
                        currentGlobals,
                        compareMandantId,
                        compareMandantKontoStellenerweiterung,
                        compareMandantKontoStellenerweiterungTruncate}, this.onEndCheckSachkontenMandantMandantDelegate, this.onCheckSachkontenMandantMandantCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous variant with no Mandant id: it takes six parameters instead of seven and
        /// forwards them to the channel as given, blocking until the reply arrives.
        /// </summary>
        public Vallalia.Data.TransportBox CheckSachkontenArchivKanzleiVallalia(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals) {
            return base.Channel.CheckSachkontenArchivKanzleiVallalia(auswertungsdatum, abschluss, kontenplanId, currentKontenIds, currentProperties, currentGlobals);
        }
        
        /// <summary>
        /// Begin half of the IAsyncResult pattern, hidden from IntelliSense by default. Each call
        /// is to be paired with one EndCheckSachkontenArchivKanzleiVallalia call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckSachkontenArchivKanzleiVallalia(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckSachkontenArchivKanzleiVallalia(auswertungsdatum, abschluss, kontenplanId, currentKontenIds, currentProperties, currentGlobals, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a call started by BeginCheckSachkontenArchivKanzleiVallalia and either returns its
        /// TransportBox or throws its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndCheckSachkontenArchivKanzleiVallalia(System.IAsyncResult result) {
            return base.Channel.EndCheckSachkontenArchivKanzleiVallalia(result);
        }
        
        /// <summary>
        /// Unlike the Mandant variants, this one has no currentMandantId. So currentKontenIds sits
        /// at index 3 here, not 4, and the indexes must follow the array built in
        /// CheckSachkontenArchivKanzleiVallaliaAsync.
        /// </summary>
        private System.IAsyncResult OnBeginCheckSachkontenArchivKanzleiVallalia(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.DateTime auswertungsdatum = ((System.DateTime)(inValues[0]));
            Vallalia.Abschlussarten abschluss = ((Vallalia.Abschlussarten)(inValues[1]));
            long kontenplanId = ((long)(inValues[2]));
            long[] currentKontenIds = ((long[])(inValues[3]));
            Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties = ((Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[])(inValues[4]));
            Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals = ((Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[])(inValues[5]));
            // callback and asyncState from InvokeAsync pass through unchanged, so ClientBase can
            // finish the call through OnEndCheckSachkontenArchivKanzleiVallalia.
            return this.BeginCheckSachkontenArchivKanzleiVallalia(auswertungsdatum, abschluss, kontenplanId, currentKontenIds, currentProperties, currentGlobals, callback, asyncState);
        }
        
        /// <summary>
        /// The operation has one result, so the array handed to ClientBase has one element.
        /// </summary>
        private object[] OnEndCheckSachkontenArchivKanzleiVallalia(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndCheckSachkontenArchivKanzleiVallalia(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Turns ClientBase's completion data into
        /// CheckSachkontenArchivKanzleiVallaliaCompletedEventArgs, or does nothing when no handler
        /// is subscribed.
        /// </summary>
        private void OnCheckSachkontenArchivKanzleiVallaliaCompleted(object state) {
            if ((this.CheckSachkontenArchivKanzleiVallaliaCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckSachkontenArchivKanzleiVallaliaCompleted(this, new CheckSachkontenArchivKanzleiVallaliaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that sends null as userState.
        /// </summary>
        public void CheckSachkontenArchivKanzleiVallaliaAsync(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals) {
            this.CheckSachkontenArchivKanzleiVallaliaAsync(auswertungsdatum, abschluss, kontenplanId, currentKontenIds, currentProperties, currentGlobals, null);
        }
        
        /// <summary>
        /// Builds the delegates once, starts the call and returns at once; the outcome is delivered
        /// only through CheckSachkontenArchivKanzleiVallaliaCompleted.
        /// </summary>
        public void CheckSachkontenArchivKanzleiVallaliaAsync(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, object userState) {
            if ((this.onBeginCheckSachkontenArchivKanzleiVallaliaDelegate == null)) {
                this.onBeginCheckSachkontenArchivKanzleiVallaliaDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginCheckSachkontenArchivKanzleiVallalia);
            }
            if ((this.onEndCheckSachkontenArchivKanzleiVallaliaDelegate == null)) {
                this.onEndCheckSachkontenArchivKanzleiVallaliaDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndCheckSachkontenArchivKanzleiVallalia);
            }
            if ((this.onCheckSachkontenArchivKanzleiVallaliaCompletedDelegate == null)) {
                this.onCheckSachkontenArchivKanzleiVallaliaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckSachkontenArchivKanzleiVallaliaCompleted);
            }
            // Six slots, with currentKontenIds at index 3. This layout has to stay in step with
            // the indexes read in OnBeginCheckSachkontenArchivKanzleiVallalia.
            base.InvokeAsync(this.onBeginCheckSachkontenArchivKanzleiVallaliaDelegate, new object[] {
                        auswertungsdatum,
                        abschluss,
                        kontenplanId,
                        currentKontenIds,
                        currentProperties,
                        currentGlobals}, this.onEndCheckSachkontenArchivKanzleiVallaliaDelegate, this.onCheckSachkontenArchivKanzleiVallaliaCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous load keyed by a Mandant id and a Kommentar id. The TransportBox comes back
        /// as the channel returns it, and the method blocks until then.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKommentarHistory(long mandantId, long kommentarId) {
            return base.Channel.LoadKommentarHistory(mandantId, kommentarId);
        }
        
        /// <summary>
        /// Begin half, hidden from IntelliSense by default. Each call is to be finished with
        /// EndLoadKommentarHistory.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKommentarHistory(long mandantId, long kommentarId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKommentarHistory(mandantId, kommentarId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the TransportBox for the matching Begin call, or throws that call's failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKommentarHistory(System.IAsyncResult result) {
            return base.Channel.EndLoadKommentarHistory(result);
        }
        
        /// <summary>
        /// Slot 0 is mandantId and slot 1 is kommentarId, both boxed longs. Because they share a
        /// type, swapping them in LoadKommentarHistoryAsync would raise no cast error and would
        /// send the ids in the wrong roles.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKommentarHistory(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kommentarId = ((long)(inValues[1]));
            return this.BeginLoadKommentarHistory(mandantId, kommentarId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single TransportBox result in a one-element array for ClientBase.
        /// </summary>
        private object[] OnEndLoadKommentarHistory(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKommentarHistory(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadKommentarHistoryCompleted only if a handler is attached; otherwise the result
        /// is dropped.
        /// </summary>
        private void OnLoadKommentarHistoryCompleted(object state) {
            if ((this.LoadKommentarHistoryCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKommentarHistoryCompleted(this, new LoadKommentarHistoryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that sends null as userState.
        /// </summary>
        public void LoadKommentarHistoryAsync(long mandantId, long kommentarId) {
            this.LoadKommentarHistoryAsync(mandantId, kommentarId, null);
        }
        
        /// <summary>
        /// Creates the three delegates on first use, then starts the call and returns before the
        /// service answers.
        /// </summary>
        public void LoadKommentarHistoryAsync(long mandantId, long kommentarId, object userState) {
            if ((this.onBeginLoadKommentarHistoryDelegate == null)) {
                this.onBeginLoadKommentarHistoryDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKommentarHistory);
            }
            if ((this.onEndLoadKommentarHistoryDelegate == null)) {
                this.onEndLoadKommentarHistoryDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKommentarHistory);
            }
            if ((this.onLoadKommentarHistoryCompletedDelegate == null)) {
                this.onLoadKommentarHistoryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKommentarHistoryCompleted);
            }
            // The order must match OnBeginLoadKommentarHistory: mandantId first, kommentarId
            // second.
            base.InvokeAsync(this.onBeginLoadKommentarHistoryDelegate, new object[] {
                        mandantId,
                        kommentarId}, this.onEndLoadKommentarHistoryDelegate, this.onLoadKommentarHistoryCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends a TransportBox of comments for one Mandant and returns the TransportBox the
        /// service sends back. The call blocks, and channel exceptions reach the caller.
        /// </summary>
        public Vallalia.Data.TransportBox SaveKommentare(long mandantId, Vallalia.Data.TransportBox kommentare) {
            return base.Channel.SaveKommentare(mandantId, kommentare);
        }
        
        /// <summary>
        /// Begin half of SaveKommentare, hidden from IntelliSense by default. It is to be finished
        /// with EndSaveKommentare.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKommentare(long mandantId, Vallalia.Data.TransportBox kommentare, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveKommentare(mandantId, kommentare, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the reply box for the matching Begin call, or throws its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndSaveKommentare(System.IAsyncResult result) {
            return base.Channel.EndSaveKommentare(result);
        }
        
        /// <summary>
        /// Slot 1 is a reference cast, so a null kommentare box passes through as null instead of
        /// failing here.
        /// </summary>
        private System.IAsyncResult OnBeginSaveKommentare(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.Data.TransportBox kommentare = ((Vallalia.Data.TransportBox)(inValues[1]));
            return this.BeginSaveKommentare(mandantId, kommentare, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned TransportBox as the one element of the result array.
        /// </summary>
        private object[] OnEndSaveKommentare(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndSaveKommentare(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SaveKommentareCompleted only when subscribed. A handler learns that saving failed
        /// only through the Error property of the event arguments.
        /// </summary>
        private void OnSaveKommentareCompleted(object state) {
            if ((this.SaveKommentareCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKommentareCompleted(this, new SaveKommentareCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that sends null as userState.
        /// </summary>
        public void SaveKommentareAsync(long mandantId, Vallalia.Data.TransportBox kommentare) {
            this.SaveKommentareAsync(mandantId, kommentare, null);
        }
        
        /// <summary>
        /// Creates the delegates on first use and starts the save without blocking.
        /// </summary>
        public void SaveKommentareAsync(long mandantId, Vallalia.Data.TransportBox kommentare, object userState) {
            if ((this.onBeginSaveKommentareDelegate == null)) {
                this.onBeginSaveKommentareDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveKommentare);
            }
            if ((this.onEndSaveKommentareDelegate == null)) {
                this.onEndSaveKommentareDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveKommentare);
            }
            if ((this.onSaveKommentareCompletedDelegate == null)) {
                this.onSaveKommentareCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKommentareCompleted);
            }
            // Two slots, mandantId then the kommentare box, in the order OnBeginSaveKommentare
            // reads them.
            base.InvokeAsync(this.onBeginSaveKommentareDelegate, new object[] {
                        mandantId,
                        kommentare}, this.onEndSaveKommentareDelegate, this.onSaveKommentareCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards five parameters in order, including a TransportBox of object ids, and blocks
        /// until the TransportBox reply arrives.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKommentare(long mandantId, long wirtschaftsjahrId, Vallalia.Rechnungswesen.BuchungSearchDates buchungSearchDate, Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, Vallalia.Data.TransportBox zuordnungObjektIds) {
            return base.Channel.LoadKommentare(mandantId, wirtschaftsjahrId, buchungSearchDate, zuordnung, zuordnungObjektIds);
        }
        
        /// <summary>
        /// Begin half of LoadKommentare, hidden from IntelliSense by default; it is to be finished
        /// with EndLoadKommentare.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKommentare(long mandantId, long wirtschaftsjahrId, Vallalia.Rechnungswesen.BuchungSearchDates buchungSearchDate, Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, Vallalia.Data.TransportBox zuordnungObjektIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKommentare(mandantId, wirtschaftsjahrId, buchungSearchDate, zuordnung, zuordnungObjektIds, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the TransportBox for the matching Begin call, or throws its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKommentare(System.IAsyncResult result) {
            return base.Channel.EndLoadKommentare(result);
        }
        
        /// <summary>
        /// Reads five slots: two longs, two enums and a TransportBox. Slots 0 and 1 are both long,
        /// so mixing up mandantId and wirtschaftsjahrId in LoadKommentareAsync would raise no
        /// error. Slots 2 and 3 are unboxed to their enum types.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKommentare(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            Vallalia.Rechnungswesen.BuchungSearchDates buchungSearchDate = ((Vallalia.Rechnungswesen.BuchungSearchDates)(inValues[2]));
            Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung = ((Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung)(inValues[3]));
            Vallalia.Data.TransportBox zuordnungObjektIds = ((Vallalia.Data.TransportBox)(inValues[4]));
            return this.BeginLoadKommentare(mandantId, wirtschaftsjahrId, buchungSearchDate, zuordnung, zuordnungObjektIds, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single TransportBox result for ClientBase.
        /// </summary>
        private object[] OnEndLoadKommentare(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKommentare(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadKommentareCompleted only if a handler is attached.
        /// </summary>
        private void OnLoadKommentareCompleted(object state) {
            if ((this.LoadKommentareCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKommentareCompleted(this, new LoadKommentareCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that sends null as userState.
        /// </summary>
        public void LoadKommentareAsync(long mandantId, long wirtschaftsjahrId, Vallalia.Rechnungswesen.BuchungSearchDates buchungSearchDate, Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, Vallalia.Data.TransportBox zuordnungObjektIds) {
            this.LoadKommentareAsync(mandantId, wirtschaftsjahrId, buchungSearchDate, zuordnung, zuordnungObjektIds, null);
        }
        
        /// <summary>
        /// Creates the delegates on first use and then starts the load without blocking.
        /// </summary>
        public void LoadKommentareAsync(long mandantId, long wirtschaftsjahrId, Vallalia.Rechnungswesen.BuchungSearchDates buchungSearchDate, Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, Vallalia.Data.TransportBox zuordnungObjektIds, object userState) {
            if ((this.onBeginLoadKommentareDelegate == null)) {
                this.onBeginLoadKommentareDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKommentare);
            }
            if ((this.onEndLoadKommentareDelegate == null)) {
                this.onEndLoadKommentareDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKommentare);
            }
            if ((this.onLoadKommentareCompletedDelegate == null)) {
                this.onLoadKommentareCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKommentareCompleted);
            }
            // The order mandantId, wirtschaftsjahrId, buchungSearchDate, zuordnung,
            // zuordnungObjektIds must match slots 0 to 4 in OnBeginLoadKommentare.
            base.InvokeAsync(this.onBeginLoadKommentareDelegate, new object[] {
                        mandantId,
                        wirtschaftsjahrId,
                        buchungSearchDate,
                        zuordnung,
                        zuordnungObjektIds}, this.onEndLoadKommentareDelegate, this.onLoadKommentareCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous load of the settings box for one Mandant; it blocks until the reply arrives.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKommentareSettings(long mandantId) {
            return base.Channel.LoadKommentareSettings(mandantId);
        }
        
        /// <summary>
        /// Begin half, hidden from IntelliSense by default; it is to be finished with
        /// EndLoadKommentareSettings.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKommentareSettings(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKommentareSettings(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the settings box for the matching Begin call, or throws its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKommentareSettings(System.IAsyncResult result) {
            return base.Channel.EndLoadKommentareSettings(result);
        }
        
        /// <summary>
        /// Reads a single slot holding mandantId as a boxed long.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKommentareSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginLoadKommentareSettings(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the settings box as the one element of the result array.
        /// </summary>
        private object[] OnEndLoadKommentareSettings(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKommentareSettings(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadKommentareSettingsCompleted only if a handler is attached.
        /// </summary>
        private void OnLoadKommentareSettingsCompleted(object state) {
            if ((this.LoadKommentareSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKommentareSettingsCompleted(this, new LoadKommentareSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that sends null as userState.
        /// </summary>
        public void LoadKommentareSettingsAsync(long mandantId) {
            this.LoadKommentareSettingsAsync(mandantId, null);
        }
        
        /// <summary>
        /// Creates the delegates on first use and then starts the load without blocking.
        /// </summary>
        public void LoadKommentareSettingsAsync(long mandantId, object userState) {
            if ((this.onBeginLoadKommentareSettingsDelegate == null)) {
                this.onBeginLoadKommentareSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKommentareSettings);
            }
            if ((this.onEndLoadKommentareSettingsDelegate == null)) {
                this.onEndLoadKommentareSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKommentareSettings);
            }
            if ((this.onLoadKommentareSettingsCompletedDelegate == null)) {
                this.onLoadKommentareSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKommentareSettingsCompleted);
            }
            // One-element array; OnBeginLoadKommentareSettings reads it at index 0.
            base.InvokeAsync(this.onBeginLoadKommentareSettingsDelegate, new object[] {
                        mandantId}, this.onEndLoadKommentareSettingsDelegate, this.onLoadKommentareSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns nothing. Any failure reported by the channel surfaces as an exception to the
        /// caller.
        /// </summary>
        public void SaveKommentareSettings(long mandantId, Vallalia.Data.TransportBox settings) {
            base.Channel.SaveKommentareSettings(mandantId, settings);
        }
        
        /// <summary>
        /// Begin half, hidden from IntelliSense by default. EndSaveKommentareSettings is still to
        /// be called even though there is no result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKommentareSettings(long mandantId, Vallalia.Data.TransportBox settings, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveKommentareSettings(mandantId, settings, callback, asyncState);
        }
        
        /// <summary>
        /// Returns nothing, but calling it finishes the Begin call and is the point where a failure
        /// of the save is thrown.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSaveKommentareSettings(System.IAsyncResult result) {
            base.Channel.EndSaveKommentareSettings(result);
        }
        
        /// <summary>
        /// Two slots: mandantId as a boxed long and the settings box as a reference cast.
        /// </summary>
        private System.IAsyncResult OnBeginSaveKommentareSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.Data.TransportBox settings = ((Vallalia.Data.TransportBox)(inValues[1]));
            return this.BeginSaveKommentareSettings(mandantId, settings, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null instead of a result array, since the operation has no result. End is still
        /// called so that a failure is thrown, which ClientBase then reports as Error.
        /// </summary>
        private object[] OnEndSaveKommentareSettings(System.IAsyncResult result) {
            this.EndSaveKommentareSettings(result);
            return null;
        }
        
        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs, which carries only the error, the cancel flag
        /// and the user state, because there is no result to pass on. A handler learns of a failed
        /// save only through Error.
        /// </summary>
        private void OnSaveKommentareSettingsCompleted(object state) {
            if ((this.SaveKommentareSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKommentareSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that sends null as userState.
        /// </summary>
        public void SaveKommentareSettingsAsync(long mandantId, Vallalia.Data.TransportBox settings) {
            this.SaveKommentareSettingsAsync(mandantId, settings, null);
        }
        
        /// <summary>
        /// Creates the delegates on first use and starts the save without blocking; completion is
        /// reported only through SaveKommentareSettingsCompleted.
        /// </summary>
        public void SaveKommentareSettingsAsync(long mandantId, Vallalia.Data.TransportBox settings, object userState) {
            if ((this.onBeginSaveKommentareSettingsDelegate == null)) {
                this.onBeginSaveKommentareSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveKommentareSettings);
            }
            if ((this.onEndSaveKommentareSettingsDelegate == null)) {
                this.onEndSaveKommentareSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveKommentareSettings);
            }
            if ((this.onSaveKommentareSettingsCompletedDelegate == null)) {
                this.onSaveKommentareSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKommentareSettingsCompleted);
            }
            // Two slots in the order OnBeginSaveKommentareSettings reads them: mandantId, then the
            // settings box.
            base.InvokeAsync(this.onBeginSaveKommentareSettingsDelegate, new object[] {
                        mandantId,
                        settings}, this.onEndSaveKommentareSettingsDelegate, this.onSaveKommentareSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous call taking the zuordnung enum and one object id. It returns the
        /// TransportBox from the channel, and any failure reaches the caller as an exception.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKommentarObject(Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId) {
            return base.Channel.LoadKommentarObject(zuordnung, zuordnungObjektId);
        }
        
    }
}
#pragma warning restore 1591
