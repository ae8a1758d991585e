using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq.Expressions;
using System.Xml.XPath;
using Vallalia.Interfaces;
using System.ComponentModel;
using System.Text;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.ApplicationServices;
using Vallalia.AuthLib;
using Vallalia.Interop;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Business object for a client's electronic tax filing settings. Every setter raises
    /// PropertyChanged and sets Changed only when the new value differs from the stored one.
    /// </summary>
    [Serializable()]

    /// <summary>
    /// Business object that maps to table business object 'MandantElster'.
    /// </summary>
    public class MandantElster : BaseObject
    {
        #region backing fields Mandant
        private Mandant _mandant;
        #endregion

        #region backing fields Steuer
        private string _steuer;
        #endregion

        #region backing fields Teilnahme
        private bool _teilnahme;
        #endregion

        #region backing fields Mandantname
        private string _mandantname;
        #endregion

        #region backing fields MandantenVorname
        private string _mandantenVorname;
        #endregion

        #region backing fields InitPrintCopies
        private short _initPrintCopies;
        #endregion

        #region backing fields BeraterTyp
        private short _beraterTyp;
        #endregion

        #region backing fields Zertifikat
        private string _zertifikat;
        #endregion

        #region backing fields Giltfuer
        private int _giltfuer;
        #endregion

        #region backing fields Passwort
        private byte[] _passwort;
        #endregion

        #region backing fields MandantennameZM
        private string _mandantennameZM;
        #endregion

        #region backing fields ZmViaElma5Verfahren
        private bool _zmViaElma5Verfahren;
        #endregion

        #region backing fields SelectedMandantEmail
        private string _selectedMandantEmail;

        #endregion

        #region constructors
        /// <summary>
        /// Business object constructor.
        /// </summary>
        public MandantElster()
        {
        }
        #endregion

        #region public properties

        #region property Mandant
        /// <summary>
        ///   A reference to class instance 'Mandant'. This is a required property.
        /// <para>
        /// PrimaryKey reference
        /// </para>
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant Mandant
        {
            get { return _mandant; }
            set
            {
                // Strings and references are compared with !=, so assigning an equal value raises
                // no event and leaves Changed untouched. For strings, null and "" still count as
                // different.
                if (_mandant != value)
                {
                    // The field is assigned before MandantId. When the MandantId setter then runs,
                    // it finds a reference whose Id matches and keeps it instead of dropping it.
                    _mandant = value;
                    Changed = true;
                    MandantId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        #endregion

        #region property Steuer
        [Required(true)]
        public virtual string Steuer
        {
            get { return _steuer; }
            set
            {
                if (_steuer != value)
                {
                    _steuer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuer"));
                }
            }
        }
        #endregion

        #region property Teilnahme
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Teilnahme
        {
            get { return _teilnahme; }
            set
            {
                if (_teilnahme != value)
                {
                    _teilnahme = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Teilnahme"));
                }
            }
        }
        #endregion

        #region property Mandantname
        public virtual string Mandantname
        {
            get { return _mandantname; }
            set
            {
                if (_mandantname != value)
                {
                    _mandantname = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandantname"));
                }
            }
        }
        #endregion

        #region property MandantenVorname
        public virtual string MandantenVorname
        {
            get { return _mandantenVorname; }
            set
            {
                if (_mandantenVorname != value)
                {
                    _mandantenVorname = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MandantenVorname"));
                }
            }
        }
        #endregion

        #region property InitPrintCopies
        [DisplayFormat("0.")]
        public virtual short InitPrintCopies
        {
            get { return _initPrintCopies; }
            set
            {
                if (_initPrintCopies != value)
                {
                    _initPrintCopies = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("InitPrintCopies"));
                }
            }
        }
        #endregion

        #region property BeraterTyp
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual short BeraterTyp
        {
            get { return _beraterTyp; }
            set
            {
                if (_beraterTyp != value)
                {
                    _beraterTyp = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BeraterTyp"));
                }
            }
        }
        #endregion

        #region property Zertifikat
        public virtual string Zertifikat
        {
            get { return _zertifikat; }
            set
            {
                if (_zertifikat != value)
                {
                    _zertifikat = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zertifikat"));
                }
            }
        }
        #endregion

        #region property Giltfuer
        [DisplayFormat("0.")]
        public virtual int Giltfuer
        {
            get { return _giltfuer; }
            set
            {
                if (_giltfuer != value)
                {
                    _giltfuer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Giltfuer"));
                }
            }
        }
        #endregion

        #region property Passwort
        /// <summary>
        /// Holds the encoded password bytes. Use PasswordText to read or write the plain text.
        /// </summary>
        public virtual byte[] Passwort
        {
            get { return _passwort; }
            set
            {
                // This compares array references, not contents. A new array with the same bytes
                // still counts as a change.
                if (_passwort != value)
                {
                    _passwort = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Passwort"));
                }
            }
        }
        #endregion

        #region property MandantennameZM
        public virtual string MandantennameZM
        {
            get { return _mandantennameZM; }
            set
            {
                if (_mandantennameZM != value)
                {
                    _mandantennameZM = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MandantennameZM"));
                }
            }
        }
        #endregion

        #region property ZmViaElma5Verfahren
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool ZmViaElma5Verfahren
        {
            get { return _zmViaElma5Verfahren; }
            set
            {
                if (_zmViaElma5Verfahren != value)
                {
                    _zmViaElma5Verfahren = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZmViaElma5Verfahren"));
                }
            }
        }
        #endregion

        #region property SelectedMandantEmail
        public virtual string SelectedMandantEmail
        {
            get { return _selectedMandantEmail; }
            set
            {
                if (_selectedMandantEmail != value)
                {
                    _selectedMandantEmail = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SelectedMandantEmail"));
                }
            }
        }
        #endregion
        #endregion

        #region public Methods
        #region MandantLoaded Property
        private bool _mandantLoaded;

        /// <summary>
        /// if true the reference property Mandant is loaded else not
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded
        {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }
        #endregion

        #region MandantId Property
        private long _mandantId;

        /// <summary>
        /// Foreign key property of reference property <see cref="Mandant" />
        /// </summary>
        public virtual long MandantId
        {
            // A loaded reference takes precedence over the stored key, so the key follows the
            // reference's current Id.
            get { return Mandant == null ? _mandantId : Mandant.Id; }

            set
            {
                if (_mandantId == value)
                {
                    return;
                }

                _mandantId = value;
                OnPropertyChanged("MandantId");

                Changed = true;

                // A key that no longer matches the loaded reference makes the reference stale, so
                // the reference is dropped.
                if (_mandant != null)
                {
                    if (_mandant.Id != value)
                    { 
                        // Assigning null runs the Mandant setter, which in turn sets MandantId to
                        // 0 and overwrites _mandantId. The value is therefore restored and
                        // announced again below.
                        Mandant = null;
                        // The cleared flag marks the reference as unloaded, so it will be fetched
                        // again for the new key.
                        _mandantLoaded = false;
                        _mandantId = value;
                        OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to set the 'backing' field of reference property Mandant directly. By this, events that should be raised
        ///  when setting the property are suppressed explicitly.
        /// </summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            // Unlike the Mandant setter, this sets neither Changed nor MandantLoaded. The key is
            // kept equal to the reference's Id, and 0 stands for no reference.
            _mandant = value;
            if (value == null)
            {
                _mandantId = 0;
            }
            else
            {
                _mandantId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
        }
        #endregion

        #region Equals helper
        /// <summary>
        /// Attribute-wise comparison of two instances
        /// </summary>
        /// <param name="x">first instance</param>
        /// <param name="y">second instance (=null)</param>
        /// <returns>returns true when the objects are identical</returns>
        public static bool BaseObjectEquals(MandantElster x, MandantElster y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Attribute-wise comparison of two instances
        /// </summary>
        /// <param name="x">first instance</param>
        /// <param name="y">second instance (=null)</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">if true NULL and empty Arrays are treated as equal</param>
        /// <param name="ignoreProperty">A delegate that indicates which property should <b>not</b> be considered in the
        ///  comparison. If <i>ignoreProperty</i> returns true for a given propertyname, the property with this name is not
        ///  considered in the comparison.</param>
        /// <returns>returns true when the objects are identical</returns>
        public static bool BaseObjectEquals(MandantElster x, MandantElster y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Two nulls, or the same instance, are equal. Exactly one null is unequal.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // if MandantElster is used to contain parameters for a stored procedure, we ignore 'MandantId'
            if (ignoreProperty != null && ignoreProperty("MandantId") == true || x.MandantId == y.MandantId)
            {
                // if MandantElster is used to contain parameters for a stored procedure, we ignore 'Steuer'
                if (ignoreProperty != null && ignoreProperty("Steuer") == true || x.Steuer == y.Steuer)
                {
                    // if MandantElster is used to contain parameters for a stored procedure, we ignore 'Teilnahme'
                    if (ignoreProperty != null && ignoreProperty("Teilnahme") == true || x.Teilnahme == y.Teilnahme)
                    {
                        // if MandantElster is used to contain parameters for a stored procedure, we ignore 'Mandantname'
                        if (ignoreProperty != null && ignoreProperty("Mandantname") == true || x.Mandantname == y.Mandantname)
                        {
                            // if MandantElster is used to contain parameters for a stored procedure, we ignore 'MandantenVorname'
                            if (ignoreProperty != null && ignoreProperty("MandantenVorname") == true || x.MandantenVorname == y.MandantenVorname)
                            {
                                // if MandantElster is used to contain parameters for a stored procedure, we ignore 'InitPrintCopies'
                                if (ignoreProperty != null && ignoreProperty("InitPrintCopies") == true || x.InitPrintCopies == y.InitPrintCopies)
                                {
                                    // if MandantElster is used to contain parameters for a stored procedure, we ignore 'BeraterTyp'
                                    if (ignoreProperty != null && ignoreProperty("BeraterTyp") == true || x.BeraterTyp == y.BeraterTyp)
                                    {
                                        // if MandantElster is used to contain parameters for a stored procedure, we ignore 'Zertifikat'
                                        if (ignoreProperty != null && ignoreProperty("Zertifikat") == true || x.Zertifikat == y.Zertifikat)
                                        {
                                            // if MandantElster is used to contain parameters for a stored procedure, we ignore 'Giltfuer'
                                            if (ignoreProperty != null && ignoreProperty("Giltfuer") == true || x.Giltfuer == y.Giltfuer)
                                            {

                                                // if MandantElster is used to contain parameters for a stored procedure, we ignore 'Passwort'
                                                if (ignoreProperty != null && ignoreProperty("Passwort") == true || Vallalia.Common.ArrayHelper.Equals(x.Passwort, y.Passwort, treatNullAndEmptyArrayAsEqual))
                                                {
                                                    // if MandantElster is used to contain parameters for a stored procedure, we ignore 'MandantennameZM'
                                                    if (ignoreProperty != null && ignoreProperty("MandantennameZM") == true || x.MandantennameZM == y.MandantennameZM)
                                                    {
                                                        // if MandantElster is used to contain parameters for a stored procedure, we ignore 'ZmViaElma5Verfahren'
                                                        if (ignoreProperty != null && ignoreProperty("ZmViaElma5Verfahren") == true || x.ZmViaElma5Verfahren == y.ZmViaElma5Verfahren)
                                                        {
                                                            // if MandantElster is used to contain parameters for a stored procedure, we ignore 'SelectedMandantEmail'
                                                            if (ignoreProperty != null && ignoreProperty("SelectedMandantEmail") == true || x.SelectedMandantEmail == y.SelectedMandantEmail)
                                                            {
                                                                return true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// BeraterTyp 0 selects the advisor as sender. Setting this to false while BeraterTyp is 0
        /// picks 1, and setting it to true resets any other value to 0.
        /// </summary>
        public bool UseBeraterAbsender
        {
            get => BeraterTyp == 0;
            set
            {
                if (value && BeraterTyp != 0) BeraterTyp = 0;
                else if (!value && BeraterTyp == 0) BeraterTyp = 1;
            }
        }
        
        /// <summary>
        /// Any positive BeraterTyp selects the client as sender, and true changes only a 0 into a
        /// 1, so 2 stays 2. A negative BeraterTyp makes this and UseBeraterAbsender both false.
        /// </summary>
        public bool UseMandantAbsender
        {
            get => BeraterTyp > 0;
            set
            {
                if(value && BeraterTyp == 0) BeraterTyp = 1;
                else if(!value && BeraterTyp != 0) BeraterTyp = 0;
            }
        }

        /// <summary>
        /// Plain text view of Passwort. A null or empty Passwort reads as an empty string.
        /// </summary>
        public string PasswordText
        {
            get
            {
                if (Passwort == null || Passwort.Length == 0) return string.Empty;
                // Decode is called on a copy, so reading the text does not alter the stored bytes.
                byte[] passwordBytes = new byte[Passwort.Length];
                Passwort.CopyTo(passwordBytes, 0);
                using (var vallaliaMenueConverter = new VallaliaMenueWrapper())
                    vallaliaMenueConverter.Decode(passwordBytes);
                // Encoding.Default is the machine's ANSI code page. Text encoded on one machine
                // reads back the same only under the same code page.
                return Encoding.Default.GetString(passwordBytes);
            }
            set
            {
                // Null or empty text stores an empty array, not null. Under the default comparison
                // this equals a null Passwort.
                if (string.IsNullOrEmpty(value))
                {
                    Passwort = Array.Empty<byte>();
                    return;
                }
                var passwordBytes = Encoding.Default.GetBytes(value);
                using (var vallaliaMenueConverter = new VallaliaMenueWrapper())
                    vallaliaMenueConverter.Encode(passwordBytes);
                Passwort = passwordBytes;
            }
        }
        #endregion
    }
}
