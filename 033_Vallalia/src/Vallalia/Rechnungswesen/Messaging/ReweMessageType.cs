namespace Vallalia.Rechnungswesen.Messaging
{
    public enum ReweMessageType
    {
        /// <summary>
        /// Undefiniert is 0, the value an unset field holds.
        /// </summary>
        Undefiniert = 0,
        BuchungenAddedOrChanged = 1,
        BuchungenDeleted = 2,
        KontenwerteChanged = 3,
        MandantDashboardMsgDashboard = 4,
        MandantDashboardMsgFibu = 5,
        Kontobearbeitet = 6, // guess: next free number; an account was edited (074 KontoDisplayModel)
    }
}
