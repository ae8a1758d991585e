/*
 * Loads a native library by name when constructed and gives derived classes typed delegates for
 * its exports, found by export name, by the delegate type's own name, or by ordinal. The library
 * handle is held from construction until Dispose or finalization releases it, and every lookup
 * goes through that handle. Deriving from MarshalByRefObject lets an instance be reached through a
 * proxy from another AppDomain.
 */
namespace Vallalia.Interop
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.ComponentModel;

    [DebuggerDisplay(@"{libName}")]
    public abstract class StandardDll : MarshalByRefObject, IDisposable
    {
        private SafeLibraryHandle libHandle;
        private readonly String libName;

        protected StandardDll(String libName)
        {
            // LOAD_WITH_ALTERED_SEARCH_PATH makes Windows resolve the library's own dependencies
            // starting from the library's directory when a full path is given.
            this.libHandle = NativeMethods.LoadLibraryEx(libName, IntPtr.Zero, (UInt32)LoadLibraryFlags.LOAD_WITH_ALTERED_SEARCH_PATH);
            if (this.libHandle.IsInvalid)
            {
                // The parameterless Win32Exception takes its code and message from the last Win32
                // error, here the one left by the failed load.
                throw new Win32Exception();
            }

            this.libName = libName;
        }

        ~StandardDll()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Uses the delegate type's name as the export name, so a delegate type named Foo resolves
        /// the export Foo.
        /// </summary>
        protected T GetDelegate<T>() where T : class
        {
            return this.GetDelegate<T>(typeof(T).Name);
        }

        protected T GetDelegate<T>(String entryPoint) where T : class
        {
            IntPtr pFunction = NativeMethods.GetProcAddress(this.libHandle, entryPoint);

            if (pFunction == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException("Der Einsprungspunkt " + entryPoint + " in der DLL " + this.libName + " wurde nicht gefunden.");
            }

            return Marshal.GetDelegateForFunctionPointer(pFunction, typeof(T)) as T;
        }

        /// <summary>
        /// Lädt eine Methode anhand einer Export-Ordinal-Nummer nach.
        /// </summary>
        protected T GetDelegate<T>(Int32 entryPoint) where T : class
        {
            // The ordinal is passed in the name argument as a pointer-sized number, which
            // GetProcAddress treats as an ordinal rather than as a string.
            IntPtr pFunction = NativeMethods.GetProcAddress(this.libHandle, new IntPtr(entryPoint));

            if (pFunction == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException("Der Einsprungspunkt " + entryPoint + " in der DLL " + this.libName + " wurde nicht gefunden.");
            }

            return Marshal.GetDelegateForFunctionPointer(pFunction, typeof(T)) as T;
        }

        protected String LibName
        {
            get
            {
                return this.libName;
            }
        }

        protected virtual void Dispose(Boolean disposing)
        {
            // Nulling the handle makes repeated Dispose calls, or a later finalizer run, skip the
            // release.
            if (this.libHandle != null)
            {
                this.libHandle.Dispose();
                this.libHandle = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
