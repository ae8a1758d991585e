using System.ComponentModel;
using System.Windows.Forms.Design;

namespace Vallalia.Kanzlei.Excel
{
    /// <summary>
    /// The Visual Studio designer of <see cref="VallaliaExcelEditControl"/> (named by its Designer attribute); it adds
    /// nothing to the standard control designer, which the attribute's callers need no more of.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class VallaliaExcelEditControlDesigner : ControlDesigner
    {
    }
}
