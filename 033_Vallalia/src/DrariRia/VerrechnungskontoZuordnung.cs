/*
 * Links a Mandant to a VerrechnungsMandant and a Verrechnungskonto of type Sachkonto, as a
 * persistable Vallalia.BaseObject. Each of the three references has an object field, an id field
 * and a loaded flag. Assigning the object sets the id, assigning a different id drops the object,
 * and the Set methods fill both without setting Changed. BaseObjectEquals compares only the
 * VerrechnungsMandant id and the Verrechnungskonto id.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    [Serializable]
    public class VerrechnungskontoZuordnung: Vallalia.BaseObject
    {
        #region Fields...
        private Mandant _mandant;
        /// <summary>
        /// Same type as _mandant, but with its own id field and loaded flag, so the two references
        /// change independently.
        /// </summary>
        private Mandant _verrechnungsMandant;
        private Vallalia.Rechnungswesen.Sachkonto _verrechnungskonto;
        private bool _mandantLoaded;
        private long _mandantId;
        private bool _verrechnungsMandantLoaded;
        private long _verrechnungsMandantId;
        private bool _verrechnungskontoLoaded;
        private long _verrechnungskontoId;
        #endregion

        #region Constructors
        #endregion

        #region Non-Database Properties

        #endregion

        #region Referred Objects...
        #endregion

        #region Object References...
        #endregion

        #region Public Properties

        /// <summary>
        /// All three references are marked for cascade on deletion of the referred object, and none
        /// is marked required, so each may be null with id 0.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant Mandant
        {
            get { return _mandant; }
            set 
            { 
                if (_mandant != value)
                {
                    _mandant = value; 
                    Changed = true;
                    // Runs the MandantId setter, which raises MandantId before the Mandant event
                    // below. With null the id becomes 0.
                    MandantId = (value == null) ? 0 : value.Id;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant VerrechnungsMandant
        {
            get { return _verrechnungsMandant; }
            set 
            { 
                if (_verrechnungsMandant != value)
                {
                    _verrechnungsMandant = value; 
                    Changed = true;
                    VerrechnungsMandantId = (value == null) ? 0 : value.Id;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VerrechnungsMandant"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto Verrechnungskonto
        {
            get { return _verrechnungskonto; }
            set 
            { 
                if (_verrechnungskonto != value)
                {
                    _verrechnungskonto = value; 
                    Changed = true;
                    VerrechnungskontoId = (value == null) ? 0 : value.Id;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Verrechnungskonto"));
                }
            }
        }


        #endregion

        #region "Public Shadowing-Properties"
        #region Referred Objects ...
        #region Mandant
        [Browsable(false)]
        public bool MandantLoaded
        {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value;}
        }


        public virtual long MandantId
        {
            get
            {
                // A loaded Mandant takes precedence, so its Id is returned even if _mandantId
                // differs.
                if (this.Mandant != null)
                    return this.Mandant.Id;
                return _mandantId;
            }
            set
            {
                // Example: a Mandant with Id 4 is loaded and MandantId is set to 6. The field
                // becomes 6, Mandant = null resets it to 0 through this setter, and the lines
                // below restore 6, clear MandantLoaded and raise MandantId once more. If the field
                // already holds the new value, the setter returns at once with no event.
                if (_mandantId == value)
                    return;
                
                _mandantId = value;
                OnPropertyChanged("MandantId");
                Changed = true;
                if (_mandant != null && _mandant.Id != value)
                {
                    Mandant = null;
                    _mandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                }
            }
        }

        /// <summary>
        /// Writes object and id directly, bypassing both setters, so Changed stays as it was and
        /// MandantLoaded is untouched. The Mandant event is raised only on request.
        /// </summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            if (value == null)
                _mandantId = 0;
            else
                _mandantId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Mandant");
        }
  
        #endregion
        #region VerrechnungsMandant
        [Browsable(false)]
        public bool VerrechnungsMandantLoaded
        {
            get { return _verrechnungsMandantLoaded; }
            set { _verrechnungsMandantLoaded = value;}
        }


        public virtual long VerrechnungsMandantId
        {
            get
            {
                // A loaded VerrechnungsMandant takes precedence over the stored id.
                if (this.VerrechnungsMandant != null)
                    return this.VerrechnungsMandant.Id;
                return _verrechnungsMandantId;
            }
            set
            {
                // Same rule as MandantId, but for the second Mandant. Clearing here leaves Mandant
                // and MandantId untouched.
                if (_verrechnungsMandantId == value)
                    return;
                
                _verrechnungsMandantId = value;
                OnPropertyChanged("VerrechnungsMandantId");
                Changed = true;
                if (_verrechnungsMandant != null && _verrechnungsMandant.Id != value)
                {
                    VerrechnungsMandant = null;
                    _verrechnungsMandantLoaded = false;
                    _verrechnungsMandantId = value;
                    OnPropertyChanged("VerrechnungsMandantId");
                }
            }
        }

        /// <summary>
        /// Counterpart of SetMandant for the VerrechnungsMandant reference; null gives id 0.
        /// </summary>
        protected internal void SetVerrechnungsMandant(Mandant value, bool raisePropertyChanged)
        {
            _verrechnungsMandant = value;
            if (value == null)
                _verrechnungsMandantId = 0;
            else
                _verrechnungsMandantId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("VerrechnungsMandant");
        }
  
        #endregion
        #region Verrechnungskonto
        [Browsable(false)]
        public bool VerrechnungskontoLoaded
        {
            get { return _verrechnungskontoLoaded; }
            set { _verrechnungskontoLoaded = value;}
        }


        public virtual long VerrechnungskontoId
        {
            get
            {
                // A loaded Sachkonto takes precedence, so its Id is returned even if
                // _verrechnungskontoId differs.
                if (this.Verrechnungskonto != null)
                    return this.Verrechnungskonto.Id;
                return _verrechnungskontoId;
            }
            set
            {
                // A new id that differs from the loaded account's Id drops the account and resets
                // VerrechnungskontoLoaded, keeping the new id.
                if (_verrechnungskontoId == value)
                    return;
                
                _verrechnungskontoId = value;
                OnPropertyChanged("VerrechnungskontoId");
                Changed = true;
                if (_verrechnungskonto != null && _verrechnungskonto.Id != value)
                {
                    Verrechnungskonto = null;
                    _verrechnungskontoLoaded = false;
                    _verrechnungskontoId = value;
                    OnPropertyChanged("VerrechnungskontoId");
                }
            }
        }

        /// <summary>
        /// Sets account and id without marking Changed; the Verrechnungskonto event is raised only
        /// on request.
        /// </summary>
        protected internal void SetVerrechnungskonto(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            _verrechnungskonto = value;
            if (value == null)
                _verrechnungskontoId = 0;
            else
                _verrechnungskontoId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Verrechnungskonto");
        }
  
        #endregion
        #endregion
        #region Non-Database mirroring ...
        #endregion
        #region Managed manyToMany ...
        #endregion
        #endregion

        #region BaseObjectEquals
        /// <summary>
        /// Passes true and no predicate, so both compared ids must match.
        /// </summary>
        public static bool BaseObjectEquals(VerrechnungskontoZuordnung x, VerrechnungskontoZuordnung y)
        {
            return BaseObjectEquals(x, y, true);
        }
        /// <summary>
        /// MandantId takes no part in the comparison, so two entries for different Mandants with
        /// the same VerrechnungsMandantId and VerrechnungskontoId are equal. Ids are read through
        /// the getters, so a loaded object and a bare id with the same value match.
        /// </summary>
        public static bool BaseObjectEquals(VerrechnungskontoZuordnung x, VerrechnungskontoZuordnung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if ((x == null) || (y == null))
                return false;
            if (((ignoreProperty != null && ignoreProperty("VerrechnungsMandantId")) || (x.VerrechnungsMandantId == y.VerrechnungsMandantId)))
            {
                if (((ignoreProperty != null && ignoreProperty("VerrechnungskontoId")) || (x.VerrechnungskontoId == y.VerrechnungskontoId)))
                    return true; 
            }

            return false;
        }
        #endregion
    }
}
