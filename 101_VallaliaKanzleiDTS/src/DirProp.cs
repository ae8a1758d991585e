namespace Vallalia.Kanzlei.DTS
{
    #region DirectoryProperties
    /// <summary>
    /// DirectoryProperties, gibt an welcher Art des Verzeichnis es ist
    /// </summary>
    public enum DirProp
    {
        /// <summary>
        /// Directory is downloadable
        /// </summary>
        Download = 10,
        /// <summary>
        /// Directory is uploadable
        /// </summary>
        Upload = 20,
        /// <summary>
        /// Directory is not in WorkspaceDirectory
        /// </summary>
        Extern = 30,
    }
    #endregion DirectoryProperties
}
