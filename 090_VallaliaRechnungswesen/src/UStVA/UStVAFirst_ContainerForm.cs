/*
 * Steps the user through the VAT-return (UStVA) dialogs that a set of bookings still need, one
 * booking at a time. The constructor wraps each booking in a DisplayableBuchung that holds flags
 * for the dialogs still pending (§13b and correction), and the grid lists those rows. ShowUStVA is
 * the driver: it opens the pending dialog for a row as a docked MDI child, and each dialog's
 * FormClosed handler clears that row's flag and calls ShowUStVA again. The form closes with OK
 * once no row has a flag left, and with Abort when the user cancels. Correction decisions are
 * written into ContainerDoIt and into the booking objects themselves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Vallalia.Common.Controls;
using Vallalia.Common.UI;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

using Vallalia.Data.Stammdaten;
using Vallalia.Data.Rechnungswesen;

namespace Vallalia.Rechnungswesen.UStVA
{
    #region UStVAFirst_ContainerForm
    /// <summary>
    /// MDI container form: the grid of bookings sits at the top, and the §13b or correction dialog
    /// of the current booking fills the space below the splitter.
    /// </summary>
    internal class UStVAFirst_ContainerForm : System.Windows.Forms.Form
    {
        private Vallalia.Rechnungswesen.IBuchungBaseManagement management;
        private Vallalia.ComponentModel.BindingListView<DisplayableBuchung> listInEdit;
        private UStVAFirst_ContainerCheck ustvaContainer;
        /// <summary>
        /// Open §13b dialogs keyed by the booking's TemporaryGuid. A cached form is reused unless
        /// it has been disposed.
        /// </summary>
        private readonly Dictionary<Guid, UStVAFirst_13bDialog> formsUStVA13b;
        /// <summary>
        /// Open correction dialogs keyed by TemporaryGuid, handled the same way as formsUStVA13b.
        /// </summary>
        private readonly Dictionary<Guid, UStVAFirst_KorrekturDialog> formsUStVAKorrektur;
        private Image imageFinished;
        /// <summary>
        /// Set while Select moves the grid cursor, so that grid_AfterSelChange can tell a move made
        /// by code from a click by the user and does not start ShowUStVA again.
        /// </summary>
        private bool isSelecting = false;
        private System.ComponentModel.IContainer components = null;
        private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
        private System.Windows.Forms.Splitter splitter;

        public UStVAFirst_ContainerForm(Vallalia.Rechnungswesen.IBuchungBaseManagement management, System.Collections.Generic.IEnumerable<(BuchungBilanz Buchung, bool IstKorrigiert)> buchungen, UStVAFirst_ContainerCheck ustvaContainer, UStVAFirst_ContainerDoIt containerDoIt)
        {
            InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.imageFinished = Vallalia.Rechnungswesen.Images.Checkmark;
            this.management = management ?? throw new ArgumentNullException(nameof(management));
            this.ustvaContainer = ustvaContainer ?? throw new ArgumentNullException(nameof(ustvaContainer));
            this.ContainerDoIt = containerDoIt ?? throw new ArgumentNullException(nameof(containerDoIt));
            this.formsUStVA13b = new Dictionary<Guid, UStVAFirst_13bDialog>();
            this.formsUStVAKorrektur = new Dictionary<Guid, UStVAFirst_KorrekturDialog>();

            this.listInEdit = new BindingListView<DisplayableBuchung>();
            // Only bookings whose GUID appears in ustvaContainer.Ustvadialoge are listed, and that
            // dictionary's value becomes the row's initial pending-dialog flags.
            foreach (var kvp in UStVAGenerator.GetBuchungenByGuids(buchungen.Select(x => x.Buchung), ustvaContainer.Ustvadialoge.Keys))
            {
                // A missing key leaves the defaults: a null original date, 0 for the original §13b
                // value and the default correction value.
                ustvaContainer.DatumBuchungOriginal.TryGetValue(kvp.Key, out DateTime? datumBuchungOriginal);
                ustvaContainer.Original13Bs.TryGetValue(kvp.Key, out short original13B);
                ustvaContainer.LetzteBuchungskorrektur.TryGetValue(kvp.Key, out var letzteBuchungKorrektur);
                // Matches by reference against the booking itself or against its HauptBuchung. If
                // nothing matches, FirstOrDefault returns the default tuple, so IstKorrigiert is
                // false.
                var _istKorrigiert = buchungen.FirstOrDefault(x => (object)x.Buchung == kvp.Value || (object)x.Buchung == kvp.Value.HauptBuchung).IstKorrigiert;
                this.listInEdit.Add(
                    new DisplayableBuchung(
                        kvp.Value,
                        _istKorrigiert || kvp.Value.Geloescht,
                        ustvaContainer.Ustvadialoge[kvp.Key],
                        datumBuchungOriginal,
                        original13B,
                        letzteBuchungKorrektur));
            }

            // Rows bind by reference to the DisplayableBuchung objects. Select and the grid
            // handlers rely on this to get back from a grid row to its entry through
            // Row.DataSource.
            this.grid.DataSource = this.listInEdit;
        }

        /// <summary>
        /// Collects the decisions made here: Korrekturen keyed by booking GUID, and
        /// LoeschenPoolUStVAZeitraeume keyed by UStVA period.
        /// </summary>
        private UStVAFirst_ContainerDoIt ContainerDoIt
        {
            get;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // With no booking to process, the form closes as OK straight away and shows no dialog.
            if (this.listInEdit.Count == 0)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
                return;
            }

            // Sizes the grid to its rows plus 30 pixels, capped at 150. For example, a header and
            // three data rows of 17 give 30 + 68 = 98, while a header and eight rows give 183,
            // which is capped to 150.
            int height = 30;
            foreach (Row r in grid.Rows)
            {
                height += r.HeightDisplay;
            }
            this.grid.Height = height < 150 ? height : 150;

            this.Refresh();
            // Starts the dialog chain with the first row. ShowUStVA moves on to later rows by
            // itself when this one needs nothing.
            this.ShowUStVA(this.listInEdit[0]);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel)
            {
                // Asks for confirmation only while some row still has a pending flag. Closing with
                // DialogResult Abort skips the question, because AskAbortAndCloseContainerIfWant
                // has already asked it. Answering No keeps the form open.
                if ((FirstNotFinished() != null) && (this.DialogResult != System.Windows.Forms.DialogResult.Abort) && System.Windows.Forms.MessageBox.Show(
                    this, "Sie haben nicht alle Buchungen abgearbeitet möchten Sie wirklich die UStVA-Zuweisung abbrechen?",
                    "UStVA-Zuweisung abbrechen?", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Moves the grid cursor to the row bound to the given entry and keeps the current column.
        /// Returns false when no row is bound to it.
        /// </summary>
        private bool Select(DisplayableBuchung uStVaBuch)
        {
            var row = this.grid.Rows.OfType<Row>().FirstOrDefault(x => (object)x.DataSource == uStVaBuch);
            if (row != null)
            {
                this.isSelecting = true;
                this.grid.Select(row.Index, this.grid.Col, true);
                this.isSelecting = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Central step of the chain. It shows the §13b dialog first if that is pending, otherwise
        /// the correction dialog. If neither is pending, it moves on to the next unfinished row or
        /// closes with OK. The recursion ends when a dialog is opened or no row is left.
        /// </summary>
        private void ShowUStVA(DisplayableBuchung uStVaBuch)
        {
            this.Refresh();
            if (!Select(uStVaBuch))
            {
                System.Windows.Forms.MessageBox.Show(
                    this, "Unbekannte Buchung.\r\nKann nicht angezeigt werden.",
                    "Unbekannte Buchung", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (uStVaBuch.CanShowDialog(UStVABuchungsZusatz.UStVA13b, false))
            {
                ShowUStVA13B(uStVaBuch);
            }
            else if (uStVaBuch.CanShowDialog(UStVABuchungsZusatz.Korrektur, false))
            {
                ShowUStVAKorrektur(uStVaBuch);
            }
            else
            {
                // A deleted booking can still carry the §13b flag, but CanShowDialog returns false
                // for it. Clearing the flag here keeps FirstNotFinished from returning the same
                // row again, which would recurse without end.
                uStVaBuch.UStVADialog &= ~UStVABuchungsZusatz.UStVA13b;
                var nextNotFinished = FirstNotFinished();
                if (nextNotFinished != null)
                {
                    ShowUStVA(nextNotFinished);
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Opens or reactivates the §13b dialog for a booking. After an OK, the booking may be
        /// flagged for a correction that ShowUStVA then opens next.
        /// </summary>
        private void ShowUStVA13B(DisplayableBuchung uStVaBuch)
        {
            if (!this.formsUStVA13b.TryGetValue(uStVaBuch.TemporaryGuid, out var form) ||
                form.IsDisposed)
            {
                // Marks §13b as pending again, because a dialog reopened from the grid button must
                // count as unfinished until it is confirmed.
                uStVaBuch.UStVADialog |= UStVABuchungsZusatz.UStVA13b;
                // The dialog gets the year of the tax date, the booking's current §13b value and
                // the last §13b setting used as a default.
                form = new UStVAFirst_13bDialog(BuchungBilanz.GetDatumBuchungSteuer(uStVaBuch.Buchung).Year, uStVaBuch.Buchung.UStVA13B, this.management.MaskeSettings.Letzte13BEinstellung)
                {
                    FormBorderStyle = System.Windows.Forms.FormBorderStyle.None,
                    Tag = uStVaBuch
                };
                form.FormClosed += (sender, eargs) =>
                {
                    var f = sender as UStVAFirst_13bDialog;
                    if (f == null) return;
                    var d = f.Tag as DisplayableBuchung;
                    if (d == null) return;

                    if (f.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        // The chosen value becomes the default for later bookings only when this
                        // booking had no §13b value (0) before.
                        if (uStVaBuch.Buchung.UStVA13B == 0)
                        {
                            this.management.MaskeSettings.Letzte13BEinstellung = (short)f.B13;
                        }
                        // Acts when the choice differs from either the original or the current
                        // value, so changing a value back to its original still rewrites it and
                        // re-evaluates the dates.
                        if (d.Original13B != (short)f.B13 || d.Buchung.UStVA13B != (short)f.B13)
                        {
                            d.Buchung.UStVA13B = (short)f.B13;

                            BuchungBilanz.InvestigateUStVAPreferredDate(d.Buchung, out _, out _, out _);
                            var datumWert = BuchungBilanz.GetDatumBuchungUStVAWert(d.Buchung, out var isBooked);
                            if (!isBooked)
                            {
                                // An unbooked booking needs a correction when it already has a
                                // UStVA period, or when its value date is on or before the last
                                // UStVA submitted for that year. Setting the flag in
                                // UStVADialogOriginal as well makes the correction button show and
                                // accept clicks.
                                if (d.Buchung.UStVAZeitraum != 0 || (this.ustvaContainer.LetzteUStVAAbgabe.TryGetValue(datumWert.Year, out var _datumAbgabe) && datumWert <= _datumAbgabe))
                                {
                                    d.UStVADialog |= UStVABuchungsZusatz.Korrektur;
                                    d.UStVADialogOriginal |= UStVABuchungsZusatz.Korrektur;
                                }
                            }
                        }

                        d.UStVADialog &= ~UStVABuchungsZusatz.UStVA13b;
                        this.ShowUStVA(d);
                    }
                    else
                    {
                        // On cancel, if the user does not abort, the cached form is dropped and
                        // ShowUStVA opens a fresh §13b dialog for the same booking.
                        if (!this.AskAbortAndCloseContainerIfWant())
                        {
                            this.formsUStVA13b.Remove(d.TemporaryGuid);
                            this.ShowUStVA(d);
                        }
                    }
                    // Removes the cache entry only if it still points at this form, so a newer
                    // dialog for the same booking stays cached.
                    if (this.formsUStVA13b.TryGetValue(d.TemporaryGuid, out var cached) && cached == f)
                    {
                        this.formsUStVA13b.Remove(d.TemporaryGuid);
                    }
                };
                // Whenever a dialog becomes visible, the grid cursor moves to its booking.
                form.VisibleChanged += (sender, eargs) =>
                {
                    var f = sender as UStVAFirst_13bDialog;
                    if (f == null) return;
                    var d = f.Tag as DisplayableBuchung;
                    if (d == null) return;

                    if (f.Visible)
                    {
                        this.Select(d);
                    }
                };
                if (!formsUStVA13b.ContainsKey(uStVaBuch.TemporaryGuid))
                {
                    this.formsUStVA13b.Add(uStVaBuch.TemporaryGuid, form);
                }
                else
                {
                    this.formsUStVA13b[uStVaBuch.TemporaryGuid] = form;
                }
                // Runs before the form is docked, so the container is still able to grow to the
                // dialog's minimum size.
                this.CheckContainerSize(form);
                form.MdiParent = this;
                form.Dock = DockStyle.Fill;
                form.Show();
            }
            // Reached for both new and cached forms, so a dialog reopened from the grid comes to
            // the front.
            form.BringToFront();
        }

        /// <summary>
        /// Opens or reactivates the correction dialog, unless the period already has a pool
        /// decision from an earlier booking in this run.
        /// </summary>
        private void ShowUStVAKorrektur(DisplayableBuchung uStVaBuch)
        {
            if (!this.formsUStVAKorrektur.TryGetValue(uStVaBuch.TemporaryGuid, out var form) ||
                form.IsDisposed)
            {
                var datumBuchungOriginal = BuchungBilanz.GetDatumBuchungUStVAWert(uStVaBuch.Buchung, out var _);
                // The UStVA period comes from the filing rhythm of the year of the booking's value
                // date.
                var zeitraum = UStVAFirst_ContainerBase.GetUStVAZeitraum(this.ustvaContainer.UStVARhytmusliste[datumBuchungOriginal.Year], uStVaBuch.Buchung);
                // An earlier booking in this run already chose the deletion pool for this period.
                // The same status is applied here without a dialog, and the chain moves on.
                if (this.ContainerDoIt.LoeschenPoolUStVAZeitraeume.TryGetValue(zeitraum, out var loeschenPoolKorrektur))
                {
                    uStVaBuch.Buchung.UStVAKorrekturStatus = loeschenPoolKorrektur;
                    if (uStVaBuch.Buchung.UStVAZeitraum > 0)
                    {
                        // A positive period number is made negative, for example 3 becomes -3.
                        // Zero and negative numbers are left unchanged.
                        uStVaBuch.Buchung.UStVAZeitraum = -uStVaBuch.Buchung.UStVAZeitraum;
                    }
                    uStVaBuch.UStVADialog &= ~UStVABuchungsZusatz.Korrektur;
                    this.ShowUStVA(uStVaBuch);
                    return;
                }
                else
                {
                    uStVaBuch.UStVADialog |= UStVABuchungsZusatz.Korrektur;
                    // Both lookups use the (year, month) of the value date. A missing entry gives
                    // false.
                    this.ustvaContainer.IsInPool.TryGetValue((datumBuchungOriginal.Year, datumBuchungOriginal.Month), out var istInAbzugsPool);
                    this.ustvaContainer.IsVASent.TryGetValue((datumBuchungOriginal.Year, datumBuchungOriginal.Month), out var vaWurdeAbgegeben);
                    // True when the original date is known and differs from the current value date
                    // in year or month, for example month 12 against month 1 of the next year.
                    var wechselInVorjahrMoeglich = uStVaBuch.DatumBuchungOriginal.HasValue
                        && ((datumBuchungOriginal.Year != uStVaBuch.DatumBuchungOriginal.Value.Year)
                            || (datumBuchungOriginal.Month != uStVaBuch.DatumBuchungOriginal.Value.Month));
                    form = new UStVAFirst_KorrekturDialog(
                        uStVaBuch.Buchung,
                        this.ustvaContainer.UStVARhytmusliste[datumBuchungOriginal.Year],
                        this.ustvaContainer.UStVAAbgabeliste[datumBuchungOriginal.Year],
                        this.ustvaContainer.ZMAbgabeliste[datumBuchungOriginal.Year],
                        uStVaBuch.Loeschen,
                        istInAbzugsPool,
                        vaWurdeAbgegeben,
                        uStVaBuch.Buchung.UStVAKorrekturStatus,
                        wechselInVorjahrMoeglich,
                        this.management.MaskeSettings.LetzteUStVAKorrektur,
                        uStVaBuch.LetzteBuchungkorrektur)
                    {
                        FormBorderStyle = FormBorderStyle.None,
                        Tag = uStVaBuch
                    };
                    form.FormClosed += (sender, eargs) =>
                    {
                        var f = sender as UStVAFirst_KorrekturDialog;
                        if (f == null) return;
                        var d = f.Tag as DisplayableBuchung;
                        if (d == null) return;

                        if (f.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            d.Buchung.UStVAKorrekturStatus = f.GetKorrektur();
                            this.management.MaskeSettings.LetzteUStVAKorrektur = f.GetVorbelegung();
                            // Outside the pool, the status is recorded per booking GUID. Inside
                            // the pool, it is recorded per period, so later bookings of that
                            // period take it over in ShowUStVAKorrektur without a dialog.
                            if (!f.GetLoeschenPool())
                            {
                                if (!this.ContainerDoIt.Korrekturen.ContainsKey(d.TemporaryGuid))
                                {
                                    this.ContainerDoIt.Korrekturen.Add(d.TemporaryGuid, d.Buchung.UStVAKorrekturStatus);
                                }
                                else
                                {
                                    this.ContainerDoIt.Korrekturen[d.TemporaryGuid] = d.Buchung.UStVAKorrekturStatus;
                                }
                            }
                            else
                            {
                                // The period is computed again after the dialog, from the
                                // booking's current value date.
                                var originalDatumBuchungOriginal = BuchungBilanz.GetDatumBuchungUStVAWert(d.Buchung, out var _);
                                var originalZeitraum = UStVAFirst_ContainerBase.GetUStVAZeitraum(this.ustvaContainer.UStVARhytmusliste[originalDatumBuchungOriginal.Year], d.Buchung);

                                if (!this.ContainerDoIt.LoeschenPoolUStVAZeitraeume.ContainsKey(originalZeitraum))
                                {
                                    this.ContainerDoIt.LoeschenPoolUStVAZeitraeume.Add(originalZeitraum, d.Buchung.UStVAKorrekturStatus);
                                }
                                else
                                {
                                    this.ContainerDoIt.LoeschenPoolUStVAZeitraeume[originalZeitraum] = d.Buchung.UStVAKorrekturStatus;
                                }
                            }
                            if (d.Buchung.UStVAZeitraum > 0)
                            {
                                d.Buchung.UStVAZeitraum = -d.Buchung.UStVAZeitraum;
                            }
                            d.UStVADialog &= ~UStVABuchungsZusatz.Korrektur;
                            this.ShowUStVA(d);
                        }
                        else
                        {
                            // When the dialog reports that no correction is possible, the whole
                            // assignment ends with Abort and no question is asked.
                            if (f.GetKeineKorrekturMoeglich())
                            {
                                this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                                this.Close();
                            }
                            else
                            {
                                if (!this.AskAbortAndCloseContainerIfWant())
                                {
                                    this.formsUStVAKorrektur.Remove(d.TemporaryGuid);
                                    this.ShowUStVA(d);
                                }
                            }
                        }
                        if (this.formsUStVAKorrektur.TryGetValue(d.TemporaryGuid, out var cached) && cached == f)
                        {
                            this.formsUStVAKorrektur.Remove(d.TemporaryGuid);
                        }
                    };
                    form.VisibleChanged += (sender, eargs) =>
                    {
                        var f = sender as UStVAFirst_KorrekturDialog;
                        if (f == null) return;
                        var d = f.Tag as DisplayableBuchung;
                        if (d == null) return;

                        if (f.Visible)
                        {
                            this.Select(d);
                        }
                    };
                    if (!formsUStVAKorrektur.ContainsKey(uStVaBuch.TemporaryGuid))
                    {
                        this.formsUStVAKorrektur.Add(uStVaBuch.TemporaryGuid, form);
                    }
                    else
                    {
                        this.formsUStVAKorrektur[uStVaBuch.TemporaryGuid] = form;
                    }
                    this.CheckContainerSize(form);
                    form.MdiParent = this;
                    form.Dock = DockStyle.Fill;
                    form.Show();
                }
            }
            form.BringToFront();
        }

        /// <summary>
        /// Returns the first row, in list order, with any pending flag, or null when every row is
        /// done.
        /// </summary>
        private DisplayableBuchung FirstNotFinished()
        {
            return this.listInEdit.FirstOrDefault(x => x.UStVADialog != UStVABuchungsZusatz.None);
        }

        /// <summary>
        /// Returns true when the user chose to abort. The form is then closing with DialogResult
        /// Abort, so OnFormClosing does not ask again.
        /// </summary>
        private bool AskAbortAndCloseContainerIfWant()
        {
            if (System.Windows.Forms.MessageBox.Show(
                    this, "Möchten Sie die UStVA-Zuweisung abbrechen?",
                    "UStVA-Zuweisung abbrechen?", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                this.Close();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Grows this form so that the child fits its minimum size plus the borders, the caption
        /// and the area above the splitter's bottom edge. For example, a child minimum height of
        /// 400 with the splitter at 105, a border of 1 and a caption height of 23 gives 400 + 105 +
        /// 1 + 23 + 20 = 549. The child's own minimum size is then cleared so that DockStyle.Fill
        /// can shrink it.
        /// </summary>
        private void CheckContainerSize(System.Windows.Forms.Form mdi)
        {
            var minWidth = mdi.MinimumSize.Width + System.Windows.Forms.SystemInformation.BorderSize.Width + 10;
            if (mdi.MinimumSize.Width > 0 && this.Width < minWidth)
            {
                this.Width = minWidth;
            }
            var minHeight = mdi.MinimumSize.Height + this.splitter.Bounds.Bottom + System.Windows.Forms.SystemInformation.BorderSize.Height + System.Windows.Forms.SystemInformation.CaptionHeight + 20;
            if (mdi.MinimumSize.Height > 0 && this.Height < minHeight)
            {
                this.Height = minHeight;
            }
            mdi.MinimumSize = new System.Drawing.Size(0, 0);
        }

        /// <summary>
        /// Draws the text and icons of each cell from the bound booking, using the column names
        /// defined in the grid resources.
        /// </summary>
        private void grid_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0) return;

            DisplayableBuchung uStVaBuch = this.grid.Rows[e.Row].DataSource as DisplayableBuchung;
            if (uStVaBuch == null) return;

            String colName = this.grid.Cols[e.Col].Name;
            switch (colName)
            {
                case "Finished":
                    // The checkmark means the row has no pending dialog left.
                    e.Image = uStVaBuch.UStVADialog == UStVABuchungsZusatz.None ? this.imageFinished : null;
                    break;
                case "Betrag":
                    var sh = uStVaBuch.Buchung.SollHaben == SollHabenKennzeichen.Soll ? "S" : (uStVaBuch.Buchung.SollHaben == SollHabenKennzeichen.Haben ? "H" : "");
                    e.Text = uStVaBuch.Buchung.Betrag.ToString("N2") + " " + sh;
                    break;
                case "StS":
                    e.Text = uStVaBuch.Buchung.SteuerschluesselId == 0
                        ? string.Empty
                        : this.management.GetDisplaySteuerschluessel(uStVaBuch.Buchung.SteuerschluesselId, false, BuchungBilanz.GetDatumBuchungSteuer(uStVaBuch.Buchung), management.Wirtschaftsjahr.KontenplanId);
                    break;
                case "GKonto":
                    e.Text = this.management.GetDisplayKonto(uStVaBuch.Buchung.GKontoId, false);
                    break;
                case "BelegNr1":
                    e.Text = uStVaBuch.Buchung.Belegnummer;
                    break;
                case "Datum":
                    e.Text = uStVaBuch.Buchung.Belegdatum.ToString("dd.MM.yyyy");
                    break;
                case "Leistungsdatum":
                    e.Text = uStVaBuch.Buchung.Leistungsdatum == DateTime.MinValue ? string.Empty : uStVaBuch.Buchung.Leistungsdatum.ToString("dd.MM.yyyy");
                    break;
                case "Konto":
                    e.Text = this.management.GetDisplayKonto(uStVaBuch.Buchung.KontoId, false);
                    break;
                case "Text":
                    e.Text = uStVaBuch.Buchung.Zusatztext;
                    break;
                case "Button13B":
                    // The button column shows a checkmark when its dialog applied to the booking
                    // at some point and is no longer pending.
                    if (uStVaBuch.CanShowDialog(UStVABuchungsZusatz.UStVA13b, true) && !uStVaBuch.CanShowDialog(UStVABuchungsZusatz.UStVA13b, false))
                    {
                        e.Image = imageFinished;
                    }
                    break;
                case "ButtonKorrektur":
                    if (uStVaBuch.CanShowDialog(UStVABuchungsZusatz.Korrektur, true) && !uStVaBuch.CanShowDialog(UStVABuchungsZusatz.Korrektur, false))
                    {
                        e.Image = imageFinished;
                    }
                    break;
            }
        }

        /// <summary>
        /// Cancelling the edit disables the cell button for rows whose dialog never applied, judged
        /// by UStVADialogOriginal.
        /// </summary>
        private void grid_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0) return;

            DisplayableBuchung uStVaBuch = this.grid.Rows[e.Row].DataSource as DisplayableBuchung;
            if (uStVaBuch == null) return;

            String colName = this.grid.Cols[e.Col].Name;
            switch (colName)
            {
                case "Button13B":
                    e.Cancel = !uStVaBuch.CanShowDialog(UStVABuchungsZusatz.UStVA13b, true);
                    break;
                case "ButtonKorrektur":
                    e.Cancel = !uStVaBuch.CanShowDialog(UStVABuchungsZusatz.Korrektur, true);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// A click on a cell button reopens that dialog, which also lets the user revise a dialog
        /// already confirmed.
        /// </summary>
        private void grid_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0) return;

            DisplayableBuchung uStVaBuch = this.grid.Rows[e.Row].DataSource as DisplayableBuchung;
            if (uStVaBuch == null) return;

            String colName = this.grid.Cols[e.Col].Name;
            switch (colName)
            {
                case "Button13B":
                    this.ShowUStVA13B(uStVaBuch);
                    break;
                case "ButtonKorrektur":
                    this.ShowUStVAKorrektur(uStVaBuch);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Reacts only to selection changes made by the user. A click on a button column opens that
        /// dialog when it ever applied. Any other click resumes the chain through ShowUStVA, which
        /// may open a different row's dialog if the clicked row is finished.
        /// </summary>
        private void grid_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            if (this.grid.Row < 0) return;
            DisplayableBuchung uStVaBuch = this.grid.Rows[this.grid.Row].DataSource as DisplayableBuchung;
            if (uStVaBuch == null) return;

            if (!this.isSelecting)
            {
                switch (this.grid.Cols[this.grid.Col].Name)
                {
                    case "Button13B":
                        if (uStVaBuch.CanShowDialog(UStVABuchungsZusatz.UStVA13b, true))
                        {
                            ShowUStVA13B(uStVaBuch);
                            return;
                        }
                        break;
                    case "ButtonKorrektur":
                        if (uStVaBuch.CanShowDialog(UStVABuchungsZusatz.Korrektur, true))
                        {
                            ShowUStVAKorrektur(uStVaBuch);
                            return;
                        }
                        break;
                }
                ShowUStVA(uStVaBuch);
            }
        }

        /// <summary>
        /// Drops the references to the shared management and container objects together with the
        /// row list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.management = null;
                this.listInEdit = null;
                this.ustvaContainer = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column layout and styles come from the resources. OwnerDraw enables
        /// grid_OwnerDrawCell, and IsMdiContainer lets the dialogs be hosted as docked children.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UStVAFirst_ContainerForm));
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.splitter = new System.Windows.Forms.Splitter();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.Dock = System.Windows.Forms.DockStyle.Top;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.grid.Size = new System.Drawing.Size(684, 100);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 1;
            this.grid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.grid_AfterSelChange);
            this.grid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.grid_BeforeEdit);
            this.grid.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.grid_CellButtonClick);
            this.grid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.grid_OwnerDrawCell);
            // 
            // splitter
            // 
            this.splitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter.Location = new System.Drawing.Point(0, 100);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(684, 5);
            this.splitter.TabIndex = 2;
            this.splitter.TabStop = false;
            // 
            // UStVAFirst_ContainerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 412);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.grid);
            this.IsMdiContainer = true;
            this.MinimumSize = new System.Drawing.Size(700, 450);
            this.Name = "UStVAContainerForm";
            this.ShowIcon = false;
            this.Text = "UStVA";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One grid row: the booking together with the dialog flags still pending (UStVADialog) and
        /// the flags of every dialog that has applied to it (UStVADialogOriginal), plus the
        /// original values the dialogs compare against.
        /// </summary>
        private sealed class DisplayableBuchung
        {
            internal DisplayableBuchung(BuchungBilanzBase buchung,
                                        bool loeschen,
                                        UStVABuchungsZusatz uStVADialog,
                                        DateTime? datumBuchungOriginal,
                                        short original13B,
                                        UStVAKorrekturen letzteBuchungKorrektur)
            {
                this.TemporaryGuid = ((IBuchung)buchung).TemporaryGuid;
                this.Buchung = buchung;
                this.Loeschen = loeschen;
                this.UStVADialog = uStVADialog;
                this.UStVADialogOriginal = uStVADialog;
                this.DatumBuchungOriginal = datumBuchungOriginal;
                this.Original13B = original13B;
                this.LetzteBuchungkorrektur = letzteBuchungKorrektur;
            }

            public Guid TemporaryGuid { get; }

            public bool Loeschen { get; }

            public BuchungBilanzBase Buchung { get; }

            public UStVABuchungsZusatz UStVADialog { get; set; }

            public UStVABuchungsZusatz UStVADialogOriginal { get; set; }

            public DateTime? DatumBuchungOriginal { get; }

            public short Original13B { get; }

            public UStVAKorrekturen LetzteBuchungkorrektur { get; }
            /// <summary>
            /// Tests one flag in either the pending or the original set. A §13b dialog also
            /// requires that the booking is not deleted, and any other flag value gives false.
            /// </summary>
            internal bool CanShowDialog(UStVABuchungsZusatz singleFieldToCheck, bool checkOriginal)
            {
                var value = checkOriginal ? this.UStVADialogOriginal : this.UStVADialog;
                switch (singleFieldToCheck)
                {
                    case UStVABuchungsZusatz.Korrektur:
                        return (value & UStVABuchungsZusatz.Korrektur) != 0;
                    case UStVABuchungsZusatz.UStVA13b:
                        return !this.Buchung.Geloescht && ((value & UStVABuchungsZusatz.UStVA13b) != 0);
                }
                return false;
            }
        }
    }
    #endregion UStVAFirst_ContainerForm
}
