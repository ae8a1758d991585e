namespace Vallalia.Steuern
{
    using System;
    using System.ComponentModel;
    using Vallalia.ComponentModel;

    /// <summary>
    /// One donation entry; its dated validity is kept by the StichtagZuordnung that wraps it in
    /// Spenden.
    /// </summary>
    [Serializable]
    public class Spende : BaseObject
    {
        private Spendenarten _art;

        private string _bezeichnung;

        private Rhytmus _intervall;

        private string _empfaenger;

        private decimal _betrag;

        private string _spendenquittungName;

        private DateTime _beginndatum;

        private DateTime _endedatum;

        /// <summary>
        /// Initializes a new instance of the <see cref="Spende"/> class.
        /// </summary>
        public Spende() : base()
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets the art.
        /// </summary>
        /// <value>The art.</value>
        [DisplayName("Art")]
        [Required(true)]
        public virtual Spendenarten Art
        {
            get {return _art;}
            set 
            {
                // Enum values are compared by their underlying number, so only a real change
                // raises Changed and the event.
                if (_art != value)
                {
                    _art = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Art"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the bezeichnung.
        /// </summary>
        /// <value>The bezeichnung.</value>
        [DisplayName("Bezeichnung")]
        public virtual string Bezeichnung
        {
            get {return _bezeichnung;}
            set 
            {
                // Uses string equality by value, so null and an empty string count as different
                // and a switch between them marks the object changed.
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the intervall.
        /// </summary>
        /// <value>The intervall.</value>
        [DisplayName("Intervall")]
        [Required(true)]
        public virtual Rhytmus Intervall
        {
            get {return _intervall;}
            set 
            {
                if (_intervall != value)
                {
                    _intervall = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Intervall"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the empfaenger.
        /// </summary>
        /// <value>The empfaenger.</value>
        [DisplayName("Empfänger")]
        public virtual string Empfaenger
        {
            get {return _empfaenger;}
            set 
            {
                if (_empfaenger != value)
                {
                    _empfaenger = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Empfaenger"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the betrag.
        /// </summary>
        /// <value>The betrag.</value>
        [DisplayName("Betrag")]
        [Required(true)]
        [DisplayFormat("N0")]
        public virtual decimal Betrag
        {
            get {return _betrag;}
            set 
            {
                // The decimal comparison ignores scale, so 10.0 and 10.00 count as equal and raise
                // no change.
                if (_betrag != value)
                {
                    _betrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the name des Spendenquittungs.
        /// </summary>
        /// <value>The Spendenquittung.</value>
        [DisplayName("Spendenquittung Name")]
        public virtual string SpendenquittungName
        {
            get {return _spendenquittungName;}
            set 
            {
                if (_spendenquittungName != value)
                {
                    _spendenquittungName = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SpendenquittungName"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the beginndatum.
        /// </summary>
        /// <value>The beginndatum.</value>
        [DisplayName("Beginn Datum")]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Beginndatum
        {
            get {return _beginndatum;}
            set 
            {
                // DateTime equality compares ticks only, so the same instant with a different Kind
                // raises no change, while a time part on the same day does.
                if (_beginndatum != value)
                {
                    _beginndatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Beginndatum"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the endedatum.
        /// </summary>
        /// <value>The endedatum.</value>
        [DisplayName("Ende Datum")]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Endedatum
        {
            get {return _endedatum;}
            set 
            {
                if (_endedatum != value)
                {
                    _endedatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Endedatum"));
                }
            }
        }

        #endregion


        /// <summary>
        /// Gibt die vom Objekt dargestellten Werte als<see cref="String"/> zurück.
        /// </summary>
        /// <returns>Ein<see cref="String"/>, der das aktuelle <see cref="Spende"/> darstellt.</returns>
        public override string ToString()
        {
            // The text shows only the converted Art value, so two donations of the same kind look
            // alike in lists.
            return TypeDescriptor.GetConverter(typeof(Spendenarten)).ConvertToString(Art);
        }

        /// <inheritdoc/>
        public static bool BaseObjectEquals(Spende x, Spende y)
        {
            // Treats null and empty arrays as equal and ignores no property.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Compares two <see cref="Spende"/> objects for equality on a per property base.
        /// </summary>
        /// <param name="x">The first <see cref="Spende"/> to compare.</param>
        /// <param name="y">The second <see cref="Spende"/> to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Indicator if objects of type <see cref="Array"/> should be treated as equal if one of them is <see langword="null"/> or <see cref="Array.Length"/> is <c>0</c>.</param>
        /// <param name="ignoreProperty">A function to determine whether to ignore a property for a comparison (inside this 
        /// function the string will be compared using <see cref="StringComparison.OrdinalIgnoreCase"/>).</param>
        /// <returns><see langword="true"/> if all of the between <paramref name="x"/> and <paramref name="y"/> compared property values are equal (determined by <see cref="object.Equals(object)"/>, except for
        /// <see cref="Array"/>-types handling) or both objects are <see langword="null"/>; otherwise <see langword="false"/>.</returns>
        /// <devdoc>Will never use <see cref="object.ReferenceEquals(object, object)"/> inside.</devdoc>
        /// <seealso cref="object.Equals(object)"/>
        public static bool BaseObjectEquals(Spende x, Spende y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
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

            // Fields are compared in declaration order, and the first mismatch returns false.
            if (ignoreProperty != null && ignoreProperty("Art") || x.Art == y.Art)
            {
                if (ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung)
                {
                    if (ignoreProperty != null && ignoreProperty("Intervall") || x.Intervall == y.Intervall)
                    {
                        if (ignoreProperty != null && ignoreProperty("Empfaenger") || x.Empfaenger == y.Empfaenger)
                        {
                            if (ignoreProperty != null && ignoreProperty("Betrag") || x.Betrag == y.Betrag)
                            {
                                if (ignoreProperty != null && ignoreProperty("SpendenquittungName") || x.SpendenquittungName == y.SpendenquittungName)
                                {
                                    // The dates are compared by ticks, so differing time parts
                                    // make the donations unequal.
                                    if (ignoreProperty != null && ignoreProperty("Beginndatum") || x.Beginndatum == y.Beginndatum)
                                    {
                                        if (ignoreProperty != null && ignoreProperty("Endedatum") || x.Endedatum == y.Endedatum)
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
    }
}
