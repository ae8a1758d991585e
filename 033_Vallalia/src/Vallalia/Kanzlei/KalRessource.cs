using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// 	Diese Klasse stellt eine Ressource des Kalenders dar, die durch einen Sachbearbeiter, ein anderes Objekt oder auch nur
    ///     temporär geschaffen werden kann.
    /// </summary>
    [Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated entity class.")]
    public class KalRessource : BaseObject
    {
        /// <summary>
        /// Backing field for the "Sachbearbeiter" property.
        /// </summary>
        private DrariRia.SbBase _sachbearbeiter;

        /// <summary>
        /// Backing field for the "Person" property.
        /// </summary>
        private DrariRia.Person _person;

        /// <summary>
        /// Standardkonstruktor für Persistenz.
        /// </summary>
        public KalRessource()
        {
        }

        /// <summary>
        /// Stays false until set from outside; the setters in this class only ever reset it, when a
        /// changed id drops the loaded reference.
        /// </summary>
        private bool _sachbearbeiterLoaded = false;
    
        private long _sachbearbeiterId;

        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual DrariRia.SbBase Sachbearbeiter
        {
            // Can be null while SachbearbeiterId is non-zero, when only the id was set.
            get { return _sachbearbeiter; }
            set
            {
                if (!object.ReferenceEquals(_sachbearbeiter, value))
                {
                    _sachbearbeiter = value;
                    Changed = true;
                    // Keeps the id in line with the object; a null value yields id 0. Routed
                    // through the id setter, so it can raise a second SachbearbeiterId
                    // notification.
                    SachbearbeiterId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Sachbearbeiter)));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool SachbearbeiterLoaded
        {
            get { return _sachbearbeiterLoaded; }
            set { _sachbearbeiterLoaded = value; }
        }
    
        public virtual long SachbearbeiterId
        {
            // The loaded object's Id takes precedence over the stored field, so the two can differ
            // only while no object is attached.
            get { return ((Sachbearbeiter is null) ? _sachbearbeiterId : Sachbearbeiter.Id); }
            set
            {
                if (_sachbearbeiterId != value)
                {
                    _sachbearbeiterId = value;
                    OnPropertyChanged("SachbearbeiterId");
                    Changed = true;

                    // An id that no longer matches the attached object drops that object, so a
                    // stale reference never hides the new id.
                    if (_sachbearbeiter != null)
                    {
                        if (_sachbearbeiter.Id != value)
                        {
                            // Setting the property to null also sets the id to 0 through its own
                            // setter, so the id is written back on the next line and announced
                            // again.
                            Sachbearbeiter = null;
                            _sachbearbeiterLoaded = false;
                            _sachbearbeiterId = value;
                            OnPropertyChanged("SachbearbeiterId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assigns reference and id without setting Changed, so loading an object does not mark it
        /// edited. Notification is raised only on request.
        /// </summary>
        protected internal void SetSachbearbeiter
        (DrariRia.SbBase value, bool raisePropertyChanged)
        {
            _sachbearbeiter = value;
            if (value == null)
            {
                // A null reference always maps to id 0.
                _sachbearbeiterId = 0;
            }
            else
            {
                _sachbearbeiterId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Sachbearbeiter");
            }
        }


        /// <summary>
        /// Stays false until set from outside; the id setter resets it when the attached person no
        /// longer matches.
        /// </summary>
        private bool _personLoaded = false;
    
        private long _personId;

        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual DrariRia.Person Person
        {
            get { return _person; }
            set
            {
                if (!object.ReferenceEquals(_person, value))
                {
                    _person = value;
                    Changed = true;
                    // Null maps to id 0; runs through the id setter and may raise PersonId twice.
                    PersonId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Person)));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool PersonLoaded
        {
            get { return _personLoaded; }
            set { _personLoaded = value; }
        }
    
        public virtual long PersonId
        {
            // With a person attached its Id wins over the stored field.
            get { return ((Person is null) ? _personId : Person.Id); }
            set
            {
                if (_personId != value)
                {
                    _personId = value;
                    OnPropertyChanged("PersonId");
                    Changed = true;

                    if (_person != null)
                    {
                        if (_person.Id != value)
                        {
                            // Clearing Person sets the id to 0 on the way, so the requested id is
                            // restored right after.
                            Person = null;
                            _personLoaded = false;
                            _personId = value;
                            OnPropertyChanged("PersonId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bypasses Changed and is meant for loading; raises "Person" only when asked.
        /// </summary>
        protected internal void SetPerson
        (DrariRia.Person value, bool raisePropertyChanged)
        {
            _person = value;
            if (value == null)
            {
                _personId = 0;
            }
            else
            {
                _personId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Person");
            }
        }




        /// <summary>
        /// Indicates whether the specified <see cref="KalRessource"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="KalRessource"/> instance to compare.</param>
        /// <param name="y">The second <see cref="KalRessource"/> instance to compare.</param>
        /// <returns><c>true</c> if the <see cref="KalRessource"/> instances are equal; otherwise <c>false</c>.</returns>
        public new static bool BaseObjectEquals(KalRessource x, KalRessource y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Indicates whether the specified <see cref="KalRessource"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="KalRessource"/> instance to compare.</param>
        /// <param name="y">The second <see cref="KalRessource"/> instance to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Will treat a <c>null</c> collection and an empty collection of the same type as equal if set to <c>true</c>.</param>
        /// <returns><c>true</c> if the <see cref="KalRessource"/> instances are equal; otherwise <c>false</c>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated entity class.")]
        public new static bool BaseObjectEquals(KalRessource x, KalRessource y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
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
            
            // Compares ids only, not the referenced objects; two resources without clerk and
            // person are equal at 0 and 0.
            return
                //SachbearbeiterId
                (((ignoreProperty != null) && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId)) &&
                //PersonId
                (((ignoreProperty != null) && ignoreProperty("PersonId")) || (x.PersonId == y.PersonId));

        }



    }
}
