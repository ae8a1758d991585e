/*
 * Client-side members for the booking operations of the IFibuService contract. Each operation is
 * offered in up to three forms: a blocking call, a Begin/End pair, and an event-based XxxAsync
 * method. The blocking and Begin/End members forward straight to the WCF channel held by
 * ClientBase. Each XxxAsync method packs its arguments into an object array and hands it to
 * ClientBase.InvokeAsync along with three cached delegates. OnBeginXxx unpacks the array by
 * position and starts the Begin call, OnEndXxx finishes it and packs any results into an array,
 * and OnXxxCompleted raises the XxxCompleted event from that outcome.
 */
namespace Vallalia.Data.Online.WebFibu
{
	using System;

	public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService
	{
		/// <summary>
		/// EditorBrowsable Advanced keeps this member out of default IntelliSense lists. It
		/// completes a call started with BeginSaveBuchung and returns the TransportBox from the
		/// service. Any fault or communication error raised during the call surfaces here as an
		/// exception.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public TransportBox EndSaveBuchung(System.IAsyncResult result)
		{
			// The same IAsyncResult that BeginSaveBuchung returned must be passed in, so the
			// channel can match this end to its call.
			return base.Channel.EndSaveBuchung(result);
		}

		/// <summary>
		/// Begin callback for InvokeAsync. The single argument that SaveBuchungAsync packed sits at
		/// index 0 and is cast back to TransportBox before the channel call starts.
		/// </summary>
		private System.IAsyncResult OnBeginSaveBuchung(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			TransportBox buchung = ((TransportBox)(inValues[0]));
			return this.BeginSaveBuchung(buchung, callback, asyncState);
		}

		/// <summary>
		/// End callback for InvokeAsync. The returned TransportBox is wrapped in a one-element
		/// array, so e.Results[0] holds it when the completion handler runs.
		/// </summary>
		private object[] OnEndSaveBuchung(System.IAsyncResult result)
		{
			TransportBox retVal = this.EndSaveBuchung(result);
			return new object[] {retVal};
		}

		/// <summary>
		/// Completion callback that InvokeAsync dispatches once the end step has run. Its state is
		/// the InvokeAsyncCompletedEventArgs carrying the results, the error, the cancellation flag
		/// and the userState.
		/// </summary>
		private void OnSaveBuchungCompleted(object state)
		{
			// With no subscriber the result, and any error from EndSaveBuchung, is simply dropped
			// and never thrown to anyone.
			if ((this.SaveBuchungCompleted != null))
			{
				System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
				// Results, Error, Cancelled and UserState are copied into the operation-specific
				// args type that listeners receive.
				this.SaveBuchungCompleted(this, new SaveBuchungCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <remarks/>
		public void SaveBuchungAsync(TransportBox buchung)
		{
			// Passes null as userState. Callers that need to tell several pending calls apart in
			// the handler should use the overload that takes userState.
			this.SaveBuchungAsync(buchung, null);
		}

		/// <remarks/>
		public void SaveBuchungAsync(TransportBox buchung, object userState)
		{
			// The three delegates are created on first use and kept in fields. Every later call of
			// this method reuses the same instances instead of allocating new ones.
			if ((this.onBeginSaveBuchungDelegate == null))
			{
				this.onBeginSaveBuchungDelegate = new BeginOperationDelegate(this.OnBeginSaveBuchung);
			}
			if ((this.onEndSaveBuchungDelegate == null))
			{
				this.onEndSaveBuchungDelegate = new EndOperationDelegate(this.OnEndSaveBuchung);
			}
			if ((this.onSaveBuchungCompletedDelegate == null))
			{
				this.onSaveBuchungCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveBuchungCompleted);
			}
			// InvokeAsync calls the begin delegate with the packed array, then the end delegate
			// when the call completes, then dispatches the completed callback with userState. An
			// exception from the end step reaches listeners through e.Error rather than being
			// thrown to this caller.
			base.InvokeAsync(this.onBeginSaveBuchungDelegate, new object[] {buchung}, this.onEndSaveBuchungDelegate, this.onSaveBuchungCompletedDelegate, userState);
		}

		/// <summary>
		/// Blocking form: the calling thread waits until the service returns the TransportBox, and
		/// faults are thrown directly.
		/// </summary>
		public TransportBox SaveBuchungen(TransportBox buchungen)
		{
			return base.Channel.SaveBuchungen(buchungen);
		}

		/// <summary>
		/// Starts SaveBuchungen without blocking. Callback and asyncState are passed through to the
		/// channel unchanged.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginSaveBuchungen(TransportBox buchungen, System.AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginSaveBuchungen(buchungen, callback, asyncState);
		}

		/// <summary>
		/// Must receive the IAsyncResult from BeginSaveBuchungen. Returns the TransportBox, or
		/// throws the error of the call.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public TransportBox EndSaveBuchungen(System.IAsyncResult result)
		{
			return base.Channel.EndSaveBuchungen(result);
		}

		/// <summary>
		/// Reads the one TransportBox that SaveBuchungenAsync placed at index 0 of the argument
		/// array.
		/// </summary>
		private System.IAsyncResult OnBeginSaveBuchungen(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			TransportBox buchungen = ((TransportBox)(inValues[0]));
			return this.BeginSaveBuchungen(buchungen, callback, asyncState);
		}

		/// <summary>
		/// Wraps the single return value so the completion handler finds it at e.Results[0].
		/// </summary>
		private object[] OnEndSaveBuchungen(System.IAsyncResult result)
		{
			TransportBox retVal = this.EndSaveBuchungen(result);
			return new object[] {retVal};
		}

		private void OnSaveBuchungenCompleted(object state)
		{
			// Raises SaveBuchungenCompleted only when a handler is attached. Otherwise the
			// outcome, including errors, is discarded.
			if ((this.SaveBuchungenCompleted != null))
			{
				System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
				this.SaveBuchungenCompleted(this, new SaveBuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <remarks/>
		public void SaveBuchungenAsync(TransportBox buchungen)
		{
			this.SaveBuchungenAsync(buchungen, null);
		}

		/// <remarks/>
		public void SaveBuchungenAsync(TransportBox buchungen, object userState)
		{
			// These are lazily created delegates dedicated to SaveBuchungen, kept separate from
			// the SaveBuchung ones so the two operations never share callbacks.
			if ((this.onBeginSaveBuchungenDelegate == null))
			{
				this.onBeginSaveBuchungenDelegate = new BeginOperationDelegate(this.OnBeginSaveBuchungen);
			}
			if ((this.onEndSaveBuchungenDelegate == null))
			{
				this.onEndSaveBuchungenDelegate = new EndOperationDelegate(this.OnEndSaveBuchungen);
			}
			if ((this.onSaveBuchungenCompletedDelegate == null))
			{
				this.onSaveBuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveBuchungenCompleted);
			}
			// Example: SaveBuchungenAsync(box, token) packs {box}, OnBeginSaveBuchungen reads box
			// back from index 0, and token returns as e.UserState.
			base.InvokeAsync(this.onBeginSaveBuchungenDelegate, new object[] {buchungen}, this.onEndSaveBuchungenDelegate, this.onSaveBuchungenCompletedDelegate, userState);
		}

		/// <summary>
		/// Void operation. The flag is forwarded unchanged to the service, and nothing comes back
		/// except a possible exception.
		/// </summary>
		public void RemoveBuchungen(TransportBox buchungen, bool dekrementObjectCounterIfPossible)
		{
			base.Channel.RemoveBuchungen(buchungen, dekrementObjectCounterIfPossible);
		}

		/// <summary>
		/// Two operation arguments precede the callback and asyncState, in the same order as the
		/// blocking form.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginRemoveBuchungen(TransportBox buchungen, bool dekrementObjectCounterIfPossible, System.AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginRemoveBuchungen(buchungen, dekrementObjectCounterIfPossible, callback, asyncState);
		}

		/// <summary>
		/// Returns nothing, but still must be called with the matching IAsyncResult so that errors
		/// from the call are raised and the call is completed.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public void EndRemoveBuchungen(System.IAsyncResult result)
		{
			base.Channel.EndRemoveBuchungen(result);
		}

		/// <summary>
		/// Arguments come back out in the order RemoveBuchungenAsync packed them: the TransportBox
		/// at index 0 and the bool at index 1.
		/// </summary>
		private System.IAsyncResult OnBeginRemoveBuchungen(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			TransportBox buchungen = ((TransportBox)(inValues[0]));
			// The unbox cast needs a boxed bool. Changing the packing order or type in
			// RemoveBuchungenAsync would make this line throw InvalidCastException.
			bool dekrementObjectCounterIfPossible = ((bool)(inValues[1]));
			return this.BeginRemoveBuchungen(buchungen, dekrementObjectCounterIfPossible, callback, asyncState);
		}

		/// <summary>
		/// There is no return value, so null stands in for the results array, and completion
		/// listeners get no Results.
		/// </summary>
		private object[] OnEndRemoveBuchungen(System.IAsyncResult result)
		{
			this.EndRemoveBuchungen(result);
			return null;
		}

		private void OnRemoveBuchungenCompleted(object state)
		{
			if ((this.RemoveBuchungenCompleted != null))
			{
				System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
				// Plain AsyncCompletedEventArgs is used because a void call has nothing to report
				// beyond error, cancellation and userState.
				this.RemoveBuchungenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <remarks/>
		public void RemoveBuchungenAsync(TransportBox buchungen, bool dekrementObjectCounterIfPossible)
		{
			this.RemoveBuchungenAsync(buchungen, dekrementObjectCounterIfPossible, null);
		}

		/// <remarks/>
		public void RemoveBuchungenAsync(TransportBox buchungen, bool dekrementObjectCounterIfPossible, object userState)
		{
			if ((this.onBeginRemoveBuchungenDelegate == null))
			{
				this.onBeginRemoveBuchungenDelegate = new BeginOperationDelegate(this.OnBeginRemoveBuchungen);
			}
			if ((this.onEndRemoveBuchungenDelegate == null))
			{
				this.onEndRemoveBuchungenDelegate = new EndOperationDelegate(this.OnEndRemoveBuchungen);
			}
			if ((this.onRemoveBuchungenCompletedDelegate == null))
			{
				this.onRemoveBuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveBuchungenCompleted);
			}
			// Example: RemoveBuchungenAsync(box, true, state) packs {box, true}, which
			// OnBeginRemoveBuchungen reads back from indexes 0 and 1. The state value is handed to
			// InvokeAsync separately as userState.
			base.InvokeAsync(this.onBeginRemoveBuchungenDelegate, new object[] {buchungen, dekrementObjectCounterIfPossible}, this.onEndRemoveBuchungenDelegate, this.onRemoveBuchungenCompletedDelegate, userState);
		}

		/// <summary>
		/// Void operation that sends a TransportBox together with a document id to the service.
		/// </summary>
		public void SaveBuchungBilanzDokument(TransportBox umb, long dokId)
		{
			base.Channel.SaveBuchungBilanzDokument(umb, dokId);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginSaveBuchungBilanzDokument(TransportBox umb, long dokId, System.AsyncCallback callback, object asyncState)
		{
			// Starts the call without blocking. Completion is reported through callback, with
			// asyncState passed through.
			return base.Channel.BeginSaveBuchungBilanzDokument(umb, dokId, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public void EndSaveBuchungBilanzDokument(System.IAsyncResult result)
		{
			base.Channel.EndSaveBuchungBilanzDokument(result);
		}

		/// <summary>
		/// Unpacks umb from index 0 and dokId from index 1, in the order
		/// SaveBuchungBilanzDokumentAsync wrote them.
		/// </summary>
		private System.IAsyncResult OnBeginSaveBuchungBilanzDokument(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			TransportBox umb = ((TransportBox)(inValues[0]));
			// Unboxing must use exactly long. The value arrives as a boxed long because the Async
			// method's parameter is long, so packing an int there instead would fail this cast.
			long dokId = ((long)(inValues[1]));
			return this.BeginSaveBuchungBilanzDokument(umb, dokId, callback, asyncState);
		}

		private object[] OnEndSaveBuchungBilanzDokument(System.IAsyncResult result)
		{
			// The end call is still made even though it returns nothing, so that a failed call
			// sets e.Error.
			this.EndSaveBuchungBilanzDokument(result);
			return null;
		}

		private void OnSaveBuchungBilanzDokumentCompleted(object state)
		{
			if ((this.SaveBuchungBilanzDokumentCompleted != null))
			{
				System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
				// Listeners see only error, cancellation and userState, since the operation is
				// void.
				this.SaveBuchungBilanzDokumentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <remarks/>
		public void SaveBuchungBilanzDokumentAsync(TransportBox umb, long dokId)
		{
			this.SaveBuchungBilanzDokumentAsync(umb, dokId, null);
		}

		/// <remarks/>
		public void SaveBuchungBilanzDokumentAsync(TransportBox umb, long dokId, object userState)
		{
			// The delegates are created once per client instance and reused by every later
			// SaveBuchungBilanzDokumentAsync call.
			if ((this.onBeginSaveBuchungBilanzDokumentDelegate == null))
			{
				this.onBeginSaveBuchungBilanzDokumentDelegate = new BeginOperationDelegate(this.OnBeginSaveBuchungBilanzDokument);
			}
			if ((this.onEndSaveBuchungBilanzDokumentDelegate == null))
			{
				this.onEndSaveBuchungBilanzDokumentDelegate = new EndOperationDelegate(this.OnEndSaveBuchungBilanzDokument);
			}
			if ((this.onSaveBuchungBilanzDokumentCompletedDelegate == null))
			{
				this.onSaveBuchungBilanzDokumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveBuchungBilanzDokumentCompleted);
			}
			// The array {umb, dokId} must keep this order and these types for
			// OnBeginSaveBuchungBilanzDokument to read it correctly.
			base.InvokeAsync(this.onBeginSaveBuchungBilanzDokumentDelegate, new object[] {umb, dokId}, this.onEndSaveBuchungBilanzDokumentDelegate, this.onSaveBuchungBilanzDokumentCompletedDelegate, userState);
		}

		/// <summary>
		/// Forwards the two ids and the deletion comment to the service in a blocking void call.
		/// </summary>
		public void RemoveBuchungBilanzDokument(long buchungBilanzId, long dokBaseId, string deleteComment)
		{
			base.Channel.RemoveBuchungBilanzDokument(buchungBilanzId, dokBaseId, deleteComment);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginRemoveBuchungBilanzDokument(long buchungBilanzId, long dokBaseId, string deleteComment, System.AsyncCallback callback, object asyncState)
		{
			// Argument order matches the blocking form. Callback and asyncState come last, as in
			// every Begin method here.
			return base.Channel.BeginRemoveBuchungBilanzDokument(buchungBilanzId, dokBaseId, deleteComment, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public void EndRemoveBuchungBilanzDokument(System.IAsyncResult result)
		{
			base.Channel.EndRemoveBuchungBilanzDokument(result);
		}

		/// <summary>
		/// Reads three positional arguments. Example: RemoveBuchungBilanzDokumentAsync(12, 34,
		/// "text") packs {12L, 34L, "text"}, and this method reads back buchungBilanzId 12,
		/// dokBaseId 34 and the comment.
		/// </summary>
		private System.IAsyncResult OnBeginRemoveBuchungBilanzDokument(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			long buchungBilanzId = ((long)(inValues[0]));
			long dokBaseId = ((long)(inValues[1]));
			// A null deleteComment passes through the string cast as null, so null is forwarded to
			// the service as is.
			string deleteComment = ((string)(inValues[2]));
			return this.BeginRemoveBuchungBilanzDokument(buchungBilanzId, dokBaseId, deleteComment, callback, asyncState);
		}

		private object[] OnEndRemoveBuchungBilanzDokument(System.IAsyncResult result)
		{
			// Completes the void call, so that an error from it is captured for the completion
			// event.
			this.EndRemoveBuchungBilanzDokument(result);
			return null;
		}

		private void OnRemoveBuchungBilanzDokumentCompleted(object state)
		{
			// The event is raised only if subscribed. Without handlers a failed removal goes
			// unnoticed by the caller.
			if ((this.RemoveBuchungBilanzDokumentCompleted != null))
			{
				System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
				this.RemoveBuchungBilanzDokumentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <remarks/>
		public void RemoveBuchungBilanzDokumentAsync(long buchungBilanzId, long dokBaseId, string deleteComment)
		{
			this.RemoveBuchungBilanzDokumentAsync(buchungBilanzId, dokBaseId, deleteComment, null);
		}

		/// <remarks/>
		public void RemoveBuchungBilanzDokumentAsync(long buchungBilanzId, long dokBaseId, string deleteComment, object userState)
		{
			// These are lazily cached delegates for this operation. Each is created only when its
			// field is still null.
			if ((this.onBeginRemoveBuchungBilanzDokumentDelegate == null))
			{
				this.onBeginRemoveBuchungBilanzDokumentDelegate = new BeginOperationDelegate(this.OnBeginRemoveBuchungBilanzDokument);
			}
			if ((this.onEndRemoveBuchungBilanzDokumentDelegate == null))
			{
				this.onEndRemoveBuchungBilanzDokumentDelegate = new EndOperationDelegate(this.OnEndRemoveBuchungBilanzDokument);
			}
			if ((this.onRemoveBuchungBilanzDokumentCompletedDelegate == null))
			{
				this.onRemoveBuchungBilanzDokumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveBuchungBilanzDokumentCompleted);
			}
			// Packing order {buchungBilanzId, dokBaseId, deleteComment} must mirror the index
			// reads in OnBeginRemoveBuchungBilanzDokument.
			base.InvokeAsync(this.onBeginRemoveBuchungBilanzDokumentDelegate, new object[] {buchungBilanzId, dokBaseId, deleteComment}, this.onEndRemoveBuchungBilanzDokumentDelegate, this.onRemoveBuchungBilanzDokumentCompletedDelegate, userState);
		}

		/// <summary>
		/// Blocking void call that forwards two id arrays and a TransportBox to the service.
		/// </summary>
		public void RemoveBuchungBilanzByIdsNoticeDocAndUStVa(long[] buchungHauptIds, long[] buchungIdsIgnoreOnDeleteDocumentsToPool, TransportBox buchungIdsUstVa)
		{
			base.Channel.RemoveBuchungBilanzByIdsNoticeDocAndUStVa(buchungHauptIds, buchungIdsIgnoreOnDeleteDocumentsToPool, buchungIdsUstVa);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginRemoveBuchungBilanzByIdsNoticeDocAndUStVa(long[] buchungHauptIds, long[] buchungIdsIgnoreOnDeleteDocumentsToPool, TransportBox buchungIdsUstVa, System.AsyncCallback callback, object asyncState)
		{
			// Starts the same removal without blocking. All three operation arguments are passed
			// through unchanged.
			return base.Channel.BeginRemoveBuchungBilanzByIdsNoticeDocAndUStVa(buchungHauptIds, buchungIdsIgnoreOnDeleteDocumentsToPool, buchungIdsUstVa, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public void EndRemoveBuchungBilanzByIdsNoticeDocAndUStVa(System.IAsyncResult result)
		{
			// Finishes the call and raises any error it produced. There is no return value.
			base.Channel.EndRemoveBuchungBilanzByIdsNoticeDocAndUStVa(result);
		}

		/// <summary>
		/// Index 0 and 1 hold the two long arrays and index 2 the TransportBox. Swapping the two
		/// arrays would type-check and silently pass them in the wrong roles.
		/// </summary>
		private System.IAsyncResult OnBeginRemoveBuchungBilanzByIdsNoticeDocAndUStVa(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			long[] buchungHauptIds = ((long[])(inValues[0]));
			long[] buchungIdsIgnoreOnDeleteDocumentsToPool = ((long[])(inValues[1]));
			TransportBox buchungIdsUstVa = ((TransportBox)(inValues[2]));
			return this.BeginRemoveBuchungBilanzByIdsNoticeDocAndUStVa(buchungHauptIds, buchungIdsIgnoreOnDeleteDocumentsToPool, buchungIdsUstVa, callback, asyncState);
		}

		private object[] OnEndRemoveBuchungBilanzByIdsNoticeDocAndUStVa(System.IAsyncResult result)
		{
			// Null results array, because the operation returns nothing.
			this.EndRemoveBuchungBilanzByIdsNoticeDocAndUStVa(result);
			return null;
		}

		private void OnRemoveBuchungBilanzByIdsNoticeDocAndUStVaCompleted(object state)
		{
			if ((this.RemoveBuchungBilanzByIdsNoticeDocAndUStVaCompleted != null))
			{
				System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
				// Only error, cancellation and userState are reported for this void operation.
				this.RemoveBuchungBilanzByIdsNoticeDocAndUStVaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <remarks/>
		public void RemoveBuchungBilanzByIdsNoticeDocAndUStVaAsync(long[] buchungHauptIds, long[] buchungIdsIgnoreOnDeleteDocumentsToPool, TransportBox buchungIdsUstVa)
		{
			this.RemoveBuchungBilanzByIdsNoticeDocAndUStVaAsync(buchungHauptIds, buchungIdsIgnoreOnDeleteDocumentsToPool, buchungIdsUstVa, null);
		}

		/// <remarks/>
		public void RemoveBuchungBilanzByIdsNoticeDocAndUStVaAsync(long[] buchungHauptIds, long[] buchungIdsIgnoreOnDeleteDocumentsToPool, TransportBox buchungIdsUstVa, object userState)
		{
			if ((this.onBeginRemoveBuchungBilanzByIdsNoticeDocAndUStVaDelegate == null))
			{
				this.onBeginRemoveBuchungBilanzByIdsNoticeDocAndUStVaDelegate = new BeginOperationDelegate(this.OnBeginRemoveBuchungBilanzByIdsNoticeDocAndUStVa);
			}
			if ((this.onEndRemoveBuchungBilanzByIdsNoticeDocAndUStVaDelegate == null))
			{
				this.onEndRemoveBuchungBilanzByIdsNoticeDocAndUStVaDelegate = new EndOperationDelegate(this.OnEndRemoveBuchungBilanzByIdsNoticeDocAndUStVa);
			}
			if ((this.onRemoveBuchungBilanzByIdsNoticeDocAndUStVaCompletedDelegate == null))
			{
				this.onRemoveBuchungBilanzByIdsNoticeDocAndUStVaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveBuchungBilanzByIdsNoticeDocAndUStVaCompleted);
			}
			// The argument array lists buchungHauptIds, buchungIdsIgnoreOnDeleteDocumentsToPool
			// and buchungIdsUstVa, in the order OnBeginRemoveBuchungBilanzByIdsNoticeDocAndUStVa
			// reads them.
			base.InvokeAsync(this.onBeginRemoveBuchungBilanzByIdsNoticeDocAndUStVaDelegate, new object[] {
						buchungHauptIds,
						buchungIdsIgnoreOnDeleteDocumentsToPool,
						buchungIdsUstVa}, this.onEndRemoveBuchungBilanzByIdsNoticeDocAndUStVaDelegate, this.onRemoveBuchungBilanzByIdsNoticeDocAndUStVaCompletedDelegate, userState);
		}

		/// <summary>
		/// Blocking form: it returns the flag and fills text through the out parameter in one call.
		/// </summary>
		public bool IsUStVASecondActivationRunning(out string text, long mandantid)
		{
			return base.Channel.IsUStVASecondActivationRunning(out text, mandantid);
		}

		/// <summary>
		/// Begin takes only mandantid. The out value text is not an input here and is delivered by
		/// EndIsUStVASecondActivationRunning.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginIsUStVASecondActivationRunning(long mandantid, System.AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginIsUStVASecondActivationRunning(mandantid, callback, asyncState);
		}

		/// <summary>
		/// Returns the bool result and assigns text through out, both from the completed call
		/// identified by result.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public bool EndIsUStVASecondActivationRunning(out string text, System.IAsyncResult result)
		{
			return base.Channel.EndIsUStVASecondActivationRunning(out text, result);
		}

		private System.IAsyncResult OnBeginIsUStVASecondActivationRunning(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			// Only one input exists, so mandantid is read from index 0.
			long mandantid = ((long)(inValues[0]));
			return this.BeginIsUStVASecondActivationRunning(mandantid, callback, asyncState);
		}

		/// <summary>
		/// Packs the out value and the return value for the completion handler: text at index 0,
		/// the bool at index 1. Changing this order changes what e.Results holds at each position.
		/// </summary>
		private object[] OnEndIsUStVASecondActivationRunning(System.IAsyncResult result)
		{
			// GetDefaultValueForInitialization gives text the default value of its type. The End
			// call then overwrites it through out.
			string text = this.GetDefaultValueForInitialization<string>();
			bool retVal = this.EndIsUStVASecondActivationRunning(out text, result);
			return new object[] {
						text,
						retVal};
		}

		private void OnIsUStVASecondActivationRunningCompleted(object state)
		{
			if ((this.IsUStVASecondActivationRunningCompleted != null))
			{
				System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
				// e.Results carries both text and the bool into the operation-specific args passed
				// to listeners.
				this.IsUStVASecondActivationRunningCompleted(this, new IsUStVASecondActivationRunningCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <remarks/>
		public void IsUStVASecondActivationRunningAsync(long mandantid)
		{
			this.IsUStVASecondActivationRunningAsync(mandantid, null);
		}

		/// <remarks/>
		public void IsUStVASecondActivationRunningAsync(long mandantid, object userState)
		{
			if ((this.onBeginIsUStVASecondActivationRunningDelegate == null))
			{
				this.onBeginIsUStVASecondActivationRunningDelegate = new BeginOperationDelegate(this.OnBeginIsUStVASecondActivationRunning);
			}
			if ((this.onEndIsUStVASecondActivationRunningDelegate == null))
			{
				this.onEndIsUStVASecondActivationRunningDelegate = new EndOperationDelegate(this.OnEndIsUStVASecondActivationRunning);
			}
			if ((this.onIsUStVASecondActivationRunningCompletedDelegate == null))
			{
				this.onIsUStVASecondActivationRunningCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsUStVASecondActivationRunningCompleted);
			}
			// Only mandantid is packed. The out value travels back through the results array built
			// in OnEndIsUStVASecondActivationRunning.
			base.InvokeAsync(this.onBeginIsUStVASecondActivationRunningDelegate, new object[] {mandantid}, this.onEndIsUStVASecondActivationRunningDelegate, this.onIsUStVASecondActivationRunningCompletedDelegate, userState);
		}

		/// <summary>
		/// Blocking call returning the service's bool answer for the given TransportBox.
		/// </summary>
		public bool IsBuchungZM(TransportBox buchung)
		{
			return base.Channel.IsBuchungZM(buchung);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginIsBuchungZM(TransportBox buchung, System.AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginIsBuchungZM(buchung, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public bool EndIsBuchungZM(System.IAsyncResult result)
		{
			// Returns the bool from the completed call, or throws its error.
			return base.Channel.EndIsBuchungZM(result);
		}

		private System.IAsyncResult OnBeginIsBuchungZM(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			TransportBox buchung = ((TransportBox)(inValues[0]));
			return this.BeginIsBuchungZM(buchung, callback, asyncState);
		}

		private object[] OnEndIsBuchungZM(System.IAsyncResult result)
		{
			// Boxes the bool into a one-element results array, so e.Results[0] holds it for the
			// completion event.
			bool retVal = this.EndIsBuchungZM(result);
			return new object[] {retVal};
		}

		private void OnIsBuchungZMCompleted(object state)
		{
			// Raises IsBuchungZMCompleted only when a handler is attached.
			if ((this.IsBuchungZMCompleted != null))
			{
				System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
				this.IsBuchungZMCompleted(this, new IsBuchungZMCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <remarks/>
		public void IsBuchungZMAsync(TransportBox buchung)
		{
			this.IsBuchungZMAsync(buchung, null);
		}

		/// <remarks/>
		public void IsBuchungZMAsync(TransportBox buchung, object userState)
		{
			if ((this.onBeginIsBuchungZMDelegate == null))
			{
				this.onBeginIsBuchungZMDelegate = new BeginOperationDelegate(this.OnBeginIsBuchungZM);
			}
			if ((this.onEndIsBuchungZMDelegate == null))
			{
				this.onEndIsBuchungZMDelegate = new EndOperationDelegate(this.OnEndIsBuchungZM);
			}
			if ((this.onIsBuchungZMCompletedDelegate == null))
			{
				this.onIsBuchungZMCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsBuchungZMCompleted);
			}
			// Example: IsBuchungZMAsync(box) packs {box} with null userState, so handlers see
			// e.UserState as null.
			base.InvokeAsync(this.onBeginIsBuchungZMDelegate, new object[] {buchung}, this.onEndIsBuchungZMDelegate, this.onIsBuchungZMCompletedDelegate, userState);
		}

		/// <summary>
		/// Same shape as IsBuchungZM, but it calls a separate service operation and has its own
		/// delegates and event.
		/// </summary>
		public bool IsBuchungZM2(TransportBox buchung)
		{
			return base.Channel.IsBuchungZM2(buchung);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginIsBuchungZM2(TransportBox buchung, System.AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginIsBuchungZM2(buchung, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public bool EndIsBuchungZM2(System.IAsyncResult result)
		{
			// Completes a BeginIsBuchungZM2 call. Passing an IAsyncResult from BeginIsBuchungZM
			// here would not match this operation.
			return base.Channel.EndIsBuchungZM2(result);
		}

		private System.IAsyncResult OnBeginIsBuchungZM2(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			TransportBox buchung = ((TransportBox)(inValues[0]));
			return this.BeginIsBuchungZM2(buchung, callback, asyncState);
		}

		private object[] OnEndIsBuchungZM2(System.IAsyncResult result)
		{
			// Wraps the bool as the only element of the results array.
			bool retVal = this.EndIsBuchungZM2(result);
			return new object[] {retVal};
		}

		private void OnIsBuchungZM2Completed(object state)
		{
			if ((this.IsBuchungZM2Completed != null))
			{
				System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
				// Listeners of IsBuchungZM2Completed get their own args type, separate from
				// IsBuchungZM.
				this.IsBuchungZM2Completed(this, new IsBuchungZM2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <remarks/>
		public void IsBuchungZM2Async(TransportBox buchung)
		{
			this.IsBuchungZM2Async(buchung, null);
		}

		/// <remarks/>
		public void IsBuchungZM2Async(TransportBox buchung, object userState)
		{
			if ((this.onBeginIsBuchungZM2Delegate == null))
			{
				this.onBeginIsBuchungZM2Delegate = new BeginOperationDelegate(this.OnBeginIsBuchungZM2);
			}
			if ((this.onEndIsBuchungZM2Delegate == null))
			{
				this.onEndIsBuchungZM2Delegate = new EndOperationDelegate(this.OnEndIsBuchungZM2);
			}
			if ((this.onIsBuchungZM2CompletedDelegate == null))
			{
				this.onIsBuchungZM2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsBuchungZM2Completed);
			}
			// The cached delegates are specific to IsBuchungZM2 and are never shared with
			// IsBuchungZM.
			base.InvokeAsync(this.onBeginIsBuchungZM2Delegate, new object[] {buchung}, this.onEndIsBuchungZM2Delegate, this.onIsBuchungZM2CompletedDelegate, userState);
		}

		/// <summary>
		/// Blocking call: sends the id array and returns the TransportBox that the service fills.
		/// </summary>
		public TransportBox UStVASecond_LoadUStVABuchungen(long[] buchungIds)
		{
			return base.Channel.UStVASecond_LoadUStVABuchungen(buchungIds);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginUStVASecond_LoadUStVABuchungen(long[] buchungIds, System.AsyncCallback callback, object asyncState)
		{
			// Starts the load without blocking. The id array is forwarded unchanged.
			return base.Channel.BeginUStVASecond_LoadUStVABuchungen(buchungIds, callback, asyncState);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public TransportBox EndUStVASecond_LoadUStVABuchungen(System.IAsyncResult result)
		{
			return base.Channel.EndUStVASecond_LoadUStVABuchungen(result);
		}

		private System.IAsyncResult OnBeginUStVASecond_LoadUStVABuchungen(object[] inValues, System.AsyncCallback callback, object asyncState)
		{
			// The long array that UStVASecond_LoadUStVABuchungenAsync packed is read from index 0.
			long[] buchungIds = ((long[])(inValues[0]));
			return this.BeginUStVASecond_LoadUStVABuchungen(buchungIds, callback, asyncState);
		}

		private object[] OnEndUStVASecond_LoadUStVABuchungen(System.IAsyncResult result)
		{
			// The loaded TransportBox becomes e.Results[0] for the completion handler.
			TransportBox retVal = this.EndUStVASecond_LoadUStVABuchungen(result);
			return new object[] {retVal};
		}

		private void OnUStVASecond_LoadUStVABuchungenCompleted(object state)
		{
			if ((this.UStVASecond_LoadUStVABuchungenCompleted != null))
			{
				System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
				// Listeners receive the results through
				// UStVASecond_LoadUStVABuchungenCompletedEventArgs, together with error,
				// cancellation and userState.
				this.UStVASecond_LoadUStVABuchungenCompleted(this, new UStVASecond_LoadUStVABuchungenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <remarks/>
		public void UStVASecond_LoadUStVABuchungenAsync(long[] buchungIds)
		{
			this.UStVASecond_LoadUStVABuchungenAsync(buchungIds, null);
		}

		/// <remarks/>
		public void UStVASecond_LoadUStVABuchungenAsync(long[] buchungIds, object userState)
		{
			if ((this.onBeginUStVASecond_LoadUStVABuchungenDelegate == null))
			{
				this.onBeginUStVASecond_LoadUStVABuchungenDelegate = new BeginOperationDelegate(this.OnBeginUStVASecond_LoadUStVABuchungen);
			}
			if ((this.onEndUStVASecond_LoadUStVABuchungenDelegate == null))
			{
				this.onEndUStVASecond_LoadUStVABuchungenDelegate = new EndOperationDelegate(this.OnEndUStVASecond_LoadUStVABuchungen);
			}
			if ((this.onUStVASecond_LoadUStVABuchungenCompletedDelegate == null))
			{
				this.onUStVASecond_LoadUStVABuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUStVASecond_LoadUStVABuchungenCompleted);
			}
			// The array holds buchungIds as its single element, matching the read at index 0 in
			// OnBeginUStVASecond_LoadUStVABuchungen.
			base.InvokeAsync(this.onBeginUStVASecond_LoadUStVABuchungenDelegate, new object[] {buchungIds}, this.onEndUStVASecond_LoadUStVABuchungenDelegate, this.onUStVASecond_LoadUStVABuchungenCompletedDelegate, userState);
		}

		/// <summary>
		/// Blocking call: sends the id array and returns the long array produced by the service.
		/// </summary>
		public long[] UStVASecond_IsMigrationAltePgUStVA(long[] buchungIds)
		{
			return base.Channel.UStVASecond_IsMigrationAltePgUStVA(buchungIds);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginUStVASecond_IsMigrationAltePgUStVA(long[] buchungIds, System.AsyncCallback callback, object asyncState)
		{
			// Starts the same request without blocking. Completion is signalled through callback.
			return base.Channel.BeginUStVASecond_IsMigrationAltePgUStVA(buchungIds, callback, asyncState);
		}

		/// <summary>
		/// Completes the call started by BeginUStVASecond_IsMigrationAltePgUStVA and returns the
		/// same kind of long array as the blocking form.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public long[] EndUStVASecond_IsMigrationAltePgUStVA(System.IAsyncResult result)
		{
			return base.Channel.EndUStVASecond_IsMigrationAltePgUStVA(result);
		}
	}
}
