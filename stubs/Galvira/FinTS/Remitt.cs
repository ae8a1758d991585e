// Stand-in for the remittance data of the Galvira FinTS library's core (not served by any registry): a domestic
// credit transfer or debit (DTAUS) and an international transfer (DTAZV) as the DTA and order builders of
// 123_GalviraFinTS read them. Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Collections.Generic;
using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>A domestic transfer or debit.</summary>
    public class FinRemitt
    {
        public FinAcct OrderingCustAcct { get; set; }
        public SwiftTextLines OrderingCustName { get; set; } = new SwiftTextLines();
        public FinAcct PayeePayerAcct { get; set; }
        public string PayeePayerName1 { get; set; }
        public string PayeePayerName2 { get; set; }
        public SwiftAmt Amount { get; set; }
        /// <summary>DTA text key (two digits, e.g. 51 transfer, 05 debit) and its extension (three digits).</summary>
        public string TextKey { get; set; } = "51";
        public string TextKeyExt { get; set; }
        public string[] PaymtPurpose { get; set; }
        public SwiftDate ScheduledDate { get; set; }
        public string OrderID { get; set; }
        public string DtausCustNumber { get; set; }
        public string DtausReferenceNumber { get; set; }

        /// <summary>Reads a remittance as the bank returns it (same layout as the order: ordering and payee account,
        /// names, amount, text keys, purpose lines; then schedule date and order ID).</summary>
        public void FromSegment(FinSegment aSegment, bool fWithSepa)
        {
            bool fSub = aSegment.Version >= 4;
            OrderingCustAcct = aSegment.GetAccount(2, fSub);
            PayeePayerAcct = aSegment.GetAccount(3, fSub);
            PayeePayerName1 = aSegment.GetStringElement(4, 1);
            PayeePayerName2 = aSegment.GetStringElement(5, 1);
            Amount = aSegment.GetAmount(6, 1);
            TextKey = aSegment.GetStringElement(7, 1);
            TextKeyExt = aSegment.GetStringElement(8, 1);
            var v = new List<string>();
            for (int nGD = 1; nGD <= aSegment.MaxGD(9); nGD++)
                v.Add(aSegment.GetStringElement(9, nGD) ?? "");
            PaymtPurpose = v.ToArray();
            ScheduledDate = aSegment.GetDateElement(10, 1);
            OrderID = aSegment.GetStringElement(11, 1);
            if (fWithSepa && PayeePayerAcct != null)
            {
                PayeePayerAcct.IBAN = aSegment.GetStringElement(12, 1);
                PayeePayerAcct.BIC = aSegment.GetStringElement(12, 2);
            }
        }
    }

    /// <summary>Who bears the costs of an international transfer (DTAZV/ISO codes).</summary>
    public enum FinIntRemittCostBearer { None = 0, OUR = 1, BEN = 2, SHA = 3 }

    /// <summary>An international transfer.</summary>
    public class FinIntRemitt
    {
        public FinAcct OrderingCustAcct { get; set; }
        public SwiftTextLines OrderingCustName { get; set; } = new SwiftTextLines();
        public FinAcct PayeeAcct { get; set; }
        public SwiftTextLines PayeeName { get; set; } = new SwiftTextLines();
        public SwiftTextLines PayeeInstName { get; set; } = new SwiftTextLines();
        /// <summary>ISO country code of the payee and of the payee's bank.</summary>
        public string PayeeCountry { get; set; }
        public string PayeeInstCountry { get; set; }
        public SwiftAmt Amount { get; set; }
        public SwiftTextLines PaymtPurpose { get; set; } = new SwiftTextLines();
        public FinIntRemittCostBearer CostBearer { get; set; }
        public FinAcct CostBearerAcct { get; set; }
        public string InstructionCodes { get; set; }
        public string InstructionAdditionalInfo { get; set; }
        public string PaymtType { get; set; }
        public string NameAndPhoneForInquiries { get; set; }

        /// <summary>Ordering account, payee account (number or IBAN), payee name and a positive amount are present.</summary>
        public bool IsValid
        {
            get
            {
                return OrderingCustAcct != null && PayeeAcct != null &&
                    (!string.IsNullOrEmpty(PayeeAcct.AcctNo) || !string.IsNullOrEmpty(PayeeAcct.IBAN)) &&
                    PayeeName.Count > 0 && !Amount.IsNull && Amount.Value > 0;
            }
        }

        /// <summary>An EU standard transfer: euro, IBAN and BIC of the payee, costs shared, at most 50,000 euro.</summary>
        public bool IsValidEuStdRemitt
        {
            get
            {
                return IsValid && Amount.Currency == "EUR" && Amount.Value <= 50000m &&
                    !string.IsNullOrEmpty(PayeeAcct.IBAN) && !string.IsNullOrEmpty(PayeeAcct.BIC) &&
                    (CostBearer == FinIntRemittCostBearer.SHA || CostBearer == FinIntRemittCostBearer.None);
            }
        }

        private static readonly string[,] g_vCountries =
        {
            { "AT", "040" }, { "BE", "056" }, { "BG", "100" }, { "CH", "756" }, { "CY", "196" }, { "CZ", "203" },
            { "DE", "280" }, { "DK", "208" }, { "EE", "233" }, { "ES", "724" }, { "FI", "246" }, { "FR", "250" },
            { "GB", "826" }, { "GR", "300" }, { "HR", "191" }, { "HU", "348" }, { "IE", "372" }, { "IS", "352" },
            { "IT", "380" }, { "LI", "438" }, { "LT", "440" }, { "LU", "442" }, { "LV", "428" }, { "MC", "492" },
            { "MT", "470" }, { "NL", "528" }, { "NO", "578" }, { "PL", "616" }, { "PT", "620" }, { "RO", "642" },
            { "SE", "752" }, { "SI", "705" }, { "SK", "703" }, { "SM", "674" }, { "US", "840" }
        };

        /// <summary>The numeric FinTS country code (German banks: 280) of an ISO alpha-2 code; null when unknown.</summary>
        public static string GetNumericCountryCode(string sAlpha)
        {
            for (int i = 0; i < g_vCountries.GetLength(0); i++)
                if (g_vCountries[i, 0] == sAlpha)
                    return g_vCountries[i, 1];
            return null;
        }

        /// <summary>The ISO alpha-2 code of a numeric FinTS country code; null when unknown.</summary>
        public static string GetAlphaCountryCode(string sNumeric)
        {
            for (int i = 0; i < g_vCountries.GetLength(0); i++)
                if (g_vCountries[i, 1] == sNumeric)
                    return g_vCountries[i, 0];
            return null;
        }
    }
}
#endif
