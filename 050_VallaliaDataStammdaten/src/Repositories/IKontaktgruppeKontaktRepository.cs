namespace Vallalia.Data.Stammdaten.Repositories
{
    /// <summary>
    /// Repository der Zuordnung von Kontakten zu Kontaktgruppen. Aus den Aufrufern abgeleitet: sein einziger
    /// Implementierer (051 KontaktgruppeKontaktRepository) ist als nicht implementiert markiert, kein Aufrufer nennt Members.
    /// </summary>
    public interface IKontaktgruppeKontaktRepository : IRepository
    {
    }
}
