/*
 * Holds one settings group as a change-tracked object with a name and a link to a Mandant. The
 * Bezeichner setter writes only on a real change, sets Changed and raises PropertyChanged. The
 * Mandant link is kept as an object and as a long Id: the object setter sends its Id through the
 * Id setter, the Id setter drops an object whose Id differs, and SetMandant writes both without
 * change tracking. BaseObjectEquals compares Bezeichner and MandantId.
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
    /// Type: Einstellungsgruppen
    /// </summary>
    [Serializable]
    public class DmEinstellungsGruppe : BaseObject
    {

        #region Members
        private string _bezeichner;
        /// <summary>
        /// The Mandant object may be null while _mandantId still names the record.
        /// </summary>
        private DrariRia.Mandant _mandant;
        private bool _mandantLoaded;
        private Int64 _mandantId;
        #endregion

        #region Constructors
        public DmEinstellungsGruppe()
        {
        }
        #endregion

        #region Public Properties
        public virtual string Bezeichner
        {
            get
            {
                return _bezeichner;
            }
            set
            {
                // String != compares contents; null and empty count as different, so swapping one
                // for the other marks the group changed.
                if (_bezeichner != value)
                {
                    _bezeichner = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichner"));
                }
            }
        }

        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {
            get
            {
                return _mandant;
            }
            set
            {
                // Compares by reference, then syncs the Id through MandantId, so attaching a
                // Mandant with Id 4 over a stored 0 raises the MandantId event before the Mandant
                // event.
                if (!object.ReferenceEquals(_mandant, value))
                {
                    _mandant = value;
                    Changed = true;
                    MandantId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        [Browsable(false)]
        public bool MandantLoaded { get => _mandantLoaded; set => _mandantLoaded = value; }

        public virtual long MandantId
        {
            get
            {
                // Uses the attached Mandant's current Id when present, else the stored field.
                var instance = Mandant;
                if (instance != null)
                {
                    return instance.Id;
                }
                else
                {
                    return _mandantId;
                }
            }
            set
            {
                if (_mandantId == value)
                {
                    return;
                }
                _mandantId = value;

                OnPropertyChanged("MandantId");
                Changed = true;

                if (_mandant == null)
                {
                    return;
                }
                // Example: a Mandant with Id 4 is attached and the value is 6. The nested Mandant
                // = null resets the field to 0 through this setter, so the field is written back
                // to 6 afterwards and Loaded is cleared.
                if (_mandant.Id != value)
                {
                    Mandant = null;
                    _mandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                }
            }
        }

        /// <summary>
        /// Sets the Mandant and its Id without touching Changed or MandantLoaded; only the Mandant
        /// event is optional.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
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


        #region Comparator
        /// <summary>
        /// Usefull for unit test comparison
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool BaseObjectEquals(DmEinstellungsGruppe x, DmEinstellungsGruppe y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Function to serve as EqualityComparer of two DmEinstellungsGruppe Objects
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="treatNullAndEmptyArrayAsEqual"></param>
        /// <param name="ignoreProperty"></param>
        /// <returns></returns>
        public static bool BaseObjectEquals(DmEinstellungsGruppe x, DmEinstellungsGruppe y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            // Checks run unless ignoreProperty returns true for the name; the first mismatch
            // returns false.
            if (ignoreProperty == null || !ignoreProperty("Bezeichner"))
            {
                if (x.Bezeichner != y.Bezeichner)
                {
                    return false;
                }
            }
            // Compared by Id only, so different Mandant instances with the same Id are equal.
            if (ignoreProperty == null || !ignoreProperty("MandantId"))
            {
                if (x.MandantId != y.MandantId)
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
