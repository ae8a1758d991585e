/*
 * Holds an OSS special-report record tied to a Mandant and a Buchung: date, net turnover, rate,
 * tax and discount amounts for destination and origin country, turnover kind, correction status, a
 * reported flag and a counter. Each data setter returns early on an equal value, else stores it,
 * sets Changed and raises PropertyChanged. Each of the five object references is paired with an
 * Int64 Id and a Loaded flag; assigning the object rewrites the Id, and assigning a differing Id
 * drops the loaded object. Set* methods attach a loaded object without setting Changed, and
 * BaseObjectEquals compares records field by field, references by Id.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen;

[Serializable]
public class BuchungSondermeldungOSS : BaseObject
{
    /// <summary>
    /// Leaves every field at its default: references null, Ids and amounts 0, Loaded flags false,
    /// Datum DateTime.MinValue, enums at their zero value and NiederlWarenl null.
    /// </summary>
    public BuchungSondermeldungOSS() { }

    #region Properties

    #region begin ComponentModel
    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    #endregion end ComponentModel
    [DefaultValue(null)]
    public virtual Mandant Mandant
    {
        get { return _mandant; }
        // Compares by reference, so assigning another instance that carries the same Id still
        // counts as a change, sets Changed and raises the Mandant event.
        set
        {
            if (!ReferenceEquals(_mandant, value))
            {
                // _mandant must be stored before MandantId is written: the MandantId setter then
                // finds the new object's Id equal to the value and keeps the object; with the old
                // object still attached and a different Id, it would null the reference that was
                // just assigned.
                _mandant = value;

                Changed = true;

                // Null maps to Id 0; if _mandantId already holds the new Id, the MandantId setter
                // returns early and raises no MandantId event.
                MandantId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
            }
        }
    }

    #region begin ComponentModel
    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    #endregion end ComponentModel
    [DefaultValue(null)]
    public virtual BuchungBilanzBase Buchung
    {
        get
        {
            #region Getter
            return _buchung;
            #endregion
        }
        set
        {
            // Same pattern as Mandant: reference comparison, and _buchung is stored before
            // BuchungId so the Id setter keeps the new object instead of clearing it.
            if (!ReferenceEquals(_buchung, value))
            {
                _buchung = value;

                Changed = true;

                BuchungId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Buchung"));
            }
        }
    }

    #region begin ComponentModel
    /// <summary>
    /// The display format has no time part, so any time of day stored in this value is not shown.
    /// </summary>
    [Required(true)]
    [TypeConverter(typeof(DateConverter))]
    [DisplayFormat("dd.MM.yyyy")]
    #endregion end ComponentModel
    public virtual DateTime Datum
    {
        get
        {
            #region Getter
            return _datum;
            #endregion
        }
        set
        {
            // DateTime inequality compares ticks only, so a value that differs just in Kind counts
            // as equal and is not stored.
            if (_datum != value)
            {
                _datum = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
            }
        }
    }

    #region begin ComponentModel
    [DisplayFormat("0.00")]
    #endregion end ComponentModel
    public virtual decimal UmsatzNetto
    {
        get
        {
            #region Getter
            return _umsatzNetto;
            #endregion
        }
        set
        {
            // Equals on decimals compares the numeric value, so replacing 1.5 with 1.50 raises no
            // event and keeps the stored scale.
            if (!Equals(_umsatzNetto, value))
            {
                _umsatzNetto = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("UmsatzNetto"));
            }
        }
    }

    public virtual SonderMeldungOSSFor FuerLand
    {
        get
        {
            #region Getter
            return _fuerLand;
            #endregion
        }
        set
        {
            if (!Equals(_fuerLand, value))
            {
                _fuerLand = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("FuerLand"));
            }
        }
    }

    [DefaultValue(null)]
    public virtual Land Bestimmungsland
    {
        get
        {
            #region Getter
            return _bestimmungsland;
            #endregion
        }
        set
        {
            // Optional reference with no Required attribute, synchronised with BestimmungslandId
            // the same way as Mandant; null sets the Id to 0.
            if (!ReferenceEquals(_bestimmungsland, value))
            {
                _bestimmungsland = value;

                Changed = true;

                BestimmungslandId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Bestimmungsland"));
            }
        }
    }

    #region begin ComponentModel
    [DisplayFormat("0.")]
    #endregion end ComponentModel
    public virtual decimal BestimmungslandSteuersatz
    {
        get
        {
            #region Getter
            return _bestimmungslandSteuersatz;
            #endregion
        }
        set
        {
            if (!Equals(_bestimmungslandSteuersatz, value))
            {
                _bestimmungslandSteuersatz = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("BestimmungslandSteuersatz"));
            }
        }
    }

    #region begin ComponentModel
    [DisplayFormat("0.00")]
    #endregion end ComponentModel
    public virtual decimal BestimmungslandSteuerbetrag
    {
        get
        {
            #region Getter
            return _bestimmungslandSteuerbetrag;
            #endregion
        }
        set
        {
            if (!Equals(_bestimmungslandSteuerbetrag, value))
            {
                _bestimmungslandSteuerbetrag = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("BestimmungslandSteuerbetrag"));
            }
        }
    }

    #region begin ComponentModel
    [DisplayFormat("0.00")]
    #endregion end ComponentModel
    public virtual decimal BestimmungslandSkontobetrag
    {
        get
        {
            #region Getter
            return _bestimmungslandSkontobetrag;
            #endregion
        }
        set
        {
            if (!Equals(_bestimmungslandSkontobetrag, value))
            {
                _bestimmungslandSkontobetrag = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("BestimmungslandSkontobetrag"));
            }
        }
    }

    #region begin ComponentModel
    [DisplayFormat("0.00")]
    #endregion end ComponentModel
    public virtual decimal BestimmungslandSkontosteuerbetrag
    {
        get
        {
            #region Getter
            return _bestimmungslandSkontosteuerbetrag;
            #endregion
        }
        set
        {
            if (!Equals(_bestimmungslandSkontosteuerbetrag, value))
            {
                _bestimmungslandSkontosteuerbetrag = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("BestimmungslandSkontosteuerbetrag"));
            }
        }
    }

    [DefaultValue(null)]
    public virtual Land Ursprungsland
    {
        get
        {
            #region Getter
            return _ursprungsland;
            #endregion
        }
        set
        {
            // Handled like Bestimmungsland; nothing links the two references, so origin and
            // destination may hold the same Land instance.
            if (!ReferenceEquals(_ursprungsland, value))
            {
                _ursprungsland = value;

                Changed = true;

                UrsprungslandId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Ursprungsland"));
            }
        }
    }

    #region begin ComponentModel
    [DisplayFormat("0.")]
    #endregion end ComponentModel
    public virtual decimal UrsprungslandSteuersatz
    {
        get
        {
            #region Getter
            return _ursprungslandSteuersatz;
            #endregion
        }
        set
        {
            if (!Equals(_ursprungslandSteuersatz, value))
            {
                _ursprungslandSteuersatz = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("UrsprungslandSteuersatz"));
            }
        }
    }

    #region begin ComponentModel
    [DisplayFormat("0.00")]
    #endregion end ComponentModel
    public virtual decimal UrsprungslandSteuerbetrag
    {
        get
        {
            #region Getter
            return _ursprungslandSteuerbetrag;
            #endregion
        }
        set
        {
            if (!Equals(_ursprungslandSteuerbetrag, value))
            {
                _ursprungslandSteuerbetrag = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("UrsprungslandSteuerbetrag"));
            }
        }
    }

    #region begin ComponentModel
    [DisplayFormat("0.00")]
    #endregion end ComponentModel
    public virtual decimal UrsprungslandSkontobetrag
    {
        get
        {
            #region Getter
            return _ursprungslandSkontobetrag;
            #endregion
        }
        set
        {
            if (!Equals(_ursprungslandSkontobetrag, value))
            {
                _ursprungslandSkontobetrag = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("UrsprungslandSkontobetrag"));
            }
        }
    }

    #region begin ComponentModel
    [DisplayFormat("0.00")]
    #endregion end ComponentModel
    public virtual decimal UrsrpungslandSkontosteuerbetrag
    {
        get
        {
            #region Getter
            return _ursrpungslandSkontosteuerbetrag;
            #endregion
        }
        set
        {
            if (!Equals(_ursrpungslandSkontosteuerbetrag, value))
            {
                _ursrpungslandSkontosteuerbetrag = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("UrsrpungslandSkontosteuerbetrag"));
            }
        }
    }

    /// <summary>
    /// Same enum that GetAssociatedSondermeldungOSSUmsatzArt returns for an account function, where
    /// any function outside the five special-report ones yields Unknown.
    /// </summary>
    public virtual SondermeldungOSSUmsatzArten Umsatzart
    {
        get
        {
            #region Getter
            return _umsatzart;
            #endregion
        }
        set
        {
            if (!Equals(_umsatzart, value))
            {
                _umsatzart = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("Umsatzart"));
            }
        }
    }

    /// <summary>
    /// Plain text kept apart from NiederWarenlObj: setting either one leaves the other unchanged.
    /// </summary>
    public virtual String NiederlWarenl
    {
        get
        {
            #region Getter
            return _niederlWarenl;
            #endregion
        }
        set
        {
            // Equals on strings compares contents ordinally and treats null and empty as different
            // values.
            if (!Equals(_niederlWarenl, value))
            {
                _niederlWarenl = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("NiederlWarenl"));
            }
        }
    }

    [DefaultValue(null)]
    public virtual OssNiederlWarenl NiederWarenlObj
    {
        get
        {
            #region Getter
            return _niederWarenlObj;
            #endregion
        }
        set
        {
            // Same reference pattern as Mandant; the object is stored before NiederWarenlObjId so
            // the Id setter keeps it.
            if (!ReferenceEquals(_niederWarenlObj, value))
            {
                _niederWarenlObj = value;

                Changed = true;

                NiederWarenlObjId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("NiederWarenlObj"));
            }
        }
    }

    public virtual SondermeldungOSSKorrekturstatuse Korrekturstatus
    {
        get
        {
            #region Getter
            return _korrekturstatus;
            #endregion
        }
        set
        {
            if (!Equals(_korrekturstatus, value))
            {
                _korrekturstatus = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("Korrekturstatus"));
            }
        }
    }

    #region begin ComponentModel
    /// <summary>
    /// Shown through JaNeinConverter rather than as a raw bool.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    #endregion end ComponentModel
    public virtual bool IstGemeldet
    {
        get
        {
            #region Getter
            return _istGemeldet;
            #endregion
        }
        set
        {
            if (!Equals(_istGemeldet, value))
            {
                _istGemeldet = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("IstGemeldet"));
            }
        }
    }

    #region begin ComponentModel
    [DisplayFormat("0.")]
    #endregion end ComponentModel
    public virtual int Zaehler
    {
        get
        {
            #region Getter
            return _zaehler;
            #endregion
        }
        set
        {
            if (!Equals(_zaehler, value))
            {
                _zaehler = value;

                Changed = true;

                OnPropertyChanged(new PropertyChangedEventArgs("Zaehler"));
            }
        }
    }


    #region Reference-related members

    /// <summary>
    ///     Gets or sets a value indicating whether <see cref="BuchungSondermeldungOSS.Mandant"/> is loaded.
    /// </summary>
    [Browsable(false)]
    public bool MandantLoaded { get => _mandantLoaded; set => _mandantLoaded = value; }

    /// <summary>
    /// Reads the Id of the attached object when there is one and falls back to _mandantId
    /// otherwise, so an attached object whose Id changes after assignment is reported with its
    /// current Id.
    /// </summary>
    public virtual Int64 MandantId
    {
        get => Mandant?.Id ?? _mandantId;
        set
        {
            // Compares with the field, not the getter, so the early return depends on _mandantId
            // even while an object is attached.
            if (_mandantId == value)
                return;
            _mandantId = value;
            OnPropertyChanged(nameof(MandantId));
            Changed = true;
            // Setting an Id that matches the attached object, or while none is attached, only
            // stores the Id; a differing Id detaches the object in the lines below.
            if (_mandant != null && _mandant.Id != value)
            {
                // Example: with a Mandant of Id 5 attached, setting MandantId to 7 stores 7, then
                // this call runs the Mandant setter, which writes MandantId 0 and raises its
                // events; the following lines clear the Loaded flag, put 7 back and raise
                // MandantId again, leaving no object, Id 7 and not loaded.
                Mandant = null;
                _mandantLoaded = false;
                // Restores the requested Id, which the Mandant = null call above overwrote with 0.
                _mandantId = value;
                OnPropertyChanged(nameof(MandantId));
            }
        }
    }

    /// <summary>
    /// <b>For internal use only.</b> Sets a reference to the loaded <see cref="Mandant"/>.
    /// </summary>
    /// <param name="value">The loaded <see cref="Mandant"/>.</param>
	/// <param name="raisePropertyChanged">Whether a PropertyChanged event should be raised.</param>
    protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
    {
        // Writes the fields directly: unlike the Mandant setter it never sets Changed, never
        // raises MandantId, leaves MandantLoaded as it is and, only when raisePropertyChanged is
        // true, raises the Mandant event. A null value resets the Id to 0.
        _mandant = value;
        if (value == null)
            _mandantId = 0;
        else    
            _mandantId = value.Id;
        if (raisePropertyChanged)
        {
            OnPropertyChanged(nameof(Mandant));
        }
    } 

    /// <summary>
    ///     Gets or sets a value indicating whether <see cref="BuchungSondermeldungOSS.Buchung"/> is loaded.
    /// </summary>
    [Browsable(false)]
    public bool BuchungLoaded { get => _buchungLoaded; set => _buchungLoaded = value; }

    /// <summary>
    /// Behaves exactly like MandantId, for the Buchung reference and its BuchungLoaded flag.
    /// </summary>
    public virtual Int64 BuchungId
    {
        get => Buchung?.Id ?? _buchungId;
        set
        {
            if (_buchungId == value)
                return;
            _buchungId = value;
            OnPropertyChanged(nameof(BuchungId));
            Changed = true;
            if (_buchung != null && _buchung.Id != value)
            {
                // Clearing through the Buchung property writes BuchungId 0, which the next lines
                // undo.
                Buchung = null;
                _buchungLoaded = false;
                _buchungId = value;
                OnPropertyChanged(nameof(BuchungId));
            }
        }
    }

    /// <summary>
    /// <b>For internal use only.</b> Sets a reference to the loaded <see cref="Buchung"/>.
    /// </summary>
    /// <param name="value">The loaded <see cref="Buchung"/>.</param>
	/// <param name="raisePropertyChanged">Whether a PropertyChanged event should be raised.</param>
    protected internal void SetBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
    {
        // Same as SetMandant for Buchung: fields only, no Changed, no BuchungId event.
        _buchung = value;
        if (value == null)
            _buchungId = 0;
        else    
            _buchungId = value.Id;
        if (raisePropertyChanged)
        {
            OnPropertyChanged(nameof(Buchung));
        }
    } 

    /// <summary>
    ///     Gets or sets a value indicating whether <see cref="BuchungSondermeldungOSS.Bestimmungsland"/> is loaded.
    /// </summary>
    [Browsable(false)]
    public bool BestimmungslandLoaded { get => _bestimmungslandLoaded; set => _bestimmungslandLoaded = value; }

    /// <summary>
    /// Same rules as MandantId; a differing Id detaches the loaded Land and clears
    /// BestimmungslandLoaded.
    /// </summary>
    public virtual Int64 BestimmungslandId
    {
        get => Bestimmungsland?.Id ?? _bestimmungslandId;
        set
        {
            if (_bestimmungslandId == value)
                return;
            _bestimmungslandId = value;
            OnPropertyChanged(nameof(BestimmungslandId));
            Changed = true;
            if (_bestimmungsland != null && _bestimmungsland.Id != value)
            {
                Bestimmungsland = null;
                _bestimmungslandLoaded = false;
                _bestimmungslandId = value;
                OnPropertyChanged(nameof(BestimmungslandId));
            }
        }
    }

    /// <summary>
    /// <b>For internal use only.</b> Sets a reference to the loaded <see cref="Bestimmungsland"/>.
    /// </summary>
    /// <param name="value">The loaded <see cref="Bestimmungsland"/>.</param>
	/// <param name="raisePropertyChanged">Whether a PropertyChanged event should be raised.</param>
    protected internal void SetBestimmungsland(Land value, bool raisePropertyChanged)
    {
        // Same as SetMandant for Bestimmungsland.
        _bestimmungsland = value;
        if (value == null)
            _bestimmungslandId = 0;
        else    
            _bestimmungslandId = value.Id;
        if (raisePropertyChanged)
        {
            OnPropertyChanged(nameof(Bestimmungsland));
        }
    } 

    /// <summary>
    ///     Gets or sets a value indicating whether <see cref="BuchungSondermeldungOSS.Ursprungsland"/> is loaded.
    /// </summary>
    [Browsable(false)]
    public bool UrsprungslandLoaded { get => _ursprungslandLoaded; set => _ursprungslandLoaded = value; }

    /// <summary>
    /// Same rules as MandantId, for Ursprungsland and its UrsprungslandLoaded flag.
    /// </summary>
    public virtual Int64 UrsprungslandId
    {
        get => Ursprungsland?.Id ?? _ursprungslandId;
        set
        {
            if (_ursprungslandId == value)
                return;
            _ursprungslandId = value;
            OnPropertyChanged(nameof(UrsprungslandId));
            Changed = true;
            if (_ursprungsland != null && _ursprungsland.Id != value)
            {
                Ursprungsland = null;
                _ursprungslandLoaded = false;
                _ursprungslandId = value;
                OnPropertyChanged(nameof(UrsprungslandId));
            }
        }
    }

    /// <summary>
    /// <b>For internal use only.</b> Sets a reference to the loaded <see cref="Ursprungsland"/>.
    /// </summary>
    /// <param name="value">The loaded <see cref="Ursprungsland"/>.</param>
	/// <param name="raisePropertyChanged">Whether a PropertyChanged event should be raised.</param>
    protected internal void SetUrsprungsland(Land value, bool raisePropertyChanged)
    {
        // Same as SetMandant for Ursprungsland.
        _ursprungsland = value;
        if (value == null)
            _ursprungslandId = 0;
        else    
            _ursprungslandId = value.Id;
        if (raisePropertyChanged)
        {
            OnPropertyChanged(nameof(Ursprungsland));
        }
    } 

    /// <summary>
    ///     Gets or sets a value indicating whether <see cref="BuchungSondermeldungOSS.NiederWarenlObj"/> is loaded.
    /// </summary>
    [Browsable(false)]
    public bool NiederWarenlObjLoaded { get => _niederWarenlObjLoaded; set => _niederWarenlObjLoaded = value; }

    /// <summary>
    /// Same rules as MandantId; NiederlWarenl is not touched when this Id changes.
    /// </summary>
    public virtual Int64 NiederWarenlObjId
    {
        get => NiederWarenlObj?.Id ?? _niederWarenlObjId;
        set
        {
            if (_niederWarenlObjId == value)
                return;
            _niederWarenlObjId = value;
            OnPropertyChanged(nameof(NiederWarenlObjId));
            Changed = true;
            if (_niederWarenlObj != null && _niederWarenlObj.Id != value)
            {
                NiederWarenlObj = null;
                _niederWarenlObjLoaded = false;
                _niederWarenlObjId = value;
                OnPropertyChanged(nameof(NiederWarenlObjId));
            }
        }
    }

    /// <summary>
    /// <b>For internal use only.</b> Sets a reference to the loaded <see cref="NiederWarenlObj"/>.
    /// </summary>
    /// <param name="value">The loaded <see cref="NiederWarenlObj"/>.</param>
	/// <param name="raisePropertyChanged">Whether a PropertyChanged event should be raised.</param>
    protected internal void SetNiederWarenlObj(OssNiederlWarenl value, bool raisePropertyChanged)
    {
        // Same as SetMandant for NiederWarenlObj.
        _niederWarenlObj = value;
        if (value == null)
            _niederWarenlObjId = 0;
        else    
            _niederWarenlObjId = value.Id;
        if (raisePropertyChanged)
        {
            OnPropertyChanged(nameof(NiederWarenlObj));
        }
    } 
#endregion Reference-related members


    #endregion Properties

    /// <summary>
    /// Each reference has three fields: the object, its Loaded flag and the Id the getter falls
    /// back on while no object is attached.
    /// </summary>
    private Mandant _mandant;
    /// <summary>
    /// Set only through MandantLoaded and cleared only by the MandantId setter when it detaches a
    /// mismatched object.
    /// </summary>
    private bool _mandantLoaded;
    private Int64 _mandantId;
    private BuchungBilanzBase _buchung;
    private bool _buchungLoaded;
    private Int64 _buchungId;
    private DateTime _datum;
    private decimal _umsatzNetto;
    private SonderMeldungOSSFor _fuerLand;
    private Land _bestimmungsland;
    private bool _bestimmungslandLoaded;
    private Int64 _bestimmungslandId;
    private decimal _bestimmungslandSteuersatz;
    private decimal _bestimmungslandSteuerbetrag;
    private decimal _bestimmungslandSkontobetrag;
    private decimal _bestimmungslandSkontosteuerbetrag;
    private Land _ursprungsland;
    private bool _ursprungslandLoaded;
    private Int64 _ursprungslandId;
    private decimal _ursprungslandSteuersatz;
    private decimal _ursprungslandSteuerbetrag;
    private decimal _ursprungslandSkontobetrag;
    private decimal _ursrpungslandSkontosteuerbetrag;
    private SondermeldungOSSUmsatzArten _umsatzart;
    private String _niederlWarenl;
    private OssNiederlWarenl _niederWarenlObj;
    private bool _niederWarenlObjLoaded;
    private Int64 _niederWarenlObjId;
    private SondermeldungOSSKorrekturstatuse _korrekturstatus;
    private bool _istGemeldet;
    private int _zaehler;

#region BaseObjectEquals

    /// <summary>
    /// Passes true for treatNullAndEmptyArrayAsEqual and no ignore predicate, so every listed
    /// property is compared.
    /// </summary>
    public static bool BaseObjectEquals(
        BuchungSondermeldungOSS x,
        BuchungSondermeldungOSS y)
    {
        return BaseObjectEquals(
            x, y,
            true, null);
    }

    /// <summary>
    /// Checks the properties in a fixed order through nested ifs: the trailing return true runs
    /// only when each condition holds, and the first mismatch falls through to return false.
    /// </summary>
    public static bool BaseObjectEquals(
        BuchungSondermeldungOSS x,
        BuchungSondermeldungOSS y,
        bool treatNullAndEmptyArrayAsEqual,
        Predicate<string> ignoreProperty = null)
    {
        // The same instance, or two nulls, counts as equal.
        if (ReferenceEquals(x, y))
            return true;
        // Exactly one null counts as unequal.
        if (x == null || y == null)
            return false;

            // ignoreProperty receives the names produced by nameof, so references are skipped by
            // their Id names such as "MandantId", not "Mandant". References compare by Id through
            // the getters, which prefer an attached object's Id; decimals compare by value,
            // DateTime by ticks and strings by ordinal contents.
            if ((ignoreProperty != null && ignoreProperty(nameof(MandantId))) || x.MandantId == y.MandantId)
            if ((ignoreProperty != null && ignoreProperty(nameof(BuchungId))) || x.BuchungId == y.BuchungId)
            if ((ignoreProperty != null && ignoreProperty(nameof(Datum))) || x.Datum == y.Datum)
            if ((ignoreProperty != null && ignoreProperty(nameof(UmsatzNetto))) || x.UmsatzNetto == y.UmsatzNetto)
            if ((ignoreProperty != null && ignoreProperty(nameof(FuerLand))) || x.FuerLand == y.FuerLand)
            if ((ignoreProperty != null && ignoreProperty(nameof(BestimmungslandId))) || x.BestimmungslandId == y.BestimmungslandId)
            if ((ignoreProperty != null && ignoreProperty(nameof(BestimmungslandSteuersatz))) || x.BestimmungslandSteuersatz == y.BestimmungslandSteuersatz)
            if ((ignoreProperty != null && ignoreProperty(nameof(BestimmungslandSteuerbetrag))) || x.BestimmungslandSteuerbetrag == y.BestimmungslandSteuerbetrag)
            if ((ignoreProperty != null && ignoreProperty(nameof(BestimmungslandSkontobetrag))) || x.BestimmungslandSkontobetrag == y.BestimmungslandSkontobetrag)
            if ((ignoreProperty != null && ignoreProperty(nameof(BestimmungslandSkontosteuerbetrag))) || x.BestimmungslandSkontosteuerbetrag == y.BestimmungslandSkontosteuerbetrag)
            if ((ignoreProperty != null && ignoreProperty(nameof(UrsprungslandId))) || x.UrsprungslandId == y.UrsprungslandId)
            if ((ignoreProperty != null && ignoreProperty(nameof(UrsprungslandSteuersatz))) || x.UrsprungslandSteuersatz == y.UrsprungslandSteuersatz)
            if ((ignoreProperty != null && ignoreProperty(nameof(UrsprungslandSteuerbetrag))) || x.UrsprungslandSteuerbetrag == y.UrsprungslandSteuerbetrag)
            if ((ignoreProperty != null && ignoreProperty(nameof(UrsprungslandSkontobetrag))) || x.UrsprungslandSkontobetrag == y.UrsprungslandSkontobetrag)
            if ((ignoreProperty != null && ignoreProperty(nameof(UrsrpungslandSkontosteuerbetrag))) || x.UrsrpungslandSkontosteuerbetrag == y.UrsrpungslandSkontosteuerbetrag)
            if ((ignoreProperty != null && ignoreProperty(nameof(Umsatzart))) || x.Umsatzart == y.Umsatzart)
            if ((ignoreProperty != null && ignoreProperty(nameof(NiederlWarenl))) || x.NiederlWarenl == y.NiederlWarenl)
            if ((ignoreProperty != null && ignoreProperty(nameof(NiederWarenlObjId))) || x.NiederWarenlObjId == y.NiederWarenlObjId)
            if ((ignoreProperty != null && ignoreProperty(nameof(Korrekturstatus))) || x.Korrekturstatus == y.Korrekturstatus)
            if ((ignoreProperty != null && ignoreProperty(nameof(IstGemeldet))) || x.IstGemeldet == y.IstGemeldet)
            if ((ignoreProperty != null && ignoreProperty(nameof(Zaehler))) || x.Zaehler == y.Zaehler)

            return true;
        // Reached when any non-ignored property differs.
        return false;
    }

#endregion BaseObjectEquals
}
