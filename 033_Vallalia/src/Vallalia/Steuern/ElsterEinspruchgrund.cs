/*
 * Holds a required Schlagwort and Text plus the AussetzungVollziehung flag for one
 * ElsterEinspruch, with the parent link kept both as a reference and as EinspruchId. Each setter
 * stores only a differing value, marks the instance Changed and raises PropertyChanged. The
 * reference and Id properties keep each other in step: setting the reference pushes its Id, and
 * setting a different Id drops a held object whose Id no longer matches. BaseObjectEquals compares
 * the Id and the three values.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Linq;

namespace Vallalia.Steuern
{
    [Serializable]
    public class ElsterEinspruchgrund : BaseObject
    {
        private ElsterEinspruch _einspruch;
        private string _schlagwort;
        private string _text;
        private bool _aussetzungVollziehung;

        public const int MaxLengthKeyword = 99;
        public const int MaxLengthText = 2000;
        public const int MaxCountGrund = 10;

        public ElsterEinspruchgrund()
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
                // Reference comparison: reassigning the same ElsterEinspruch instance is a no-op,
                // even if its Id has changed since.
                if (!object.ReferenceEquals(_einspruch, value))
                {
                    _einspruch = value;
                    Changed = true;
                    // Routed through the EinspruchId setter, which here only stores the Id and
                    // raises its event, because _einspruch already equals value; null stores 0.
                    EinspruchId = (value == null) ? 0 : value.Id;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Einspruch"));
                }
            }
        }

        [Required(true)]
        public virtual string Schlagwort
        {
            get
            {
                return _schlagwort;
            }
            set
            {
                // String != compares contents, so assigning an equal string from another instance
                // changes nothing, while null and an empty string count as different values.
                if (_schlagwort != value)
                {
                    _schlagwort = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Schlagwort"));
                }
            }
        }

        [Required(true)]
        public virtual string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"Text"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool AussetzungVollziehung
        {
            get
            {
                return _aussetzungVollziehung;
            }
            set
            {
                // Only a real change marks the instance Changed, so setting the current value
                // keeps an unchanged object unchanged.
                if (_aussetzungVollziehung != value)
                {
                    _aussetzungVollziehung = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs(@"AussetzungVollziehung"));
                }
            }
        }

        /// <summary>
        /// Set to false by the EinspruchId setter when a held object no longer matches the Id; not
        /// read anywhere in this class.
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
            // Prefers the held object's Id, so an Id assigned while Einspruch is non-null is
            // hidden until the object is dropped.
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

                    // With a held Einspruch of Id 3 and value 8: the field becomes 8, Einspruch =
                    // null re-enters this setter with 0 and zeroes the field, then the flag is
                    // cleared and the next line restores 8.
                    if (this._einspruch != null && this._einspruch.Id != value)
                    {
                        this.Einspruch = null;
                        EinspruchLoaded = false;
                        this._einspruchId = value;
                        this.OnPropertyChanged("EinspruchId");
                    }
                }
            }
        }

        /// <summary>
        /// Fills reference and Id without going through the setters, so Changed stays as it was and
        /// only the optional Einspruch event is raised.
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

        public static bool BaseObjectEquals(ElsterEinspruchgrund x, ElsterEinspruchgrund y)
        {
            return ElsterEinspruchgrund.BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Checks EinspruchId, Schlagwort, Text and AussetzungVollziehung in that order and returns
        /// false at the first mismatch not skipped by ignoreProperty; strings use ordinal value
        /// equality, so "a" and "A" differ and two nulls match.
        /// </summary>
        public static bool BaseObjectEquals(ElsterEinspruchgrund x, ElsterEinspruchgrund y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // Each level only falls through on a match; reaching the empty block means all four
            // checks passed.
            if ((ignoreProperty != null && ignoreProperty("EinspruchId")) || x.EinspruchId == y.EinspruchId)
                if ((ignoreProperty != null && ignoreProperty("Schlagwort")) || x.Schlagwort == y.Schlagwort)
                    if ((ignoreProperty != null && ignoreProperty("Text")) || x.Text == y.Text)
                        if ((ignoreProperty != null && ignoreProperty("AussetzungVollziehung")) || x.AussetzungVollziehung == y.AussetzungVollziehung)
                        {

                        }
                        else
                            return false;
                    else
                        return false;
                else
                    return false;
            else
                return false;

            return true;
        }

    }
}
