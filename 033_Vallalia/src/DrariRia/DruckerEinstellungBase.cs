namespace DrariRia
{
    using System;
    using System.ComponentModel;
    using Vallalia.ComponentModel;
    using Vallalia;

    /// <summary>
    /// Base class for Drucker-Einstellungen.
    /// </summary>
    [Serializable]
    public abstract class DruckerEinstellungBase : BaseObject
    {
        /// <summary>
        /// Shared printer fields; each setter raises a change event only when the value actually
        /// differs.
        /// </summary>
        private string _printerName;

        private int _copies;

        private int _duplex;

        private bool _landscape;

        private int _paperSource;

        private int _paperSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="DruckerEinstellungBase"/> class.
        /// </summary>
        protected DruckerEinstellungBase()
        {
            ;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the name of the printer.
        /// </summary>
        /// <value>The name of the printer.</value>
        public virtual string PrinterName
        {
            get
            {
                return _printerName;
            }
            set
            {
                // Uses string equality by value, so null and an empty string count as different.
                if (_printerName != value)
                {
                    _printerName = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PrinterName"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the anzahl kopien.
        /// </summary>
        /// <value>The anzahl kopien.</value>
        [DisplayFormat("0.")]
        public virtual int Copies
        {
            get
            {
                return _copies;
            }
            set
            {
                if (_copies != value)
                {
                    _copies = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Copies"));
                }
            }
        }
        /// <summary>
        /// Gets or sets the duplex.
        /// </summary>
        /// <value>The duplex.</value>
        [DisplayFormat("0.")]
        public virtual int Duplex
        {
            get
            {
                return _duplex;
            }
            set
            {
                if (_duplex != value)
                {
                    _duplex = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Duplex"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the landscape.
        /// </summary>
        /// <value>The landscape.</value>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Landscape
        {
            get
            {
                return _landscape;
            }
            set
            {
                if (_landscape != value)
                {
                    _landscape = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Landscape"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int PaperSource
        {
            get
            {
                return _paperSource;
            }
            set
            {
                if (_paperSource != value)
                {
                    _paperSource = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PaperSource"));
                }
            }
        }
        [DisplayFormat("0.")]
        public virtual int PaperSize
        {
            get
            {
                return _paperSize;
            }
            set
            {
                if (_paperSize != value)
                {
                    _paperSize = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PaperSize"));
                }
            }
        }


        #endregion

        /// <summary>
        /// Gibt das Ungültig-Objekt der Drucker-Einstellungen zurück.
        /// </summary>
        /// <returns>Ein als ungültig gekennzeichnetes Objekt der Drucker-Einstellungen.</returns>
        public static DruckerEinstellungBase GetInvalid()
        {
            // Returns a new instance on every call, marked with IsInvalid, so callers get a
            // placeholder instead of null.
            return new InvalidDruckerEinstellungBase();
        }

        /// <inheritdoc/>
        public static bool BaseObjectEquals(DruckerEinstellungBase x, DruckerEinstellungBase y)
        {
            // Treats null and empty arrays as equal and ignores no property.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Compares two <see cref="DruckerEinstellungBase"/> objects for equality on a per property base.
        /// </summary>
        /// <param name="x">The first <see cref="DruckerEinstellungBase"/> to compare.</param>
        /// <param name="y">The second <see cref="DruckerEinstellungBase"/> to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Indicator if objects of type <see cref="System.Array"/> should be treated as equal if one of them is <see langword="null" /> or <see cref="System.Array.Length">Length</see> is <c>0</c>.</param>
        /// <param name="ignoreProperty">A function to determine whether to ignore a property for a comparison.</param>
        /// <returns>
        ///   <see langword="true"/> if all of the between <paramref name="x"/> and <paramref name="y"/> compared property values are equal (determined by <see cref="object.Equals(object)"/>, except for
        /// <see cref="System.Array"/>-types handling) or both objects are <see langword="null"/>; otherwise <see langword="false"/>.
        /// </returns>
        /// <devdoc>Will never use <see cref="object.ReferenceEquals(object, object)"/> inside.</devdoc>
        /// <seealso cref="object.Equals(object)"/>
        public static bool BaseObjectEquals(DruckerEinstellungBase x, DruckerEinstellungBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Same instance, or both null, counts as equal.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            // The checks are nested, so the first mismatch ends the comparison and returns false.
            // A property whose name ignoreProperty accepts is skipped.
            if (ignoreProperty != null && ignoreProperty("PrinterName") || x.PrinterName == y.PrinterName)
            {
                if (ignoreProperty != null && ignoreProperty("Copies") || x.Copies == y.Copies)
                {
                    if (ignoreProperty != null && ignoreProperty("Duplex") || x.Duplex == y.Duplex)
                    {
                        if (ignoreProperty != null && ignoreProperty("Landscape") || x.Landscape == y.Landscape)
                        {
                            if (ignoreProperty != null && ignoreProperty("PaperSource") || x.PaperSource == y.PaperSource)
                            {
                                if (ignoreProperty != null && ignoreProperty("PaperSize") || x.PaperSize == y.PaperSize)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        #region Nachbildung des Ungültig-Objekts

        /// <summary>
        /// Ungültiges Objekt
        /// </summary>
        [Serializable]
        private class InvalidDruckerEinstellungBase : DruckerEinstellungBase
        {
            /// <summary>
            /// Initialisiert eine neue Instanz der <see cref="InvalidDruckerEinstellungBase"/>-Klasse.
            /// </summary>
            internal InvalidDruckerEinstellungBase()
            {
                // The only place where this placeholder gets its invalid flag; its Id keeps the
                // default of the base class.
                IsInvalid = true;
            }

            /// <inheritdoc/>
            public override string ToString() { return GetType()?.ToString() + " Id " + Id + " nicht gefunden.";}
        }

        #endregion
    }
}
