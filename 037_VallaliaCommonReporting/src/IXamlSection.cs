namespace Vallalia.Common.Reporting
{
    /// <summary>
    /// Vertrag für eine XAML Repport Section.
    /// </summary>
    public interface IXamlSection : ISection
    {
        /// <summary>
        /// Der Inhalt des XAML-Data-Templates welches die Ansicht enthält.
        /// </summary>
        string XamlContentTemplate { get; set; }
    }
}
