namespace Vallalia.Kanzlei.Postbuch
{
    /// <summary>
    /// Erweiterungsmethoden zu den Versandarten des Postbuchs.
    /// </summary>
    public static class VersandartenExtensions
    {
        /// <summary>
        /// Konvertiert lokale Versandart in die Aufzählung der Interop-Assembly.
        /// </summary>
        /// <param name="art">Versandart lokale Aufzählung.</param>
        /// <returns>Versandart aus Interop-Assembly.</returns>
        public static Vallalia.Interop.Kanzleiorganisation.Postbuch.Versandarten ToInteropArt(this Versandarten art)
        {
            // This is a plain numeric cast, so both enums must keep the same underlying values; a
            // value with no counterpart passes through unchecked.
            return (Vallalia.Interop.Kanzleiorganisation.Postbuch.Versandarten) art;
        }

        /// <summary>
        /// Konvertiert Versandart aus der Intrerop-Assembly in lokale Aufzählung.
        /// </summary>
        /// <param name="art">Versandart aus Interop-Assembly.</param>
        /// <returns>Versandart lokale Aufzählung.</returns>
        public static Versandarten ToKanzleiArt(this Vallalia.Interop.Kanzleiorganisation.Postbuch.Versandarten art)
        {
            // This cast is the reverse of ToInteropArt and relies on the same matching numeric
            // values.
            return (Versandarten) art;
        }
    }
}
