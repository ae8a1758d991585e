/*
 * Assigns one Notiz to a record of type DrariRia.SbBase and holds plan dates, planned minutes and
 * a priority. Scalar setters store only on a real change, then set Changed and raise
 * PropertyChanged. Both references keep an object field and an id field in step. The object setter
 * pushes its Id into the Id property, the Id setter detaches an object whose Id no longer matches,
 * and SetNotiz and SetSachbearbeiter attach without touching Changed. BaseObjectEquals compares
 * ids and all four plan values, honouring an optional predicate of names to skip.
 */
using System;
using System.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Kanzlei
{
    [System.SerializableAttribute()]
    public class NotizSachbearbeiter : Vallalia.BaseObject
    {
        
        private Vallalia.Kanzlei.NotizBase _notiz;
        /// <summary>
        /// Only the Id of this object is read in this class.
        /// </summary>
        private DrariRia.SbBase _sachbearbeiter;
        /// <summary>
        /// PlanBeginn, PlanEnde and Planminuten are stored independently; no setter here derives
        /// one from the others.
        /// </summary>
        private System.DateTime _planBeginn;
        private System.DateTime _planEnde;
        private int _planminuten;
        /// <summary>
        /// The priority is an enum, compared by its underlying value in the setter and in
        /// BaseObjectEquals.
        /// </summary>
        private Vallalia.VorgangPrioritaet _prioritaet;
        private bool _notizLoaded;

        private long _notizId;

        private bool _sachbearbeiterLoaded;

        private long _sachbearbeiterId;

        public NotizSachbearbeiter()
        {
        }
        
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [Vallalia.ComponentModel.ListBrowsableAttribute(false)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.NotizBase Notiz
        {
            get
            {
                return _notiz;
            }
            set
            {
                // Identity check, then the field before NotizId so the id setter keeps the new
                // object.
                if (!ReferenceEquals(_notiz, value))
                {
                    _notiz = value;
                    Changed = true;
                    NotizId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Notiz"));
                }
            }
        }
        
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.SbBase Sachbearbeiter
        {
            get
            {
                return _sachbearbeiter;
            }
            set
            {
                // A different instance with the same Id still counts as a change. Null sets
                // SachbearbeiterId to 0.
                if (!ReferenceEquals(_sachbearbeiter, value))
                {
                    _sachbearbeiter = value;
                    Changed = true;
                    SachbearbeiterId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
                }
            }
        }
        
        [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormatAttribute("dd.MM.yyyy")]
        public virtual System.DateTime PlanBeginn
        {
            get
            {
                return _planBeginn;
            }
            set
            {
                // DateTime != compares ticks only, so a value differing just in Kind is ignored.
                if (_planBeginn != value)
                {
                    _planBeginn = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PlanBeginn"));
                }
            }
        }
        
        [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormatAttribute("dd.MM.yyyy")]
        public virtual System.DateTime PlanEnde
        {
            get
            {
                return _planEnde;
            }
            set
            {
                // As with PlanBeginn, only a change in ticks is stored and raised.
                if (_planEnde != value)
                {
                    _planEnde = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PlanEnde"));
                }
            }
        }
        
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int Planminuten
        {
            get
            {
                return _planminuten;
            }
            set
            {
                // Plain int comparison; no range is enforced, so zero or negative minutes are
                // stored as given.
                if (_planminuten != value)
                {
                    _planminuten = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Planminuten"));
                }
            }
        }
        
        /// <summary>
        /// DisplayName supplies the label that property grids show for this member.
        /// </summary>
        [System.ComponentModel.DisplayName("Priorität")]
        public virtual Vallalia.VorgangPrioritaet Prioritaet
        {
            get
            {
                return _prioritaet;
            }
            set
            {
                if (_prioritaet != value)
                {
                    _prioritaet = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Prioritaet"));
                }
            }
        }

        #region Replacement for Reference Loaded-Property
        [System.ComponentModel.Browsable(false)]
        public bool NotizLoaded
        {
            get 
            {
                return _notizLoaded;
            }
            set
            {
                _notizLoaded = value;
            }
        }
        #endregion

        #region Replacement for Reference Id-Property
        public virtual long NotizId
        {
            get
            {
                // Prefers the attached Notiz's Id over the stored field.
                return Notiz != null ? Notiz.Id : _notizId;
            }
            set
            {
                if (_notizId!=value)
                {
                    _notizId = value;
                    OnPropertyChanged("NotizId");
                    Changed = true;
                    
                    // A Notiz whose Id differs from the new id is detached; NotizLoaded is reset
                    // below.
                    if (_notiz != null && _notiz.Id!=value)                    
                    {
                        Notiz = null;
                        _notizLoaded = false;
                        // Nulling Notiz wrote 0 through this setter, so the requested id is put
                        // back and raised again.
                        _notizId = value;
                        OnPropertyChanged("NotizId");
                    }

                }
            }
        }
        /// <summary>
        /// Attaches a Notiz directly, without the equality guard, Changed or detach logic. Null
        /// gives id 0.
        /// </summary>
        protected internal void SetNotiz(Vallalia.Kanzlei.NotizBase value, bool raisePropertyChanged)
        {
            _notiz = value;
            if (value == null)
                _notizId = 0;
            else
                _notizId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Notiz");
        }

        #endregion
        #region Replacement for Reference Loaded-Property
        [System.ComponentModel.Browsable(false)]
        public bool SachbearbeiterLoaded
        {
            get 
            {
                return _sachbearbeiterLoaded;
            }
            set
            {
                _sachbearbeiterLoaded = value;
            }
        }
        #endregion

        #region Replacement for Reference Id-Property
        public virtual long SachbearbeiterId
        {
            get
            {
                // Prefers the attached object's Id, so the stored field matters only while none is
                // attached.
                return Sachbearbeiter != null ? Sachbearbeiter.Id : _sachbearbeiterId;
            }
            set
            {
                if (_sachbearbeiterId!=value)
                {
                    _sachbearbeiterId = value;
                    OnPropertyChanged("SachbearbeiterId");
                    Changed = true;
                    
                    // Example: an object with Id 4 is attached and SachbearbeiterId is set to 9.
                    // The field becomes 9. Nulling the object drives the id to 0, and the next
                    // lines restore 9 and clear SachbearbeiterLoaded.
                    if (_sachbearbeiter != null && _sachbearbeiter.Id!=value)                    
                    {
                        Sachbearbeiter = null;
                        _sachbearbeiterLoaded = false;
                        _sachbearbeiterId = value;
                        OnPropertyChanged("SachbearbeiterId");
                    }

                }
            }
        }
        /// <summary>
        /// Direct attach without Changed. Only the Sachbearbeiter event is optionally raised, never
        /// SachbearbeiterId.
        /// </summary>
        protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            _sachbearbeiter = value;
            if (value == null)
                _sachbearbeiterId = 0;
            else
                _sachbearbeiterId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Sachbearbeiter");
        }

        #endregion

        /// <summary>
        /// Compares all six fields with no predicate.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizSachbearbeiter x, Vallalia.Kanzlei.NotizSachbearbeiter y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizSachbearbeiter x, Vallalia.Kanzlei.NotizSachbearbeiter y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (((x == null) 
                        || (y == null)))
            {
                return false;
            }
            // Each test passes when the predicate names the field or its values agree, so one
            // predicate can exclude any mix of fields.
            if (((ignoreProperty != null) 
                        && ignoreProperty("NotizId") 
                        || (x.NotizId == y.NotizId)))
            {
                // Compared by Id getter, so a loaded object and a bare stored id with the same
                // value match.
                if (((ignoreProperty != null) 
                            && ignoreProperty("SachbearbeiterId") 
                            || (x.SachbearbeiterId == y.SachbearbeiterId)))
                {
                    // DateTime == compares ticks and ignores Kind.
                    if (((ignoreProperty != null) 
                                && ignoreProperty("PlanBeginn") 
                                || (x.PlanBeginn == y.PlanBeginn)))
                    {
                        if (((ignoreProperty != null) 
                                    && ignoreProperty("PlanEnde") 
                                    || (x.PlanEnde == y.PlanEnde)))
                        {
                            if (((ignoreProperty != null) 
                                        && ignoreProperty("Planminuten") 
                                        || (x.Planminuten == y.Planminuten)))
                            {
                                // Enum equality compares underlying values.
                                if (((ignoreProperty != null) 
                                            && ignoreProperty("Prioritaet") 
                                            || (x.Prioritaet == y.Prioritaet)))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            // Any differing, non-ignored field ends here.
            return false;
        }
        
    }
}
