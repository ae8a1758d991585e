/*
 * Records a risk assessment for one Mandant and one position: internal and external risk status, a
 * period number, a Stichtag, a position status and an info text. Mandant and Position are each
 * held as an object plus a long id. The object setter stores the object's Id, a different id drops
 * the object and clears its Loaded flag, and the protected internal Set methods assign both
 * directly without touching Changed. Each plain setter raises a property-change event and sets
 * Changed only when the new value differs. BaseObjectEquals compares two records through the two
 * id getters and the six value properties.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// This object represents the properties and methods of a Gliederungrisiko.
    /// </summary>
    [Serializable]
    public class GliederungMandPosRisiko : BaseObject
    {
        /// <summary>
        /// Mandant and Position are the two references; each has a matching Loaded flag and id
        /// field below.
        /// </summary>
        private Mandant _mandant;
        private GliederungPosBase _position;
        private GliederungRisikoStatusTyp _internesRisiko;
        private GliederungRisikoStatusTyp _externesRisiko;
        private int _zeitraumsNr;
        /// <summary>
        /// A new record's Stichtag is the DateTime default, DateTime.MinValue, until it is set.
        /// </summary>
        private DateTime _stichtag;
        private GliederungPositionStatus _status;
        /// <summary>
        /// Null and an empty string count as different values, both in the setter's != and in
        /// BaseObjectEquals.
        /// </summary>
        private string _positionInfoText;

        private bool _mandantLoaded;
        private long _mandantId;

        private bool _positionLoaded;
        private long _positionId;

        #region Constructors

        public GliederungMandPosRisiko()
            : base()
        {
        }

        #endregion 

        #region Public Properties

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        virtual public Mandant Mandant
        {
            get
            {
                return _mandant;
            }
            // Storing _mandant before MandantId lets the id setter find an object whose Id already
            // matches value, so it keeps the new Mandant instead of clearing it.
            set
            {
                if (_mandant != value)
                {
                    _mandant = value;

                    Changed = true;
                    // Null stores id 0, so clearing the Mandant leaves MandantId at 0, not at the
                    // previous number.
                    this.MandantId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        virtual public GliederungPosBase Position
        {
            get
            {
                return _position;
            }
            set
            {
                if (_position != value)
                {
                    _position = value;

                    Changed = true;
                    this.PositionId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Position"));
                }
            }
        }

        virtual public GliederungRisikoStatusTyp InternesRisiko
        {
            get
            {
                return _internesRisiko;
            }
            set
            {
                if (_internesRisiko != value)
                {
                    _internesRisiko = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("InternesRisiko"));
                }
            }
        }

        virtual public GliederungRisikoStatusTyp ExternesRisiko
        {
            get
            {
                return _externesRisiko;
            }
            set
            {
                if (_externesRisiko != value)
                {
                    _externesRisiko = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ExternesRisiko"));
                }
            }
        }

        [DisplayFormat("0.")]
        virtual public int ZeitraumsNr
        {
            get
            {
                return _zeitraumsNr;
            }
            set
            {
                if (_zeitraumsNr != value)
                {
                    _zeitraumsNr = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ZeitraumsNr"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        virtual public DateTime Stichtag
        {
            get
            {
                return _stichtag;
            }
            set
            {
                // DateTime != compares ticks only, so a value that differs from the current one
                // only in Kind raises no event and leaves Changed untouched.
                if (_stichtag != value)
                {
                    _stichtag = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Stichtag"));
                }
            }
        }

        virtual public GliederungPositionStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Status"));
                }
            }
        }

        virtual public string PositionInfoText
        {
            get
            {
                return _positionInfoText;
            }
            set
            {
                // String != compares content, so assigning an equal but distinct string instance
                // raises nothing.
                if (_positionInfoText != value)
                {
                    _positionInfoText = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("PositionInfoText"));
                }
            }
        }

        [Browsable(false)]
        public bool MandantLoaded
        {
            get
            {
                return _mandantLoaded;
            }
            set
            {
                _mandantLoaded = value;
            }
        }

        virtual public long MandantId
        {
            get
            {
                // The held Mandant's Id wins over _mandantId, so the getter follows the object
                // even if its Id changes after assignment.
                return (Mandant != null ? Mandant.Id : _mandantId);
            }
            set
            {
                // The early return checks the stored field, not the getter, so repeating the
                // current stored id is silent even when a held Mandant has another Id.
                if (_mandantId == value)
                {
                    return;
                }

                _mandantId = value;

                this.OnPropertyChanged("MandantId");

                this.Changed = true;

                if (_mandant != null && _mandant.Id != value)
                {
                    this.Mandant = null;

                    _mandantLoaded = false;

                    // Needed because the nested call through Mandant = null overwrote _mandantId
                    // with 0.
                    _mandantId = value;

                    this.OnPropertyChanged("MandantId");
                }
            }
        }

        /// <summary>
        /// Sets object and id together without the equality check, Changed or the Loaded flag; it
        /// raises only the Mandant event, and only when raisePropertyChanged is true, never
        /// MandantId.
        /// </summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;

            if (value == null)
                _mandantId = 0;
            else
                _mandantId = value.Id;

            if (raisePropertyChanged)
                this.OnPropertyChanged("Mandant");
        }

        [Browsable(false)]
        public bool PositionLoaded
        {
            get
            {
                return _positionLoaded;
            }
            set
            {
                _positionLoaded = value;
            }
        }

        virtual public long PositionId
        {
            get
            {
                // Same rule as MandantId: a held Position supplies the id, otherwise the stored
                // field does.
                return (Position != null ? Position.Id : _positionId);
            }
            set
            {
                if (_positionId == value)
                {
                    return;
                }

                _positionId = value;

                this.OnPropertyChanged("PositionId");

                this.Changed = true;

                // A different id drops the held Position, clears PositionLoaded and then restores
                // the id that the nested null assignment had reset to 0.
                if (_position != null && _position.Id != value)
                {
                    this.Position = null;

                    _positionLoaded = false;

                    _positionId = value;

                    this.OnPropertyChanged("PositionId");
                }
            }
        }

        /// <summary>
        /// Assigns both Position fields directly; a null value stores id 0, and no Changed flag is
        /// set.
        /// </summary>
        protected internal void SetPosition(GliederungPosBase value, bool raisePropertyChanged)
        {
            _position = value;

            if (value == null)
                _positionId = 0;
            else
                _positionId = value.Id;

            if (raisePropertyChanged)
                this.OnPropertyChanged("Position");
        }
        #endregion


        #region Public methods

        /// <summary>
        /// Delegates to the full overload with no property ignored.
        /// </summary>
        public static bool BaseObjectEquals(GliederungMandPosRisiko x, GliederungMandPosRisiko y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// ignoreProperty receives each compared property name and skips that term when it returns
        /// true; with null all eight terms are compared.
        /// </summary>
        public static bool BaseObjectEquals(GliederungMandPosRisiko x, GliederungMandPosRisiko y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // Two identical references, including two nulls, are equal; exactly one null is
            // unequal.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Compares ids, not objects, so a record with a loaded Mandant of Id 4 equals one
            // holding only MandantId 4; Stichtag compares ticks and PositionInfoText compares
            // string content.
            return
                ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId) &&
                ((ignoreProperty != null && ignoreProperty("PositionId")) || x.PositionId == y.PositionId) &&
                ((ignoreProperty != null && ignoreProperty("InternesRisiko")) || x.InternesRisiko == y.InternesRisiko) &&
                ((ignoreProperty != null && ignoreProperty("ExternesRisiko")) || x.ExternesRisiko == y.ExternesRisiko) &&
                ((ignoreProperty != null && ignoreProperty("ZeitraumsNr")) || x.ZeitraumsNr == y.ZeitraumsNr) &&
                ((ignoreProperty != null && ignoreProperty("Stichtag")) || x.Stichtag == y.Stichtag) &&
                ((ignoreProperty != null && ignoreProperty("Status")) || x.Status == y.Status) &&
                ((ignoreProperty != null && ignoreProperty("PositionInfoText")) || x.PositionInfoText == y.PositionInfoText) &&
                true;
        }
        #endregion
    } // of class
} // of namespace
