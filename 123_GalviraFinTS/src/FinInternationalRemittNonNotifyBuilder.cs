using System;
using System.Collections.Generic;
using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>
    /// <c>FinOrderBuilder</c> for <c>FinOrder</c>s that perform international money transfers
    /// as specified by GVT HIAOMS (HBCI) and GVAOM/D/T/A (SEPA-Formate). The <c>Build()</c> method can
    /// build orders based on <c>FinIntRemitt</c> objects.
    /// </summary>
    public class FinInternationalRemittNonNotifyBuilder : FinOrderBuilder
    {
        /// <summary>
        /// Returns true if the credit institute allows the use of IBAN and BIC when entering
        /// transaction data.
        /// </summary>
        public bool IBANPossible
        {
            get { return GetBoolParameter(1); }
        }

        /// <summary>
        /// Returns an array of alphabetic or numeric ISO country codes for the countries that the
        /// credit institute allows international money transfers to. If an empty array i returned,
        /// international money transfers to all countries are allowed.
        /// </summary>
        /// <param name="fAlphaCountryCodes">
        /// If this argument is true, the method attempts to return alphabetic country codes;
        /// otherwise, it returns numeric codes. The values returned for both are ISO 3166 codes.
        /// </param>
        /// <returns>
        /// Returns an array of country codes as specified by SetParameters().
        /// </returns>
        public string[] GetAllowedCountryCodes(bool fAlphaCountryCodes)
        {
            List<string> vCodes = new List<string>(40);
            // Country codes start at parameter 2 and are read until the first missing one, with at
            // most 99 codes read.
            for (int nDataElement = 2; nDataElement <= 100; nDataElement++)
            {
                string sCountryCode = GetStringParameter(nDataElement);
                if (sCountryCode == null)
                    break;
                // Entries shorter than three characters are skipped without ending the loop.
                if (sCountryCode.Length >= 3)
                {
                    string sIsoCountryCode = sCountryCode.Substring(0, 3);
                    // Convert 2-Ziffern- in 3-Ziffern-ländercode
                    if (sIsoCountryCode[2] == ';')
                        sIsoCountryCode = "0" + sCountryCode.Substring(0, 2);
                    if (fAlphaCountryCodes)
                        sIsoCountryCode = FinIntRemitt.GetAlphaCountryCode(sIsoCountryCode);
                    // A code with no alphabetic equivalent gives null and is left out of the
                    // result.
                    if (sIsoCountryCode != null)
                        vCodes.Add(sIsoCountryCode);
                }
            }
            return vCodes.ToArray();
        }

        /// <summary>
        /// Creates a <c>FinOrder</c> object for requesting a transaction that order processing at
        /// the bank will treat as an international money transfer (even if the <c>PayeeAcct.IsDomestic</c>
        /// property of the <c>FinIntRemitt</c> object returns true).
        /// </summary>
        /// <param name="aIntRemitt">
        /// The details of the transaction to request.
        /// </param>
        /// <returns>
        /// Returns a FinOrder that can be used to request the transaction.
        /// </returns>
        public FinOrder Build(FinIntRemitt aIntRemitt)
        {
            if (aIntRemitt == null)
                throw new ArgumentNullException();
            // Only remittances that pass IsValid are built.
            if (!aIntRemitt.IsValid)
                throw new ArgumentException();
            FinSegment aSegment = BuildOrderSegment(aIntRemitt.OrderingCustAcct);
            // HIAOMS PayeeAcct in Segment einsetzen.
            string sIBAN = aIntRemitt.PayeeAcct.IBAN;
            string sBIC = aIntRemitt.PayeeAcct.BIC;
            // The ordering name is limited to 35 characters, first by Pack and then again after
            // the fallbacks, because the holder name is not limited.
            string sOrderingCustName = aIntRemitt.OrderingCustName.Pack(35);    // DE 2
            if (sOrderingCustName == null || sOrderingCustName == "")
                sOrderingCustName = aIntRemitt.OrderingCustAcct.HolderName;
            if (sOrderingCustName == null || sOrderingCustName == "")
                sOrderingCustName = "Unbekannt";
            if (sOrderingCustName.Length > 35)
                sOrderingCustName = sOrderingCustName.Substring(0, 35);
            aSegment.SetStringElement(3, 1, sOrderingCustName);
            FinAcct aPayeeAcct = aIntRemitt.PayeeAcct.Clone();                  // DE 4
            if (aPayeeAcct.AcctNo == null || aPayeeAcct.AcctNo == "")
            {
                // An IBAN longer than 30 characters has its first four characters, the country
                // code and check digits, removed: a 34-character IBAN gives a 30-character number.
                if (sIBAN.Length > 30)
                    aPayeeAcct.AcctNo = sIBAN.Substring(4);
                else
                    aPayeeAcct.AcctNo = sIBAN;
            }
            // Without a bank code, the BIC is used in the account's bank code field.
            if (aPayeeAcct.BankCode == null || aPayeeAcct.BankCode == "")
                aPayeeAcct.BankCode = sBIC;
            // The numeric country code comes from the first two IBAN characters, so the IBAN must
            // be at least two characters long here.
            if (aPayeeAcct.CountryCode == null || aPayeeAcct.CountryCode == "")
                aPayeeAcct.CountryCode = FinIntRemitt.GetNumericCountryCode(sIBAN.Substring(0, 2));
            aSegment.SetAccount(4, true, aPayeeAcct);
            aSegment.SetStringElement(5, 1, sIBAN);     // DE 5
            string sPayeeInstName = aIntRemitt.PayeeInstName.Pack(35);          // DE 6
            // The payee institute name must not be empty, so "Bank" is used when none is given.
            if (sPayeeInstName == null || sPayeeInstName == "")
                sPayeeInstName = "Bank";
            // The payee institute name is packed to 35 first and then cut to 140, so the value is
            // never longer than 140 characters.
            if (sPayeeInstName.Length > 140)
                sPayeeInstName = sPayeeInstName.Substring(0, 140);
            aSegment.SetStringElement(6, 1, sPayeeInstName);
            string sPayeeName = aIntRemitt.PayeeName.Pack(35);                  // DE 7
            // An empty payee name or purpose leaves that data element unset instead of writing an
            // empty value.
            if (sPayeeName != null && sPayeeName != "")
            {
                if (sPayeeName.Length > 140)
                    sPayeeName = sPayeeName.Substring(0, 140);
                aSegment.SetStringElement(7, 1, sPayeeName);
            }
            aSegment.SetAmount(8, 1, aIntRemitt.Amount);                        // DE 8
            FinIntRemittCostBearer nCostBearer = aIntRemitt.CostBearer;         // DE 9
            if (nCostBearer == FinIntRemittCostBearer.None)
                nCostBearer = FinIntRemittCostBearer.SHA;   // GVAOM/SEPA-Formate: Wenn Kostenverteilung nicht spezifiziert ist, dann SHA.
            aSegment.SetIntegerElement(9, 1, (int)nCostBearer);
            string sPaymtPurpose = aIntRemitt.PaymtPurpose.Pack(35);            // DE 10
            if (sPaymtPurpose != null && sPaymtPurpose != "")
            {
                if (sPaymtPurpose.Length > 140)
                    sPaymtPurpose = sPaymtPurpose.Substring(0, 140);
                aSegment.SetStringElement(10, 1, sPaymtPurpose);
            }
            FinOrder aOrder = new FinOrder(aSegment, "FinOrder");
            aOrder.OrderAcct = aIntRemitt.OrderingCustAcct;
            aOrder.OrderAmount = aIntRemitt.Amount;
            // An IBAN with fewer than two digits uses challenge class 21; any other IBAN uses 20.
            aOrder.OrderChallengeClass =
                (FinUtil.DigitCount(sIBAN) < 2) ? 21 : 20;  // Challenge-Klasse abhängig von der IBAN.
            aOrder.OrderChallengeParameter = sIBAN;
            aOrder.OrderVisualizationClass = 9;     // BL_VisualizationClass: "Fremdwährungsüberweisung ins Ausland"
            // The visualization parameters must be the amount first and the IBAN second.
            aOrder.AddOrderVisualizationParameter(new FinDataElement(aIntRemitt.Amount.Value));
            aOrder.AddOrderVisualizationParameter(new FinDataElement(sIBAN));
            return aOrder;
        }

        /// <summary>
        /// Initializes a new instance targeting the specified <c>FinContact</c>.
        /// </summary>
        /// <param name="aContact">
        /// The <c>FinContact</c> that will be used to send orders created with the new <c>FinOrderBuilder</c>.
        /// Cannot be null.
        /// </param>
        public FinInternationalRemittNonNotifyBuilder(FinContact aContact)
            : base(aContact, FinAcctTypeClass.Giro)
        {
            // The entries go from newest to oldest: version 2 for HBCI 300, then version 1 for
            // HBCI 220.
            FinOrderSegmentInfo[] vOrderSegmentInfos = {
                new FinOrderSegmentInfo("HKAOM", "HIAOMS", 2, 300),
                new FinOrderSegmentInfo("HKAOM", "HIAOMS", 1, 220)
            };
            Init(vOrderSegmentInfos);
        }
    }
}
