using System.Collections.Generic;
using Vallalia;
using Vallalia.Fibu.Payments;
using DrariRia;

namespace Vallalia.Data.Rechnungswesen.Models.Payments
{
    /// <summary>
    /// Repräsentiert ein Konto mit seinen offenen Posten
    /// Basis ist das Kontenblatt der VALLALIA
    /// </summary>
    [System.Serializable]
    public sealed class PreviewOposKonto : IPaymentTarget
    {
        #region Fields

        string _number;
        #endregion

        #region Ctor

        /// <summary>
        /// Collections start empty, never null, so callers can enumerate Belege, Bankverbindungen
        /// and PaymentDiscounts right after construction.
        /// </summary>
        public PreviewOposKonto()
        {
            PaymentDiscounts = new PaymentDiscounts();
            Belege = new List<PreviewOposBeleg>();
            Bankverbindungen = new List<Bankverbindung>();
        }

        #endregion

        #region IPaymentTarget

        public long Id { get; set; }

        public long MandantId { get; set; }

        /// <summary>
        /// Führt zu einem Wechsel der SortableNumber
        /// </summary>
        public string Number
        {
            get => _number;
            set
            {
                _number = value;
                // Left-padding to 20 with '0' lets account numbers sort as text in numeric order,
                // e.g. "42" becomes eighteen zeros followed by "42" and sorts before "100". Null
                // stays null.
                SortableNumber = value?.ToUpper().PadLeft(20, '0');
                // Reset first so a value that is not a positive long leaves no stale numeric value
                // from an earlier assignment.
                NumberAsNumeric = null;
                // Only positive values that parse as long count as numeric; "0", "-5" and "12A"
                // leave NumberAsNumeric null.
                if (!string.IsNullOrWhiteSpace(value) && long.TryParse(value, out long numeric) && numeric > 0)
                {
                    NumberAsNumeric = numeric;
                }
            }
        }

        public string SortableNumber { get; private set; }
        public long? NumberAsNumeric { get; private set; }

        public string Name { get; set; }

        public string FullName => Number + " " + Name;

        public PaymentTargetType Type => KontoTyp == KontenTypen.Kreditor ? PaymentTargetType.Kreditor : PaymentTargetType.Debitor;

        public string Kundennummer { get; set; }

        public bool IsPreferedCreditor { get; set; }

        public KontenTypen KontoTyp { get; set; }
        public LastschriftArten Lastschriftart { get; set; }
        public long KostenstelleId { get; set; }
        public long KostentraegerId { get; set; }

        public string Tag { get; set; }

        /// <summary>
        /// Id des VwEintrags oder KontoPerson.PersonId
        /// </summary>
        public long PersonId { get; set; }
        #endregion

        /// <summary>
        /// Vordefinierte Skontierungen für dieses Konto
        /// </summary>
        public PaymentDiscounts PaymentDiscounts { get; private set; }

        /// <summary>
        /// Alle offenen Belege
        /// </summary>
        public List<PreviewOposBeleg> Belege { get; private set; }

        /// <summary>
        /// Alle zur Verfügung stehenden Bankverbindungen
        /// </summary>
        public List<Bankverbindung> Bankverbindungen { get; private set; }

        /// <summary>
        /// Die Bankverbindung, welche für dieses Konto aktuell vorgeschlagen wird
        /// </summary>
        public Bankverbindung DefaultBankverbindung { get; set; }

        /// <summary>
        /// Der aktuelle Saldo
        /// </summary>
        public decimal OposSaldo { get; set; }

        /// <summary>
        /// Von der VALLALIA aus wurde ein Konto editiert, diese Properties übernehmen wo nötig
        /// </summary>
        public bool RefreshWith(PreviewOposKonto konto)
        {
            // Only a different instance with the same Id is taken over. Null, the same object or a
            // foreign Id returns false and changes nothing.
            if (konto == null || ReferenceEquals(konto, this) || konto.Id != this.Id) return false;

            // Goes through the Number setter so SortableNumber and NumberAsNumeric are recomputed
            // as well.
            Number = konto.Number;
            Name = konto.Name;
            Kundennummer = konto.Kundennummer;
            IsPreferedCreditor = konto.IsPreferedCreditor;
            KontoTyp = konto.KontoTyp;
            Lastschriftart = konto.Lastschriftart;
            KostenstelleId = konto.KostenstelleId;
            KostentraegerId = konto.KostentraegerId;
            // The collections are shared by reference with the source account, not copied, so
            // later changes to either side show in both. Id, MandantId, Tag, PersonId and
            // OposSaldo are left unchanged.
            PaymentDiscounts = konto.PaymentDiscounts;
            Belege = konto.Belege;
            Bankverbindungen = konto.Bankverbindungen;
            DefaultBankverbindung = konto.DefaultBankverbindung;
            return true;
        }
    }
}
