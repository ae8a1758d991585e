namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Eine Teilbuchung, die zu einer <see cref="IHauptBuchung"/> gehört.
    /// </summary>
    public interface ITeilBuchung : IBuchung
    {
    }
}
