using System;

namespace Vallalia.Win32
{
    /// <summary>
    /// The changes RegNotifyChangeKeyValue reports (REG_NOTIFY_CHANGE_*).
    /// </summary>
    [Flags]
    public enum RegistryChangeFilter : uint
    {
        /// <summary>A subkey is added or deleted.</summary>
        Name = 0x1,

        /// <summary>The attributes of the key change.</summary>
        Attributes = 0x2,

        /// <summary>A value is added, deleted or changed.</summary>
        LastSet = 0x4,

        /// <summary>The security descriptor of the key changes.</summary>
        Security = 0x8,
    }
}
