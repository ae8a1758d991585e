/*
 * Sends a password-change request to the portal on a background thread and reports progress and
 * the result as events. ChangeAsync captures an AsyncOperation for the caller's synchronization
 * context and starts CreatePasswordResetRequest through the delegate's BeginInvoke. That worker
 * posts status messages, posts the form fields, and parses the XML reply. TaskCompletedCallback
 * then collects the result or exception with EndInvoke, clears IsBusy, and posts TaskCompleted
 * back to the captured context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Xml;
using Vallalia.ComponentModel;
using Vallalia.Net;

namespace Vallalia.Portal.Connection
{
	public class PasswordChange
	{
		private readonly object _sync = new object();

		public bool IsBusy { get; private set; }

		public event EventHandler<StatusChangedEventArgs> StatusChanged;

		public event EventHandler<AsyncCompletedEventArgs> TaskCompleted;

		public void ChangeAsync(string altespasswort, string neuespasswort, string kanzlei, string user, string sessionId)
		{
			TaskWorkerDelegate taskWorker = CreatePasswordResetRequest;
			AsyncCallback taskCompletedCallback = TaskCompletedCallback;

			lock (_sync)
			{
				if (IsBusy) throw new InvalidOperationException("ChangeAsync läuft bereits...");

				AsyncOperation async = AsyncOperationManager.CreateOperation(null);
				taskWorker.BeginInvoke(async, altespasswort, neuespasswort, kanzlei, user, sessionId, taskCompletedCallback, async);

				// IsBusy is set after BeginInvoke but still inside the lock. The callback must
				// take _sync before clearing the flag, so even a request that finishes at once
				// cannot reset IsBusy before it has been set.
				IsBusy = true;
			}
		}

		private string CreatePasswordResetRequest(AsyncOperation async, string altespasswort, string neuespasswort, string kanzlei, string user, string sessionId)
		{
			try
			{
				OnStatusChanged(async, new StatusChangedEventArgs("Portal-Request wird erstellt...", -3));

				var req = WebRequest.Create(ServerInformation.ScriptPwChange ?? "");

				var postData = new Collection<KeyValuePair<string, string>>
        {
          new KeyValuePair<string, string>("pOne", altespasswort),
          new KeyValuePair<string, string>("pTwo", neuespasswort),
          new KeyValuePair<string, string>("portal", kanzlei),
          new KeyValuePair<string, string>("userid", user),
          new KeyValuePair<string, string>("sessId", sessionId)
        };
				PostDataHelper.SetPostData((HttpWebRequest)req, postData);

				string result;

				using (var resp = req.GetResponse())
				{
					using (var stream = resp.GetResponseStream())
					{
						// A missing response stream completes the task with a null result and no
						// error.
						if (stream == null) return null;

						using (var streamReader = new StreamReader(stream, Encoding.UTF8, true))
						{
							OnStatusChanged(async, new StatusChangedEventArgs("Response wird gelesen...", -3));
							result = streamReader.ReadToEnd();
						}
					}
				}

				var doc = new XmlDocument();
				doc.LoadXml(result);

				// This selects the document's root element. A reply whose root has another name
				// yields null, and the method then returns null without an error.
				var node = doc.SelectSingleNode("pw_change");
				// A result attribute of ERROR becomes a PortalException carrying the reply's
				// message text, which reaches TaskCompleted as its Error.
				if (node?.Attributes != null && node.Attributes["result"].InnerText == "ERROR")
				{
					throw new PortalException(node.SelectSingleNode("message")?.InnerText);
				}

				return node?.SelectSingleNode("message")?.InnerText;
			}
			catch (Exception e)
			{
				Trace.TraceError(e.Message);
				// The exception is rethrown after logging so that EndInvoke in the callback sees
				// it.
				throw;
			}
		}

		private void TaskCompletedCallback(IAsyncResult ar)
		{
			TaskWorkerDelegate worker = (TaskWorkerDelegate)((AsyncResult)ar).AsyncDelegate;
			AsyncOperation async = (AsyncOperation)ar.AsyncState;
			string returnValue = null;
			Exception returnException = null;

			try
			{
				returnValue = worker.EndInvoke(ar);
			}
			catch (Exception e)
			{
				returnException = e;
			}
			finally
			{
				lock (_sync)
				{
					// IsBusy is cleared before TaskCompleted is posted, so a handler may start the
					// next request.
					IsBusy = false;
				}
			}

			var completedArgs = new AsyncCompletedEventArgs(returnException, false, returnValue);
			// The message travels as the UserState of the event args. PostOperationCompleted ends
			// the AsyncOperation, so no status can be posted after it.
			async.PostOperationCompleted(e => OnTaskCompleted((AsyncCompletedEventArgs)e), completedArgs);
		}

		private void OnStatusChanged(AsyncOperation async, StatusChangedEventArgs e)
		{
			// Marshals StatusChanged to the context captured in ChangeAsync, so handlers run there
			// and not on the worker thread.
			async.Post(state => StatusChanged?.Invoke(this, e), null);
		}

		private void OnTaskCompleted(AsyncCompletedEventArgs e)
		{
			TaskCompleted?.Invoke(this, e);
		}

		private delegate string TaskWorkerDelegate(AsyncOperation async, string altespasswort, string neuespasswort, string kanzlei, string user, string sessionId);
	}
}
