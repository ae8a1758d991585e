using System.Drawing;

namespace Vallalia.Fibu.Clearing.Properties
{
    /// <summary>
    /// The images of FormClearings' mark buttons (the part ships no resources of its own): blank placeholders of a
    /// button image's size.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap YES => new Bitmap(16, 16);

        internal static Bitmap NON => new Bitmap(16, 16);
    }
}
