/*
 * Carries the input for creating a Kreditor: number, name, tax identifiers, address, contact and
 * bank data. Derived properties tell the caller which of these groups are filled.
 */
using System;

namespace Vallalia.Data.Stammdaten.Models
{
    [Serializable]
    public class KreditorCreationModel
    {
        /// <summary>
        /// IsNatuerlichePerson can only be set here, so a model's person type cannot change after
        /// it is created.
        /// </summary>
        public KreditorCreationModel(bool isNatuerlichePerson)
        {
            IsNatuerlichePerson = isNatuerlichePerson;
        }
        /// <summary>
        /// Gibt an, ob es sich bei diesem Datensatz um eine natürliche Person handelt.
        /// </summary>
        public bool IsNatuerlichePerson { get; }

        /// <summary>
        /// For a natural person, Vorname and Name are joined with a space and trimmed, so Vorname
        /// null and Name "Meier" gives "Meier". Otherwise Name is returned as it is, even when
        /// null.
        /// </summary>
        public string FullName => IsNatuerlichePerson ? (Vorname + " " + Name).Trim() : Name;
        public string Number { get; set; }
        public string Name { get; set; }
        public string TaxNumber { get; set; }
        public string UstId { get; set; }
        public int OberweiteInCm { get; set; }

        public Geschlechter Geschlecht { get; set; }
        public string Vorname { get; set; }

        public string Street { get; set; }
        public string StreetNumber { get; set; }
        public string Zipcode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string CountryIsoAlpha2 { get; set; }
        public string Email { get; set; }
        public string Telefon { get; set; }
        public string Telefax { get; set; }
        public string Mobile { get; set; }
        public string Branche { get; set; }

        /// <summary>
        /// Each check uses a single field: HasPerson looks only at Name and HasAdress only at City,
        /// so a street without a City counts as no address.
        /// </summary>
        public bool HasPerson => !string.IsNullOrWhiteSpace(Name);
        public bool HasAdress => !string.IsNullOrWhiteSpace(City);

        public string IBAN { get; set; }
        public string BIC { get; set; }
        public string BLZ { get; set; }
        public string Kontonummer { get; set; }
        /// <summary>
        /// Both IBAN and BIC must be non-blank; BLZ and Kontonummer alone do not count as a bank
        /// account.
        /// </summary>
        public bool HasBankAccount => !string.IsNullOrWhiteSpace(IBAN) && !string.IsNullOrWhiteSpace(BIC);
    }
}
