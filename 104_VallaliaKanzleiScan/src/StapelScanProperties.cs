namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Einstellungen des Stapelscans, die das Stapel-Control und der Bildlader lesen.
    /// </summary>
    internal class StapelScanProperties
    {
        /// <summary>
        /// Seitenlänge der Vorschaubilder in Pixeln.
        /// </summary>
        public int SideLength { get; set; } = 150;

        /// <summary>
        /// Der Stapelscan läuft für die Torderel-Anbindung.
        /// </summary>
        public bool IsTorderel { get; set; }

        /// <summary>
        /// Der Stapelscan läuft für die Stotax-Anbindung.
        /// </summary>
        public bool IsStotax { get; set; }
    }
}
