namespace Vallalia.Rechnungswesen
{
    public enum ZahlungsbelegSearchPaymentType
    {
        Default,
        /// <summary>
        /// BetragBased shares value 0 with Default. DebitorBased is therefore 1 and KreditorBased
        /// 2.
        /// </summary>
        BetragBased = Default,
        DebitorBased,
        KreditorBased
    }

    public enum ZahlungsbelegSearchBetragType
    {
        None, Exact, LessEqualThan, GreaterEqualThan, DiscrepancyInPercentage
    }
}
