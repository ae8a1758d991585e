/*
 * Builds a collective direct debit (HKSLA) order from one remittance. It turns the remittance into
 * a single-item DTAUS customer-debit file and passes the file's bytes to the shared
 * FinMultOrderBuilder.Build. The constructor lists segment versions 6 down to 3 with their FinTS
 * versions, highest first.
 */
using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>
    ///	Builds collective direct debit orders
    /// </summary>
    public class FinMultDirDebBuilder : FinMultOrderBuilder
    {
        public FinMultOrder Build(FinRemitt aDebit)
        {
            // The remittance is not null-checked here; GenerateDTAUS throws ArgumentNullException
            // for null.
            FinDtaBuilder aDta = FinDtaBuilder.GenerateDTAUS(aDebit, FinDtaBase.DtausType.CustomerDebit);
            byte[] vDtaBytes = aDta.ToBytes();
            FinByteBuffer aInData = new FinByteBuffer(vDtaBytes);
            return this.Build(aDebit.OrderingCustAcct, aInData);
        }

        public FinMultDirDebBuilder(FinContact aContact) :
            base(aContact)
        {
            // Initialize version numbers in order of priority
            FinOrderSegmentInfo[] vInfos = new FinOrderSegmentInfo[] {
                new FinOrderSegmentInfo("HKSLA", "HISLAS", 6, 300),
                new FinOrderSegmentInfo("HKSLA", "HISLAS", 5, 220),
                new FinOrderSegmentInfo("HKSLA", "HISLAS", 4, 210),
                new FinOrderSegmentInfo("HKSLA", "HISLAS", 3, 201)
            };
            this.Init(vInfos);
        }
    }
}
