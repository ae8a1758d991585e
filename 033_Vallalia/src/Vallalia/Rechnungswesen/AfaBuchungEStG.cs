/*
 * Holds one AfaBuchungEStG record as a flat set of change-tracked amounts, counts, dates, flags
 * and text, plus four links to other records, and compares two records property by property. Each
 * plain setter does the same thing: it returns early when the new value equals the stored one,
 * otherwise it stores the value, sets the inherited Changed flag and raises a property-changed
 * event. Each link is held twice, as an object reference and as a long id. The object setter
 * pushes the id through the id setter, and the id setter drops a loaded object whose Id no longer
 * matches. The Set* methods write a link and its id without touching Changed. BaseObjectEquals
 * walks the properties in declaration order and compares links by their ids.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using Vallalia.ComponentModel;
using Vallalia.Interfaces;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Represents the Vallalia.Rechnungswesen.AfaBuchungEStG object model.
    /// </summary>
    [Serializable]
    public class AfaBuchungEStG
        :BaseObject
    {
        /// <summary>
        /// Backing field for Buchungsdatum; starts at DateTime.MinValue, and within this class only
        /// the Buchungsdatum setter writes it.
        /// </summary>
        private DateTime _buchungsdatum;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Buchungsdatum.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat(@"dd.MM.yyyy")]
        public virtual DateTime Buchungsdatum
        {
            get
            {
                return this._buchungsdatum;
            }

            set
            {
                // DateTime equality compares ticks only and ignores Kind, so assigning the same
                // instant with a different Kind counts as no change: the old Kind stays stored,
                // Changed is not set and no event is raised.
                if (this._buchungsdatum != value)
                {
                    this._buchungsdatum = value;
                    // Changed is written before the event, so it is already set when handlers run.
                    // Setting Buchungsdatum twice to the same date sets it only once.
                    this.Changed = true;
                    // The event name is a string literal that must match the property name.
                    // Renaming the property means updating this string and the matching literal in
                    // BaseObjectEquals.
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchungsdatum"));
                }
            }
        }

        /// <summary>
        /// Starts at the default of AfaWgBuchungsart. The setter compares with != and
        /// BaseObjectEquals with ==, so the equality that type defines decides both whether a
        /// change is recorded and whether two records match.
        /// </summary>
        private AfaWgBuchungsart _afaBuchungsart;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AfaBuchungsart.
        /// </summary>
        public virtual AfaWgBuchungsart AfaBuchungsart
        {
            get
            {
                return this._afaBuchungsart;
            }

            set
            {
                // With no change, nothing below runs: the field, Changed and listeners are all
                // left as they were.
                if (this._afaBuchungsart != value)
                {
                    this._afaBuchungsart = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaBuchungsart"));
                }
            }
        }

        /// <summary>
        /// Backing field for AHKUrspruenglich; like every decimal field here it starts at 0 and has
        /// no lower or upper bound enforced anywhere in this class.
        /// </summary>
        private decimal _aHKUrspruenglich;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AHKUrspruenglich.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal AHKUrspruenglich
        {
            get
            {
                return this._aHKUrspruenglich;
            }

            set
            {
                // Decimal equality ignores trailing zeros. With 100.0 stored, assigning 100.00
                // counts as no change: the field keeps 100.0, and Changed and the event are
                // skipped.
                if (this._aHKUrspruenglich != value)
                {
                    this._aHKUrspruenglich = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AHKUrspruenglich"));
                }
            }
        }

        /// <summary>
        /// Stored separately from AHKUrspruenglich; neither setter reads or adjusts the other, so
        /// keeping the two consistent is up to the caller.
        /// </summary>
        private decimal _aHK;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AHK.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal AHK
        {
            get
            {
                return this._aHK;
            }

            set
            {
                // No range check: zero and negative amounts are stored and reported like any other
                // value.
                if (this._aHK != value)
                {
                    this._aHK = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AHK"));
                }
            }
        }

        /// <summary>
        /// Backing field for RestbuchwertBeginnWj; no other property in this class derives it or is
        /// derived from it.
        /// </summary>
        private decimal _restbuchwertBeginnWj;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG RestbuchwertBeginnWj.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal RestbuchwertBeginnWj
        {
            get
            {
                return this._restbuchwertBeginnWj;
            }

            set
            {
                // Only a value that differs from the stored one passes. 250.00 replacing 250.00 is
                // ignored, while 250.00 replacing 0 sets Changed and raises
                // "RestbuchwertBeginnWj".
                if (this._restbuchwertBeginnWj != value)
                {
                    this._restbuchwertBeginnWj = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RestbuchwertBeginnWj"));
                }
            }
        }

        /// <summary>
        /// Backing field for Zugang; set only through the Zugang setter.
        /// </summary>
        private decimal _zugang;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Zugang.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal Zugang
        {
            get
            {
                return this._zugang;
            }

            set
            {
                // Same guard as the other decimal setters, so repeated assignments of one amount
                // during a recalculation raise at most one event.
                if (this._zugang != value)
                {
                    this._zugang = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zugang"));
                }
            }
        }

        /// <summary>
        /// Backing field for Abgang; independent of AbgangRestbuchwert, which has its own field and
        /// setter.
        /// </summary>
        private decimal _abgang;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Abgang.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal Abgang
        {
            get
            {
                return this._abgang;
            }

            set
            {
                if (this._abgang != value)
                {
                    // The value is stored before Changed and the event, so a handler that reads
                    // Abgang sees the new amount.
                    this._abgang = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Abgang"));
                }
            }
        }

        /// <summary>
        /// Backing field for AfaLaufend, starting at 0.
        /// </summary>
        private decimal _afaLaufend;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AfaLaufend.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal AfaLaufend
        {
            get
            {
                return this._afaLaufend;
            }

            set
            {
                // Assigning the current value again is a no-op, so a handler that writes back the
                // same AfaLaufend cannot start an endless chain of events.
                if (this._afaLaufend != value)
                {
                    this._afaLaufend = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaLaufend"));
                }
            }
        }

        /// <summary>
        /// Backing field for AfaKum; this class does not accumulate it from AfaLaufend, so whatever
        /// sums it must assign the result.
        /// </summary>
        private decimal _afaKum;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AfaKum.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal AfaKum
        {
            get
            {
                return this._afaKum;
            }

            set
            {
                if (this._afaKum != value)
                {
                    // Stored as given; decimal keeps up to 28–29 significant digits, so no
                    // rounding happens here.
                    this._afaKum = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaKum"));
                }
            }
        }

        /// <summary>
        /// Backing field for AHKAbzugsbetrag; its reason is held separately in GrundAhkAbzug, and
        /// neither setter touches the other.
        /// </summary>
        private decimal _aHKAbzugsbetrag;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AHKAbzugsbetrag.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal AHKAbzugsbetrag
        {
            get
            {
                return this._aHKAbzugsbetrag;
            }

            set
            {
                // The guard uses the decimal value, not the text shown for it, so two amounts that
                // display alike but differ in a fractional digit still count as a change.
                if (this._aHKAbzugsbetrag != value)
                {
                    this._aHKAbzugsbetrag = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AHKAbzugsbetrag"));
                }
            }
        }

        /// <summary>
        /// Backing field for AHKAlternativ, a second decimal kept next to AHK and AHKUrspruenglich
        /// without any link in code between them.
        /// </summary>
        private decimal _aHKAlternativ;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AHKAlternativ.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal AHKAlternativ
        {
            get
            {
                return this._aHKAlternativ;
            }

            set
            {
                if (this._aHKAlternativ != value)
                {
                    // Stored as given, then Changed is set and "AHKAlternativ" is raised, in that
                    // order.
                    this._aHKAlternativ = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AHKAlternativ"));
                }
            }
        }

        /// <summary>
        /// Backing field for ZuschreibungenWj, starting at 0.
        /// </summary>
        private decimal _zuschreibungenWj;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG ZuschreibungenWj.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal ZuschreibungenWj
        {
            get
            {
                return this._zuschreibungenWj;
            }

            set
            {
                // Guard against re-raising for an unchanged amount, as in the other decimal
                // setters.
                if (this._zuschreibungenWj != value)
                {
                    this._zuschreibungenWj = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZuschreibungenWj"));
                }
            }
        }

        /// <summary>
        /// Backing field for AfaAbgaengeWj.
        /// </summary>
        private decimal _afaAbgaengeWj;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AfaAbgaengeWj.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal AfaAbgaengeWj
        {
            get
            {
                return this._afaAbgaengeWj;
            }

            set
            {
                if (this._afaAbgaengeWj != value)
                {
                    // No sign check: a negative value is stored unchanged.
                    this._afaAbgaengeWj = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaAbgaengeWj"));
                }
            }
        }

        /// <summary>
        /// Backing field for RestbuchwertEndeW; its property name is used unchanged in the event
        /// and in BaseObjectEquals, so both literals must stay in step with it.
        /// </summary>
        private decimal _restbuchwertEndeW;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG RestbuchwertEndeW.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal RestbuchwertEndeW
        {
            get
            {
                return this._restbuchwertEndeW;
            }

            set
            {
                // Compared by value; 0m and -0m are equal as decimals, so switching between them
                // is not recorded.
                if (this._restbuchwertEndeW != value)
                {
                    this._restbuchwertEndeW = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RestbuchwertEndeW"));
                }
            }
        }

        /// <summary>
        /// Backing field for MonateRestnutzung, an int that starts at 0. Any int is accepted,
        /// including zero and negative counts.
        /// </summary>
        private int _monateRestnutzung;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG MonateRestnutzung.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual int MonateRestnutzung
        {
            get
            {
                return this._monateRestnutzung;
            }

            set
            {
                // Integer comparison, so only a different count passes; 12 replacing 12 is
                // ignored.
                if (this._monateRestnutzung != value)
                {
                    this._monateRestnutzung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MonateRestnutzung"));
                }
            }
        }

        /// <summary>
        /// Backing field for AendBetriebsprueferAHK; it is not applied to AHK by this class.
        /// </summary>
        private decimal _aendBetriebsprueferAHK;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AendBetriebsprueferAHK.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal AendBetriebsprueferAHK
        {
            get
            {
                return this._aendBetriebsprueferAHK;
            }

            set
            {
                // Only a different amount passes the guard and reaches Changed and the event.
                if (this._aendBetriebsprueferAHK != value)
                {
                    this._aendBetriebsprueferAHK = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AendBetriebsprueferAHK"));
                }
            }
        }

        /// <summary>
        /// Backing field for AendBetriebsprueferRN, an int that starts at 0 and is not bounded
        /// here.
        /// </summary>
        private int _aendBetriebsprueferRN;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AendBetriebsprueferRN.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual int AendBetriebsprueferRN
        {
            get
            {
                return this._aendBetriebsprueferRN;
            }

            set
            {
                // Same integer guard as MonateRestnutzung; the two counts are stored
                // independently.
                if (this._aendBetriebsprueferRN != value)
                {
                    this._aendBetriebsprueferRN = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AendBetriebsprueferRN"));
                }
            }
        }

        /// <summary>
        /// Backing field for SonderafaGesamt. This class does not keep SonderafaGesamt,
        /// SonderafaGebucht and SonderafaRest in any fixed relation; each is set on its own.
        /// </summary>
        private decimal _sonderafaGesamt;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG SonderafaGesamt.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal SonderafaGesamt
        {
            get
            {
                return this._sonderafaGesamt;
            }

            set
            {
                // Guard; only a new amount sets Changed and raises "SonderafaGesamt".
                if (this._sonderafaGesamt != value)
                {
                    this._sonderafaGesamt = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderafaGesamt"));
                }
            }
        }

        /// <summary>
        /// Backing field for SonderafaGebucht.
        /// </summary>
        private decimal _sonderafaGebucht;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG SonderafaGebucht.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal SonderafaGebucht
        {
            get
            {
                return this._sonderafaGebucht;
            }

            set
            {
                // Setting this does not recompute SonderafaRest; the caller has to assign that too
                // if the two must agree.
                if (this._sonderafaGebucht != value)
                {
                    this._sonderafaGebucht = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderafaGebucht"));
                }
            }
        }

        /// <summary>
        /// Backing field for SonderafaRest, starting at 0.
        /// </summary>
        private decimal _sonderafaRest;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG SonderafaRest.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal SonderafaRest
        {
            get
            {
                return this._sonderafaRest;
            }

            set
            {
                // The value is stored as given, so a remainder below zero is kept if one is
                // assigned.
                if (this._sonderafaRest != value)
                {
                    this._sonderafaRest = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderafaRest"));
                }
            }
        }

        /// <summary>
        /// Backing field for SonderafaStichtag; starts at DateTime.MinValue, which BaseObjectEquals
        /// treats like any other date.
        /// </summary>
        private DateTime _sonderafaStichtag;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG SonderafaStichtag.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat(@"dd.MM.yyyy")]
        public virtual DateTime SonderafaStichtag
        {
            get
            {
                return this._sonderafaStichtag;
            }

            set
            {
                // As with Buchungsdatum, only the tick count is compared, so a change of
                // DateTime.Kind alone is not recorded.
                if (this._sonderafaStichtag != value)
                {
                    this._sonderafaStichtag = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderafaStichtag"));
                }
            }
        }

        /// <summary>
        /// Backing field for SonderAfaZuschreibung.
        /// </summary>
        private decimal _sonderAfaZuschreibung;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG SonderAfaZuschreibung.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal SonderAfaZuschreibung
        {
            get
            {
                return this._sonderAfaZuschreibung;
            }

            set
            {
                // Only a different decimal value passes and reaches Changed and the event.
                if (this._sonderAfaZuschreibung != value)
                {
                    this._sonderAfaZuschreibung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderAfaZuschreibung"));
                }
            }
        }

        /// <summary>
        /// Backing field for SonderAfaBMG.
        /// </summary>
        private decimal _sonderAfaBMG;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG SonderAfaBMG.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal SonderAfaBMG
        {
            get
            {
                return this._sonderAfaBMG;
            }

            set
            {
                // Guard as in the other decimal setters; the stored scale of the first value is
                // kept when an equal value with a different scale is assigned.
                if (this._sonderAfaBMG != value)
                {
                    this._sonderAfaBMG = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderAfaBMG"));
                }
            }
        }

        /// <summary>
        /// Backing field for the decimal Umbuchung, which is separate from the UmbuchungId link to
        /// another AfaBuchungEStG and from AfaKumUmbuchung.
        /// </summary>
        private decimal _umbuchung;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Umbuchung.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal Umbuchung
        {
            get
            {
                return this._umbuchung;
            }

            set
            {
                // Setting this amount does not touch the UmbuchungId link or its id.
                if (this._umbuchung != value)
                {
                    this._umbuchung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Umbuchung"));
                }
            }
        }

        /// <summary>
        /// Backing field for AfaBeginnWj.
        /// </summary>
        private decimal _afaBeginnWj;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AfaBeginnWj.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal AfaBeginnWj
        {
            get
            {
                return this._afaBeginnWj;
            }

            set
            {
                // Guard; a repeated amount is ignored.
                if (this._afaBeginnWj != value)
                {
                    this._afaBeginnWj = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaBeginnWj"));
                }
            }
        }

        /// <summary>
        /// Backing field for AfaEndeWj; not derived from AfaBeginnWj or AfaLaufend by this class.
        /// </summary>
        private decimal _afaEndeWj;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AfaEndeWj.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal AfaEndeWj
        {
            get
            {
                return this._afaEndeWj;
            }

            set
            {
                // Stored as given, then Changed and "AfaEndeWj".
                if (this._afaEndeWj != value)
                {
                    this._afaEndeWj = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaEndeWj"));
                }
            }
        }

        /// <summary>
        /// Backing field for Erfassungsnummer, an int that starts at 0. Nothing here enforces that
        /// it is unique or positive.
        /// </summary>
        private int _erfassungsnummer;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Erfassungsnummer.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual int Erfassungsnummer
        {
            get
            {
                return this._erfassungsnummer;
            }

            set
            {
                // Integer guard; assigning the current number is a no-op.
                if (this._erfassungsnummer != value)
                {
                    this._erfassungsnummer = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Erfassungsnummer"));
                }
            }
        }

        /// <summary>
        /// Backing field for ZeitraumNummer.
        /// </summary>
        private int _zeitraumNummer;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG ZeitraumNummer.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual int ZeitraumNummer
        {
            get
            {
                return this._zeitraumNummer;
            }

            set
            {
                // Any int passes once it differs, including 0 or a negative number.
                if (this._zeitraumNummer != value)
                {
                    this._zeitraumNummer = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZeitraumNummer"));
                }
            }
        }

        /// <summary>
        /// Object side of the Wirtschaftsgut link; its id is kept in _wirtschaftsgutId, and the two
        /// are kept in step by this setter, the WirtschaftsgutId setter and SetWirtschaftsgut.
        /// </summary>
        private Wirtschaftsgut _wirtschaftsgut;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Wirtschaftsgut.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Wirtschaftsgut Wirtschaftsgut
        {
            get
            {
                return this._wirtschaftsgut;
            }

            set
            {
                // Compared with !=, so re-assigning the object already held does nothing, and the
                // id setter below is not reached.
                if (this._wirtschaftsgut != value)
                {
                    // The reference is stored before the id is synced, so when the id setter
                    // checks _wirtschaftsgut it already sees the new object and keeps it.
                    this._wirtschaftsgut = value;
                    this.Changed = true;
                    // Routed through the id property setter, not the field. For an object with Id
                    // 42 and a stored id of 0, that setter stores 42, raises "WirtschaftsgutId"
                    // and sets Changed again, then finds the Ids match and leaves the object in
                    // place. Clearing the link stores 0.
                    this.WirtschaftsgutId = (value != null) ? value.Id : 0;
                    // Raised after the id event, so listeners see "WirtschaftsgutId" before
                    // "Wirtschaftsgut".
                    OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsgut"));
                }
            }
        }

        /// <summary>
        /// Backing field for IAB.
        /// </summary>
        private decimal _iAB;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG IAB.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal IAB
        {
            get
            {
                return this._iAB;
            }

            set
            {
                // Only a different amount passes the guard.
                if (this._iAB != value)
                {
                    this._iAB = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IAB"));
                }
            }
        }

        /// <summary>
        /// Starts at the default of AfaIABGrundRGM. Its equality decides whether a change is
        /// recorded here and whether BaseObjectEquals matches it.
        /// </summary>
        private AfaIABGrundRGM _iABGrundRGM;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG IABGrundRGM.
        /// </summary>
        public virtual AfaIABGrundRGM IABGrundRGM
        {
            get
            {
                return this._iABGrundRGM;
            }

            set
            {
                // With no change, Changed and the event are skipped.
                if (this._iABGrundRGM != value)
                {
                    this._iABGrundRGM = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IABGrundRGM"));
                }
            }
        }

        /// <summary>
        /// Backing field for IABBetragRGM; the setters keep it separate from IAB and IABGrundRGM.
        /// </summary>
        private decimal _iABBetragRGM;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG IABBetragRGM.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal IABBetragRGM
        {
            get
            {
                return this._iABBetragRGM;
            }

            set
            {
                // Guard; a repeated amount is ignored.
                if (this._iABBetragRGM != value)
                {
                    this._iABBetragRGM = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IABBetragRGM"));
                }
            }
        }

        /// <summary>
        /// Backing field for AnzahlKorrektur. This class never increments it; callers assign the
        /// count.
        /// </summary>
        private int _anzahlKorrektur;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AnzahlKorrektur.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual int AnzahlKorrektur
        {
            get
            {
                return this._anzahlKorrektur;
            }

            set
            {
                // Integer guard; 3 replacing 3 is ignored, 3 replacing 2 sets Changed and raises
                // "AnzahlKorrektur".
                if (this._anzahlKorrektur != value)
                {
                    this._anzahlKorrektur = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnzahlKorrektur"));
                }
            }
        }

        /// <summary>
        /// Starts at the default of ArtenAfa; whatever that type's == and != do is used here and in
        /// BaseObjectEquals.
        /// </summary>
        private ArtenAfa _abschreibungsart;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Abschreibungsart.
        /// </summary>
        public virtual ArtenAfa Abschreibungsart
        {
            get
            {
                return this._abschreibungsart;
            }

            set
            {
                // Only a value that differs under the type's != passes.
                if (this._abschreibungsart != value)
                {
                    this._abschreibungsart = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Abschreibungsart"));
                }
            }
        }

        /// <summary>
        /// Backing field for DegAbschreibungsSatz; any decimal is accepted, with no check that it
        /// lies within some range.
        /// </summary>
        private decimal _degAbschreibungsSatz;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG DegAbschreibungsSatz.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal DegAbschreibungsSatz
        {
            get
            {
                return this._degAbschreibungsSatz;
            }

            set
            {
                // Guard; the rate is stored as given, with no rounding.
                if (this._degAbschreibungsSatz != value)
                {
                    this._degAbschreibungsSatz = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DegAbschreibungsSatz"));
                }
            }
        }

        /// <summary>
        /// Starts at the default of Buchungsarten.
        /// </summary>
        private Buchungsarten _buchungsherkunft;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Buchungsherkunft.
        /// </summary>
        public virtual Buchungsarten Buchungsherkunft
        {
            get
            {
                return this._buchungsherkunft;
            }

            set
            {
                // Only a value that differs passes and sets Changed.
                if (this._buchungsherkunft != value)
                {
                    this._buchungsherkunft = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchungsherkunft"));
                }
            }
        }

        /// <summary>
        /// Backing field for ZeitraumEst, separate from ZeitraumNummer.
        /// </summary>
        private int _zeitraumEst;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG ZeitraumEst.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual int ZeitraumEst
        {
            get
            {
                return this._zeitraumEst;
            }

            set
            {
                // Integer guard, as in the other int setters.
                if (this._zeitraumEst != value)
                {
                    this._zeitraumEst = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZeitraumEst"));
                }
            }
        }

        /// <summary>
        /// Backing field for AbgangRestbuchwert.
        /// </summary>
        private decimal _abgangRestbuchwert;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AbgangRestbuchwert.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal AbgangRestbuchwert
        {
            get
            {
                return this._abgangRestbuchwert;
            }

            set
            {
                // Guard; setting this does not touch Abgang.
                if (this._abgangRestbuchwert != value)
                {
                    this._abgangRestbuchwert = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbgangRestbuchwert"));
                }
            }
        }

        /// <summary>
        /// Starts as null. Null and the empty string are different values both here and in
        /// BaseObjectEquals.
        /// </summary>
        private string _buchungstext;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Buchungstext.
        /// </summary>
        public virtual string Buchungstext
        {
            get
            {
                return this._buchungstext;
            }

            set
            {
                // String != compares ordinally and is case-sensitive, so "Afa" replacing "AFA"
                // counts as a change, and so does "" replacing null.
                if (this._buchungstext != value)
                {
                    this._buchungstext = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchungstext"));
                }
            }
        }

        /// <summary>
        /// Backing field for BuchwertAktuell; not derived from the other book-value fields here.
        /// </summary>
        private decimal _buchwertAktuell;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG BuchwertAktuell.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal BuchwertAktuell
        {
            get
            {
                return this._buchwertAktuell;
            }

            set
            {
                // Guard; a repeated amount is ignored.
                if (this._buchwertAktuell != value)
                {
                    this._buchwertAktuell = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BuchwertAktuell"));
                }
            }
        }

        /// <summary>
        /// Backing field for TeilwertAktMonat, false until set. The JaNeinConverter attribute only
        /// affects how TypeConverter-based tools convert the flag.
        /// </summary>
        private bool _teilwertAktMonat;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG TeilwertAktMonat.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool TeilwertAktMonat
        {
            get
            {
                return this._teilwertAktMonat;
            }

            set
            {
                // A bool has two values, so every call that passes this guard flips the flag and
                // raises the event.
                if (this._teilwertAktMonat != value)
                {
                    this._teilwertAktMonat = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("TeilwertAktMonat"));
                }
            }
        }

        /// <summary>
        /// Backing field for Jahresleistung.
        /// </summary>
        private decimal _jahresleistung;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Jahresleistung.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal Jahresleistung
        {
            get
            {
                return this._jahresleistung;
            }

            set
            {
                // Guard; only a different amount passes.
                if (this._jahresleistung != value)
                {
                    this._jahresleistung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Jahresleistung"));
                }
            }
        }

        /// <summary>
        /// Backing field for Gesamtleistung. The setters do not relate it to Jahresleistung or
        /// Restleistung.
        /// </summary>
        private decimal _gesamtleistung;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Gesamtleistung.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal Gesamtleistung
        {
            get
            {
                return this._gesamtleistung;
            }

            set
            {
                // Guard; repeated values are ignored.
                if (this._gesamtleistung != value)
                {
                    this._gesamtleistung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gesamtleistung"));
                }
            }
        }

        /// <summary>
        /// Backing field for Restleistung; not recomputed when Gesamtleistung or Jahresleistung
        /// change.
        /// </summary>
        private decimal _restleistung;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG Restleistung.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal Restleistung
        {
            get
            {
                return this._restleistung;
            }

            set
            {
                // Guard; stored as given once it differs.
                if (this._restleistung != value)
                {
                    this._restleistung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Restleistung"));
                }
            }
        }

        /// <summary>
        /// Backing field for SAfaLfd.
        /// </summary>
        private decimal _sAfaLfd;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG SAfaLfd.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal SAfaLfd
        {
            get
            {
                return this._sAfaLfd;
            }

            set
            {
                // Guard; setting this does not update SAfaKum.
                if (this._sAfaLfd != value)
                {
                    this._sAfaLfd = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SAfaLfd"));
                }
            }
        }

        /// <summary>
        /// Backing field for SAfaKum; any accumulation has to be assigned by the caller.
        /// </summary>
        private decimal _sAfaKum;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG SAfaKum.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal SAfaKum
        {
            get
            {
                return this._sAfaKum;
            }

            set
            {
                // Guard; a repeated amount is ignored.
                if (this._sAfaKum != value)
                {
                    this._sAfaKum = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SAfaKum"));
                }
            }
        }

        /// <summary>
        /// Backing field for KorrekturBilMoG.
        /// </summary>
        private decimal _korrekturBilMoG;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG KorrekturBilMoG.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal KorrekturBilMoG
        {
            get
            {
                return this._korrekturBilMoG;
            }

            set
            {
                // Only a different decimal passes.
                if (this._korrekturBilMoG != value)
                {
                    this._korrekturBilMoG = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KorrekturBilMoG"));
                }
            }
        }

        /// <summary>
        /// Backing field for AusserPlanAfA.
        /// </summary>
        private decimal _ausserPlanAfA;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AusserPlanAfA.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal AusserPlanAfA
        {
            get
            {
                return this._ausserPlanAfA;
            }

            set
            {
                // Guard; stored as given once it differs.
                if (this._ausserPlanAfA != value)
                {
                    this._ausserPlanAfA = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AusserPlanAfA"));
                }
            }
        }

        /// <summary>
        /// Backing field for AufwandErtrag; a single signed decimal with no sign rule here.
        /// </summary>
        private decimal _aufwandErtrag;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AufwandErtrag.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal AufwandErtrag
        {
            get
            {
                return this._aufwandErtrag;
            }

            set
            {
                // Guard; positive and negative amounts are both accepted.
                if (this._aufwandErtrag != value)
                {
                    this._aufwandErtrag = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AufwandErtrag"));
                }
            }
        }

        /// <summary>
        /// Backing field for AfaGebucht, separate from AfaLaufend and AfaKum.
        /// </summary>
        private decimal _afaGebucht;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AfaGebucht.
        /// </summary>
        [DisplayFormat(@"0.")]
        public virtual decimal AfaGebucht
        {
            get
            {
                return this._afaGebucht;
            }

            set
            {
                // Guard; only a different amount sets Changed.
                if (this._afaGebucht != value)
                {
                    this._afaGebucht = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaGebucht"));
                }
            }
        }

        /// <summary>
        /// Object side of the WirtschaftsgutChange link; its id lives in _wirtschaftsgutChangeId.
        /// Unlike Wirtschaftsgut it carries no Required attribute.
        /// </summary>
        private WirtschaftsgutChanges _wirtschaftsgutChange;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG WirtschaftsgutChange.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual WirtschaftsgutChanges WirtschaftsgutChange
        {
            get
            {
                return this._wirtschaftsgutChange;
            }

            set
            {
                // Re-assigning the held object is a no-op, so the id is not touched.
                if (this._wirtschaftsgutChange != value)
                {
                    this._wirtschaftsgutChange = value;
                    this.Changed = true;
                    // Synced through WirtschaftsgutChangeId, which raises its own event first.
                    // Clearing the link stores id 0.
                    this.WirtschaftsgutChangeId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("WirtschaftsgutChange"));
                }
            }
        }

        /// <summary>
        /// Object side of a link to another AfaBuchungEStG, named UmbuchungId; its id is held in
        /// _umbuchungIdId and exposed as UmbuchungIdId.
        /// </summary>
        private AfaBuchungEStG _umbuchungId;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG UmbuchungId.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual AfaBuchungEStG UmbuchungId
        {
            get
            {
                return this._umbuchungId;
            }

            set
            {
                // Compared with !=. A record can even be linked to itself, since nothing here
                // checks that value differs from this.
                if (this._umbuchungId != value)
                {
                    this._umbuchungId = value;
                    this.Changed = true;
                    // Synced through UmbuchungIdId, in the same order as the Wirtschaftsgut
                    // setter: reference, Changed, id and id event, then the object event.
                    this.UmbuchungIdId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("UmbuchungId"));
                }
            }
        }

        /// <summary>
        /// Object side of the BilanzBuchung link; its id is kept in _bilanzBuchungId.
        /// </summary>
        private BuchungBilanzBase _bilanzBuchung;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG BilanzBuchung.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual BuchungBilanzBase BilanzBuchung
        {
            get
            {
                return this._bilanzBuchung;
            }

            set
            {
                // Re-assigning the held object does nothing.
                if (this._bilanzBuchung != value)
                {
                    this._bilanzBuchung = value;
                    this.Changed = true;
                    // Synced through BilanzBuchungId; for null the id becomes 0.
                    this.BilanzBuchungId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("BilanzBuchung"));
                }
            }
        }

        /// <summary>
        /// Starts at the default of AfaGrundAhkAbzug. This is the last property BaseObjectEquals
        /// reaches before AfaKumUmbuchung.
        /// </summary>
        private AfaGrundAhkAbzug _grundAhkAbzug;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG GrundAhkAbzug.
        /// </summary>
        public virtual AfaGrundAhkAbzug GrundAhkAbzug
        {
            get
            {
                return this._grundAhkAbzug;
            }

            set
            {
                // Only a value that differs under the type's != passes.
                if (this._grundAhkAbzug != value)
                {
                    this._grundAhkAbzug = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GrundAhkAbzug"));
                }
            }
        }

        /// <summary>
        /// Backing field for AfaKumUmbuchung, the final property compared in BaseObjectEquals.
        /// </summary>
        private decimal _afaKumUmbuchung;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG AfaKumUmbuchung.
        /// </summary>
        [DisplayFormat(@"0.00")]
        public virtual decimal AfaKumUmbuchung
        {
            get
            {
                return this._afaKumUmbuchung;
            }

            set
            {
                // Guard; a repeated amount is ignored.
                if (this._afaKumUmbuchung != value)
                {
                    this._afaKumUmbuchung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaKumUmbuchung"));
                }
            }
        }

        /// <summary>
        /// Flag kept next to the Wirtschaftsgut link. In this class only the WirtschaftsgutId
        /// setter writes it, and only to false, when it drops a mismatched object.
        /// </summary>
        bool _wirtschaftsgutLoaded;
        /// <summary>
        /// Gets or sets a value indicating whether the Vallalia.Rechnungswesen.AfaBuchungEStG Wirtschaftsgut is loaded.
        /// </summary>
        [Browsable(false)]
        public bool WirtschaftsgutLoaded
        {
            get { return this._wirtschaftsgutLoaded; }
            // Plain accessor: writing it neither sets Changed nor raises an event.
            set { this._wirtschaftsgutLoaded = value; }
        }

        /// <summary>
        /// Id side of the Wirtschaftsgut link; 0 stands for no link, both in the object setter and
        /// in SetWirtschaftsgut.
        /// </summary>
        long _wirtschaftsgutId;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG WirtschaftsgutId.
        /// </summary>
        public virtual long WirtschaftsgutId
        {
            get
            {
				// Reads through the virtual Wirtschaftsgut property, so a loaded object's current
				// Id wins over the stored field. If that object's Id changes after it was
				// assigned, this getter reports the new Id while the field keeps the old one.
				if (null != this.Wirtschaftsgut)
				    return this.Wirtschaftsgut.Id;
				else
				    return this._wirtschaftsgutId;
            }
            set
            {
				// Compares against the field, not the getter. With the field at 5 and a loaded
				// object whose Id is now 9, assigning 5 returns here and the object stays.
				if (this._wirtschaftsgutId == value)
				    return;
				this._wirtschaftsgutId = value;
				// Raised before Changed is set, the reverse of the order in the plain setters.
				OnPropertyChanged("WirtschaftsgutId");
				this.Changed = true;
				// A loaded object whose Id differs from the new id is stale and has to go. An
				// object whose Id equals the new id is kept, which is what happens when the
				// Wirtschaftsgut setter calls in here.
				if (null != this._wirtschaftsgut && this._wirtschaftsgut.Id != value)
				{
				    // Clearing through the property goes back into the Wirtschaftsgut setter,
				    // which sets this id to 0. From a loaded object with Id 42, assigning 7 raises
				    // "WirtschaftsgutId" (7), then "WirtschaftsgutId" (0), then "Wirtschaftsgut",
				    // and the lines below restore 7.
				    this.Wirtschaftsgut = null;
				    // Marks the link as no longer loaded, so WirtschaftsgutLoaded reads false
				    // after an id that does not match the object.
				    this._wirtschaftsgutLoaded = false;
				    // Restores the id just assigned, which clearing the object reset to 0; without
				    // this line the setter would leave the id at 0.
				    this._wirtschaftsgutId = value;
				    // Raised again so listeners end with the restored id rather than the 0
				    // reported during clearing.
				    OnPropertyChanged("WirtschaftsgutId");
				}
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected internal void SetWirtschaftsgut(Wirtschaftsgut value, bool raisePropertyChanged)
        {
			// Writes the field directly, with no equality check, no Changed and no change to
			// WirtschaftsgutLoaded. Only the optional single event differs from a silent
			// assignment.
			_wirtschaftsgut = value;
			// Keeps the id field in step with the object: null gives 0L, otherwise the object's
			// Id. No "WirtschaftsgutId" event is raised for this.
			if (null == value)
			    _wirtschaftsgutId = 0L;
			else
			    _wirtschaftsgutId = value.Id;
			// The event, if raised, is named "Wirtschaftsgut", not "WirtschaftsgutId", even though
			// both values may have changed.
			if (raisePropertyChanged)
			    OnPropertyChanged("Wirtschaftsgut");
        }

        /// <summary>
        /// Flag kept next to the WirtschaftsgutChange link. In this class only the
        /// WirtschaftsgutChangeId setter writes it, setting it to false.
        /// </summary>
        bool _wirtschaftsgutChangeLoaded;
        /// <summary>
        /// Gets or sets a value indicating whether the Vallalia.Rechnungswesen.AfaBuchungEStG WirtschaftsgutChange is loaded.
        /// </summary>
        [Browsable(false)]
        public bool WirtschaftsgutChangeLoaded
        {
            get { return this._wirtschaftsgutChangeLoaded; }
            // Writing it neither sets Changed nor raises an event.
            set { this._wirtschaftsgutChangeLoaded = value; }
        }

        /// <summary>
        /// Id side of the WirtschaftsgutChange link; 0 stands for no link.
        /// </summary>
        long _wirtschaftsgutChangeId;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG WirtschaftsgutChangeId.
        /// </summary>
        public virtual long WirtschaftsgutChangeId
        {
            get
            {
				// The loaded object's current Id takes precedence over the stored field.
				if (null != this.WirtschaftsgutChange)
				    return this.WirtschaftsgutChange.Id;
				else
				    return this._wirtschaftsgutChangeId;
            }
            set
            {
				// Compares with the field, not the getter, as in WirtschaftsgutId.
				if (this._wirtschaftsgutChangeId == value)
				    return;
				this._wirtschaftsgutChangeId = value;
				// Raised before Changed is set.
				OnPropertyChanged("WirtschaftsgutChangeId");
				this.Changed = true;
				// Drops a loaded object only when its Id differs from the new id; a matching
				// object stays.
				if (null != this._wirtschaftsgutChange && this._wirtschaftsgutChange.Id != value)
				{
				    // Goes through the property setter, which resets this id to 0 and raises
				    // "WirtschaftsgutChangeId" and "WirtschaftsgutChange" along the way.
				    this.WirtschaftsgutChange = null;
				    // Marks the link as not loaded after dropping the object.
				    this._wirtschaftsgutChangeLoaded = false;
				    // Restores the assigned id, which the clearing above set to 0.
				    this._wirtschaftsgutChangeId = value;
				    // Re-raised so the final event carries the restored id.
				    OnPropertyChanged("WirtschaftsgutChangeId");
				}
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected internal void SetWirtschaftsgutChange(WirtschaftsgutChanges value, bool raisePropertyChanged)
        {
			// Direct write without Changed, equality check or loaded-flag update.
			_wirtschaftsgutChange = value;
			// Null maps to id 0L; otherwise the id follows the object's Id.
			if (null == value)
			    _wirtschaftsgutChangeId = 0L;
			else
			    _wirtschaftsgutChangeId = value.Id;
			// Optional single event, named after the object property.
			if (raisePropertyChanged)
			    OnPropertyChanged("WirtschaftsgutChange");
        }

        /// <summary>
        /// Flag kept next to the UmbuchungId link. In this class only the UmbuchungIdId setter
        /// writes it, setting it to false.
        /// </summary>
        bool _umbuchungIdLoaded;
        /// <summary>
        /// Gets or sets a value indicating whether the Vallalia.Rechnungswesen.AfaBuchungEStG UmbuchungId is loaded.
        /// </summary>
        [Browsable(false)]
        public bool UmbuchungIdLoaded
        {
            get { return this._umbuchungIdLoaded; }
            // Plain accessor without Changed or event.
            set { this._umbuchungIdLoaded = value; }
        }

        /// <summary>
        /// Id side of the UmbuchungId link; 0 stands for no link.
        /// </summary>
        long _umbuchungIdId;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG UmbuchungIdId.
        /// </summary>
        public virtual long UmbuchungIdId
        {
            get
            {
				// Returns the linked record's current Id when one is held, otherwise the stored
				// field.
				if (null != this.UmbuchungId)
				    return this.UmbuchungId.Id;
				else
				    return this._umbuchungIdId;
            }
            set
            {
				// Compares with the field, so an unchanged stored id returns early even if the
				// held record's Id has moved on.
				if (this._umbuchungIdId == value)
				    return;
				this._umbuchungIdId = value;
				// Raised before Changed, as in the other id setters.
				OnPropertyChanged("UmbuchungIdId");
				this.Changed = true;
				// Drops the held record only when its Id differs from the new id.
				if (null != this._umbuchungId && this._umbuchungId.Id != value)
				{
				    // Goes through the UmbuchungId setter, which resets this id to 0 and raises
				    // "UmbuchungIdId" and "UmbuchungId".
				    this.UmbuchungId = null;
				    // Marks the link as not loaded.
				    this._umbuchungIdLoaded = false;
				    // Restores the id that the clearing reset to 0.
				    this._umbuchungIdId = value;
				    // Re-raised so listeners end with the assigned id.
				    OnPropertyChanged("UmbuchungIdId");
				}
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected internal void SetUmbuchungId(AfaBuchungEStG value, bool raisePropertyChanged)
        {
			// Direct write: no Changed, no equality check, and UmbuchungIdLoaded left as it is.
			_umbuchungId = value;
			// Null maps to id 0L; otherwise the id follows the linked record's Id.
			if (null == value)
			    _umbuchungIdId = 0L;
			else
			    _umbuchungIdId = value.Id;
			// Optional event, named "UmbuchungId".
			if (raisePropertyChanged)
			    OnPropertyChanged("UmbuchungId");
        }

        /// <summary>
        /// Flag kept next to the BilanzBuchung link. In this class only the BilanzBuchungId setter
        /// writes it, setting it to false.
        /// </summary>
        bool _bilanzBuchungLoaded;
        /// <summary>
        /// Gets or sets a value indicating whether the Vallalia.Rechnungswesen.AfaBuchungEStG BilanzBuchung is loaded.
        /// </summary>
        [Browsable(false)]
        public bool BilanzBuchungLoaded
        {
            get { return this._bilanzBuchungLoaded; }
            // Writing it neither sets Changed nor raises an event.
            set { this._bilanzBuchungLoaded = value; }
        }

        /// <summary>
        /// Id side of the BilanzBuchung link; 0 stands for no link.
        /// </summary>
        long _bilanzBuchungId;
        /// <summary>
        /// Gets or sets the Vallalia.Rechnungswesen.AfaBuchungEStG BilanzBuchungId.
        /// </summary>
        public virtual long BilanzBuchungId
        {
            get
            {
				// The loaded object's current Id wins over the stored field.
				if (null != this.BilanzBuchung)
				    return this.BilanzBuchung.Id;
				else
				    return this._bilanzBuchungId;
            }
            set
            {
				// Field comparison, as in the other id setters.
				if (this._bilanzBuchungId == value)
				    return;
				this._bilanzBuchungId = value;
				// Raised before Changed.
				OnPropertyChanged("BilanzBuchungId");
				this.Changed = true;
				// A loaded object that no longer matches the id is dropped; a matching one is
				// kept.
				if (null != this._bilanzBuchung && this._bilanzBuchung.Id != value)
				{
				    // Through the property setter, which sets the id to 0 and raises both link
				    // events before the restore below.
				    this.BilanzBuchung = null;
				    // Marks the link as not loaded.
				    this._bilanzBuchungLoaded = false;
				    // Restores the assigned id after the clearing set it to 0.
				    this._bilanzBuchungId = value;
				    // Re-raised so the last event reports the restored id.
				    OnPropertyChanged("BilanzBuchungId");
				}
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected internal void SetBilanzBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
        {
			// Direct write without Changed or an equality check.
			_bilanzBuchung = value;
			// Null maps to 0L; otherwise the id follows the object's Id.
			if (null == value)
			    _bilanzBuchungId = 0L;
			else
			    _bilanzBuchungId = value.Id;
			// Optional event named "BilanzBuchung".
			if (raisePropertyChanged)
			    OnPropertyChanged("BilanzBuchung");
        }
    
        /// <summary>
        /// Checks AfaBuchungEStG object equality.
        /// </summary>
        public static bool BaseObjectEquals(AfaBuchungEStG x, AfaBuchungEStG y)
        {
			// Uses the full comparison with no ignore predicate, so every listed property takes
			// part.
			return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Checks AfaBuchungEStG object equality.
        /// </summary>
        public static bool BaseObjectEquals(AfaBuchungEStG x, AfaBuchungEStG y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
			// The same instance, or two nulls, count as equal before any property is read.
			if (object.ReferenceEquals(x, y))
			    return true;
			// Exactly one null means not equal.
			if (null == x || null == y)
			    return false;
			// Each property is compared in declaration order, and the first mismatch drops to
			// return false; the predicate is asked once for each property reached and skips the
			// ones it accepts. Links are compared through their Id properties, so two records
			// pointing at different objects with the same Id match, and so do a loaded and an
			// unloaded link with equal ids. Decimals match by value (2.5 equals 2.50).
			// Buchungstext null and "" differ. The records' own Id, the loaded flags and Changed
			// are not compared.
			if ((null != ignoreProperty && ignoreProperty("Buchungsdatum")) || x.Buchungsdatum == y.Buchungsdatum)
			    if ((null != ignoreProperty && ignoreProperty("AfaBuchungsart")) || x.AfaBuchungsart == y.AfaBuchungsart)
			        if ((null != ignoreProperty && ignoreProperty("AHKUrspruenglich")) || x.AHKUrspruenglich == y.AHKUrspruenglich)
			            if ((null != ignoreProperty && ignoreProperty("AHK")) || x.AHK == y.AHK)
			                if ((null != ignoreProperty && ignoreProperty("RestbuchwertBeginnWj")) || x.RestbuchwertBeginnWj == y.RestbuchwertBeginnWj)
			                    if ((null != ignoreProperty && ignoreProperty("Zugang")) || x.Zugang == y.Zugang)
			                        if ((null != ignoreProperty && ignoreProperty("Abgang")) || x.Abgang == y.Abgang)
			                            if ((null != ignoreProperty && ignoreProperty("AfaLaufend")) || x.AfaLaufend == y.AfaLaufend)
			                                if ((null != ignoreProperty && ignoreProperty("AfaKum")) || x.AfaKum == y.AfaKum)
			                                    if ((null != ignoreProperty && ignoreProperty("AHKAbzugsbetrag")) || x.AHKAbzugsbetrag == y.AHKAbzugsbetrag)
			                                        if ((null != ignoreProperty && ignoreProperty("AHKAlternativ")) || x.AHKAlternativ == y.AHKAlternativ)
			                                            if ((null != ignoreProperty && ignoreProperty("ZuschreibungenWj")) || x.ZuschreibungenWj == y.ZuschreibungenWj)
			                                                if ((null != ignoreProperty && ignoreProperty("AfaAbgaengeWj")) || x.AfaAbgaengeWj == y.AfaAbgaengeWj)
			                                                    if ((null != ignoreProperty && ignoreProperty("RestbuchwertEndeW")) || x.RestbuchwertEndeW == y.RestbuchwertEndeW)
			                                                        if ((null != ignoreProperty && ignoreProperty("MonateRestnutzung")) || x.MonateRestnutzung == y.MonateRestnutzung)
			                                                            if ((null != ignoreProperty && ignoreProperty("AendBetriebsprueferAHK")) || x.AendBetriebsprueferAHK == y.AendBetriebsprueferAHK)
			                                                                if ((null != ignoreProperty && ignoreProperty("AendBetriebsprueferRN")) || x.AendBetriebsprueferRN == y.AendBetriebsprueferRN)
			                                                                    if ((null != ignoreProperty && ignoreProperty("SonderafaGesamt")) || x.SonderafaGesamt == y.SonderafaGesamt)
			                                                                        if ((null != ignoreProperty && ignoreProperty("SonderafaGebucht")) || x.SonderafaGebucht == y.SonderafaGebucht)
			                                                                            if ((null != ignoreProperty && ignoreProperty("SonderafaRest")) || x.SonderafaRest == y.SonderafaRest)
			                                                                                if ((null != ignoreProperty && ignoreProperty("SonderafaStichtag")) || x.SonderafaStichtag == y.SonderafaStichtag)
			                                                                                    if ((null != ignoreProperty && ignoreProperty("SonderAfaZuschreibung")) || x.SonderAfaZuschreibung == y.SonderAfaZuschreibung)
			                                                                                        if ((null != ignoreProperty && ignoreProperty("SonderAfaBMG")) || x.SonderAfaBMG == y.SonderAfaBMG)
			                                                                                            if ((null != ignoreProperty && ignoreProperty("Umbuchung")) || x.Umbuchung == y.Umbuchung)
			                                                                                                if ((null != ignoreProperty && ignoreProperty("AfaBeginnWj")) || x.AfaBeginnWj == y.AfaBeginnWj)
			                                                                                                    if ((null != ignoreProperty && ignoreProperty("AfaEndeWj")) || x.AfaEndeWj == y.AfaEndeWj)
			                                                                                                        if ((null != ignoreProperty && ignoreProperty("Erfassungsnummer")) || x.Erfassungsnummer == y.Erfassungsnummer)
			                                                                                                            if ((null != ignoreProperty && ignoreProperty("ZeitraumNummer")) || x.ZeitraumNummer == y.ZeitraumNummer)
			                                                                                                                if ((null != ignoreProperty && ignoreProperty("WirtschaftsgutId")) || x.WirtschaftsgutId == y.WirtschaftsgutId)
			                                                                                                                    if ((null != ignoreProperty && ignoreProperty("IAB")) || x.IAB == y.IAB)
			                                                                                                                        if ((null != ignoreProperty && ignoreProperty("IABGrundRGM")) || x.IABGrundRGM == y.IABGrundRGM)
			                                                                                                                            if ((null != ignoreProperty && ignoreProperty("IABBetragRGM")) || x.IABBetragRGM == y.IABBetragRGM)
			                                                                                                                                if ((null != ignoreProperty && ignoreProperty("AnzahlKorrektur")) || x.AnzahlKorrektur == y.AnzahlKorrektur)
			                                                                                                                                    if ((null != ignoreProperty && ignoreProperty("Abschreibungsart")) || x.Abschreibungsart == y.Abschreibungsart)
			                                                                                                                                        if ((null != ignoreProperty && ignoreProperty("DegAbschreibungsSatz")) || x.DegAbschreibungsSatz == y.DegAbschreibungsSatz)
			                                                                                                                                            if ((null != ignoreProperty && ignoreProperty("Buchungsherkunft")) || x.Buchungsherkunft == y.Buchungsherkunft)
			                                                                                                                                                if ((null != ignoreProperty && ignoreProperty("ZeitraumEst")) || x.ZeitraumEst == y.ZeitraumEst)
			                                                                                                                                                    if ((null != ignoreProperty && ignoreProperty("AbgangRestbuchwert")) || x.AbgangRestbuchwert == y.AbgangRestbuchwert)
			                                                                                                                                                        if ((null != ignoreProperty && ignoreProperty("Buchungstext")) || x.Buchungstext == y.Buchungstext)
			                                                                                                                                                            if ((null != ignoreProperty && ignoreProperty("BuchwertAktuell")) || x.BuchwertAktuell == y.BuchwertAktuell)
			                                                                                                                                                                if ((null != ignoreProperty && ignoreProperty("TeilwertAktMonat")) || x.TeilwertAktMonat == y.TeilwertAktMonat)
			                                                                                                                                                                    if ((null != ignoreProperty && ignoreProperty("Jahresleistung")) || x.Jahresleistung == y.Jahresleistung)
			                                                                                                                                                                        if ((null != ignoreProperty && ignoreProperty("Gesamtleistung")) || x.Gesamtleistung == y.Gesamtleistung)
			                                                                                                                                                                            if ((null != ignoreProperty && ignoreProperty("Restleistung")) || x.Restleistung == y.Restleistung)
			                                                                                                                                                                                if ((null != ignoreProperty && ignoreProperty("SAfaLfd")) || x.SAfaLfd == y.SAfaLfd)
			                                                                                                                                                                                    if ((null != ignoreProperty && ignoreProperty("SAfaKum")) || x.SAfaKum == y.SAfaKum)
			                                                                                                                                                                                        if ((null != ignoreProperty && ignoreProperty("KorrekturBilMoG")) || x.KorrekturBilMoG == y.KorrekturBilMoG)
			                                                                                                                                                                                            if ((null != ignoreProperty && ignoreProperty("AusserPlanAfA")) || x.AusserPlanAfA == y.AusserPlanAfA)
			                                                                                                                                                                                                if ((null != ignoreProperty && ignoreProperty("AufwandErtrag")) || x.AufwandErtrag == y.AufwandErtrag)
			                                                                                                                                                                                                    if ((null != ignoreProperty && ignoreProperty("AfaGebucht")) || x.AfaGebucht == y.AfaGebucht)
			                                                                                                                                                                                                        if ((null != ignoreProperty && ignoreProperty("WirtschaftsgutChangeId")) || x.WirtschaftsgutChangeId == y.WirtschaftsgutChangeId)
			                                                                                                                                                                                                            if ((null != ignoreProperty && ignoreProperty("UmbuchungIdId")) || x.UmbuchungIdId == y.UmbuchungIdId)
			                                                                                                                                                                                                                if ((null != ignoreProperty && ignoreProperty("BilanzBuchungId")) || x.BilanzBuchungId == y.BilanzBuchungId)
			                                                                                                                                                                                                                    if ((null != ignoreProperty && ignoreProperty("GrundAhkAbzug")) || x.GrundAhkAbzug == y.GrundAhkAbzug)
			                                                                                                                                                                                                                        return (null != ignoreProperty && ignoreProperty("AfaKumUmbuchung")) || x.AfaKumUmbuchung == y.AfaKumUmbuchung;
			// Reached as soon as any compared property differs.
			return false;
        }
    }
}
