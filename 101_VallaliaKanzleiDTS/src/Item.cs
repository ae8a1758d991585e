using System;
using System.IO;

namespace Vallalia.Kanzlei.DTS
{
    /// <summary>
    /// Diese Klasse wird verwendet, um ein Dokument darzustellen.
    /// </summary>
    public class Item
    {
        #region private fields

        private readonly ItemTypeEnum _docType;
        private readonly string _filename;
        private readonly string _name;
        private readonly string _ext;
        private readonly string _mandantnummer;
        private Int32 _rotate;
        private Boolean _flipH;
        private Boolean _flipV;
        #endregion

        #region Konstruktors

        /// <summary>
        /// Items created this way have an empty client number.
        /// </summary>
        public Item(String filename, ItemTypeEnum type)
            : this(filename, type, String.Empty)
        {}

        public Item(String filename, ItemTypeEnum type, String mdnr)
        {
            _filename = filename;
            _docType = type;
            // Name and Extension are taken once from the path here and never recomputed.
            _name = Path.GetFileName(filename);
            _ext = Path.GetExtension(filename);
            _mandantnummer = mdnr;
        }

        ~Item() { GC.SuppressFinalize(this); }
        #endregion


        #region Properties

        /// <summary>
        /// Gibt die Mandantennummer zu dem importierten Dokument an
        /// </summary>
        public String Mandantnummer
        {
            get { return _mandantnummer; }
        }

        /// <summary>
        /// Stellt den Dateinamen mit vollen Pfad dar.
        /// </summary>
        public String Filename
        {
            get { return _filename; }
        }

        /// <summary>
        /// Gibt den Dokumenttyp dieses Dokuments zurück.
        /// </summary>
        public ItemTypeEnum ItemTyp
        {
            get { return _docType; }
        }

        /// <summary>
        /// Gibt die Dateiendung zurück
        /// </summary>
        public String Extension
        {
            get { return _ext; }
        }

        /// <summary>
        /// Stellt den Dateinamen (ohne vollen Pfad dar)
        /// </summary>
        public String Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Size of the file in bytes, read when asked; 0 once the file is gone.
        /// </summary>
        public long FileSize
        {
            get { return File.Exists(_filename) ? new FileInfo(_filename).Length : 0; }
        }

        /// <summary>
        /// Legt fest ob das Dokument horizontal gespiegelt wird.
        /// </summary>
        public Boolean FlipHorizontal
        {
            get { return _flipH; }
            set
            {
                if (_flipH == value) return;
                // Toggling a flip on a rotated item mirrors the angle, e.g. 90 becomes 270 and 180 stays.
                // An angle of 0 stays 0. Setting the same value again changes nothing.
                if (_rotate != 0)
                    _rotate = (360 - _rotate) % 360;
                _flipH = value;
            }
        }

        /// <summary>
        /// Legt fest ob das Dokument vertikal gespiegelt wird.
        /// </summary>
        public Boolean FlipVertical
        {
            get { return _flipV; }
            set
            {
                if (_flipV == value) return;
                if (_rotate != 0)
                    _rotate = (360 - _rotate) % 360;
                _flipV = value;
            }
        }

        /// <summary>
        /// Legt fest um welchen Winkel das Dokument in Zusammenhang der flips gedreht dargestellt
        /// wird.
        /// </summary>
        public Int32 RotationDegree
        {
            get { return _rotate; }
            // The angle is reduced modulo 360, e.g. 450 becomes 90. C# keeps the sign of %, so -90
            // stays -90 and -450 becomes -90.
            set { _rotate = value % 360; }
        }
        #endregion
    }
}
