namespace Galvira.FinTS
{
    /// <summary>
    /// Verarbeitungslogik zur FinOrder-Erstellung für Mehrfachauftrag Überweisung.
    /// </summary>
    /// <remarks>
    /// <para>Die Aufträge einer Instanz von <see cref="FinRemitt"/> werden
    /// durch die <see cref="Build"/>-Methode als DTAUS-Datei (Gutschriften)
    /// in einen FinOrder für DK-Geschäftsvorgang 'HKSUB' übernommen.</para>
    /// </remarks>
    public class FinMultRemittBuilder : FinMultOrderBuilder
    {
        /// <summary>
        /// Erstellt ein Multiple Überweisung-Auftrag.
        /// </summary>
        /// <param name="aRemitt">Instanz von <see cref="FinRemitt"/></param>
        public FinMultOrder Build(FinRemitt aRemitt)
        {
            // The transfers are packed into one DTAUS customer-credit file, which is sent as the
            // binary order data.
            FinDtaBuilder aDtaBuilder = FinDtaBuilder.GenerateDTAUS(aRemitt,
                FinDtaBase.DtausType.CustomerCredit);
            byte[] vb = aDtaBuilder.ToBytes();
            FinByteBuffer aBinOrderData = new FinByteBuffer(vb);
            // The debit account of the order is taken from the transfer set itself.
            return Build(aRemitt.OrderingCustAcct, aBinOrderData);
        }

        public FinMultRemittBuilder(FinContact aContact)
            : base(aContact)
        {
            // One HKSUB version per protocol level, from HBCI 2.0.1 up to FinTS 3, listed newest
            // first.
            FinOrderSegmentInfo[] aInfoTableArray
                = new FinOrderSegmentInfo[4] {
                  new FinOrderSegmentInfo("HKSUB", "HISUBS", 6, FinOrderSegmentInfo.HBCI3),
                  new FinOrderSegmentInfo("HKSUB", "HISUBS", 5, FinOrderSegmentInfo.HBCI22),
                  new FinOrderSegmentInfo("HKSUB", "HISUBS", 4, FinOrderSegmentInfo.HBCI21),
                  new FinOrderSegmentInfo("HKSUB", "HISUBS", 3, FinOrderSegmentInfo.HBCI201) };
            Init(aInfoTableArray);
        }
    }
}
