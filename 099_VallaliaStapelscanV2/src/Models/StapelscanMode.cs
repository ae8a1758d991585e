namespace Vallalia.Stapelscan.V2.Models
{
    /// <summary>Betriebsart des Stapelscans; im Mandant-Modus liegt das Arbeitsverzeichnis in den Einstellungen.</summary>
    internal enum StapelscanMode
    {
        Mandant
    }
}
