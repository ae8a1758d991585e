/*
 * Builds the HKQTG segment, version 1 only, which carries an optional binary acknowledgement code
 * in element 2. A null code leaves that element empty.
 */
namespace Galvira.FinTS
{
    public class FinAcknowledgementBuilder : FinOrderBuilder
    {
        public FinAcknowledgementBuilder(FinContact aContact)
            : base(aContact, FinAcctTypeClass.Giro)
        {
            FinOrderSegmentInfo[] aInfoTableArray = new FinOrderSegmentInfo[1]
            { new FinOrderSegmentInfo("HKQTG", "HIQTGS", 1, FinOrderSegmentInfo.HBCI3) };
            Init(aInfoTableArray);
        }

        /// <summary>
        /// Erstellt Bestätigungsnachricht
        /// </summary>
        /// <param name="aAcknowledgementCode">Bestätitungscode</param>
        public FinOrder Build(FinByteBuffer aAcknowledgementCode)
        {
            FinSegment aSegment = BuildOrderSegment();
            if (aAcknowledgementCode != null)
            {
                aSegment.SetBinaryElement(2, 1, aAcknowledgementCode);
            }
            return new FinOrder(aSegment, "FinOrder");
        }
    }
}
