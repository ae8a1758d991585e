/*
 * Order whose only post-execution step stores element 2:1 of the response segment as its order ID;
 * nothing is stored when there is no response segment.
 */
namespace Galvira.FinTS
{
  public class FinSetupSto: FinOrder
  {
    public FinSetupSto(FinSegment aOrderSegment): base(aOrderSegment, "FinSetupSto")
    {
    }

    protected override void OnExecuteComplete()
    {
      FinSegment aResponseSegment = ResponseSegment;
      
      if (aResponseSegment != null)
      {
        SetOrderID(aResponseSegment.GetStringElement(2, 1));
      }
    }
  }
}
