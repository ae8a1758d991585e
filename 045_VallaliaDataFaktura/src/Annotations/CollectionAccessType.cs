using System;

namespace Vallalia.Data.Faktura.Annotations
{
    /// <summary>Describes what is done to a collection.</summary>
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        /// <summary>
        /// 6 is ModifyExistingContent (2) plus 4, so a test for the 2 flag also matches this value.
        /// </summary>
        UpdatedContent = 6,
    }
}
