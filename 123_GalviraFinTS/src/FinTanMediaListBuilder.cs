/*
 * Builds a TAN media list request for whichever of four segment versions BuildOrderSegment
 * selects. It encodes the requested media type with a code that depends on the version, and adds a
 * media class only for versions that carry one.
 */
using System;

namespace Galvira.FinTS
{
  public class FinTanMediaListBuilder: FinOrderBuilder
  {
    public FinTanMediaListBuilder(FinContact aContact):
      base(aContact, FinAcctTypeClass.Giro)
    {
      FinOrderSegmentInfo[] vOrderSegmentInfo = 
      {
        new FinOrderSegmentInfo("HKTAB", "HITABS", 4, 300),
        new FinOrderSegmentInfo("HKTAB", "HITABS", 3, 300),
        new FinOrderSegmentInfo("HKTAB", "HITABS", 2, 300),
        new FinOrderSegmentInfo("HKTAB", "HITABS", 1, 300),
      };

      Init(vOrderSegmentInfo);
    }

    public FinTanMediaList Build(FinTanMediaType nTanMediaType, string sTanMediaClass)
    {
      FinSegment aOrderSegment = BuildOrderSegment();
      int nVersion = aOrderSegment.Version;
      // A media type that neither switch handles keeps code 0.
      int nTanMediaTypeCode = 0;

      // Convert to FinTS 2.0 codes for versions 2 and lower:
      if (nVersion <= 2)
      {
        switch (nTanMediaType)
        {
        case FinTanMediaType.Active:
          nTanMediaTypeCode = 2;
          break;
        case FinTanMediaType.Available:
          nTanMediaTypeCode = 3;
          break;
        }
      }
      else
      {
        // From version 3 on, the codes shift down by one: Active is 2 in version 2 but 1 in
        // version 3 or 4, and Available goes from 3 to 2.
        switch (nTanMediaType)
        {
        case FinTanMediaType.Active:
          nTanMediaTypeCode = 1;
          break;
        case FinTanMediaType.Available:
          nTanMediaTypeCode = 2;
          break;
        }
      }

      aOrderSegment.SetIntegerElement(2, 1, nTanMediaTypeCode);

      // From version 4 on, group 3 carries the media class, which defaults to "A" when none is
      // given.
      if (aOrderSegment.Version >= 4)
      {
        aOrderSegment.SetStringElement(3, 1, (sTanMediaClass != null) ? sTanMediaClass : "A");
      }

      return new FinTanMediaList(aOrderSegment);
    }
  }
}
