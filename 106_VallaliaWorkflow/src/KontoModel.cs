/*
 * Wraps a ledger account or a person account as a search result. Each constructor picks its
 * number, name and foreign name from the richer data first. For person accounts the person's own
 * name replaces the account name, and person details are attached. Id, Number and Name expose
 * these values for the search interface.
 */
using System;
using Vallalia.Data;
using Vallalia.Interfaces;
using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Workflow
{
    public sealed class KontoModel : ISearchResult
    {
        private KontoModel(Konto konto, string nummer, string fremdBezeichnung, bool belegOnline)
        {
            // Every instance needs an account, since Id reads from it.
            Konto = konto ?? throw new ArgumentNullException(nameof(konto));
            Nummer = nummer;
            FremdBezeichnung = fremdBezeichnung;
            BelegOnline = belegOnline;
        }

        /// <summary>
        /// Ledger account with its tax key; the simple account's display values (as the chart shows them) come
        /// before the current period's data and the account's own values.
        /// </summary>
        public KontoModel(Sachkonto sachkonto, SachkontoSimple sachkontoSimple, SteuerschluesselModel steuerschluessel)
            : this(sachkonto ?? throw new ArgumentNullException(nameof(sachkonto)), sachkontoSimple?.DisplayNummer ?? sachkonto.Nummer,
                  sachkontoSimple?.BezeichnungFremd ?? sachkonto.CurrentDaten?.BezeichnungFremd ?? sachkonto.BezeichnungFremd, sachkonto.BelegOnline)
        {
            Bezeichnung = sachkontoSimple?.BezeichnungFibu ?? sachkonto.CurrentDaten?.BezeichnungFibu ?? sachkonto.BezeichnungFibu;
            Steuerschluessel = steuerschluessel;
        }

        /// <summary>
        /// Person accounts always have BelegOnline false and no tax key.
        /// </summary>
        public KontoModel(Personenkonto personenkonto) : this(personenkonto ?? throw new ArgumentNullException(nameof(personenkonto)), personenkonto.Nummer, personenkonto.CurrentDaten?.BezeichnungFremd ?? personenkonto.BezeichnungFremd, false)
        {
            // This is the fallback name. It is replaced below when the current data has a legal or
            // natural person.
            Bezeichnung = personenkonto.CurrentDaten?.BezeichnungFibu ?? personenkonto.BezeichnungFibu;
            var person = personenkonto.CurrentDaten?.Person;
            switch (person)
            {
                case JuristischePerson f:
                    Bezeichnung = f.Name1;
                    break;

                case NatuerlichePerson pp:
                    // Trim drops the space when the first name is empty or null, leaving just
                    // Name1.
                    Bezeichnung = (pp.Vorname1 + " " + pp.Name1).Trim();
                    break;
            }

            // Built from the ID number, the tax number and the current data, which may be null.
            PersonenDaten = new PersonenDatenModel(personenkonto.IDNummer, personenkonto.Steuernummer, personenkonto.CurrentDaten);
        }

        public long Id => Konto.Id;
        public string Number => Nummer;
        public string Name => Bezeichnung;
        public string Nummer { get; }
        public string Bezeichnung { get; }
        public string FremdBezeichnung { get; }
        public bool BelegOnline { get; }
        public Konto Konto { get; }
        public PersonenDatenModel PersonenDaten { get; }
        /// <summary>
        /// Set for ledger accounts; for person accounts it stays null.
        /// </summary>
        public SteuerschluesselModel Steuerschluessel { get; }
    }
}
