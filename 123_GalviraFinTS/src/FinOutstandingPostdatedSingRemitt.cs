/*
 * Order that lists outstanding postdated single remittances. After execution, each response
 * segment becomes one FinRemitt, kept in response order. A scroll reference for a follow-up
 * request is written into group 6 of the order segment.
 */
using System;

namespace Galvira.FinTS
{
  public class FinOutstandingPostdatedSingRemitt: FinOrder
  {
    private FinRemitt[] m_vaRemitts;

    public FinOutstandingPostdatedSingRemitt(FinSegment aOrderSegment): base(aOrderSegment, "FinOutstandingPostdatedSingRemitt")
    {
    }

    public FinRemitt[] Remitts
    {
      get
      {
        return m_vaRemitts;
      }
    }

    protected override void OnExecuteComplete()
    {
      int nResponseSegments = ResponseSegments.Count;
      // The array is rebuilt on every completion, so Remitts holds only the latest responses and
      // is null before the first one.
      m_vaRemitts = new FinRemitt[nResponseSegments];
      
      for (int i=0; i < nResponseSegments; i++)
      {
        FinSegment vResponseSegment = ResponseSegments[i];
        // Response segments of version 2 or higher are read with SEPA fields.
        bool fWithSepa = vResponseSegment.Version >= 2;

        FinRemitt vmRemitt = new FinRemitt();
        vmRemitt.FromSegment(vResponseSegment, fWithSepa);

        m_vaRemitts[i] = vmRemitt;
      }
    }

    protected override bool InsertScrollRef(string sScrollRef)
    {
      if (sScrollRef == null)
      {
        throw new ArgumentNullException();
      }

      // Scroll references must be 1 to 35 characters long. Returning true reports that the
      // reference was placed in the segment.
      if (sScrollRef.Length == 0 || sScrollRef.Length > 35)
      {
        throw new ArgumentOutOfRangeException();
      }

      OrderSegment.SetStringElement(6, 1, sScrollRef);
      
      return true;
    }
  }
}
