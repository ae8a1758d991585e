/*
 * Holds one evaluation record: a type number with a free-text alternative, client and personnel
 * numbers, a label, month and year, and a required link to the DokBase carrying the evaluation.
 * Each scalar setter ignores an unchanged value; otherwise it stores the value, sets Changed and
 * raises a notification under the property's name. The Auswertung object and AuswertungId are kept
 * in step: the object setter writes the id through, and an id that diverges from the loaded object
 * drops that object. BaseObjectEquals compares all seven scalars plus AuswertungId, skipping names
 * the caller excludes.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Auswertung zum Edlohn-Vorgang&lt;br/&gt;&lt;br/&gt;Business Object: EdlohnAuswertung&lt;br/&gt;Tabelle: HD_EDLOHN_AUSWERTUNG&lt;br/&gt;ID-Feld: HD_EDLOHN_AUSWERTUNG_ID
    /// </summary>
    [Serializable()]
    public class EdlohnAuswertung : Vallalia.BaseObject
    {
        #region Private Properties

        /// <summary>
        /// Loaded evaluation document; when non-null its Id overrides _auswertungId in the
        /// AuswertungId getter.
        /// </summary>
        private DokBase _auswertung;

        /// <summary>
        /// The summary names a master table for this key, but no code here checks the value against
        /// it; any int is stored.
        /// </summary>
        private int _auswertungTyp;
        private string _typSonstige;
        private int _mandantNr;
        private int _personalNr;
        private string _bezeichnung;
        /// <summary>
        /// No range is enforced for month or year; any short value is accepted and compared as is.
        /// </summary>
        private short _monat;
        private short _jahr;
        #endregion

        #region Konstruktoren


        public EdlohnAuswertung()
        {

        }

        #endregion



        #region Properties

        #region AuswertungTyp
        /// <summary>
        /// AuswertungTyp&lt;br/&gt;&lt;br/&gt;Stammtabelle: HD_EDLOHN_TYP&lt;br/&gt;JahresTabelle: &lt;br/&gt;ID-Feld: HD_EDLOHN_TYP_ID&lt;br/&gt;Anzeigename: HD_EDLOHN_TYP_KEY
        /// </summary>
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int AuswertungTyp
        {
            get
            {
                return _auswertungTyp;
            }
            set
            {
                if (_auswertungTyp != value)
                {
                    _auswertungTyp = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AuswertungTyp"));
                }
            }
        }
        #endregion

        #region TypSonstige
        /// <summary>
        /// TypSonstige&lt;br/&gt;&lt;br/&gt;
        /// </summary>

        public virtual string TypSonstige
        {
            get
            {
                return _typSonstige;
            }
            set
            {
                // String != compares contents, so an equal string in a new instance changes
                // nothing, while null and the empty string count as different and do set Changed.
                if (_typSonstige != value)
                {
                    _typSonstige = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("TypSonstige"));
                }
            }
        }
        #endregion

        #region MandantNr
        /// <summary>
        /// MandantNr Die Mandanten Nr in der auswertung ist nicht eine Referanz auf die Tabelle sondern eine passive solche - der Benutzer kann absolut eines Auswertung haben die kein Mandanten referanz hat&lt;br/&gt;&lt;br/&gt;
        /// </summary>
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int MandantNr
        {
            get
            {
                return _mandantNr;
            }
            set
            {
                if (_mandantNr != value)
                {
                    _mandantNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MandantNr"));
                }
            }
        }
        #endregion

        #region PersonalNr
        /// <summary>
        /// PersonalNr Die Personal Nr in der auswertung ist nicht eine Referanz auf die Tabelle sondern eine passive solche - der Benutzer kann absolut eines Auswertung haben die kein Personal referanz hat&lt;br/&gt;&lt;br/&gt;
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int PersonalNr
        {
            get
            {
                return _personalNr;
            }
            set
            {
                // Unlike MandantNr this number is not marked Required; an unset value reads as 0.
                if (_personalNr != value)
                {
                    _personalNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PersonalNr"));
                }
            }
        }
        #endregion

        #region Bezeichnung
        /// <summary>
        /// Bezeichnung&lt;br/&gt;&lt;br/&gt;
        /// </summary>

        public virtual string Bezeichnung
        {
            get
            {
                return _bezeichnung;
            }
            set
            {
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }
        #endregion

        #region Monat
        /// <summary>
        /// Monat&lt;br/&gt;&lt;br/&gt;
        /// </summary>
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual short Monat
        {
            get
            {
                return _monat;
            }
            set
            {
                if (_monat != value)
                {
                    _monat = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Monat"));
                }
            }
        }
        #endregion

        #region Jahr
        /// <summary>
        /// Jahr&lt;br/&gt;&lt;br/&gt;
        /// </summary>
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual short Jahr
        {
            get
            {
                return _jahr;
            }
            set
            {
                if (_jahr != value)
                {
                    _jahr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
                }
            }
        }
        #endregion

        #region Auswertung
        /// <summary>
        /// edlohn Auswertung&lt;br/&gt;&lt;br/&gt;Relationship Name: DokBase
        /// </summary>
        [FullDisplayName("edlohn Auswertung")]
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
        public virtual DokBase Auswertung
        {
            get
            {
                return _auswertung;
            }
            set
            {
                // Reference comparison on DokBase: reassigning the same instance is ignored.
                if (_auswertung != value)
                {
                    _auswertung = value;
                    Changed = true;
                    // _auswertung already equals value here, so the AuswertungId setter only syncs
                    // the stored id, using 0 for null, and cannot take its reset branch.
                    AuswertungId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Auswertung"));
                }
            }
        }
        #endregion

        /// <summary>
        /// Only the AuswertungId setter touches this flag in this class, and only to clear it.
        /// </summary>
        private bool _auswertungLoaded;







        [Browsable(false)]
        public bool AuswertungLoaded
        {
            get
            {
                return _auswertungLoaded;
            }
            set
            {
                _auswertungLoaded = value;
            }
        }
        private long _auswertungId;



        public virtual long AuswertungId
        {
            get
            {
                // A loaded object's current Id is returned in preference to the stored field,
                // which may still hold the Id from assignment time.
                if (_auswertung != null)
                {
                    return _auswertung.Id;
                }




                return _auswertungId;
            }
            set
            {
                // Compared with the stored field rather than the getter, so a value equal only to
                // the loaded object's Id still counts as a change.
                if (_auswertungId != value)
                {
                    _auswertungId = value;
                    OnPropertyChanged("AuswertungId");
                    Changed = true;
                    // Example: with a loaded object of Id 3, setting 9 stores 9. Auswertung = null
                    // then re-enters this setter with 0 and zeroes the field. The loaded flag is
                    // cleared, 9 is written back and AuswertungId is raised again. Without that
                    // rewrite the id would stay 0.
                    if (_auswertung != null && _auswertung.Id != value)
                    {
                        Auswertung = null;
                        _auswertungLoaded = false;
                        _auswertungId = value;
                        OnPropertyChanged("AuswertungId");
                    }
                }
            }
        }


        /// <summary>
        /// Assigns object and id without comparing to the old value, without setting Changed and
        /// without clearing AuswertungLoaded. Only Auswertung is raised, and only on request.
        /// </summary>
        protected internal void SetAuswertung(DokBase value, bool raisePropertyChanged)
        {
            _auswertung = value;
            if (value == null)
            {
                _auswertungId = 0;
            }
            else
            {
                _auswertungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Auswertung");
            }
        }
        #endregion
        #region BaseObject Members

        /// <summary>
        /// Compares with no property excluded.
        /// </summary>
        public static bool BaseObjectEquals(EdlohnAuswertung x, EdlohnAuswertung y)
        {
            return BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// Reference-equal arguments, including two nulls, are equal; a single null is not. Fields
        /// are then checked in declaration order, returning false at the first difference. The
        /// document is compared only through AuswertungId, so two records pointing to distinct
        /// DokBase instances with the same Id are equal. Strings compare by content, so null and an
        /// empty Bezeichnung differ.
        /// </summary>
        public static bool BaseObjectEquals(EdlohnAuswertung x, EdlohnAuswertung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }
            if (!(ignoreProperty != null && ignoreProperty("AuswertungTyp")))
            {
                if (x.AuswertungTyp != y.AuswertungTyp) { return false; }

            }

            if (!(ignoreProperty != null && ignoreProperty("TypSonstige")))
            {
                if (x.TypSonstige != y.TypSonstige) { return false; }

            }

            if (!(ignoreProperty != null && ignoreProperty("MandantNr")))
            {
                if (x.MandantNr != y.MandantNr) { return false; }

            }

            if (!(ignoreProperty != null && ignoreProperty("PersonalNr")))
            {
                if (x.PersonalNr != y.PersonalNr) { return false; }

            }

            if (!(ignoreProperty != null && ignoreProperty("Bezeichnung")))
            {
                if (x.Bezeichnung != y.Bezeichnung) { return false; }

            }

            if (!(ignoreProperty != null && ignoreProperty("Monat")))
            {
                if (x.Monat != y.Monat) { return false; }

            }

            if (!(ignoreProperty != null && ignoreProperty("Jahr")))
            {
                if (x.Jahr != y.Jahr) { return false; }

            }

            if (!(ignoreProperty != null && ignoreProperty("AuswertungId")))
            {
                if (x.AuswertungId != y.AuswertungId) { return false; }

            }


            return true;
        }
        #endregion




    }
}
