// Nicht im ersten Commit: FibuClientService.Kam legt diese Klasse an. Bisher ruft nur der Konstruktor;
// die KAM-Aufrufe (KontoauszugsmanagerDataModel) kommen hinzu, wenn dieses hereinkommt.
namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// KAM-Teil (Kontoauszugsmanager) des Fibu-Service-Clients.
    /// </summary>
    sealed class FibuClinetServiceKam
    {
        private readonly FibuClientService _service;

        public FibuClinetServiceKam(FibuClientService service)
        {
            _service = service;
        }
    }
}
