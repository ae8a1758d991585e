/*
 * Builds credit card statement orders and exposes three parameters of the chosen order segment
 * variant. The full Build overload starts from BuildOrderSegment and fills data element groups 3
 * to 7 in a fixed order, leaving optional groups empty. The overload taking a
 * FinCreditCardStmtInfo forwards its card number and statement ID with no entry limit and no
 * scroll reference, then attaches the info object to the returned order.
 */
namespace Galvira.FinTS
{
  public class FinCreditCardStmtBuilder: FinOrderBuilder
  {
    public bool AcknowledgementRequired { get { return GetBoolParameter(1); } }
    public bool MaxEntriesAllowed { get { return GetBoolParameter(2); } }
    
    public FinAcctStmtFormat StmtFormat
    {
      get
      {
        // Parameter 3 maps 2 to PDF; every other value, including 1, gives Null.
        int stmtformat = GetIntegerParameter(3);

        switch (stmtformat)
        {
          case 1: return FinAcctStmtFormat.Null;
          case 2: return FinAcctStmtFormat.PDF;
          default: return FinAcctStmtFormat.Null;
        }
      }
    }

    public FinAcctStmtOrder Build(FinAcct aOrderAcct, string sCreditCardNumber, string sStmtID, int nMaxNoEntries, string sScrollRef)
    {
      FinSegment aOrderSegment = BuildOrderSegment(aOrderAcct);

      // nDEG advances after every field whether or not it was written, so each field keeps its own
      // group: card number 3, statement ID 4, sub-account characteristic 5, entry limit 6, scroll
      // reference 7.
      int nDEG = 3;

      aOrderSegment.SetStringElement(nDEG, 1, sCreditCardNumber);
      nDEG++;

      if (sStmtID != null)
      {
        aOrderSegment.SetStringElement(nDEG, 1, sStmtID);
      }
      nDEG++;

      if (aOrderAcct.SubAcctCharacteristic != null)
      {
        aOrderSegment.SetStringElement(nDEG, 1, aOrderAcct.SubAcctCharacteristic);
      }
      nDEG++;

      // A limit of 0 leaves group 6 empty, and the overload below always passes 0.
      if (nMaxNoEntries != 0)
      {
        aOrderSegment.SetIntegerElement(nDEG, 1, nMaxNoEntries);
      }
      nDEG++;

      if (sScrollRef != null)
      {
        aOrderSegment.SetStringElement(nDEG, 1, sScrollRef);
      }
      nDEG++;

      return new FinAcctStmtOrder(aOrderSegment);
    }

    public FinAcctStmtOrder Build(FinAcct aOrderAcct, FinCreditCardStmtInfo aCreditCardStmtInfo)
    {
      FinAcctStmtOrder aOrder = Build(aOrderAcct, aCreditCardStmtInfo.CreditCardNumber, aCreditCardStmtInfo.StmtID, 0, null);
      // StmtInfo is set after the shared overload has built the segment, so the caller gets back
      // the statement info it passed in.
      aOrder.StmtInfo = aCreditCardStmtInfo;
      return aOrder;
    }

    public FinCreditCardStmtBuilder(FinContact aContact): base(aContact, FinAcctTypeClass.CreditCard)
    {
      FinOrderSegmentInfo[] vOrderSegmentInfo = 
      {
        new FinOrderSegmentInfo("DKKKA", "DIKKAS", 2, 300),
      };

      Init(vOrderSegmentInfo);
    }
  }
}
