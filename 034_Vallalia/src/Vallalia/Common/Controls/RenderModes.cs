using System;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Definiert die auf der unterstützten Clienteseite verwendbaren RenderModes
    /// </summary>
    [Serializable()]
    public enum RenderModes
    {
        /// <summary>
        /// Der Standard-Modus zum rendern. Entspricht also dem Lookandfeel innerhalb
        /// einer Umgebung mit deaktiviertem XPManifest.
        /// </summary>
        Standard,
        /// <summary>
        /// Der erweiterte Modus zum rendern. Entspricht dem Professionallook <b>Office-Like</b>,
        /// den Sie auch in Office finden.
        /// </summary>
        Professional
    }
}
