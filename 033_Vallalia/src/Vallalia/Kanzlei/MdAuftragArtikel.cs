using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// 	Diese Klasse ordnet einem Mandantenauftrag einen Artikel mit Satz und Menge zu.
    /// </summary>
    [Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated entity class.")]
    public class MdAuftragArtikel : BaseObject
    {
        /// <summary>
        /// Backing field for the "Auftrag" property.
        /// </summary>
        private MdAuftragBase _auftrag;

        /// <summary>
        /// Backing field for the "Artikel" property.
        /// </summary>
        private OrgaArtikelBase _artikel;

        /// <summary>
        /// Backing field for the "Satz" property.
        /// </summary>
        private decimal _satz;

        /// <summary>
        /// Backing field for the "MengeData" property.
        /// </summary>
        private long _mengeData;

        /// <summary>
        /// Standardkonstruktor für Persistenz.
        /// </summary>
        public MdAuftragArtikel()
        {
        }

        /// <summary>
        /// Reset by the id setter when the order no longer matches; setting it true is up to the
        /// caller.
        /// </summary>
        private bool _auftragLoaded = false;
    
        private long _auftragId;

        /// <summary>
        /// Required, yet null is accepted here and gives id 0; the setter does not enforce it.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual MdAuftragBase Auftrag
        {
            get { return _auftrag; }
            set
            {
                if (!object.ReferenceEquals(_auftrag, value))
                {
                    _auftrag = value;
                    Changed = true;
                    // Null gives id 0; the id setter may raise AuftragId twice.
                    AuftragId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Auftrag)));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool AuftragLoaded
        {
            get { return _auftragLoaded; }
            set { _auftragLoaded = value; }
        }
    
        public virtual long AuftragId
        {
            // An attached order's Id overrides the stored field.
            get { return ((Auftrag is null) ? _auftragId : Auftrag.Id); }
            set
            {
                if (_auftragId != value)
                {
                    _auftragId = value;
                    OnPropertyChanged("AuftragId");
                    Changed = true;

                    // A differing id detaches the order so reference and id stay consistent.
                    if (_auftrag != null)
                    {
                        if (_auftrag.Id != value)
                        {
                            // Nulling writes id 0 through the setter; the requested id is restored
                            // after.
                            Auftrag = null;
                            _auftragLoaded = false;
                            _auftragId = value;
                            OnPropertyChanged("AuftragId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does not set Changed, so loading does not mark the row edited.
        /// </summary>
        protected internal void SetAuftrag
        (MdAuftragBase value, bool raisePropertyChanged)
        {
            _auftrag = value;
            if (value == null)
            {
                _auftragId = 0;
            }
            else
            {
                _auftragId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Auftrag");
            }
        }


        /// <summary>
        /// Reset by the id setter when the article no longer matches.
        /// </summary>
        private bool _artikelLoaded = false;
    
        private long _artikelId;

        /// <summary>
        /// Required, yet null is accepted here and gives id 0; the setter does not enforce it.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual OrgaArtikelBase Artikel
        {
            get { return _artikel; }
            set
            {
                if (!object.ReferenceEquals(_artikel, value))
                {
                    _artikel = value;
                    Changed = true;
                    // Null gives id 0, through the id setter.
                    ArtikelId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Artikel)));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ArtikelLoaded
        {
            get { return _artikelLoaded; }
            set { _artikelLoaded = value; }
        }
    
        public virtual long ArtikelId
        {
            // An attached article's Id overrides the stored field.
            get { return ((Artikel is null) ? _artikelId : Artikel.Id); }
            set
            {
                if (_artikelId != value)
                {
                    _artikelId = value;
                    OnPropertyChanged("ArtikelId");
                    Changed = true;

                    // Detaches an article whose Id differs from the new id.
                    if (_artikel != null)
                    {
                        if (_artikel.Id != value)
                        {
                            // Clearing the reference sets the id to 0, so it is reassigned right
                            // after.
                            Artikel = null;
                            _artikelLoaded = false;
                            _artikelId = value;
                            OnPropertyChanged("ArtikelId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assigns without Changed; notification is optional.
        /// </summary>
        protected internal void SetArtikel
        (OrgaArtikelBase value, bool raisePropertyChanged)
        {
            _artikel = value;
            if (value == null)
            {
                _artikelId = 0;
            }
            else
            {
                _artikelId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Artikel");
            }
        }

        /// <summary>
        /// Shown with "N0", so a stored 12.5 displays as 13 (or 12, depending on rounding) while
        /// the full decimal is kept.
        /// </summary>
        [DisplayFormat("N0")]
        public virtual decimal Satz
        {
            get { return _satz; }
            set
            {
                if (_satz != value)
                {
                    _satz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Satz)));
                }
            }
        }

        /// <summary>
        /// Whole numbers only, being a long; "0." shows it without decimals.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual long MengeData
        {
            get { return _mengeData; }
            set
            {
                if (_mengeData != value)
                {
                    _mengeData = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(MengeData)));
                }
            }
        }




        /// <summary>
        /// Indicates whether the specified <see cref="MdAuftragArtikel"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="MdAuftragArtikel"/> instance to compare.</param>
        /// <param name="y">The second <see cref="MdAuftragArtikel"/> instance to compare.</param>
        /// <returns><c>true</c> if the <see cref="MdAuftragArtikel"/> instances are equal; otherwise <c>false</c>.</returns>
        public new static bool BaseObjectEquals(MdAuftragArtikel x, MdAuftragArtikel y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Indicates whether the specified <see cref="MdAuftragArtikel"/> instances are equal.
        /// </summary>
        /// <param name="x">The first <see cref="MdAuftragArtikel"/> instance to compare.</param>
        /// <param name="y">The second <see cref="MdAuftragArtikel"/> instance to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Will treat a <c>null</c> collection and an empty collection of the same type as equal if set to <c>true</c>.</param>
        /// <returns><c>true</c> if the <see cref="MdAuftragArtikel"/> instances are equal; otherwise <c>false</c>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated entity class.")]
        public new static bool BaseObjectEquals(MdAuftragArtikel x, MdAuftragArtikel y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Check same instance
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // Check for null
            if (x is null || y is null)
            {
                return false;
            }
            
            // Compares ids, rate and quantity; decimal == ignores scale, so 1.0 and 1.00 are
            // equal.
            return
                //AuftragId
                (((ignoreProperty != null) && ignoreProperty("AuftragId")) || (x.AuftragId == y.AuftragId)) &&
                //ArtikelId
                (((ignoreProperty != null) && ignoreProperty("ArtikelId")) || (x.ArtikelId == y.ArtikelId)) &&
                //Satz
                (((ignoreProperty != null) && ignoreProperty("Satz")) || (x.Satz == y.Satz)) &&
                //MengeData
                (((ignoreProperty != null) && ignoreProperty("MengeData")) || (x.MengeData == y.MengeData));

        }



    }
}
