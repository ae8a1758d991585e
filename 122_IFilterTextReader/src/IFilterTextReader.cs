/*
 * Two Windows interop helpers. Job creates a job object, writes extended limit information built
 * from one basic limit flag into it, and lets processes be attached through AddProcess; Dispose
 * closes the handle. IStreamWrapper presents a .NET Stream to COM code as an IStream, forwarding
 * reads, writes, seeks and a length query to the stream. All other IStream members throw
 * NotSupportedException.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace IFilterTextReader
{
    // Job-Klasse mit der Zusage, sich beim Dispose auch zu beenden, wenn der Besitzer sich abschießt
    public sealed class Job : IDisposable
    {
        /// <summary>
        /// Job object handle from CreateJobObject; it is reset to zero once closed.
        /// </summary>
        private nint _jobHandle;
        private bool _disposed;

        public Job()
        {
            _jobHandle = NativeMethods.CreateJobObject(IntPtr.Zero, null);

            var info = new NativeMethods.JOBOBJECT_BASIC_LIMIT_INFORMATION
            {
                LimitFlags = 0x2000
            };

            var extendedInfo = new NativeMethods.JOBOBJECT_EXTENDED_LIMIT_INFORMATION
            {
                BasicLimitInformation = info
            };

            // SetInformationJobObject takes a pointer and a byte length, so the structure is
            // marshalled into unmanaged memory of its exact size. The finally block frees that
            // memory whether the call succeeds or throws with the Win32 error code.
            int length = Marshal.SizeOf(typeof(NativeMethods.JOBOBJECT_EXTENDED_LIMIT_INFORMATION));
            var extendedInfoPtr = Marshal.AllocHGlobal(length);
            try
            {
                Marshal.StructureToPtr(extendedInfo, extendedInfoPtr, false);

                if (!NativeMethods.SetInformationJobObject(_jobHandle, NativeMethods.JobObjectInfoType.ExtendedLimitInformation, extendedInfoPtr, (uint)length))
                    throw new Exception(string.Format("Unable to set information.  Error: {0}", Marshal.GetLastWin32Error()));
            }
            finally
            {
                Marshal.FreeHGlobal(extendedInfoPtr);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls close the handle only once.
            if (_disposed) return;
            NativeMethods.CloseHandle(_jobHandle);
            _jobHandle = IntPtr.Zero;
            _disposed = true;
        }

        public void AddProcess(nint processHandle)
        {
            // After assignment, the limits set on the job apply to this process.
            NativeMethods.AssignProcessToJobObject(_jobHandle, processHandle);
        }
    }

    // Wrapper, um System.IO.Stream auf ein IStream zu mappen
    internal sealed class IStreamWrapper : IStream
    {
        private readonly Stream _stream;

        public IStreamWrapper(Stream stream)
        {
            if (stream is null)
                throw new ArgumentNullException(nameof(stream), "Can't wrap null stream.");

            _stream = stream;
        }

        /// <summary>
        /// The stream may return fewer bytes than cb, and zero at end of stream; that actual count
        /// is written to the caller's pointer.
        /// </summary>
        public void Read(byte[] pv, int cb, nint pcbRead) => 
            Marshal.WriteInt32(pcbRead, _stream.Read(pv, 0, cb));

        public void Write(byte[] pv, int cb, nint pcbWritten)
        {
            _stream.Write(pv, 0, cb);
            // The count is written only when the caller passed a pointer. Stream.Write either
            // writes all cb bytes or throws, so cb is reported.
            if (pcbWritten != IntPtr.Zero)
                Marshal.WriteInt32(pcbWritten, cb);
        }

        /// <summary>
        /// The cast works because SeekOrigin Begin, Current and End have the values 0, 1 and 2, the
        /// same as the COM seek origins.
        /// </summary>
        public void Seek(long dlibMove, int dwOrigin, nint plibNewPosition) => 
            _stream.Seek(dlibMove, (SeekOrigin)dwOrigin);

        public void Clone(out IStream ppstm) => throw new NotSupportedException();
        public void Commit(int grfCommitFlags) => throw new NotSupportedException();
        public void CopyTo(IStream pstm, long cb, nint pcbRead, nint pcbWritten) => throw new NotSupportedException();
        public void LockRegion(long libOffset, long cb, int dwLockType) => throw new NotSupportedException();
        public void Revert() => throw new NotSupportedException();
        public void SetSize(long libNewSize) => throw new NotSupportedException();
        public void UnlockRegion(long libOffset, long cb, int dwLockType) => throw new NotSupportedException();

        /// <summary>
        /// Only cbSize is filled in, from the stream length; every other STATSTG field keeps its
        /// default value.
        /// </summary>
        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            System.Runtime.InteropServices.ComTypes.STATSTG result = new()
            {
                cbSize = _stream.Length
            };
            pstatstg = result;
        }
    }
}
