/*
 * One OPOS payment split with payment and discount amounts; nullable Ids allow a split without tax
 * key, cost centre or discount account.
 */
namespace Vallalia.Rechnungswesen
{
    public interface IOposAufteilung 
    {
        long? SteuerschluesselId { get; set; }
        long? KostenstelleId { get; set; }
        long? KostentraegerId { get; set; }
        long? SkontoKontoId { get; set; }
        short UstVa13B { get; set; }
        decimal Zahlungsbetrag { get; set; }
        decimal Skontobetrag { get; set; }
    }
}
