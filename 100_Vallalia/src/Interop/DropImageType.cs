namespace Vallalia.Interop
{
    /// <summary>
    /// Contains valid values for the `DropImageType` property of IDropTargetHelper.
    /// </summary>
    internal enum DropImageType
    {
        /// <summary>
        /// A value not defined in the Shell.
        /// </summary>
        Invalid = -1,
        /// <summary>
        /// No drag-and-drop image is shown.
        /// </summary>
        None    =  0,
        /// <summary>
        /// Copy.
        /// </summary>
        Copy    =  1,
        /// <summary>
        /// Move.
        /// </summary>
        Move    =  2,
        /// <summary>
        /// Create link.
        /// </summary>
        Link    =  4,
        /// <summary>
        /// Create label.
        /// </summary>
        Label   =  6,
        /// <summary>
        /// Warning.
        /// </summary>
        Warning =  7,
        /// <summary>
        /// No image.
        /// </summary>
        NoImage =  8
    }
}
