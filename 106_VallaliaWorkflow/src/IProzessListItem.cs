/*
 * Read-only list entry for a process: six long ids, three display strings and a Guid, all without
 * setters.
 */
namespace Vallalia.Workflow
{
    public interface IProzessListItem
    {
        long ProzessId { get; }
        long MandantId { get; }
        long PersonId { get; }
        long VorlageId { get; }
        string Bezeichnung { get; }
        string AdressCode { get; }
        string Zuordnung { get; }
        System.Guid ProzessGuid { get; }
    }
}
