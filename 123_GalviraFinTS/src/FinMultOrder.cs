/*
 * Order whose results are read from its status and response segments after execution.
 * BadRecordIndices scans the status segment for codes 3210 and 3220 and collects their parameters
 * as integer indices. OnExecuteComplete stores an order ID when the response segment has one of
 * two types.
 */
using System;
using System.Collections;

namespace Galvira.FinTS
{
  public class FinMultOrder: FinOrder
  {
    public FinMultOrder(FinSegment aOrderSegment): base(aOrderSegment, "FinMultOrder")
    {
    }

    public int[] BadRecordIndices
    {
      get
      {
        FinStatusSegment aStatusSegment = StatusSegment;

        if (aStatusSegment != null)
        {
          ArrayList vBadRecordIndices = new ArrayList();

          foreach (FinStatus aStatus in aStatusSegment)
          {
            if (aStatus.Code == 3210 || aStatus.Code == 3220)
            {
              string[] vsParameters = aStatus.Parameters;

              if (vsParameters != null)
              {
                for (int i=0; i < vsParameters.Length; i++)
                {
                  try
                  {
                    // Parameters that Int32.Parse rejects are skipped, so the parameters "4", "x"
                    // and "7" yield {4, 7}.
                    vBadRecordIndices.Add(Int32.Parse(vsParameters[i]));
                  }
                  catch
                  {
                  }
                }
              }
            }
          }

          // Returns an empty array when a status segment exists but has no matching codes, and
          // null when there is no status segment.
          return (int[])vBadRecordIndices.ToArray(typeof(int));
        }

        return null;
      }
    }

    protected override void OnExecuteComplete()
    {
      FinSegment aResponseSegment = ResponseSegment;

      if (aResponseSegment != null)
      {
        // For other response types no order ID is set.
        if (aResponseSegment.Type == "HITSE" || aResponseSegment.Type == "HISLE")
        {
          SetOrderID(aResponseSegment.GetStringElement(2, 1));
        }
      }
    }
  }
}
