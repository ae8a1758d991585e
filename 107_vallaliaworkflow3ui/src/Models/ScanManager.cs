using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using Vallalia.ComponentModel;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// Holds the documents of the scan and order dialog and every page registered by them.
    /// Written from its callers (ScanDokument, ScanAndOrderDialog): only what they use.
    /// </summary>
    internal sealed class ScanManager : PropertyChangedNotifierObject
    {
        private readonly HashSet<ScanSeite> _seiten = new HashSet<ScanSeite>();
        private ScanDokument _currentScanDokument;

        public ScanManager(WorkflowModel workflowModel)
        {
            WorkflowModel = workflowModel;
        }

        /// <summary>
        /// The workflow the documents are scanned for; the dialog takes its options from it.
        /// </summary>
        public WorkflowModel WorkflowModel { get; }

        /// <summary>
        /// The dispatcher of the thread that made the manager; the documents run their delayed cleanup on it.
        /// </summary>
        public Dispatcher Dispatcher { get; } = Dispatcher.CurrentDispatcher;

        public ObservableCollection<IScanElement> Dokumente { get; } = new ObservableCollection<IScanElement>();

        public ScanDokument CurrentScanDokument
        {
            get => _currentScanDokument;
            set => SetProperty(ref _currentScanDokument, value);
        }

        /// <summary>
        /// Registers a page; a page moved into another document registers again and stays one entry.
        /// </summary>
        public void AddSeite(ScanSeite seite)
        {
            _seiten.Add(seite);
        }

        /// <summary>
        /// Releases the registered pages without an image that no document holds any more.
        /// </summary>
        public void CheckHasEmpty()
        {
            var held = new HashSet<ScanSeite>(Dokumente.OfType<ScanDokument>().SelectMany(d => d.Seiten));
            foreach (var seite in _seiten.Where(s => s.Bitmap == null && !held.Contains(s)).ToList())
            {
                _seiten.Remove(seite);
                seite.Dispose();
            }
        }

        /// <summary>
        /// Writes each document with pages into a TIFF of its own, adds the paths to fileNames (null
        /// when the mailbox files did not load) and releases the documents. The scanner's files
        /// (scanned) are temp files that the release deletes; mailbox files are kept, backed up by
        /// ScanDokument.Save.
        /// </summary>
        public void Save(List<string> fileNames, bool scanned)
        {
            foreach (var dokument in Dokumente.OfType<ScanDokument>())
            {
                var file = dokument.Save(null);
                if (file != null)
                    fileNames?.Add(file);
            }
            Release();
        }

        /// <summary>
        /// Drops the documents and their pages unsaved.
        /// </summary>
        public void Cancel()
        {
            Release();
        }

        private void Release()
        {
            CurrentScanDokument = null;
            foreach (var dokument in Dokumente.OfType<ScanDokument>().ToList())
                dokument.Dispose();
            Dokumente.Clear();
            foreach (var seite in _seiten)
                seite.Dispose();
            _seiten.Clear();
        }

        /// <summary>
        /// Clears the current document when it has left the list or no longer holds its current page.
        /// </summary>
        public void CheckHasSelection()
        {
            var current = CurrentScanDokument;
            if (current == null)
                return;
            if (!Dokumente.Contains(current) || (current.CurrentScanSeite != null && !current.Seiten.Contains(current.CurrentScanSeite)))
                CurrentScanDokument = null;
        }
    }
}
