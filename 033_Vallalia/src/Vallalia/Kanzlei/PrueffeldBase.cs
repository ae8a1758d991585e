/*
 * Defines a record with a number, a designation and two yes/no flags. Each setter raises
 * PropertyChanged and sets Changed only when the value actually differs. ToString joins number and
 * designation for display, and BaseObjectEquals compares all four values.
 * EditorBrowsableState.Never hides the type from IntelliSense.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [Serializable]
    [ArchivStammsatz]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PrueffeldBase : BaseObject
    {
        private int _nummer;
        private string _bezeichnung;
        private bool _internesRisiko;
        private bool _externesRisiko;
 
        public PrueffeldBase() { }

        /// <summary>
        /// Required together with the designation. Comparison is plain int equality.
        /// </summary>
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int Nummer
        {
            get { return _nummer; }
            set
            {
                if (_nummer != value)
                {
                    _nummer = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }

        /// <summary>
        /// String != compares content, so an equal string from another instance is not a change.
        /// </summary>
        [Required(true)]
        public virtual string Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool InternesRisiko
        {
            get { return _internesRisiko; }
            set
            {
                if (_internesRisiko != value)
                {
                    _internesRisiko = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("InternesRisiko"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool ExternesRisiko
        {
            get { return _externesRisiko; }
            set
            {
                if (_externesRisiko != value)
                {
                    _externesRisiko = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ExternesRisiko"));
                }
            }
        }

        /// <summary>
        /// For example, 12 and "Kasse" give "12 - Kasse". A null Bezeichnung gives "12 - " because
        /// concatenating null adds nothing.
        /// </summary>
        public override string ToString()
        {
            return Nummer.ToString() + " - " + Bezeichnung;
        }

        public static bool BaseObjectEquals(PrueffeldBase x, PrueffeldBase y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// A reference match or two nulls are equal; a single null is not. Otherwise Nummer,
        /// Bezeichnung and both flags must each match unless ignoreProperty names them. For
        /// example, skipping "Bezeichnung" makes records equal when they agree on the number and
        /// both flags.
        /// </summary>
        public static bool BaseObjectEquals(PrueffeldBase x, PrueffeldBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if ((x == null) || (y == null)) return false;
            if (((ignoreProperty != null) && ignoreProperty("Nummer")) || (x.Nummer == y.Nummer))
                if (((ignoreProperty != null) && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung))
                    if (((ignoreProperty != null) && ignoreProperty("InternesRisiko")) || (x.InternesRisiko == y.InternesRisiko))
                        if (((ignoreProperty != null) && ignoreProperty("ExternesRisiko")) || (x.ExternesRisiko == y.ExternesRisiko))
                            return true;
            return false;
        }
    }
}
