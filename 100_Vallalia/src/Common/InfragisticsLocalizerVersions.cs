/*
 * Defines a flag set of localizer versions in which each member is a distinct bit, so versions can
 * be combined. The obsolete members produce compile warnings and are hidden from the editor.
 */
namespace Vallalia.Common
{
    using System;

    [Flags]
    public enum InfragisticsLocalizerVersions
    {
        None = 0,
        [Obsolete("v10_1 verwenden")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        v7_3 = 1,
        [Obsolete("v10_1 verwenden")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        v8_1 = 2,
        [Obsolete("v10_1 verwenden")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        v8_2 = 4,
        v10_1 = 8,
        /// <summary>
        /// All is 1 | 2 | 4 = 7, and it carries the same obsolete warning.
        /// </summary>
        [Obsolete("v10_1 verwenden")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        All = v7_3 | v8_1 | v8_2
    }
}
