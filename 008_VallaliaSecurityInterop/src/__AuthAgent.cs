/*
 * Declares a dispatch-only interface (InterfaceIsIDispatch) whose single member,
 * LoggedInUserChanged, takes no arguments and returns nothing.
 */
namespace Vallalia.Security.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("DC5E0089-5BFF-40C0-A49C-FC136A565FD2"), InterfaceType((short) 2), TypeLibType((short) 0x1090)]
    public interface __AuthAgent
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1), PreserveSig]
        void LoggedInUserChanged();
    }
}
