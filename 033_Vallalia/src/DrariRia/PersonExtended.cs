using System;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using DrariRia;

namespace DrariRia
{
    /// <summary>
    /// Erweiterte Daten einer Person
    /// </summary>
    public sealed class PersonExtended : IComparable<PersonExtended>, IComparable
    {
        /// <summary>
        /// Mögliche Eigenschaften werten.
        /// </summary>
        private enum PropertyValues : byte
        {
            None,
            Per_Anrede,
            Per_Name1,
            Per_Vorname1,
            Name1Vorname1,
        }

        // Speichert den Typ der Person.
        readonly PersonExtendedTypes personenTyp;

        // Speichert die Person selbst.
        readonly Person person;

        // Personendaten der natürlichen Person, wenn eine solche Person angegeben wurde.
        readonly NatuerlichePerson perNatuerliche;

        // Personendaten der juristischen Person, wenn eine solche Person angegeben wurde.
        readonly JuristischePerson perJuristische;

        /// <summary>
        /// Initialisierung der erweiterten Daten für einen Person.
        /// </summary>
        /// <param name="person"></param>
        public PersonExtended(Person person)
        {
            // Only natural and legal persons are accepted. Afterwards exactly one of
            // perNatuerliche and perJuristische is set, and every other type throws.
            if (person == null)
            {
                throw new ArgumentNullException("person");
            }
            if (person is NatuerlichePerson)
            {
                personenTyp = PersonExtendedTypes.NatuerlichePersonen;
                perNatuerliche = person as NatuerlichePerson;
            }
            else if (person is JuristischePerson )
            {
                personenTyp = PersonExtendedTypes.JuristischePersonen;
                perJuristische = person as JuristischePerson;
            }
            else
            {
                throw new ArgumentException("Personentyp '" 
                    + person.GetType().Name + "' unbekannt.");
            }
            this.person = person;
        }

        #region Properties
        /// <summary>
        /// Diese Person.
        /// </summary>
        public Person Person
        {
            get
            {
                return person;
            }
        }

        /// <summary>
        /// Kennung dieser Person in der Datenbank.
        /// </summary>
        public long PersonId
        {
            get
            {
                return Person.Id;
            }
        }

        /// <summary>
        /// Gibt den Typ der Person wieder.
        /// </summary>
        public PersonExtendedTypes PersonenTyp
        {
            get
            {
                return personenTyp;
            }
        }

        /// <summary>
        /// Liefert die Nummer, der bei der Person vorhandenen, Firmen als CLIP.
        /// </summary>
        public string FirmaNrClip
        {
            get
            {
                return Person.FirmaNrClip;
            }
        }

        /// <summary>
        /// Gibt die Anrede der Person, wenn es sich um eine natürliche Person handelt.
        /// </summary>
        public string Anrede
        {
            get
            {
                // Legal persons have no salutation and get an empty string.
                return GetPropertyValue(PropertyValues.Per_Anrede) as string;
            }
        }

        /// <summary>
        /// Liefert, je nach Personendaten, den Namen 1.
        /// </summary>
        public string Name1
        {
            get
            {
                return GetPropertyValue(PropertyValues.Per_Name1) as string;
            }
        }

        /// <summary>
        /// Liefert, je nach Personendaten, den Vorname 1.
        /// </summary>
        public string Vorname1
        {
            get
            {
                return GetPropertyValue(PropertyValues.Per_Vorname1) as string;
            }
        }

        /// <summary>
        /// Name 1 + Vorname 1.
        /// </summary>
        public string Name1Vorname1
        {
            get
            {
                return GetPropertyValue(PropertyValues.Name1Vorname1) as string;
            }
        }

        /// <summary>
        /// Gibt je nach dem, ob eine natürliche oder eine juristische Person vorhanden ist, 
        /// den zugehörigen Wohn- oder Unternehmensort zurück.
        /// </summary>
        public Anschrift Anschrift
        {
            get
            {
                if (perNatuerliche != null)
                {
                    return perNatuerliche.AnschriftWohnort.Eigenschaft;
                }
                else if (perJuristische != null)
                {
                    return perJuristische.AnschriftUntern.Eigenschaft;
                }
                return null;
            }
        }

        /// <summary>
        /// Gibt an, ob die Person ausgewählt wurde.
        /// </summary>
        public bool Selected { get; set; }
        #endregion

        #region Private Methods
        /// <summary>
        /// Liefert den gewünschten Eigenschaftswert.
        /// </summary>
        /// <param name="propertyValue">Eigenschaft.</param>
        /// <returns>Wert der Eigenschaft.</returns>
        private object GetPropertyValue(PropertyValues propertyValue)
        {
            switch (propertyValue)
            {
                case PropertyValues.Per_Anrede:
                // The salutation is the description text of the gender value, as produced by
                // DescriptiveEnumConverter. A missing data record gives an empty string.
                if (perNatuerliche != null && perNatuerliche.Daten.Eigenschaft != null)
                {
                    DescriptiveEnumConverter dec 
                        = new DescriptiveEnumConverter(typeof(Vallalia.Geschlechter));
                    return dec.ConvertToString(
                        perNatuerliche.Daten.Eigenschaft.Geschlecht);
                }
                return string.Empty;
            case PropertyValues.Per_Name1:
                if (perNatuerliche != null && perNatuerliche.Daten.Eigenschaft != null)
                {
                    return perNatuerliche.Daten.Eigenschaft.Name1;
                }
                if (perJuristische != null && perJuristische.Daten.Eigenschaft != null)
                {
                    return perJuristische.Daten.Eigenschaft.Name1;
                }
                return string.Empty;
            case PropertyValues.Per_Vorname1:
                    // Only natural persons have a first name. Legal persons get an empty string.
                    if (perNatuerliche != null && perNatuerliche.Daten.Eigenschaft != null)
                {
                    return perNatuerliche.Daten.Eigenschaft.Vorname1;
                }
                return string.Empty;
            case PropertyValues.Name1Vorname1:
                // At most one branch sets name1, because only one of the two person fields is ever
                // set.
                string name1 = null;
                if (perNatuerliche != null && perNatuerliche.Daten.Eigenschaft != null)
                {
                    name1 = perNatuerliche.Daten.Eigenschaft.Name1;
                }
                if (perJuristische != null && perJuristische.Daten.Eigenschaft != null)
                {
                    name1 = perJuristische.Daten.Eigenschaft.Name1;
                }
                string vorname1 = null;
                if (perNatuerliche != null && perNatuerliche.Daten.Eigenschaft != null)
                {
                    vorname1 = perNatuerliche.Daten.Eigenschaft.Vorname1;
                }
                // Trim drops the separator when a part is missing. "Müller" and "Anna" give
                // "Müller Anna", a legal person gives its Name1 alone, and no data at all gives an
                // empty string.
                return (name1 + " " + vorname1).Trim();
            default:
                return null;
            }
        }
        #endregion

        #region IComparable<T>
        /// <summary>
        /// Vergleicht ein PersonExtended Objekt mit sich.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(PersonExtended other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            // Null names sort as empty strings and so come first. string.CompareTo compares using
            // the current culture.
            string x = Name1 ?? string.Empty;
            string y = other.Name1 ?? string.Empty;
            int result = x.CompareTo(y);
            if (result == 0)
            {
                // Name1 ist identisch
                x = Vorname1 ?? string.Empty;
                y = other.Vorname1 ?? string.Empty;
                return x.CompareTo(y);
            }
            return result;
        }
        #endregion

        #region IComparable
        public int CompareTo(object other)
        {
            // Null and any other type both end in an ArgumentException.
            PersonExtended pex = other as PersonExtended;
            if (pex != null)
            {
                return CompareTo(pex);
            }
            throw new ArgumentException("Unbekannter Typ");
        }
        #endregion
    }
}
