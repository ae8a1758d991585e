/*
 * Unbekannt = 0 is the default; the other three members take the values 1 to 3.
 */
namespace DrariRia
{
    public enum DarlehenCollectionTyp
    {
        Unbekannt = 0,
        Erfassung,
        Planung,
        Mischmasch
    }
}
