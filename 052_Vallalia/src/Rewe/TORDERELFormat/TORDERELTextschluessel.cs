/*
 * Builds one text-key record from a row that has already been split into string fields. The
 * columns are read in a fixed order: key number, label, reference key, debit account, credit
 * account and language id. Each column is parsed with a TORDERELFormatManager helper. Each
 * property except SpracheId carries attributes for its header label and field order, and some also
 * carry a maximum length and a required flag.
 */
using System;
namespace Vallalia.Rewe.TORDERELFormat
{
    /// <summary>
    /// Default Klasse für Datenverarbeitung Torderel
    /// </summary>
    [Serializable()]
    public class TORDERELTextSchluessel
    {
        /// <summary>
        /// zeile must hold at least one element, because index 0 is read without a length check. A
        /// row of three fields, for example, fills TSNr, Beschriftung and RefTS and leaves both
        /// accounts at 0 and SpracheId at null.
        /// </summary>
        public TORDERELTextSchluessel(String[] zeile)
        {
            _tsnr = TORDERELFormatManager.GetValueAsShort(zeile[0]);
            // Every column after the first is parsed only when the row is long enough, so short
            // rows leave the remaining fields at their defaults.
            if (zeile.Length > 1)
            {
                _beschriftung = TORDERELFormatManager.GetValueAsString(zeile[1]);
            }
            if (zeile.Length > 2)
            {
                _refts = TORDERELFormatManager.GetValueAsShort(zeile[2]);
            }
            if (zeile.Length > 3)
            {
                _kontosoll = TORDERELFormatManager.GetValueAsUint(zeile[3]);
            }
            if (zeile.Length > 4)
            {
                _kontohaben = TORDERELFormatManager.GetValueAsUint(zeile[4]);
            }
            if (zeile.Length > 5)
            {
                SpracheId = TORDERELFormatManager.GetValueAsString(zeile[5]);
            }
        }

        private short _tsnr;
        [Required(true)]
        [MaxLength(4)]
        [HeaderDescriptionAttribute("TS-Nr.")]
        [FieldOrderAttribute(1)]
        public short TSNr
        {
            get
            {
                return _tsnr;
            }
            set
            {
                _tsnr = value;
            }
        }

        private String _beschriftung;
        [MaxLength(40)]
        [HeaderDescriptionAttribute("Beschriftung")]
        [FieldOrderAttribute(2)]
        public String Beschriftung
        {
            get
            {
                return _beschriftung;
            }
            set
            {
                _beschriftung = value;
            }
        }

        private short _refts;
        [Required(true)]
        [MaxLength(4)]
        [HeaderDescriptionAttribute("Ref.-TS")]
        [FieldOrderAttribute(3)]
        public short RefTS
        {
            get
            {
                return _refts;
            }
            set
            {
                _refts = value;
            }
        }

        /// <summary>
        /// Account numbers are stored as uint, with at most nine digits according to MaxLength.
        /// </summary>
        private uint _kontosoll;
        [MaxLength(9)]
        [HeaderDescriptionAttribute("Konto Soll")]
        [FieldOrderAttribute(4)]
        public uint KontoSoll
        {
            get
            {
                return _kontosoll;
            }
            set
            {
                _kontosoll = value;
            }
        }

        private uint _kontohaben;
        [MaxLength(9)]
        [HeaderDescriptionAttribute("Konto Haben")]
        [FieldOrderAttribute(5)]
        public uint KontoHaben
        {
            get
            {
                return _kontohaben;
            }
            set
            {
                _kontohaben = value;
            }
        }

        /// <summary>
        /// Unlike the other properties, SpracheId has no backing field and no attributes.
        /// </summary>
        public String SpracheId
        {
            get;
            set;
        }
    }
}
