/*
 * Provides natural-order string comparison through the Windows shlwapi StrCmpLogicalW function,
 * which compares digit runs by numeric value, so "file2" sorts before "file10". Both comparers
 * wrap that same call, one for strings and one for FileInfo objects.
 */
namespace Vallalia.Dts
{
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security;


    // These classes should be thinner.
    // We temporarily alleviate the rule for source code analysis.
#pragma warning disable SA1649 // File name should match first type name

    internal class NativeMethods
    {
        [SuppressUnmanagedCodeSecurity]
        internal static class SafeNativeMethods
        {
            [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
            public static extern int StrCmpLogicalW(string psz1, string psz2);

            /// <summary>
            /// Returns the native result unchanged: negative, zero or positive, as an IComparer
            /// expects.
            /// </summary>
            internal static int Compare(string a, string b)
            {
                return StrCmpLogicalW(a, b);
            }
        }

        public sealed class NaturalStringComparer : IComparer<string>
        {
            public int Compare(string a, string b)
            {
                return SafeNativeMethods.StrCmpLogicalW(a, b);
            }
        }

        public sealed class NaturalFileInfoNameComparer : IComparer<FileInfo>
        {
            public int Compare(FileInfo a, FileInfo b)
            {
                // Only Name is compared, so equal names in different folders compare equal;
                // neither argument may be null.
                return SafeNativeMethods.StrCmpLogicalW(a.Name, b.Name);
            }
        }
    }

#pragma warning restore SA1649 // File name should match first type name
}
