/*
 * Joins one ElsterEinspruch to one Person and keeps each link twice, as an object reference and as
 * a numeric Id, so a link can be held by Id alone while no object is loaded. The reference setters
 * mark the instance Changed and push the new Id through the Id properties. The Id setters drop a
 * held object whose Id no longer matches and clear its Loaded flag. BaseObjectEquals compares two
 * instances by the two Ids.
 */
using Vallalia.ComponentModel;
using DrariRia;
using System;
using System.ComponentModel;
using System.Linq;

namespace Vallalia.Steuern
{
    [Serializable]
    public class ElsterEinspruchPerson : BaseObject
    {
        private ElsterEinspruch _einspruch;
        private Person _person;

        public ElsterEinspruchPerson()
        {
        }

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual ElsterEinspruch Einspruch
        {
            get
            {
                return _einspruch;
            }
            set
            {
                // Compares by reference, so assigning the same instance again raises no event and
                // leaves Changed as it is.
                if (!object.ReferenceEquals(_einspruch, value))
                {
                    _einspruch = value;
                    Changed = true;
                    // Goes through the EinspruchId setter rather than the field; because
                    // _einspruch already holds value, that setter's mismatch branch cannot fire
                    // from here. Null stores Id 0.
                    EinspruchId = (value == null) ? 0 : value.Id;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Einspruch"));
                }
            }
        }

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Person Person
        {
            get
            {
                return _person;
            }
            set
            {
                if (!object.ReferenceEquals(_person, value))
                {
                    _person = value;
                    Changed = true;
                    PersonId = (value == null) ? 0 : value.Id;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Person"));
                }
            }
        }

        /// <summary>
        /// Only the EinspruchId setter in this class writes it, setting it to false when it drops a
        /// mismatching object.
        /// </summary>
        private bool _einspruchLoaded;
        [Browsable(false)]
        public bool EinspruchLoaded
        {
            get { return _einspruchLoaded; }
            set { _einspruchLoaded = value; }
        }

        private long _einspruchId;
        public virtual long EinspruchId
        {
            // A held object's Id wins over _einspruchId; the field is read only while Einspruch is
            // null.
            get
            {
                // FK Assignment taken from Member
                return (Einspruch != null) ? Einspruch.Id : _einspruchId;
            }
            set
            {
                if (_einspruchId != value)
                {
                    _einspruchId = value;
                    OnPropertyChanged(@"EinspruchId");
                    Changed = true;

                    // Trace with a held Einspruch of Id 5 and value 7: the field becomes 7, then
                    // Einspruch = null runs the reference setter, which calls EinspruchId = 0 and
                    // zeroes the field, and afterwards the loaded flag is cleared.
                    if (this._einspruch != null && this._einspruch.Id != value)
                    {
                        this.Einspruch = null;
                        EinspruchLoaded = false;
                        // Puts back the requested Id, which the nested call through Einspruch =
                        // null has just overwritten with 0, and announces it again.
                        this._einspruchId = value;
                        this.OnPropertyChanged("EinspruchId");
                    }
                }
            }
        }

        /// <summary>
        /// Writes reference and Id directly, bypassing both property setters, so Changed is not set
        /// and no EinspruchId event is raised; the Einspruch event is raised only on request.
        /// </summary>
        protected internal void SetEinspruch(ElsterEinspruch value, bool raisePropertyChanged)
        {
            _einspruch = value;

            if (value == null)
            {
                _einspruchId = 0;
            }
            else
            {
                _einspruchId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Einspruch");
            }

        }

        private bool _personLoaded;
        [Browsable(false)]
        public bool PersonLoaded
        {
            get { return _personLoaded; }
            set { _personLoaded = value; }
        }

        private long _personId;
        public virtual long PersonId
        {
            get
            {
                // FK Assignment taken from Member
                return (Person != null) ? Person.Id : _personId;
            }
            set
            {
                if (_personId != value)
                {
                    _personId = value;
                    OnPropertyChanged(@"PersonId");
                    Changed = true;

                    if (this._person != null && this._person.Id != value)
                    {
                        this.Person = null;
                        PersonLoaded = false;
                        this._personId = value;
                        this.OnPropertyChanged("PersonId");
                    }
                }
            }
        }

        protected internal void SetPerson(Person value, bool raisePropertyChanged)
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

        public static bool BaseObjectEquals(ElsterEinspruchPerson x, ElsterEinspruchPerson y)
        {
            return ElsterEinspruchPerson.BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// The same reference, including two nulls, is equal; exactly one null is not. Otherwise
        /// both Ids must match, read through the getters so a held object's Id counts, unless
        /// ignoreProperty returns true for that property name.
        /// </summary>
        public static bool BaseObjectEquals(ElsterEinspruchPerson x, ElsterEinspruchPerson y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // The empty block is the match path: control reaches return true only when every
            // compared property matched.
            if ((ignoreProperty != null && ignoreProperty("EinspruchId")) || x.EinspruchId == y.EinspruchId)
                if ((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId == y.PersonId)
                {

                }
                else
                    return false;
            else
                return false;

            return true;
        }

    }
}
