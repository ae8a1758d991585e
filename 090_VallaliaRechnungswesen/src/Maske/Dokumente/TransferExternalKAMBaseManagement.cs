/*
 * Base for the pool management tied to a KAM booking window: it tracks the current booking id and
 * the registered window, and it reloads the document pool when the booking changes, or defers that
 * reload. SetCurrentKAMBuchung decides whether a change needs a pool reset. It then either calls
 * ResetPool at once or parks the id in needLoadingKamBuchungId. LoadCompletePoolDocuments later
 * performs that deferred reset and, once loading is finished, restores the selection cached by
 * CacheReSelect. Closing the registered window sets the booking to 0 through the same path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels;

namespace Vallalia.Rechnungswesen.Maske.Dokumente
{
    public abstract class TransferExternalKAMBaseManagement : TransferExternalBaseManagement
    {
        #region Fields

        /// <summary>
        /// Booking id whose pool reset was deferred because the pool could not be reset or was
        /// still loading. It is null when nothing is pending.
        /// </summary>
        private long? needLoadingKamBuchungId;

        /// <summary>
        /// Id of a non-extern document to select after the pool reloads; 0 means none.
        /// </summary>
        private long reSelectTransferDokumentId;

        /// <summary>
        /// Set when assigned documents change, so that the next booking switch counts as a change.
        /// It is cleared once the booking id differs.
        /// </summary>
        private bool mustResetPool;

        #endregion Fields

        #region Constructors

        protected TransferExternalKAMBaseManagement(ITransferDokumentManagement management, Func<Window> actionShowWindow)
            : base(management, actionShowWindow) { }

        #endregion Constructors

        #region Properties

        #region Implementations by management module

        public sealed override TransferDokumentTyp TransferTyp
        {
            get { return TransferDokumentTyp.KAM; }
        }

        #endregion Implementations by management module

        protected Window WindowKAM { get; private set; }

        public long CurrentKAMBuchungId { get; private set; }

        #endregion Properties

        #region Methods

        #region Implementations by management module

        public abstract Dictionary<long, int> LoadDokumenteCount(IEnumerable<long> kamBuchungIds);

        public abstract void SaveAsKAMBuchungDokumente(long kamBuchungId, IEnumerable<TransferDokument> documents, out List<long> changedKamBuchungIds);

        public abstract void DoSkyMasterLernenLoeschen(IEnumerable<long> transferDokumentIds);

        #endregion Implementations by management module

        public void SetCurrentKAMBuchung(long buchung)
        {
            var changeCount = true;

            // With the window shown, a reset is wanted only if the pool is marked, the view is
            // empty, or LoadDocuments returns entries. Otherwise the flag stays true.
            if (IsShownWindow())
                changeCount = mustResetPool || GetDokumenteInView().Count == 0 || LoadDocuments().Count > 0;

            // The flag is cleared only after it has been read above, so a marked pool still counts
            // for this switch.
            if (CurrentKAMBuchungId != buchung)
                mustResetPool = false;

            if (CurrentKAMBuchungId != buchung)
            {
                CurrentKAMBuchungId = buchung;
                OnCurrentKAMBuchungIdChanged(EventArgs.Empty);

                if (IsShownWindow())
                    changeCount = changeCount || LoadDocuments().Count > 0;

                if (changeCount)
                {
                    // While the pool cannot reset or is still loading, the id is kept so that
                    // LoadCompletePoolDocuments can reset the pool later.
                    if (!CanResetPool || IsPoolLoadingDokumente)
                        needLoadingKamBuchungId = CurrentKAMBuchungId;
                    else
                    {
                        needLoadingKamBuchungId = null;
                        ResetPool(true);
                    }
                }
            }
        }

        protected override void SelectedDocumentChanged()
        {
            CacheReSelect();
        }

        private void CacheReSelect()
        {
            // Nothing is cached while the pool is loading or a deferred reset is pending.
            if (IsPoolLoadingDokumente || needLoadingKamBuchungId.HasValue)
                return;

            if (reSelectTransferDokumentId > 0)
                GetDokumenteInView().FirstOrDefault(x => x.TransferDokument.Id == reSelectTransferDokumentId);

            var actual = GetSelectedDokument();
            if (actual != null)
            {
                var actuals = GetDokumenteInView();

                if (!actuals.Any(x => !x.IsExtern))
                    return;

                reSelectTransferDokumentId = 0;

                var indexActual = actuals.IndexOf(actual);

                // Example: the view is [A extern, B, C extern] and C is selected at index 2.
                // Nothing non-extern follows from C on, so B's id is taken from the part before C.
                // A selection at index 0, or one not found in the view, leaves the id at 0.
                if (indexActual > 0)
                    reSelectTransferDokumentId = actuals.Skip(indexActual).FirstOrDefault(x => !x.IsExtern)?.TransferDokument?.Id ?? 0;

                if (indexActual > 0 && reSelectTransferDokumentId == 0)
                    reSelectTransferDokumentId = actuals.Take(indexActual).LastOrDefault(x => !x.IsExtern)?.TransferDokument?.Id ?? 0;
            }
        }

        public override void FocusExternalWindow()
        {
            if (IsKAMShown())
                OnSetFocusToExternalWindow(EventArgs.Empty);
        }

        protected override void LoadCompletePoolDocuments()
        {
            // A deferred booking change is handled first, by resetting the pool and returning, so
            // no selection is set in this call.
            if (CanResetPool && !IsPoolLoadingDokumente && needLoadingKamBuchungId.HasValue)
            {
                needLoadingKamBuchungId = null;
                ResetPool(true);
                return;
            }

            if (!IsPoolLoadingDokumente && IsShownWindow())
            {
                var docs = GetDokumenteInView();

                // The cached document is preferred if it is still in the view; otherwise the first
                // document is selected.
                if (reSelectTransferDokumentId > 0)
                {
                    var selected = GetDokumenteInView().FirstOrDefault(x => x.TransferDokument.Id == reSelectTransferDokumentId);
                    if (selected != null)
                    {
                        SetSelectedDokument(selected);
                        return;
                    }
                }

                if (docs.Count > 0)
                    SetSelectedDokument(docs[0]);
            }
        }

        public void SetKAMWindow(Window window)
        {
            // Detaches from the previous window so that its later closing no longer resets the
            // booking.
            if (WindowKAM != null)
                WindowKAM.Closed -= WindowKAM_Closed;

            WindowKAM = window;

            if (WindowKAM != null)
                WindowKAM.Closed += WindowKAM_Closed;
        }

        public bool IsKAMShown()
        {
            // True while a window is registered, whatever its visibility.
            return WindowKAM != null;
        }

        private void WindowKAM_Closed(object sender, EventArgs e)
        {
            WindowKAM = null;
            // Setting the booking to 0 goes through the normal change path, which raises
            // CurrentKAMBuchungIdChanged and may reset the pool.
            SetCurrentKAMBuchung(0);
        }

        #region Events raisers

        protected virtual void OnCurrentKAMBuchungIdChanged(EventArgs e)
        {
            CurrentKAMBuchungIdChanged?.Invoke(this, e);
        }

        #endregion Events raisers

        #endregion Methods

        #region Events

        public event EventHandler CurrentKAMBuchungIdChanged;

        #endregion Events

        #region Overrides

        protected override void OnAssignedDocumentsChanged(TransferExternalAssignedEventArgs e)
        {
            base.OnAssignedDocumentsChanged(e);

            // The base handler runs first. Then the pool is marked for reset and the reselection
            // target is recomputed.
            mustResetPool = true;

            CacheReSelect();
        }

        #endregion Overrides
    }
}
