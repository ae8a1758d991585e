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
        KreditorBased,
        // guess: appended for 066 OposSearchService (payments into the bank account)
        Incoming,
        // guess: appended for 066 OposSearchService (payments out of the bank account)
        Outgoing
    }

    public enum ZahlungsbelegSearchBetragType
    {
        Exact, LessEqualThan, GreaterEqualThan, DiscrepancyInPercentage,
        // no amount criterion, the start value of ZahlungsbelegSearchParameters.BetragType
        None,
        // guess: appended for 066 OposSearchService (amount by its absolute value, items of either sign)
        AbsoluterBetragWithPositiveNegativeResult
    }
}
