namespace Vallalia.Win32
{
    /// <summary>
    /// Which view of the registry a 32-bit process on a 64-bit Windows opens (KEY_WOW64_* access flags).
    /// </summary>
    public enum RegWow64Option
    {
        /// <summary>The view of the running process.</summary>
        Default = 0,

        /// <summary>The 64-bit view (KEY_WOW64_64KEY).</summary>
        KEY_WOW64_64KEY = 0x0100,

        /// <summary>The 32-bit view (KEY_WOW64_32KEY).</summary>
        KEY_WOW64_32KEY = 0x0200,
    }
}
