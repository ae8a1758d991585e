/*
 * Personendaten is an abstract base object that holds a name in two parts, Name1 and Name2. Each
 * setter stores the value, sets Changed and raises PropertyChanged only when the new value differs
 * from the old one. GetInvalid returns a private subclass flagged IsInvalid, so a lookup can hand
 * back an object instead of null. BaseObjectEquals compares two instances field by field, and an
 * optional predicate can skip named properties.
 */
using System;
using System.ComponentModel;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using DrariRia;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Personendaten.
    /// </summary>
    [Serializable]
    public abstract class Personendaten : BaseObject
    {
        #region Fields

        private string _name1;
        private string _name2;
        #endregion

        #region Constructors

        /// <summary>
        /// Initialisiert eine Instanz der Klasse Personendaten.
        /// </summary>
        protected Personendaten()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Ruft den Wert Name1 in der Datenbank ab oder legt ihn fest.
        /// </summary>
        /// <value>Der Wert Name1 in der Datenbank.</value>
        [Category("1.  Allgemein")]
        [DisplayName("Name 1")]
        [Vallalia.ComponentModel.Required(true)]
        public virtual string Name1
        {
            get
            {
                return _name1;
            }
            set
            {
                // String comparison is by value: assigning an equal string leaves Changed alone
                // and raises no event, but null and "" count as different and do trigger both.
                if (_name1 != value)
                {
                    _name1 = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Name1"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert Name2 in der Datenbank ab oder legt ihn fest.
        /// </summary>
        /// <value>Der Wert Name2 in der Datenbank.</value>
        [Category("1.  Allgemein")]
        [DisplayName("Name 2")]
        [Description("Teil des Namens, der in einer zweiten Zeile gedruckt werden soll.")]
        [ListBrowsable(false)]
        public virtual string Name2
        {
            get
            {
                return _name2;
            }
            set
            {
                if (_name2 != value)
                {
                    _name2 = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Name2"));
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each call builds a new placeholder with IsInvalid already true, and its Name1 and Name2
        /// are null.
        /// </summary>
        public static Personendaten GetInvalid()
        {
            return new InvalidPersonendaten();
        }

        [Serializable]
        private class InvalidPersonendaten : Personendaten
        {
            /// <summary>
            /// The nested class is private, so GetInvalid is the only way to obtain an instance.
            /// </summary>
            internal InvalidPersonendaten()
                : base()
            {
                this.IsInvalid = true;
            }
            public override string ToString()
            {
                return GetType().ToString() + " Id " + Id + " nicht gefunden.";
            }
        }

        /// <summary>
        /// Passes true for the array flag; neither comparison here reads that flag.
        /// </summary>
        public static bool BaseObjectEquals(Personendaten x, Personendaten y)
        {
            return Personendaten.BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Example: x.Name1 "A", y.Name1 "B", equal Name2, predicate n =&gt; n == "Name1" gives
        /// true, because the Name1 check is skipped.
        /// </summary>
        public static bool BaseObjectEquals(Personendaten x, Personendaten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // This returns true for the same instance and for two nulls, before the null check
            // below can reject them.
            if (ReferenceEquals(x, y)) { return true; }
            if (x == null || y == null) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("Name1")) && x.Name1 != y.Name1) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("Name2")) && x.Name2 != y.Name2) { return false; }

            return true;
        }

        #endregion
    }

}
