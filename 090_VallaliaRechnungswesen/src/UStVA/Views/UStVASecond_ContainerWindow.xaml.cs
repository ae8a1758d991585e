/*
 * Hosts the assignment of bookings to UStVA through a container model built from the generator,
 * the bookings and the 13b and correction defaults. The selected booking is kept in step between
 * the list control and the model in both directions. Keyboard focus moves to the active step
 * whenever the model raises FocusStep. Closing without a DialogResult asks for confirmation first.
 * Callers read the defaults and the pool messages to delete before calling Dispose, because
 * Dispose detaches the events and sets ContainerModel to null.
 */
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Rechnungswesen.Wpf.Controls;
using Vallalia.Rechnungswesen.UStVA.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Rechnungswesen.UStVA.Views
{
    /// <summary>
    /// Interaction logic for UStVASecond_ContainerWindow.xaml
    /// </summary>
    internal partial class UStVASecond_ContainerWindow : WindowBaseExt, IDisposable
    {
        /// <summary>
        /// Both arguments are checked before InitializeComponent. The remaining values go to the
        /// container model unchanged.
        /// </summary>
        public UStVASecond_ContainerWindow(UStVAGenerator generator, IEnumerable<(BuchungBilanzBase buchung, bool istUStVA_XAntg, UStVABuchungsZusatz zusatz)> buchungen, long kontenplanId, int vorbelegung13b, bool vorbelegungKorrekturNaechsteZeitraum)
        {
            if (generator == null)
            {
                throw new ArgumentNullException("generator");
            }

            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }

            InitializeComponent();

            this.DataContext = this.ContainerModel = new UStVASecond_ContainerModel(this, generator, buchungen, kontenplanId, vorbelegung13b, vorbelegungKorrekturNaechsteZeitraum);

            // register events
            this.ContainerModel.FocusStep += this.ContainerModel_FocusStep;
            this.ContainerModel.SelectedBuchungChanged += this.ContainerModel_SelectedBuchungChanged;
        }

        protected override void WindowLoaded()
        {
            base.WindowLoaded();

            // With no bookings, FirstOrDefault gives null and nothing is preselected.
            this.buchungenListControl.Selected = this.ContainerModel.Buchungen.FirstOrDefault();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            if (e.Cancel)
            {
                return;
            }

            // A null DialogResult means the window is being closed without a result, so the close
            // is cancelled and a question is asked. On Yes, DialogResult becomes false and Close
            // runs again, and it now passes this check.
            if (this.DialogResult == null)
            {
                this.MsgBox("Möchten Sie wirklich die UStVA-Zuweisung abbrechen?", (button) =>
                {
                    if (button == MbButtons.Yes)
                    {
                        this.DialogResult = false;
                        this.Close();
                    }
                }, "UStVA-Zuweisung abbrechen?", MbButtons.Yes | MbButtons.No, MbButtons.Ok, MbIcons.Question, null);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// In the 13b step, the list and then the selected item's container receive focus.
        /// UpdateLayout and ScrollIntoView come first so the container can exist, and a container
        /// that is still missing is skipped.
        /// </summary>
        private void ContainerModel_FocusStep(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (this.ContainerModel.Visible13b)
                {
                    this.control13b.list13b.Focus();

                    if (this.control13b.list13b.SelectedItem != null)
                    {
                        this.control13b.list13b.UpdateLayout();
                        this.control13b.list13b.ScrollIntoView(this.control13b.list13b.SelectedItem);

                        if (this.control13b.list13b.ItemContainerGenerator.ContainerFromItem(this.control13b.list13b.SelectedItem) is ListBoxItem lbi)
                        {
                            lbi.Focus();
                        }
                    }
                }
                else if (this.ContainerModel.VisibleKorrektur)
                {
                    this.controlKorrektur.Focus();

                    // The next-period option gets focus when it is enabled and is either checked
                    // or the only enabled option. In every other case the original-period option
                    // gets focus.
                    if (this.controlKorrektur.radioNaechsteZeitraum.IsEnabled && (this.controlKorrektur.radioNaechsteZeitraum.IsChecked == true || !this.controlKorrektur.radioOriginalZeitraum.IsEnabled))
                    {
                        this.controlKorrektur.radioNaechsteZeitraum.Focus();
                    }
                    else
                    {
                        this.controlKorrektur.radioOriginalZeitraum.Focus();
                    }
                }
            });
        }

        private void ContainerModel_SelectedBuchungChanged(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Each direction assigns only when the values differ, so a change from one side
                // does not echo back endlessly between the two handlers.
                if (this.ContainerModel != null && this.buchungenListControl.Selected != this.ContainerModel.SelectedBuchung)
                {
                    this.buchungenListControl.Selected = this.ContainerModel.SelectedBuchung;
                }
            });
        }

        private void BuchungenListControl_SelectionChanged(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (this.ContainerModel != null && this.ContainerModel.SelectedBuchung != this.buchungenListControl.Selected)
                {
                    this.ContainerModel.SelectedBuchung = this.buchungenListControl.Selected as UStVASecond_ContainerBuchungModel;
                }
            });
        }

        public void Dispose()
        {
            // A second call finds ContainerModel null and does nothing.
            if (this.ContainerModel != null)
            {
                this.ContainerModel.FocusStep -= this.ContainerModel_FocusStep;
                this.ContainerModel.SelectedBuchungChanged -= this.ContainerModel_SelectedBuchungChanged;
                this.ContainerModel.Dispose();
                this.ContainerModel = null;
            }
        }

        internal UStVASecond_ContainerModel? ContainerModel { get; private set; }

        internal int Vorbelegung13b => this.ContainerModel.Vorbelegung13b;

        internal bool VorbelegungKorrekturNaechsteZeitraum => this.ContainerModel.VorbelegungKorrekturNaechsteZeitraum;

        /// <summary>
        /// For each booking with a correction, an explicit false picks the original-period settings
        /// and an explicit true picks the next-period settings. The pool message pair is added only
        /// when it is in the pool, and Distinct keeps one copy of pairs shared by several bookings.
        /// </summary>
        internal ReadOnlyCollection<(UStVASecondMeldung Orig, UStVASecondMeldung Korrektur)> LoeschenMeldungenImPool
        {
            get
            {
                var result = new List<(UStVASecondMeldung, UStVASecondMeldung)>();

                foreach (var buchung in this.ContainerModel.Buchungen.Where(x => x.UStVAKorrektur != null))
                {
                    if (buchung.UStVAKorrektur.NaechsteZeitraum == false && buchung.UStVAKorrektur.SettingsOriginal.IsInPool)
                    {
                        result.Add(buchung.UStVAKorrektur.SettingsOriginal.MeldungInPool.Value);
                    }
                    else if (buchung.UStVAKorrektur.NaechsteZeitraum == true && buchung.UStVAKorrektur.SettingsNaechste.IsInPool)
                    {
                        result.Add(buchung.UStVAKorrektur.SettingsNaechste.MeldungInPool.Value);
                    }
                }

                return result.Distinct().ToList().AsReadOnly();
            }
        }
    }
}
