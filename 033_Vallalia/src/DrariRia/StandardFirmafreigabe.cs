/*
 * Pairs a Firma with a FreizugebendeFirma, each held both as a loaded Firma object and as its Id.
 * Setting an object also sets its Id, and setting a different Id drops a loaded object whose Id no
 * longer matches. The Id getters prefer the loaded object. SetFirma and SetFreizugebendeFirma
 * write object and Id without marking Changed. Aktiv presents the inherited Geloescht flag
 * inverted, and the three Freizugebenede properties read through the loaded second company.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Business object: StandardFirmafreigabe.
    /// </summary>
    [Serializable]
    public class StandardFirmafreigabe : BaseObject
    {
        private Firma _firma = default(Firma);
        private Firma _freizugebendeFirma = default(Firma);
        private bool _firmaLoaded = false;
        private long _firmaId = default(long);

        private bool _freizugebendeFirmaLoaded = false;
        private long _freizugebendeFirmaId = default(long);


        /// <summary>
        /// Ctor
        /// </summary>
        public StandardFirmafreigabe()
        {
        }

        #region Properties

        /// <summary>
        /// Navigation.
        /// </summary>
        [Required(true)]
        [DefaultValue((string)null)]
        virtual public Firma Firma
        {
            get
            {
                return _firma;
            }
            set
            {
                // Reference comparison: a different instance with the same data still marks
                // Changed. The Id is then synced through FirmaId, which returns early if it is
                // unchanged.
                if (!ReferenceEquals(this._firma, value))
                {
                    _firma = value;
                    Changed = true;
                    this.FirmaId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Firma"));
                }
            }
        }

        /// <summary>
        /// Navigation.
        /// </summary>
        [Required(true)]
        [DefaultValue((string)null)]
        virtual public Firma FreizugebendeFirma
        {
            get
            {
                return _freizugebendeFirma;
            }
            set
            {
                if (!ReferenceEquals(this._freizugebendeFirma, value))
                {
                    _freizugebendeFirma = value;
                    Changed = true;
                    this.FreizugebendeFirmaId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("FreizugebendeFirma"));
                }
            }
        }

        [Browsable(false)]
        public bool FirmaLoaded
        {
            get
            {
                return _firmaLoaded;
            }
            set
            {
                _firmaLoaded = value;
            }
        }

        /// <summary>
        /// The Id of the Firma.
        /// </summary>
        virtual public long FirmaId
        {
            get
            {
                return (this.Firma != null) ? this.Firma.Id : _firmaId;
            }
            set
            {
                // Assigning the current Id is a no-op, so it raises no event and doesn't mark
                // Changed.
                if (_firmaId == value)
                    return;
                _firmaId = value;
                OnPropertyChanged("FirmaId");
                Changed = true;

                // Example: FirmaId = 9 with a loaded Firma of Id 4. _firmaId becomes 9, then Firma
                // = null runs the Firma setter, which writes FirmaId 0. The following lines clear
                // the loaded flag and restore 9.
                if (_firma != null && _firma.Id != value)
                {
                    this.Firma = null;
                    _firmaLoaded = false;
                    _firmaId = value;
                    OnPropertyChanged("FirmaId");
                }
            }
        }
        /// <summary>
        /// Writes both fields directly, bypassing the setters. Changed and FirmaLoaded stay as they
        /// are, and 'Firma' is raised only when asked for.
        /// </summary>
        protected internal void SetFirma(Firma value, bool raisePropertyChanged)
        {
            _firma = value;
            if (value == null)
                _firmaId = 0;
            else
                _firmaId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("Firma");
        }

        [Browsable(false)]
        public bool FreizugebendeFirmaLoaded
        {
            get
            {
                return _freizugebendeFirmaLoaded;
            }
            set
            {
                _freizugebendeFirmaLoaded = value;
            }
        }

        /// <summary>
        /// The Id of the FreizugebendeFirma.
        /// </summary>
        virtual public long FreizugebendeFirmaId
        {
            get
            {
                return (FreizugebendeFirma != null) ? FreizugebendeFirma.Id : _freizugebendeFirmaId;
            }
            set
            {
                if (_freizugebendeFirmaId == value) return;
                _freizugebendeFirmaId = value;
                OnPropertyChanged("FreizugebendeFirmaId");
                Changed = true;

                // Same as FirmaId: a mismatching loaded FreizugebendeFirma is dropped, and the Id
                // is restored after the setter has set it to 0.
                if (_freizugebendeFirma != null && _freizugebendeFirma.Id != value)
                {
                    FreizugebendeFirma = null;
                    _freizugebendeFirmaLoaded = false;
                    _freizugebendeFirmaId = value;
                    OnPropertyChanged("FreizugebendeFirmaId");
                }
            }
        }
        /// <summary>
        /// Like SetFirma, writes the object and its Id without marking Changed.
        /// </summary>
        protected internal void SetFreizugebendeFirma(Firma value, bool raisePropertyChanged)
        {
            _freizugebendeFirma = value;
            if (value == null)
                _freizugebendeFirmaId = 0;
            else
                _freizugebendeFirmaId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("FreizugebendeFirma");
        }
        #endregion

        public static bool BaseObjectEquals(StandardFirmafreigabe x, StandardFirmafreigabe y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(StandardFirmafreigabe x, StandardFirmafreigabe y,
            bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance or both null is equal; exactly one null is not.
            if (ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            // A check passes when ignoreProperty returns true for its name or when the Ids match.
            // The two-argument overload passes null, so both Ids must match.
            if (!((ignoreProperty != null && ignoreProperty("FirmaId")) || x.FirmaId == y.FirmaId))
                return false;

            if (!((ignoreProperty != null && ignoreProperty("FreizugebendeFirmaId")) || x.FreizugebendeFirmaId == y.FreizugebendeFirmaId))
                return false;

            return true;
        }

        public bool Aktiv
        {
            get
            {
                return !Geloescht;
            }
            set
            {
                // Example: Aktiv = false sets Geloescht to true. If Geloescht is already true,
                // nothing is written or raised.
                if (Geloescht == !value) return;
                Geloescht = !value;
                OnPropertyChanged("Aktiv");
            }
        }

        public short? FreizugebenedeFirmanummer
        {
            get
            {
                // Null-conditional: without a loaded FreizugebendeFirma these give null, even when
                // FreizugebendeFirmaId is set.
                return FreizugebendeFirma?.Nummer;
            }
        }

        public string FreizugebenedeFirmabezeichnung
        {
            get
            {
                return FreizugebendeFirma?.Bezeichnung;
            }
        }

        public string FreizugebenedeFirmaAccesspfad
        {
            get
            {
                return FreizugebendeFirma?.AccessPfad;
            }
        }
    }
}
