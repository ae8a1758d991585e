/*
 * Program a dashboard message relates to; zero is unknown.
 */
namespace Vallalia.Rechnungswesen.Messaging
{
    public enum ReweMessageDataMandantDashboardPrograms
    {
        Unknown = 0,
        Dashboard = 1,
        Fibu = 2
    }
}
