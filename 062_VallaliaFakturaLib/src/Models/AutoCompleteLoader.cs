/*
 * Runs article autocomplete searches for one mandant on a background thread and raises
 * TaskCompleted on the context captured when each run starts. Start records the requested text as
 * pending and launches a run only when none is active. The worker queries the article repository
 * and fills the shared entry list. The completion callback clears the busy flag, posts the event,
 * then runs the newest pending text. Calling Start("ab"), then Start("abc") and Start("abcd")
 * while "ab" runs, reports "ab" and then searches only "abcd".
 */
namespace Vallalia.FakturaLib.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Remoting.Messaging;

    using Vallalia.Common;
    using Vallalia.Data;
    using Vallalia.Data.Faktura.Repositories;
    using Vallalia.FakturaLib.Component.AutoComplete;
    using Vallalia.FakturaLib.EventArgs;

    internal class AutoCompleteLoader
    {
        private delegate void TaskWorkerDelegate(AsyncOperation async);

        private readonly long _mandantId;

        private readonly List<AutoCompleteEntry> _entries;

        public event EventHandler<AutoCompleteAsyncCompletedEventArgs> TaskCompleted;

        public AutoCompleteLoader(long mandantId)
        {
            _mandantId = mandantId;
            _entries = new List<AutoCompleteEntry>();
        }

        public string NextSearchText
        {
            get;
            private set;
        }

        public string CurrentSearchText
        {
            get;
            private set;
        }

        public bool IsBusy
        {
            get;
            private set;
        }

        private readonly object _sync = new object();

        /// <summary>
        /// Only the pending text is set here; the private Start decides whether it runs now or
        /// after the current run completes.
        /// </summary>
        public void Start(string searchTxt)
        {
            lock (_sync)
            {
                NextSearchText = searchTxt;
            }
            Start();
        }

        private void Start()
        {
            lock (_sync)
            {
                // While a run is active, the pending text stays in NextSearchText for the
                // completion callback to pick up.
                if (IsBusy) return;
                TaskWorkerDelegate worker = SearchTextTaskWorker;
                AsyncCallback completedCallback = TaskCompletedCallback;
                CurrentSearchText = NextSearchText;
                NextSearchText = null;
                _entries.Clear();
                // Created on the calling thread, so the completion event is posted to that
                // thread's synchronization context.
                AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(null);
                worker.BeginInvoke(asyncOp, completedCallback, asyncOp);
                IsBusy = true;
            }
        }

        private void SearchTextTaskWorker(AsyncOperation async)
        {
            Dictionary<string, string> entries;
            using (IArtikelRepository repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>((IUnitOfWork)null))
            {
                entries = repository.SearchAutoCompleteArtikels(_mandantId, CurrentSearchText);
            }
            foreach (KeyValuePair<string, string> entry in entries)
            {
                // Line breaks are removed from each value, which is paired with its key.
                _entries.Add(new AutoCompleteEntry(Strings.RemoveLineBreaks(entry.Value), entry.Key, null));
            }
        }

        private void TaskCompletedCallback(IAsyncResult ar)
        {
            TaskWorkerDelegate worker = (TaskWorkerDelegate)((AsyncResult)ar).AsyncDelegate;
            AsyncOperation asyncOp = (AsyncOperation)ar.AsyncState;

            Exception eException = null;
            try
            {
                // EndInvoke rethrows any exception from the worker, which is then passed in the
                // event args instead of escaping on the pool thread.
                worker.EndInvoke(ar);
            }
            catch (Exception ex)
            {
                eException = ex;
            }
            finally
            {
                lock (_sync)
                {
                    IsBusy = false;
                    var e = new AutoCompleteAsyncCompletedEventArgs(eException, _entries);
                    asyncOp.PostOperationCompleted(delegate(object args) { OnTaskCompleted((AutoCompleteAsyncCompletedEventArgs) args); }, e);
                }
                // A run restarts only for a non-empty text; a null or empty request made during a
                // run starts nothing.
                if (!String.IsNullOrEmpty(NextSearchText)) Start();
            }
        }

        private void OnTaskCompleted(AutoCompleteAsyncCompletedEventArgs e)
        {
            TaskCompleted?.Invoke(this, e);
        }
    }
}
