using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Standardbank in einem Land
    /// </summary>
    [Serializable()]
    public class Standardbank : BaseObject
    {
        private Bankverwendung _art;
        private Bankverbindung _bankverbindung;
        private bool _bankverbindungLoaded;
        /// <summary>
        /// Holds the id when only the key is known and no Bankverbindung object is loaded. The
        /// getter of BankverbindungId prefers the loaded object's Id over this field.
        /// </summary>
        private long _bankverbindungId;

        #region Konstruktoren
        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        public Standardbank() { }
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Art der Bank
        /// </summary>
        [DisplayName("Art")]
        [Description("Art der Bank.")]
        [Required(true)]
        public virtual Bankverwendung Art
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
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Art)));
                }
            }
        }

        /// <summary>
        /// die Bankverbindung
        /// </summary>
        [DisplayName("Bankverbindung")]
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue((string)null)]
        public virtual Bankverbindung Bankverbindung
        {
            get
            {
                return _bankverbindung;
            }
            set
            {
                if (_bankverbindung != value)
                {
                    _bankverbindung = value;
                    Changed = true;
                    // The field is assigned before the id. The id setter therefore sees the new
                    // object, whose Id matches, and keeps the reference. Setting the id first
                    // would let it compare against the previous object and clear it. A null value
                    // gives id 0.
                    BankverbindungId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Bankverbindung)));
                }
            }
        }

        /// <summary>
        /// Ob Bankverbindung gesetzt ist.
        /// </summary>
        [Browsable(false)]
        public bool BankverbindungLoaded
        {
            get
            {
                return _bankverbindungLoaded;
            }
            set
            {
                _bankverbindungLoaded = value;
            }
        }

        /// <summary>
        /// Die Id der Bankverbindung.
        /// </summary>
        public virtual long BankverbindungId
        {
            get
            {
                Bankverbindung bankverb = Bankverbindung;
                // A loaded object wins over the stored field, so both cannot disagree when read.
                return (bankverb != null ? bankverb.Id : _bankverbindungId);
            }
            set
            {
                if (_bankverbindungId == value)
                    return;

                _bankverbindungId = value;
                OnPropertyChanged("BankverbindungId");

                Changed = true;

                // Dynamische Entitätsreferenz zurücksetzen.
                if (_bankverbindung != null && _bankverbindung.Id != value)
                {
                    Bankverbindung = null;
                    _bankverbindungLoaded = false;
                    _bankverbindungId = value;
                    OnPropertyChanged("BankverbindungId");
                }
            }
        }
        #endregion

        #region Methoden
        /// <summary>
        /// Loading path: sets the object and id without setting Changed and without touching
        /// _bankverbindungLoaded. PropertyChanged fires only on request.
        /// </summary>
        protected internal void SetBankverbindung(Bankverbindung value, bool raisePropertyChanged)
        {
            _bankverbindung = value;
            if (value == null)
                _bankverbindungId = 0;
            else
                _bankverbindungId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged(nameof(Bankverbindung));
        }

        /// <summary>
        /// Ob zwei Standardbanken bez. ihres Inhalts gleich sind.
        /// </summary>
        /// <param name="x">Die 1. Standardbank.</param>
        /// <param name="y">Die 2. Standardbank.</param>
        /// <returns>True, falls sie gleich sind.</returns>
        public static bool BaseObjectEquals(Standardbank x, Standardbank y)
        {
            return BaseObjectEquals(x, y, true);
        }
        /// <summary>
        /// Ob zwei Standardbanken bez. ihres Inhalts gleich sind.
        /// </summary>
        /// <param name="x">Die 1. Standardbank.</param>
        /// <param name="y">Die 2. Standardbank.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Behandelt null und eine leere Liste gleich.</param>
        /// <param name="ignoreProperty">Funktion liefert true, falls die übergebene Eigenschaft ignoriert werden soll.</param>
        /// <returns>True, falls sie gleich sind.</returns>
        public static bool BaseObjectEquals(Standardbank x, Standardbank y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            if ((ignoreProperty != null && ignoreProperty("Art")) || x.Art == y.Art)
            {
                // Compares by id, not by the content of the Bankverbindung. Two entries referring
                // to the same id are equal even if the loaded objects differ.
                if ((ignoreProperty != null && ignoreProperty("BankverbindungId")) || x.BankverbindungId == y.BankverbindungId)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
