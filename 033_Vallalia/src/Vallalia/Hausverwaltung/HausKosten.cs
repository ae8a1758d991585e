/*
 * Holds one cost entry for a house as a change-tracked object: a Haus reference, a date, a cost
 * kind and an amount. Each data setter acts only on a real change, setting Changed and raising
 * PropertyChanged. Haus is paired with _hausId and _hausLoaded: assigning a Haus writes its Id
 * through HausId, and assigning a different Id drops the loaded Haus. SetHaus fills the reference
 * without marking the entry changed, and BaseObjectEquals compares entries by HausId, Per, Art and
 * Betrag.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
    [Serializable]
    public class HausKosten : BaseObject
    {
        private Haus _haus;
        private DateTime _per;
        private HvEMKostenart _art;
        private decimal _betrag;

        public HausKosten() : base() { }

        #region Public Properties
        /// <summary>
        /// Cascade is the action declared for when the referenced Haus is deleted.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Haus Haus
        {
            get
            {
                return _haus;
            }
            set
            {
                // Compared by reference, so even a different instance with the same Id counts as a
                // change and re-syncs HausId before the Haus event is raised.
                if (!ReferenceEquals(_haus, value))
                {
                    _haus = value;
                    Changed = true;
                    HausId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Haus"));
                }
            }
        }

        [DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(DateConverter))]
        public virtual DateTime Per
        {
            get
            {
                return _per;
            }
            set
            {
                // DateTime != compares ticks only, so a value that differs only in Kind is not a
                // change.
                if (_per != value)
                {
                    _per = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Per"));
                }
            }
        }

        public virtual HvEMKostenart Art
        {
            get
            {
                return _art;
            }
            set
            {
                if (_art != value)
                {
                    _art = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Art"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual decimal Betrag
        {
            get
            {
                return _betrag;
            }
            set
            {
                // Decimal != compares numeric value, so replacing 12.5 with 12.50 raises nothing.
                if (_betrag != value)
                {
                    _betrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        #endregion

        #region Referenz-Objekt-ID'S
        private bool _hausLoaded;
        private long _hausId;


        #region HausId, HausLoaded, SetHaus
        /// <summary>
        /// This method is internal and only should be used by the framework.
        /// </summary>
        [Browsable(false)]
        public bool HausLoaded
        {
            get { return _hausLoaded; }
            set { _hausLoaded = value; }
        }

        /// <summary>
        /// Id of the corresponding Haus object.
        /// </summary>
        public virtual long HausId
        {
            get
            {
                // Reads the loaded Haus's current Id when one is loaded; the stored field counts
                // only while Haus is null.
                return Haus == null ? _hausId : Haus.Id;
            }
            set
            {
                if (_hausId != value)
                {
                    _hausId = value;
                    OnPropertyChanged("HausId");
                    Changed = true;
                    // If a loaded Haus has another Id, it is dropped. Trace with Haus.Id 3 and
                    // value 7: _hausId becomes 7, then Haus = null calls HausId = 0 and zeroes the
                    // field. The next lines clear the Loaded flag, restore 7 and raise HausId
                    // again.
                    if ((_haus != null) && (_haus.Id != value))
                    {
                        this.Haus = null;
                        _hausLoaded = false;
                        _hausId = value;
                        OnPropertyChanged("HausId");
                    }
                }
            }
        }

        /// <summary>
        /// This method is internal and only should be used by the framework.
        /// </summary>
        protected internal void SetHaus(Haus value, bool raisePropertyChanged)
        {
            // Sets the reference and its Id (0 for null) without setting Changed or touching
            // HausLoaded, and raises only the Haus event when asked.
            _haus = value;
            if (value == null)
                _hausId = 0L;
            else
                _hausId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Haus");
        }
        #endregion

        #endregion

        #region Equality
        /// <summary>
        /// Vergleicht die Werte zweier HausKosten-Objekte und gibt das Ergebnis als Boolean-Wert zurück.
        /// </summary>

        public static bool BaseObjectEquals(HausKosten x, HausKosten y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(HausKosten x, HausKosten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // A clause passes if ignoreProperty returns true for that name or the values match.
            // Haus is compared by HausId, so an entry with no Haus loaded equals one with a loaded
            // Haus of the same Id.
            if (((ignoreProperty != null && ignoreProperty("HausId")) || (x.HausId == y.HausId)) &&
                ((ignoreProperty != null && ignoreProperty("Per")) || (x.Per == y.Per)) &&
                ((ignoreProperty != null && ignoreProperty("Art")) || (x.Art == y.Art)) &&
                ((ignoreProperty != null && ignoreProperty("Betrag")) || (x.Betrag == y.Betrag)))
                return true;
            return false;
        }
        #endregion
    }
}
