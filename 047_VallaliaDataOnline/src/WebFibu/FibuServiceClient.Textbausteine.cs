/*
 * Forwards calls on the accounting service contract IFibuService to a WCF channel: account
 * assignment for a posting, gross calculation, text-module parsing, saving and loading text
 * modules, checking clearing accounts, and saving postings. Most operations are offered in three
 * forms: a blocking method that calls the channel directly, a Begin/End pair in the
 * asynchronous-result pattern, and an event-based Async method. The event-based path runs through
 * ClientBase.InvokeAsync: the arguments are boxed into an object array, an OnBegin handler unboxes
 * them and calls Begin, an OnEnd handler calls End and boxes the results, and an On…Completed
 * callback raises the matching Completed event. The only shared state is the set of per-operation
 * delegate fields, created on first use and reused after that. The order used to pack each
 * argument array must match the indices its OnBegin handler reads, and the order in each OnEnd
 * result array defines what the event arguments expose as e.Results.
 */
namespace Vallalia.Data.Online.WebFibu {
    using System;
    using Vallalia.BusinessObjects;
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {

        /// <summary>
        /// Boxes the seven arguments into one array in this order, and the registered begin handler
        /// receives that array as its inValues. Any handler reading them must use the same indices,
        /// or an unboxing cast fails: with kontoVon and datumVon swapped, index 1 would hold a
        /// DateTime where a long is expected. The three delegates are created once per client
        /// instance and then reused.
        /// </summary>
        public void LoadKontenByWjRangeAndNummerRangeAsync(long mandantId, long kontoVon, long kontoBis, System.DateTime datumVon, System.DateTime datumBis, Vallalia.BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb, object userState) {
            // Each of these null checks builds its delegate only on the first Async call for this
            // operation, so repeated calls do not allocate new delegates.
            if (this.onBeginLoadKontenByWjRangeAndNummerRangeDelegate == null) {
                this.onBeginLoadKontenByWjRangeAndNummerRangeDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKontenByWjRangeAndNummerRange);
            }
            if (this.onEndLoadKontenByWjRangeAndNummerRangeDelegate == null) {
                this.onEndLoadKontenByWjRangeAndNummerRangeDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKontenByWjRangeAndNummerRange);
            }
            if (this.onLoadKontenByWjRangeAndNummerRangeCompletedDelegate == null) {
                this.onLoadKontenByWjRangeAndNummerRangeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKontenByWjRangeAndNummerRangeCompleted);
            }
            // InvokeAsync calls the begin delegate with the array, calls the end delegate when the
            // channel reports completion, and then posts the completed callback through the
            // synchronization context captured at call time. userState travels unchanged to the
            // event arguments so a caller can tell overlapping requests apart.
            base.InvokeAsync(this.onBeginLoadKontenByWjRangeAndNummerRangeDelegate, new object[] {
                        mandantId,
                        kontoVon,
                        kontoBis,
                        datumVon,
                        datumBis,
                        buchungBilanzTyp,
                        loadWithFibuToHbOrHbToSb}, this.onEndLoadKontenByWjRangeAndNummerRangeDelegate, this.onLoadKontenByWjRangeAndNummerRangeCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks the calling thread until the service replies. Channel failures and service faults
        /// surface here as exceptions rather than as an error value.
        /// </summary>
        public BuchungKontenzuweisungen GetKontenZuweisung(TransportBox buchung, bool mitEb, bool trueOposFalseSkonto) {
            return base.Channel.GetKontenZuweisung(buchung, mitEb, trueOposFalseSkonto);
        }
        
        /// <summary>
        /// The Advanced attribute only hides this member from default IntelliSense lists. The
        /// IAsyncResult returned here must be handed to EndGetKontenZuweisung to obtain the result
        /// or the exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKontenZuweisung(TransportBox buchung, bool mitEb, bool trueOposFalseSkonto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKontenZuweisung(buchung, mitEb, trueOposFalseSkonto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public BuchungKontenzuweisungen EndGetKontenZuweisung(System.IAsyncResult result) {
            return base.Channel.EndGetKontenZuweisung(result);
        }
        
        /// <summary>
        /// Unboxes by position, mirroring the array built in GetKontenZuweisungAsync: index 0 is
        /// the posting box, 1 is mitEb, and 2 is trueOposFalseSkonto. Because both flags are bool,
        /// swapping them in either place would not throw. It would silently pass the wrong flag.
        /// </summary>
        private System.IAsyncResult OnBeginGetKontenZuweisung(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchung = ((TransportBox)(inValues[0]));
            bool mitEb = ((bool)(inValues[1]));
            bool trueOposFalseSkonto = ((bool)(inValues[2]));
            return this.BeginGetKontenZuweisung(buchung, mitEb, trueOposFalseSkonto, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single return value in a one-element array, and that array reaches the
        /// completed event arguments as e.Results. If EndGetKontenZuweisung throws, InvokeAsync
        /// records the exception as the error and no result array is built.
        /// </summary>
        private object[] OnEndGetKontenZuweisung(System.IAsyncResult result) {
            BuchungKontenzuweisungen retVal = this.EndGetKontenZuweisung(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs when InvokeAsync posts completion, and state is the InvokeAsyncCompletedEventArgs
        /// it supplies. With no subscriber, the result and any error are dropped without notice.
        /// Error, Cancelled and UserState are copied as they are into the typed event arguments.
        /// </summary>
        private void OnGetKontenZuweisungCompleted(object state) {
            if ((this.GetKontenZuweisungCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKontenZuweisungCompleted(this, new GetKontenZuweisungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so handlers cannot tell concurrent
        /// GetKontenZuweisung requests apart by state.
        /// </summary>
        public void GetKontenZuweisungAsync(TransportBox buchung, bool mitEb, bool trueOposFalseSkonto) {
            this.GetKontenZuweisungAsync(buchung, mitEb, trueOposFalseSkonto, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the three delegates, then starts the call. The outcome arrives
        /// only through the GetKontenZuweisungCompleted event, never as a return value.
        /// </summary>
        public void GetKontenZuweisungAsync(TransportBox buchung, bool mitEb, bool trueOposFalseSkonto, object userState) {
            if ((this.onBeginGetKontenZuweisungDelegate == null)) {
                this.onBeginGetKontenZuweisungDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKontenZuweisung);
            }
            if ((this.onEndGetKontenZuweisungDelegate == null)) {
                this.onEndGetKontenZuweisungDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKontenZuweisung);
            }
            if ((this.onGetKontenZuweisungCompletedDelegate == null)) {
                this.onGetKontenZuweisungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKontenZuweisungCompleted);
            }
            // The element order buchung, mitEb, trueOposFalseSkonto is the contract with
            // OnBeginGetKontenZuweisung's indices 0, 1 and 2.
            base.InvokeAsync(this.onBeginGetKontenZuweisungDelegate, new object[] {
                        buchung,
                        mitEb,
                        trueOposFalseSkonto}, this.onEndGetKontenZuweisungDelegate, this.onGetKontenZuweisungCompletedDelegate, userState);
        }

        /// <summary>
        /// The result type allows no value, so callers must check HasValue before reading a gross
        /// amount. The blocking call returns whatever the service sends for the given net amount
        /// and posting.
        /// </summary>
        public System.Nullable<decimal> BerechnungBrutto(decimal netto, TransportBox buchung) {
            return base.Channel.BerechnungBrutto(netto, buchung);
        }
        
        /// <summary>
        /// Begin half of BerechnungBrutto. Its IAsyncResult is consumed by EndBerechnungBrutto.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginBerechnungBrutto(decimal netto, TransportBox buchung, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBerechnungBrutto(netto, buchung, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Nullable<decimal> EndBerechnungBrutto(System.IAsyncResult result) {
            return base.Channel.EndBerechnungBrutto(result);
        }
        
        /// <summary>
        /// Index 0 is unboxed as decimal and index 1 as TransportBox. The unboxing always matches
        /// because BerechnungBruttoAsync boxes a parameter that is typed decimal. An int boxed at
        /// index 0 would throw, since unboxing needs the exact type.
        /// </summary>
        private System.IAsyncResult OnBeginBerechnungBrutto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            decimal netto = ((decimal)(inValues[0]));
            TransportBox buchung = ((TransportBox)(inValues[1]));
            return this.BeginBerechnungBrutto(netto, buchung, callback, asyncState);
        }
        
        /// <summary>
        /// A Nullable&lt;decimal&gt; without a value boxes to a null reference, so results[0] is
        /// null when the service returns no amount, and a boxed decimal otherwise.
        /// </summary>
        private object[] OnEndBerechnungBrutto(System.IAsyncResult result) {
            System.Nullable<decimal> retVal = this.EndBerechnungBrutto(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises BerechnungBruttoCompleted only when someone subscribed, forwarding the result
        /// array together with error, cancellation and user state.
        /// </summary>
        private void OnBerechnungBruttoCompleted(object state) {
            if ((this.BerechnungBruttoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.BerechnungBruttoCompleted(this, new BerechnungBruttoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void BerechnungBruttoAsync(decimal netto, TransportBox buchung) {
            this.BerechnungBruttoAsync(netto, buchung, null);
        }
        
        /// <summary>
        /// Same lazy delegate setup as the other Async methods. The array order netto, buchung must
        /// stay aligned with OnBeginBerechnungBrutto.
        /// </summary>
        public void BerechnungBruttoAsync(decimal netto, TransportBox buchung, object userState) {
            if ((this.onBeginBerechnungBruttoDelegate == null)) {
                this.onBeginBerechnungBruttoDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginBerechnungBrutto);
            }
            if ((this.onEndBerechnungBruttoDelegate == null)) {
                this.onEndBerechnungBruttoDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndBerechnungBrutto);
            }
            if ((this.onBerechnungBruttoCompletedDelegate == null)) {
                this.onBerechnungBruttoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBerechnungBruttoCompleted);
            }
            base.InvokeAsync(this.onBeginBerechnungBruttoDelegate, new object[] {
                        netto,
                        buchung}, this.onEndBerechnungBruttoDelegate, this.onBerechnungBruttoCompletedDelegate, userState);
        }

        /// <summary>
        /// Returns a success flag and fills parsedTextAndTextbausteinId through the out parameter.
        /// Both values come from the channel reply of this single blocking call.
        /// </summary>
        public bool ParseBuchungTextbausteinTextBySuchname(out TransportBox parsedTextAndTextbausteinId, TransportBox buchung, string textbausteinSuchname, bool ifNoDataKeepKuerzel) {
            return base.Channel.ParseBuchungTextbausteinTextBySuchname(out parsedTextAndTextbausteinId, buchung, textbausteinSuchname, ifNoDataKeepKuerzel);
        }
        
        /// <summary>
        /// In the asynchronous-result pattern an out parameter is not part of Begin. It is produced
        /// only by the matching End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginParseBuchungTextbausteinTextBySuchname(TransportBox buchung, string textbausteinSuchname, bool ifNoDataKeepKuerzel, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginParseBuchungTextbausteinTextBySuchname(buchung, textbausteinSuchname, ifNoDataKeepKuerzel, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndParseBuchungTextbausteinTextBySuchname(out TransportBox parsedTextAndTextbausteinId, System.IAsyncResult result) {
            return base.Channel.EndParseBuchungTextbausteinTextBySuchname(out parsedTextAndTextbausteinId, result);
        }
        
        /// <summary>
        /// Index 0 is the posting, 1 is the search name string, and 2 is the keep flag, matching
        /// the array in ParseBuchungTextbausteinTextBySuchnameAsync. A null search name unboxes
        /// fine as a null string.
        /// </summary>
        private System.IAsyncResult OnBeginParseBuchungTextbausteinTextBySuchname(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchung = ((TransportBox)(inValues[0]));
            string textbausteinSuchname = ((string)(inValues[1]));
            bool ifNoDataKeepKuerzel = ((bool)(inValues[2]));
            return this.BeginParseBuchungTextbausteinTextBySuchname(buchung, textbausteinSuchname, ifNoDataKeepKuerzel, callback, asyncState);
        }
        
        /// <summary>
        /// Starts the out local at default(TransportBox), which is null, and End then overwrites
        /// it. The result array puts the out value first and the bool second, so e.Results[0] is
        /// the parsed box and e.Results[1] the success flag. Reversing the order would swap what
        /// the event arguments expose.
        /// </summary>
        private object[] OnEndParseBuchungTextbausteinTextBySuchname(System.IAsyncResult result) {
            TransportBox parsedTextAndTextbausteinId = base.GetDefaultValueForInitialization<TransportBox>();
            bool retVal = this.EndParseBuchungTextbausteinTextBySuchname(out parsedTextAndTextbausteinId, result);
            return new object[] {
                    parsedTextAndTextbausteinId,
                    retVal};
        }
        
        /// <summary>
        /// Forwards the two-element result array, out value then flag, to
        /// ParseBuchungTextbausteinTextBySuchnameCompleted if it has subscribers.
        /// </summary>
        private void OnParseBuchungTextbausteinTextBySuchnameCompleted(object state) {
            if ((this.ParseBuchungTextbausteinTextBySuchnameCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ParseBuchungTextbausteinTextBySuchnameCompleted(this, new ParseBuchungTextbausteinTextBySuchnameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void ParseBuchungTextbausteinTextBySuchnameAsync(TransportBox buchung, string textbausteinSuchname, bool ifNoDataKeepKuerzel) {
            this.ParseBuchungTextbausteinTextBySuchnameAsync(buchung, textbausteinSuchname, ifNoDataKeepKuerzel, null);
        }
        
        /// <summary>
        /// Caches the three delegates on the first call. The search variant sends only inputs; its
        /// out box comes back in the result array, not through a parameter.
        /// </summary>
        public void ParseBuchungTextbausteinTextBySuchnameAsync(TransportBox buchung, string textbausteinSuchname, bool ifNoDataKeepKuerzel, object userState) {
            if ((this.onBeginParseBuchungTextbausteinTextBySuchnameDelegate == null)) {
                this.onBeginParseBuchungTextbausteinTextBySuchnameDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginParseBuchungTextbausteinTextBySuchname);
            }
            if ((this.onEndParseBuchungTextbausteinTextBySuchnameDelegate == null)) {
                this.onEndParseBuchungTextbausteinTextBySuchnameDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndParseBuchungTextbausteinTextBySuchname);
            }
            if ((this.onParseBuchungTextbausteinTextBySuchnameCompletedDelegate == null)) {
                this.onParseBuchungTextbausteinTextBySuchnameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnParseBuchungTextbausteinTextBySuchnameCompleted);
            }
            base.InvokeAsync(this.onBeginParseBuchungTextbausteinTextBySuchnameDelegate, new object[] {
                        buchung,
                        textbausteinSuchname,
                        ifNoDataKeepKuerzel}, this.onEndParseBuchungTextbausteinTextBySuchnameDelegate, this.onParseBuchungTextbausteinTextBySuchnameCompletedDelegate, userState);
        }

        /// <summary>
        /// Same shape as the search-name variant, but it takes a numeric text-module id, and the
        /// out value is a plain string instead of a TransportBox.
        /// </summary>
        public bool ParseBuchungTextbausteinTextByBausteinId(out string parsedText, TransportBox buchung, long textbausteinId, bool ifNoDataKeepKuerzel) {
            return base.Channel.ParseBuchungTextbausteinTextByBausteinId(out parsedText, buchung, textbausteinId, ifNoDataKeepKuerzel);
        }
        
        /// <summary>
        /// Begin half without the out parameter, which appears only on
        /// EndParseBuchungTextbausteinTextByBausteinId.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginParseBuchungTextbausteinTextByBausteinId(TransportBox buchung, long textbausteinId, bool ifNoDataKeepKuerzel, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginParseBuchungTextbausteinTextByBausteinId(buchung, textbausteinId, ifNoDataKeepKuerzel, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndParseBuchungTextbausteinTextByBausteinId(out string parsedText, System.IAsyncResult result) {
            return base.Channel.EndParseBuchungTextbausteinTextByBausteinId(out parsedText, result);
        }
        
        /// <summary>
        /// Index 1 is unboxed as long. ParseBuchungTextbausteinTextByBausteinIdAsync boxes its long
        /// parameter, so the exact-type unboxing matches.
        /// </summary>
        private System.IAsyncResult OnBeginParseBuchungTextbausteinTextByBausteinId(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchung = ((TransportBox)(inValues[0]));
            long textbausteinId = ((long)(inValues[1]));
            bool ifNoDataKeepKuerzel = ((bool)(inValues[2]));
            return this.BeginParseBuchungTextbausteinTextByBausteinId(buchung, textbausteinId, ifNoDataKeepKuerzel, callback, asyncState);
        }
        
        /// <summary>
        /// parsedText starts as default(string), null, until End assigns it. e.Results[0] is the
        /// text and e.Results[1] the bool, following the same out-first order as the search-name
        /// variant.
        /// </summary>
        private object[] OnEndParseBuchungTextbausteinTextByBausteinId(System.IAsyncResult result) {
            string parsedText = base.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndParseBuchungTextbausteinTextByBausteinId(out parsedText, result);
            return new object[] {
                    parsedText,
                    retVal};
        }
        
        /// <summary>
        /// Raises ParseBuchungTextbausteinTextByBausteinIdCompleted only when a handler is
        /// attached. Otherwise the parsed text is discarded.
        /// </summary>
        private void OnParseBuchungTextbausteinTextByBausteinIdCompleted(object state) {
            if ((this.ParseBuchungTextbausteinTextByBausteinIdCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ParseBuchungTextbausteinTextByBausteinIdCompleted(this, new ParseBuchungTextbausteinTextByBausteinIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void ParseBuchungTextbausteinTextByBausteinIdAsync(TransportBox buchung, long textbausteinId, bool ifNoDataKeepKuerzel) {
            this.ParseBuchungTextbausteinTextByBausteinIdAsync(buchung, textbausteinId, ifNoDataKeepKuerzel, null);
        }
        
        /// <summary>
        /// The array order buchung, textbausteinId, ifNoDataKeepKuerzel is the one
        /// OnBeginParseBuchungTextbausteinTextByBausteinId reads back.
        /// </summary>
        public void ParseBuchungTextbausteinTextByBausteinIdAsync(TransportBox buchung, long textbausteinId, bool ifNoDataKeepKuerzel, object userState) {
            if ((this.onBeginParseBuchungTextbausteinTextByBausteinIdDelegate == null)) {
                this.onBeginParseBuchungTextbausteinTextByBausteinIdDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginParseBuchungTextbausteinTextByBausteinId);
            }
            if ((this.onEndParseBuchungTextbausteinTextByBausteinIdDelegate == null)) {
                this.onEndParseBuchungTextbausteinTextByBausteinIdDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndParseBuchungTextbausteinTextByBausteinId);
            }
            if ((this.onParseBuchungTextbausteinTextByBausteinIdCompletedDelegate == null)) {
                this.onParseBuchungTextbausteinTextByBausteinIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnParseBuchungTextbausteinTextByBausteinIdCompleted);
            }
            base.InvokeAsync(this.onBeginParseBuchungTextbausteinTextByBausteinIdDelegate, new object[] {
                        buchung,
                        textbausteinId,
                        ifNoDataKeepKuerzel}, this.onEndParseBuchungTextbausteinTextByBausteinIdDelegate, this.onParseBuchungTextbausteinTextByBausteinIdCompletedDelegate, userState);
        }

        /// <summary>
        /// Unlike the two variants above, this one sends the text to parse itself and returns the
        /// parsed string directly, with no success flag or out parameter.
        /// </summary>
        public string ParseBuchungTextbausteinText(TransportBox buchung, string toParseTextbausteinText, bool ifNoDataKeepKuerzel) {
            return base.Channel.ParseBuchungTextbausteinText(buchung, toParseTextbausteinText, ifNoDataKeepKuerzel);
        }
        
        /// <summary>
        /// Begin half. The matching End returns the parsed string.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginParseBuchungTextbausteinText(TransportBox buchung, string toParseTextbausteinText, bool ifNoDataKeepKuerzel, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginParseBuchungTextbausteinText(buchung, toParseTextbausteinText, ifNoDataKeepKuerzel, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndParseBuchungTextbausteinText(System.IAsyncResult result) {
            return base.Channel.EndParseBuchungTextbausteinText(result);
        }
        
        /// <summary>
        /// Index 1 is the raw text, cast as string. A null entry casts to a null string without
        /// error.
        /// </summary>
        private System.IAsyncResult OnBeginParseBuchungTextbausteinText(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchung = ((TransportBox)(inValues[0]));
            string toParseTextbausteinText = ((string)(inValues[1]));
            bool ifNoDataKeepKuerzel = ((bool)(inValues[2]));
            return this.BeginParseBuchungTextbausteinText(buchung, toParseTextbausteinText, ifNoDataKeepKuerzel, callback, asyncState);
        }
        
        /// <summary>
        /// The single parsed string becomes e.Results[0]. A null reply is stored as a null element.
        /// </summary>
        private object[] OnEndParseBuchungTextbausteinText(System.IAsyncResult result) {
            string retVal = this.EndParseBuchungTextbausteinText(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises ParseBuchungTextbausteinTextCompleted for subscribers with the one-element result
        /// array.
        /// </summary>
        private void OnParseBuchungTextbausteinTextCompleted(object state) {
            if ((this.ParseBuchungTextbausteinTextCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ParseBuchungTextbausteinTextCompleted(this, new ParseBuchungTextbausteinTextCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void ParseBuchungTextbausteinTextAsync(TransportBox buchung, string toParseTextbausteinText, bool ifNoDataKeepKuerzel) {
            this.ParseBuchungTextbausteinTextAsync(buchung, toParseTextbausteinText, ifNoDataKeepKuerzel, null);
        }
        
        /// <summary>
        /// Same three-delegate caching as the other operations, then starts the call with the text
        /// and flags in the order OnBeginParseBuchungTextbausteinText expects.
        /// </summary>
        public void ParseBuchungTextbausteinTextAsync(TransportBox buchung, string toParseTextbausteinText, bool ifNoDataKeepKuerzel, object userState) {
            if ((this.onBeginParseBuchungTextbausteinTextDelegate == null)) {
                this.onBeginParseBuchungTextbausteinTextDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginParseBuchungTextbausteinText);
            }
            if ((this.onEndParseBuchungTextbausteinTextDelegate == null)) {
                this.onEndParseBuchungTextbausteinTextDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndParseBuchungTextbausteinText);
            }
            if ((this.onParseBuchungTextbausteinTextCompletedDelegate == null)) {
                this.onParseBuchungTextbausteinTextCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnParseBuchungTextbausteinTextCompleted);
            }
            base.InvokeAsync(this.onBeginParseBuchungTextbausteinTextDelegate, new object[] {
                        buchung,
                        toParseTextbausteinText,
                        ifNoDataKeepKuerzel}, this.onEndParseBuchungTextbausteinTextDelegate, this.onParseBuchungTextbausteinTextCompletedDelegate, userState);
        }

        /// <summary>
        /// The argument is serialized to the service and not updated in place, so any values the
        /// service sets on the saved module reach the caller only through the returned
        /// TransportBox.
        /// </summary>
        public TransportBox SaveTextbaustein(TransportBox baustein) {
            return base.Channel.SaveTextbaustein(baustein);
        }
        
        /// <summary>
        /// Begin half of SaveTextbaustein.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveTextbaustein(TransportBox baustein, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveTextbaustein(baustein, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSaveTextbaustein(System.IAsyncResult result) {
            return base.Channel.EndSaveTextbaustein(result);
        }
        
        /// <summary>
        /// Single input at index 0, matching the one-element array in SaveTextbausteinAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSaveTextbaustein(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox baustein = ((TransportBox)(inValues[0]));
            return this.BeginSaveTextbaustein(baustein, callback, asyncState);
        }
        
        /// <summary>
        /// The returned box becomes e.Results[0] of the completed event arguments.
        /// </summary>
        private object[] OnEndSaveTextbaustein(System.IAsyncResult result) {
            TransportBox retVal = this.EndSaveTextbaustein(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SaveTextbausteinCompleted for subscribers. An error during the save arrives here
        /// in e.Error rather than as a thrown exception.
        /// </summary>
        private void OnSaveTextbausteinCompleted(object state) {
            if ((this.SaveTextbausteinCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveTextbausteinCompleted(this, new SaveTextbausteinCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void SaveTextbausteinAsync(TransportBox baustein) {
            this.SaveTextbausteinAsync(baustein, null);
        }
        
        /// <summary>
        /// Caches the delegates and starts the save. The saved box is available only from
        /// SaveTextbausteinCompleted.
        /// </summary>
        public void SaveTextbausteinAsync(TransportBox baustein, object userState) {
            if ((this.onBeginSaveTextbausteinDelegate == null)) {
                this.onBeginSaveTextbausteinDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveTextbaustein);
            }
            if ((this.onEndSaveTextbausteinDelegate == null)) {
                this.onEndSaveTextbausteinDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveTextbaustein);
            }
            if ((this.onSaveTextbausteinCompletedDelegate == null)) {
                this.onSaveTextbausteinCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveTextbausteinCompleted);
            }
            base.InvokeAsync(this.onBeginSaveTextbausteinDelegate, new object[] {
                        baustein}, this.onEndSaveTextbausteinDelegate, this.onSaveTextbausteinCompletedDelegate, userState);
        }

        /// <summary>
        /// Loads the text modules for one client id in a single blocking call and returns the
        /// service's reply box.
        /// </summary>
        public TransportBox LoadTextbausteineMandant(long mandantId) {
            return base.Channel.LoadTextbausteineMandant(mandantId);
        }
        
        /// <summary>
        /// Begin half of LoadTextbausteineMandant.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadTextbausteineMandant(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadTextbausteineMandant(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadTextbausteineMandant(System.IAsyncResult result) {
            return base.Channel.EndLoadTextbausteineMandant(result);
        }
        
        /// <summary>
        /// mandantId is unboxed as long. The boxed value is always a long because
        /// LoadTextbausteineMandantAsync takes a long parameter.
        /// </summary>
        private System.IAsyncResult OnBeginLoadTextbausteineMandant(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginLoadTextbausteineMandant(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// The loaded box becomes e.Results[0].
        /// </summary>
        private object[] OnEndLoadTextbausteineMandant(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadTextbausteineMandant(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadTextbausteineMandantCompleted only when handlers are attached.
        /// </summary>
        private void OnLoadTextbausteineMandantCompleted(object state) {
            if ((this.LoadTextbausteineMandantCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadTextbausteineMandantCompleted(this, new LoadTextbausteineMandantCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void LoadTextbausteineMandantAsync(long mandantId) {
            this.LoadTextbausteineMandantAsync(mandantId, null);
        }
        
        /// <summary>
        /// Caches the three delegates and passes the id as the only array element.
        /// </summary>
        public void LoadTextbausteineMandantAsync(long mandantId, object userState) {
            if ((this.onBeginLoadTextbausteineMandantDelegate == null)) {
                this.onBeginLoadTextbausteineMandantDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadTextbausteineMandant);
            }
            if ((this.onEndLoadTextbausteineMandantDelegate == null)) {
                this.onEndLoadTextbausteineMandantDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadTextbausteineMandant);
            }
            if ((this.onLoadTextbausteineMandantCompletedDelegate == null)) {
                this.onLoadTextbausteineMandantCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadTextbausteineMandantCompleted);
            }
            base.InvokeAsync(this.onBeginLoadTextbausteineMandantDelegate, new object[] {
                        mandantId}, this.onEndLoadTextbausteineMandantDelegate, this.onLoadTextbausteineMandantCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes no arguments and returns the service's archive box.
        /// </summary>
        public TransportBox LoadTextbausteineArchiv() {
            return base.Channel.LoadTextbausteineArchiv();
        }
        
        /// <summary>
        /// Begin half with only the callback and state, since the operation has no inputs.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadTextbausteineArchiv(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadTextbausteineArchiv(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadTextbausteineArchiv(System.IAsyncResult result) {
            return base.Channel.EndLoadTextbausteineArchiv(result);
        }
        
        /// <summary>
        /// Ignores inValues entirely, which is why LoadTextbausteineArchivAsync can pass null
        /// instead of an array.
        /// </summary>
        private System.IAsyncResult OnBeginLoadTextbausteineArchiv(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLoadTextbausteineArchiv(callback, asyncState);
        }
        
        /// <summary>
        /// The archive box becomes e.Results[0].
        /// </summary>
        private object[] OnEndLoadTextbausteineArchiv(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadTextbausteineArchiv(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadTextbausteineArchivCompleted for subscribers.
        /// </summary>
        private void OnLoadTextbausteineArchivCompleted(object state) {
            if ((this.LoadTextbausteineArchivCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadTextbausteineArchivCompleted(this, new LoadTextbausteineArchivCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void LoadTextbausteineArchivAsync() {
            this.LoadTextbausteineArchivAsync(null);
        }
        
        /// <summary>
        /// The argument array is null here because the operation has no inputs, and
        /// OnBeginLoadTextbausteineArchiv never reads it.
        /// </summary>
        public void LoadTextbausteineArchivAsync(object userState) {
            if ((this.onBeginLoadTextbausteineArchivDelegate == null)) {
                this.onBeginLoadTextbausteineArchivDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadTextbausteineArchiv);
            }
            if ((this.onEndLoadTextbausteineArchivDelegate == null)) {
                this.onEndLoadTextbausteineArchivDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadTextbausteineArchiv);
            }
            if ((this.onLoadTextbausteineArchivCompletedDelegate == null)) {
                this.onLoadTextbausteineArchivCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadTextbausteineArchivCompleted);
            }
            base.InvokeAsync(this.onBeginLoadTextbausteineArchivDelegate, null, this.onEndLoadTextbausteineArchivDelegate, this.onLoadTextbausteineArchivCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends the posting box to the service and returns the box it answers with.
        /// </summary>
        public TransportBox CheckMultiBuchungVerrechnungKonten(TransportBox buchung) {
            return base.Channel.CheckMultiBuchungVerrechnungKonten(buchung);
        }
        
        /// <summary>
        /// Begin half of CheckMultiBuchungVerrechnungKonten.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckMultiBuchungVerrechnungKonten(TransportBox buchung, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckMultiBuchungVerrechnungKonten(buchung, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndCheckMultiBuchungVerrechnungKonten(System.IAsyncResult result) {
            return base.Channel.EndCheckMultiBuchungVerrechnungKonten(result);
        }
        
        /// <summary>
        /// The posting is taken from index 0, the only element
        /// CheckMultiBuchungVerrechnungKontenAsync packs.
        /// </summary>
        private System.IAsyncResult OnBeginCheckMultiBuchungVerrechnungKonten(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox buchung = ((TransportBox)(inValues[0]));
            return this.BeginCheckMultiBuchungVerrechnungKonten(buchung, callback, asyncState);
        }
        
        /// <summary>
        /// The reply box becomes e.Results[0].
        /// </summary>
        private object[] OnEndCheckMultiBuchungVerrechnungKonten(System.IAsyncResult result) {
            TransportBox retVal = this.EndCheckMultiBuchungVerrechnungKonten(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises CheckMultiBuchungVerrechnungKontenCompleted only for attached handlers. Errors
        /// and cancellation pass through unchanged.
        /// </summary>
        private void OnCheckMultiBuchungVerrechnungKontenCompleted(object state) {
            if ((this.CheckMultiBuchungVerrechnungKontenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckMultiBuchungVerrechnungKontenCompleted(this, new CheckMultiBuchungVerrechnungKontenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void CheckMultiBuchungVerrechnungKontenAsync(TransportBox buchung) {
            this.CheckMultiBuchungVerrechnungKontenAsync(buchung, null);
        }
        
        /// <summary>
        /// Caches the delegates and starts the check with the posting as the single array element.
        /// </summary>
        public void CheckMultiBuchungVerrechnungKontenAsync(TransportBox buchung, object userState) {
            if ((this.onBeginCheckMultiBuchungVerrechnungKontenDelegate == null)) {
                this.onBeginCheckMultiBuchungVerrechnungKontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginCheckMultiBuchungVerrechnungKonten);
            }
            if ((this.onEndCheckMultiBuchungVerrechnungKontenDelegate == null)) {
                this.onEndCheckMultiBuchungVerrechnungKontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndCheckMultiBuchungVerrechnungKonten);
            }
            if ((this.onCheckMultiBuchungVerrechnungKontenCompletedDelegate == null)) {
                this.onCheckMultiBuchungVerrechnungKontenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckMultiBuchungVerrechnungKontenCompleted);
            }
            base.InvokeAsync(this.onBeginCheckMultiBuchungVerrechnungKontenDelegate, new object[] {
                        buchung}, this.onEndCheckMultiBuchungVerrechnungKontenDelegate, this.onCheckMultiBuchungVerrechnungKontenCompletedDelegate, userState);
        }

        /// <summary>
        /// Saves a posting in a blocking call and returns the box from the service reply. As with
        /// SaveTextbaustein, service-side changes appear only in the returned box, not in the
        /// argument.
        /// </summary>
        public TransportBox SaveBuchung(TransportBox buchung) {
            return base.Channel.SaveBuchung(buchung);
        }
        
        /// <summary>
        /// Begin half of SaveBuchung. The returned IAsyncResult identifies this save when the call
        /// is completed.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveBuchung(TransportBox buchung, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveBuchung(buchung, callback, asyncState);
        }
    }
}
