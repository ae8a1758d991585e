/*
 * Models a Postbuch entry that ties a Prozess to a document, with an attachment number and an
 * Eingang flag. Prozess and Dokument are each kept as an object and as an Int64 Id. The object
 * setters push the Id through the Id setters, and an Id that disagrees with the attached object
 * detaches it. SetProzess and SetDokument attach objects without marking the entry changed.
 * Equality is decided on the Id and value properties.
 */
using Vallalia.ComponentModel;
using Vallalia;
using System;
using System.ComponentModel;
using System.Data.SqlTypes;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class ProzDokPostbuch : BaseObject
    {
        public ProzDokPostbuch() : base() { }

        #region Public Properties

        private Prozess _prozess;
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
        public virtual Prozess Prozess
        {
            get { return _prozess; }
            set
            {
                if (_prozess != value)
                {
                    _prozess = value;
                    Changed = true;
                    // Runs through the ProzessId setter, so the Id event fires before the Prozess
                    // event. If the new object's Id equals the stored one, for example 0 to 0, no
                    // Id event is raised.
                    ProzessId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Prozess"));
                }
            }
        }

        private DokBase _dokument;
        [FullDisplayName("Postbuchkopie"), Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned), DefaultValue(null)]
        public virtual DokBase Dokument
        {
            get { return _dokument; }
            set
            {
                if (_dokument != value)
                {
                    _dokument = value;
                    Changed = true;
                    DokumentId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
                }
            }
        }

        /// <summary>
        /// Despite its name, this is a plain Int32 with no referenced object, loaded flag or Set
        /// method.
        /// </summary>
        private Int32 _anhangId;
        [Required(true), DisplayFormat("0.")]
        public virtual Int32 AnhangId
        {
            get { return _anhangId; }
            set
            {
                if (_anhangId != value)
                {
                    _anhangId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnhangId"));
                }
            }
        }

        private Boolean _eingang;
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual Boolean Eingang
        {
            get { return _eingang; }
            set
            {
                if (_eingang != value)
                {
                    _eingang = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Eingang"));
                }
            }
        }

        /// <summary>
        /// Only the ProzessId setter clears this flag inside the class. Setting it directly raises
        /// nothing and leaves Changed untouched.
        /// </summary>
        private Boolean _prozessLoaded;
        [Browsable(false)]
        public Boolean ProzessLoaded
        {
            get { return this._prozessLoaded; }
            set { this._prozessLoaded = value; }
        }

        private Int64 _prozessId;
        public virtual Int64 ProzessId
        {
            get
            {
                // When an object is attached, its Id is returned even if _prozessId holds
                // something else.
                return this.Prozess != null ? this.Prozess.Id : this._prozessId;
            }
            set
            {
                if (this._prozessId != value)
                {
                    this._prozessId = value;
                    OnPropertyChanged("ProzessId");
                    Changed = true;
                    // A mismatch detaches the object through the Prozess setter. That nested call
                    // zeroes _prozessId, so the next lines restore it. For example, with Prozess
                    // Id 2 attached, setting 9 leaves no object, ProzessId 9 and ProzessLoaded
                    // false.
                    if (_prozess != null && this._prozess.Id != value)
                    {
                        this.Prozess = null;
                        this._prozessLoaded = false;
                        this._prozessId = value;
                        OnPropertyChanged("ProzessId");
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the property setter, this method leaves Changed and ProzessLoaded alone and
        /// raises no ProzessId event. Null stores Id 0.
        /// </summary>
        internal protected void SetProzess(Prozess value, Boolean raisePropertyChanged)
        {
            this._prozess = value;
            if (value == null)
            {
                this._prozessId = 0;
            }
            else
            {
                this._prozessId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Prozess");
            }
        }

        private Boolean _dokumentLoaded;
        [Browsable(false)]
        public Boolean DokumentLoaded
        {
            get { return this._dokumentLoaded; }
            set { this._dokumentLoaded = value; }
        }

        private Int64 _dokumentId;
        public virtual Int64 DokumentId
        {
            get
            {
                return this.Dokument != null ? this.Dokument.Id : this._dokumentId;
            }
            set
            {
                if (this._dokumentId != value)
                {
                    this._dokumentId = value;
                    OnPropertyChanged("DokumentId");
                    Changed = true;
                    // Same pattern as for Prozess. The nested Dokument = null call drives
                    // DokumentId to 0 before the next lines write the requested value back and
                    // clear DokumentLoaded.
                    if (_dokument != null && this._dokument.Id != value)
                    {
                        this.Dokument = null;
                        this._dokumentLoaded = false;
                        this._dokumentId = value;
                        OnPropertyChanged("DokumentId");
                    }
                }
            }
        }

        /// <summary>
        /// A quiet attach that mirrors the object's Id, or 0 for null. Only the Dokument event can
        /// be raised, and only on request.
        /// </summary>
        internal protected void SetDokument(DokBase value, Boolean raisePropertyChanged)
        {
            this._dokument = value;
            if (value == null)
            {
                this._dokumentId = 0;
            }
            else
            {
                this._dokumentId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Dokument");
            }
        }

        #endregion Public Properties


        #region Equality

        /// <summary>
        /// Returns true if properties of both objects match.
        /// </summary>
        public static Boolean BaseObjectEquals(ProzDokPostbuch x, ProzDokPostbuch y)
        {
            // A null predicate makes all four properties count.
            return BaseObjectEquals(x, y, true, null);

        }

        /// <summary>
        /// Returns true if persistent properties of both objects match.
        /// </summary>
        public static Boolean BaseObjectEquals(ProzDokPostbuch x, ProzDokPostbuch y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // Prozess and Dokument are compared through their Id properties, so two entries
            // pointing at distinct objects with equal Ids are equal. A true answer from
            // ignoreProperty for a name skips that clause entirely.
            return  (ignoreProperty != null && ignoreProperty("ProzessId") || x.ProzessId == y.ProzessId) &&
                    (ignoreProperty != null && ignoreProperty("DokumentId") || x.DokumentId == y.DokumentId) &&
                    (ignoreProperty != null && ignoreProperty("AnhangId") || x.AnhangId == y.AnhangId) &&
                    (ignoreProperty != null && ignoreProperty("Eingang") || x.Eingang == y.Eingang);
        }

        #endregion // Equality
    }
}
