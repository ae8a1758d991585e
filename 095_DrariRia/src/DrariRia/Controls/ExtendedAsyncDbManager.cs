using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Vallalia;
using Vallalia.Data;

namespace DrariRia.Controls
{
    /// <summary>
    /// Lädt die Personen der Personenlisten im Hintergrund: <see cref="LoadedPersonen"/> meldet die geladenen Personen,
    /// <see cref="Completed"/> das Ende (auch nach Abbruch oder Fehler); beide im Thread des Aufrufers.
    /// </summary>
    public class ExtendedAsyncDbManager : Component
    {
        private readonly BackgroundWorker worker;
        private CancellationTokenSource cancellation;

        public ExtendedAsyncDbManager()
        {
            worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.ProgressChanged += (s, e) => LoadedPersonen?.Invoke(this,
                new AsyncLoadedPersonenEventArgs((List<PersonExtended>)e.UserState, e.ProgressPercentage));
            worker.RunWorkerCompleted += (s, e) => Completed?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, null));
        }

        public event EventHandler<AsyncLoadedPersonenEventArgs> LoadedPersonen;

        public event AsyncCompletedEventHandler Completed;

        [Browsable(false)]
        public bool IsBusy
        {
            get { return worker.IsBusy; }
        }

        public void CancelAsync()
        {
            if (!worker.IsBusy)
                return;
            worker.CancelAsync();
            cancellation?.Cancel();
        }

        /// <summary>Lädt die natürlichen und/oder juristischen Personen, die <paramref name="personenTypen"/> nennt.</summary>
        public void LoadPersonenAsync(string laufwerk, PersonExtendedTypes personenTypen, DateTime stichtag)
        {
            Start(laufwerk, token =>
            {
                using (var pool = new ManagerPool(laufwerk))
                {
                    return pool.GetManager<PersonManager>().LoadPersonen(null, true, token).Values.Where(p =>
                        (p is NatuerlichePerson && (personenTypen & PersonExtendedTypes.NatuerlichePersonen) != 0) ||
                        (p is JuristischePerson && (personenTypen & PersonExtendedTypes.JuristischePersonen) != 0));
                }
            });
        }

        /// <summary>Lädt die Personen mit den Ids; keine Ids: keine Personen.</summary>
        public void LoadPersonenAsync(string laufwerk, IEnumerable<long> personenIds, DateTime stichtag)
        {
            List<long> ids = personenIds.ToList();
            Start(laufwerk, token =>
            {
                if (ids.Count == 0)
                    return Enumerable.Empty<Person>();
                using (var pool = new ManagerPool(laufwerk))
                {
                    return pool.GetManager<PersonManager>().LoadPersonen(ids, true, token).Values;
                }
            });
        }

        private void Start(string laufwerk, Func<CancellationToken, IEnumerable<Person>> load)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException(nameof(laufwerk));
            if (worker.IsBusy)
                throw new InvalidOperationException("Es werden noch Personen geladen.");
            cancellation = new CancellationTokenSource();
            CancellationToken token = cancellation.Token;
            worker.DoWork += DoWork;
            worker.RunWorkerAsync(load);

            void DoWork(object sender, DoWorkEventArgs e)
            {
                worker.DoWork -= DoWork;
                List<PersonExtended> personen = load(token).Select(p => new PersonExtended(p)).ToList();
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                worker.ReportProgress(100, personen);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CancelAsync();
                worker.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Die Personen eines geladenen Teils und der Fortschritt in Prozent.</summary>
        public class AsyncLoadedPersonenEventArgs : EventArgs
        {
            public AsyncLoadedPersonenEventArgs(List<PersonExtended> personen, int percentage)
            {
                Personen = personen;
                Percentage = percentage;
            }

            public List<PersonExtended> Personen { get; }

            public int Percentage { get; }
        }
    }
}
