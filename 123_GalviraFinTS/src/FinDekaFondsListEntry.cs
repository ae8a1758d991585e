/*
 * Holds one fund position read from a single segment. The internal constructor pulls every value
 * out of data element group 6 once, and the public properties only return the stored fields.
 */
using Galvira.Swift;

namespace Galvira.FinTS
{
  public class FinDekaFondsListEntry
  {
    private string m_sPortfolioKey;
    private decimal m_dShares;
    private SwiftAmt m_tTotalValue;
    private string m_sFondSecurityID;
    private string m_sFondSecurityName;
    private SwiftAmt m_tRedemptionPrice;
    private SwiftDate m_tPriceDate;

    internal FinDekaFondsListEntry(FinSegment aDIFAF)
    {
      int nDEG = 6;

      // The portfolio key joins elements 1 to 3 with slashes, and a missing element turns into an
      // empty string in the concatenation; for example "A", null and "C" give "A//C".
      m_sPortfolioKey = aDIFAF.GetStringElement(nDEG, 1) + "/" + aDIFAF.GetStringElement(nDEG, 2) + "/" + aDIFAF.GetStringElement(nDEG, 3);
      // A missing numeric element reads as 0 and a missing date reads as a default SwiftDate,
      // because the FinSegment getters return those for absent elements.
      m_dShares = aDIFAF.GetDecimalElement(nDEG, 13);
      // The currency at element 15 falls back to EUR when it is absent. It is shared by both the
      // total value and the redemption price.
      string sCurrency = aDIFAF.GetStringElement(nDEG, 15) ?? "EUR";
      m_tTotalValue = new SwiftAmt(aDIFAF.GetDecimalElement(nDEG, 16), sCurrency);
      m_sFondSecurityID = aDIFAF.GetStringElement(nDEG, 17);
      m_sFondSecurityName = aDIFAF.GetStringElement(nDEG, 18);
      m_tRedemptionPrice = new SwiftAmt(aDIFAF.GetDecimalElement(nDEG, 19), sCurrency);
      m_tPriceDate = aDIFAF.GetDateElement(nDEG, 20);
    }

    public string FondSecurityID
    {
      get
      {
        return m_sFondSecurityID;
      }
    }

    public string FondSecurityName
    {
      get
      {
        return m_sFondSecurityName;
      }
    }

    public string PortfolioKey
    {
      get
      {
        return m_sPortfolioKey;
      }
    }

    public decimal Shares
    {
      get
      {
        return m_dShares;
      }
    }
    
    public SwiftAmt TotalValue
    {
      get
      {
        return m_tTotalValue;
      }
    }

    public SwiftAmt RedemptionPrice
    {
      get
      {
        return m_tRedemptionPrice;
      }
    }
    
    public SwiftDate PriceDate
    {
      get
      {
        return m_tPriceDate;
      }
    }
  }
}
