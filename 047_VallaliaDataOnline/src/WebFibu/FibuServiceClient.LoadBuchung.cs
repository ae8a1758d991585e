/*
 * Wraps a WCF service channel so each of its booking and account operations can be called three
 * ways: synchronously, as a Begin/End pair forwarded straight to base.Channel, or through an
 * event-based XxxAsync method. The event path runs through ClientBase.InvokeAsync. The Async
 * method packs its arguments into an object array, OnBeginXxx unpacks that array by position and
 * starts the Begin call, and OnEndXxx finishes the call and wraps the result in a one-element
 * array. OnXxxCompleted then raises the matching Completed event with that array, any error, the
 * cancel flag and the caller's user state. The per-operation delegate fields are created on the
 * first Async call and reused on later calls.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using Vallalia;
namespace Vallalia.Data.Online.WebFibu
{
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService
    {
        /// <summary>
        /// Starts the check on the channel without blocking. The returned IAsyncResult must later
        /// go to EndHasVerrechnungskontenzuordnung. The Advanced browsable state keeps this pair
        /// out of default IntelliSense listings, which steers callers toward the event-based Async
        /// method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginHasVerrechnungskontenzuordnung(long mandantId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginHasVerrechnungskontenzuordnung(mandantId, callback, asyncState);
        }

        /// <summary>
        /// Blocks until the call started by the matching Begin call has finished, then returns the
        /// service's boolean. A fault or communication failure from the service surfaces here as an
        /// exception, not in the Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndHasVerrechnungskontenzuordnung(System.IAsyncResult result)
        {
            return base.Channel.EndHasVerrechnungskontenzuordnung(result);
        }
        
        /// <summary>
        /// Used as the BeginOperationDelegate for InvokeAsync, which hands back the same array the
        /// Async method built. The index used here must match the position in that array.
        /// </summary>
        private System.IAsyncResult OnBeginHasVerrechnungskontenzuordnung(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Unboxing needs the exact boxed type; a boxed int in slot 0 would throw
            // InvalidCastException even though int widens to long.
            long mandantId = ((long)(inValues[0]));
            return this.BeginHasVerrechnungskontenzuordnung(mandantId, callback, asyncState);
        }
        
        /// <summary>
        /// Used as the EndOperationDelegate. InvokeAsync calls it once the Begin call completes; if
        /// the End call throws, InvokeAsync records the exception as the completion error instead
        /// of a result.
        /// </summary>
        private object[] OnEndHasVerrechnungskontenzuordnung(System.IAsyncResult result)
        {
            bool retVal = this.EndHasVerrechnungskontenzuordnung(result);
            // The single boolean is wrapped in an array because InvokeAsync carries results as
            // object[]; it reaches the handler as e.Results.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs as the SendOrPostCallback that InvokeAsync posts when the operation ends, on the
        /// synchronization context captured when the Async method was called, such as a UI thread.
        /// </summary>
        private void OnHasVerrechnungskontenzuordnungCompleted(object state)
        {
            // With no subscriber the outcome, including any error, is dropped without notice.
            if ((this.HasVerrechnungskontenzuordnungCompleted != null))
            {
                // The state posted by InvokeAsync is its InvokeAsyncCompletedEventArgs, so this
                // cast holds for every callback that reaches this method.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // The sender is this client, and UserState is the object given to the Async
                // overload, which lets a handler tell overlapping calls apart.
                this.HasVerrechnungskontenzuordnungCompleted(this, new HasVerrechnungskontenzuordnungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload that passes a null user state, so handlers cannot tell concurrent
        /// calls made through it apart by UserState.
        /// </summary>
        public void HasVerrechnungskontenzuordnungAsync(long mandantId)
        {
            this.HasVerrechnungskontenzuordnungAsync(mandantId, null);
        }
        
        /// <summary>
        /// Returns at once; the result arrives only through
        /// HasVerrechnungskontenzuordnungCompleted, so subscribe before calling.
        /// </summary>
        public void HasVerrechnungskontenzuordnungAsync(long mandantId, object userState)
        {
            // The three delegates are built on first use and kept in fields, so later calls reuse
            // them instead of allocating new ones.
            if ((this.onBeginHasVerrechnungskontenzuordnungDelegate == null))
            {
                this.onBeginHasVerrechnungskontenzuordnungDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginHasVerrechnungskontenzuordnung);
            }
            if ((this.onEndHasVerrechnungskontenzuordnungDelegate == null))
            {
                this.onEndHasVerrechnungskontenzuordnungDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndHasVerrechnungskontenzuordnung);
            }
            if ((this.onHasVerrechnungskontenzuordnungCompletedDelegate == null))
            {
                this.onHasVerrechnungskontenzuordnungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHasVerrechnungskontenzuordnungCompleted);
            }
            // The array order here defines the indexes OnBeginHasVerrechnungskontenzuordnung
            // reads; the two methods must change together.
            base.InvokeAsync(this.onBeginHasVerrechnungskontenzuordnungDelegate, new object[] {
                        mandantId}, this.onEndHasVerrechnungskontenzuordnungDelegate, this.onHasVerrechnungskontenzuordnungCompletedDelegate, userState);
        }

        /// <summary>
        /// Synchronous call that blocks the calling thread until the service returns the
        /// TransportBox or throws.
        /// </summary>
        public TransportBox LoadEuroUmrechnungskurse(string isoWaehrung)
        {
            return base.Channel.LoadEuroUmrechnungskurse(isoWaehrung);
        }
        
        /// <summary>
        /// Asynchronous start of the currency-rate load; pair with EndLoadEuroUmrechnungskurse
        /// using the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadEuroUmrechnungskurse(string isoWaehrung, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadEuroUmrechnungskurse(isoWaehrung, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call begun by BeginLoadEuroUmrechnungskurse, returning the TransportBox or
        /// rethrowing the service failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadEuroUmrechnungskurse(System.IAsyncResult result)
        {
            return base.Channel.EndLoadEuroUmrechnungskurse(result);
        }
        
        /// <summary>
        /// Unpacks the one-element argument array built by LoadEuroUmrechnungskurseAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadEuroUmrechnungskurse(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // A null string in slot 0 passes this cast unchanged, so null reaches the service as
            // the currency argument.
            string isoWaehrung = ((string)(inValues[0]));
            return this.BeginLoadEuroUmrechnungskurse(isoWaehrung, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the TransportBox so InvokeAsync can deliver it as e.Results.
        /// </summary>
        private object[] OnEndLoadEuroUmrechnungskurse(System.IAsyncResult result)
        {
            TransportBox retVal = this.EndLoadEuroUmrechnungskurse(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Posted back by InvokeAsync to the caller's synchronization context once the rate load
        /// has finished or failed.
        /// </summary>
        private void OnLoadEuroUmrechnungskurseCompleted(object state)
        {
            // Skipped entirely when no handler is attached.
            if ((this.LoadEuroUmrechnungskurseCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadEuroUmrechnungskurseCompleted(this, new LoadEuroUmrechnungskurseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same as the two-argument overload with a null user state.
        /// </summary>
        public void LoadEuroUmrechnungskurseAsync(string isoWaehrung)
        {
            this.LoadEuroUmrechnungskurseAsync(isoWaehrung, null);
        }
        
        /// <summary>
        /// Event-based entry point; the result is delivered only through
        /// LoadEuroUmrechnungskurseCompleted.
        /// </summary>
        public void LoadEuroUmrechnungskurseAsync(string isoWaehrung, object userState)
        {
            if ((this.onBeginLoadEuroUmrechnungskurseDelegate == null))
            {
                this.onBeginLoadEuroUmrechnungskurseDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadEuroUmrechnungskurse);
            }
            if ((this.onEndLoadEuroUmrechnungskurseDelegate == null))
            {
                this.onEndLoadEuroUmrechnungskurseDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadEuroUmrechnungskurse);
            }
            if ((this.onLoadEuroUmrechnungskurseCompletedDelegate == null))
            {
                this.onLoadEuroUmrechnungskurseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadEuroUmrechnungskurseCompleted);
            }
            // The argument array holds just the currency string, matching index 0 in
            // OnBeginLoadEuroUmrechnungskurse.
            base.InvokeAsync(this.onBeginLoadEuroUmrechnungskurseDelegate, new object[] {
                        isoWaehrung}, this.onEndLoadEuroUmrechnungskurseDelegate, this.onLoadEuroUmrechnungskurseCompletedDelegate, userState);
        }

        /// <summary>
        /// Synchronous load; the three flags are passed through untouched, so the service alone
        /// decides what each combination, including all false, returns.
        /// </summary>
        public TransportBox LoadBebuchteKonten(long mandantId, long wirtschaftsjahrId, bool sachkonten, bool debitoren, bool kreditoren)
        {
            return base.Channel.LoadBebuchteKonten(mandantId, wirtschaftsjahrId, sachkonten, debitoren, kreditoren);
        }
        
        /// <summary>
        /// Starts the account load without blocking; the five arguments go to the channel in the
        /// same order as the synchronous form.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBebuchteKonten(long mandantId, long wirtschaftsjahrId, bool sachkonten, bool debitoren, bool kreditoren, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadBebuchteKonten(mandantId, wirtschaftsjahrId, sachkonten, debitoren, kreditoren, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the account load begun above and returns its TransportBox, or throws the
        /// service failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadBebuchteKonten(System.IAsyncResult result)
        {
            return base.Channel.EndLoadBebuchteKonten(result);
        }
        
        /// <summary>
        /// The five slots are read in the order LoadBebuchteKontenAsync packs them: two ids, then
        /// the three flags.
        /// </summary>
        private System.IAsyncResult OnBeginLoadBebuchteKonten(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Slots 0 and 1 are both boxed longs, so swapping them in only one of the two methods
            // would not throw. Packing (5, 2024) and reading them swapped would send mandantId
            // 2024 and wirtschaftsjahrId 5.
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            // The three flags share one type as well; reordering them in one place silently
            // changes which account kinds are requested.
            bool sachkonten = ((bool)(inValues[2]));
            bool debitoren = ((bool)(inValues[3]));
            bool kreditoren = ((bool)(inValues[4]));
            return this.BeginLoadBebuchteKonten(mandantId, wirtschaftsjahrId, sachkonten, debitoren, kreditoren, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the TransportBox for delivery through e.Results.
        /// </summary>
        private object[] OnEndLoadBebuchteKonten(System.IAsyncResult result)
        {
            TransportBox retVal = this.EndLoadBebuchteKonten(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadBebuchteKontenCompleted on the captured synchronization context when a
        /// handler is attached.
        /// </summary>
        private void OnLoadBebuchteKontenCompleted(object state)
        {
            if ((this.LoadBebuchteKontenCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBebuchteKontenCompleted(this, new LoadBebuchteKontenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards to the user-state overload with null.
        /// </summary>
        public void LoadBebuchteKontenAsync(long mandantId, long wirtschaftsjahrId, bool sachkonten, bool debitoren, bool kreditoren)
        {
            this.LoadBebuchteKontenAsync(mandantId, wirtschaftsjahrId, sachkonten, debitoren, kreditoren, null);
        }
        
        /// <summary>
        /// Queues the account load through InvokeAsync and returns at once.
        /// </summary>
        public void LoadBebuchteKontenAsync(long mandantId, long wirtschaftsjahrId, bool sachkonten, bool debitoren, bool kreditoren, object userState)
        {
            if ((this.onBeginLoadBebuchteKontenDelegate == null))
            {
                this.onBeginLoadBebuchteKontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadBebuchteKonten);
            }
            if ((this.onEndLoadBebuchteKontenDelegate == null))
            {
                this.onEndLoadBebuchteKontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadBebuchteKonten);
            }
            if ((this.onLoadBebuchteKontenCompletedDelegate == null))
            {
                this.onLoadBebuchteKontenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBebuchteKontenCompleted);
            }
            // Element order must stay mandantId, wirtschaftsjahrId, sachkonten, debitoren,
            // kreditoren to match the indexes read in OnBeginLoadBebuchteKonten.
            base.InvokeAsync(this.onBeginLoadBebuchteKontenDelegate, new object[] {
                        mandantId,
                        wirtschaftsjahrId,
                        sachkonten,
                        debitoren,
                        kreditoren}, this.onEndLoadBebuchteKontenDelegate, this.onLoadBebuchteKontenCompletedDelegate, userState);
        }

        /// <summary>
        /// Loads one booking by id, blocking until the service answers.
        /// </summary>
        public TransportBox LoadBuchung(long buchungId)
        {
            return base.Channel.LoadBuchung(buchungId);
        }
        
        /// <summary>
        /// Non-blocking start of the single-booking load; completes with EndLoadBuchung.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchung(long buchungId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadBuchung(buchungId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the booking's TransportBox or rethrows the failure recorded for the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadBuchung(System.IAsyncResult result)
        {
            return base.Channel.EndLoadBuchung(result);
        }
        
        /// <summary>
        /// Reads the booking id from slot 0 of the array built by LoadBuchungAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadBuchung(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long buchungId = ((long)(inValues[0]));
            return this.BeginLoadBuchung(buchungId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single TransportBox result for InvokeAsync.
        /// </summary>
        private object[] OnEndLoadBuchung(System.IAsyncResult result)
        {
            TransportBox retVal = this.EndLoadBuchung(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the completion to LoadBuchungCompleted subscribers, if any.
        /// </summary>
        private void OnLoadBuchungCompleted(object state)
        {
            if ((this.LoadBuchungCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBuchungCompleted(this, new LoadBuchungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload without user state; passes null.
        /// </summary>
        public void LoadBuchungAsync(long buchungId)
        {
            this.LoadBuchungAsync(buchungId, null);
        }
        
        /// <summary>
        /// Lazily builds the three LoadBuchung delegates, then hands the call to InvokeAsync.
        /// </summary>
        public void LoadBuchungAsync(long buchungId, object userState)
        {
            if ((this.onBeginLoadBuchungDelegate == null))
            {
                this.onBeginLoadBuchungDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadBuchung);
            }
            if ((this.onEndLoadBuchungDelegate == null))
            {
                this.onEndLoadBuchungDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadBuchung);
            }
            if ((this.onLoadBuchungCompletedDelegate == null))
            {
                this.onLoadBuchungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungCompleted);
            }
            // The id is boxed as a long here, which is what the unboxing cast in
            // OnBeginLoadBuchung expects.
            base.InvokeAsync(this.onBeginLoadBuchungDelegate, new object[] {
                        buchungId}, this.onEndLoadBuchungDelegate, this.onLoadBuchungCompletedDelegate, userState);
        }

        /// <summary>
        /// Looks a booking up by its number within a mandant and fiscal year, further narrowed by
        /// the two enum values, blocking until the service answers.
        /// </summary>
        public TransportBox LoadBuchungByNr(long mandantId, long wirtschaftsjahrId, long nr, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen art)
        {
            return base.Channel.LoadBuchungByNr(mandantId, wirtschaftsjahrId, nr, typ, art);
        }
        
        /// <summary>
        /// Starts the number lookup asynchronously with the same five arguments in the same order.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchungByNr(long mandantId, long wirtschaftsjahrId, long nr, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen art, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadBuchungByNr(mandantId, wirtschaftsjahrId, nr, typ, art, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the number lookup and returns its TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadBuchungByNr(System.IAsyncResult result)
        {
            return base.Channel.EndLoadBuchungByNr(result);
        }
        
        /// <summary>
        /// Unpacks the five positional arguments packed by LoadBuchungByNrAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadBuchungByNr(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Slots 0 to 2 are all longs, so a mix-up between mandant, fiscal year and number
            // would not be caught by the casts.
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            long nr = ((long)(inValues[2]));
            // Enum values unbox to their own enum type; a boxed underlying integer would throw
            // InvalidCastException here.
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[3]));
            Vallalia.BuchungswertKennzeichen art = ((Vallalia.BuchungswertKennzeichen)(inValues[4]));
            return this.BeginLoadBuchungByNr(mandantId, wirtschaftsjahrId, nr, typ, art, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the lookup result for e.Results.
        /// </summary>
        private object[] OnEndLoadBuchungByNr(System.IAsyncResult result)
        {
            TransportBox retVal = this.EndLoadBuchungByNr(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadBuchungByNrCompleted on the captured context when a handler exists.
        /// </summary>
        private void OnLoadBuchungByNrCompleted(object state)
        {
            if ((this.LoadBuchungByNrCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBuchungByNrCompleted(this, new LoadBuchungByNrCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null user state to the full overload.
        /// </summary>
        public void LoadBuchungByNrAsync(long mandantId, long wirtschaftsjahrId, long nr, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen art)
        {
            this.LoadBuchungByNrAsync(mandantId, wirtschaftsjahrId, nr, typ, art, null);
        }
        
        /// <summary>
        /// Event-based form of the number lookup; the result arrives via LoadBuchungByNrCompleted.
        /// </summary>
        public void LoadBuchungByNrAsync(long mandantId, long wirtschaftsjahrId, long nr, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen art, object userState)
        {
            if ((this.onBeginLoadBuchungByNrDelegate == null))
            {
                this.onBeginLoadBuchungByNrDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadBuchungByNr);
            }
            if ((this.onEndLoadBuchungByNrDelegate == null))
            {
                this.onEndLoadBuchungByNrDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadBuchungByNr);
            }
            if ((this.onLoadBuchungByNrCompletedDelegate == null))
            {
                this.onLoadBuchungByNrCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungByNrCompleted);
            }
            // Order here must match indexes 0 to 4 in OnBeginLoadBuchungByNr.
            base.InvokeAsync(this.onBeginLoadBuchungByNrDelegate, new object[] {
                        mandantId,
                        wirtschaftsjahrId,
                        nr,
                        typ,
                        art}, this.onEndLoadBuchungByNrDelegate, this.onLoadBuchungByNrCompletedDelegate, userState);
        }

        /// <summary>
        /// Synchronous call with eight arguments covering ids, type, value markers, accounts, a
        /// date range and a filter box, returning the service's TransportBox.
        /// </summary>
        public TransportBox LoadMinMaxCountBuchungen(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] typKzs, long[] kontenIds, System.DateTime beginn, System.DateTime ende, TransportBox filter)
        {
            return base.Channel.LoadMinMaxCountBuchungen(mandantId, wirtschaftsjahrId, typ, typKzs, kontenIds, beginn, ende, filter);
        }
        
        /// <summary>
        /// Begins the min/max/count query; the filter TransportBox and the arrays are handed to the
        /// channel as given.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMinMaxCountBuchungen(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] typKzs, long[] kontenIds, System.DateTime beginn, System.DateTime ende, TransportBox filter, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadMinMaxCountBuchungen(mandantId, wirtschaftsjahrId, typ, typKzs, kontenIds, beginn, ende, filter, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the query and returns its TransportBox or throws.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadMinMaxCountBuchungen(System.IAsyncResult result)
        {
            return base.Channel.EndLoadMinMaxCountBuchungen(result);
        }
        
        /// <summary>
        /// Reads eight slots in the order LoadMinMaxCountBuchungenAsync packs them.
        /// </summary>
        private System.IAsyncResult OnBeginLoadMinMaxCountBuchungen(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[2]));
            // Array casts are reference conversions, so a null array passes through as null rather
            // than failing.
            Vallalia.BuchungswertKennzeichen[] typKzs = ((Vallalia.BuchungswertKennzeichen[])(inValues[3]));
            long[] kontenIds = ((long[])(inValues[4]));
            // The two dates are boxed DateTime values; swapping slots 5 and 6 in one method only
            // would pass an inverted range without any cast error.
            System.DateTime beginn = ((System.DateTime)(inValues[5]));
            System.DateTime ende = ((System.DateTime)(inValues[6]));
            // The filter is read last, from slot 7.
            TransportBox filter = ((TransportBox)(inValues[7]));
            return this.BeginLoadMinMaxCountBuchungen(mandantId, wirtschaftsjahrId, typ, typKzs, kontenIds, beginn, ende, filter, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the query result for InvokeAsync.
        /// </summary>
        private object[] OnEndLoadMinMaxCountBuchungen(System.IAsyncResult result)
        {
            TransportBox retVal = this.EndLoadMinMaxCountBuchungen(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadMinMaxCountBuchungenCompleted on the captured context when subscribed.
        /// </summary>
        private void OnLoadMinMaxCountBuchungenCompleted(object state)
        {
            if ((this.LoadMinMaxCountBuchungenCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMinMaxCountBuchungenCompleted(this, new LoadMinMaxCountBuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same as the full overload with null user state.
        /// </summary>
        public void LoadMinMaxCountBuchungenAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] typKzs, long[] kontenIds, System.DateTime beginn, System.DateTime ende, TransportBox filter)
        {
            this.LoadMinMaxCountBuchungenAsync(mandantId, wirtschaftsjahrId, typ, typKzs, kontenIds, beginn, ende, filter, null);
        }
        
        /// <summary>
        /// Queues the query through InvokeAsync and returns immediately.
        /// </summary>
        public void LoadMinMaxCountBuchungenAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] typKzs, long[] kontenIds, System.DateTime beginn, System.DateTime ende, TransportBox filter, object userState)
        {
            if ((this.onBeginLoadMinMaxCountBuchungenDelegate == null))
            {
                this.onBeginLoadMinMaxCountBuchungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadMinMaxCountBuchungen);
            }
            if ((this.onEndLoadMinMaxCountBuchungenDelegate == null))
            {
                this.onEndLoadMinMaxCountBuchungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadMinMaxCountBuchungen);
            }
            if ((this.onLoadMinMaxCountBuchungenCompletedDelegate == null))
            {
                this.onLoadMinMaxCountBuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMinMaxCountBuchungenCompleted);
            }
            // Eight elements, in exactly the order read by OnBeginLoadMinMaxCountBuchungen.
            base.InvokeAsync(this.onBeginLoadMinMaxCountBuchungenDelegate, new object[] {
                        mandantId,
                        wirtschaftsjahrId,
                        typ,
                        typKzs,
                        kontenIds,
                        beginn,
                        ende,
                        filter}, this.onEndLoadMinMaxCountBuchungenDelegate, this.onLoadMinMaxCountBuchungenCompletedDelegate, userState);
        }

        /// <summary>
        /// Returns the service's Stream for the given fiscal year. The stream is passed on as is,
        /// and the caller is left to read and close it.
        /// </summary>
        public System.IO.Stream LoadBuchungenWithWj(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter)
        {
            return base.Channel.LoadBuchungenWithWj(mandantId, wirtschaftsjahrId, typ, buchungsarten, loadTeilBuchungen, kontenIds, filter);
        }
        
        /// <summary>
        /// Begins the stream-returning load asynchronously.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchungenWithWj(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadBuchungenWithWj(mandantId, wirtschaftsjahrId, typ, buchungsarten, loadTeilBuchungen, kontenIds, filter, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the load and yields the Stream; a failure is thrown here instead.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadBuchungenWithWj(System.IAsyncResult result)
        {
            return base.Channel.EndLoadBuchungenWithWj(result);
        }
        
        /// <summary>
        /// Unpacks seven slots; the bool sits at index 4, between the value-marker array and the
        /// account id array.
        /// </summary>
        private System.IAsyncResult OnBeginLoadBuchungenWithWj(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[2]));
            Vallalia.BuchungswertKennzeichen[] buchungsarten = ((Vallalia.BuchungswertKennzeichen[])(inValues[3]));
            // Unboxing a bool from any other boxed type would throw, so slot 4 must stay the
            // loadTeilBuchungen flag.
            bool loadTeilBuchungen = ((bool)(inValues[4]));
            long[] kontenIds = ((long[])(inValues[5]));
            TransportBox filter = ((TransportBox)(inValues[6]));
            return this.BeginLoadBuchungenWithWj(mandantId, wirtschaftsjahrId, typ, buchungsarten, loadTeilBuchungen, kontenIds, filter, callback, asyncState);
        }
        
        /// <summary>
        /// The Stream travels through e.Results in a one-element array, like the other results.
        /// </summary>
        private object[] OnEndLoadBuchungenWithWj(System.IAsyncResult result)
        {
            System.IO.Stream retVal = this.EndLoadBuchungenWithWj(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadBuchungenWithWjCompleted with the stream result or the error.
        /// </summary>
        private void OnLoadBuchungenWithWjCompleted(object state)
        {
            if ((this.LoadBuchungenWithWjCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBuchungenWithWjCompleted(this, new LoadBuchungenWithWjCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void LoadBuchungenWithWjAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter)
        {
            this.LoadBuchungenWithWjAsync(mandantId, wirtschaftsjahrId, typ, buchungsarten, loadTeilBuchungen, kontenIds, filter, null);
        }
        
        /// <summary>
        /// Event-based stream load; whoever handles LoadBuchungenWithWjCompleted receives the
        /// Stream and is left to close it.
        /// </summary>
        public void LoadBuchungenWithWjAsync(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter, object userState)
        {
            if ((this.onBeginLoadBuchungenWithWjDelegate == null))
            {
                this.onBeginLoadBuchungenWithWjDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadBuchungenWithWj);
            }
            if ((this.onEndLoadBuchungenWithWjDelegate == null))
            {
                this.onEndLoadBuchungenWithWjDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadBuchungenWithWj);
            }
            if ((this.onLoadBuchungenWithWjCompletedDelegate == null))
            {
                this.onLoadBuchungenWithWjCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungenWithWjCompleted);
            }
            // Seven elements whose order defines the indexes in OnBeginLoadBuchungenWithWj.
            base.InvokeAsync(this.onBeginLoadBuchungenWithWjDelegate, new object[] {
                        mandantId,
                        wirtschaftsjahrId,
                        typ,
                        buchungsarten,
                        loadTeilBuchungen,
                        kontenIds,
                        filter}, this.onEndLoadBuchungenWithWjDelegate, this.onLoadBuchungenWithWjCompletedDelegate, userState);
        }

        /// <summary>
        /// Date-range variant of the stream load: the range replaces the fiscal-year id and moves
        /// to positions 1 and 2.
        /// </summary>
        public System.IO.Stream LoadBuchungenWithDates(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter)
        {
            return base.Channel.LoadBuchungenWithDates(mandantId, beginn, ende, typ, buchungsarten, loadTeilBuchungen, kontenIds, filter);
        }
        
        /// <summary>
        /// Starts the date-range stream load; argument order matches the synchronous form.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchungenWithDates(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadBuchungenWithDates(mandantId, beginn, ende, typ, buchungsarten, loadTeilBuchungen, kontenIds, filter, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the date-range load and returns its Stream.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadBuchungenWithDates(System.IAsyncResult result)
        {
            return base.Channel.EndLoadBuchungenWithDates(result);
        }
        
        /// <summary>
        /// The slot layout differs from LoadBuchungenWithWj because the dates sit at indexes 1 and
        /// 2, so the two unpack methods are not interchangeable.
        /// </summary>
        private System.IAsyncResult OnBeginLoadBuchungenWithDates(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            // An inverted range passes both casts unchanged; the client does not check that beginn
            // precedes ende.
            System.DateTime beginn = ((System.DateTime)(inValues[1]));
            System.DateTime ende = ((System.DateTime)(inValues[2]));
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[3]));
            Vallalia.BuchungswertKennzeichen[] buchungsarten = ((Vallalia.BuchungswertKennzeichen[])(inValues[4]));
            bool loadTeilBuchungen = ((bool)(inValues[5]));
            long[] kontenIds = ((long[])(inValues[6]));
            TransportBox filter = ((TransportBox)(inValues[7]));
            return this.BeginLoadBuchungenWithDates(mandantId, beginn, ende, typ, buchungsarten, loadTeilBuchungen, kontenIds, filter, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned Stream for InvokeAsync.
        /// </summary>
        private object[] OnEndLoadBuchungenWithDates(System.IAsyncResult result)
        {
            System.IO.Stream retVal = this.EndLoadBuchungenWithDates(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises LoadBuchungenWithDatesCompleted if a handler is attached.
        /// </summary>
        private void OnLoadBuchungenWithDatesCompleted(object state)
        {
            if ((this.LoadBuchungenWithDatesCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadBuchungenWithDatesCompleted(this, new LoadBuchungenWithDatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null user state to the full overload.
        /// </summary>
        public void LoadBuchungenWithDatesAsync(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter)
        {
            this.LoadBuchungenWithDatesAsync(mandantId, beginn, ende, typ, buchungsarten, loadTeilBuchungen, kontenIds, filter, null);
        }
        
        /// <summary>
        /// Queues the date-range load and returns immediately.
        /// </summary>
        public void LoadBuchungenWithDatesAsync(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter, object userState)
        {
            if ((this.onBeginLoadBuchungenWithDatesDelegate == null))
            {
                this.onBeginLoadBuchungenWithDatesDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadBuchungenWithDates);
            }
            if ((this.onEndLoadBuchungenWithDatesDelegate == null))
            {
                this.onEndLoadBuchungenWithDatesDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadBuchungenWithDates);
            }
            if ((this.onLoadBuchungenWithDatesCompletedDelegate == null))
            {
                this.onLoadBuchungenWithDatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadBuchungenWithDatesCompleted);
            }
            // Order must stay in step with the eight indexes read in
            // OnBeginLoadBuchungenWithDates.
            base.InvokeAsync(this.onBeginLoadBuchungenWithDatesDelegate, new object[] {
                        mandantId,
                        beginn,
                        ende,
                        typ,
                        buchungsarten,
                        loadTeilBuchungen,
                        kontenIds,
                        filter}, this.onEndLoadBuchungenWithDatesDelegate, this.onLoadBuchungenWithDatesCompletedDelegate, userState);
        }

        /// <summary>
        /// Synchronous query whose nullable flag is sent through as given, so null, true and false
        /// each reach the service unchanged.
        /// </summary>
        public TransportBox LoadBuchungenErstelltVon(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] arten, Nullable<bool> includeDeleted)
        {
            return base.Channel.LoadBuchungenErstelltVon(mandantId, wirtschaftsjahrId, typ, arten, includeDeleted);
        }
        
        /// <summary>
        /// Begins the query with the same five arguments plus callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadBuchungenErstelltVon(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] arten, Nullable<bool> includeDeleted, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadBuchungenErstelltVon(mandantId, wirtschaftsjahrId, typ, arten, includeDeleted, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the query and returns its TransportBox.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadBuchungenErstelltVon(System.IAsyncResult result)
        {
            return base.Channel.EndLoadBuchungenErstelltVon(result);
        }
        
        /// <summary>
        /// Unpacks the five positional arguments for the InvokeAsync begin step of this query.
        /// </summary>
        private System.IAsyncResult OnBeginLoadBuchungenErstelltVon(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            long wirtschaftsjahrId = ((long)(inValues[1]));
            Vallalia.BuchungBilanzTypen typ = ((Vallalia.BuchungBilanzTypen)(inValues[2]));
            Vallalia.BuchungswertKennzeichen[] arten = ((Vallalia.BuchungswertKennzeichen[])(inValues[3]));
            // A null boxed value unboxes to a Nullable<bool> with no value, so an absent flag
            // survives the round trip through the object array.
            Nullable<bool> includeDeleted = ((Nullable<bool>)(inValues[4]));
            // Callback and asyncState come from InvokeAsync, not from the caller.
            return this.BeginLoadBuchungenErstelltVon(mandantId, wirtschaftsjahrId, typ, arten, includeDeleted, callback, asyncState);
        }
    }
}
