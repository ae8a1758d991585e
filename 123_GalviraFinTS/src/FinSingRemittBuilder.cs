/*
 * Sets up a single remittance builder by passing Init four variants of one order segment, versions
 * 5 down to 2. It adds no build method of its own.
 */
namespace Galvira.FinTS
{
  public class FinSingRemittBuilder: FinSingOrderBuilder
  {
    public FinSingRemittBuilder(FinContact aContact):
      base(aContact)
    {
      FinOrderSegmentInfo[] vOrderSegmentInfo = 
      {
        // Prefer version 5:
        new FinOrderSegmentInfo("HKUEB", "HIUEBS", 5, 300),

        // Next best is version 4:
        new FinOrderSegmentInfo("HKUEB", "HIUEBS", 4, 220),

        new FinOrderSegmentInfo("HKUEB", "HIUEBS", 3, 210),

        // Legacy HBCI v2.0 HKUEB:
        new FinOrderSegmentInfo("HKUEB", "HIUEBS", 2, 201),
      };

      Init(vOrderSegmentInfo);
    }
  }
}
