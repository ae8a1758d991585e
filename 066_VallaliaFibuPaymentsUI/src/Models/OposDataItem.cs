/*
 * Flattens an OPOS account preview into one row per document, showing account fields and document
 * fields side by side. Instances come only from CreateFromOposKonto, because the constructor is
 * private and rejects a null account or document.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data.Rechnungswesen.Models.Payments;

namespace Vallalia.Fibu.Payments.UI.Models
{
    internal class OposDataItem
    {
        private readonly PreviewOposKonto _konto;
        private readonly PreviewOposBeleg _beleg;

        private OposDataItem(PreviewOposKonto konto, PreviewOposBeleg beleg)
        {
            if (konto is null)
            {
                throw new ArgumentNullException(nameof(konto));
            }

            if (beleg is null)
            {
                throw new ArgumentNullException(nameof(beleg));
            }

            _konto = konto;
            _beleg = beleg;
        }

        public long OposId => _konto.Id;

        public string OposNumber => _konto.Number;

        public string OposSortableNumber => _konto.SortableNumber;

        public string OposName => _konto.Name;

        /// <summary>
        /// Joins the account number and name with a single space, for example number "1200" and
        /// name "Bank" give "1200 Bank".
        /// </summary>
        public string OposFullName => $"{_konto.Number} {_konto.Name}";

        public string BelegNumber => _beleg.BelegNumber;

        public DateTime BelegDate => _beleg.BelegDate;

        public DateTime PayingDate => _beleg.PayingDate;

        public DateTime? DiscountDate => _beleg.DiscountDate;

        public decimal RemainingAmount => _beleg.RemainingAmount;

        public decimal BelegAmount => _beleg.BelegAmount;

        /// <summary>
        /// The Select is deferred, so rows are built only when the result is enumerated, each
        /// enumeration creates new instances, and changes to the Belege collection before then are
        /// included.
        /// </summary>
        public static IEnumerable<OposDataItem> CreateFromOposKonto(PreviewOposKonto konto)
        {
            return konto.Belege.Select(item => new OposDataItem(konto, item));
        }
    }
}
