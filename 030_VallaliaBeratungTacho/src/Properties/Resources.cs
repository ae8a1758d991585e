namespace Vallalia.Beratung.Tacho.Properties
{
    /// <summary>
    /// Resources of the Tacho dialogs; the window icon is the product icon of Vallalia.Common.
    /// </summary>
    internal static class Resources
    {
        internal static global::System.Drawing.Icon vallalia
        {
            get { return global::Vallalia.Common.Properties.vallalia.vallaliaIcon; }
        }
    }
}
