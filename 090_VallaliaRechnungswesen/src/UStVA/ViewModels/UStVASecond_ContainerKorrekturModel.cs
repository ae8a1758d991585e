/*
 * Holds the choice of reporting period for a correction booking: a list of candidate periods, each
 * listing the months it covers, plus a three-state flag saying whether the next or the original
 * period is used. SetZeitraeume fills the list and, in the same pass, remembers the first period
 * containing the month from SettingsNaechste.VA and the first containing the month from
 * SettingsOriginal.VA. SelectedZeitraum is never set from outside; it is derived from the flag and
 * those two remembered periods whenever either the flag or the list changes. The VA values of both
 * settings objects should therefore hold the intended months before SetZeitraeume is called.
 */
namespace Vallalia.Rechnungswesen.UStVA.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using Vallalia.Core.UI.ViewModels;

    [DebuggerDisplay("{DisplayZeitraum} {DisplayAbgabe}")]
    internal sealed class UStVASecond_ContainerKorrekturZeitraumModel
    {
        public string DisplayZeitraum { get; internal set; }

        public string DisplayAbgabe { get; internal set; }

        internal int Zeitraum { get; set; }

        internal UStVARhythmus Rhythmus { get; set; }

        /// <summary>
        /// A period matches in SetZeitraeume when this list contains the month taken from a
        /// settings VA value and cast to int.
        /// </summary>
        internal List<int> IncludedMonths { get; } = new List<int>();
    }

    internal sealed class UStVASecond_ContainerKorrekturModel : Bindable
    {
        private readonly ObservableCollection<UStVASecond_ContainerKorrekturZeitraumModel> zeitraeume;

        private bool? naechsteZeitraum;

        private string textGemeldet;

        private UStVASecond_ContainerKorrekturZeitraumModel selectedZeitraum;

        private UStVASecond_ContainerKorrekturZeitraumModel zeitraumNaechste;

        private UStVASecond_ContainerKorrekturZeitraumModel zeitraumOriginal;

        internal UStVASecond_ContainerKorrekturModel()
        {
            this.zeitraeume = new ObservableCollection<UStVASecond_ContainerKorrekturZeitraumModel>();
            // The read-only wrapper lets bindings observe Add and Clear on the private collection
            // while only SetZeitraeume can change its contents.
            this.Zeitraeume = new ReadOnlyObservableCollection<UStVASecond_ContainerKorrekturZeitraumModel>(this.zeitraeume);

            this.SettingsNaechste = new UStVASecond_ContainerKorrekturOrgNaeModel();
            this.SettingsOriginal = new UStVASecond_ContainerKorrekturOrgNaeModel();
        }

        public bool? NaechsteZeitraum
        {
            get
            {
                return this.naechsteZeitraum;
            }

            set
            {
                // The selection is recomputed only when the value really changes; null clears it.
                if (this.SetProperty(ref this.naechsteZeitraum, value))
                {
                    this.SetSelectedZeitraum();
                }
            }
        }

        public UStVASecond_ContainerKorrekturOrgNaeModel SettingsNaechste { get; }

        public UStVASecond_ContainerKorrekturOrgNaeModel SettingsOriginal { get; }

        public string TextGemeldet
        {
            get
            {
                return this.textGemeldet;
            }

            set
            {
                this.SetProperty(ref this.textGemeldet, value);
            }
        }

        public UStVASecond_ContainerKorrekturZeitraumModel SelectedZeitraum
        {
            get
            {
                return this.selectedZeitraum;
            }

            private set
            {
                this.SetProperty(ref this.selectedZeitraum, value);
            }
        }

        public ReadOnlyObservableCollection<UStVASecond_ContainerKorrekturZeitraumModel> Zeitraeume { get; }

        internal void SetZeitraeume(IEnumerable<UStVASecond_ContainerKorrekturZeitraumModel> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            // Both matches are reset first so that a period from an earlier list cannot outlive a
            // reload.
            this.zeitraumNaechste = null;
            this.zeitraumOriginal = null;

            this.zeitraeume.Clear();
            foreach (var zr in list)
            {
                this.zeitraeume.Add(zr);

                // The first match wins: if several periods contain the month, the earliest in the
                // list is kept, and if none does, the field stays null and choosing that option
                // selects nothing.
                if (this.zeitraumNaechste == null && zr.IncludedMonths.Contains((int)this.SettingsNaechste.VA.Item1))
                {
                    this.zeitraumNaechste = zr;
                }

                if (this.zeitraumOriginal == null && zr.IncludedMonths.Contains((int)this.SettingsOriginal.VA.Item1))
                {
                    this.zeitraumOriginal = zr;
                }
            }

            // The collection reports its own changes; this also raises a change for the Zeitraeume
            // property itself.
            this.NotifyPropertyChanged(nameof(this.Zeitraeume));
            this.SetSelectedZeitraum();
        }

        private void SetSelectedZeitraum()
        {
            if (!this.NaechsteZeitraum.HasValue)
            {
                this.SelectedZeitraum = null;
                return;
            }

            // true picks the period matched for the next period, false the one matched for the
            // original period; either may be null.
            this.SelectedZeitraum = this.NaechsteZeitraum.Value ? this.zeitraumNaechste : this.zeitraumOriginal;
        }
    }
}
