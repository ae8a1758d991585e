/*
 * Flag values that select which Infragistics versions SetCustomStrings translates. Each version is
 * a distinct bit, so versions can be combined with the | operator.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Common
{
    /// <summary>
    /// Wird von <see cref="InfragisticsLocalizer.SetCustomStrings(InfragisticsLocalizerVersions)"/> verwendet.
    /// </summary>
    [Flags]
    public enum InfragisticsLocalizerVersions
    {
        /// <summary>
        /// Passing None makes SetCustomStrings return at once.
        /// </summary>
        None = 0,
#pragma warning disable 618
        /// <summary>Für Infragistics <b>7.3.x</b>.</summary>
        [Obsolete("v10_1 verwenden")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        v7_3 = 1,
        /// <summary>Für Infragistics <b>8.1.x</b>.</summary>
        [Obsolete("v10_1 verwenden")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        v8_1 = 2,
        /// <summary>Für Infragistics <b>8.2.x</b>.</summary>
        [Obsolete("v10_1 verwenden")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        v8_2 = 4,
        /// <summary>Für Infragistics <b>10.1.x</b>.</summary>
        v10_1 = 8,
        /// <summary>
        /// 7 combines v7_3, v8_1 and v8_2 (1 + 2 + 4) and leaves out v10_1 (8).
        /// </summary>
        [Obsolete("v10_1 verwenden")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        All = 7,
#pragma warning restore 618
    }
}
