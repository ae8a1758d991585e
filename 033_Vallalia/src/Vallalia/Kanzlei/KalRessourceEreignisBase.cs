/*
 * Links one calendar resource to one event, holding each side both as a loaded object and as a
 * numeric id. Each object setter writes the new object's Id, or 0 for null, into the matching id
 * property. Each id setter drops a loaded object whose Id no longer matches, so object and id stay
 * in step. Public setters set Changed and raise PropertyChanged, while the protected internal Set
 * methods attach an object without setting Changed. BaseObjectEquals compares two links by their
 * two ids only.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Kanzlei;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// 	Diese Klasse ordnet einer Kalenderressource ein Ereignis zu.
    /// </summary>
    [Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated entity class.")]
    public class KalRessourceEreignisBase : BaseObject
    {
        /// <summary>
        /// Backing field for the "Ressource" property.
        /// </summary>
        private Vallalia.Kanzlei.KalRessource _ressource;

        /// <summary>
        /// Backing field for the "KalEreignisBase" property.
        /// </summary>
        private Vallalia.Kanzlei.KalEreignisBase _kalEreignisBase;

        /// <summary>
        /// Standardkonstruktor für Persistenz.
        /// </summary>
        public KalRessourceEreignisBase()
        {
        }

        private bool _ressourceLoaded = false;
    
        /// <summary>
        /// The RessourceId getter returns this field only while Ressource is null; once an object
        /// is loaded, that object's Id is returned instead.
        /// </summary>
        private long _ressourceId;

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.KalRessource Ressource
        {
            get { return _ressource; }
            set
            {
                // Compared by reference, so a different instance with the same Id still sets
                // Changed and raises Ressource. The RessourceId event is skipped in that case,
                // because the id already holds that value.
                if (!object.ReferenceEquals(_ressource, value))
                {
                    _ressource = value;
                    Changed = true;
                    // The object is stored first, so the RessourceId setter finds a matching
                    // object and keeps it. Example: assigning an object with Id 12 over id 5 sets
                    // the id to 12 and raises RessourceId, then Ressource.
                    RessourceId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Ressource)));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool RessourceLoaded
        {
            // Read and written from outside. Inside this class it is only ever set back to false,
            // when RessourceId drops a mismatched object.
            get { return _ressourceLoaded; }
            set { _ressourceLoaded = value; }
        }
    
        public virtual long RessourceId
        {
            get { return ((Ressource is null) ? _ressourceId : Ressource.Id); }
            set
            {
                // Checks the backing field, not the getter, so a loaded object's Id plays no part
                // in deciding whether this is a change.
                if (_ressourceId != value)
                {
                    _ressourceId = value;
                    OnPropertyChanged("RessourceId");
                    Changed = true;

                    if (_ressource != null)
                    {
                        // Mismatch case. Example: an object with Id 5 is loaded and 7 is assigned.
                        // The field becomes 7 and RessourceId is raised. Ressource = null then
                        // runs the object setter, which sets this property to 0 and raises
                        // RessourceId again. The lines below clear the Loaded flag and write 7
                        // back with a third event.
                        if (_ressource.Id != value)
                        {
                            Ressource = null;
                            _ressourceLoaded = false;
                            // Needed because clearing Ressource just above reset the id to 0.
                            // Without this line the requested id would be lost.
                            _ressourceId = value;
                            OnPropertyChanged("RessourceId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets object and id together without setting Changed, without raising RessourceId and
        /// without touching RessourceLoaded. The Ressource event is raised only when
        /// raisePropertyChanged is true.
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


        private bool _kalEreignisBaseLoaded = false;
    
        private long _kalEreignisBaseId;

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.KalEreignisBase KalEreignisBase
        {
            get { return _kalEreignisBase; }
            set
            {
                // Same reference check and id sync as for Ressource, applied to the event side of
                // the link.
                if (!object.ReferenceEquals(_kalEreignisBase, value))
                {
                    _kalEreignisBase = value;
                    Changed = true;
                    KalEreignisBaseId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(KalEreignisBase)));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool KalEreignisBaseLoaded
        {
            get { return _kalEreignisBaseLoaded; }
            set { _kalEreignisBaseLoaded = value; }
        }
    
        public virtual long KalEreignisBaseId
        {
            get { return ((KalEreignisBase is null) ? _kalEreignisBaseId : KalEreignisBase.Id); }
            set
            {
                if (_kalEreignisBaseId != value)
                {
                    _kalEreignisBaseId = value;
                    OnPropertyChanged("KalEreignisBaseId");
                    Changed = true;

                    if (_kalEreignisBase != null)
                    {
                        // Same three-step recovery as for RessourceId: clearing KalEreignisBase
                        // zeros the id, so the requested value is written back afterwards.
                        if (_kalEreignisBase.Id != value)
                        {
                            KalEreignisBase = null;
                            _kalEreignisBaseLoaded = false;
                            _kalEreignisBaseId = value;
                            OnPropertyChanged("KalEreignisBaseId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of SetRessource for the event: Changed is not set, and the event is raised
        /// only on request.
        /// </summary>
        protected internal void SetKalEreignisBase
        (Vallalia.Kanzlei.KalEreignisBase value, bool raisePropertyChanged)
        {
            _kalEreignisBase = value;
            if (value == null)
            {
                _kalEreignisBaseId = 0;
            }
            else
            {
                _kalEreignisBaseId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KalEreignisBase");
            }
        }




        /// <summary>
        /// Indicates whether the specified <see cref="KalRessourceEreignisBase"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="KalRessourceEreignisBase"/> instance to compare.</param>
        /// <param name="y">The second <see cref="KalRessourceEreignisBase"/> instance to compare.</param>
        /// <returns><c>true</c> if the <see cref="KalRessourceEreignisBase"/> instances are equal; otherwise <c>false</c>.</returns>
        public new static bool BaseObjectEquals(KalRessourceEreignisBase x, KalRessourceEreignisBase y)
        {
            // Delegates with no properties ignored, so both ids must match.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Indicates whether the specified <see cref="KalRessourceEreignisBase"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="KalRessourceEreignisBase"/> instance to compare.</param>
        /// <param name="y">The second <see cref="KalRessourceEreignisBase"/> instance to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Will treat a <c>null</c> collection and an empty collection of the same type as equal if set to <c>true</c>.</param>
        /// <returns><c>true</c> if the <see cref="KalRessourceEreignisBase"/> instances are equal; otherwise <c>false</c>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated entity class.")]
        public new static bool BaseObjectEquals(KalRessourceEreignisBase x, KalRessourceEreignisBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Check same instance
            if (ReferenceEquals(x, y))
            {
                // Also returns true when both arguments are null.
                return true;
            }

            // Check for null
            if (x is null || y is null)
            {
                return false;
            }
            
            // Ids are read through their getters, so a loaded object's Id is used. Any name for
            // which ignoreProperty returns true is skipped. Example: with ignoreProperty = n => n
            // == "RessourceId", two links are equal whenever their KalEreignisBaseId values match.
            return
                //RessourceId
                (((ignoreProperty != null) && ignoreProperty("RessourceId")) || (x.RessourceId == y.RessourceId)) &&
                //KalEreignisBaseId
                (((ignoreProperty != null) && ignoreProperty("KalEreignisBaseId")) || (x.KalEreignisBaseId == y.KalEreignisBaseId));

        }



    }
}
