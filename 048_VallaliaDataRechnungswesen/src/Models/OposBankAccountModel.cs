/*
 * Bank account built from a Bankverbindung and tagged with where it came from, which
 * SourceTypeName turns into a label.
 */
using System;
using DrariRia;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Rechnungswesen.Models
{
    [Serializable]
    public sealed class OposBankAccountModel : BankAccountModel
    {
        public OposBankAccountSourceType SourceType { get; set; }
        public override string SourceTypeName
        {
            get
            {
                switch (SourceType)
                {
                    case OposBankAccountSourceType.OposBeleg:
                        return "Beleg";
                    case OposBankAccountSourceType.OposKonto:
                        return "Konto";
                    case OposBankAccountSourceType.Person:
                        return "Person";
                    default:
                        return "Unbekannt";
                }
            }
            // The label is derived from SourceType, so assignments are ignored.
            set { }
        }

        /// <summary>
        /// bv must not be null, because its members are read directly.
        /// </summary>
        public static OposBankAccountModel CreateFromBankverbindung(Bankverbindung bv, OposBankAccountSourceType sourceType)
        {
            var oPos = new OposBankAccountModel
            {
                Id = bv.Id,
                SourceType = sourceType,
                BankName = bv.BankName,
                IBAN = bv.IBAN,
                BIC = bv.BankBIC,
                AccountOwner = bv.Kontoinhaber
            };

            // Bankleitzahl stays 0 unless BankBLZ parses to a positive int: "", "abc" and "0" all
            // leave it 0, while "12345678" sets it.
            if (!string.IsNullOrWhiteSpace(bv.BankBLZ) && int.TryParse(bv.BankBLZ, out var blz))
                if (blz > 0)
                    oPos.Bankleitzahl = blz;

            return oPos;
        }
    }
}
