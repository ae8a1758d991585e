/*
 * Builder for submitting a postdated single SEPA remittance as a payment initiation message. It
 * registers one order segment variant, and MinLeadTime and MaxLeadTime read parameters 1 and 2 of
 * that variant.
 */
using Galvira.Sepa;

namespace Galvira.FinTS
{
  public sealed class FinSepaSubmitPostdatedSingRemittBuilder: FinSepaOrderBuilder
  {
    public FinSepaSubmitPostdatedSingRemittBuilder(FinContact aContact):
      base(aContact, SepaMessageType.PaymentInitiation, false)
    {
      FinOrderSegmentInfo[] vOrderSegmentInfo = 
      {
        new FinOrderSegmentInfo("HKCSE", "HICSES", 1, 300, true),
      };

      Init(vOrderSegmentInfo);
    }

    public int MinLeadTime
    {
      get
      {
        return GetIntegerParameter(1);
      }
    }
    
    public int MaxLeadTime
    {
      get
      {
        return GetIntegerParameter(2);
      }
    }
  }
}
