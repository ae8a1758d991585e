/*
 * Serializes use of the menu library across threads: each wrapper takes the static SyncRoot lock
 * in its constructor and holds it until Dispose, so a second thread creating a wrapper blocks
 * until the first is disposed. In a 64-bit process the library object is created through
 * X86Activator, otherwise directly. The licence queries forward to that object, and the licensee
 * enumerations recreate it once through the activator after a RemotingException. The encode and
 * decode methods pass byte buffers to the library and convert between UTF-16 text, SecureString
 * and bytes, zeroing the unmanaged and per-character copies in the SecureString paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Vallalia.Interop
{
    /// <summary>
    /// Hält die <see cref="AppDomain" /> an einem in der 
    /// hmdmenue.dll definierten Mandanten fest.
    /// </summary>
    public sealed class VallaliaMenueWrapper : IDisposable
    {
        /// <summary>
        /// A Type object serves as the lock; because the constructors enter it and only
        /// Dispose(true) exits it, it gates access to the library across threads for the whole
        /// lifetime of a wrapper.
        /// </summary>
        public static readonly object SyncRoot = typeof(VallaliaMenueWrapper);

        /// <summary>
        /// Cached per process by ASPMandantNummer; volatile so a value written by one thread is
        /// seen by the others.
        /// </summary>
        private static volatile Int32 aspMandantNummer;
        /// <summary>
        /// Set after the first lookup so that a result of 0 is not queried again.
        /// </summary>
        private static volatile Boolean processChecked;
        /// <summary>
        /// Recorded only to name, in the finalizer's error trace, the thread that still holds the
        /// lock.
        /// </summary>
        private readonly Int32 threadId;
        private X86Activator activator;
        private VallaliaMenueDll dll;
        private Boolean disposed;

        public VallaliaMenueWrapper()
        {
            // The lock outlives the constructor and is released by Dispose(true); Monitor is
            // reentrant, so the same thread can create nested wrappers, but Dispose must run on
            // this thread because Monitor.Exit requires the owning thread.
            Monitor.Enter(SyncRoot);
            
            try
            {
                this.threadId = Thread.CurrentThread.ManagedThreadId;
                // IntPtr.Size is 8 only in a 64-bit process, where the library object comes from
                // X86Activator instead of being constructed here.
                if (IntPtr.Size == 8)
                {
                    this.activator = new X86Activator();
                    this.dll = this.activator.CreateInstance<VallaliaMenueDll>();
                }
                else
                {
                    this.dll = new VallaliaMenueDll();
                }
            }
            catch (Exception ex)
            {
                // On failure the lock is released here and finalization is suppressed, because no
                // Dispose will follow and the finalizer would otherwise trace an
                // undisposed-wrapper error.
                Monitor.Exit(SyncRoot);
                GC.SuppressFinalize(this);
                throw ex;
            }
        }

        /// <summary>
        /// Same as the parameterless constructor, but passes vallaliaRoot on to the library object.
        /// </summary>
        public VallaliaMenueWrapper(String vallaliaRoot)
        {
            Monitor.Enter(SyncRoot);

            try
            {
                this.threadId = Thread.CurrentThread.ManagedThreadId;
                if (IntPtr.Size == 8)
                {
                    this.activator = new X86Activator();
                    this.dll = this.activator.CreateInstance<VallaliaMenueDll>(vallaliaRoot);
                }
                else
                {
                    this.dll = new VallaliaMenueDll(vallaliaRoot);
                }
            }
            catch (Exception ex)
            {
                Monitor.Exit(SyncRoot);
                GC.SuppressFinalize(this);
                throw ex;
            }
        }

        ~VallaliaMenueWrapper()
        {
            this.Dispose(false);
        }

        public static Int32 ASPMandantNummer
        {
            get
            {
                // Both flags are checked so the library is normally queried once: a first read
                // returning 0 sets processChecked, and later reads return 0 without creating a
                // wrapper. The temporary wrapper takes SyncRoot, so this getter blocks while
                // another thread holds a wrapper.
                if (aspMandantNummer == 0 && !processChecked)
                {
                    using (var vallaliaMenueWrapper = new VallaliaMenueWrapper())
                    {
                        aspMandantNummer = vallaliaMenueWrapper.LicMandNummer;
                    }

                    processChecked = true;
                }

                return aspMandantNummer;
            }
            internal set
            {
                aspMandantNummer = value;
            }
        }

        /// <summary>
        /// Ermittelt die <see cref="Guid" /> einer angegebenen Lizenz(-datei).
        /// </summary>
        /// <param name="fileName">Der Name der Lizenzdatei.</param>
        /// <returns>Die globale eindeutige Kennung der bei der Lizenzdatei hinterlegten Programmgruppe.</returns>
        /// <exception cref="ArgumentException">Es wurde kein Dateiname angegeben.</exception>
        /// <exception cref="FileNotFoundException">Die Lizenzdatei wurde nicht gefunden.</exception>
        public Guid GetKennungFromLicFile(String fileName)
        {
            // Empty names and missing files are rejected here before the path reaches the library.
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Keine Lizenzdatei angegeben.", "fileName");
            }

            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Die Lizenzdatei wurde nicht gefunden.", fileName);
            }

            return this.dll.GetKennungFromLicFile(fileName);
        }

        /// <summary>
        /// Ermittelt den ASP-Mandanten.
        /// </summary>
        internal Int32 LicMandNummer
        {
            get
            {
                Int32 result = this.dll.LicMandNummer;
                Trace.TraceInformation("VallaliaMenueWrapper: ASP Mandant: {0}", result);
                return result;
            }
        }

        public void Encode(Byte[] data)
        {
            this.dll.Encode(data);
        }

        /// <summary>
        /// Verschlüsselt die Daten von der gegebenen <see cref="SecureString" /> in eine Byte-Folge.
        /// </summary>
        /// <param name="secureString">Die unverschlüsselten Daten.</param>
        /// <returns>Die verschlüsselten Daten.</returns>
        public Byte[] Encode(SecureString secureString)
        {
            // Null and empty input both yield null, not an empty array.
            if (secureString == null || secureString.Length == 0)
            {
                return null;
            }

            // The string is copied to unmanaged memory as UTF-16, two bytes per character, so a
            // three-character string becomes 6 bytes.
            IntPtr pSecureString = Marshal.SecureStringToCoTaskMemUnicode(secureString);
            try
            {
                var data = new Byte[secureString.Length * 2];
                Marshal.Copy(pSecureString, data, 0, data.Length);

                // The managed copy is encoded in place and returned; the unmanaged copy is zeroed
                // and freed in the finally block whether encoding succeeds or throws.
                this.Encode(data);
                return data;
            }
            finally
            {
                Marshal.ZeroFreeCoTaskMemUnicode(pSecureString);
            }
        }

        public void Decode(Byte[] data)
        {
            this.dll.Decode(data);
        }

        public String DecodeString(Byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }

            // Decoded bytes are read as UTF-16, which needs whole two-byte units, so a 5-byte
            // input is rejected.
            if ((data.Length % 2) != 0)
            {
                throw new CryptographicException("Die verschlüsselte Daten können nicht in eine Zeichenfolge entschlüsselt werden.");
            }

            // Decoding works on a copy that is read back after Decode, so the caller's encrypted
            // array is left unchanged.
            var secureData = new Byte[data.Length];
            data.CopyTo(secureData, 0);

            this.Decode(secureData);

            return Encoding.Unicode.GetString(secureData);
        }

        /// <summary>
        /// Entschlüsselt Daten in eine Byte-Folge zu einer <see cref="SecureString" />.
        /// </summary>
        /// <param name="data">Die verschlüsselten Daten.</param>
        /// <returns>Die entschlüsselten Daten.</returns>
        public SecureString DecodeSecureString(byte[] data)
        {
            // Unlike DecodeString, null or empty input yields an empty read-only SecureString
            // rather than null.
            var result = new SecureString();
            if (data == null || data.Length == 0)
            {
                result.MakeReadOnly();
                return result;
            }

            if ((data.Length % 2) != 0)
            {
                throw new CryptographicException("Die verschlüsselte Daten können nicht in eine Zeichenfolge entschlüsselt werden.");
            }

            var secureData = new Byte[data.Length];
            data.CopyTo(secureData, 0);

            this.Decode(secureData);

            // Each two-byte pair becomes one character in the machine's byte order and is zeroed
            // right after, so the plain text does not stay in the buffer; bytes 0x41, 0x00 give
            // 'A' on little-endian hardware.
            for (var i = 0; i < secureData.Length; i += 2)
            {
                result.AppendChar(BitConverter.ToChar(secureData, i));
                secureData[i] = 0;
                secureData[i + 1] = 0;
            }

            result.MakeReadOnly();
            return result;
        }

        public String[] GetLizenznehmer(String laufwerk)
        {
            // A maximum of 0 means no limit on the number of licensees returned.
            return this.GetLizenznehmer(laufwerk, 0);
        }

        public String[] GetLizenznehmerExtern(String licFile)
        {
            if (String.IsNullOrEmpty(licFile))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "licFile");
            }

            try
            {
                return this.GetLizenznehmerExtern(licFile, true);
            }
            catch (FileNotFoundException e)
            {
                throw e;
            }
        }

        public Boolean IsETLLizenz(String laufwerk)
        {
            // The licence file is looked up at winhmd\winhmd.lic below the given drive or
            // directory; a type code of 1 counts as an ETL licence.
            Int16 licArt = this.dll.GetLizenzArt(Path.Combine(laufwerk, "winhmd\\winhmd.lic"));
            const short LicArtETL = 1;

            if (licArt == LicArtETL)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The check of IsETLLizenz on a licence file given by its path.
        /// </summary>
        public Boolean IsETLLizenzFile(String licFile)
        {
            const short LicArtETL = 1;
            return this.dll.GetLizenzArt(licFile) == LicArtETL;
        }

        public Boolean HasLizenz(String laufwerk, Int32 programm, Int32 unterprogramm)
        {
            return this.dll.HasLizenz(laufwerk, programm, unterprogramm);
        }

        internal String[] GetLizenznehmer(String laufwerk, Int32 maxCount)
        {
            return this.GetLizenznehmer(laufwerk, maxCount, true);
        }

        private String[] GetLizenznehmer(String laufwerk, Int32 maxCount, Boolean recreateInstance)
        {
            try
            {
                var anzahlLizenznehmer = this.dll.GetAnzahlLizenznehmer(laufwerk);
                // Only a positive maxCount caps the count: with 7 licensees and maxCount 5 the
                // loop fetches numbers 1 to 5.
                if (maxCount > 0 && anzahlLizenznehmer > maxCount)
                {
                    anzahlLizenznehmer = maxCount;
                }

                var result = new List<String>(anzahlLizenznehmer);
                // Licensee numbers are 1-based and passed to the library as Int16.
                for (var nr = 1; nr <= anzahlLizenznehmer; nr++)
                {
                    result.Add(this.dll.GetLizenzNehmer(laufwerk, (Int16)nr));
                }

                return result.ToArray();
            }
            catch (RemotingException)
            {
                // A RemotingException triggers one retry with a fresh library object from the
                // activator; passing false stops a second retry, and in a 32-bit process there is
                // no activator, so the exception is rethrown.
                if (recreateInstance && this.activator != null)
                {
                    this.dll = this.activator.CreateInstance<VallaliaMenueDll>();
                    return this.GetLizenznehmer(laufwerk, maxCount, false);
                }

                throw;
            }
        }

        private String[] GetLizenznehmerExtern(String fileName, Boolean recreateInstance)
        {
            // The file is read before the try, so I/O errors propagate directly and are never
            // retried; the library receives the file's bytes, not its path.
            var licData = File.ReadAllBytes(fileName);
            try
            {
                var anzahlLizenznehmer = this.dll.GetAnzahlLizenznehmerExtern(licData);
                var result = new List<String>(anzahlLizenznehmer);

                for (var nr = 1; nr <= anzahlLizenznehmer; nr++)
                {
                    result.Add(this.dll.GetLizenzNehmerExtern(licData, (Int16)nr));
                }

                return result.ToArray();
            }
            catch (RemotingException)
            {
                if (recreateInstance && this.activator != null)
                {
                    this.dll = this.activator.CreateInstance<VallaliaMenueDll>();
                    return this.GetLizenznehmerExtern(fileName, false);
                }

                throw;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(Boolean disposing)
        {
            try
            {
                // Managed objects are released only on explicit Dispose; the library object goes
                // before the activator that created it.
                if (disposing)
                {
                    if (this.dll != null)
                    {
                        this.dll.Dispose();
                        this.dll = null;
                    }

                    if (this.activator != null)
                    {
                        this.activator.Dispose();
                        this.activator = null;
                    }
                }
            }
            finally
            {
                if (disposing)
                {
                    // The disposed flag keeps repeated Dispose calls from exiting the lock more
                    // than once.
                    if (!this.disposed)
                    {
                        this.disposed = true;
                        Monitor.Exit(SyncRoot);
                    }
                }
                else
                {
                    // The finalizer thread cannot exit a lock owned by another thread, so here the
                    // lock stays held and only this error is traced.
                    Trace.TraceError("{0} wurde nicht disposed, hmdmenue.dll steht nur noch für den Thread {1} zur Verfügung!", typeof(VallaliaMenueWrapper).Name, this.threadId);
                }
            }
        }
    }
}
