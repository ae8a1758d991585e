namespace Vallalia.Beratung.Chart2 {
    /// <summary>
    /// Position der Legende, entspricht den Enumerationstypwerten
    /// </summary>
    public enum LegendPosition { 
        /// <summary>
        /// oben  
        /// </summary>
        Oben,
        /// <summary>
        /// links ´
        /// </summary>
        Links,
        /// <summary>
        /// rechts
        /// </summary>
        Rechts,
        /// <summary>
        /// unten
        /// </summary>
        Unten
    }

}
