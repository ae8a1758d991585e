/*
 * Records a setting of a given SettingTyp between two calendar resources, an owner and a target.
 * Each resource is held as a loaded object plus a numeric id. Object setters copy the object's Id,
 * or 0 for null, into the id property, and id setters discard a loaded object whose Id differs, so
 * both forms agree. Public setters set Changed and raise PropertyChanged. SetOwnerRessource and
 * SetRessource attach objects without setting Changed. BaseObjectEquals treats two settings as
 * equal when SettingTyp and both ids match.
 */
using System;
using System.ComponentModel;
using Vallalia.Kanzlei;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// 	Diese Klasse stellt Einstellungen an und für Kalenderressourcen dar.
    /// </summary>
    [Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated entity class.")]
    public class KalRessourceSettings : BaseObject
    {
        /// <summary>
        /// Backing field for the "SettingTyp" property.
        /// </summary>
        private Vallalia.KalSbSettingsTyp _settingTyp;

        /// <summary>
        /// Backing field for the "OwnerRessource" property.
        /// </summary>
        private Vallalia.Kanzlei.KalRessource _ownerRessource;

        /// <summary>
        /// Backing field for the "Ressource" property.
        /// </summary>
        private Vallalia.Kanzlei.KalRessource _ressource;

        /// <summary>
        /// Standardkonstruktor für Persistenz.
        /// </summary>
        public KalRessourceSettings()
        {
        }
    
        public virtual Vallalia.KalSbSettingsTyp SettingTyp
        {
            get { return _settingTyp; }
            set
            {
                // Only a real change sets Changed and notifies listeners; assigning the current
                // value does nothing.
                if (_settingTyp != value)
                {
                    _settingTyp = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SettingTyp)));
                }
            }
        }

        private bool _ownerRessourceLoaded = false;
    
        /// <summary>
        /// OwnerRessourceId returns this field only while OwnerRessource is null; with an object
        /// loaded, that object's Id wins.
        /// </summary>
        private long _ownerRessourceId;

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.KalRessource OwnerRessource
        {
            get { return _ownerRessource; }
            set
            {
                // Reference comparison: a new instance with the same Id still sets Changed and
                // raises OwnerRessource, but OwnerRessourceId sees no change and raises nothing.
                if (!object.ReferenceEquals(_ownerRessource, value))
                {
                    _ownerRessource = value;
                    Changed = true;
                    // Runs after the field is assigned, so the id setter finds a matching object
                    // and does not clear it; null yields id 0.
                    OwnerRessourceId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(OwnerRessource)));
                }
            }
        }

        /// <summary>
        /// Only OwnerRessourceId's mismatch branch changes this inside the class, and only to
        /// false.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool OwnerRessourceLoaded
        {
            get { return _ownerRessourceLoaded; }
            set { _ownerRessourceLoaded = value; }
        }
    
        public virtual long OwnerRessourceId
        {
            get { return ((OwnerRessource is null) ? _ownerRessourceId : OwnerRessource.Id); }
            set
            {
                // Example: the loaded owner has Id 3 and 8 is assigned. The field becomes 8 with
                // an event. Clearing OwnerRessource below zeros it with a second event, and the
                // restore brings it back to 8 with a third.
                if (_ownerRessourceId != value)
                {
                    _ownerRessourceId = value;
                    OnPropertyChanged("OwnerRessourceId");
                    Changed = true;

                    if (_ownerRessource != null)
                    {
                        if (_ownerRessource.Id != value)
                        {
                            OwnerRessource = null;
                            _ownerRessourceLoaded = false;
                            // Restores the requested id, which the nested OwnerRessource = null
                            // had reset to 0.
                            _ownerRessourceId = value;
                            OnPropertyChanged("OwnerRessourceId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets object and id in one step, leaving Changed and OwnerRessourceLoaded as they were.
        /// The OwnerRessource event is raised only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetOwnerRessource
        (Vallalia.Kanzlei.KalRessource value, bool raisePropertyChanged)
        {
            _ownerRessource = value;
            if (value == null)
            {
                _ownerRessourceId = 0;
            }
            else
            {
                _ownerRessourceId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("OwnerRessource");
            }
        }


        private bool _ressourceLoaded = false;
    
        private long _ressourceId;

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.KalRessource Ressource
        {
            get { return _ressource; }
            set
            {
                if (!object.ReferenceEquals(_ressource, value))
                {
                    _ressource = value;
                    Changed = true;
                    // Mirrors OwnerRessource: the id is derived from the object just stored, or is
                    // 0 for null.
                    RessourceId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Ressource)));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool RessourceLoaded
        {
            get { return _ressourceLoaded; }
            set { _ressourceLoaded = value; }
        }
    
        public virtual long RessourceId
        {
            get { return ((Ressource is null) ? _ressourceId : Ressource.Id); }
            set
            {
                // Compares with the stored field, not the getter, so a loaded object's Id does not
                // count toward detecting a change.
                if (_ressourceId != value)
                {
                    _ressourceId = value;
                    OnPropertyChanged("RessourceId");
                    Changed = true;

                    if (_ressource != null)
                    {
                        // Same recovery as for the owner. Dropping the object zeros the id, which
                        // is written back next, with the Loaded flag cleared.
                        if (_ressource.Id != value)
                        {
                            Ressource = null;
                            _ressourceLoaded = false;
                            _ressourceId = value;
                            OnPropertyChanged("RessourceId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as SetOwnerRessource, for the second resource.
        /// </summary>
        protected internal void SetRessource
        (Vallalia.Kanzlei.KalRessource value, bool raisePropertyChanged)
        {
            _ressource = value;
            if (value == null)
            {
                _ressourceId = 0;
            }
            else
            {
                _ressourceId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Ressource");
            }
        }




        /// <summary>
        /// Indicates whether the specified <see cref="KalRessourceSettings"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="KalRessourceSettings"/> instance to compare.</param>
        /// <param name="y">The second <see cref="KalRessourceSettings"/> instance to compare.</param>
        /// <returns><c>true</c> if the <see cref="KalRessourceSettings"/> instances are equal; otherwise <c>false</c>.</returns>
        public new static bool BaseObjectEquals(KalRessourceSettings x, KalRessourceSettings y)
        {
            // Shortcut with no properties ignored, so all three values must match.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Indicates whether the specified <see cref="KalRessourceSettings"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="KalRessourceSettings"/> instance to compare.</param>
        /// <param name="y">The second <see cref="KalRessourceSettings"/> instance to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Will treat a <c>null</c> collection and an empty collection of the same type as equal if set to <c>true</c>.</param>
        /// <returns><c>true</c> if the <see cref="KalRessourceSettings"/> instances are equal; otherwise <c>false</c>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated entity class.")]
        public new static bool BaseObjectEquals(KalRessourceSettings x, KalRessourceSettings y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Check same instance
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // Check for null
            if (x is null || y is null)
            {
                return false;
            }
            
            // The three checks are joined by &&, so the first mismatch ends the comparison.
            // SettingTyp uses its == operator, and the ids go through their getters. A name for
            // which ignoreProperty returns true is skipped.
            return
                //SettingTyp
                (((ignoreProperty != null) && ignoreProperty("SettingTyp")) || (x.SettingTyp == y.SettingTyp)) &&
                //OwnerRessourceId
                (((ignoreProperty != null) && ignoreProperty("OwnerRessourceId")) || (x.OwnerRessourceId == y.OwnerRessourceId)) &&
                //RessourceId
                (((ignoreProperty != null) && ignoreProperty("RessourceId")) || (x.RessourceId == y.RessourceId));

        }



    }
}
