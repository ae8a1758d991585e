using System;
using System.Dynamic;
using System.Linq.Expressions;
using System.Xml.XPath;
using Vallalia.Interfaces;
using System.ComponentModel;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Business object for a client's active accounting year range, the related Vb numbers and a
    /// data version number, compared against the version constants below.
    /// </summary>
    [Serializable()]

    /// <summary>
    /// Business object that maps to table business object 'MandantFibuAktiv'.
    /// </summary>
    public class MandantFibuAktiv : BaseObject
    {
        #region Version Constants
        /// <summary>
        /// enables compatibility for the export of SOLMEREX data 
        /// use VersionSolmerexBuchTabelle = 2
        /// </summary>
        public static readonly int VersionSolmerexBuchTabelle = 2;
        /// <summary>
        /// enables compatibility for the export of dauerbuchungen 
        /// use VersionDauerbuchungen = 3
        /// </summary>
        public static readonly int VersionDauerbuchungen = 3;
        /// <summary>
        /// enables compatibility for the export of DTS-Dokument-Belegzuordnungen 
        /// use VersionDTSDokBelegZuord = 6
        /// </summary>
        public static readonly int VersionDTSDokBelegZuord = 6;
        /// <summary>
        ///     Version4 format on 'MandantFibuAktiv.SKYMAsterDokumente'.
        /// </summary>
        public static readonly int VersionSkyMasterDokumente = 8;
        /// <summary>
        ///     Version5 format on 'MandantFibuAktiv' for KAM clearing.
        ///     Static conditions now depend on 'MandantFibuAktiv.KAMClearing'.
        /// </summary>
        public static readonly int VersionKAMClearing = 9;

        /// <summary>
        /// Version6 added 'MandantDocument' References 'BuchungModul','BuchungVorgang','Buchung' and 'Belege'.
        /// </summary>
        public static readonly int VersionMandantDocuments = 11;
        /// <summary>
        ///     Version7 added Properties
        ///     <list type="bullet">
        ///         <item><term> 'Buchung.ObjectCounter'</term> </item>
        ///         <item><term> 'BuchungVorgang.ObjectCounter'</term> </item>
        ///         <item><term> 'Belege.ObjectCounter'</term> </item>
        ///         <item><term> 'Beleg_Kotierung.ObjectCounter'</term> </item>
        ///         <item><term> 'Beleg_Storno.ObjectCounter'</term> </item>
        ///         <item><term> 'Beleg_StornoKotierungen.ObjectCounter'</term> </item>
        ///     </list>
        /// </summary>
        public static readonly int VersionBuchungObjectCounter = 12;

        /// <summary>
        /// Kontenplan aenderungs trigger
        /// </summary>
        public static readonly int GlobalActivationVersion = VersionBuchungObjectCounter;
        #endregion
        #region backing fields Mandant
        private Mandant _mandant;
        #endregion
        #region backing fields WirtschaftsjahrHoechst
        private Wirtschaftsjahr _wirtschaftsjahrHoechst;
        #endregion
        #region backing fields WirtschaftsjahrNiedrigst
        private Wirtschaftsjahr _wirtschaftsjahrNiedrigst;
        #endregion
        #region backing fields VbMandantNr
        private int _vbMandantNr;
        #endregion
        #region backing fields VbZeitraumHoechst
        private int _vbZeitraumHoechst;
        #endregion
        #region backing fields VbZeitraumNiedrigst
        private int _vbZeitraumNiedrigst;
        #endregion
        #region backing fields VbKontenplanNr
        private int _vbKontenplanNr;
        #endregion
        #region backing fields VersionNr
        private int _versionNr;
        #endregion

        #region constructors
        /// <summary>
        /// Business object constructor.
        /// </summary>
        public MandantFibuAktiv()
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
                // The field is assigned before MandantId, so the MandantId setter sees a matching
                // reference and keeps it.
                if (_mandant != value)
                {
                    _mandant = value;
                    Changed = true;
                    MandantId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        #endregion

        #region property WirtschaftsjahrHoechst
        /// <summary>
        ///   A reference to class instance 'Wirtschaftsjahr'.
        /// </summary>
        /// <remarks>
        ///   Object can be NULL. The reference will be set to NULL when the connected database entry is deleted.
        /// </remarks>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Wirtschaftsjahr WirtschaftsjahrHoechst
        {
            get { return _wirtschaftsjahrHoechst; }
            set
            {
                // The field is assigned before the key, so the key setter keeps this reference.
                // Null stores key 0.
                if (_wirtschaftsjahrHoechst != value)
                {
                    _wirtschaftsjahrHoechst = value;
                    Changed = true;
                    WirtschaftsjahrHoechstId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("WirtschaftsjahrHoechst"));
                }
            }
        }
        #endregion

        #region property WirtschaftsjahrNiedrigst
        /// <summary>
        ///   A reference to class instance 'Wirtschaftsjahr'.
        /// </summary>
        /// <remarks>
        ///   Object can be NULL. The reference will be set to NULL when the connected database entry is deleted.
        /// </remarks>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Wirtschaftsjahr WirtschaftsjahrNiedrigst
        {
            get { return _wirtschaftsjahrNiedrigst; }
            set
            {
                // The same ordering as WirtschaftsjahrHoechst applies, so that the key setter does
                // not drop the new reference.
                if (_wirtschaftsjahrNiedrigst != value)
                {
                    _wirtschaftsjahrNiedrigst = value;
                    Changed = true;
                    WirtschaftsjahrNiedrigstId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("WirtschaftsjahrNiedrigst"));
                }
            }
        }
        #endregion

        #region property VbMandantNr
        [DisplayFormat("0.")]
        public virtual int VbMandantNr
        {
            get { return _vbMandantNr; }
            set
            {
                if (_vbMandantNr != value)
                {
                    _vbMandantNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VbMandantNr"));
                }
            }
        }
        #endregion

        #region property VbZeitraumHoechst
        [DisplayFormat("0.")]
        public virtual int VbZeitraumHoechst
        {
            get { return _vbZeitraumHoechst; }
            set
            {
                if (_vbZeitraumHoechst != value)
                {
                    _vbZeitraumHoechst = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VbZeitraumHoechst"));
                }
            }
        }
        #endregion

        #region property VbZeitraumNiedrigst
        [DisplayFormat("0.")]
        public virtual int VbZeitraumNiedrigst
        {
            get { return _vbZeitraumNiedrigst; }
            set
            {
                if (_vbZeitraumNiedrigst != value)
                {
                    _vbZeitraumNiedrigst = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VbZeitraumNiedrigst"));
                }
            }
        }
        #endregion

        #region property VbKontenplanNr
        [DisplayFormat("0.")]
        public virtual int VbKontenplanNr
        {
            get { return _vbKontenplanNr; }
            set
            {
                if (_vbKontenplanNr != value)
                {
                    _vbKontenplanNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VbKontenplanNr"));
                }
            }
        }
        #endregion

        #region property VersionNr
        [DisplayFormat("0.")]
        public virtual int VersionNr
        {
            get { return _versionNr; }
            set
            {
                if (_versionNr != value)
                {
                    _versionNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VersionNr"));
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
            // A loaded reference's Id wins over the stored key.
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

                if (_mandant != null)
                {
                    if (_mandant.Id != value)
                    { 
                        // Clearing the reference runs its setter, which resets _mandantId to 0.
                        // The next lines restore the requested key.
                        Mandant = null;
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
            // Sets the reference and key without setting Changed or the loaded flag. Null stores
            // key 0.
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

        #region WirtschaftsjahrHoechstLoaded Property
        private bool _wirtschaftsjahrHoechstLoaded;

        /// <summary>
        /// if true the reference property WirtschaftsjahrHoechst is loaded else not
        /// </summary>
        [Browsable(false)]
        public bool WirtschaftsjahrHoechstLoaded
        {
            get { return _wirtschaftsjahrHoechstLoaded; }
            set { _wirtschaftsjahrHoechstLoaded = value; }
        }
        #endregion

        #region WirtschaftsjahrNiedrigstLoaded Property
        private bool _wirtschaftsjahrNiedrigstLoaded;

        /// <summary>
        /// if true the reference property WirtschaftsjahrNiedrigst is loaded else not
        /// </summary>
        [Browsable(false)]
        public bool WirtschaftsjahrNiedrigstLoaded
        {
            get { return _wirtschaftsjahrNiedrigstLoaded; }
            set { _wirtschaftsjahrNiedrigstLoaded = value; }
        }
        #endregion

        #region WirtschaftsjahrHoechstId Property
        private long _wirtschaftsjahrHoechstId;

        /// <summary>
        /// Foreign key property of reference property <see cref="WirtschaftsjahrHoechst" />
        /// </summary>
        public virtual long WirtschaftsjahrHoechstId
        {
            // When a year is loaded, its Id is reported. Otherwise the stored key is reported, and
            // 0 means none.
            get { return WirtschaftsjahrHoechst == null ? _wirtschaftsjahrHoechstId : WirtschaftsjahrHoechst.Id; }

            set
            {
                if (_wirtschaftsjahrHoechstId == value)
                {
                    return;
                }

                _wirtschaftsjahrHoechstId = value;
                OnPropertyChanged("WirtschaftsjahrHoechstId");

                Changed = true;

                // A key that differs from the loaded year's Id drops that reference and marks it
                // unloaded for a later reload.
                if (_wirtschaftsjahrHoechst != null)
                {
                    if (_wirtschaftsjahrHoechst.Id != value)
                    { 
                        // This setter call sets _wirtschaftsjahrHoechstId to 0 through the
                        // reference setter, and the key is reassigned right after.
                        WirtschaftsjahrHoechst = null;
                        _wirtschaftsjahrHoechstLoaded = false;
                        _wirtschaftsjahrHoechstId = value;
                        OnPropertyChanged("WirtschaftsjahrHoechstId");
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to set the 'backing' field of reference property WirtschaftsjahrHoechst directly. By this, events that should be raised
        ///  when setting the property are suppressed explicitly.
        /// </summary>
        protected internal void SetWirtschaftsjahrHoechst(Wirtschaftsjahr value, bool raisePropertyChanged)
        {
            // Used when loading, to attach the reference without marking the object changed.
            _wirtschaftsjahrHoechst = value;
            if (value == null)
            {
                _wirtschaftsjahrHoechstId = 0;
            }
            else
            {
                _wirtschaftsjahrHoechstId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("WirtschaftsjahrHoechst");
            }
        }
        #endregion

        #region WirtschaftsjahrNiedrigstId Property
        private long _wirtschaftsjahrNiedrigstId;

        /// <summary>
        /// Foreign key property of reference property <see cref="WirtschaftsjahrNiedrigst" />
        /// </summary>
        public virtual long WirtschaftsjahrNiedrigstId
        {
            // The loaded reference's Id takes precedence over the stored key.
            get { return WirtschaftsjahrNiedrigst == null ? _wirtschaftsjahrNiedrigstId : WirtschaftsjahrNiedrigst.Id; }

            set
            {
                if (_wirtschaftsjahrNiedrigstId == value)
                {
                    return;
                }

                _wirtschaftsjahrNiedrigstId = value;
                OnPropertyChanged("WirtschaftsjahrNiedrigstId");

                Changed = true;

                // A mismatching key invalidates the loaded year. It is dropped and flagged
                // unloaded.
                if (_wirtschaftsjahrNiedrigst != null)
                {
                    if (_wirtschaftsjahrNiedrigst.Id != value)
                    { 
                        // The reference setter zeroes the key here, so the requested value is
                        // written back below.
                        WirtschaftsjahrNiedrigst = null;
                        _wirtschaftsjahrNiedrigstLoaded = false;
                        _wirtschaftsjahrNiedrigstId = value;
                        OnPropertyChanged("WirtschaftsjahrNiedrigstId");
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to set the 'backing' field of reference property WirtschaftsjahrNiedrigst directly. By this, events that should be raised
        ///  when setting the property are suppressed explicitly.
        /// </summary>
        protected internal void SetWirtschaftsjahrNiedrigst(Wirtschaftsjahr value, bool raisePropertyChanged)
        {
            // Bypasses Changed and the loaded flag. The key mirrors the reference, with 0 for
            // null.
            _wirtschaftsjahrNiedrigst = value;
            if (value == null)
            {
                _wirtschaftsjahrNiedrigstId = 0;
            }
            else
            {
                _wirtschaftsjahrNiedrigstId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("WirtschaftsjahrNiedrigst");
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
        public static bool BaseObjectEquals(MandantFibuAktiv x, MandantFibuAktiv y)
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
        public static bool BaseObjectEquals(MandantFibuAktiv x, MandantFibuAktiv y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Same instance or two nulls are equal, and a single null is unequal.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // if MandantFibuAktiv is used to contain parameters for a stored procedure, we ignore 'MandantId'
            if (ignoreProperty != null && ignoreProperty("MandantId") == true || x.MandantId == y.MandantId)
            {
                // if MandantFibuAktiv is used to contain parameters for a stored procedure, we ignore 'WirtschaftsjahrHoechstId'
                if (ignoreProperty != null && ignoreProperty("WirtschaftsjahrHoechstId") == true || x.WirtschaftsjahrHoechstId == y.WirtschaftsjahrHoechstId)
                {
                    // if MandantFibuAktiv is used to contain parameters for a stored procedure, we ignore 'WirtschaftsjahrNiedrigstId'
                    if (ignoreProperty != null && ignoreProperty("WirtschaftsjahrNiedrigstId") == true || x.WirtschaftsjahrNiedrigstId == y.WirtschaftsjahrNiedrigstId)
                    {
                        // if MandantFibuAktiv is used to contain parameters for a stored procedure, we ignore 'VbMandantNr'
                        if (ignoreProperty != null && ignoreProperty("VbMandantNr") == true || x.VbMandantNr == y.VbMandantNr)
                        {
                            // if MandantFibuAktiv is used to contain parameters for a stored procedure, we ignore 'VbZeitraumHoechst'
                            if (ignoreProperty != null && ignoreProperty("VbZeitraumHoechst") == true || x.VbZeitraumHoechst == y.VbZeitraumHoechst)
                            {
                                // if MandantFibuAktiv is used to contain parameters for a stored procedure, we ignore 'VbZeitraumNiedrigst'
                                if (ignoreProperty != null && ignoreProperty("VbZeitraumNiedrigst") == true || x.VbZeitraumNiedrigst == y.VbZeitraumNiedrigst)
                                {
                                    // if MandantFibuAktiv is used to contain parameters for a stored procedure, we ignore 'VbKontenplanNr'
                                    if (ignoreProperty != null && ignoreProperty("VbKontenplanNr") == true || x.VbKontenplanNr == y.VbKontenplanNr)
                                    {
                                        // if MandantFibuAktiv is used to contain parameters for a stored procedure, we ignore 'VersionNr'
                                        if (ignoreProperty != null && ignoreProperty("VersionNr") == true || x.VersionNr == y.VersionNr)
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

            return false;
        }
        #endregion

        #endregion
    }
}
