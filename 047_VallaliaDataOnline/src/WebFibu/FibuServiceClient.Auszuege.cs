/*
 * Client-side proxy members that forward a set of remote service operations to base.Channel:
 * loading, saving and clearing the DbtKrdKndNrPattern value, loading statement streams, uploading
 * a file, mapping a statement id to an account id, loading single statements and searching. Most
 * operations come in three forms: a blocking call, a Begin/End pair in the IAsyncResult pattern,
 * and an event-based Async method. The Async form packs its arguments into an object array and
 * hands it to ClientBase.InvokeAsync together with three delegates that are created once and then
 * cached. Through those delegates, the OnBegin helper unpacks the array by position into the Begin
 * call, and the OnEnd helper wraps the End result in an array. The OnCompleted helper then casts
 * the callback state to InvokeAsyncCompletedEventArgs and raises the matching Completed event with
 * results, error, cancel flag and user state.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Vallalia.Data.Online.WebFibu
{
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService
    {
        /// <summary>
        /// Runs as the completion callback that InvokeAsync posts back. By ClientBase's design it
        /// goes through the synchronization context captured when LoadLoadDbtKrdKndNrPatternAsync
        /// was called, so in a UI app the handlers run on the UI thread. The state is the
        /// InvokeAsyncCompletedEventArgs that ClientBase built, and its Results array is whatever
        /// the end delegate returned.
        /// </summary>
        private void OnLoadLoadDbtKrdKndNrPatternCompleted(object state)
        {
            // With no handler attached, the outcome is dropped here and never reaches the caller,
            // including any Error from the service call.
            if ((this.LoadLoadDbtKrdKndNrPatternCompleted != null))
            {
                // This cast holds only because ClientBase passes its own completed-args object as
                // the callback state. Calling this method with any other state would throw
                // InvalidCastException.
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                // Results is passed on unopened. The typed event args read the value from the
                // array, so its index must match what the end delegate produced.
                this.LoadLoadDbtKrdKndNrPatternCompleted(this, new LoadLoadDbtKrdKndNrPatternCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload that passes a null user state. Callers that run several loads at once and need
        /// to tell their completions apart should use the overload taking userState.
        /// </summary>
        public void LoadLoadDbtKrdKndNrPatternAsync(long mandantId, long loadForMandant)
        {
            this.LoadLoadDbtKrdKndNrPatternAsync(mandantId, loadForMandant, null);
        }

        /// <summary>
        /// Each of the three delegates is created on first use and kept in a field, so later calls
        /// reuse it instead of allocating a new one. The order of the argument array built below is
        /// the contract with the begin delegate, which unpacks it by position.
        /// </summary>
        public void LoadLoadDbtKrdKndNrPatternAsync(long mandantId, long loadForMandant, object userState)
        {
            if ((this.onBeginLoadLoadDbtKrdKndNrPatternDelegate == null))
            {
                this.onBeginLoadLoadDbtKrdKndNrPatternDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadLoadDbtKrdKndNrPattern);
            }
            if ((this.onEndLoadLoadDbtKrdKndNrPatternDelegate == null))
            {
                this.onEndLoadLoadDbtKrdKndNrPatternDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadLoadDbtKrdKndNrPattern);
            }
            if ((this.onLoadLoadDbtKrdKndNrPatternCompletedDelegate == null))
            {
                this.onLoadLoadDbtKrdKndNrPatternCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadLoadDbtKrdKndNrPatternCompleted);
            }
            // InvokeAsync returns at once. It calls the begin delegate with the array, calls the
            // end delegate when the channel finishes, then posts the completed delegate with
            // userState. An exception thrown by the begin or end step arrives in the event's Error
            // and is not thrown from here.
            base.InvokeAsync(this.onBeginLoadLoadDbtKrdKndNrPatternDelegate, new object[] {
                        mandantId,
                        loadForMandant}, this.onEndLoadLoadDbtKrdKndNrPatternDelegate, this.onLoadLoadDbtKrdKndNrPatternCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking call. A communication failure or service fault surfaces as an exception
        /// straight from the channel to the caller.
        /// </summary>
        public void SaveDbtKrdKndNrPattern(long mandantId, string dbtKrdKndNrPattern, long loadForMandant)
        {
            base.Channel.SaveDbtKrdKndNrPattern(mandantId, dbtKrdKndNrPattern, loadForMandant);
        }

        /// <summary>
        /// EditorBrowsable Advanced hides this Begin/End pair from default IntelliSense listings.
        /// It is the raw IAsyncResult pattern that the event-based Async path is built on. Each
        /// Begin must be paired with End on the same IAsyncResult to finish the call and observe
        /// its exceptions.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveDbtKrdKndNrPattern(long mandantId, string dbtKrdKndNrPattern, long loadForMandant, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSaveDbtKrdKndNrPattern(mandantId, dbtKrdKndNrPattern, loadForMandant, callback, asyncState);
        }

        /// <summary>
        /// End blocks until the call has completed, if it has not already, and rethrows any failure
        /// of the remote call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSaveDbtKrdKndNrPattern(System.IAsyncResult result)
        {
            base.Channel.EndSaveDbtKrdKndNrPattern(result);
        }

        /// <summary>
        /// Unpacks the array built by SaveDbtKrdKndNrPatternAsync: index 0 is mandantId, 1 the
        /// pattern string, 2 loadForMandant. Unboxing with (long) requires the boxed value to be
        /// exactly a long, so reordering the array without reordering these casts throws
        /// InvalidCastException at the first mismatched slot. A null pattern string passes through
        /// the string cast unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginSaveDbtKrdKndNrPattern(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            string dbtKrdKndNrPattern = ((string)(inValues[1]));
            long loadForMandant = ((long)(inValues[2]));
            return this.BeginSaveDbtKrdKndNrPattern(mandantId, dbtKrdKndNrPattern, loadForMandant, callback, asyncState);
        }

        /// <summary>
        /// The operation returns nothing, so no result array is built. Returning null is fine
        /// because the completion handler below never reads Results.
        /// </summary>
        private object[] OnEndSaveDbtKrdKndNrPattern(System.IAsyncResult result)
        {
            this.EndSaveDbtKrdKndNrPattern(result);
            return null;
        }

        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs because there is no result to carry, only error,
        /// cancellation and user state.
        /// </summary>
        private void OnSaveDbtKrdKndNrPatternCompleted(object state)
        {
            if ((this.SaveDbtKrdKndNrPatternCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveDbtKrdKndNrPatternCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes a null user state to the full overload.
        /// </summary>
        public void SaveDbtKrdKndNrPatternAsync(long mandantId, string dbtKrdKndNrPattern, long loadForMandant)
        {
            this.SaveDbtKrdKndNrPatternAsync(mandantId, dbtKrdKndNrPattern, loadForMandant, null);
        }

        /// <summary>
        /// Follows the same caching and positional packing as the other Async methods. The three
        /// values must keep this order to match the three casts in OnBeginSaveDbtKrdKndNrPattern.
        /// </summary>
        public void SaveDbtKrdKndNrPatternAsync(long mandantId, string dbtKrdKndNrPattern, long loadForMandant, object userState)
        {
            if ((this.onBeginSaveDbtKrdKndNrPatternDelegate == null))
            {
                this.onBeginSaveDbtKrdKndNrPatternDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveDbtKrdKndNrPattern);
            }
            if ((this.onEndSaveDbtKrdKndNrPatternDelegate == null))
            {
                this.onEndSaveDbtKrdKndNrPatternDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveDbtKrdKndNrPattern);
            }
            if ((this.onSaveDbtKrdKndNrPatternCompletedDelegate == null))
            {
                this.onSaveDbtKrdKndNrPatternCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveDbtKrdKndNrPatternCompleted);
            }
            base.InvokeAsync(this.onBeginSaveDbtKrdKndNrPatternDelegate, new object[] {
                        mandantId,
                        dbtKrdKndNrPattern,
                        loadForMandant}, this.onEndSaveDbtKrdKndNrPatternDelegate, this.onSaveDbtKrdKndNrPatternCompletedDelegate, userState);
        }

        /// <summary>
        /// Both arguments are forwarded unchanged. No value comes back, so success is signalled
        /// only by the absence of an exception.
        /// </summary>
        public void ClearDbtKrdKndNrPattern(long mandantId, bool everyOne)
        {
            base.Channel.ClearDbtKrdKndNrPattern(mandantId, everyOne);
        }

        /// <summary>
        /// IAsyncResult form of the clear call. asyncState is returned on the IAsyncResult for the
        /// callback to use.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginClearDbtKrdKndNrPattern(long mandantId, bool everyOne, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginClearDbtKrdKndNrPattern(mandantId, everyOne, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndClearDbtKrdKndNrPattern(System.IAsyncResult result)
        {
            base.Channel.EndClearDbtKrdKndNrPattern(result);
        }

        /// <summary>
        /// Index 1 must hold a boxed bool. The array in ClearDbtKrdKndNrPatternAsync supplies
        /// mandantId first, then everyOne.
        /// </summary>
        private System.IAsyncResult OnBeginClearDbtKrdKndNrPattern(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            bool everyOne = ((bool)(inValues[1]));
            return this.BeginClearDbtKrdKndNrPattern(mandantId, everyOne, callback, asyncState);
        }

        /// <summary>
        /// End is still called so that a remote failure is rethrown into InvokeAsync's error
        /// handling. Null is returned because there is no value to carry.
        /// </summary>
        private object[] OnEndClearDbtKrdKndNrPattern(System.IAsyncResult result)
        {
            this.EndClearDbtKrdKndNrPattern(result);
            return null;
        }

        /// <summary>
        /// A handler should check Error before assuming the clear took effect, since a failed call
        /// raises this same event.
        /// </summary>
        private void OnClearDbtKrdKndNrPatternCompleted(object state)
        {
            if ((this.ClearDbtKrdKndNrPatternCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.ClearDbtKrdKndNrPatternCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes a null user state to the full overload.
        /// </summary>
        public void ClearDbtKrdKndNrPatternAsync(long mandantId, bool everyOne)
        {
            this.ClearDbtKrdKndNrPatternAsync(mandantId, everyOne, null);
        }

        /// <summary>
        /// Packs two values. The order must stay mandantId, then everyOne, to match
        /// OnBeginClearDbtKrdKndNrPattern.
        /// </summary>
        public void ClearDbtKrdKndNrPatternAsync(long mandantId, bool everyOne, object userState)
        {
            if ((this.onBeginClearDbtKrdKndNrPatternDelegate == null))
            {
                this.onBeginClearDbtKrdKndNrPatternDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginClearDbtKrdKndNrPattern);
            }
            if ((this.onEndClearDbtKrdKndNrPatternDelegate == null))
            {
                this.onEndClearDbtKrdKndNrPatternDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndClearDbtKrdKndNrPattern);
            }
            if ((this.onClearDbtKrdKndNrPatternCompletedDelegate == null))
            {
                this.onClearDbtKrdKndNrPatternCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnClearDbtKrdKndNrPatternCompleted);
            }
            base.InvokeAsync(this.onBeginClearDbtKrdKndNrPatternDelegate, new object[] {
                        mandantId,
                        everyOne}, this.onEndClearDbtKrdKndNrPatternDelegate, this.onClearDbtKrdKndNrPatternCompletedDelegate, userState);
        }

        /// <summary>
        /// The stream object from the channel is handed back as is, so reading and closing it is
        /// left to the caller. Exceptions from the remote call propagate directly.
        /// </summary>
        public System.IO.Stream LoadAuszuege(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool buchungsStattValutaDatum)
        {
            return base.Channel.LoadAuszuege(wirtschaftsjahrId, stichtag, kamSachKontoId, kamClearingKontoId, buchungsStattValutaDatum);
        }

        /// <summary>
        /// Begin half of the load. The DateTime and bool arguments are forwarded as given, with no
        /// conversion on this side.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadAuszuege(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool buchungsStattValutaDatum, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadAuszuege(wirtschaftsjahrId, stichtag, kamSachKontoId, kamClearingKontoId, buchungsStattValutaDatum, callback, asyncState);
        }

        /// <summary>
        /// Returns the same stream that the channel's End returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadAuszuege(System.IAsyncResult result)
        {
            return base.Channel.EndLoadAuszuege(result);
        }

        /// <summary>
        /// Five positional slots: 0 is wirtschaftsjahrId, 1 is stichtag as a boxed DateTime, 2 and
        /// 3 are the two account ids, 4 is the flag. Slots 2 and 3 are both long, so swapping them
        /// raises no cast error and silently passes the ids the wrong way round. Keep this order in
        /// step with LoadAuszuegeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadAuszuege(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            long kamSachKontoId = ((long)(inValues[2]));
            long kamClearingKontoId = ((long)(inValues[3]));
            bool buchungsStattValutaDatum = ((bool)(inValues[4]));
            return this.BeginLoadAuszuege(wirtschaftsjahrId, stichtag, kamSachKontoId, kamClearingKontoId, buchungsStattValutaDatum, callback, asyncState);
        }

        /// <summary>
        /// The one-element array places the stream at index 0 of Results.
        /// </summary>
        private object[] OnEndLoadAuszuege(System.IAsyncResult result)
        {
            System.IO.Stream retVal = this.EndLoadAuszuege(result);
            return new object[] {
                        retVal};
        }

        /// <summary>
        /// When the call failed, the end step threw before building its array, so Error is the
        /// field a handler should check before reading the result.
        /// </summary>
        private void OnLoadAuszuegeCompleted(object state)
        {
            if ((this.LoadAuszuegeCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadAuszuegeCompleted(this, new LoadAuszuegeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes a null user state to the full overload.
        /// </summary>
        public void LoadAuszuegeAsync(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool buchungsStattValutaDatum)
        {
            this.LoadAuszuegeAsync(wirtschaftsjahrId, stichtag, kamSachKontoId, kamClearingKontoId, buchungsStattValutaDatum, null);
        }

        /// <summary>
        /// The five values are packed in the order that OnBeginLoadAuszuege unpacks them.
        /// </summary>
        public void LoadAuszuegeAsync(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool buchungsStattValutaDatum, object userState)
        {
            if ((this.onBeginLoadAuszuegeDelegate == null))
            {
                this.onBeginLoadAuszuegeDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadAuszuege);
            }
            if ((this.onEndLoadAuszuegeDelegate == null))
            {
                this.onEndLoadAuszuegeDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadAuszuege);
            }
            if ((this.onLoadAuszuegeCompletedDelegate == null))
            {
                this.onLoadAuszuegeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadAuszuegeCompleted);
            }
            base.InvokeAsync(this.onBeginLoadAuszuegeDelegate, new object[] {
                        wirtschaftsjahrId,
                        stichtag,
                        kamSachKontoId,
                        kamClearingKontoId,
                        buchungsStattValutaDatum}, this.onEndLoadAuszuegeDelegate, this.onLoadAuszuegeCompletedDelegate, userState);
        }

        /// <summary>
        /// Like LoadAuszuege, but with an extra readOnly flag placed before
        /// buchungsStattValutaDatum. Both are bool, so the compiler cannot catch a swap of those
        /// two arguments at call sites.
        /// </summary>
        public System.IO.Stream LoadAuszuegeAndOrdneZu(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool readOnly, bool buchungsStattValutaDatum)
        {
            return base.Channel.LoadAuszuegeAndOrdneZu(wirtschaftsjahrId, stichtag, kamSachKontoId, kamClearingKontoId, readOnly, buchungsStattValutaDatum);
        }

        /// <summary>
        /// Begin half. Its argument order mirrors the blocking call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadAuszuegeAndOrdneZu(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool readOnly, bool buchungsStattValutaDatum, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadAuszuegeAndOrdneZu(wirtschaftsjahrId, stichtag, kamSachKontoId, kamClearingKontoId, readOnly, buchungsStattValutaDatum, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadAuszuegeAndOrdneZu(System.IAsyncResult result)
        {
            return base.Channel.EndLoadAuszuegeAndOrdneZu(result);
        }

        /// <summary>
        /// Six slots; slot 4 is readOnly and slot 5 is buchungsStattValutaDatum. Both are boxed
        /// bools, so an order mix-up here or in the Async packing would pass one flag as the other
        /// without any cast error. For example, an array ending {..., true, false} yields readOnly
        /// true and buchungsStattValutaDatum false.
        /// </summary>
        private System.IAsyncResult OnBeginLoadAuszuegeAndOrdneZu(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            long kamSachKontoId = ((long)(inValues[2]));
            long kamClearingKontoId = ((long)(inValues[3]));
            bool readOnly = ((bool)(inValues[4]));
            bool buchungsStattValutaDatum = ((bool)(inValues[5]));
            return this.BeginLoadAuszuegeAndOrdneZu(wirtschaftsjahrId, stichtag, kamSachKontoId, kamClearingKontoId, readOnly, buchungsStattValutaDatum, callback, asyncState);
        }

        /// <summary>
        /// The stream goes at index 0 of the results array.
        /// </summary>
        private object[] OnEndLoadAuszuegeAndOrdneZu(System.IAsyncResult result)
        {
            System.IO.Stream retVal = this.EndLoadAuszuegeAndOrdneZu(result);
            return new object[] {
                        retVal};
        }

        /// <summary>
        /// With no subscriber, the returned stream is handed to no one.
        /// </summary>
        private void OnLoadAuszuegeAndOrdneZuCompleted(object state)
        {
            if ((this.LoadAuszuegeAndOrdneZuCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadAuszuegeAndOrdneZuCompleted(this, new LoadAuszuegeAndOrdneZuCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes a null user state to the full overload.
        /// </summary>
        public void LoadAuszuegeAndOrdneZuAsync(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool readOnly, bool buchungsStattValutaDatum)
        {
            this.LoadAuszuegeAndOrdneZuAsync(wirtschaftsjahrId, stichtag, kamSachKontoId, kamClearingKontoId, readOnly, buchungsStattValutaDatum, null);
        }

        /// <summary>
        /// Six values are packed to match the unpacking in OnBeginLoadAuszuegeAndOrdneZu.
        /// </summary>
        public void LoadAuszuegeAndOrdneZuAsync(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool readOnly, bool buchungsStattValutaDatum, object userState)
        {
            if ((this.onBeginLoadAuszuegeAndOrdneZuDelegate == null))
            {
                this.onBeginLoadAuszuegeAndOrdneZuDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadAuszuegeAndOrdneZu);
            }
            if ((this.onEndLoadAuszuegeAndOrdneZuDelegate == null))
            {
                this.onEndLoadAuszuegeAndOrdneZuDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadAuszuegeAndOrdneZu);
            }
            if ((this.onLoadAuszuegeAndOrdneZuCompletedDelegate == null))
            {
                this.onLoadAuszuegeAndOrdneZuCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadAuszuegeAndOrdneZuCompleted);
            }
            base.InvokeAsync(this.onBeginLoadAuszuegeAndOrdneZuDelegate, new object[] {
                        wirtschaftsjahrId,
                        stichtag,
                        kamSachKontoId,
                        kamClearingKontoId,
                        readOnly,
                        buchungsStattValutaDatum}, this.onEndLoadAuszuegeAndOrdneZuDelegate, this.onLoadAuszuegeAndOrdneZuCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends the name and TransportBox content in one blocking call and returns the service's
        /// bool unchanged. A false result is a normal reply, while transport or service failures
        /// throw.
        /// </summary>
        public bool UploadStaFile(long mandantId, string fileName, Vallalia.Data.TransportBox fileContent)
        {
            return base.Channel.UploadStaFile(mandantId, fileName, fileContent);
        }

        /// <summary>
        /// IAsyncResult form of the upload. The same three arguments go to the channel, plus
        /// callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUploadStaFile(long mandantId, string fileName, Vallalia.Data.TransportBox fileContent, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginUploadStaFile(mandantId, fileName, fileContent, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndUploadStaFile(System.IAsyncResult result)
        {
            return base.Channel.EndUploadStaFile(result);
        }

        /// <summary>
        /// Slot 2 is cast to TransportBox. A null content reference passes this reference cast
        /// unchanged, while a value of another type would throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginUploadStaFile(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            string fileName = ((string)(inValues[1]));
            Vallalia.Data.TransportBox fileContent = ((Vallalia.Data.TransportBox)(inValues[2]));
            return this.BeginUploadStaFile(mandantId, fileName, fileContent, callback, asyncState);
        }

        /// <summary>
        /// Boxes the bool result into index 0 so that UploadStaFileCompletedEventArgs receives it
        /// through Results.
        /// </summary>
        private object[] OnEndUploadStaFile(System.IAsyncResult result)
        {
            bool retVal = this.EndUploadStaFile(result);
            return new object[] {
                        retVal};
        }

        /// <summary>
        /// A failed upload shows up in Error. This differs from a successful call whose result is
        /// false.
        /// </summary>
        private void OnUploadStaFileCompleted(object state)
        {
            if ((this.UploadStaFileCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UploadStaFileCompleted(this, new UploadStaFileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes a null user state to the full overload.
        /// </summary>
        public void UploadStaFileAsync(long mandantId, string fileName, Vallalia.Data.TransportBox fileContent)
        {
            this.UploadStaFileAsync(mandantId, fileName, fileContent, null);
        }

        /// <summary>
        /// Packs mandantId, fileName and fileContent in the order the OnBegin helper expects.
        /// </summary>
        public void UploadStaFileAsync(long mandantId, string fileName, Vallalia.Data.TransportBox fileContent, object userState)
        {
            if ((this.onBeginUploadStaFileDelegate == null))
            {
                this.onBeginUploadStaFileDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginUploadStaFile);
            }
            if ((this.onEndUploadStaFileDelegate == null))
            {
                this.onEndUploadStaFileDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndUploadStaFile);
            }
            if ((this.onUploadStaFileCompletedDelegate == null))
            {
                this.onUploadStaFileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUploadStaFileCompleted);
            }
            base.InvokeAsync(this.onBeginUploadStaFileDelegate, new object[] {
                        mandantId,
                        fileName,
                        fileContent}, this.onEndUploadStaFileDelegate, this.onUploadStaFileCompletedDelegate, userState);
        }

        /// <summary>
        /// Returns the long from the service unchanged. Nothing on this side checks the value
        /// before handing it back.
        /// </summary>
        public long SachKontoIdFromKamAuszugId(long mandantId, long kontoAuszugId)
        {
            return base.Channel.SachKontoIdFromKamAuszugId(mandantId, kontoAuszugId);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSachKontoIdFromKamAuszugId(long mandantId, long kontoAuszugId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSachKontoIdFromKamAuszugId(mandantId, kontoAuszugId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public long EndSachKontoIdFromKamAuszugId(System.IAsyncResult result)
        {
            return base.Channel.EndSachKontoIdFromKamAuszugId(result);
        }

        /// <summary>
        /// Two long slots. Swapping them would compile and run, passing kontoAuszugId as mandantId.
        /// </summary>
        private System.IAsyncResult OnBeginSachKontoIdFromKamAuszugId(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            long kontoAuszugId = ((long)(inValues[1]));
            return this.BeginSachKontoIdFromKamAuszugId(mandantId, kontoAuszugId, callback, asyncState);
        }

        /// <summary>
        /// The long result is boxed into index 0.
        /// </summary>
        private object[] OnEndSachKontoIdFromKamAuszugId(System.IAsyncResult result)
        {
            long retVal = this.EndSachKontoIdFromKamAuszugId(result);
            return new object[] {
                        retVal};
        }

        /// <summary>
        /// Raises the typed event with the boxed id in Results, along with the error, cancel flag
        /// and user state.
        /// </summary>
        private void OnSachKontoIdFromKamAuszugIdCompleted(object state)
        {
            if ((this.SachKontoIdFromKamAuszugIdCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SachKontoIdFromKamAuszugIdCompleted(this, new SachKontoIdFromKamAuszugIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes a null user state to the full overload.
        /// </summary>
        public void SachKontoIdFromKamAuszugIdAsync(long mandantId, long kontoAuszugId)
        {
            this.SachKontoIdFromKamAuszugIdAsync(mandantId, kontoAuszugId, null);
        }

        /// <summary>
        /// Packs mandantId, then kontoAuszugId, matching the two casts in
        /// OnBeginSachKontoIdFromKamAuszugId.
        /// </summary>
        public void SachKontoIdFromKamAuszugIdAsync(long mandantId, long kontoAuszugId, object userState)
        {
            if ((this.onBeginSachKontoIdFromKamAuszugIdDelegate == null))
            {
                this.onBeginSachKontoIdFromKamAuszugIdDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSachKontoIdFromKamAuszugId);
            }
            if ((this.onEndSachKontoIdFromKamAuszugIdDelegate == null))
            {
                this.onEndSachKontoIdFromKamAuszugIdDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSachKontoIdFromKamAuszugId);
            }
            if ((this.onSachKontoIdFromKamAuszugIdCompletedDelegate == null))
            {
                this.onSachKontoIdFromKamAuszugIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSachKontoIdFromKamAuszugIdCompleted);
            }
            base.InvokeAsync(this.onBeginSachKontoIdFromKamAuszugIdDelegate, new object[] {
                        mandantId,
                        kontoAuszugId}, this.onEndSachKontoIdFromKamAuszugIdDelegate, this.onSachKontoIdFromKamAuszugIdCompletedDelegate, userState);
        }

        /// <summary>
        /// Returns the channel's stream as is. inclGeloeschteKamBuchungen is forwarded without any
        /// interpretation here.
        /// </summary>
        public System.IO.Stream LoadAuszug(long wirtschaftsjahrId, long kamAuszugId, bool inclGeloeschteKamBuchungen)
        {
            return base.Channel.LoadAuszug(wirtschaftsjahrId, kamAuszugId, inclGeloeschteKamBuchungen);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadAuszug(long wirtschaftsjahrId, long kamAuszugId, bool inclGeloeschteKamBuchungen, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadAuszug(wirtschaftsjahrId, kamAuszugId, inclGeloeschteKamBuchungen, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadAuszug(System.IAsyncResult result)
        {
            return base.Channel.EndLoadAuszug(result);
        }

        /// <summary>
        /// Slot order is wirtschaftsjahrId, kamAuszugId, then the bool. The two longs could be
        /// swapped without a cast error, so the packing in LoadAuszugAsync must keep the same
        /// order.
        /// </summary>
        private System.IAsyncResult OnBeginLoadAuszug(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            long kamAuszugId = ((long)(inValues[1]));
            bool inclGeloeschteKamBuchungen = ((bool)(inValues[2]));
            return this.BeginLoadAuszug(wirtschaftsjahrId, kamAuszugId, inclGeloeschteKamBuchungen, callback, asyncState);
        }

        /// <summary>
        /// The stream goes at index 0 of Results.
        /// </summary>
        private object[] OnEndLoadAuszug(System.IAsyncResult result)
        {
            System.IO.Stream retVal = this.EndLoadAuszug(result);
            return new object[] {
                        retVal};
        }

        /// <summary>
        /// Raises LoadAuszugCompleted only when a handler is attached. Otherwise the stream and any
        /// error are dropped.
        /// </summary>
        private void OnLoadAuszugCompleted(object state)
        {
            if ((this.LoadAuszugCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadAuszugCompleted(this, new LoadAuszugCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes a null user state to the full overload.
        /// </summary>
        public void LoadAuszugAsync(long wirtschaftsjahrId, long kamAuszugId, bool inclGeloeschteKamBuchungen)
        {
            this.LoadAuszugAsync(wirtschaftsjahrId, kamAuszugId, inclGeloeschteKamBuchungen, null);
        }

        /// <summary>
        /// Three values are packed in the order OnBeginLoadAuszug reads them.
        /// </summary>
        public void LoadAuszugAsync(long wirtschaftsjahrId, long kamAuszugId, bool inclGeloeschteKamBuchungen, object userState)
        {
            if ((this.onBeginLoadAuszugDelegate == null))
            {
                this.onBeginLoadAuszugDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadAuszug);
            }
            if ((this.onEndLoadAuszugDelegate == null))
            {
                this.onEndLoadAuszugDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadAuszug);
            }
            if ((this.onLoadAuszugCompletedDelegate == null))
            {
                this.onLoadAuszugCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadAuszugCompleted);
            }
            base.InvokeAsync(this.onBeginLoadAuszugDelegate, new object[] {
                        wirtschaftsjahrId,
                        kamAuszugId,
                        inclGeloeschteKamBuchungen}, this.onEndLoadAuszugDelegate, this.onLoadAuszugCompletedDelegate, userState);
        }

        /// <summary>
        /// Returns the TransportBox reply object directly from the channel.
        /// </summary>
        public Vallalia.Data.TransportBox LoadKamAuszug(long mandantId, long kamAuszugId)
        {
            return base.Channel.LoadKamAuszug(mandantId, kamAuszugId);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKamAuszug(long mandantId, long kamAuszugId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadKamAuszug(mandantId, kamAuszugId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKamAuszug(System.IAsyncResult result)
        {
            return base.Channel.EndLoadKamAuszug(result);
        }

        /// <summary>
        /// Two long slots in the order mandantId, kamAuszugId.
        /// </summary>
        private System.IAsyncResult OnBeginLoadKamAuszug(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            long kamAuszugId = ((long)(inValues[1]));
            return this.BeginLoadKamAuszug(mandantId, kamAuszugId, callback, asyncState);
        }

        /// <summary>
        /// Wraps the TransportBox reply at index 0 for the completed event.
        /// </summary>
        private object[] OnEndLoadKamAuszug(System.IAsyncResult result)
        {
            Vallalia.Data.TransportBox retVal = this.EndLoadKamAuszug(result);
            return new object[] {
                        retVal};
        }

        /// <summary>
        /// Raises the typed event only when a handler is attached.
        /// </summary>
        private void OnLoadKamAuszugCompleted(object state)
        {
            if ((this.LoadKamAuszugCompleted != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKamAuszugCompleted(this, new LoadKamAuszugCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoadKamAuszugAsync(long mandantId, long kamAuszugId)
        {
            this.LoadKamAuszugAsync(mandantId, kamAuszugId, null);
        }

        /// <summary>
        /// Packs mandantId and kamAuszugId for OnBeginLoadKamAuszug, with the same lazy delegate
        /// caching as the other operations.
        /// </summary>
        public void LoadKamAuszugAsync(long mandantId, long kamAuszugId, object userState)
        {
            if ((this.onBeginLoadKamAuszugDelegate == null))
            {
                this.onBeginLoadKamAuszugDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKamAuszug);
            }
            if ((this.onEndLoadKamAuszugDelegate == null))
            {
                this.onEndLoadKamAuszugDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKamAuszug);
            }
            if ((this.onLoadKamAuszugCompletedDelegate == null))
            {
                this.onLoadKamAuszugCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKamAuszugCompleted);
            }
            base.InvokeAsync(this.onBeginLoadKamAuszugDelegate, new object[] {
                        mandantId,
                        kamAuszugId}, this.onEndLoadKamAuszugDelegate, this.onLoadKamAuszugCompletedDelegate, userState);
        }

        /// <summary>
        /// searchText and maxResults are forwarded as given. No trimming, null check or range check
        /// happens on this side, so empty text or a zero or negative limit reaches the service
        /// unchanged.
        /// </summary>
        public Vallalia.Data.TransportBox SearchKostentraeger1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults)
        {
            return base.Channel.SearchKostentraeger1(wirtschaftsjahrid, stichtag, searchText, maxResults);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKostentraeger1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSearchKostentraeger1(wirtschaftsjahrid, stichtag, searchText, maxResults, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndSearchKostentraeger1(System.IAsyncResult result)
        {
            return base.Channel.EndSearchKostentraeger1(result);
        }

        /// <summary>
        /// Slot 3 is unboxed with (int), so the packing must box an int. A boxed long there would
        /// throw InvalidCastException even for a small value such as 10.
        /// </summary>
        private System.IAsyncResult OnBeginSearchKostentraeger1(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long wirtschaftsjahrid = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            string searchText = ((string)(inValues[2]));
            int maxResults = ((int)(inValues[3]));
            return this.BeginSearchKostentraeger1(wirtschaftsjahrid, stichtag, searchText, maxResults, callback, asyncState);
        }

        /// <summary>
        /// Wraps the TransportBox result at index 0.
        /// </summary>
        private object[] OnEndSearchKostentraeger1(System.IAsyncResult result)
        {
            Vallalia.Data.TransportBox retVal = this.EndSearchKostentraeger1(result);
            return new object[] {
                        retVal};
        }

        /// <summary>
        /// When the search fails, Error is set. A handler should check it before reading the result
        /// from the typed args.
        /// </summary>
        private void OnSearchKostentraeger1Completed(object state)
        {
            if ((this.SearchKostentraeger1Completed != null))
            {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchKostentraeger1Completed(this, new SearchKostentraeger1CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes a null user state to the overload taking userState. The result arrives through
        /// SearchKostentraeger1Completed.
        /// </summary>
        public void SearchKostentraeger1Async(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults)
        {
            this.SearchKostentraeger1Async(wirtschaftsjahrid, stichtag, searchText, maxResults, null);
        }
    }
}
