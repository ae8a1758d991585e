/*
 * Holds one category as a change-tracked object with a name, a number, a Guid and a link to a
 * parent category of the same type, so categories can form a chain or tree. Setters write only on
 * a real change, set Changed and raise PropertyChanged. The parent link is kept as an object and
 * as a long Id: the object setter syncs the Id, the Id setter drops a parent whose Id differs, and
 * SetParentKategorie writes both silently. ToString shows the name, and BaseObjectEquals compares
 * the four stored values, with the parent compared by Id.
 */
using Vallalia.Kanzlei;
using System;
using System.Collections.Generic;
using Vallalia;
using System.ComponentModel;
using Vallalia.Interfaces;

using System.Drawing.Design;
using System.Security.Cryptography;


namespace Vallalia.Kanzlei
{
    #region DocuAction Classes

    /// <summary>
    /// Type: Kategorien
    /// </summary>
    [Serializable]
    public class DmKategorie : BaseObject
    {

        #region Members
        private string _bezeichnung;
        /// <summary>
        /// Parent of the same type; it may be null while _parentKategorieId still holds a nonzero
        /// Id.
        /// </summary>
        private DmKategorie _parentKategorie;
        private int _nummer;
        private Guid _kategorieGuid;
        private bool _parentKategorieLoaded;
        private Int64 _parentKategorieId;
        #endregion

        #region Constructors
        public DmKategorie()
        {
        }
        #endregion

        #region Public Properties
        public virtual string Bezeichnung
        {
            get
            {
                return _bezeichnung;
            }
            set
            {
                // Change-only write; null and empty are different names.
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        [DefaultValue(null)]
        public virtual DmKategorie ParentKategorie
        {
            get
            {
                return _parentKategorie;
            }
            set
            {
                // Compares by reference, then sends the parent's Id through ParentKategorieId.
                // Attaching a parent with Id 3 stores 3 and raises ParentKategorieId before
                // ParentKategorie; null stores 0.
                if (!object.ReferenceEquals(_parentKategorie, value))
                {
                    _parentKategorie = value;
                    Changed = true;
                    ParentKategorieId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParentKategorie"));
                }
            }
        }

        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int Nummer
        {
            get
            {
                return _nummer;
            }
            set
            {
                // Change-only write of the int; any value, negative included, is stored.
                if (_nummer != value)
                {
                    _nummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }

        public virtual Guid KategorieGuid
        {
            get
            {
                return _kategorieGuid;
            }
            set
            {
                if (_kategorieGuid != value)
                {
                    _kategorieGuid = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KategorieGuid"));
                }
            }
        }

        [Browsable(false)]
        public bool ParentKategorieLoaded { get => _parentKategorieLoaded; set => _parentKategorieLoaded = value; }

        public virtual long ParentKategorieId
        {
            get
            {
                // Returns the attached parent's current Id when there is one, else the stored
                // field.
                var instance = ParentKategorie;
                if (instance != null)
                {
                    return instance.Id;
                }
                else
                {
                    return _parentKategorieId;
                }
            }
            set
            {
                if (_parentKategorieId == value)
                {
                    return;
                }
                _parentKategorieId = value;

                OnPropertyChanged("ParentKategorieId");
                Changed = true;

                if (_parentKategorie == null)
                {
                    return;
                }
                // Drops a parent whose Id differs. The nested null assignment resets the field to
                // 0, so the new Id is written back and Loaded is cleared.
                if (_parentKategorie.Id != value)
                {
                    ParentKategorie = null;
                    _parentKategorieLoaded = false;
                    _parentKategorieId = value;
                    OnPropertyChanged("ParentKategorieId");
                }
            }
        }

        /// <summary>
        /// Silent attach for this assembly and derived classes: no Changed, no ParentKategorieId
        /// event, Loaded untouched.
        /// </summary>
        protected internal void SetParentKategorie(DmKategorie value, bool raisePropertyChanged)
        {
            _parentKategorie = value;
            if (value == null)
            {
                _parentKategorieId = 0;
            }
            else
            {
                _parentKategorieId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("ParentKategorie");
            }
        }

        #endregion


        #region Overrides
        /// <summary>
        /// Use as DisplayString of the class
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A category without a Bezeichnung displays as an empty string rather than null.
            return Bezeichnung ?? string.Empty;
        }
        #endregion

        #region Comparator
        /// <summary>
        /// Usefull for unit test comparison
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool BaseObjectEquals(DmKategorie x, DmKategorie y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Function to serve as EqualityComparer of two DmKategorie Objects
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="treatNullAndEmptyArrayAsEqual"></param>
        /// <param name="ignoreProperty"></param>
        /// <returns></returns>
        public static bool BaseObjectEquals(DmKategorie x, DmKategorie y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance or both null is equal; one null alone is not.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            // Each check is skipped when ignoreProperty returns true for the name; the first
            // mismatch returns false.
            if (ignoreProperty == null || !ignoreProperty("Bezeichnung"))
            {
                if (x.Bezeichnung != y.Bezeichnung)
                {
                    return false;
                }
            }
            // Only the parent Id is compared, so equality does not walk up the parent chain, and
            // different parent instances with the same Id are equal.
            if (ignoreProperty == null || !ignoreProperty("ParentKategorieId"))
            {
                if (x.ParentKategorieId != y.ParentKategorieId)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("Nummer"))
            {
                if (x.Nummer != y.Nummer)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("KategorieGuid"))
            {
                // Guids compare by value.
                if (x.KategorieGuid != y.KategorieGuid)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

    }
    #endregion

	
}
