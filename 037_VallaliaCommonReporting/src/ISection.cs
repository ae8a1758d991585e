namespace Vallalia.Common.Reporting
{
    /// <summary>
    /// Vertrag für Report-Sections.
    /// </summary>
    public interface ISection
    {
        /// <summary>
        /// Der Name der Section zur Referenzierung.
        /// </summary>
        string Name { get; set; }
    }
}
