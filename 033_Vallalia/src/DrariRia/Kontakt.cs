using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    /// <summary>Eine Kommunikationsverbindung (Telefon, Fax, E-Mail usw.).</summary>
    [Serializable]
    [DisplayName("Kommunikationsverbindung")]
    [TypeConverter("Vallalia.ComponentModel.KontaktConverter, DrariRia.Design, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    [PropertyDisplayOrder("Art|Nummer|Standard|Privat|Bemerkung")]
    public class Kontakt : BaseObject
    {
        // Felder
        private Kontaktarten _art;
        private string _nummer;
        private string _bemerkung;
        private bool _privat;
        private bool _standard;
        private bool _rundschreiben;

        /// <summary>Liefert true wenn dieser Kontakt eine Telefonnummer repräsentiert</summary>
        public bool IsPhoneNumber
        {
            // Both landline and mobile numbers count as phone numbers. Fax is reported separately
            // by IsFaxNumber.
            get { return this.Art == Kontaktarten.Telefon || this.Art == Kontaktarten.Mobil; }
        }

        /// <summary>Liefert true wenn dieser Kontakt eine Faxnummer repräsentiert</summary>
        public bool IsFaxNumber
        {
            get { return this.Art == Kontaktarten.Fax; }
        }

        /// <summary>Default-Konstruktor</summary>
        public Kontakt() { }

        /// <summary>Art des Kommunikationskontaktes</summary>
        [DisplayName("Art")]
        [Description("Die Art der Verbindung")]
        [Required(true)]
        public virtual Kontaktarten Art
        {
            get { return _art; }
            set
            {
                if (_art != value)
                {
                    _art = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Art"));
                }
            }
        }

        /// <summary>Telefon- bzw. E-Mail-Adresse</summary>
        [DisplayName("Nummer")]
        [Description("Telefonnummer, E-Mailadresse usw.")]
        [Required(true)]
        public virtual string Nummer
        {
            get { return _nummer; }
            set
            {
                // String comparison here is ordinal and case-sensitive, so a change in case alone
                // counts as a change. Null and empty are treated as different values.
                if (_nummer != value)
                {
                    _nummer = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }

        /// <summary>Optionale Bemerkung zur Kommunikationsverbindung</summary>
        [DisplayName("Bemerkung")]
        [Description("Optionale Bemerkung zu dieser Verbindung")]
        public virtual string Bemerkung
        {
            get { return _bemerkung; }
            set
            {
                // Setting an empty remark over null counts as a change and marks the object
                // modified.
                if (_bemerkung != value)
                {
                    _bemerkung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Bemerkung"));
                }
            }
        }

        /// <summary>Gibt an, ob diese Kommunikationsverbindungen privat ist.</summary>
        [DisplayName("Privat")]
        [Description("Gibt an, ob es sich um eine private Verbindung handelt")]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Privat
        {
            get { return _privat; }
            set
            {
                if (_privat != value)
                {
                    _privat = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Privat"));
                }
            }
        }

        /// <summary>Gibt an, ob diese Kommunikationsverbindungen standard ist.</summary>
        [DisplayName("Standard")]
        [Description("Gibt an, ob diese Kommunikationsverbindung die Standardverbindung ist")]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Standard
        {
            get { return _standard; }
            set
            {
                // Only the flag on this object is set. Nothing here clears Standard on the other
                // contacts.
                if (_standard != value)
                {
                    _standard = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Standard"));
                }
            }
        }

        /// <summary>Gibt an, ob diese eine normale Kommunikationsverbindungen ist oder ob wichtige Rundschreiben (z.B. Rechnungen) erhält</summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Rundschreiben
        {
            get { return _rundschreiben; }
            set
            {
                if (_rundschreiben != value)
                {
                    _rundschreiben = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Rundschreiben"));
                }
            }
        }

        /// <summary>Liefert die Daten als String im Format: "Wert Bemerkung".</summary>
        /// <returns>Die Daten im Format "Wert Bemerkung" als String.</returns>
        public override string ToString()
        {
            // A null Nummer or Bemerkung concatenates as empty, so the result always contains the
            // separating space. For example, a Nummer of "0211 1234" with no remark gives "0211
            // 1234 ".
            return this.Nummer + " " + this.Bemerkung;
        }
        /// <summary>Vergleicht zwei Objekt.</summary>
        /// <param name="x">Das erste Objekt.</param>
        /// <param name="y">Das zweite Objekt.</param>
        /// <returns><see langword="true" /> wenn <paramref name="x" /> und <paramref name="y" /> gleich sind.</returns>
        /// <remarks>Es werden ignoriert: OriginalVersionNumber, VersionNumber, RemoteInformation, Id.</remarks>
        public static bool BaseObjectEquals(Kontakt x, Kontakt y)
        { return BaseObjectEquals(x, y, true, null); }
        /// <summary>Vergleicht zwei Objekt.</summary>
        /// <param name="x">Das erste Objekt.</param>
        /// <param name="y">Das zweite Objekt.</param>
        /// <param name="ignoreProperty">Predicate um einzelne Eigenschaften beim Vergleich zu ignorieren.</param>
        /// <returns><see langword="true" /> wenn <paramref name="x" /> und <paramref name="y" /> gleich sind.</returns>
        /// <remarks>Es werden ignoriert: OriginalVersionNumber, VersionNumber, RemoteInformation, Id.</remarks>
        public static bool BaseObjectEquals(Kontakt x, Kontakt y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y)) return true;
            // The same instance, or two nulls, count as equal. Exactly one null counts as unequal.
            if (x == null || y == null) return false;

            return
                (ignoreProperty?.Invoke("Art") == true || x.Art == y.Art)
                &&
                (ignoreProperty?.Invoke("Nummer") == true || x.Nummer == y.Nummer)
                &&
                (ignoreProperty?.Invoke("Bemerkung") == true || x.Bemerkung == y.Bemerkung)
                &&
                (ignoreProperty?.Invoke("Privat") == true || x.Privat == y.Privat)
                &&
                (ignoreProperty?.Invoke("Standard") == true || x.Standard == y.Standard)
                &&
                (ignoreProperty?.Invoke("Rundschreiben") == true || x.Rundschreiben == y.Rundschreiben)
                ;
        }
    }
}
