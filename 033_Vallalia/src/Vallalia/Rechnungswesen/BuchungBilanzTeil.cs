/*
 * Represents one part booking of a balance-sheet booking, carrying its additional amounts, its
 * additional info, two asset ids and several yes/no flags. The constructor hands the instance
 * itself to the BuchungBilanzZusatzBetraege and BuchungZusatzinfo holders, which keep it as their
 * owner. Four flags are packed into one byte. The two comment flags raise PropertyChanged only on
 * a real change, while the two Loaded flags change silently. ChangedDatas combines the dirty state
 * of the part itself, its additional info and every held amount, soft-deleted ones included.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Vallalia.Interfaces;
    using Vallalia.ComponentModel;

    [Serializable()]
    public class BuchungBilanzTeil : BuchungBilanzBase, ITeilBuchung, IBuchungSearchDate
    {
        /// <summary>
        /// Holds both asset ids in one array, addressed by IdxWirtschaftsgutHbId and
        /// IdxWirtschaftsgutSbId through the GetArrayValue and SetArrayValue helpers.
        /// </summary>
        private long[] wirtschaftsgutIds;
        private readonly BuchungBilanzZusatzBetraege zusatzBetraege;
        private readonly BuchungZusatzinfo zusatzInfo;
        /// <summary>
        /// Bit set of TeilBooleanProperties; each flag property reads and writes exactly one bit of
        /// it.
        /// </summary>
        private TeilBooleanProperties booleanProperty;
        private Guid temporaryGuid;

        /// <summary>
        /// Each member is a distinct bit, so any combination of the four can be set at once in the
        /// single byte.
        /// </summary>
        [Serializable, Flags]
        private enum TeilBooleanProperties : byte
        {
            None = 0,
            HasKommentare = 1,
            HasInfoBriefKommentare = 2,
            UStVAMinderungLoaded = 4,
            SondermeldungOSSLoaded = 8
        }

        const int IdxWirtschaftsgutHbId = 0;
        const int IdxWirtschaftsgutSbId = 1;

        #region Konstruktoren

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BuchungBilanzTeil()
            : base()
        {
            // Passes this instance as owner; BuchungBilanzZusatzBetraege.SetZusaetze later accepts
            // only amounts whose Buchung is this same reference.
            this.zusatzBetraege = new BuchungBilanzZusatzBetraege(this);
            this.zusatzInfo = new BuchungZusatzinfo(this);
            // Each new instance gets its own random Guid, which the setter can later replace.
            this.temporaryGuid = Guid.NewGuid();
        }

        #endregion

        #region Eigenschaften

        public Guid TemporaryGuid
        {
            get { return this.temporaryGuid; }
            set { this.temporaryGuid = value; }
        }

        [ReadOnly(true)]
        public new BuchungBilanz HauptBuchung
        {
            // The as-cast yields null when the stored main booking is not a BuchungBilanz.
            get { return base.HauptBuchung as BuchungBilanz; }
            set { base.HauptBuchung = value; }
        }

        public BuchungBilanzZusatzBetraege ZusatzBetraege
        {
            get { return this.zusatzBetraege; }
        }

        public BuchungZusatzinfo ZusatzInfo
        {
            get { return this.zusatzInfo; }
        }

        /// <remarks>Wird für BL93-Druck benötigt</remarks>
        public bool HasKommentare
        {
            get { return (this.booleanProperty & TeilBooleanProperties.HasKommentare) != 0; }
            set
            {
                // Only a real change touches the bit and raises PropertyChanged, so setting the
                // same value twice notifies once.
                if (this.HasKommentare != value)
                {
                    if (value)
                    {
                        this.booleanProperty |= TeilBooleanProperties.HasKommentare;
                    }
                    else
                    {
                        this.booleanProperty &= ~TeilBooleanProperties.HasKommentare;
                    }
                    this.OnPropertyChanged(new PropertyChangedEventArgs("HasKommentare"));
                }
            }
        }

        /// <remarks>Wird für BL93-Druck benötigt</remarks>
        public bool HasInfoBriefKommentare
        {
            get { return (this.booleanProperty & TeilBooleanProperties.HasInfoBriefKommentare) != 0; }
            set
            {
                if (this.HasInfoBriefKommentare != value)
                {
                    if (value)
                    {
                        this.booleanProperty |= TeilBooleanProperties.HasInfoBriefKommentare;
                    }
                    else
                    {
                        this.booleanProperty &= ~BuchungBilanzTeil.TeilBooleanProperties.HasInfoBriefKommentare;
                    }
                    this.OnPropertyChanged(new PropertyChangedEventArgs("HasInfoBriefKommentare"));
                }
            }
        }

        public long WirtschaftsgutHbId
        {
            get

            {
                return GetArrayValue(IdxWirtschaftsgutHbId, this.wirtschaftsgutIds);
            }
            set
            {
                SetArrayValue(IdxWirtschaftsgutHbId, value, ref this.wirtschaftsgutIds);
            }
        }

        public long WirtschaftsgutSbId
        {
            get

            {
                return GetArrayValue(IdxWirtschaftsgutSbId, this.wirtschaftsgutIds);
            }
            set
            {
                SetArrayValue(IdxWirtschaftsgutSbId, value, ref this.wirtschaftsgutIds);
            }
        }
        /// <remarks>Strukturelle Änderung! Informationseigenschaft zu USTVA-Minderung</remarks>
        public BuchungInfoUStVAMinderung UStVAMinderung { get; set; }

        /// <remarks>Strukturelle Änderung! Flag für Berücksichtigung UStVAMinderung</remarks>
        public bool UStVAMinderungLoaded
        {
            get { return (this.booleanProperty & TeilBooleanProperties.UStVAMinderungLoaded) != 0;  }
            set
            {
                // Unlike the comment flags, this setter raises no PropertyChanged; the early
                // return skips the clearing step.
                if (value) {
                    this.booleanProperty |= TeilBooleanProperties.UStVAMinderungLoaded;
                    return;
                }
                this.booleanProperty &= ~TeilBooleanProperties.UStVAMinderungLoaded;
            }
        }
        /// <remarks>Strukturelle Änderung! Informationseigenschaft Zusammenfassende Meldung (ZM) / Deklaration von Lieferungen im EU-Bestimmungsland</remarks>
        public BuchungSondermeldungOSSSimple SondermeldungOSS { get; set; }

        /// <remarks>Strukturelle Änderung! Flag für Berücksichtigung SondermeldungOSS</remarks>
        public bool SondermeldungOSSLoaded
        {
            get { return (this.booleanProperty & TeilBooleanProperties.SondermeldungOSSLoaded) != 0; }
            set
            {
                if (value)
                {
                    this.booleanProperty |= TeilBooleanProperties.SondermeldungOSSLoaded;
                    return;
                }
                this.booleanProperty &= ~TeilBooleanProperties.SondermeldungOSSLoaded;
            }
        }
        /// <remarks>Strukturelle Änderung! Informationseigenschaft zu UStVA-Korrekturzeitraum-Korrektur</remarks>
        public List<int> UStVAKorrekturZeitraumKorrektur { get; set; }
        #endregion

        public bool ChangedDatas
        {
            get
            {
                // The checks run cheapest first and stop at the first hit.
                if (this.Changed)
                {
                    return true;
                }

                if (this.ZusatzInfo.SaveIt)
                {
                    return true;
                }

                // GetAllZusaetze also returns soft-deleted entries, so their Changed flag counts
                // as well.
                foreach (BuchungBilanzZusatzBetr zusatz in this.ZusatzBetraege.GetAllZusaetze())
                {
                    // An amount with Id 0 has not been stored yet, so it counts as a change even
                    // when its Changed flag is false.
                    if (zusatz.Id == 0 || zusatz.Changed)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
