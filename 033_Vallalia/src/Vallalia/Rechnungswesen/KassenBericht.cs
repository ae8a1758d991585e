/*
 * Holds one cash-report record: references to a Mandant, a Sachkonto, a Wirtschaftsjahr and an
 * optional DokBase, plus a number, date, page, an Endgueltig flag, a KorrekturCount and fifteen
 * short values named Schein and Muenze. Each property setter ignores an unchanged value; otherwise
 * it stores the value, sets the base class's Changed flag and raises a property-changed event.
 * Each reference is mirrored by a long Id. The reference setter keeps that Id in step, and the Id
 * getter prefers the loaded object's Id over the stored one. Set* methods attach a reference
 * without marking the record changed, and BaseObjectEquals compares two records property by
 * property, matching references by Id.
 */
using System;
using Vallalia.Interfaces;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Serializable lets the runtime serializer write every field, including the Loaded flags and
	/// each non-null referenced object, whose types must be serializable too for that to succeed.
	/// </summary>
	[Serializable()]
    public class KassenBericht : BaseObject
    {
        /// <summary>
        /// Kept outside the change tracking used by the other properties. Its setter raises an
        /// event but never sets Changed, and neither CopyKassenbestand nor BaseObjectEquals reads
        /// it.
        /// </summary>
        private int korrekturCount;

        public int KorrekturCount
        {
            get { return this.korrekturCount; }
            set
            {
                // Writing the same count twice raises only one event, because an equal value
                // returns before the event.
                if (this.korrekturCount != value)
                {
                    this.korrekturCount = value;
                    OnPropertyChanged("KorrekturCount");                    
                }
            }
        }

        /// <summary>
        /// Copies the fifteen Schein and Muenze values from source through the public setters. Each
        /// value that differs raises its own event and sets Changed; equal values cause nothing.
        /// References, Nummer, Datum, Endgueltig, Seite and KorrekturCount stay as they were. A
        /// null source throws NullReferenceException at the first read. Example: if only Schein50
        /// differs (3 here, 5 in source), one Schein50 event fires and Changed becomes true.
        /// </summary>
        public void CopyKassenbestand(KassenBericht source)
        {
            this.Schein500 = source.Schein500;
            this.Schein200 = source.Schein200;
            this.Schein100 = source.Schein100;
            this.Schein50 = source.Schein50;
            this.Schein20 = source.Schein20;
            this.Schein10 = source.Schein10;
            this.Schein5 = source.Schein5;
            this.Muenze2 = source.Muenze2;
            this.Muenze1 = source.Muenze1;
            this.Muenze50 = source.Muenze50;
            this.Muenze20 = source.Muenze20;
            this.Muenze10 = source.Muenze10;
            this.Muenze05 = source.Muenze05;
            this.Muenze02 = source.Muenze02;
            this.Muenze01 = source.Muenze01;
        }


        /// <summary>
        /// The four reference fields hold loaded objects. Each has a matching long Id field below,
        /// which keeps its value while the object itself is not loaded.
        /// </summary>
        private DrariRia.Mandant _mandant;
        private Vallalia.Rechnungswesen.Sachkonto _konto;
        private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
        /// <summary>
        /// Nummer, Seite and the fifteen Schein and Muenze fields are short, so each holds only
        /// -32768 to 32767, and an int result needs an explicit cast before it can be assigned.
        /// </summary>
        private short _nummer;
        /// <summary>
        /// Stays DateTime.MinValue after the empty constructor until Datum is set.
        /// </summary>
        private DateTime _datum;
        private short _schein500;
        private short _schein200;
        private short _schein100;
        private short _schein50;
        private short _schein20;
        private short _schein10;
        private short _schein5;
        private short _muenze2;
        private short _muenze1;
        private short _muenze50;
        private short _muenze20;
        private short _muenze10;
        private short _muenze05;
        private short _muenze02;
        private short _muenze01;
        private bool _endgueltig;
        private short _seite;
        private Vallalia.Kanzlei.DokBase _dokument;
        /// <summary>
        /// Each Loaded flag pairs with the Id field after it. Only its own property and the
        /// matching Id setter write it; the Id setter clears it when the loaded object no longer
        /// matches the new Id. Reference setters and Set* methods leave it untouched.
        /// </summary>
        private bool _mandantLoaded;
        private long _mandantId;
        private bool _kontoLoaded;
        private long _kontoId;
        private bool _wirtschaftsjahrLoaded;
        private long _wirtschaftsjahrId;
        private bool _dokumentLoaded;
        private long _dokumentId;
        
        /// <summary>
        /// Leaves every field at its default: references null, Ids 0, flags false, counts 0 and
        /// Datum DateTime.MinValue.
        /// </summary>
        public KassenBericht()
        {
        }

        /// <summary>
        /// Gets or sets the Mandant.
        /// </summary>
        [Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant
        {
            get { return this._mandant; }
            set
            {
                if (this._mandant != value)
                {
                    // The field is assigned before the Id is synced. When the MandantId setter
                    // then runs, _mandant already holds value with the same Id, so the setter's
                    // branch that drops a mismatched Mandant is skipped.
                    this._mandant = value;
                    Changed = true;
                    // Goes through the MandantId setter rather than the field, so a MandantId
                    // event and Changed follow as well. A null value stores Id 0.
                    this.MandantId = value != null ? value.Id : 0;
					// Raised last, after MandantId is updated, so a handler reading both sees them
					// in step.
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Konto.
        /// </summary>
        [Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto Konto
        {
            get { return this._konto; }
            set
            {
                if (this._konto != value)
                {
                    // Same order as Mandant: store the object first, then sync KontoId through its
                    // setter, so the new Konto is not dropped as a mismatch.
                    this._konto = value;
                    Changed = true;
                    this.KontoId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Wirtschaftsjahr.
        /// </summary>
        [Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
        {
            get { return this._wirtschaftsjahr; }
            set
            {
                if (this._wirtschaftsjahr != value)
                {
                    // Same sequence as Mandant: the object is stored before WirtschaftsjahrId is
                    // synced, and null maps to Id 0.
                    this._wirtschaftsjahr = value;
                    Changed = true;
                    this.WirtschaftsjahrId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Nummer.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Nummer
        {
            get { return this._nummer; }
            set
            {
                // The scalar setters below follow this pattern. They skip equal values, store, set
                // Changed, then raise the event with the property's own name, which must match the
                // property for data binding to refresh it.
                if (this._nummer != value)
                {
                    this._nummer = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Datum.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Datum
        {
            get { return this._datum; }
            set
            {
                // DateTime inequality compares ticks only, so a value differing only in Kind
                // counts as unchanged and is not stored.
                if (this._datum != value)
                {
                    this._datum = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Schein500.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Schein500
        {
            get { return this._schein500; }
            set
            {
                // Negative values pass through unchecked, since this setter tests only for
                // inequality.
                if (this._schein500 != value)
                {
                    this._schein500 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Schein500"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Schein200.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Schein200
        {
            get { return this._schein200; }
            set
            {
                if (this._schein200 != value)
                {
                    this._schein200 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Schein200"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Schein100.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Schein100
        {
            get { return this._schein100; }
            set
            {
                if (this._schein100 != value)
                {
                    this._schein100 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Schein100"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Schein50.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Schein50
        {
            get { return this._schein50; }
            set
            {
                if (this._schein50 != value)
                {
                    this._schein50 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Schein50"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Schein20.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Schein20
        {
            get { return this._schein20; }
            set
            {
                if (this._schein20 != value)
                {
                    this._schein20 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Schein20"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Schein10.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Schein10
        {
            get { return this._schein10; }
            set
            {
                if (this._schein10 != value)
                {
                    this._schein10 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Schein10"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Schein5.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Schein5
        {
            get { return this._schein5; }
            set
            {
                if (this._schein5 != value)
                {
                    this._schein5 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Schein5"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Muenze2.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Muenze2
        {
            get { return this._muenze2; }
            set
            {
                if (this._muenze2 != value)
                {
                    this._muenze2 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Muenze2"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Muenze1.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Muenze1
        {
            get { return this._muenze1; }
            set
            {
                if (this._muenze1 != value)
                {
                    this._muenze1 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Muenze1"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Muenze50.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Muenze50
        {
            get { return this._muenze50; }
            set
            {
                if (this._muenze50 != value)
                {
                    this._muenze50 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Muenze50"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Muenze20.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Muenze20
        {
            get { return this._muenze20; }
            set
            {
                if (this._muenze20 != value)
                {
                    this._muenze20 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Muenze20"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Muenze10.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Muenze10
        {
            get { return this._muenze10; }
            set
            {
                if (this._muenze10 != value)
                {
                    this._muenze10 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Muenze10"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Muenze05.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Muenze05
        {
            get { return this._muenze05; }
            set
            {
                if (this._muenze05 != value)
                {
                    this._muenze05 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Muenze05"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Muenze02.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Muenze02
        {
            get { return this._muenze02; }
            set
            {
                if (this._muenze02 != value)
                {
                    this._muenze02 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Muenze02"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Muenze01.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Muenze01
        {
            get { return this._muenze01; }
            set
            {
                if (this._muenze01 != value)
                {
                    this._muenze01 = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Muenze01"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Endgueltig.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Endgueltig
        {
            get { return this._endgueltig; }
            set
            {
                // JaNeinConverter is attached as the TypeConverter, so components that consult
                // TypeDescriptor convert through it; the field itself stays a plain bool.
                if (this._endgueltig != value)
                {
                    this._endgueltig = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Endgueltig"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Seite.
        /// </summary>
        [DisplayFormat("0.")]
		public virtual short Seite
        {
            get { return this._seite; }
            set
            {
                if (this._seite != value)
                {
                    this._seite = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Seite"));
				}
			}
		}

        /// <summary>
        /// Gets or sets the Dokument.
        /// </summary>
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[FullDisplayName("Kassenbericht")]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase Dokument
        {
            get { return this._dokument; }
            set
            {
                if (this._dokument != value)
                {
                    // Unlike the other three references, Dokument is not marked Required and its
                    // delete attribute points the other way. Clearing it writes DokumentId 0
                    // through the setter, like the others.
                    this._dokument = value;
                    Changed = true;
                    this.DokumentId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}

        /// <summary>
        /// Indicates whether or not property Mandant is loaded.
        /// </summary>
        [Browsable(false)]
		public bool MandantLoaded
        {
            // Plain accessor: writing it neither sets Changed nor raises an event, and
            // Browsable(false) hides it from property grids.
            get { return this._mandantLoaded; }
            set { this._mandantLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the MandantId.
        /// </summary>
        public virtual long MandantId
        {
            // Prefers the loaded Mandant's Id over _mandantId, so the stored Id is returned only
            // while no Mandant is loaded.
            get { return Mandant != null ? Mandant.Id : _mandantId; }
            set 
            {
                // Compares against the stored field, not the getter. Assigning the Id already held
                // in _mandantId is ignored even if a loaded Mandant carries another Id.
                if (_mandantId != value)
                {
					this._mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;
					// A loaded Mandant that no longer matches is dropped. Assigning null through
					// the Mandant setter re-enters this setter with 0, which zeroes _mandantId, so
					// the field is restored afterwards. Example: Mandant with Id 5 loaded,
					// MandantId = 7. _mandantId becomes 7 with an event; Mandant = null sets it to
					// 0 with MandantId and Mandant events; then _mandantLoaded becomes false,
					// _mandantId 7, and a third MandantId event fires.
					if (_mandant != null && _mandant.Id != value)
                    {
						this.Mandant = null;
						_mandantLoaded = false;
						this._mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
        }

        /// <summary>
        /// Attaches or detaches the Mandant without the public setter. Changed is not set, no
        /// MandantId event fires and MandantLoaded is left alone. There is no equality check, so
        /// with raisePropertyChanged true a Mandant event fires even for the same object. A null
        /// value stores Id 0.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            this._mandant = value;
            if (value == null)
            {
                this._mandantId = 0;
            }
            else
            {
                this._mandantId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
        }

        /// <summary>
        /// Indicates whether or not property Konto is loaded.
        /// </summary>
        [Browsable(false)]
		public bool KontoLoaded
        {
            // Like MandantLoaded, a bare flag with no event and no Changed.
            get { return this._kontoLoaded; }
            set { this._kontoLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the KontoId.
        /// </summary>
        public virtual long KontoId
        {
            // Returns the loaded Konto's Id when present, else the stored _kontoId.
            get { return Konto != null ? Konto.Id : _kontoId; }
            set 
            {
                if (_kontoId != value)
                {
					this._kontoId = value;
					OnPropertyChanged("KontoId");
					Changed = true;
					// Same drop-and-restore as MandantId: Konto = null re-enters this setter with
					// 0, so _kontoId is written back afterwards and KontoId raises its event up to
					// three times.
					if (_konto != null && _konto.Id != value)
                    {
						this.Konto = null;
						_kontoLoaded = false;
						this._kontoId = value;
						OnPropertyChanged("KontoId");
					}
				}
			}
        }

        protected internal void SetKonto(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            // Writes the field and _kontoId directly, so Changed and KontoLoaded keep their
            // previous values.
            this._konto = value;
            if (value == null)
            {
                this._kontoId = 0;
            }
            else
            {
                this._kontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Konto");
            }
        }

        /// <summary>
        /// Indicates whether or not property Wirtschaftsjahr is loaded.
        /// </summary>
        [Browsable(false)]
		public bool WirtschaftsjahrLoaded
        {
            // Set by callers and cleared by the WirtschaftsjahrId setter; nothing in this class
            // sets it to true.
            get { return this._wirtschaftsjahrLoaded; }
            set { this._wirtschaftsjahrLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the WirtschaftsjahrId.
        /// </summary>
        public virtual long WirtschaftsjahrId
        {
            get { return Wirtschaftsjahr != null ? Wirtschaftsjahr.Id : _wirtschaftsjahrId; }
            set 
            {
                // Any change to the stored Id sets Changed, even when the loaded Wirtschaftsjahr
                // already carries that Id and no object is dropped.
                if (_wirtschaftsjahrId != value)
                {
					this._wirtschaftsjahrId = value;
					OnPropertyChanged("WirtschaftsjahrId");
					Changed = true;
					// Setting Wirtschaftsjahr to null re-enters this setter with 0, which is why
					// the requested Id is assigned again afterwards.
					if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
                    {
						this.Wirtschaftsjahr = null;
						_wirtschaftsjahrLoaded = false;
						this._wirtschaftsjahrId = value;
						OnPropertyChanged("WirtschaftsjahrId");
					}
				}
			}
        }

        protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
        {
            // Raises only a Wirtschaftsjahr event when asked, never a WirtschaftsjahrId event,
            // though the stored Id may change.
            this._wirtschaftsjahr = value;
            if (value == null)
            {
                this._wirtschaftsjahrId = 0;
            }
            else
            {
                this._wirtschaftsjahrId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Wirtschaftsjahr");
            }
        }

        /// <summary>
        /// Indicates whether or not property Dokument is loaded.
        /// </summary>
        [Browsable(false)]
		public bool DokumentLoaded
        {
            get { return this._dokumentLoaded; }
            set { this._dokumentLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the DokumentId.
        /// </summary>
        public virtual long DokumentId
        {
            get { return Dokument != null ? Dokument.Id : _dokumentId; }
            set 
            {
                // DokumentId 0 is a valid setting here. It drops any loaded Dokument whose Id is
                // not 0 and leaves DokumentLoaded false.
                if (_dokumentId != value)
                {
					this._dokumentId = value;
					OnPropertyChanged("DokumentId");
					Changed = true;
					// Same restore as the other Id setters: Dokument = null zeroes _dokumentId
					// through this setter before the requested value is written back.
					if (_dokument != null && _dokument.Id != value)
                    {
						this.Dokument = null;
						_dokumentLoaded = false;
						this._dokumentId = value;
						OnPropertyChanged("DokumentId");
					}
				}
			}
        }

        protected internal void SetDokument(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
        {
            // Null is an ordinary case for the optional document and leaves DokumentId 0.
            this._dokument = value;
            if (value == null)
            {
                this._dokumentId = 0;
            }
            else
            {
                this._dokumentId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Dokument");
            }
        }

        #region Static methods
        
        /// <summary>
        /// Shorthand for the full comparison with treatNullAndEmptyArrayAsEqual true and no ignore
        /// predicate, so all 23 compared properties must match.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Rechnungswesen.KassenBericht x, Vallalia.Rechnungswesen.KassenBericht y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Two references to the same instance, or two nulls, are equal; exactly one null is not.
        /// Otherwise 23 properties are tested in a fixed order, and the first mismatch returns
        /// false without asking the predicate about later names. References are compared through
        /// their Id getters, so a loaded object and a bare stored Id of the same value match.
        /// KorrekturCount and the Loaded flags are never compared.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Rechnungswesen.KassenBericht x, Vallalia.Rechnungswesen.KassenBericht y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            
            // ignoreProperty receives the property name as a string, and returning true skips that
            // comparison. Example: a predicate returning true for "Seite" makes two records that
            // differ only in Seite equal.
            if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
            {
                if ((ignoreProperty != null && ignoreProperty("KontoId")) || x.KontoId == y.KontoId)
                {
                    if ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || x.WirtschaftsjahrId == y.WirtschaftsjahrId)
                    {
                        if ((ignoreProperty != null && ignoreProperty("Nummer")) || x.Nummer == y.Nummer)
                        {
                            // Uses DateTime equality, which compares ticks and ignores Kind.
                            if ((ignoreProperty != null && ignoreProperty("Datum")) || x.Datum == y.Datum)
                            {
                                if ((ignoreProperty != null && ignoreProperty("Schein500")) || x.Schein500 == y.Schein500)
                                {
                                    if ((ignoreProperty != null && ignoreProperty("Schein200")) || x.Schein200 == y.Schein200)
                                    {
                                        if ((ignoreProperty != null && ignoreProperty("Schein100")) || x.Schein100 == y.Schein100)
                                        {
                                            if ((ignoreProperty != null && ignoreProperty("Schein50")) || x.Schein50 == y.Schein50)
                                            {
                                                if ((ignoreProperty != null && ignoreProperty("Schein20")) || x.Schein20 == y.Schein20)
                                                {
                                                    if ((ignoreProperty != null && ignoreProperty("Schein10")) || x.Schein10 == y.Schein10)
                                                    {
                                                        if ((ignoreProperty != null && ignoreProperty("Schein5")) || x.Schein5 == y.Schein5)
                                                        {
                                                            if ((ignoreProperty != null && ignoreProperty("Muenze2")) || x.Muenze2 == y.Muenze2)
                                                            {
                                                                if ((ignoreProperty != null && ignoreProperty("Muenze1")) || x.Muenze1 == y.Muenze1)
                                                                {
                                                                    if ((ignoreProperty != null && ignoreProperty("Muenze50")) || x.Muenze50 == y.Muenze50)
                                                                    {
                                                                        if ((ignoreProperty != null && ignoreProperty("Muenze20")) || x.Muenze20 == y.Muenze20)
                                                                        {
                                                                            if ((ignoreProperty != null && ignoreProperty("Muenze10")) || x.Muenze10 == y.Muenze10)
                                                                            {
                                                                                if ((ignoreProperty != null && ignoreProperty("Muenze05")) || x.Muenze05 == y.Muenze05)
                                                                                {
                                                                                    if ((ignoreProperty != null && ignoreProperty("Muenze02")) || x.Muenze02 == y.Muenze02)
                                                                                    {
                                                                                        if ((ignoreProperty != null && ignoreProperty("Muenze01")) || x.Muenze01 == y.Muenze01)
                                                                                        {
                                                                                            if ((ignoreProperty != null && ignoreProperty("Endgueltig")) || x.Endgueltig == y.Endgueltig)
                                                                                            {
                                                                                                if ((ignoreProperty != null && ignoreProperty("Seite")) || x.Seite == y.Seite)
                                                                                                {
                                                                                                    // When neither record has a document, both
                                                                                                    // DokumentIds are 0 and count as equal.
                                                                                                    if ((ignoreProperty != null && ignoreProperty("DokumentId")) || x.DokumentId == y.DokumentId)
                                                                                                    {
                                                                                                        return true;
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached as soon as any unignored property in the chain differs.
            return false;
        }

        #endregion
    }
}
