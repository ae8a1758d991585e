/*
 * Holds a document's content bytes and a CRC32 value as a change-tracked object. Each setter acts
 * only on a differing value, sets Changed and raises PropertyChanged, and BaseObjectEquals
 * compares two instances by these two values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Diagnostics;
using DrariRia;

namespace Vallalia.Kanzlei
{
    /// <summary />
    [Serializable]
    public class DokInhalt : BaseObject
    {
        private byte[] _inhalt;
        private int _cRC32;

        /// <summary />
        public DokInhalt()
            : base()
        {
        }

    #region Business Properties and Methods

        /// <summary />
        [DisplayName("Inhalt")]
        [Required(true)]
        public virtual byte[] Inhalt
        {
            get { return _inhalt; }
            set
            {
                // Array != compares references, so only assigning a different array instance
                // counts as a change; in-place edits do not.
                if (_inhalt != value)
                {
                    _inhalt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Inhalt"));
                }
            }
        }

        /// <summary />
        [DisplayFormat("0.")]
        public virtual int CRC32
        {
            get { return _cRC32; }
            set
            {
                if (_cRC32 != value)
                {
                    _cRC32 = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("CRC32"));
                }
            }
        }

        /// <summary>
        /// Passes true for treatNullAndEmptyArrayAsEqual and no ignore predicate.
        /// </summary>
        public static bool BaseObjectEquals(DokInhalt x, DokInhalt y)
        {
            return BaseObjectEquals(x, y, true);
        }

        public static bool BaseObjectEquals(DokInhalt x, DokInhalt y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (((x == null) || (y == null)))
                return false;

            // Inhalt goes to ArrayHelper.Equals with the flag passed on, and a true ignoreProperty
            // result skips that property. CRC32 is compared as stored; nothing here recomputes it
            // from Inhalt.
            return (((ignoreProperty != null && ignoreProperty("Inhalt")) || (Vallalia.Common.ArrayHelper.Equals(x.Inhalt, y.Inhalt, treatNullAndEmptyArrayAsEqual))) 
                 && ((ignoreProperty != null && ignoreProperty("CRC32")) || (x.CRC32 == y.CRC32)));
        }

    #endregion
    }
}
