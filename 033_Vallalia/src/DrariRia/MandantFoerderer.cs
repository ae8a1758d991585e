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
    /// Business object linking a client to a sponsor person. The pair of keys is the whole content
    /// compared by BaseObjectEquals.
    /// </summary>
    [Serializable()]

    /// <summary>
    /// Business object that maps to table business object 'MandantFoerderer'.
    /// </summary>
    public class MandantFoerderer : BaseObject
    {
        #region backing fields Mandant
        private Mandant _mandant;
        #endregion
        #region backing fields Foerderer
        private Person _foerderer;
        #endregion

        #region constructors
        /// <summary>
        /// Business object constructor.
        /// </summary>
        public MandantFoerderer()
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
                if (_mandant != value)
                {
                    // The field is set before the key, so the MandantId setter keeps this
                    // reference.
                    _mandant = value;
                    Changed = true;
                    MandantId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        #endregion

        #region property Foerderer
        /// <summary>
        ///   A reference to class instance 'Person'. This is a required property.
        /// <para>
        /// PrimaryKey reference
        /// </para>
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Person Foerderer
        {
            get { return _foerderer; }
            set
            {
                if (_foerderer != value)
                {
                    // The field is set before the key, so the FoerdererId setter keeps this
                    // reference. Null stores key 0.
                    _foerderer = value;
                    Changed = true;
                    FoerdererId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Foerderer"));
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
            // A loaded reference's Id takes precedence over the stored key.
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
                        // The Mandant setter zeroes _mandantId here, so the new key is restored
                        // afterwards.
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

        #region FoerdererLoaded Property
        private bool _foerdererLoaded;

        /// <summary>
        /// if true the reference property Foerderer is loaded else not
        /// </summary>
        [Browsable(false)]
        public bool FoerdererLoaded
        {
            get { return _foerdererLoaded; }
            set { _foerdererLoaded = value; }
        }
        #endregion

        #region FoerdererId Property
        private long _foerdererId;

        /// <summary>
        /// Foreign key property of reference property <see cref="Foerderer" />
        /// </summary>
        public virtual long FoerdererId
        {
            // A loaded person's Id takes precedence over the stored key.
            get { return Foerderer == null ? _foerdererId : Foerderer.Id; }

            set
            {
                if (_foerdererId == value)
                {
                    return;
                }

                _foerdererId = value;
                OnPropertyChanged("FoerdererId");

                Changed = true;

                if (_foerderer != null)
                {
                    if (_foerderer.Id != value)
                    { 
                        // Clearing the reference resets _foerdererId to 0 through the Foerderer
                        // setter. The requested key is written back below.
                        Foerderer = null;
                        _foerdererLoaded = false;
                        _foerdererId = value;
                        OnPropertyChanged("FoerdererId");
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to set the 'backing' field of reference property Foerderer directly. By this, events that should be raised
        ///  when setting the property are suppressed explicitly.
        /// </summary>
        protected internal void SetFoerderer(Person value, bool raisePropertyChanged)
        {
            // Sets the reference without marking the object changed or loaded. The key mirrors the
            // reference, with 0 for null.
            _foerderer = value;
            if (value == null)
            {
                _foerdererId = 0;
            }
            else
            {
                _foerdererId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Foerderer");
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
        public static bool BaseObjectEquals(MandantFoerderer x, MandantFoerderer y)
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
        public static bool BaseObjectEquals(MandantFoerderer x, MandantFoerderer y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // if MandantFoerderer is used to contain parameters for a stored procedure, we ignore 'MandantId'
            if (ignoreProperty != null && ignoreProperty("MandantId") == true || x.MandantId == y.MandantId)
            {
                // if MandantFoerderer is used to contain parameters for a stored procedure, we ignore 'FoerdererId'
                if (ignoreProperty != null && ignoreProperty("FoerdererId") == true || x.FoerdererId == y.FoerdererId)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #endregion
    }
}
