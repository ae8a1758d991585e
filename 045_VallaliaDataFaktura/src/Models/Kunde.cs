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
    }
}
