/*
 * PostfachAnschrift is a postal address built around a post-office box number, adding Postfach to
 * the inherited Anschrift fields. Its setter marks Changed and raises PropertyChanged only on a
 * real change. ToString gives a one-line form, and BaseObjectEquals checks the inherited fields
 * before Postfach.
 */
using System;
using System.ComponentModel;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Deutsche Postfachanschrift
    /// </summary>
    [Serializable]
    [DisplayName("Postfach")]
    [PropertyDisplayOrder("Postfach|PLZ|Ort|Gemeinde|Bundesland|Land")]
    public class PostfachAnschrift : Anschrift
    {
        #region Fields

        private string _postfach;
        #endregion

        #region Constructors

        public PostfachAnschrift() : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Ruft den Wert Postfach in der Datenbank ab oder legt ihn fest.
        /// </summary>
        /// <value>Der Wert Postfach in der Datenbank.</value>
        [DisplayName("Postfach")]
        public virtual string Postfach
        {
            get
            {
                return _postfach;
            }
            set
            {
                // Assigning the current value again does nothing, so Changed stays as it was and
                // no event is raised.
                if (_postfach != value)
                {
                    _postfach = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Postfach"));
                }
            }
        }

        #endregion

        public override string ToString()
        {
            // Example: Postfach "12 34", PLZ "10115", Ort "Berlin" gives "Postfach 12 34; 10115
            // Berlin". Null parts become empty text in the concatenation.
            return "Postfach " + this.Postfach + "; " + this.PLZ + " " + this.Ort;
        }

        #region Methods

        public static bool BaseObjectEquals(PostfachAnschrift x, PostfachAnschrift y)
        {
            // The flag true is forwarded to the Anschrift comparison.
            return PostfachAnschrift.BaseObjectEquals(x, y, true);
        }

        public static bool BaseObjectEquals(PostfachAnschrift x, PostfachAnschrift y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal at once; a single null is unequal.
            if (ReferenceEquals(x, y)) { return true; }
            if (x == null || y == null) { return false; }
            // The base comparison gets the same ignoreProperty, so inherited address fields can
            // be skipped too.
            if (!Anschrift.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty)) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("Postfach")) && x.Postfach != y.Postfach) { return false; }

            return true;
        }

        #endregion

    }
}
