/*
 * Models a named evaluation tied to an archive position (a ProzPositionBase) and an archive
 * Registerkarte (a ProzAufgabenList). Each reference is held both as an object and as an Int64 Id.
 * The object setters write the Id through the Id setters. An Id that no longer matches the
 * attached object detaches that object and clears its loaded flag. SetArchivPosition and
 * SetArchivRegisterkarte attach without setting Changed. BaseObjectEquals compares the name and
 * the two Ids.
 */
using Vallalia.ComponentModel;
using Vallalia;
using System;
using System.ComponentModel;
using System.Data.SqlTypes;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class RegAuswertungBase : BaseObject
    {
        public RegAuswertungBase() : base() { }

        #region Public Properties

        private String _bezeichnung;
        [Required(true)]
        public virtual String Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                if (_bezeichnung != value)
                {
                    // Assigning the same string value does nothing, because != on strings compares
                    // content.
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        private ProzPositionBase _archivPosition;
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
        public virtual ProzPositionBase ArchivPosition
        {
            get { return _archivPosition; }
            set
            {
                if (_archivPosition != value)
                {
                    _archivPosition = value;
                    Changed = true;
                    // The Id is updated before the ArchivPosition event, so listeners see a
                    // consistent pair. Null maps to Id 0.
                    ArchivPositionId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ArchivPosition"));
                }
            }
        }

        private ProzAufgabenList _archivRegisterkarte;
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
        public virtual ProzAufgabenList ArchivRegisterkarte
        {
            get { return _archivRegisterkarte; }
            set
            {
                if (_archivRegisterkarte != value)
                {
                    _archivRegisterkarte = value;
                    Changed = true;
                    ArchivRegisterkarteId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ArchivRegisterkarte"));
                }
            }
        }

        /// <summary>
        /// Only ArchivPositionId's setter resets this flag within the class. Writing it directly
        /// raises no event and sets no Changed.
        /// </summary>
        private Boolean _archivPositionLoaded;
        [Browsable(false)]
        public Boolean ArchivPositionLoaded
        {
            get { return this._archivPositionLoaded; }
            set { this._archivPositionLoaded = value; }
        }

        private Int64 _archivPositionId;
        public virtual Int64 ArchivPositionId
        {
            get
            {
                // Returns the attached object's Id first and falls back to the stored field only
                // without an object.
                return this.ArchivPosition != null ? this.ArchivPosition.Id : this._archivPositionId;
            }
            set
            {
                if (this._archivPositionId != value)
                {
                    this._archivPositionId = value;
                    OnPropertyChanged("ArchivPositionId");
                    Changed = true;
                    // Detaching through the ArchivPosition setter calls this setter again with 0.
                    // That overwrites the field, which is why the value is written back
                    // afterwards. With an object of Id 3 attached, setting 8 ends with no object
                    // and Id 8.
                    if (_archivPosition != null && this._archivPosition.Id != value)
                    {
                        this.ArchivPosition = null;
                        this._archivPositionLoaded = false;
                        this._archivPositionId = value;
                        OnPropertyChanged("ArchivPositionId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the object and its Id, or 0 for null, without Changed, without clearing
        /// ArchivPositionLoaded and without an ArchivPositionId event.
        /// </summary>
        internal protected void SetArchivPosition(ProzPositionBase value, Boolean raisePropertyChanged)
        {
            this._archivPosition = value;
            if (value == null)
            {
                this._archivPositionId = 0;
            }
            else
            {
                this._archivPositionId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("ArchivPosition");
            }
        }

        private Boolean _archivRegisterkarteLoaded;
        [Browsable(false)]
        public Boolean ArchivRegisterkarteLoaded
        {
            get { return this._archivRegisterkarteLoaded; }
            set { this._archivRegisterkarteLoaded = value; }
        }

        private Int64 _archivRegisterkarteId;
        public virtual Int64 ArchivRegisterkarteId
        {
            get
            {
                // The attached Registerkarte object's Id takes precedence over the stored field.
                return this.ArchivRegisterkarte != null ? this.ArchivRegisterkarte.Id : this._archivRegisterkarteId;
            }
            set
            {
                if (this._archivRegisterkarteId != value)
                {
                    this._archivRegisterkarteId = value;
                    OnPropertyChanged("ArchivRegisterkarteId");
                    Changed = true;
                    // If the new Id differs from the attached object's Id, the object is dropped
                    // via the property setter, the loaded flag is cleared, and the Id, zeroed by
                    // that nested call, is restored.
                    if (_archivRegisterkarte != null && this._archivRegisterkarte.Id != value)
                    {
                        this.ArchivRegisterkarte = null;
                        this._archivRegisterkarteLoaded = false;
                        this._archivRegisterkarteId = value;
                        OnPropertyChanged("ArchivRegisterkarteId");
                    }
                }
            }
        }

        /// <summary>
        /// A quiet attach: Changed stays as it was and only the ArchivRegisterkarte event may fire.
        /// </summary>
        internal protected void SetArchivRegisterkarte(ProzAufgabenList value, Boolean raisePropertyChanged)
        {
            this._archivRegisterkarte = value;
            if (value == null)
            {
                this._archivRegisterkarteId = 0;
            }
            else
            {
                this._archivRegisterkarteId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("ArchivRegisterkarte");
            }
        }

        #endregion Public Properties


        #region Equality

        /// <summary>
        /// Returns true if properties of both objects match.
        /// </summary>
        public static Boolean BaseObjectEquals(RegAuswertungBase x, RegAuswertungBase y)
        {
            return BaseObjectEquals(x, y, true, null);

        }

        /// <summary>
        /// Returns true if persistent properties of both objects match.
        /// </summary>
        public static Boolean BaseObjectEquals(RegAuswertungBase x, RegAuswertungBase y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // Bezeichnung is compared with string ==, so null and an empty string differ and case
            // matters. References are compared by Id.
            return  (ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung) &&
                    (ignoreProperty != null && ignoreProperty("ArchivPositionId") || x.ArchivPositionId == y.ArchivPositionId) &&
                    (ignoreProperty != null && ignoreProperty("ArchivRegisterkarteId") || x.ArchivRegisterkarteId == y.ArchivRegisterkarteId);
        }

        #endregion // Equality
    }
}
