/*
 * Holds an income-tax calculation record on top of SteuerBerechnung, adding spouse data, forms of
 * address, a religion code and two tax offices used on a change of residence. Each reference is
 * stored twice: as a loaded object and as a cached long Id. The public setters keep the two in
 * step, set Changed and raise PropertyChanged. The protected internal SetX methods fill both
 * without setting Changed. BaseObjectEquals compares records by the inherited fields, then by
 * plain values and reference Ids, never by the referenced objects themselves.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Steuern
{
    using ApplicationServices;
    using Forms;

    /// <summary>
    /// Representation of EStBerechnung.
    /// </summary>
    [Serializable]
    [DisplayName("Einkommensteuerberechnung")]
    public class EStBerechnung : SteuerBerechnung
    {
        /// <summary>
        /// Referenced objects and plain values that back the public properties. A null reference
        /// means "not loaded or not set"; the matching Id field below still says which record is
        /// meant.
        /// </summary>
        private NatuerlichePerson _ehegatte;
        private Steuerpflicht _steuerpflichtEhegatte;
        private Bankverbindung _bankverbindungEhegatte;
        private bool _bankverbindungAbweichendEhegatte;
        private string _anredeStPf;
        private string _anredeEhegatte;
        private string _religionKuerzelEhegatte;
        private Kontakt _telefonEhegatte;
        private BeraterdatenBase _beraterdatenEhegatte;
        private Finanzamt _finWechselStPf;
        private Finanzamt _finWechselEhegatte;

        /// <summary>
        /// Each reference has a Loaded flag and a cached Id. The Id stays meaningful while the
        /// object is null, so a record can point at another row without loading it. An Id of 0
        /// stands for "no reference", because the setters write 0 when given null.
        /// </summary>
        private bool _ehegatteLoaded = false;
        private long _ehegatteId = 0;
        private bool _steuerpflichtEhegatteLoaded = false;
        private long _steuerpflichtEhegatteId = 0;
        private bool _bankverbindungEhegatteLoaded = false;
        private long _bankverbindungEhegatteId = 0;
        private bool _telefonEhegatteLoaded = false;
        private long _telefonEhegatteId = 0;
        private bool _beraterdatenEhegatteLoaded = false;
        private long _beraterdatenEhegatteId = 0;
        private bool _finWechselStPfLoaded = false;
        private long _finWechselStPfId = 0;
        private bool _finWechselEhegatteLoaded = false;
        private long _finWechselEhegatteId = 0;

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public EStBerechnung()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets ein Reference of type NatuerlichePerson with name Ehegatte.
        /// </summary>
        [DisplayName("Ehegatte")]
        [Description("Ehegatte des Mandanten")]
        [ListBrowsable(false)]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual NatuerlichePerson Ehegatte
        {
            // Returns only the loaded object; it can be null even when EhegatteId is non-zero.
            get {return _ehegatte; }
            set
            {
                // Compares by reference with !=, so assigning the same instance again does
                // nothing: no Changed flag and no event.
                if (_ehegatte != value)
                {
                    // The field must be assigned before EhegatteId is set. The Id setter then sees
                    // an object whose Id matches and keeps it instead of clearing it.
                    _ehegatte = value;
                    Changed = true;
                    // Keeps the cached Id in step with the object. Null gives 0. Example:
                    // assigning a person whose Id is 7 drives EhegatteId to 7, which raises its
                    // own "EhegatteId" notification first.
                    EhegatteId = (value != null ? value.Id : 0);
                    // The object-level notification comes after the Id notification, so listeners
                    // on "Ehegatte" already see the updated Id.
                    OnPropertyChanged(new PropertyChangedEventArgs("Ehegatte"));
                }
            }
        }

        /// <summary>
        /// Gets or sets ein Reference of type Steuerpflicht with name SteuerpflichtEhegatte.
        /// </summary>
        [DisplayName("Steuerpflicht Ehegatte")]
        [Description("Die Steuerpflicht des Ehegatten")]
        [ListBrowsable(false)]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Steuerpflicht SteuerpflichtEhegatte
        {
            get {return _steuerpflichtEhegatte; }
            set
            {
                if (_steuerpflichtEhegatte != value)
                {
                    _steuerpflichtEhegatte = value;
                    Changed = true;
                    SteuerpflichtEhegatteId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("SteuerpflichtEhegatte"));
                }
            }
        }

        /// <summary>
        /// Gets or sets ein Reference of type Bankverbindung with name BankverbindungEhegatte.
        /// </summary>
        [DisplayName("Bankverbindung Ehegatte")]
        [Description("Die Bankverbindung des Ehegatten")]
        [ListBrowsable(false)]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Bankverbindung BankverbindungEhegatte
        {
            // Same object/Id pairing as Ehegatte, kept in step with BankverbindungEhegatteId.
            get {return _bankverbindungEhegatte; }
            set
            {
                if (_bankverbindungEhegatte != value)
                {
                    _bankverbindungEhegatte = value;
                    Changed = true;
                    BankverbindungEhegatteId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("BankverbindungEhegatte"));
                }
            }
        }

        /// <summary>
        /// Gets or sets an bool with name BankverbindungAbweichendEhegatte.
        /// </summary>
        [DisplayName("Abweichende Bankverbindung Ehegatte")]
        [TypeConverter(typeof(JaNeinConverter))]
        [ListBrowsable(false)]
        public virtual bool BankverbindungAbweichendEhegatte
        {
            // Only a flag; the setter does not clear or change BankverbindungEhegatte.
            get {return _bankverbindungAbweichendEhegatte; }
            set
            {
                if (_bankverbindungAbweichendEhegatte != value)
                {
                    _bankverbindungAbweichendEhegatte = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BankverbindungAbweichendEhegatte"));
                }
            }
        }

        /// <summary>
        /// Gets or sets a string with name AnredeStPf.
        /// </summary>
        [DisplayName("Anrede Steuerpflichtiger")]
        [Description("Die Anrede des Steuerpflichtigen")]
        [ListBrowsable(false)]
        public virtual string AnredeStPf
        {
            get {return _anredeStPf; }
            set
            {
                // String == compares by value, so null and an empty string count as different and
                // both raise a change.
                if (_anredeStPf != value)
                {
                    _anredeStPf = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnredeStPf"));
                }
            }
        }

        /// <summary>
        /// Gets or sets a string with name AnredeEhegatte.
        /// </summary>
        [DisplayName("Anrede Ehegatte")]
        [Description("Die Anrede des Ehegatten")]
        [ListBrowsable(false)]
        public virtual string AnredeEhegatte
        {
            get {return _anredeEhegatte; }
            set
            {
                if (_anredeEhegatte != value)
                {
                    _anredeEhegatte = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnredeEhegatte"));
                }
            }
        }

        /// <summary>
        /// Gets or sets a string with name ReligionKuerzelEhegatte.
        /// </summary>
        [DisplayName("Religionskürzel Ehegatte")]
        [Description("Kürzel der Religion für den Ehegatten")]
        [ListBrowsable(false)]
        public virtual string ReligionKuerzelEhegatte
        {
            get {return _religionKuerzelEhegatte; }
            set
            {
                if (_religionKuerzelEhegatte != value)
                {
                    _religionKuerzelEhegatte = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ReligionKuerzelEhegatte"));
                }
            }
        }

        /// <summary>
        /// Gets or sets ein Reference of type Kontakt with name TelefonEhegatte.
        /// </summary>
        [DisplayName("Telefon Ehegatte")]
        [Description("Telefonnummer des Ehegatten")]
        [ListBrowsable(false)]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Kontakt TelefonEhegatte
        {
            get {return _telefonEhegatte; }
            set
            {
                if (_telefonEhegatte != value)
                {
                    _telefonEhegatte = value;
                    Changed = true;
                    TelefonEhegatteId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("TelefonEhegatte"));
                }
            }
        }

        /// <summary>
        /// Gets or sets ein Reference of type BeraterdatenBase with name BeraterdatenEhegatte.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual BeraterdatenBase BeraterdatenEhegatte
        {
            get {return _beraterdatenEhegatte; }
            set
            {
                if (_beraterdatenEhegatte != value)
                {
                    _beraterdatenEhegatte = value;
                    Changed = true;
                    BeraterdatenEhegatteId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("BeraterdatenEhegatte"));
                }
            }
        }

        /// <summary>
        /// Gets or sets ein Reference of type Finanzamt with name FinWechselStPf.
        /// </summary>
        [DisplayName("Finanzamt bei Wohnsitzwechsel (Steuerpflichtiger)")]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Finanzamt FinWechselStPf
        {
            // FinWechselStPf and FinWechselEhegatte are separate references, each with its own Id
            // and Loaded flag, even though both point at a Finanzamt.
            get {return _finWechselStPf; }
            set
            {
                if (_finWechselStPf != value)
                {
                    _finWechselStPf = value;
                    Changed = true;
                    FinWechselStPfId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("FinWechselStPf"));
                }
            }
        }

        /// <summary>
        /// Gets or sets ein Reference of type Finanzamt with name FinWechselEhegatte.
        /// </summary>
        [DisplayName("Finanzamt bei Wohnsitzwechsel (Ehegatte)")]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Finanzamt FinWechselEhegatte
        {
            get {return _finWechselEhegatte; }
            set
            {
                if (_finWechselEhegatte != value)
                {
                    _finWechselEhegatte = value;
                    Changed = true;
                    FinWechselEhegatteId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("FinWechselEhegatte"));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether EhegatteLoaded.
        /// </summary>
        [Browsable(false)]
        public bool EhegatteLoaded
        {
            // The setter is public and raises no event and sets no Changed flag. It is a plain
            // marker that the EhegatteId setter resets to false when the Id moves away from the
            // loaded object.
            get { return _ehegatteLoaded; }
            set { _ehegatteLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the EhegatteId.
        /// </summary>
        public virtual long EhegatteId
        {
            // Prefers the loaded object's Id, so a change to that object's Id shows here at once.
            // The stored _ehegatteId is used only when no object is held.
            get { return (Ehegatte != null ? Ehegatte.Id : _ehegatteId); }
            set
            {
                // An unchanged Id is ignored, which also stops the loop when the Ehegatte setter
                // writes the same Id back.
                if (_ehegatteId == value)
                    return;

                // The new Id is stored and announced before the reference is checked. The
                // "EhegatteId" event can therefore fire twice in one call.
                _ehegatteId = value;
                OnPropertyChanged("EhegatteId");
                Changed = true;

                // A loaded object whose Id differs from the new value no longer matches and is
                // dropped. An object whose Id already equals the value is kept.
                if (_ehegatte != null && _ehegatte.Id != value)
                {
                    // Going through the property setter raises "Ehegatte". That setter also writes
                    // EhegatteId = 0, which overwrites _ehegatteId. Example: with a loaded person
                    // of Id 3 and value 5, _ehegatteId goes 5, then 0, then back to 5 on the next
                    // lines.
                    Ehegatte = null;
                    _ehegatteLoaded = false;
                    // Restores the requested Id after the Ehegatte setter reset it to 0. Without
                    // this the record would lose the new reference and end with Id 0.
                    _ehegatteId = value;
                    OnPropertyChanged("EhegatteId");
                }
            }
        }

        /// <summary>
        /// Sets the Ehegatte.
        /// </summary>
        protected internal void SetEhegatte(NatuerlichePerson value, bool raisePropertyChanged)
        {
            // Sets the field directly, bypassing the Ehegatte and EhegatteId setters. No Changed
            // flag is set and the Loaded flag is left as it was, which suits filling the object
            // from storage.
            _ehegatte = value;

            // The Id is taken from the object, so after this call the field and the cached Id
            // always agree; null gives 0.
            if (value == null)
                 _ehegatteId = 0;
            else
                _ehegatteId = value.Id;

            // The caller chooses whether listeners are told; no "EhegatteId" event is raised
            // either way.
            if (raisePropertyChanged)
                OnPropertyChanged("Ehegatte");
        }

        /// <summary>
        /// Gets a value indicating whether SteuerpflichtEhegatteLoaded.
        /// </summary>
        [Browsable(false)]
        public bool SteuerpflichtEhegatteLoaded
        {
            get { return _steuerpflichtEhegatteLoaded; }
            set { _steuerpflichtEhegatteLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the SteuerpflichtEhegatteId.
        /// </summary>
        public virtual long SteuerpflichtEhegatteId
        {
            // Same rules as EhegatteId: the loaded object's Id wins, the cached Id is the
            // fallback, and the reference is dropped and the Id restored when they disagree.
            get { return (SteuerpflichtEhegatte != null ? SteuerpflichtEhegatte.Id : _steuerpflichtEhegatteId); }
            set
            {
                if (_steuerpflichtEhegatteId == value)
                    return;

                _steuerpflichtEhegatteId = value;
                OnPropertyChanged("SteuerpflichtEhegatteId");
                Changed = true;

                if (_steuerpflichtEhegatte != null && _steuerpflichtEhegatte.Id != value)
                {
                    // Clearing through the setter zeroes _steuerpflichtEhegatteId, which the next
                    // lines put back.
                    SteuerpflichtEhegatte = null;
                    _steuerpflichtEhegatteLoaded = false;
                    _steuerpflichtEhegatteId = value;
                    OnPropertyChanged("SteuerpflichtEhegatteId");
                }
            }
        }

        /// <summary>
        /// Sets the SteuerpflichtEhegatte.
        /// </summary>
        protected internal void SetSteuerpflichtEhegatte(Steuerpflicht value, bool raisePropertyChanged)
        {
            // Direct fill without Changed, mirroring SetEhegatte.
            _steuerpflichtEhegatte = value;

            if (value == null)
                 _steuerpflichtEhegatteId = 0;
            else
                _steuerpflichtEhegatteId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("SteuerpflichtEhegatte");
        }

        /// <summary>
        /// Gets a value indicating whether BankverbindungEhegatteLoaded.
        /// </summary>
        [Browsable(false)]
        public bool BankverbindungEhegatteLoaded
        {
            get { return _bankverbindungEhegatteLoaded; }
            set { _bankverbindungEhegatteLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the BankverbindungEhegatteId.
        /// </summary>
        public virtual long BankverbindungEhegatteId
        {
            // Same object-or-cached-Id rule as EhegatteId.
            get { return (BankverbindungEhegatte != null ? BankverbindungEhegatte.Id : _bankverbindungEhegatteId); }
            set
            {
                if (_bankverbindungEhegatteId == value)
                    return;

                _bankverbindungEhegatteId = value;
                OnPropertyChanged("BankverbindungEhegatteId");
                Changed = true;

                if (_bankverbindungEhegatte != null && _bankverbindungEhegatte.Id != value)
                {
                    // The setter resets the Id to 0 here; it is restored to value right after.
                    BankverbindungEhegatte = null;
                    _bankverbindungEhegatteLoaded = false;
                    _bankverbindungEhegatteId = value;
                    OnPropertyChanged("BankverbindungEhegatteId");
                }
            }
        }

        /// <summary>
        /// Sets the BankverbindungEhegatte.
        /// </summary>
        protected internal void SetBankverbindungEhegatte(Bankverbindung value, bool raisePropertyChanged)
        {
            _bankverbindungEhegatte = value;

            if (value == null)
                 _bankverbindungEhegatteId = 0;
            else
                _bankverbindungEhegatteId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("BankverbindungEhegatte");
        }

        /// <summary>
        /// Gets a value indicating whether TelefonEhegatteLoaded.
        /// </summary>
        [Browsable(false)]
        public bool TelefonEhegatteLoaded
        {
            get { return _telefonEhegatteLoaded; }
            set { _telefonEhegatteLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the TelefonEhegatteId.
        /// </summary>
        public virtual long TelefonEhegatteId
        {
            // Same object-or-cached-Id rule as EhegatteId.
            get { return (TelefonEhegatte != null ? TelefonEhegatte.Id : _telefonEhegatteId); }
            set
            {
                if (_telefonEhegatteId == value)
                    return;

                _telefonEhegatteId = value;
                OnPropertyChanged("TelefonEhegatteId");
                Changed = true;

                if (_telefonEhegatte != null && _telefonEhegatte.Id != value)
                {
                    // Clearing resets the Id to 0; the restore on the following lines keeps the
                    // requested value.
                    TelefonEhegatte = null;
                    _telefonEhegatteLoaded = false;
                    _telefonEhegatteId = value;
                    OnPropertyChanged("TelefonEhegatteId");
                }
            }
        }

        /// <summary>
        /// Sets the TelefonEhegatte.
        /// </summary>
        protected internal void SetTelefonEhegatte(Kontakt value, bool raisePropertyChanged)
        {
            _telefonEhegatte = value;

            if (value == null)
                 _telefonEhegatteId = 0;
            else
                _telefonEhegatteId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("TelefonEhegatte");
        }

        /// <summary>
        /// Gets a value indicating whether BeraterdatenEhegatteLoaded.
        /// </summary>
        [Browsable(false)]
        public bool BeraterdatenEhegatteLoaded
        {
            get { return _beraterdatenEhegatteLoaded; }
            set { _beraterdatenEhegatteLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the BeraterdatenEhegatteId.
        /// </summary>
        public virtual long BeraterdatenEhegatteId
        {
            // Same object-or-cached-Id rule as EhegatteId.
            get { return (BeraterdatenEhegatte != null ? BeraterdatenEhegatte.Id : _beraterdatenEhegatteId); }
            set
            {
                if (_beraterdatenEhegatteId == value)
                    return;

                _beraterdatenEhegatteId = value;
                OnPropertyChanged("BeraterdatenEhegatteId");
                Changed = true;

                if (_beraterdatenEhegatte != null && _beraterdatenEhegatte.Id != value)
                {
                    // Clearing resets the Id to 0; the restore keeps the requested value.
                    BeraterdatenEhegatte = null;
                    _beraterdatenEhegatteLoaded = false;
                    _beraterdatenEhegatteId = value;
                    OnPropertyChanged("BeraterdatenEhegatteId");
                }
            }
        }

        /// <summary>
        /// Sets the BeraterdatenEhegatte.
        /// </summary>
        protected internal void SetBeraterdatenEhegatte(BeraterdatenBase value, bool raisePropertyChanged)
        {
            _beraterdatenEhegatte = value;

            if (value == null)
                 _beraterdatenEhegatteId = 0;
            else
                _beraterdatenEhegatteId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("BeraterdatenEhegatte");
        }

        /// <summary>
        /// Gets a value indicating whether FinWechselStPfLoaded.
        /// </summary>
        [Browsable(false)]
        public bool FinWechselStPfLoaded
        {
            get { return _finWechselStPfLoaded; }
            set { _finWechselStPfLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the FinWechselStPfId.
        /// </summary>
        public virtual long FinWechselStPfId
        {
            // Same object-or-cached-Id rule as EhegatteId.
            get { return (FinWechselStPf != null ? FinWechselStPf.Id : _finWechselStPfId); }
            set
            {
                if (_finWechselStPfId == value)
                    return;

                _finWechselStPfId = value;
                OnPropertyChanged("FinWechselStPfId");
                Changed = true;

                if (_finWechselStPf != null && _finWechselStPf.Id != value)
                {
                    // Clearing resets the Id to 0; the restore keeps the requested value.
                    FinWechselStPf = null;
                    _finWechselStPfLoaded = false;
                    _finWechselStPfId = value;
                    OnPropertyChanged("FinWechselStPfId");
                }
            }
        }

        /// <summary>
        /// Sets the FinWechselStPf.
        /// </summary>
        protected internal void SetFinWechselStPf(Finanzamt value, bool raisePropertyChanged)
        {
            _finWechselStPf = value;

            if (value == null)
                 _finWechselStPfId = 0;
            else
                _finWechselStPfId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("FinWechselStPf");
        }

        /// <summary>
        /// Gets a value indicating whether FinWechselEhegatteLoaded.
        /// </summary>
        [Browsable(false)]
        public bool FinWechselEhegatteLoaded
        {
            get { return _finWechselEhegatteLoaded; }
            set { _finWechselEhegatteLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the FinWechselEhegatteId.
        /// </summary>
        public virtual long FinWechselEhegatteId
        {
            // Same object-or-cached-Id rule as EhegatteId.
            get { return (FinWechselEhegatte != null ? FinWechselEhegatte.Id : _finWechselEhegatteId); }
            set
            {
                if (_finWechselEhegatteId == value)
                    return;

                _finWechselEhegatteId = value;
                OnPropertyChanged("FinWechselEhegatteId");
                Changed = true;

                if (_finWechselEhegatte != null && _finWechselEhegatte.Id != value)
                {
                    // Clearing resets the Id to 0; the restore keeps the requested value.
                    FinWechselEhegatte = null;
                    _finWechselEhegatteLoaded = false;
                    _finWechselEhegatteId = value;
                    OnPropertyChanged("FinWechselEhegatteId");
                }
            }
        }

        /// <summary>
        /// Sets the FinWechselEhegatte.
        /// </summary>
        protected internal void SetFinWechselEhegatte(Finanzamt value, bool raisePropertyChanged)
        {
            _finWechselEhegatte = value;

            if (value == null)
                 _finWechselEhegatteId = 0;
            else
                _finWechselEhegatteId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("FinWechselEhegatte");
        }
        #endregion

        #region Methods
        /// <summary>
        /// Format the object as an string.
        /// </summary>
        public override string ToString()
        {
            // Jahr and Steuerpflichtiger come from the base class. String concatenation turns a
            // null Steuerpflichtiger into an empty part, so the result is never null.
            return Jahr + " " + Steuerpflichtiger;
        }

        /// <summary>
        /// Determines whether two EStBerechnung instances are considered equal.
        /// </summary>
        public static bool BaseObjectEquals(EStBerechnung x, EStBerechnung y)
        {
            // Uses true for treatNullAndEmptyArrayAsEqual and no ignore predicate, so every listed
            // property takes part.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Determines whether two EStBerechnung instances are considered equal.
        /// </summary>
        public static bool BaseObjectEquals(EStBerechnung x, EStBerechnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, are equal without further checks.
            if (object.ReferenceEquals(x, y))
                return true;

            // Exactly one null at this point, since both null was handled above.
            if (x == null || y == null)
                return false;

            // Inherited fields are compared first, with the same ignore predicate.
            if (!SteuerBerechnung.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
                return false;

            // Each nested test passes when the property is ignored by name or its values match.
            // References are compared through their Ids, so two records pointing at the same rows
            // are equal even if only one has the objects loaded. Strings use value equality, where
            // null differs from empty.
            if ((ignoreProperty != null && ignoreProperty("EhegatteId")) || x.EhegatteId == y.EhegatteId)
                if ((ignoreProperty != null && ignoreProperty("SteuerpflichtEhegatteId")) || x.SteuerpflichtEhegatteId == y.SteuerpflichtEhegatteId)
                    if ((ignoreProperty != null && ignoreProperty("BankverbindungEhegatteId")) || x.BankverbindungEhegatteId == y.BankverbindungEhegatteId)
                        if ((ignoreProperty != null && ignoreProperty("BankverbindungAbweichendEhegatte")) || x.BankverbindungAbweichendEhegatte == y.BankverbindungAbweichendEhegatte)
                            if ((ignoreProperty != null && ignoreProperty("AnredeStPf")) || x.AnredeStPf == y.AnredeStPf)
                                if ((ignoreProperty != null && ignoreProperty("AnredeEhegatte")) || x.AnredeEhegatte == y.AnredeEhegatte)
                                    if ((ignoreProperty != null && ignoreProperty("ReligionKuerzelEhegatte")) || x.ReligionKuerzelEhegatte == y.ReligionKuerzelEhegatte)
                                        if ((ignoreProperty != null && ignoreProperty("TelefonEhegatteId")) || x.TelefonEhegatteId == y.TelefonEhegatteId)
                                            if ((ignoreProperty != null && ignoreProperty("BeraterdatenEhegatteId")) || x.BeraterdatenEhegatteId == y.BeraterdatenEhegatteId)
                                                if ((ignoreProperty != null && ignoreProperty("FinWechselStPfId")) || x.FinWechselStPfId == y.FinWechselStPfId)
                                                    if ((ignoreProperty != null && ignoreProperty("FinWechselEhegatteId")) || x.FinWechselEhegatteId == y.FinWechselEhegatteId)
                                                        return true;

            // Reached as soon as any property that is not ignored differs.
            return false;
        }


        #endregion
    }

}
