/*
 * Shows the transfer documents in a WPF window and hands them to a booking screen: the constructor
 * builds a TransferMainModel over the given management object, sets it as DataContext and
 * re-raises the model's load, selection and property events as this window's own events. Callers
 * drive a booking through the public Inform methods. InformStartSetDokumentToBuchung stores the
 * selected document group in a field, and InformEndSetDokumentToBuchung later marks that group as
 * processed and removes it from the list, so the two must be called as a pair. Most methods first
 * check that the DataContext is an undisposed model and otherwise return a neutral value. When the
 * owner is a Windows Forms form, the window can pin itself to the lower half of that form, and a
 * one-shot dispatcher timer follows its moves and resizes. Closing releases the management locks,
 * unhooks all handlers, disposes the model and clears the DataContext.
 */
using Vallalia.Common;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;
using Vallalia.Kanzlei;
using Vallalia.Korrespondenz;
using Vallalia.Rechnungswesen.EmbeddedProcess;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels;
using Vallalia.Rechnungswesen.Wpf.Controls;
using Vallalia.Rechnungswesen.Wpf.ViewModels;
using Vallalia.Wpf;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.Views
{
    /// <summary>
    /// Interaction logic for TransferMainWindow.xaml
    /// </summary>
    public partial class TransferMainWindow : WindowBaseExt
    {
        /// <summary>
        /// Bookig wants to get Data from a Document
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<TransferBookingSetDataEventArgs> BookingSetData;
        /// <summary>
        /// Booking wants to inform dokuments about booking
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<TransferBookingInformEventArgs> BookingInform;
        /// <summary>
        /// documents loaded
        /// </summary>
        [field: NonSerialized]
        internal event EventHandler LoadedDocuments;
        /// <summary>
        /// selected document changed
        /// </summary>
        [field: NonSerialized]
        public event EventHandler SelectedDocumentChanged;
        /// <summary>
        /// start external process
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<StartedProcessEventArgs> StartedProcess;

        /// <summary>
        /// inform start set manual documents
        /// </summary>
        private TransferDokumentModel[] imformStartSetDokuments = null;
        /// <summary>
        /// drag of drop manager
        /// </summary>
        private readonly TransferManualDragManager transferManualDragManager = null;
        /// <summary>
        /// manual anlegen window instance
        /// </summary>
        private TransferManualWindow transferManualWindow = null;
        /// <summary>
        /// Parent-form for Repositioning
        /// </summary>
        private System.Windows.Forms.Form parentRePosition = null;
        /// <summary>
        /// Parent-form for Pinning
        /// </summary>
        private System.Windows.Forms.Form parentPinPosition = null;
        /// <summary>
        /// reposition timer
        /// </summary>
        private readonly DispatcherTimer pinPositionTimer = null;
        /// <summary>
        /// changing selected document
        /// </summary>
        private TransferDokumentModel changingSelectedDocument = null;

        /// <summary>
        /// window setting user data
        /// </summary>
        private TransferMainWindowSettingUserData windowSettingUserData = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="management">transfer-Management</param>
        public TransferMainWindow(ITransferDokumentManagement management)
        {
            // Construction without a management object is rejected at once, because the model
            // built below depends on it.
            if (management == null)
            {
                throw new ArgumentNullException(nameof(management));
            }

            //component initialize
            this.InitializeComponent();

            //external processes
            foreach (var wpfPreviewControl in new WpfPreviewControl[] { this.previewControl, this.attachmentPreviewControl })
            {
                // Both the document preview and the attachment preview use the same external
                // process mode. Each one's StartedProcess is re-raised from this window with a
                // fresh args object wrapping the same started process, so subscribers need to
                // listen only here.
                wpfPreviewControl.UseExternalProcess = WpfPreviewExternalProcesses.AbschlussExe_Stable;
                wpfPreviewControl.StartedProcess += (object os, StartedProcessEventArgs oe) =>
                {
                    this.OnStartedProcess(new StartedProcessEventArgs(oe.StartedProcess));
                };
            }

            //transfer manual init
            this.transferManualDragManager = new TransferManualDragManager(
                this,
                this.ShowManualFilesToAdd,
                this.CanDropManualFiles);

            // The timer gives a one-shot, coalesced reposition. Each owner move or resize restarts
            // it, and the tick stops it before repositioning, so a burst of events ends in a
            // single RePositionToOwner call once the dispatcher runs the tick.
            this.pinPositionTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(1) };
            this.pinPositionTimer.Tick += (object os, EventArgs oe) =>
            {
                this.pinPositionTimer.Stop();
                this.RePositionToOwner();
            };
            // The timer stays idle until a pinned owner form reports a size or location change.
            this.pinPositionTimer.Stop();

            // The model receives this window and the management object; the four handlers attached
            // below are removed again in OnClosed before the model is disposed.
            var model = new TransferMainModel(this, management);
            this.DataContext = model;
            model.PropertyChanging += this.TransferMainModel_PropertyChanging;
            model.PropertyChanged += this.TransferMainModel_PropertyChanged;
            model.LoadedDocuments += this.TransferMainModel_LoadedDocuments;
            model.SelectedDocumentChanged += this.TransferMainModel_SelectedDocumentChanged;
        }

        /// <summary>
        /// loading?
        /// </summary>
        internal bool IsLoadingDokumenteInternal
        {
            get
            {
                // Reports not loading when there is no model or it has been disposed, so callers
                // can still read this after the window has closed.
                if (!(this.DataContext is TransferMainModel model))
                {
                    return false;
                }
                if (model.IsDisposed)
                {
                    return false;
                }
                return model.IsLoadingDokumenteInternal;
            }
        }

        #region Reposition
        /// <summary>
        /// reposition button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void RePositionButton_Click(object sender, RoutedEventArgs e)
        {
            // Aligns the window to the owner once, whether or not the pin toggle is checked.
            this.RePositionToOwner();
        }

        /// <summary>
        /// pin position button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void PinPositionButton_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            // Runs on both check and uncheck, because RePositionToOwner does not look at the pin
            // state; only the later owner-change events depend on it.
            this.RePositionToOwner();

            if (this.PinPositionButton != null && this.windowSettingUserData != null)
            {
                // The pin state is written into the window settings so WindowLoaded can restore
                // it; an indeterminate toggle counts as not pinned.
                this.windowSettingUserData.IsPinned = this.PinPositionButton.IsChecked.GetValueOrDefault();
            }
        }

        /// <summary>
        /// reposition to owner
        /// </summary>
        private void RePositionToOwner()
        {
            // Does nothing unless WindowLoaded found a Windows Forms owner that is not yet
            // disposed and the window still has its model.
            if (this.parentRePosition == null || this.parentRePosition.IsDisposed)
            {
                return;
            }
            if (!(this.DataContext is TransferMainModel))
            {
                return;
            }

            // Places the window over the lower half of the owner form, inset by the margin on the
            // left and right. Example with no container: owner at (100, 200) and 800 by 600 gives
            // point (100, 500), Width 780, Height 290, Left 110, Top 500.
            var margin = 10;
            var point = new System.Drawing.Point(this.parentRePosition.Location.X, this.parentRePosition.Location.Y + this.parentRePosition.Height / 2);
            // An owner inside a parent control has its Location relative to that parent, so the
            // point is converted to screen coordinates and the smaller margin of 4 is used.
            if (this.parentRePosition.Parent != null)
            {
                point = this.parentRePosition.Parent.PointToScreen(point);
                margin = 4;
            }
            // Leaves the maximized or minimized state first, because the size and position below
            // apply to the normal state.
            this.WindowState = WindowState.Normal;
            this.Width = this.parentRePosition.Width - (margin * 2);
            this.Height = (this.parentRePosition.Height / 2) - margin;
            this.Left = point.X + margin;
            this.Top = point.Y;
        }
        #endregion

        #region Informations of booking
        /// <summary>
        /// inform booking documents is bookingable
        /// </summary>
        /// <param name="buchung">booking</param>
        /// <returns>inform ok</returns>
        public bool InformBookingable(BuchungBilanz buchung)
        {
            // Without an undisposed model the booking is not blocked, so true is returned.
            if (!(this.DataContext is TransferMainModel model))
            {
                return true;
            }
            if (model.IsDisposed)
            {
                return true;
            }
            // The selected document together with its grouped documents must pass the bookingable
            // check. A failing check shows its message under the given heading and vetoes the
            // booking.
            if (!model.GetIsDokumentUseable(TransferDocumentUseableTypes.Bookingable, model.GetSelectedDokumentWithTogetherInOne(), "Buchen nicht möglich.", true, out string whyNot))
            {
                return false;
            }
            // For BuchungBilanzModel bookings the selected documents must also be assigned through
            // ExternalKAM, and a failed assignment vetoes the booking too; the reason text is not
            // passed on.
            if (buchung is BuchungBilanzModel model2)
            {
                if (!model.Management.ExternalKAM.AssignSelectedDocuments(true, true, out whyNot))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// inform create limited use
        /// </summary>
        /// <param name="infoText">info text</param>
        /// <param name="existing">existing</param>
        /// <returns>Verwendung</returns>
        public TransferDokumentLimitedUse InformCreateLimitedUse(string infoText, out TransferDokumentLimitedUse existing)
        {
            // Delegates to the model; with no undisposed model both the result and the existing
            // out value are null.
            if (this.DataContext is TransferMainModel model)
            {
                if (!model.IsDisposed)
                {
                    return model.CreateLimitedUse(infoText, out existing);
                }
            }
            existing = null;
            return null;
        }

        /// <summary>
        /// inform start of set a documentto booking
        /// </summary>
        /// <param name="buchung">booking</param>
        public void InformStartSetDokumentToBuchung(BuchungBilanz buchung)
        {
            //auf null
            this.imformStartSetDokuments = null;

            //keine buchung
            if (buchung == null)
            {
                return;
            }

            //datacontext nicht
            if (!(this.DataContext is TransferMainModel model))
            {
                return;
            }
            if (model.IsDisposed)
            {
                return;
            }

            //kam -> raus
            if (buchung is BuchungBilanzModel)
            {
                // Returning while the field is still null also makes the matching
                // InformEndSetDokumentToBuchung call do nothing.
                return;
            }
            // The group stored here is what InformEndSetDokumentToBuchung later marks as processed
            // and removes, so a selection change in between does not alter which documents are
            // finished.
            this.imformStartSetDokuments = model.GetSelectedDokumentWithTogetherInOne();
            if (this.imformStartSetDokuments == null || this.imformStartSetDokuments.Length == 0)
            {
                return;
            }
            // Entries under this key mark the documents taken over from the pool. Removing them
            // first replaces an earlier set, so repeated calls for the same booking do not pile up
            // duplicates.
            var keyDokPool = "DokPool_1659b274ee2a4cef9c56b4a9d1606bc3";
            buchung.ZusatzInfo.Dokumente.RemoveAll(x => x.Key == keyDokPool);
            foreach (var dok in this.imformStartSetDokuments)
            {
                // Each stored document is linked to the booking by its DokumentId.
                buchung.ZusatzInfo.Dokumente.Add(new BuchungZusatzinfoDokument(dok.TransferDokument.DokumentId)
                {
                    Key = keyDokPool
                });
            }
        }

        /// <summary>
        /// inform end of set a documentto booking
        /// </summary>
        /// <param name="buchung">booking</param>
        public void InformEndSetDokumentToBuchung(BuchungBilanz buchung)
        {
            //keine dokuments da
            if (this.imformStartSetDokuments == null || this.imformStartSetDokuments.Length == 0)
            {
                // Without a prior InformStartSetDokumentToBuchung that stored documents there is
                // nothing to finish.
                return;
            }

            //datacontext nicht
            if (!(this.DataContext is TransferMainModel model))
            {
                return;
            }
            if (model.IsDisposed)
            {
                return;
            }

            //kam -> raus
            if (buchung is BuchungBilanzModel)
            {
                return;
            }

            // A booking reference is passed to SetVerarbeitet only for special documents. A
            // SkyMasterRechnung in the group takes precedence over a VallaliaERechnung, and with
            // neither the pair stays (0, default); a null booking gives id 0.
            try
            {
                (long buchungId, BuchungVorschlagPrograms program) = (0, default);
                //ist das eine zusatzrechnung in EW?
                //wenn ja dann die info das es so ist mitgeben
                if (this.imformStartSetDokuments.Any(x => x.IsSpecialDokument == TransferSpecialDokumentTypes.SkyMasterRechnung))
                {
                    (buchungId, program) = (buchung?.Id ?? 0, BuchungVorschlagPrograms.SkymasterZusatzrechnung);
                }
                else
                {
                    //ist das eine vallalia e-rechnung?
                    //wenn ja dann die info das es so ist mitgeben
                    if (this.imformStartSetDokuments.Any(x => x.IsSpecialDokument == TransferSpecialDokumentTypes.VallaliaERechnung))
                    {
                        (buchungId, program) = (buchung?.Id ?? 0, BuchungVorschlagPrograms.VallaliaERechnung);
                    }
                }

                // Persists the processed state through the management object for every stored
                // document except those locked for multi-booking, which stay open for further
                // bookings.
                model.Management.SetVerarbeitet(this.imformStartSetDokuments.Where(x => !x.LockForMultiBooking).Select(x => x.TransferDokument.Id), true, (buchungId, program));
                // Mirrors the persisted state on the in-memory documents that were not yet
                // flagged, so the list shows them as processed without a reload.
                foreach (var dok in this.imformStartSetDokuments.Where(x => !x.TransferDokument.Verarbeitet && !x.LockForMultiBooking))
                {
                    dok.TransferDokument.Verarbeitet = true;
                }

                //neu laden, aber den dokument alten parametern behalten
                var idx = model.GetDokumenteInView().IndexOf(this.imformStartSetDokuments[0]);
                // The index of the first stored document is taken before removal so the selection
                // can stay at the same position. Locked documents are not removed, and true is
                // passed for closeWindowIfEmptyList.
                model.RemoveDokuments(true, this.imformStartSetDokuments.Where(x => !x.LockForMultiBooking).ToArray());

                //danach versuchen das richtige dokument auszuwählen
                var viewList = model.GetDokumenteInView();
                // Selection after removal: an index still in range selects the document that moved
                // into that slot, an index past the end selects the last one, and -1 falls through
                // to the first one. Example: with 5 documents, removing the one at index 4 leaves
                // 4, so index 4 is past the end and index 3 is selected.
                if (viewList.Count > idx && idx > -1)
                {
                    model.SelectedDokument = viewList[idx];
                }
                else
                {
                    if (viewList.Count <= idx && viewList.Count > 0)
                    {
                        model.SelectedDokument = viewList[viewList.Count - 1];
                    }
                    else
                    {
                        if (viewList.Count > 0)
                        {
                            model.SelectedDokument = viewList[0];
                        }
                        else
                        {
                            //unselect any items, preview stops
                            model.SelectedDokumentIntoView();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is shown through the dispatcher on the UI thread, and the method goes
                // on to clear the stored group.
                this.Dispatcher.Invoke(() => ex.Show());
            }
            // Clearing the field here ends the start/end pair, so a second end call without a new
            // start does nothing.
            this.imformStartSetDokuments = null;
        }
        #endregion

        #region Inform Actions
        /// <summary>
        /// save immediately dokument
        /// </summary>
        /// <param name="buchung">buchung</param>
        /// <returns>success</returns>
        public bool InformDirectSaveDokumentToBuchung(BuchungBilanz buchung)
        {
            //auf null
            this.imformStartSetDokuments = null;

            //keine buchung
            if (buchung == null)
            {
                return false;
            }

            //datacontext nicht
            if (!(this.DataContext is TransferMainModel model))
            {
                return false;
            }
            if (model.IsDisposed)
            {
                return false;
            }

            // A missing or empty selection returns false without a message.
            var doks = model.GetSelectedDokumentWithTogetherInOne();
            if (doks == null || doks.Length == 0)
            {
                return false;
            }
            // The selected group must pass the DirectSaveDokumentToBuchung check; a failing check
            // shows its message and returns false.
            if (!model.GetIsDokumentUseable(TransferDocumentUseableTypes.DirectSaveDokumentToBuchung, doks, "Dokument zuweisen nicht möglich.", true, out var whyNot))
            {
                return false;
            }
            // success is set only after SaveDokumentsToBooking returns, and the catch block uses
            // it to decide whether the local flags are rolled back.
            var success = false;
            var setVerartbeitet = new List<TransferDokumentModel>();
            try
            {
                // Flags are set before saving and the changed documents are recorded, so only
                // those are reset if the save throws. Documents already processed or locked for
                // multi-booking are left alone.
                foreach (var dok in doks.Where(x => !x.TransferDokument.Verarbeitet && !x.LockForMultiBooking))
                {
                    dok.TransferDokument.Verarbeitet = true;
                    setVerartbeitet.Add(dok);
                }
                // All selected documents, including locked ones, are saved to the booking.
                var savedDoks = model.Management.SaveDokumentsToBooking(buchung, doks.Select(x => x.TransferDokument));
                // Each saved document replaces its in-memory counterpart by matching Id. Documents
                // disposed in the meantime or without a positive Id are skipped, and a document
                // with no match keeps its old object.
                foreach (var dok in doks.Where(x => !x.IsDisposed && x.TransferDokument.Id > 0))
                {
                    dok.TransferDokument = savedDoks.FirstOrDefault(x => x.Id == dok.TransferDokument.Id) ?? dok.TransferDokument;
                }
                success = true;

                //neu laden, aber den dokument alten parametern behalten
                var idx = model.GetDokumenteInView().IndexOf(doks[0]);
                // The reselection works as in InformEndSetDokumentToBuchung: the index of the
                // first document is taken before removal, locked documents stay in the list, and
                // the nearest remaining position is selected afterwards.
                model.RemoveDokuments(true, doks.Where(x => !x.LockForMultiBooking).ToArray());
                var viewList = model.GetDokumenteInView();
                if (viewList.Count > idx && idx > -1)
                {
                    model.SelectedDokument = viewList[idx];
                }
                else
                {
                    if (viewList.Count <= idx && viewList.Count > 0)
                    {
                        model.SelectedDokument = viewList[viewList.Count - 1];
                    }
                    else
                    {
                        if (viewList.Count > 0)
                        {
                            model.SelectedDokument = viewList[0];
                        }
                        else
                        {
                            //unselect any items, preview stops
                            model.SelectedDokumentIntoView();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception after a successful save, for example during reselection, keeps the
                // processed flags because the documents were stored. Only a failed save reverts
                // them, and only on documents not yet disposed.
                if (!success)
                {
                    foreach (var dok in setVerartbeitet.Where(x => !x.IsDisposed))
                    {
                        dok.TransferDokument.Verarbeitet = false;
                    }
                }
                this.Dispatcher.Invoke(() => ex.Show());
            }

            return success;
        }

        /// <summary>
        /// give manual files to pool
        /// </summary>
        /// <param name="dokBaseIds">List of DokBaseIds</param>
        /// <param name="removeFromBuchungId">remove from buchungs id</param>
        /// <returns>success</returns>
        public bool InformDirectGiveDokumentToPool(IEnumerable<long> dokBaseIds, long removeFromBuchungId)
        {
            // Null or empty input returns false before the model is consulted.
            if (dokBaseIds == null || dokBaseIds.Count() == 0)
            {
                return false;
            }
            //datacontext nicht
            if (!(this.DataContext is TransferMainModel model))
            {
                return false;
            }
            if (model.IsDisposed)
            {
                return false;
            }

            var success = false;
            try
            {
                // Duplicate ids are dropped, so 5, 5, 7 becomes 5, 7, and the list is materialized
                // so the id array and the type array below have the same length.
                dokBaseIds = dokBaseIds.Distinct().ToList();
                // A parallel type array with one Manuell_Rechnungswesen entry per id goes with the
                // ids, and removeFromBuchungId is passed through unchanged.
                var result = model.Management.GiveDokumentsToPool(dokBaseIds.ToArray(), dokBaseIds.Select(x => TransferDokumentTyp.Manuell_Rechnungswesen).ToArray(), removeFromBuchungId);
                // success is set as soon as the pool call returns, so a later failure while adding
                // the returned documents to the list still reports true after the error is shown.
                success = true;

                //neu laden, aber den dokument alten parametern behalten
                model.AddDokuments(result.ToArray());
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() => ex.Show());
            }
            return success;
        }

        /// <summary>
        /// reload dokumente
        /// </summary>
        /// <param name="dontSelectDocument">don't select a document after reload</param>
        public void InformReloadDokumente(bool dontSelectDocument)
        {
            var tmm = this.DataContext as TransferMainModel;
            if (tmm == null)
            {
                return;
            }
            if (tmm.IsDisposed)
            {
                return;
            }
            // The position of the current selection is captured before reloading, or -1 when
            // nothing is selected, and applied in the callback that LoadDokumente receives.
            var viewList = tmm.GetDokumenteInView();
            var idx = tmm.SelectedDokument == null ? -1 : viewList.IndexOf(tmm.SelectedDokument);
            tmm.LoadDokumente(false, () =>
            {
                if(dontSelectDocument)
                {
                    // With dontSelectDocument set, the selection is cleared instead of restored.
                    tmm.SelectedDokument = null;
                    return;
                }
                // viewList here is the collection obtained before the reload call. The position
                // rule matches the booking paths: keep the index, fall back to the last entry when
                // the list is shorter, otherwise take the first. Unlike those paths, an empty list
                // leaves the selection untouched.
                if (viewList.Count > idx && idx > -1)
                {
                    tmm.SelectedDokument = viewList[idx];
                }
                else
                {
                    if (viewList.Count <= idx && viewList.Count > 0)
                    {
                        tmm.SelectedDokument = viewList[viewList.Count - 1];
                    }
                    else
                    {
                        if (viewList.Count > 0)
                        {
                            tmm.SelectedDokument = viewList[0];
                        }
                    }
                }
            });
        }
        #endregion

        #region Events of Model
        /// <summary>
        /// property changing
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void TransferMainModel_PropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // Runs synchronously on the UI thread through the dispatcher, so the previous
            // selection is captured before the model replaces it; other property names are
            // ignored.
            this.Dispatcher.Invoke(() =>
            {
                if (e.PropertyName != nameof(TransferMainModel.SelectedDokument))
                {
                    return;
                }
                // Cleared first so that a missing or disposed model leaves no stale previous
                // document behind.
                this.changingSelectedDocument = null;
                if (!(this.DataContext is TransferMainModel model))
                {
                    return;
                }
                if (model.IsDisposed)
                {
                    return;
                }
                this.changingSelectedDocument = model.SelectedDokument;
            });
        }

        /// <summary>
        /// property changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void TransferMainModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs synchronously on the UI thread and pairs with the changing handler, which has
            // already stored the previous selection.
            this.Dispatcher.Invoke(() =>
            {
                if (e.PropertyName != nameof(TransferMainModel.SelectedDokument))
                {
                    return;
                }
                if (!(this.DataContext is TransferMainModel model))
                {
                    return;
                }
                if (model.IsDisposed)
                {
                    return;
                }
                var dok = model.SelectedDokument;
                if (dok == null)
                {
                    return;
                }
                // While a limited use is active, selection changes push no booking data.
                if (model.LimitedUse != null)
                {
                    return;
                }
                // Moving from one document marked TogetherInOneBooking to another marked the same
                // way sends no new booking data for the new selection.
                if (this.changingSelectedDocument != null
                    && this.changingSelectedDocument.TogetherInOneBooking && dok.TogetherInOneBooking)
                {
                    return;
                }
                // Otherwise the new document's booking proposals are loaded and sent to
                // subscribers of BookingSetData as a CreateBooking request.
                var list = dok.LoadBuchungvorschlaege();
                this.OnBookingSetData(new TransferBookingSetDataEventArgs(
                    dok,
                    TransferBookingSetDataEventArgs.SetDataTypes.CreateBooking, list));
            });
        }

        /// <summary>
        /// Loaded documents
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void TransferMainModel_LoadedDocuments(object sender, EventArgs e)
        {
            // Re-raises the model's event from this window, with empty args.
            this.OnLoadedDocuments(EventArgs.Empty);
        }

        /// <summary>
        /// selected Dokument changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void TransferMainModel_SelectedDocumentChanged(object sender, EventArgs e)
        {
            // Re-raises the model's selection change from this window, with empty args.
            this.OnSelectedDocumentChanged(EventArgs.Empty);
        }
        #endregion

        #region Window-Events
        /// <summary>
        /// window loaded
        /// </summary>
        protected override void WindowLoaded()
        {
            base.WindowLoaded();
            // The owner handle is resolved to a Windows Forms Form. With no owner, or one that is
            // not a Windows Forms control, parentRePosition stays null and pinning has no effect.
            var windowInteropHelper = new WindowInteropHelper(this);
            if (windowInteropHelper.Owner != IntPtr.Zero)
            {
                this.parentRePosition = System.Windows.Forms.Control.FromHandle(windowInteropHelper.Owner) as System.Windows.Forms.Form;
                if (this.parentRePosition != null)
                {
                    // Size and location changes of the direct owner restart the pin timer.
                    this.parentRePosition.SizeChanged += this.parentPinPosition_SizeOrLocationChanged;
                    this.parentRePosition.LocationChanged += this.parentPinPosition_SizeOrLocationChanged;

                    //find pin top form
                    this.parentPinPosition = this.parentRePosition;
                    // Walks up through the containing forms to the outermost one, because moving
                    // the outer window does not change an embedded form's Location. That outer
                    // form is watched too when it differs from the owner.
                    while (this.parentPinPosition.Parent?.FindForm() != null)
                    {
                        this.parentPinPosition = this.parentPinPosition.Parent?.FindForm();
                    }
                    if (this.parentPinPosition != null && this.parentRePosition != this.parentPinPosition)
                    {
                        this.parentPinPosition.SizeChanged += this.parentPinPosition_SizeOrLocationChanged;
                        this.parentPinPosition.LocationChanged += this.parentPinPosition_SizeOrLocationChanged;
                    }
                }
            }
            //initial position is from user settings
            if (!string.IsNullOrEmpty(this.WindowSettingsName))
            {
                // The pin state comes from the persisted window settings stored under
                // WindowSettingsName. Without a name or a stored setting, windowSettingUserData
                // stays null and pin changes are not saved.
                if (Main.WindowSettingsPersistor[this.WindowSettingsName] is WindowSetting wst)
                {
                    this.windowSettingUserData = new TransferMainWindowSettingUserData(wst);
                }
            }
            if (this.windowSettingUserData != null)
            {
                ((System.Windows.Controls.Primitives.ToggleButton)this.PinPositionButton).IsChecked = this.windowSettingUserData.IsPinned;
                // A pinned window is placed over the owner at once, and any stored size and
                // location are overwritten with the pinned geometry. Settings that had no size or
                // location are left without them.
                if (this.windowSettingUserData.IsPinned == true)
                {
                    this.RePositionToOwner();

                    if (this.windowSettingUserData.WindowSetting.Size.HasValue)
                    {
                        this.windowSettingUserData.WindowSetting.Size = new Size(this.Width, this.Height);
                    }
                    if (this.windowSettingUserData.WindowSetting.Location.HasValue)
                    {
                        this.windowSettingUserData.WindowSetting.Location = new Point(this.Left, this.Top);
                    }
                }
            }
        }

        /// <summary>
        /// window closed
        /// </summary>
        /// <param name="e">eventargs</param>
        protected override void OnClosed(EventArgs e)
        {
            // Cleanup runs only while the model is still the DataContext; it releases the
            // management locks and clears the DataContext at the end, so it happens once.
            base.OnClosed(e);

            if (this.DataContext is TransferMainModel model)
            {
                //release
                model.Management.ReleaseLocks();

                //pinTimer
                this.pinPositionTimer.Stop();

                //changingSelectedDocument
                this.changingSelectedDocument = null;

                //Model
                model.PropertyChanging -= this.TransferMainModel_PropertyChanging;
                // Handlers are detached before Dispose so the disposed model no longer calls back
                // into this closed window.
                model.PropertyChanged -= this.TransferMainModel_PropertyChanged;
                model.LoadedDocuments -= this.TransferMainModel_LoadedDocuments;
                model.SelectedDocumentChanged -= this.TransferMainModel_SelectedDocumentChanged;
                model.Dispose();

                //drag of drop manager
                this.transferManualDragManager.Dispose();

                // The handlers on both owner forms are removed, matching the subscriptions made in
                // WindowLoaded, so the forms keep no reference to this window.
                if (this.parentRePosition != null)
                {
                    this.parentRePosition.SizeChanged -= this.parentPinPosition_SizeOrLocationChanged;
                    this.parentRePosition.LocationChanged -= this.parentPinPosition_SizeOrLocationChanged;
                    if (this.parentPinPosition != null && this.parentRePosition != this.parentPinPosition)
                    {
                        this.parentPinPosition.SizeChanged -= this.parentPinPosition_SizeOrLocationChanged;
                        this.parentPinPosition.LocationChanged -= this.parentPinPosition_SizeOrLocationChanged;
                    }
                    this.parentPinPosition = null;
                    this.parentRePosition = null;
                }

                //datacontext to null
                this.DataContext = null;

                // Forces a collection, then waits on an empty callback queued at ApplicationIdle
                // priority. That call returns only after the dispatcher has processed its pending
                // higher-priority work.
                System.GC.Collect();
                this.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new DispatcherOperationCallback(delegate { return null; }), null);
            }
        }
        #endregion

        #region Documentsmangement
        /// <summary>
        /// get dokument useable
        /// </summary>
        /// <param name="useableTyp">useable typ</param>
        /// <param name="doks">doks</param>
        /// <param name="infoText">infotext</param>
        /// <param name="showMsg">show msgs</param>
        /// <param name="whyNot">whynot as out parameter</param>
        /// <returns>document useable</returns>
        internal bool GetIsDokumentUseable(TransferDocumentUseableTypes useableTyp, TransferDokumentModel[] doks, string infoText, bool showMsg, out string whyNot)
        {
            // Without an undisposed model the check fails with a German reason text and shows no
            // message; otherwise the model decides and may show the message.
            if (!(this.DataContext is TransferMainModel model))
            {
                whyNot = "DataContext nicht gesetzt.";
                return false;
            }
            if (model.IsDisposed)
            {
                whyNot = "Model wurde freigegeben.";
                return false;
            }
            return model.GetIsDokumentUseable(useableTyp, doks, infoText, showMsg, out whyNot);
        }

        /// <summary>
        /// remove dokuments from list
        /// </summary>
        /// <param name="dokumente">doks</param>
        /// <param name="closeWindowIfEmptyList">close window if empty list</param>
        internal void RemoveDokumentsFromList(bool closeWindowIfEmptyList, params TransferDokumentModel[] dokumente)
        {
            if (!(this.DataContext is TransferMainModel model))
            {
                return;
            }
            if (model.IsDisposed)
            {
                return;
            }
            model.RemoveDokuments(closeWindowIfEmptyList, dokumente);
        }

        /// <summary>
        /// get select dokuments
        /// </summary>
        /// <returns>dokumnts</returns>
        internal TransferDokumentModel[] GetSelectedDokumentWithTogetherInOne()
        {
            if (!(this.DataContext is TransferMainModel model))
            {
                return null;
            }
            if (model.IsDisposed)
            {
                return null;
            }
            return model.GetSelectedDokumentWithTogetherInOne();
        }

        /// <summary>
        /// get selected document
        /// </summary>
        /// <returns>selected document</returns>
        internal TransferDokumentModel GetSelectedDokument()
        {
            if (!(this.DataContext is TransferMainModel model))
            {
                return null;
            }
            if (model.IsDisposed)
            {
                return null;
            }
            return model.SelectedDokument;
        }

        /// <summary>
        /// set selected dokument
        /// </summary>
        /// <param name="dok">document</param>
        /// <returns>is dokument set in list</returns>
        internal bool SetSelectedDokument(TransferDokumentModel dok)
        {
            if (!(this.DataContext is TransferMainModel model))
            {
                return false;
            }
            if (model.IsDisposed)
            {
                return false;
            }
            // Null is accepted and clears the selection. Any other document must be in the current
            // view; otherwise nothing changes and false is returned.
            if (dok == null || model.GetDokumenteInView().Contains(dok))
            {
                model.SelectedDokument = dok;
                return true;
            }
            return false;
        }

        /// <summary>
        /// get dokumente in View
        /// </summary>
        /// <returns>Dokumente</returns>
        internal System.Collections.ObjectModel.ReadOnlyCollection<TransferDokumentModel> GetDokumenteInView()
        {
            if (!(this.DataContext is TransferMainModel model))
            {
                // Returns an empty read-only list rather than null, so callers can count and index
                // without checks.
                return new List<TransferDokumentModel>().AsReadOnly();
            }
            if (model.IsDisposed)
            {
                return new List<TransferDokumentModel>().AsReadOnly();
            }
            return model.GetDokumenteInView();
        }

        /// <summary>
        /// focus doklist
        /// </summary>
        internal void FocusDokumentliste()
        {
            if (!(this.DataContext is TransferMainModel model))
            {
                return;
            }
            if (model.IsDisposed)
            {
                return;
            }
            this.DokList.Focus();
            if (this.DokList.SelectedItem != null)
            {
                // Focusing the generated item container puts keyboard focus on the selected entry;
                // when no container exists for that item, only the list keeps focus.
                if (this.DokList.ItemContainerGenerator.ContainerFromItem(this.DokList.SelectedItem) is ListBoxItem listViewItem)
                {
                    listViewItem.Focus();
                }
            }
        }

        /// <summary>
        /// show manual files
        /// </summary>
        /// <param name="files">files</param>
        /// <param name="filesTransferTyp">transfertyp</param>
        /// <param name="filesDeletable">files are deletable</param>
        internal void ShowManualFilesToAdd(IEnumerable<(string FilePath, Vallalia.Kanzlei.DokBase Data)> files, TransferDokumentTyp filesTransferTyp, bool filesDeletable)
        {
            // Called from the manual button and from the drag manager callback passed in the
            // constructor; null files are ignored.
            if (files == null)
            {
                return;
            }
            if (!(this.DataContext is TransferMainModel model))
            {
                return;
            }
            if (model.IsDisposed)
            {
                return;
            }

            // Only one manual window exists at a time. The first call creates it with the model
            // and the files; while it is open, further files are added to it and it is brought to
            // the front.
            if (this.transferManualWindow == null)
            {
                this.transferManualWindow = new TransferManualWindow(model, files, filesTransferTyp, filesDeletable);
                // The Closed handler clears the field so that the next call creates a new window.
                this.transferManualWindow.Closed += this.TransferManualWindow_Closed;
                this.transferManualWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                this.transferManualWindow.ShowMaximize = false;
                this.transferManualWindow.ShowInTaskbar = false;
                this.transferManualWindow.ShowDialog(this);
            }
            else
            {
                this.transferManualWindow.AddDocuments(files, filesTransferTyp, filesDeletable);
                this.transferManualWindow.Activate();
            }
        }

        /// <summary>
        /// can drop manual files
        /// </summary>
        /// <returns>true if draged files can drop</returns>
        private bool CanDropManualFiles()
        {
            // With no manual window open any drop is allowed; otherwise the open window decides.
            if (this.transferManualWindow == null)
            {
                return true;
            }
            return this.transferManualWindow.CanDropDocuments();
        }

        /// <summary>
        /// manual window closed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void TransferManualWindow_Closed(object sender, EventArgs e)
        {
            if (this.transferManualWindow != null)
            {
                // Unhooks and forgets the window so that ShowManualFilesToAdd creates a fresh one
                // next time.
                this.transferManualWindow.Closed -= this.TransferManualWindow_Closed;
                this.transferManualWindow = null;
            }
        }
        #endregion

        /// <summary>
        /// Quelle Dokumente für die Buchung
        /// </summary>
        protected internal virtual void OnBookingSetData(TransferBookingSetDataEventArgs e)
        {
            // Raised after a selection change with the new document's booking proposals; with no
            // subscribers nothing happens.
            this.BookingSetData?.Invoke(this, e);
        }

        /// <summary>
        /// Ziel für Rückmeldung an Dokumente
        /// </summary>
        protected internal virtual void OnBookingInform(TransferBookingInformEventArgs e)
        {
            // Invokes BookingInform with this window as sender, only when subscribers exist.
            this.BookingInform?.Invoke(this, e);
        }

        /// <summary>
        /// Dokumente wurden geladen
        /// </summary>
        protected virtual void OnLoadedDocuments(EventArgs e)
        {
            // Forwards the model's load notification to subscribers of LoadedDocuments.
            this.LoadedDocuments?.Invoke(this, e);
        }

        /// <summary>
        /// Ausgewähltes Dokument wurde geändert
        /// </summary>
        protected virtual void OnSelectedDocumentChanged(EventArgs e)
        {
            // Forwards the model's selection notification to subscribers of
            // SelectedDocumentChanged.
            this.SelectedDocumentChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Prozess wurde gestartet
        /// </summary>
        protected internal virtual void OnStartedProcess(StartedProcessEventArgs e)
        {
            // Receives the events re-raised from both preview controls.
            this.StartedProcess?.Invoke(this, e);
        }

        /// <summary>
        /// manuell add klick
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void manuellFiles_Click(object sender, RoutedEventArgs e)
        {
            // Opens the manual window with no preloaded files, the Manuell_Rechnungswesen type,
            // and files marked as not deletable.
            this.ShowManualFilesToAdd(Array.Empty<(string, Vallalia.Kanzlei.DokBase)>(), TransferDokumentTyp.Manuell_Rechnungswesen, false);
        }

        /// <summary>
        /// pinned position changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void parentPinPosition_SizeOrLocationChanged(object sender, EventArgs e)
        {
            // Only a checked pin button reacts to owner changes; restarting the timer collapses
            // repeated events into one reposition.
            if (this.PinPositionButton != null)
            {
                if (this.PinPositionButton.IsChecked == true)
                {
                    pinPositionTimer.Stop();
                    pinPositionTimer.Start();
                }
            }
        }

        /// <summary>
        /// filter combo open disable display refresh
        /// When combobox is open then
        /// on every refresh display of main min combo is refreshed (leight seen)
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void filterCombos_DropDownOpened(object sender, EventArgs e)
        {
            // While the filter drop-down is open, the filter is deactivated so list refreshes do
            // not redraw the open combo.
            if (this.DataContext is TransferMainModel tmm)
            {
                tmm.FilterDokumente.IsDeactivated = true;
            }
        }

        /// <summary>
        /// filter combo closed enable refresh display
        /// When combobox is closed then
        /// on every refresh display of main min combo is refreshed (leight seen)
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void filterCombos_DropDownClosed(object sender, EventArgs e)
        {
            if (this.DataContext is TransferMainModel tmm)
            {
                // On close the filter is reactivated and a change with an empty property name is
                // raised, which WPF bindings treat as all properties changed, so they catch up on
                // changes made while the drop-down was open.
                tmm.FilterDokumente.IsDeactivated = false;
                if (!tmm.FilterDokumente.IsDeactivated)
                {
                    tmm.FilterDokumente.OnPropertyChanged(string.Empty);
                }
            }
        }

        /// <summary>
        /// sort combo open disable display refresh
        /// When combobox is open then
        /// on every refresh display of main min combo is refreshed (leight seen)
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void sortCombo_DropDownOpened(object sender, EventArgs e)
        {
            if (this.DataContext is TransferMainModel tmm)
            {
                // While the sort drop-down is open, sort change notifications are suppressed so
                // the open combo is not redrawn.
                tmm.SortDokumente.RaisePropertyChanged = false;
            }
        }

        /// <summary>
        /// sort combo closed enable refresh display
        /// When combobox is closed then
        /// on every refresh display of main min combo is refreshed (leight seen)
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void sortCombo_DropDownClosed(object sender, EventArgs e)
        {
            if (this.DataContext is TransferMainModel tmm)
            {
                // On close, notifications are turned back on and an empty property name is raised
                // so bindings refresh all sort values at once.
                tmm.SortDokumente.RaisePropertyChanged = true;
                if (tmm.SortDokumente.RaisePropertyChanged)
                {
                    tmm.SortDokumente.OnPropertyChanged(string.Empty);
                }
            }
        }
    }
}
