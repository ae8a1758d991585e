/*
 * Models one column of an evaluation: its parent Auswertung, a name, a sort number, a value column
 * text and a Funktion. Only Auswertung is a reference. It is mirrored by AuswertungId, whose
 * setter drops a mismatched object and clears AuswertungLoaded. SetAuswertung attaches the parent
 * without marking the column changed. BaseObjectEquals compares the parent by Id together with the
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
    public class RegAuswertungSpalteBase : BaseObject
    {
        public RegAuswertungSpalteBase() : base() { }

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
                    // The Id is written through its setter before the Auswertung event, so both
                    // reflect the new parent when listeners run. Null gives 0.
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

        private String _wertespalte;
        public virtual String Wertespalte
        {
            get { return _wertespalte; }
            set
            {
                if (_wertespalte != value)
                {
                    _wertespalte = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Wertespalte"));
                }
            }
        }

        /// <summary>
        /// A plain value compared with !=. It has no Id mirror or loaded flag.
        /// </summary>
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
        /// Reset to false only by AuswertungId's setter in this class. Its own setter raises no
        /// event and leaves Changed alone.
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
                // An attached parent's Id overrides the stored field.
                return this.Auswertung != null ? this.Auswertung.Id : this._auswertungId;
            }
            set
            {
                if (this._auswertungId != value)
                {
                    this._auswertungId = value;
                    OnPropertyChanged("AuswertungId");
                    Changed = true;
                    // A different Id detaches the parent. The nested Auswertung = null call drives
                    // the field to 0, so it is written back here. For example, with parent Id 4
                    // attached, setting 6 leaves no parent and Id 6.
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
        /// Attaches the parent and copies its Id, or 0 for null, without setting Changed or raising
        /// AuswertungId. Only the Auswertung event may be raised.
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

        #endregion Public Properties


        #region Equality

        /// <summary>
        /// Returns true if properties of both objects match.
        /// </summary>
        public static Boolean BaseObjectEquals(RegAuswertungSpalteBase x, RegAuswertungSpalteBase y)
        {
            return BaseObjectEquals(x, y, true, null);

        }

        /// <summary>
        /// Returns true if persistent properties of both objects match.
        /// </summary>
        public static Boolean BaseObjectEquals(RegAuswertungSpalteBase x, RegAuswertungSpalteBase y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // Each clause is skipped when ignoreProperty returns true for its name. Strings use
            // ==, so a null Wertespalte differs from an empty one.
            return  (ignoreProperty != null && ignoreProperty("AuswertungId") || x.AuswertungId == y.AuswertungId) &&
                    (ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung) &&
                    (ignoreProperty != null && ignoreProperty("Sortierung") || x.Sortierung == y.Sortierung) &&
                    (ignoreProperty != null && ignoreProperty("Wertespalte") || x.Wertespalte == y.Wertespalte) &&
                    (ignoreProperty != null && ignoreProperty("Funktion") || x.Funktion == y.Funktion);
        }

        #endregion // Equality
    }
}
