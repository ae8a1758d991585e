/*
 * Account data holder whose setters are all protected, so values can only be assigned by this
 * class or by classes derived from it.
 */
using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace vallalia.workflow3.ui.Models
{
    public class KontoModel : ISearchResult
    {
        public long Id { get; protected set; }
        /// <summary>
        /// Number and Name read through to Nummer and Bezeichnung, so each pair always holds the
        /// same value.
        /// </summary>
        public string Number => Nummer;
        public string Name => Bezeichnung;

        public string Nummer { get; protected set; }
        public string Bezeichnung { get; protected set; }
        public string FremdBezeichnung { get; protected set; }
        public bool BelegOnline { get; protected set; }
        public Konto Konto { get; protected set; }
        public PersonenDatenModel PersonenDaten { get; protected set; }
        public SteuerschluesselModel Steuerschluessel { get; protected set; }
    }
}
