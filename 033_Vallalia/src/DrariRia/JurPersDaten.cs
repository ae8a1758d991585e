using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Security.Permissions;
using Vallalia;

namespace DrariRia
{
	
    /// <summary>
    /// Company details of a legal person on top of Personendaten; each setter only marks the object
    /// changed and notifies when the value really differs, so assigning the same value is silent.
    /// </summary>
    [Serializable]
    [DisplayName("Unternehmensdaten")]
    public class JurPersDaten : Personendaten
    {
        #region Constructors

        public JurPersDaten() : base()
        {
        }

        #endregion

		#region Properties

        
        private string _branche;
        [Category("7.  Angaben zum Unternehmen")]
        [ListBrowsable(false)]
        public virtual string Branche
        {
            get { return _branche; }
            set
            {
                // String comparison is by value, so setting an equal string from another source
                // does not set Changed.
                if (_branche != value)
                {
                    _branche = value;
                    // No pre-condition
                    Changed = true;
                    // No post-condition
                    OnPropertyChanged(new PropertyChangedEventArgs("Branche"));
                }
            }
        }


        private System.DateTime _fusionsdatum;
        [Category("7.2 Rechtsformwechsel")]
        [TypeConverter(typeof(DateConverter))]
        [ListBrowsable(false)]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Fusionsdatum
        {
            get { return _fusionsdatum; }
            set
            {
                // DateTime equality compares ticks only, so the same instant with a different Kind
                // counts as unchanged.
                if (_fusionsdatum != value)
                {
                    _fusionsdatum = value;
                    // No pre-condition
                    Changed = true;
                    // No post-condition
                    OnPropertyChanged(new PropertyChangedEventArgs("Fusionsdatum"));
                }
            }
        }


        private JuristischePerson _fusionMit;
        [Category("7.2 Rechtsformwechsel")]
        [DisplayName("Fusion mit")]
        [ListBrowsable(false)]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual JuristischePerson FusionMit
        {
            get { return _fusionMit; }
            set
            {
                // Compared by reference, so a different instance carrying the same Id still counts
                // as a change and rewrites FusionMitId.
                if (!ReferenceEquals(_fusionMit, value))
                {
                    _fusionMit = value;
                    // No pre-condition
                    Changed = true;
                    // Keeps the stored Id in step with the reference; clearing the reference
                    // stores 0. Since _fusionMit is already assigned here, the Id setter's
                    // mismatch branch cannot clear it again.
                    FusionMitId = (value != null ? value.Id : 0);
                    // No post-condition
                    OnPropertyChanged(new PropertyChangedEventArgs("FusionMit"));
                }
            }
        }

        private Geschlechter _einzelunternehmenAnrede;
        public virtual Geschlechter EinzelunternehmenAnrede
        {
            get { return _einzelunternehmenAnrede; }
            set
            {
                if (_einzelunternehmenAnrede != value)
                {
                    _einzelunternehmenAnrede = value;
                    // No pre-condition
                    Changed = true;
                    // No post-condition
                    OnPropertyChanged(new PropertyChangedEventArgs("EinzelunternehmenAnrede"));
                }
            }
        }


        private string _einzelunternehmenVorname1;
        public virtual string EinzelunternehmenVorname1
        {
            get { return _einzelunternehmenVorname1; }
            set
            {
                if (_einzelunternehmenVorname1 != value)
                {
                    _einzelunternehmenVorname1 = value;
                    // No pre-condition
                    Changed = true;
                    // No post-condition
                    OnPropertyChanged(new PropertyChangedEventArgs("EinzelunternehmenVorname1"));
                }
            }
        }


        private string _einzelunternehmenTitel1;
        public virtual string EinzelunternehmenTitel1
        {
            get { return _einzelunternehmenTitel1; }
            set
            {
                if (_einzelunternehmenTitel1 != value)
                {
                    _einzelunternehmenTitel1 = value;
                    // No pre-condition
                    Changed = true;
                    // No post-condition
                    OnPropertyChanged(new PropertyChangedEventArgs("EinzelunternehmenTitel1"));
                }
            }
        }


        #region FusionMit object and Id properties

        /// <summary>
        /// Wurde schon versucht das referenzierte Objekt aus der DB zu laden?
        /// </summary>
        private bool _fusionMitLoaded = false;
        /// <summary>
        /// Wurde schon versucht das referenzierte Objekt aus der DB zu laden?
        /// </summary>
        [Browsable(false)]
        public bool FusionMitLoaded
        {
            get { return _fusionMitLoaded; }
            set { _fusionMitLoaded = value; }
        }

        /// <summary>
        /// Das Id des über FusionMit referenzierten Objekts.
        ///
        /// Wenn eine Referenz über FusionMit vorhanden ist, werden gesetze Werte ignoriert
        /// und der Wert des referenzierten Objektes geliefert.
        /// </summary>
        private Int64 _fusionMitId;
        /// <summary>
        /// Das Id des über FusionMit referenzierten Objekts.
        ///
        /// Wenn eine Referenz über FusionMit vorhanden ist, werden gesetze Werte ignoriert
        /// und der Wert des referenzierten Objektes geliefert.
        /// </summary>
        public virtual Int64 FusionMitId
        {
            // While a reference is held its Id wins over the stored value, so the stored Id only
            // matters when FusionMit is null, e.g. before lazy loading.
            get { return (FusionMit != null ? FusionMit.Id : _fusionMitId); }
            set
            {
                if (_fusionMitId != value)
                {
                    _fusionMitId = value;

                    // Notification is raised before Changed is set, so handlers reading Changed
                    // during this event may still see the old flag.
                    OnPropertyChanged("FusionMitId");
                    Changed = true;

                    // A new Id that no longer matches the held object drops the object and resets
                    // the loaded flag so it is fetched again for the new Id.
                    if (_fusionMit != null && _fusionMit.Id != value)
                    {
                        // Going through the FusionMit setter writes FusionMitId = 0 back, so
                        // _fusionMitId is restored right after.
                        FusionMit = null;
                        _fusionMitLoaded = false;
                        // In diesem Fall die Set-Methode vom Value-Attribut nicht aufrufen,
                        // da sonst _Id gleich wieder null wird.
                        _fusionMitId = value;
                        // Raised a second time because the intermediate reset to 0 changed the
                        // value seen by listeners.
                        OnPropertyChanged("FusionMitId");
                    }
                }
            }
        }


        /// <summary>
        /// Sets reference and Id together without touching Changed or the loaded flag, for loading
        /// code that must not mark the object dirty.
        /// </summary>
        internal protected void SetFusionMit(JuristischePerson value, bool raisePropertyChanged)
        {
            _fusionMit = value;
            if (value == null)
                _fusionMitId = 0L;
            else
                _fusionMitId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("FusionMit");
        }
	#endregion

		#endregion

        #region Equals

        
        /// <summary>
        /// Null and empty arrays count as equal and no property is skipped.
        /// </summary>
        public static bool BaseObjectEquals(DrariRia.JurPersDaten x, DrariRia.JurPersDaten y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Determines whether two objects are equal by comparing their properties.
        /// </summary>
        /// <param name="x">The first object.</param>
        /// <param name="y">The second object.</param>
        /// <returns><c>true</c> when the objects are equal, otherwise <c>false</c>.</returns>
        public static bool BaseObjectEquals(DrariRia.JurPersDaten x, DrariRia.JurPersDaten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            // If one is null, but not both, return false.
            if (x == null || y == null)
            {
                return false;
            }

            // Inherited fields are compared first, with the same ignore predicate.
            if (!DrariRia.Personendaten.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
            {
                return false;
            }

            // Each field is either skipped by name through ignoreProperty or must match; the first
            // mismatch falls through to false.
            if ((ignoreProperty != null && ignoreProperty("Branche")) || x.Branche == y.Branche)
            {
                if ((ignoreProperty != null && ignoreProperty("Fusionsdatum")) || x.Fusionsdatum == y.Fusionsdatum)
                {
                    // Compares Ids, not references, so two unloaded objects with the same stored
                    // Id are equal.
                    if ((ignoreProperty != null && ignoreProperty("FusionMitId")) || x.FusionMitId == y.FusionMitId)
                    {
                        if ((ignoreProperty != null && ignoreProperty("EinzelunternehmenAnrede")) || x.EinzelunternehmenAnrede == y.EinzelunternehmenAnrede)
                        {
                            if ((ignoreProperty != null && ignoreProperty("EinzelunternehmenVorname1")) || x.EinzelunternehmenVorname1 == y.EinzelunternehmenVorname1)
                            {
                                if ((ignoreProperty != null && ignoreProperty("EinzelunternehmenTitel1")) || x.EinzelunternehmenTitel1 == y.EinzelunternehmenTitel1)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;

        }
        #endregion Equals

    }
}
