using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Vallalia.Interop
{
    /// <summary>
    /// The OLE structured storage interface (a compound file or a storage handed over by the
    /// clipboard), in the order of its vtable.
    /// </summary>
    [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IStorage
    {
        IStream CreateStream([MarshalAs(UnmanagedType.LPWStr)] string name, STGMFlags mode, int reserved1, int reserved2);

        IStream OpenStream([MarshalAs(UnmanagedType.LPWStr)] string name, IntPtr reserved1, STGMFlags mode, int reserved2);

        IStorage CreateStorage([MarshalAs(UnmanagedType.LPWStr)] string name, STGMFlags mode, int reserved1, int reserved2);

        IStorage OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string name, IStorage priority, STGMFlags mode, IntPtr exclude, int reserved);

        void CopyTo(int excludeCount, [MarshalAs(UnmanagedType.LPArray)] Guid[] exclude, IntPtr excludeNames, IStorage destination);

        void MoveElementTo([MarshalAs(UnmanagedType.LPWStr)] string name, IStorage destination, [MarshalAs(UnmanagedType.LPWStr)] string newName, int flags);

        void Commit(int commitFlags);

        void Revert();

        void EnumElements(int reserved1, IntPtr reserved2, int reserved3, [MarshalAs(UnmanagedType.IUnknown)] out object enumerator);

        void DestroyElement([MarshalAs(UnmanagedType.LPWStr)] string name);

        void RenameElement([MarshalAs(UnmanagedType.LPWStr)] string oldName, [MarshalAs(UnmanagedType.LPWStr)] string newName);

        void SetElementTimes([MarshalAs(UnmanagedType.LPWStr)] string name, ref System.Runtime.InteropServices.ComTypes.FILETIME creation, ref System.Runtime.InteropServices.ComTypes.FILETIME access, ref System.Runtime.InteropServices.ComTypes.FILETIME modification);

        void SetClass(ref Guid clsid);

        void SetStateBits(int stateBits, int mask);

        void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG statistics, int statFlag);
    }
}
