/*
 * Builds a credit card balance order. The constructor registers one order segment variant with the
 * base builder. Build fills the segment from BuildOrderSegment with the card number and, if the
 * account has one, its sub-account characteristic, then wraps it in a FinCreditCardBal.
 */
using System;

namespace Galvira.FinTS
{
  public class FinCreditCardBalBuilder: FinOrderBuilder
  {
    public FinCreditCardBalBuilder(FinContact aContact): base(aContact, FinAcctTypeClass.CreditCard)
    {
      FinOrderSegmentInfo[] vOrderSegmentInfo = 
      {
        new FinOrderSegmentInfo("DKKKS", "DIKKSS", 3, 300),
      };

      Init(vOrderSegmentInfo);
    }

    public FinCreditCardBal Build(FinAcct aOrderAcct, string sCreditCardNumber)
    {
      if (aOrderAcct == null || sCreditCardNumber == null)
      {
        throw new ArgumentNullException();
      }

      // The card number is rejected before any segment is built if it is longer than 30 characters
      // or if FinUtil.IsDigits does not accept it.
      if (sCreditCardNumber.Length > 30 || FinUtil.IsDigits(sCreditCardNumber) == false)
      {
        throw new ArgumentException();
      }

      FinSegment aOrderSegment = BuildOrderSegment(aOrderAcct);
      aOrderSegment.SetStringElement(3, 1, sCreditCardNumber);

      // The sub-account characteristic goes to group 4 only when set; otherwise that group stays
      // empty.
      if (aOrderAcct.SubAcctCharacteristic != null)
      {
        aOrderSegment.SetStringElement(4, 1, aOrderAcct.SubAcctCharacteristic);
      }

      return new FinCreditCardBal(aOrderSegment);
    }
  }
}
