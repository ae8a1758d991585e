/*
 * A filter entry for the SkyMaster transfer document type that carries four sub-options, each
 * remembering its constructor value as a default. Changing any sub-option raises a change
 * notification and sets the base IsSelected to the OR of all four, so the entry's own selection
 * follows its sub-options. IsFilterChanged reports whether the base filter or any sub-option
 * differs from its default.
 */
namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Filter
{
    internal class TransferSelectableTypSkyMaster : TransferSelectableTyp
    {
        private bool isSelectedDebitorrechnung;
        private bool isSelectedKreditorrechnung;
        private bool isSelectedKostenbeleg;
        private bool onlyWithoutBetrag;

        internal TransferSelectableTypSkyMaster(bool isSelected, bool isSelectedDebitorrechnung, bool isSelectedKreditorrechnung, bool isSelectedKostenbeleg, bool onlyWithoutBetrag) : base(TransferDokumentTyp.SkyMaster, "vallalia.skymaster", isSelected)
        {
            // The backing fields start false, so only a true argument passes the setter's change
            // check and calls CheckIsSelected; isSelected false with isSelectedKostenbeleg true
            // ends with IsSelected true, while isSelected true with all four false keeps the base
            // value.
            this.IsSelectedDebitorrechnung = this.DefaultIsSelectedDebitorrechnung = isSelectedDebitorrechnung;
            this.IsSelectedKreditorrechnung = this.DefaultIsSelectedKreditorrechnung = isSelectedKreditorrechnung;
            this.IsSelectedKostenbeleg = this.DefaultIsSelectedKostenbeleg = isSelectedKostenbeleg;
            this.OnlyWithoutBetrag = this.DefaultOnlyWithoutBetrag = onlyWithoutBetrag;
        }

        /// <summary>
        /// These defaults are fixed at construction and are read only by IsFilterChanged.
        /// </summary>
        internal bool DefaultIsSelectedDebitorrechnung { get; }
        internal bool DefaultIsSelectedKreditorrechnung { get; }
        internal bool DefaultIsSelectedKostenbeleg { get; }
        internal bool DefaultOnlyWithoutBetrag { get; }

        public bool IsSelectedDebitorrechnung
        {
            get
            {
                return this.isSelectedDebitorrechnung;
            }
            set
            {
                // The equality check skips the notification and the recomputation when the value
                // is unchanged.
                if (this.isSelectedDebitorrechnung != value)
                {
                    this.isSelectedDebitorrechnung = value;
                    this.OnPropertyChanged(nameof(this.IsSelectedDebitorrechnung));
                    // Runs after the notification so the entry's selection is recomputed from the
                    // new value.
                    this.CheckIsSelected();
                }
            }
        }

        public bool IsSelectedKreditorrechnung
        {
            get
            {
                return this.isSelectedKreditorrechnung;
            }
            set
            {
                if (this.isSelectedKreditorrechnung != value)
                {
                    this.isSelectedKreditorrechnung = value;
                    this.OnPropertyChanged(nameof(this.IsSelectedKreditorrechnung));
                    this.CheckIsSelected();
                }
            }
        }

        public bool IsSelectedKostenbeleg
        {
            get
            {
                return this.isSelectedKostenbeleg;
            }
            set
            {
                if (this.isSelectedKostenbeleg != value)
                {
                    this.isSelectedKostenbeleg = value;
                    this.OnPropertyChanged(nameof(this.IsSelectedKostenbeleg));
                    this.CheckIsSelected();
                }
            }
        }

        public bool OnlyWithoutBetrag
        {
            get
            {
                return this.onlyWithoutBetrag;
            }
            set
            {
                if (this.onlyWithoutBetrag != value)
                {
                    this.onlyWithoutBetrag = value;
                    this.OnPropertyChanged(nameof(this.OnlyWithoutBetrag));
                    // OnlyWithoutBetrag also counts toward IsSelected, so switching it on alone
                    // selects the whole entry.
                    this.CheckIsSelected();
                }
            }
        }

        /// <summary>
        /// For example, defaults of true, false, false, false with current values of true, true,
        /// false, false give true.
        /// </summary>
        internal override bool IsFilterChanged => base.IsFilterChanged || this.IsSelectedDebitorrechnung != this.DefaultIsSelectedDebitorrechnung || this.IsSelectedKreditorrechnung != this.DefaultIsSelectedKreditorrechnung || this.IsSelectedKostenbeleg != this.DefaultIsSelectedKostenbeleg || this.OnlyWithoutBetrag != this.DefaultOnlyWithoutBetrag;

        /// <summary>
        /// Clearing all four sub-options sets IsSelected false.
        /// </summary>
        private void CheckIsSelected()
        {
            this.IsSelected = this.IsSelectedDebitorrechnung || this.IsSelectedKreditorrechnung || this.IsSelectedKostenbeleg || this.OnlyWithoutBetrag;
        }
    }
}
