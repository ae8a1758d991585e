namespace Vallalia.Common.Reporting
{
    /// <summary>
    /// Dieses Enum beschreibt die in der Library unterstützten Seitenformate.
    /// </summary>
    public enum PageSize
    {
        /// <summary>
        /// Undefinierte Größe.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// A1: 594 × 841 mm (23.39 × 33.11 in).
        /// </summary>
        A1 = 1,

        /// <summary>
        /// A2: 420 × 594 mm (16.54 × 23.39 in).
        /// </summary>
        A2 = 2,

        /// <summary>
        /// A3: 297 × 420 mm (11.69 × 16.54 in).
        /// </summary>
        A3 = 3,

        /// <summary>
        /// A4: 210 × 297 mm (8.27 × 11.69 in).
        /// </summary>
        A4 = 4,

        /// <summary>
        /// A5: 148 × 210 mm (5.83 × 8.27 in).
        /// </summary>
        A5 = 5,

        /// <summary>
        /// A6: 105 × 148 mm (4.13 × 5.83 in).
        /// </summary>
        A6 = 6
    }
}
