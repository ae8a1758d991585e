/*
 * Drives a step-by-step dialog over bookings that need extra VAT pre-return input, namely a §13b
 * choice or a correction period choice. The constructor turns each incoming tuple into a booking
 * model that receives this instance and two label lookups for tax keys and accounts. GoStep moves
 * through the steps of the selected booking and on to its neighbours, remembers the current step
 * per booking in buchungSteps, and carries the last §13b and correction answers forward as
 * defaults. The forward command validates all bookings once no further step exists and then closes
 * the window with a positive result, possibly after a yes/no question. Repository reads offered
 * through the GetCached methods are memoized per key until Dispose.
 */
namespace Vallalia.Rechnungswesen.UStVA.ViewModels
{
    using System;
    using System.Collections.Generic;
    using Vallalia.Common.Ui;
    using Vallalia.Core.UI.Commands;
    using System.Collections.Concurrent;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Vallalia.Core.UI.ViewModels;
    using Vallalia.Data.Rechnungswesen.Repositories;
    using Wpf.ViewModels;

    internal sealed class UStVASecond_ContainerModel : ViewModel
    {
        private readonly ObservableCollection<UStVASecond_ContainerBuchungModel> buchungen;
        private UStVASecond_ContainerBuchungModel selectedBuchung;

        /// <summary>
        /// Remembers the step each booking was last shown on, so reselecting a booking returns to
        /// that step.
        /// </summary>
        private readonly Dictionary<UStVASecond_ContainerBuchungModel, UStVABuchungsZusatz> buchungSteps;

        /// <summary>
        /// These tables are filled lazily on first request and keep the first loaded value for
        /// their key until Dispose clears them.
        /// </summary>
        private readonly Dictionary<(long KontenplanId, int Year), List<(UStVARhythmus Ustva, DateTime MonatJahr)>> cachedUstvaRhythmen;
        /// <summary>
        /// The value is nullable: a stored null records that the pool lookup returned nothing, and
        /// TryGetValue still finds it, so it is not loaded again.
        /// </summary>
        private readonly Dictionary<(long MandantId, int Year, int Month), (UStVASecondMeldung OldMeldung, UStVASecondMeldung NewMeldung)?> cachedUstvaIsPool;
        private readonly Dictionary<(long MandantId, int Year, int Month), bool> cachedVAIsSent;
        private readonly Dictionary<(long MandantId, int Year), List<UStVASecondMeldung>> cachedMeldungen;
        private readonly Dictionary<(long MandantId, int Year), DateTime> cachedLetzteAbgabe;

        public UStVASecond_ContainerModel(WindowBaseExt window, UStVAGenerator uStVAGenerator, IEnumerable<(BuchungBilanzBase Buchung, bool IsKorrektur, UStVABuchungsZusatz AutoStep)> ustvaBuchungen, long kontenplanId, int vorbelegung13b, bool vorbelegungKorrekturNaechsteZeitraum)
            : base(null)
        {
            this.UStVAGenerator = uStVAGenerator ?? throw new ArgumentNullException(nameof(uStVAGenerator));
            this.Window = window ?? throw new ArgumentNullException(nameof(window));

            this.buchungen = new ObservableCollection<UStVASecond_ContainerBuchungModel>();
            this.Buchungen = new ReadOnlyObservableCollection<UStVASecond_ContainerBuchungModel>(this.buchungen);

            this.buchungSteps = new Dictionary<UStVASecond_ContainerBuchungModel, UStVABuchungsZusatz>();

            this.cachedUstvaRhythmen = new Dictionary<(long, int), List<(UStVARhythmus, DateTime)>>();
            this.cachedUstvaIsPool = new Dictionary<(long, int, int), (UStVASecondMeldung, UStVASecondMeldung)?>();
            this.cachedVAIsSent = new Dictionary<(long, int, int), bool>();
            this.cachedMeldungen = new Dictionary<(long, int), List<UStVASecondMeldung>>();
            this.cachedLetzteAbgabe = new Dictionary<(long, int), DateTime>();
            this.Vorbelegung13b = vorbelegung13b;
            this.VorbelegungKorrekturNaechsteZeitraum = vorbelegungKorrekturNaechsteZeitraum;

            // Commands and defaults exist before InitializeBuchungen hands this instance to each
            // booking model.
            this.InitializeCommands();

            this.InitializeBuchungen(ustvaBuchungen, kontenplanId);
        }

        public event EventHandler FocusStep;

        public event EventHandler SelectedBuchungChanged;

        internal UStVAGenerator UStVAGenerator { get; private set; }

        internal int Vorbelegung13b { get; private set; }

        internal bool VorbelegungKorrekturNaechsteZeitraum { get; private set; }

        internal WindowBaseExt Window { get; private set; }

        public ReadOnlyObservableCollection<UStVASecond_ContainerBuchungModel> Buchungen { get; }

        public UStVASecond_ContainerBuchungModel SelectedBuchung
        {
            get
            {
                return this.selectedBuchung;
            }

            set
            {
                if (this.SetProperty(ref this.selectedBuchung, value))
                {
                    // Selecting a booking shows its remembered step, or its first step on a first
                    // visit; the result is discarded. GoStep itself assigns this property when
                    // moving to a neighbour, which re-enters this setter.
                    _ = this.GoStep(false, false);

                    this.OnSelectedBuchungChanged(EventArgs.Empty);
                }
            }
        }

        public bool Visible13b
        {
            get
            {
                // True only while the selected booking is on the §13b step; GoStep raises change
                // notifications for both visibility flags after each move.
                return this.SelectedBuchung != null && this.buchungSteps.TryGetValue(this.SelectedBuchung, out var step) && step == UStVABuchungsZusatz.UStVA13b;
            }
        }

        public bool VisibleKorrektur
        {
            get
            {
                return this.SelectedBuchung != null && this.buchungSteps.TryGetValue(this.SelectedBuchung, out var step) && step == UStVABuchungsZusatz.Korrektur;
            }
        }

        private void InitializeCommands()
        {
            // Forward first tries to advance one step, inside the booking or into the next one.
            // Validation runs only when GoStep returns false, which happens at the last step of
            // the last booking and also when the next booking has no §13b or correction step.
            this.GoStepForwardCommand = new DelegateCommand(() => this.Window.Dispatcher.Invoke(() =>
            {
                if (this.GoStep(true, false))
                {
                    return;
                }

                if (!this.ValidateSettings(out var invalidBuchung, out var askForOkTexte))
                {
                    // On acknowledgement the callback selects the offending booking, so the user
                    // is taken straight to the missing input.
                    Common.Ui.Controls.MessageBoxExtensions.MsgBox(this.Window, $"Bitte vervollständigen Sie die Angaben.\r\n{invalidBuchung.Text}", x => this.SelectedBuchung = invalidBuchung.Buchung, captionButtonDefault: Common.Ui.Controls.MbButtons.Ok, button: Common.Ui.Controls.MbButtons.Ok, icon: Common.Ui.Controls.MbIcons.Warning);
                }
                else if (askForOkTexte.Count > 0)
                {
                    // Each distinct warning is shown once; answering No closes the dialog with a
                    // positive result, while Yes leaves it open.
                    Common.Ui.Controls.MessageBoxExtensions.MsgBox(this.Window, $"{string.Join("\r\n\r\n", askForOkTexte)}\r\n\r\nSoll der Wert verrechnet werden?", x =>
                    {
                        if (x == Common.Ui.Controls.MbButtons.No)
                        {
                            this.Window.DialogResult = true;
                            this.Window.Close();
                        }
                    }, "Wert verrechnen?", button: Common.Ui.Controls.MbButtons.YesNo, captionButtonDefault: Common.Ui.Controls.MbButtons.No, icon: Common.Ui.Controls.MbIcons.Question);
                }
                else
                {
                    this.Window.DialogResult = true;
                    this.Window.Close();
                }
            }));

            // Backward mirrors forward but never validates; at the first step of the first booking
            // nothing moves.
            this.GoStepBackwardCommand = new DelegateCommand(() => this.Window.Dispatcher.Invoke(() => this.GoStep(false, true)));

            // Cancel closes without setting DialogResult.
            this.CancelCommand = new DelegateCommand(() => this.Window.Dispatcher.Invoke(() => this.Window.Close()));
        }

        private void InitializeBuchungen(IEnumerable<(BuchungBilanzBase Buchung, bool IsKorrektur, UStVABuchungsZusatz AutoStep)> ustvaBuchungen, long kontenplanId)
        {
            foreach (var info in ustvaBuchungen)
            {
                var buchung = info.Buchung;
                var isKorrektur = info.IsKorrektur;
                var autoStep = info.AutoStep;

                BuchungBilanz.InvestigateUStVAPreferredDate(buchung, out var originalUStVAZeitraum, out var anzeigeZeitraum, out var preferredAnmeldeZeitraeume);

                this.buchungen.Add(new UStVASecond_ContainerBuchungModel(this, autoStep, (stsId, bezeichnung, stichtag, kPlanId) =>
                {
                    // Tax keys are searched in the Kanzlei archive first and then in the Vallalia
                    // archive. With bezeichnung true the description valid on stichtag for the
                    // passed chart of accounts is returned, otherwise the key number; an unknown
                    // id yields "! id !".
                    var sts = this.UStVAGenerator.CheckLoadSteuerschluessel(ArchivKennzeichnen.Kanzlei).FirstOrDefault(s => s.Id == stsId) ?? this.UStVAGenerator.CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia).FirstOrDefault(s => s.Id == stsId);
                    return sts != null ? bezeichnung ? sts.FindDatenWithPlanId(stichtag, kPlanId).Bezeichnung : $"{sts.Nummer}" : $"! {stsId} !";
                }, (kontoId, bezeichnung) =>
                {
                    if (this.UStVAGenerator.CheckLoadKonten(new[] { kontoId }).TryGetValue(kontoId, out var konto))
                    {
                        // The account number comes from this dialog's kontenplanId for a
                        // Sachkonto, falling back to the general number when that lookup gives
                        // null; an unknown account id yields "! id !".
                        return bezeichnung ? konto.BezeichnungFibu : (konto is Sachkonto sk ? sk.GetKontonummerById(kontenplanId) : konto.Nummer) ?? konto.Nummer;
                    }

                    return $"! {kontoId} !";
                }, buchung, isKorrektur, kontenplanId));
            }
        }

        /// <summary>
        /// Returns true when the selected booking ends up on a real step. Passing both flags
        /// throws; passing neither re-applies the remembered step, or the first one on a first
        /// visit.
        /// </summary>
        internal bool GoStep(bool goForward, bool goBackward)
        {
            if (goForward & goBackward)
            {
                throw new ArgumentException("Vorwärts und Rückwärts zusammen geht nicht");
            }

            var step = default(UStVABuchungsZusatz);

            if (this.SelectedBuchung != null)
            {
                // The §13b default comes from the last non-deleted booking whose §13b choice was
                // made from an initially empty state. For example, if that booking chose an entry
                // with NummerPg 5, the default becomes 5; with no such booking and a previous
                // default of 0, it becomes 1.
                var last13b = this.Buchungen.LastOrDefault(x => !x.Loeschen && x.UStVA13B?.Selected13b != null && x.UStVA13B.AtStartWas0)?.UStVA13B?.Selected13b;
                this.Vorbelegung13b = last13b != null ? last13b.NummerPg : this.Vorbelegung13b;
                if (this.Vorbelegung13b == 0)
                {
                    this.Vorbelegung13b = 1;
                }

                // The next/original answer carries over the same way: the last booking in the list
                // that has answered it sets the default.
                var lastKorrektur = this.Buchungen.LastOrDefault(x => x.UStVAKorrektur != null && x.UStVAKorrektur.NaechsteZeitraum.HasValue)?.UStVAKorrektur;
                if (lastKorrektur != null)
                {
                    this.VorbelegungKorrekturNaechsteZeitraum = lastKorrektur.NaechsteZeitraum.Value;
                }

                // Only the §13b and correction steps are walked, always §13b first, whatever the
                // order of Steps. For example, Steps {Korrektur, UStVA13b} is walked as [UStVA13b,
                // Korrektur].
                var stepOrder = new List<UStVABuchungsZusatz> { UStVABuchungsZusatz.UStVA13b, UStVABuchungsZusatz.Korrektur };
                var steps = this.SelectedBuchung.Steps.Where(x => stepOrder.Contains(x)).OrderBy(x => stepOrder.IndexOf(x)).ToList();
                // On a first visit the first step is used; if the booking has neither step, this
                // is the enum default and GoStep returns false.
                if (!this.buchungSteps.TryGetValue(this.SelectedBuchung, out step))
                {
                    step = steps.FirstOrDefault();
                }
                else if (goForward)
                {
                    var index = steps.IndexOf(step);
                    if (index < steps.Count - 1)
                    {
                        step = steps[index + 1];
                    }
                    else
                    {
                        // Moving to the next booking runs GoStep(false, false) once through the
                        // SelectedBuchung setter and once more here; the second call supplies the
                        // return value.
                        var indexBuchung = this.Buchungen.IndexOf(this.SelectedBuchung);
                        if (indexBuchung < this.Buchungen.Count - 1)
                        {
                            this.SelectedBuchung = this.Buchungen[indexBuchung + 1];
                            return this.GoStep(false, false);
                        }

                        return false;
                    }
                }
                else if (goBackward)
                {
                    var index = steps.IndexOf(step);
                    if (index > 0)
                    {
                        step = steps[index - 1];
                    }
                    else
                    {
                        var indexBuchung = this.Buchungen.IndexOf(this.SelectedBuchung);
                        if (indexBuchung > 0)
                        {
                            this.SelectedBuchung = this.Buchungen[indexBuchung - 1];
                            return this.GoStep(false, false);
                        }

                        return false;
                    }
                }

                // Initialize runs only for a step not yet initialized on this booking, so
                // returning to a step does not set it up again.
                this.buchungSteps[this.SelectedBuchung] = step;
                if (!this.SelectedBuchung.IsInitialized(step))
                {
                    this.SelectedBuchung.Initialize(step);
                }
            }

            // Both flags are announced even when nothing is selected, so the views hide both
            // panels.
            this.NotifyPropertyChanged(nameof(this.Visible13b));
            this.NotifyPropertyChanged(nameof(this.VisibleKorrektur));

            this.OnFocusStep(EventArgs.Empty);

            // false means no step is shown, because nothing is selected or the booking has neither
            // step.
            return step != default(UStVABuchungsZusatz);
        }

        /// <summary>
        /// Stops at the first booking, in list order, that lacks a §13b choice, lacks a
        /// next/original answer, or picked a disabled option. Warning texts of the chosen option
        /// are collected without repeats, compared by exact text, and only when every booking
        /// passes is true returned.
        /// </summary>
        private bool ValidateSettings(out (UStVASecond_ContainerBuchungModel Buchung, string Text) invalidBuchung, out List<string> askForOkTexte)
        {
            askForOkTexte = new List<string>();
            foreach (var buchung in this.Buchungen)
            {
                if (buchung.UStVA13B != null && buchung.UStVA13B.Selected13b == null)
                {
                    invalidBuchung = (buchung, "Keine §13b Angabe.");
                    return false;
                }

                if (buchung.UStVAKorrektur != null)
                {
                    if (!buchung.UStVAKorrektur.NaechsteZeitraum.HasValue)
                    {
                        invalidBuchung = (buchung, "Keine Angabe in welchem Zeitraum die UStVA Anmeldung erfolgen soll.");
                        return false;
                    }

                    if (buchung.UStVAKorrektur.NaechsteZeitraum.Value)
                    {
                        if (!buchung.UStVAKorrektur.SettingsNaechste.IsEnabled)
                        {
                            invalidBuchung = (buchung, "Bitte überprüfen Sie die Angabe für den Anmeldezeitraum der UStVA, unzulässige Auswahl nächster Zeitraum.");
                            return false;
                        }

                        if (!string.IsNullOrWhiteSpace(buchung.UStVAKorrektur.SettingsNaechste.TextWarning) && !askForOkTexte.Contains(buchung.UStVAKorrektur.SettingsNaechste.TextWarning))
                        {
                            askForOkTexte.Add(buchung.UStVAKorrektur.SettingsNaechste.TextWarning);
                        }
                    }
                    else
                    {
                        if (!buchung.UStVAKorrektur.SettingsOriginal.IsEnabled)
                        {
                            invalidBuchung = (buchung, "Bitte überprüfen Sie die Angabe für den Anmeldezeitraum der UStVA, unzulässige Auswahl original Zeitraum.");
                            return false;
                        }

                        if (!string.IsNullOrWhiteSpace(buchung.UStVAKorrektur.SettingsOriginal.TextWarning) && !askForOkTexte.Contains(buchung.UStVAKorrektur.SettingsOriginal.TextWarning))
                        {
                            askForOkTexte.Add(buchung.UStVAKorrektur.SettingsOriginal.TextWarning);
                        }
                    }
                }
            }

            invalidBuchung = (null, null);
            return true;
        }

        /// <summary>
        /// Both the lookup and the repository load run inside the lock on the dictionary, so
        /// concurrent callers for the same key cause a single load.
        /// </summary>
        internal List<(UStVARhythmus Ustva, DateTime MonatJahr)> GetCachedUStVARhythmen(IUStVARepository rep, long mandantId, int year)
        {
            if (rep == null)
            {
                throw new ArgumentNullException(nameof(rep));
            }

            lock (this.cachedUstvaRhythmen)
            {
                if (!this.cachedUstvaRhythmen.TryGetValue((mandantId, year), out var list))
                {
                    this.cachedUstvaRhythmen.Add((mandantId, year), list = rep.LoadUStVARhytmen(mandantId, year));
                }

                return list;
            }
        }

        internal (UStVASecondMeldung OldMeldung, UStVASecondMeldung NewMeldung)? GetCachedLoadUStVAInPool(IUStVARepository rep, long mandantId, int year, int month)
        {
            if (rep == null)
            {
                throw new ArgumentNullException(nameof(rep));
            }

            lock (this.cachedUstvaIsPool)
            {
                if (!this.cachedUstvaIsPool.TryGetValue((mandantId, year, month), out var inPool))
                {
                    this.cachedUstvaIsPool.Add((mandantId, year, month), inPool = rep.UStVASecond_LoadUStVAInPool(mandantId, year, month));
                }

                return inPool;
            }
        }

        internal bool GetCachedVAIsSent(IUStVARepository rep, long mandantId, int year, int month)
        {
            if (rep == null)
            {
                throw new ArgumentNullException(nameof(rep));
            }

            lock (this.cachedVAIsSent)
            {
                if (!this.cachedVAIsSent.TryGetValue((mandantId, year, month), out var vaIsSent))
                {
                    // The repository is always asked with the final argument true; the cache key
                    // does not include it.
                    this.cachedVAIsSent.Add((mandantId, year, month), vaIsSent = rep.UStVASecond_CheckVAIsSent(mandantId, year, month, true));
                }

                return vaIsSent;
            }
        }

        internal List<UStVASecondMeldung> GetCachedMeldungen(IUStVARepository rep, long mandantId, int year)
        {
            if (rep == null)
            {
                throw new ArgumentNullException(nameof(rep));
            }

            lock (this.cachedMeldungen)
            {
                if (!this.cachedMeldungen.TryGetValue((mandantId, year), out var meldungen))
                {
                    this.cachedMeldungen.Add((mandantId, year), meldungen = rep.UStVASecond_LoadListMeldungen(mandantId, year, UStVAFormularArt.UStVADeutschland));
                }

                return meldungen;
            }
        }

        /// <summary>
        /// True when the latest submission time for the year falls on or after the first day of the
        /// given month. For example, with a last submission on 10 March, month 3 gives true and
        /// month 4 gives false. A month outside 1 to 12 makes the DateTime constructor throw.
        /// </summary>
        internal bool GetCachedVAErzwingtBerichtigeAbgabe(IUStVARepository rep, long mandantId, int year, int month)
        {
            if (!this.cachedLetzteAbgabe.TryGetValue((mandantId, year), out var letzteAbgabe))
            {
                this.cachedLetzteAbgabe.Add((mandantId, year), letzteAbgabe = rep.GetLetzteUStVAAbgabeDateTime(mandantId, year));
            }

            return letzteAbgabe >= new DateTime(year, month, 1);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Each booking model's events are removed before the collection is cleared.
            this.buchungen.ToList().ForEach(x => x.RemoveEvents());
            this.buchungen.Clear();
            this.buchungSteps.Clear();
            this.cachedUstvaRhythmen.Clear();
            this.cachedUstvaIsPool.Clear();
            this.cachedVAIsSent.Clear();
            this.cachedMeldungen.Clear();
            this.cachedLetzteAbgabe.Clear();
            this.UStVAGenerator = null;
            // Going through the setter runs GoStep with no selection, which raises the visibility
            // notifications, FocusStep and SelectedBuchungChanged once more, while Window is still
            // set.
            this.SelectedBuchung = null;
            this.Window = null;
        }

        private void OnFocusStep(EventArgs e)
        {
            this.FocusStep?.Invoke(this, e);
        }

        private void OnSelectedBuchungChanged(EventArgs e)
        {
            this.SelectedBuchungChanged?.Invoke(this, e);
        }

        public ICommand GoStepForwardCommand { get; private set; }

        public ICommand GoStepBackwardCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }
    }
}
