using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// The customer of an invoice: the stored customer data (DbData) and its personal account. Written from its callers.
    /// </summary>
    [Serializable]
    public class Kunde
    {
        public Kunde(Personenkonto personenkonto, FakturaKundendatenBase kundendatenBase)
        {
            DbData = kundendatenBase ?? throw new ArgumentNullException(nameof(kundendatenBase));
            if (personenkonto != null)
                DbData.Personenkonto = personenkonto;
        }

        /// <summary>A customer with its standard payment days (the net days the customer repository loads it with;
        /// written from 045's sample invoice).</summary>
        public Kunde(Personenkonto personenkonto, FakturaKundendatenBase kundendatenBase, short standardnettotage)
            : this(personenkonto, kundendatenBase)
        {
            Nettotage = standardnettotage;
        }

        public FakturaKundendatenBase DbData { get; }

        /// <summary>The days from the invoice date to its due date.</summary>
        public short Nettotage { get; set; }

        public Personenkonto Personenkonto => DbData.Personenkonto;

        public bool IsDiverse => DbData.IsDiverse;

        // Written from 062's callers (customer list): read through the account, the prospect and
        // their person.
        public Personenkonto PersonenkontoDbData => DbData.Personenkonto;

        public FakturaInteressent InteressentDbData => DbData.Interessent;

        /// <summary>A prospect (Interessent) has prospect data; every other customer is one with an account.</summary>
        public Kundentyp Typ => DbData.Interessent != null ? Kundentyp.Interessent : Kundentyp.Kunde;

        /// <summary>The prospect's person, else the person of the account's current data.</summary>
        public Person PersonDbData => DbData.Interessent?.Person ?? Personenkonto?.CurrentDaten?.Person;

        public bool HasPersonkontoPerson => Personenkonto?.CurrentDaten?.Person != null;

        public string Kundennummer => Personenkonto?.Kundennummer;

        /// <summary>The person's full name (as 033 OrgaRechnung.SetPerson takes it for the recipient), else the account's Fibu name.</summary>
        public string Name => PersonDbData?.GetFullName() ?? Personenkonto?.CurrentDaten?.BezeichnungFibu;

        /// <summary>The address in the order 077 MahnwesenBausteinManager.CalculateBriefeCheckAnschrift picks it for
        /// letters: billing, then company, home, PO box.</summary>
        private Anschrift Rechnungsanschrift => new[] { AnschriftTypes.Rechnungsanschrift, AnschriftTypes.Unternehmensanschrift, AnschriftTypes.Wohnanschrift, AnschriftTypes.Postfachanschrift }
            .Select(typ => PersonDbData?.GetAnschrift(typ)).FirstOrDefault(a => a != null);

        public string StrassePostfach => Rechnungsanschrift?.StrassePostfach;

        public string Postleitzahl => Rechnungsanschrift?.PLZ;

        public string Ort => Rechnungsanschrift?.Ort;

        /// <summary>The contacts (phone, fax, mail, web) of the customer's person; written from 062's
        /// customer info, which lists them.</summary>
        public IEnumerable<Kontakt> Kontakte => (IEnumerable<Kontakt>)PersonDbData?.Kontakte ?? new Kontakt[0];

        public bool HasKontakte => Kontakte.Any();

        /// <summary>The e-mail contact to send invoices to: the one marked standard, else the first (written from 062's invoice print view).</summary>
        public Kontakt StandardeMailAdresse
        {
            get
            {
                var mails = Kontakte.Where(k => k.Art == Vallalia.Kontaktarten.EMail && !k.Geloescht).ToList();
                return mails.FirstOrDefault(k => k.Standard) ?? mails.FirstOrDefault();
            }
        }
    }
}
