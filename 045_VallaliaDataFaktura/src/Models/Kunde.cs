using System;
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

        public FakturaKundendatenBase DbData { get; }

        public Personenkonto Personenkonto => DbData.Personenkonto;

        public bool IsDiverse => DbData.IsDiverse;

        // Written for this build from 062's callers (customer list): read through the account, the prospect and
        // their person.
        public Personenkonto PersonenkontoDbData => DbData.Personenkonto;

        public FakturaInteressent InteressentDbData => DbData.Interessent;

        /// <summary>A prospect (Interessent) has prospect data; every other customer is one with an account.</summary>
        public Kundentyp Typ => DbData.Interessent != null ? Kundentyp.Interessent : Kundentyp.Kunde;

        /// <summary>The prospect's person, else the person of the account's current data.</summary>
        public Person PersonDbData => DbData.Interessent?.Person ?? Personenkonto?.CurrentDaten?.Person;

        public bool HasPersonkontoPerson => Personenkonto?.CurrentDaten?.Person != null;

        public string Kundennummer => Personenkonto?.Kundennummer;

        /// <summary>The account's Fibu name, else the first name line of the person's data.</summary>
        public string Name
        {
            get
            {
                Personendaten daten = (PersonDbData as NatuerlichePerson)?.Daten?.Eigenschaft;
                if (daten == null)
                    daten = (PersonDbData as JuristischePerson)?.Daten?.Eigenschaft;
                return Personenkonto?.CurrentDaten?.BezeichnungFibu ?? daten?.Name1;
            }
        }

        private Anschrift Rechnungsanschrift => PersonDbData?.AnschriftRechnung?.Eigenschaft;

        public string StrassePostfach => Rechnungsanschrift?.StrassePostfach;

        public string Postleitzahl => Rechnungsanschrift?.PLZ;

        public string Ort => Rechnungsanschrift?.Ort;
    }
}
