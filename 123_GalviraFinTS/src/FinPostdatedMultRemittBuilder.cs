/*
 * Registers HKTSE segment versions 3, 2 and 1 for HBCI3, HBCI22 and HBCI21, passing true to the
 * multiple-order base constructor. It defines no Build method of its own.
 */
namespace Galvira.FinTS
{
    public class FinPostdatedMultRemittBuilder : FinMultOrderBuilder
    {
        public FinPostdatedMultRemittBuilder(FinContact aContact)
            : base(aContact, true)
        {
            FinOrderSegmentInfo[] aInfoTableArray
                = new FinOrderSegmentInfo[3] {
                  new FinOrderSegmentInfo("HKTSE", "HITSES", 3, FinOrderSegmentInfo.HBCI3),
                  new FinOrderSegmentInfo("HKTSE", "HITSES", 2, FinOrderSegmentInfo.HBCI22),
                  new FinOrderSegmentInfo("HKTSE", "HITSES", 1, FinOrderSegmentInfo.HBCI21) };
            Init(aInfoTableArray);
        }
    }
}
