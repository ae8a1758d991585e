/*
 * Keeps one position attached to a WorkflowObjekt. It holds a decimal Betrag, Text and
 * ErfassungsText, an ErfassungsId and optional references to a Sachkonto, a Steuerschluessel and
 * two Kostenstelle objects. Each reference has a public setter that marks the object Changed and
 * writes the Id through the matching Id property. Beside it are a silent Set method, a Loaded flag
 * and an Id property that prefers the loaded object's Id over the stored one. IsEmpty and ToString
 * summarise the position, and BaseObjectEquals compares the scalar values and the ids.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using Vallalia.ComponentModel;
using DrariRia;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen
{
    #region Workflow Position
    [Serializable()]
    public class WorkflowPosition : BaseObject
    {
        public bool IsEmpty
        {
            get
            {
                // Reads the Id properties, so a reference known only by its stored id still makes
                // the position non-empty. Null and empty texts both count as empty.
                // WorkflowObjektId and ErfassungsId are not checked, so a position attached to a
                // WorkflowObjekt can still be empty.
                return Betrag == decimal.Zero && GegenkontoId == 0 && SteuerschluesselId == 0 && KostenstelleId == 0
                    && KostentraegerId == 0 && string.IsNullOrEmpty(ErfassungsText) && string.IsNullOrEmpty(Text);
            }
        }

        public override string ToString()
        {
            // Betrag is formatted with two decimals, unlike its N0 DisplayFormat. With Gegenkonto
            // null, ?. yields null and string.Format leaves that slot empty. Example under en-US:
            // Betrag 1234.5, no Gegenkonto and ErfassungsText "X" give "1,234.50  X", with two
            // spaces.
            return string.Format("{0:N2} {1} {2}", Betrag, Gegenkonto?.Nummer, ErfassungsText);
        }


        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual WorkflowObjekt WorkflowObjekt
        {
            get
            {
                return _workflowObjekt;
            }
            set
            {
                // The comparison is by reference. The field is set before WorkflowObjektId so that
                // the id setter finds matching Ids and keeps the new object.
                if (_workflowObjekt != value)
                {
                    _workflowObjekt = value;
                    Changed = true;
                    // Null maps to id 0. A new object with the same Id as the stored one raises no
                    // WorkflowObjektId event, but Changed has already been set.
                    if (value != null) WorkflowObjektId = value.Id;
                    else WorkflowObjektId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("WorkflowObjekt"));
                }
            }
        }

        /// <summary>
        /// N0 shows Betrag without decimals, for example 1234.56 as 1,235 under en-US.
        /// </summary>
        [DisplayFormat("N0")]
        public virtual decimal Betrag
        {
            get
            {
                return _betrag;
            }
            set
            {
                // Decimal equality ignores scale, so assigning 1.00 over 1.0 counts as no change
                // and raises nothing.
                if (_betrag != value)
                {
                    _betrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        [DefaultValue(null)]
        public virtual Sachkonto Gegenkonto
        {
            get
            {
                return _gegenkonto;
            }
            set
            {
                if (_gegenkonto != value)
                {
                    _gegenkonto = value;
                    Changed = true;
                    // Null gives GegenkontoId 0, which IsEmpty and BaseObjectEquals read as no
                    // Gegenkonto.
                    if (value != null) GegenkontoId = value.Id;
                    else GegenkontoId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gegenkonto"));
                }
            }
        }

        [DefaultValue(null)]
        public virtual Steuerschluessel Steuerschluessel
        {
            get
            {
                return _steuerschluessel;
            }
            set
            {
                if (_steuerschluessel != value)
                {
                    _steuerschluessel = value;
                    Changed = true;
                    // The field is assigned first, so SteuerschluesselId sees matching Ids and
                    // keeps the reference.
                    if (value != null) SteuerschluesselId = value.Id;
                    else SteuerschluesselId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
                }
            }
        }

        [DefaultValue(null)]
        public virtual Kostenstelle Kostenstelle
        {
            get
            {
                return _kostenstelle;
            }
            set
            {
                if (_kostenstelle != value)
                {
                    _kostenstelle = value;
                    Changed = true;
                    if (value != null) KostenstelleId = value.Id;
                    else KostenstelleId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
                }
            }
        }

        /// <summary>
        /// Kostentraeger uses the Kostenstelle type but has its own field, id and Loaded flag.
        /// </summary>
        [DefaultValue(null)]
        public virtual Kostenstelle Kostentraeger
        {
            get
            {
                return _kostentraeger;
            }
            set
            {
                if (_kostentraeger != value)
                {
                    _kostentraeger = value;
                    Changed = true;
                    // Writes KostentraegerId, not KostenstelleId, so the two references stay
                    // independent.
                    if (value != null) KostentraegerId = value.Id;
                    else KostentraegerId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger"));
                }
            }
        }

        public virtual string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // String inequality compares content, so an equal string is ignored. Null and
                // empty differ here, although IsEmpty treats them alike.
                if (_text != value)
                {
                    _text = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }

        public virtual string ErfassungsText
        {
            get
            {
                return _erfassungsText;
            }
            set
            {
                if (_erfassungsText != value)
                {
                    _erfassungsText = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErfassungsText"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual long ErfassungsId
        {
            get
            {
                return _erfassungsId;
            }
            set
            {
                // A plain value with no object behind it, so there is no Loaded flag or Set
                // method.
                if (_erfassungsId != value)
                {
                    _erfassungsId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErfassungsId"));
                }
            }
        }

        decimal _betrag;
        string _text;
        string _erfassungsText;
        long _erfassungsId;

        WorkflowObjekt _workflowObjekt;
        Sachkonto _gegenkonto;
        Steuerschluessel _steuerschluessel;
        Kostenstelle _kostenstelle;
        Kostenstelle _kostentraeger;

        #region helper
        /// <summary>
        /// Stored ids are read while the references are null, and 0 means none. The Loaded flags
        /// start false.
        /// </summary>
        bool _workflowObjektLoaded = false;
        long _workflowObjektId = 0;
        bool _gegenkontoLoaded = false;
        long _gegenkontoId = 0;
        bool _steuerschluesselLoaded = false;
        long _steuerschluesselId = 0;
        bool _kostenstelleLoaded = false;
        long _kostenstelleId = 0;
        bool _kostentraegerLoaded = false;
        long _kostentraegerId = 0;
        #endregion

        /// <summary>
        /// Creates a new WorkflowPosition object.
        /// </summary>
        public WorkflowPosition()
        {
        }

        /// <summary>
        /// Silent assignment: the field and id are written without Changed or a WorkflowObjektId
        /// event, and WorkflowObjektLoaded stays as it is.
        /// </summary>
        protected internal void SetWorkflowObjekt(WorkflowObjekt value, bool raisePropertyChanged)
        {
            _workflowObjekt = value;
            if (value == null) _workflowObjektId = 0;
            else _workflowObjektId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("WorkflowObjekt");
        }

        /// <summary>
        /// In this class only WorkflowObjektId writes this flag, setting it false when it drops a
        /// mismatched object.
        /// </summary>
        [Browsable(false)]
        public bool WorkflowObjektLoaded
        {
            get
            {
                return _workflowObjektLoaded;
            }
            set
            {
                _workflowObjektLoaded = value;
            }
        }

        public virtual long WorkflowObjektId
        {
            get
            {
                // Prefers the loaded WorkflowObjekt's Id and falls back to the stored id.
                return WorkflowObjekt != null ? WorkflowObjekt.Id : _workflowObjektId;
            }
            set
            {
                if (_workflowObjektId != value)
                {
                    _workflowObjektId = value;
                    OnPropertyChanged("WorkflowObjektId");
                    Changed = true;
                    // Example with a loaded WorkflowObjekt of Id 2 and value 6: the stored id
                    // becomes 6. WorkflowObjekt = null then calls WorkflowObjektId = 0, which
                    // zeroes it, and the restore writes 6 again. Listeners see WorkflowObjektId
                    // three times and WorkflowObjekt once.
                    if (_workflowObjekt != null && _workflowObjekt.Id != value)
                    {
                        WorkflowObjekt = null;
                        WorkflowObjektLoaded = false;
                        _workflowObjektId = value;
                        OnPropertyChanged("WorkflowObjektId");
                    }
                }
            }
        }

        /// <summary>
        /// Silent assignment of Gegenkonto and its id, without Changed.
        /// </summary>
        protected internal void SetGegenkonto(Sachkonto value, bool raisePropertyChanged)
        {
            _gegenkonto = value;
            if (value == null) _gegenkontoId = 0;
            else _gegenkontoId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Gegenkonto");
        }

        [Browsable(false)]
        public bool GegenkontoLoaded
        {
            get
            {
                return _gegenkontoLoaded;
            }
            set
            {
                _gegenkontoLoaded = value;
            }
        }

        public virtual long GegenkontoId
        {
            get
            {
                return Gegenkonto != null ? Gegenkonto.Id : _gegenkontoId;
            }
            set
            {
                if (_gegenkontoId != value)
                {
                    _gegenkontoId = value;
                    OnPropertyChanged("GegenkontoId");
                    Changed = true;
                    // Same drop-and-restore sequence as WorkflowObjektId, needed because clearing
                    // the reference writes 0.
                    if (_gegenkonto != null && _gegenkonto.Id != value)
                    {
                        Gegenkonto = null;
                        GegenkontoLoaded = false;
                        _gegenkontoId = value;
                        OnPropertyChanged("GegenkontoId");
                    }
                }
            }
        }

        /// <summary>
        /// Silent assignment of Steuerschluessel and its id, with the event optional.
        /// </summary>
        protected internal void SetSteuerschluessel(Steuerschluessel value, bool raisePropertyChanged)
        {
            _steuerschluessel = value;
            if (value == null) _steuerschluesselId = 0;
            else _steuerschluesselId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Steuerschluessel");
        }

        [Browsable(false)]
        public bool SteuerschluesselLoaded
        {
            get
            {
                return _steuerschluesselLoaded;
            }
            set
            {
                _steuerschluesselLoaded = value;
            }
        }

        public virtual long SteuerschluesselId
        {
            get
            {
                return Steuerschluessel != null ? Steuerschluessel.Id : _steuerschluesselId;
            }
            set
            {
                if (_steuerschluesselId != value)
                {
                    _steuerschluesselId = value;
                    OnPropertyChanged("SteuerschluesselId");
                    Changed = true;
                    // A loaded Steuerschluessel with another Id is dropped, and the requested id
                    // is then written back.
                    if (_steuerschluessel != null && _steuerschluessel.Id != value)
                    {
                        Steuerschluessel = null;
                        SteuerschluesselLoaded = false;
                        _steuerschluesselId = value;
                        OnPropertyChanged("SteuerschluesselId");
                    }
                }
            }
        }

        /// <summary>
        /// Silent assignment of Kostenstelle and its id, without Changed.
        /// </summary>
        protected internal void SetKostenstelle(Kostenstelle value, bool raisePropertyChanged)
        {
            _kostenstelle = value;
            if (value == null) _kostenstelleId = 0;
            else _kostenstelleId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Kostenstelle");
        }

        [Browsable(false)]
        public bool KostenstelleLoaded
        {
            get
            {
                return _kostenstelleLoaded;
            }
            set
            {
                _kostenstelleLoaded = value;
            }
        }

        public virtual long KostenstelleId
        {
            get
            {
                return Kostenstelle != null ? Kostenstelle.Id : _kostenstelleId;
            }
            set
            {
                if (_kostenstelleId != value)
                {
                    _kostenstelleId = value;
                    OnPropertyChanged("KostenstelleId");
                    Changed = true;
                    // Same drop-and-restore sequence, leaving KostenstelleLoaded false and the new
                    // id stored.
                    if (_kostenstelle != null && _kostenstelle.Id != value)
                    {
                        Kostenstelle = null;
                        KostenstelleLoaded = false;
                        _kostenstelleId = value;
                        OnPropertyChanged("KostenstelleId");
                    }
                }
            }
        }

        /// <summary>
        /// Silent assignment of Kostentraeger, writing only the Kostentraeger id.
        /// </summary>
        protected internal void SetKostentraeger(Kostenstelle value, bool raisePropertyChanged)
        {
            _kostentraeger = value;
            if (value == null) _kostentraegerId = 0;
            else _kostentraegerId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Kostentraeger");
        }

        [Browsable(false)]
        public bool KostentraegerLoaded
        {
            get
            {
                return _kostentraegerLoaded;
            }
            set
            {
                _kostentraegerLoaded = value;
            }
        }

        public virtual long KostentraegerId
        {
            get
            {
                return Kostentraeger != null ? Kostentraeger.Id : _kostentraegerId;
            }
            set
            {
                if (_kostentraegerId != value)
                {
                    _kostentraegerId = value;
                    OnPropertyChanged("KostentraegerId");
                    Changed = true;
                    // Same drop-and-restore sequence for Kostentraeger.
                    if (_kostentraeger != null && _kostentraeger.Id != value)
                    {
                        Kostentraeger = null;
                        KostentraegerLoaded = false;
                        _kostentraegerId = value;
                        OnPropertyChanged("KostentraegerId");
                    }
                }
            }
        }

        #region BaseObject equivalence
        /// <summary>
        /// Checks for equivalence with another BaseObject-derived object.
        /// </summary>
        public static bool BaseObjectEquals(WorkflowPosition x, WorkflowPosition y)
        {
            // Passes true and no predicate, so all nine properties are compared.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Checks for equivalence with another BaseObject-derived object.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Specifies, whether null references and
        /// empty arrays are to be treated as equal.</param>
        public static bool BaseObjectEquals(WorkflowPosition x, WorkflowPosition y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance or two nulls give true, and exactly one null gives false.
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // References are compared through their ids. Text and ErfassungsText use string
            // equality, so null and empty differ here although IsEmpty treats them alike. Betrag
            // uses decimal equality, where 1.0 equals 1.00. A predicate returning true for a name
            // skips that property.
            return (
                (((ignoreProperty != null && ignoreProperty("WorkflowObjektId")) || x.WorkflowObjektId == y.WorkflowObjektId)
                    && ((ignoreProperty != null && ignoreProperty("Betrag")) || x.Betrag == y.Betrag)
                    && ((ignoreProperty != null && ignoreProperty("GegenkontoId")) || x.GegenkontoId == y.GegenkontoId)
                    && ((ignoreProperty != null && ignoreProperty("SteuerschluesselId")) || x.SteuerschluesselId == y.SteuerschluesselId)
                    && ((ignoreProperty != null && ignoreProperty("KostenstelleId")) || x.KostenstelleId == y.KostenstelleId)
                    && ((ignoreProperty != null && ignoreProperty("KostentraegerId")) || x.KostentraegerId == y.KostentraegerId)
                    && ((ignoreProperty != null && ignoreProperty("Text")) || x.Text == y.Text)
                    && ((ignoreProperty != null && ignoreProperty("ErfassungsText")) || x.ErfassungsText == y.ErfassungsText)
                    && ((ignoreProperty != null && ignoreProperty("ErfassungsId")) || x.ErfassungsId == y.ErfassungsId)
                )
            );
        }
        #endregion
    }
    #endregion
}
