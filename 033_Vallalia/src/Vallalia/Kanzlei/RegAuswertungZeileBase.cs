/*
 * Models one row of an evaluation: its parent Auswertung, a name, a sort number, an archive
 * position (a ProzAufgabenPos), a Funktion and a ProzessIds string. Auswertung and ArchivPosition
 * are each held as an object and as an Int64 Id. The object setters feed the Id setters, and an Id
 * that no longer matches detaches the object and clears its loaded flag. SetAuswertung and
 * SetArchivPosition attach without setting Changed. BaseObjectEquals compares the Ids with the
 * plain values.
 */
using Vallalia.ComponentModel;
using Vallalia;
using System;
using System.ComponentModel;
using System.Data.SqlTypes;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class RegAuswertungZeileBase : BaseObject
    {
        public RegAuswertungZeileBase() : base() { }

        #region Public Properties

        private RegAuswertungBase _auswertung;
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
        public virtual RegAuswertungBase Auswertung
        {
            get { return _auswertung; }
            set
            {
                if (_auswertung != value)
                {
                    _auswertung = value;
                    Changed = true;
                    // The Id setter runs before the Auswertung event, so both already agree when
                    // it fires. A null parent yields Id 0.
                    AuswertungId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Auswertung"));
                }
            }
        }

        private String _bezeichnung;
        [Required(true)]
        public virtual String Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        private Int32 _sortierung;
        [Required(true), DisplayFormat("0.")]
        public virtual Int32 Sortierung
        {
            get { return _sortierung; }
            set
            {
                if (_sortierung != value)
                {
                    _sortierung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sortierung"));
                }
            }
        }

        private ProzAufgabenPos _archivPosition;
        /// <summary>
        /// Unlike Auswertung, it carries no Required attribute. Its type is ProzAufgabenPos, not
        /// the ProzPositionBase used in RegAuswertungBase.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
        public virtual ProzAufgabenPos ArchivPosition
        {
            get { return _archivPosition; }
            set
            {
                if (_archivPosition != value)
                {
                    _archivPosition = value;
                    Changed = true;
                    ArchivPositionId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ArchivPosition"));
                }
            }
        }

        private RegAuswertungFunktion _funktion;
        [Required(true)]
        public virtual RegAuswertungFunktion Funktion
        {
            get { return _funktion; }
            set
            {
                if (_funktion != value)
                {
                    _funktion = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Funktion"));
                }
            }
        }

        /// <summary>
        /// A single string, not a reference. It has no Id mirror, and its content is taken as
        /// given.
        /// </summary>
        private String _prozessIds;
        public virtual String ProzessIds
        {
            get { return _prozessIds; }
            set
            {
                if (_prozessIds != value)
                {
                    _prozessIds = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProzessIds"));
                }
            }
        }

        /// <summary>
        /// Only AuswertungId's setter resets this within the class. Direct writes raise no event
        /// and leave Changed alone.
        /// </summary>
        private Boolean _auswertungLoaded;
        [Browsable(false)]
        public Boolean AuswertungLoaded
        {
            get { return this._auswertungLoaded; }
            set { this._auswertungLoaded = value; }
        }

        private Int64 _auswertungId;
        public virtual Int64 AuswertungId
        {
            get
            {
                // The attached parent's Id takes precedence over the stored field.
                return this.Auswertung != null ? this.Auswertung.Id : this._auswertungId;
            }
            set
            {
                if (this._auswertungId != value)
                {
                    this._auswertungId = value;
                    OnPropertyChanged("AuswertungId");
                    Changed = true;
                    // When the new Id disagrees with the attached parent, the parent is cleared
                    // through the Auswertung setter. That call resets the field to 0, so the lines
                    // below restore the requested Id and clear the loaded flag. Starting from
                    // parent Id 2 and setting 5 leaves no parent and Id 5.
                    if (_auswertung != null && this._auswertung.Id != value)
                    {
                        this.Auswertung = null;
                        this._auswertungLoaded = false;
                        this._auswertungId = value;
                        OnPropertyChanged("AuswertungId");
                    }
                }
            }
        }

        /// <summary>
        /// A quiet attach: the Id is copied, or 0 for null, Changed is left alone, and only the
        /// Auswertung event can fire.
        /// </summary>
        internal protected void SetAuswertung(RegAuswertungBase value, Boolean raisePropertyChanged)
        {
            this._auswertung = value;
            if (value == null)
            {
                this._auswertungId = 0;
            }
            else
            {
                this._auswertungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Auswertung");
            }
        }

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
                // Prefers the attached position's Id over the stored field.
                return this.ArchivPosition != null ? this.ArchivPosition.Id : this._archivPositionId;
            }
            set
            {
                if (this._archivPositionId != value)
                {
                    this._archivPositionId = value;
                    OnPropertyChanged("ArchivPositionId");
                    Changed = true;
                    // Same detach-and-restore sequence as for Auswertung. The nested
                    // ArchivPosition = null call sets the field to 0, so the value is written back
                    // afterwards.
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
        /// Sets the position and its Id, or 0 for null, without setting Changed, clearing
        /// ArchivPositionLoaded or raising ArchivPositionId.
        /// </summary>
        internal protected void SetArchivPosition(ProzAufgabenPos value, Boolean raisePropertyChanged)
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

        #endregion Public Properties


        #region Equality

        /// <summary>
        /// Returns true if properties of both objects match.
        /// </summary>
        public static Boolean BaseObjectEquals(RegAuswertungZeileBase x, RegAuswertungZeileBase y)
        {
            return BaseObjectEquals(x, y, true, null);

        }

        /// <summary>
        /// Returns true if persistent properties of both objects match.
        /// </summary>
        public static Boolean BaseObjectEquals(RegAuswertungZeileBase x, RegAuswertungZeileBase y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // ProzessIds is compared as one string with ==. Texts that differ in any character,
            // including order or spacing, do not match. Auswertung and ArchivPosition are compared
            // by Id, and an ignored name skips its clause.
            return  (ignoreProperty != null && ignoreProperty("AuswertungId") || x.AuswertungId == y.AuswertungId) &&
                    (ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung) &&
                    (ignoreProperty != null && ignoreProperty("Sortierung") || x.Sortierung == y.Sortierung) &&
                    (ignoreProperty != null && ignoreProperty("ArchivPositionId") || x.ArchivPositionId == y.ArchivPositionId) &&
                    (ignoreProperty != null && ignoreProperty("Funktion") || x.Funktion == y.Funktion) &&
                    (ignoreProperty != null && ignoreProperty("ProzessIds") || x.ProzessIds == y.ProzessIds);
        }

        #endregion // Equality
    }
}
