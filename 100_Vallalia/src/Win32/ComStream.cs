/*
 * Wraps a .NET Stream so that COM code can use it as an IStream. The explicit IStream methods pass
 * reads, writes, size changes and commits on to the wrapped stream, while Clone, Revert and the
 * region locks throw NotSupportedException. Every read, including those inside CopyTo, goes
 * through the private Read helper, which advances a running position counter. Seek uses the
 * wrapped stream's own seeking when it can, and otherwise checks the request against that counter.
 * Dispose closes the wrapped stream only when ownership was given to the constructor.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Vallalia.Win32
{
	/// <summary>
	/// Eine .NET-Stream-Klasse, die eine <see cref="IStream"/>-Schnittstelle implementiert 
	/// bzw. als <see cref="IStream"/> an COM-Komponenten übergeben werden kann.
	/// </summary>
	[ComDefaultInterface(typeof(IStream))]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class ComStream : IStream, IDisposable
	{
		const int STG_E_INVALIDFUNCTION = unchecked((int)0x80030001);
		const int STG_E_MEDIUMFULL = unchecked((int)0x80030070);

		readonly Stream baseStream;
		readonly bool ownsStream;
		/// <summary>
		/// Counts the bytes read through Read since construction; it is consulted only by Seek when
		/// the wrapped stream cannot seek.
		/// </summary>
		long position;

		/// <summary>
		/// Initialisiert eine neues Instanz der <see cref="ComStream"/>-Klasse. 
		/// </summary>
		/// <param name="stream">Der einzuverleibende Stream.</param>
		/// <param name="ownsStream">true, wenn der Besitz des Streams übernommen werden soll.</param>
		public ComStream(Stream stream, bool ownsStream)
		{
			if (stream == null) {
				throw new ArgumentNullException("stream");
			}

			baseStream = stream;
			this.ownsStream = ownsStream;
			this.id = System.Threading.Interlocked.Increment(ref lastId);
		}

		~ComStream()
		{
			Dispose(false);
		}

		/// <summary>
		/// Gibt den ursprünglichen .NET-Stream zurück.
		/// </summary>
		public Stream BaseStream
		{
			get { return baseStream; }
		}

		/// <summary>
		/// Gibt an, ob der Stream beim <see cref="IDisposable.Dispose" /> freigegeben wird. 
		/// </summary>
		public bool OwnsStream
		{
			get { return ownsStream; }
		}

		void IStream.Clone(out IStream ppstm)
		{
			throw new NotSupportedException();
		}

		void IStream.Revert()
		{
			throw new NotSupportedException();
		}

		void IStream.LockRegion(long libOffset, long cb, int dwLockType)
		{
			throw new NotSupportedException();
		}

		void IStream.UnlockRegion(long libOffset, long cb, int dwLockType)
		{
			throw new NotSupportedException();
		}

		void IStream.Read(byte[] pv, int cb, IntPtr pcbRead)
		{
			// Going through the helper keeps position in step, so later no-op seeks on
			// non-seekable streams still match; pcbRead may be a null pointer when the caller
			// wants no count.
			int read = Read(pv, 0, cb);

			if (pcbRead != IntPtr.Zero) {
				Marshal.WriteInt32(pcbRead, read);
			}
		}

		void IStream.Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
		{
			// The cast relies on STREAM_SEEK_SET, STREAM_SEEK_CUR and STREAM_SEEK_END having the
			// same values 0, 1, 2 as SeekOrigin; any other value reaches the default branch.
			SeekOrigin origin = (SeekOrigin)dwOrigin;

			if (baseStream.CanSeek) {
				long newPosition = baseStream.Seek(dlibMove, origin);

				if (plibNewPosition != IntPtr.Zero) {
					Marshal.WriteInt64(plibNewPosition, newPosition);
				}
			} else {
				// A non-seekable stream is never moved. Only a seek to the current read position
				// succeeds and reports that position; any other seek fails.
				bool isNop = false;

				switch (origin) {
					case SeekOrigin.Begin:
						// Example: after 100 bytes have been read, Seek(100, Begin) and Seek(0,
						// Current) both succeed and report 100, while Seek(50, Begin) throws.
						if (dlibMove == position) {
							isNop = true;
						}
						break;

					case SeekOrigin.Current:
						if (dlibMove == 0) {
							isNop = true;
						}
						break;

					case SeekOrigin.End:
						break;

					default:
						// "Ungültige Funktion" (HEX 80030001); alternativ ERROR_SEEK (HEX 80070019)
						// oder "Ungültiges Argument" (HEX 80070057).
						Marshal.ThrowExceptionForHR(STG_E_INVALIDFUNCTION);
						break;
				}

				if (!isNop) {
					Marshal.ThrowExceptionForHR(STG_E_INVALIDFUNCTION);
				}

				if (plibNewPosition != IntPtr.Zero) {
					Marshal.WriteInt64(plibNewPosition, position);
				}
			}
		}

		void IStream.SetSize(long libNewSize)
		{
			baseStream.SetLength(libNewSize);
		}

		void IStream.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
		{
			pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
			pstatstg.type = (int)Vallalia.Interop.STGTY.STREAM;

			if (baseStream.CanSeek) {
				pstatstg.cbSize = baseStream.Length;
			} else {
				// A non-seekable stream cannot give its length, so cbSize is set to -1 instead.
				pstatstg.cbSize = -1;
			}

			// A name is filled in unless the caller set STATFLAG_NONAME; file streams give their
			// file name without directory, other streams give their type name.
			if ((grfStatFlag & (int)STATFLAG.NONAME) != (int)STATFLAG.NONAME) {
				FileStream file = baseStream as FileStream;

				if (file != null) {
					pstatstg.pwcsName = Path.GetFileName(file.Name);
				} else {
					pstatstg.pwcsName = baseStream.GetType().Name;
				}
			}
		}

		void IStream.Write(byte[] pv, int cb, IntPtr pcbWritten)
		{
			// Stream.Write either writes all bytes or throws, so cb is reported as the written
			// count.
			baseStream.Write(pv, 0, cb);

			if (pcbWritten != IntPtr.Zero) {
				Marshal.WriteInt32(pcbWritten, cb);
			}
		}

		void IStream.Commit(int grfCommitFlags)
		{
			baseStream.Flush();
		}

		void IStream.CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
		{
			if (pstm == null) {
				throw new ArgumentNullException("pstm");
			}

			if (cb < 0) {
				throw new ArgumentOutOfRangeException("cb", cb, "Anzahl zu kopierender Bytes kann nicht negativ sein.");
			}

			// A zero-length copy reports zero for both counts and returns before any buffer or
			// unmanaged memory is allocated.
			if (cb == 0) {
				if (pcbRead != IntPtr.Zero) {
					Marshal.WriteInt64(pcbRead, 0);
				}

				if (pcbWritten != IntPtr.Zero) {
					Marshal.WriteInt64(pcbWritten, 0);
				}

				return;
			}

			const int bufSize = 8192;
			long bytesRead = 0;
			long bytesWritten = 0;
			// Example: cb = 20000 gives an 8192-byte buffer and reads of 8192, 8192 and 3616
			// bytes.
			byte[] buffer = new byte[(int)Math.Min(cb, bufSize)];

			// Receives the target's written count for each chunk; the finally block frees it even
			// when a write throws.
			IntPtr pcbData = Marshal.AllocHGlobal(sizeof(int));

			try {
				while (bytesRead < cb) {
					int read = Read(buffer, 0, (int)Math.Min(buffer.Length, cb - bytesRead));
					// Reaching the end of this stream stops the copy early, and the counts report
					// only what was actually moved.
					if (read <= 0) {
						break;
					}

					bytesRead += read;

					pstm.Write(buffer, read, pcbData);

					int written = Marshal.ReadInt32(pcbData);
					// A short write throws with STG_E_MEDIUMFULL as HResult; the chunks already
					// written stay in the target and no counts are reported.
					if (written != read) {
						throw new IOException("Schreiben in den angegebenen Stream ist fehlgeschlagen.", STG_E_MEDIUMFULL);
					}

					bytesWritten += written;
				}

				if (pcbRead != IntPtr.Zero) {
					Marshal.WriteInt64(pcbRead, bytesRead);
				}

				if (pcbWritten != IntPtr.Zero) {
					Marshal.WriteInt64(pcbWritten, bytesWritten);
				}
			} finally {
				Marshal.FreeHGlobal(pcbData);
			}
		}

		/// <summary>
		/// Gibt den Stream frei.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void Dispose(bool disposing)
		{
			if (disposing) {
				// Runs only for an explicit Dispose, so the finalizer path never touches the
				// wrapped stream.
				if (ownsStream && baseStream != null) {
					baseStream.Dispose();
				}
			}
		}

		int Read(byte[] pv, int offset, int count)
		{
			int read = baseStream.Read(pv, offset, count);

			if (read > 0) {
				position += read;
			}

			return read;
		}
		/// <summary>
		/// Mirrors the grfStatFlag bits of Stat, where only NONAME is tested.
		/// </summary>
		[Flags]
		enum STATFLAG
		{
			DEFAULT = 0,
			NONAME = 1,
			NOOPEN = 2,
		}

		static int lastId;

		int id;
	}
}
