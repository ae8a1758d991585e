/*
 * Hosts a TransferManualModel and feeds it documents both from constructor arguments and from
 * drag-and-drop onto the window. The constructor keeps the start documents, creates the drag
 * manager with AddDocuments as callback and CanDropDocuments as gate, then sets the model as
 * DataContext. WindowLoaded hands the start documents over once. OnClosed disposes the manager and
 * the model.
 */
using Vallalia.Common.Ui;
using Vallalia.Extensions;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.Views
{
    internal partial class TransferManualWindow : WindowBaseExt
    {
        private readonly TransferManualDragManager transferManualDragManager;
        private IEnumerable<(string File, DokBase Dok)> filesOnStart;
        private TransferDokumentTyp transferTypOnStart;
        private bool deletableOnStart;

        public TransferManualWindow(TransferMainModel mainModel, IEnumerable<(string File, DokBase Dok)> files, TransferDokumentTyp transferTyp, bool deletable)
        {
            InitializeComponent();
            this.filesOnStart = files;
            this.transferTypOnStart = transferTyp;
            this.deletableOnStart = deletable;
            // Created before DataContext is set; until then CanDropDocuments returns false, so no
            // drop is accepted.
            this.transferManualDragManager = new TransferManualDragManager(this, AddDocuments, CanDropDocuments);

            DataContext = new TransferManualModel(this, mainModel);
        }

        internal void AddDocuments(IEnumerable<(string File, DokBase Dok)> files, TransferDokumentTyp transferTyp, bool deletable)
        {
            if (DataContext is TransferManualModel model)
            {
                // A null sequence is replaced by an empty array before reaching the model.
                model.AddDokuments(files ?? Array.Empty<(string File, DokBase Dok)>(), transferTyp, deletable);
            }
        }

        internal bool CanDropDocuments()
        {
            // Drops are refused while the model is missing, disposed or busy with its documents.
            return DataContext is TransferManualModel model
                && !model.IsDisposed
                && !model.IsBusyDokumente;
        }

        protected override void WindowLoaded()
        {
            base.WindowLoaded();

            if (this.filesOnStart != null)
            {
                this.AddDocuments(this.filesOnStart, this.transferTypOnStart, this.deletableOnStart);
                // Cleared so a repeated load does not add the same documents again.
                this.filesOnStart = null;
            }
        }
        
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Teardown runs only while the model is still the DataContext, which is set to null
            // below.
            if (DataContext is TransferManualModel model)
            {
                this.transferManualDragManager.Dispose();
                model.Dispose();
                DataContext = null;
                GC.Collect();
                // A no-op callback at ApplicationIdle priority makes this call wait until pending
                // dispatcher work of higher priority has run.
                Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new DispatcherOperationCallback(delegate { return null; }), null);
            }
        }
    }
}
