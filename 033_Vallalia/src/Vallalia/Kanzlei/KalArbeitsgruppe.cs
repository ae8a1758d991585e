/*
 * Holds a work group with a label, a long number and a yes/no flag, all plain scalars without
 * linked objects. Each setter ignores an unchanged value; otherwise it stores the value, sets
 * Changed and raises a notification under the property's name. BaseObjectEquals compares the three
 * values, skipping any name the caller's predicate excludes.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Arbeitsgruppe&lt;br/&gt;&lt;br/&gt;Business Object: KalArbeitsgruppe&lt;br/&gt;Tabelle: HD_KAL_ARBEITSGRUPPE&lt;br/&gt;ID-Feld: HD_KAL_ARBEITSGRUPPE_ID
    /// </summary>
    [Serializable()]
    [ArchivStammsatz()]
    public class KalArbeitsgruppe : Vallalia.BaseObject
    {
        #region Private Properties

        private string _bezeichnung;
        /// <summary>
        /// Plain long with no linked object in this class; reads as 0 when never set.
        /// </summary>
        private long _idVorprogramm;
        /// <summary>
        /// Displayed through JaNeinConverter; unset it reads as false.
        /// </summary>
        private bool _firmenArbeitsgruppe;
        #endregion

        #region Konstruktoren


        public KalArbeitsgruppe()
        {

        }

        #endregion



        #region Properties

        #region Bezeichnung
        /// <summary>
        /// Bezeichnung -Phonetischer Suchbegriff-&lt;br/&gt;&lt;br/&gt;
        /// </summary>

        public virtual string Bezeichnung
        {
            get
            {
                return _bezeichnung;
            }
            set
            {
                // Content comparison: an equal string in another instance is ignored, but
                // switching between null and the empty string sets Changed.
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }
        #endregion

        #region IdVorprogramm
        /// <summary>
        /// IdVorprogramm&lt;br/&gt;&lt;br/&gt;
        /// </summary>
        [DisplayFormat("0.")]
        public virtual long IdVorprogramm
        {
            get
            {
                return _idVorprogramm;
            }
            set
            {
                if (_idVorprogramm != value)
                {
                    _idVorprogramm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IdVorprogramm"));
                }
            }
        }
        #endregion

        #region FirmenArbeitsgruppe
        /// <summary>
        /// FirmenArbeitsgruppe&lt;br/&gt;&lt;br/&gt;
        /// </summary>
        [Required(true)]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool FirmenArbeitsgruppe
        {
            get
            {
                return _firmenArbeitsgruppe;
            }
            set
            {
                // Only a real flip between true and false sets Changed and raises the
                // notification.
                if (_firmenArbeitsgruppe != value)
                {
                    _firmenArbeitsgruppe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FirmenArbeitsgruppe"));
                }
            }
        }
        #endregion



        #endregion
        #region BaseObject Members

        public static bool BaseObjectEquals(KalArbeitsgruppe x, KalArbeitsgruppe y)
        {
            return BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// Reference-equal arguments, two nulls included, are equal; one null is not. Otherwise
        /// Bezeichnung, IdVorprogramm and FirmenArbeitsgruppe are compared in that order, and the
        /// first difference not excluded by ignoreProperty returns false. For example, excluding
        /// "IdVorprogramm" makes two groups with the same label and flag equal whatever their
        /// numbers.
        /// </summary>
        public static bool BaseObjectEquals(KalArbeitsgruppe x, KalArbeitsgruppe y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }
            if (!(ignoreProperty != null && ignoreProperty("Bezeichnung")))
            {
                if (x.Bezeichnung != y.Bezeichnung) { return false; }

            }

            if (!(ignoreProperty != null && ignoreProperty("IdVorprogramm")))
            {
                if (x.IdVorprogramm != y.IdVorprogramm) { return false; }

            }

            if (!(ignoreProperty != null && ignoreProperty("FirmenArbeitsgruppe")))
            {
                if (x.FirmenArbeitsgruppe != y.FirmenArbeitsgruppe) { return false; }

            }


            return true;
        }
        #endregion




    }
}
