/*
 * Builds a vCard 2.1 text from the name, organisation, phone, address and e-mail fields passed to
 * the constructor. The constructor only stores the values. ToString assembles the card one line at
 * a time, writing each property only when its source fields are non-empty, and ends with a
 * revision timestamp. Values are inserted as given, and null fields concatenate as empty strings.
 */
using System;
using System.Text;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    /// <summary>
    /// Predefined message - VCard
    /// </summary>
    public sealed class Contact : GeneratorBase
    {
        private readonly string _name;
        private readonly string _surname;
        private readonly string _salutation;
        private readonly string _title;
        private readonly string _company;
        private readonly string _addressWorkStreetAndNumber;
        private readonly string _addressWorkTown;
        private readonly string _addressWorkState;
        private readonly string _addressWorkZip;
        private readonly string _addressWorkCountry;
        private readonly string _addressHomeStreetAndNumber;
        private readonly string _addressHomeTown;
        private readonly string _addressHomeState;
        private readonly string _addressHomeZip;
        private readonly string _addressHomeCountry;
        private readonly string _telephoneWork;
        private readonly string _telephoneHome;
        private readonly string _emailWork;
        private readonly string _emailHome;

        public Contact(string name, string surname, string salutation, string title, string company,
    string addressWorkStreetAndNumber, string addressWorkTown, string addressWorkState, string addressWorkZip,
    string addressWorkCountry, string addressHomeStreetAndNumber, string addressHomeTown, string addressHomeState,
    string addressHomeZip, string addressHomeCountry, string telephoneWork, string telephoneHome, string emailWork,
    string emailHome)
        {
            _name = name;
            _surname = surname;
            _salutation = salutation;
            _title = title;
            _company = company;
            _addressWorkStreetAndNumber = addressWorkStreetAndNumber;
            _addressWorkTown = addressWorkTown;
            _addressWorkState = addressWorkState;
            _addressWorkZip = addressWorkZip;
            _addressWorkCountry = addressWorkCountry;
            _addressHomeStreetAndNumber = addressHomeStreetAndNumber;
            _addressHomeTown = addressHomeTown;
            _addressHomeState = addressHomeState;
            _addressHomeZip = addressHomeZip;
            _addressHomeCountry = addressHomeCountry;
            _telephoneWork = telephoneWork;
            _telephoneHome = telephoneHome;
            _emailWork = emailWork;
            _emailHome = emailHome;
        }

        /// <summary>
        /// Representa el objeto cómo un string VCARD
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine("BEGIN:VCARD");
            sb.AppendLine("VERSION:2.1");

            if (!string.IsNullOrEmpty(_name) || !string.IsNullOrEmpty(_surname))
            {
                // The N components are family;given;additional;prefix, so the salutation lands in
                // the prefix slot. For example, surname Doe, name Jane and salutation Dr give
                // N:Doe;Jane;;Dr.
                sb.AppendLine("N:" + _surname + ";" + _name + ";;" + _salutation);
                // Trim removes the space left over when the surname is empty, giving FN:Jane. With
                // only a surname the line is FN: Doe, because Trim leaves the inner space after
                // the colon.
                sb.AppendLine(("FN:" + _name + " " + _surname).Trim());
            }

            if (!string.IsNullOrEmpty(_company))
            {
                sb.AppendLine("ORG:" + _company);
            }

            if (!string.IsNullOrEmpty(_title))
            {
                sb.AppendLine("TITLE:" + _title);
            }

            // Teléfono
            if (!string.IsNullOrEmpty(_telephoneWork))
            {
                // The type parameters follow TEL, separated by semicolons, and mark the number as
                // a work voice line.
                sb.AppendLine("TEL;WORK;VOICE:" + _telephoneWork);
            }

            if (!string.IsNullOrEmpty(_telephoneHome))
            {
                sb.AppendLine("TEL;HOME;VOICE:" + _telephoneHome);
            }

            // Direcciones
            if (!string.IsNullOrEmpty(_addressWorkStreetAndNumber)
                || !string.IsNullOrEmpty(_addressWorkTown)
                || !string.IsNullOrEmpty(_addressWorkZip))
            {
                // The two empty leading components are the PO box and the extended address. The
                // line is written only when street, town or zip is set, so a state or a country
                // alone produces no ADR line.
                sb.AppendLine("ADR;WORK:;;" + _addressWorkStreetAndNumber + ";" + _addressWorkTown + ";" +
                              _addressWorkState + ";" + _addressWorkZip + ";" + _addressWorkCountry);
            }

            if (!string.IsNullOrEmpty(_addressHomeStreetAndNumber)
                || !string.IsNullOrEmpty(_addressHomeTown)
                || !string.IsNullOrEmpty(_addressHomeZip))
            {
                // The home address follows the same rule and layout as the work address.
                sb.AppendLine("ADR;HOME:;;" + _addressHomeStreetAndNumber + ";" + _addressHomeTown + ";" +
                              _addressHomeState + ";" + _addressHomeZip + ";" + _addressHomeCountry);
            }

            // Email
            if (!string.IsNullOrEmpty(_emailWork))
            {
                sb.AppendLine("EMAIL;WORK:" + _emailWork);
            }

            if (!string.IsNullOrEmpty(_emailHome))
            {
                sb.AppendLine("EMAIL;HOME:" + _emailHome);
            }

            // Revision
            sb.AppendLine(string.Format("REV:{0:yyyyMMdd}T{0:HHmmss}Z", DateTime.UtcNow));
            // The REV line above uses the current UTC time to the second, so calls a second apart
            // return different text. This closing line gets no trailing newline, while every
            // earlier line ends with Environment.NewLine.
            sb.Append("END:VCARD");
            return sb.ToString();
        }
    }
}
