using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Vallalia.Data;
using Vallalia.Security;
using Vallalia.Common.Properties;
using Vallalia.Utility;
using Microsoft.Win32;

namespace Vallalia.Common
{
    public static class VallaliaLizenz
    {
        private const string aspKeyName = @"Software\vallalia\ASP";
        private const string relativeLicFileName = @"winhmd\winhmd.lic";
        private const string relativeMacFileName = @"winhmd\hmdmac.dat";

        #region P/Inv

        private static class SafeNativeMethods
        {
            private const string libName = "hmdmenue.dll";

            [DllImport(libName, EntryPoint = "GetAnzLizenznehmer")]
            internal static extern int GetAnzLizenznehmer(string lw);

            [DllImport(libName, EntryPoint = "GetLizenznehmer")]
            internal static extern int GetLizenznehmer(string lw, short n, [MarshalAs(UnmanagedType.LPStr)] StringBuilder retstr);

            [DllImport(libName, EntryPoint = "GetAnzLizenznehmerExtern")]
            internal static extern int GetAnzLizenznehmerExtern([MarshalAs(UnmanagedType.LPArray)] Byte[] data, int dataLength);

            [DllImport(libName, EntryPoint = "GetLizenznehmerExtern")]
            internal static extern int GetLizenznehmerExtern([MarshalAs(UnmanagedType.LPArray)] Byte[] data, int dataLength, short index, [MarshalAs(UnmanagedType.LPStr)] StringBuilder retstr);

            [DllImport(libName, EntryPoint = "CheckExistanceLong")]
            internal static extern int CheckExistanceLong(string lw, int ProgrammNr, int UnterprogrammNr);

            [DllImport(libName, EntryPoint = "CheckLizenz")]
            internal static extern Int16 CheckLizenz(string lw, int programmNr, int unterprogrammNr);

            [DllImport(libName, EntryPoint = "CheckPflege")]
            internal static extern Int16 CheckPflege([MarshalAs(UnmanagedType.LPStr)] string laufwerk, int programmNr, int unterprogrammNr);

            [DllImport(libName, EntryPoint = "GetKundennummer")]
            internal static extern int GetKundennummer(string AppLw, StringBuilder retStr);

            [DllImport(libName, EntryPoint = "GetLizenzArtFromLizenzfile")]
            internal static extern short GetLizenzArtFromLizenzfile(string File);

            [DllImport(libName, EntryPoint = "GetMandantenNummerForLizenz")]
            internal static extern Int32 GetMandantenNummerForLizenz();

            [DllImport(libName, EntryPoint = "SetMandantenNummerForLizenz")]
            internal static extern void SetMandantenNummerForLizenz(int mdNummer);

            [DllImport(libName, EntryPoint = "ShowMacEx")]
            internal static extern Int16 ShowMacEx([MarshalAs(UnmanagedType.LPStr)] string pfad, int parentHWnd);

            [DllImport(libName, EntryPoint = "ShowCustLizenz")]
            internal static extern Int16 ShowCustLizenz([MarshalAs(UnmanagedType.LPStr)] string pfad, int parentHWnd);

            [DllImport(libName, EntryPoint = "CheckLizenzExternEx")]
            [return: MarshalAs(UnmanagedType.I2)]
            internal static extern Int16 CheckLizenzExternEx([MarshalAs(UnmanagedType.LPArray)] Byte[] data, int dataLength, int programmNr, int unterprogrammNr, [MarshalAs(UnmanagedType.Bool)] bool mustBeMandLic);
            
        }

        #endregion

        #region Lizenz Operations

        /// <summary>
        /// Prüft eine Lizenzdatei (eine Kundenlizenz, nicht jedoch Mandantenlizenzen).
        /// </summary>
        /// <param name="licence">Der Inhalt der Lizenzdatei.</param>
        /// <param name="key">Der Lizenzschlüssel.</param>
        /// <returns>Wenn die Lizenzdatei gültig ist und den Lizenzschlüssel akzeptiert, wird Ok zurückgegeben.</returns>
        public static VallaliaLizenzEnum CheckLizenzExtern(byte[] licence, VallaliaLizenzKey key)
        {
            if (licence == null) throw new ArgumentNullException("licence");

            try
            {
                VallaliaLizenzEnum result;
                lock (SyncRoot)
                {
                    // The final argument false means the data does not have to be a client
                    // licence. Any result that TranslateErrorCode maps to an exception is thrown,
                    // so a normal return carries only the codes it lets through.
                    result = (VallaliaLizenzEnum)SafeNativeMethods.CheckLizenzExternEx(licence, licence.Length, key.Programm, key.Unterprogramm, false);
                }

                VallaliaLicenseException exc = VallaliaLicenseException.TranslateErrorCode(result);
                if (exc != null) throw exc;
                else return result;
            }
            catch (VallaliaLicenseException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw VallaliaLicenseException.GetInteropException(exc);
            }
        }

        /// <summary>
        /// Listet die Kundennamen aus der angegebenen Datei.
        /// </summary>
        /// <param name="license">Der Inhalt der Kunden-Lizenzdatei.</param>
        /// <returns>Ein Array mit den Namen der Lizenznehmer.</returns>
        public static string[] GetLizenznehmerExtern(byte[] license)
        {
            if (license == null) throw new ArgumentNullException("license");

            lock (SyncRoot)
            {
                // The licence buffer and its length go to the native library for every call. The
                // native index starts at 1 and runs up to the count it reports, so a count of 0 or
                // less gives an empty array.
                int count = SafeNativeMethods.GetAnzLizenznehmerExtern(license, license.Length);

                try
                {
                    List<string> result = new List<string>();
                    for (short i = 1; i <= count; ++i)
                    {
                        System.Text.StringBuilder retStr = new System.Text.StringBuilder(1024);
                        int nLength = SafeNativeMethods.GetLizenznehmerExtern(license, license.Length, i, retStr);
                        // A length of 0 means the native call failed for this index, so the whole
                        // list is rejected rather than returned incomplete.
                        if (nLength == 0) throw new VallaliaLicenseException(VallaliaLizenzEnum.Other, String.Format("Lizenznehmer Nummer {0} konnte nicht ermittelt werden.", i));

                        // Only the returned length is taken from the 1024-character buffer.
                        result.Add(retStr.ToString(0, nLength));
                    }
                    return result.ToArray();
                }
                catch (VallaliaLicenseException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    throw VallaliaLicenseException.GetInteropException(exc);
                }
            }
        }

        /// <summary>
        /// Methode zum direkten Ermitteln der Anzahl zugelassener Arbeitsplätze aus einer
        /// Lizenzdatei.
        /// </summary>
        /// <param name="licenseFile">Die Lizenzdatei mit der zu prüfenden Lizenz.</param>
        /// <returns>
        /// Anzahl zugelassener Arbeitsplätze.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// Ein <see cref="System.ArgumentException" /> wird geworfen, 
        /// wenn der Dateiname nicht angegeben wurde.
        /// </exception>
        /// <exception cref="System.IO.FileNotFoundException">
        /// Ein <see cref="System.IO.FileNotFoundException" /> wird geworfen, 
        /// wenn die angegebene Datei nicht gefunden wird.
        /// </exception>
        /// <exception cref="VallaliaLicenseException">
        /// Eine <see cref="VallaliaLicenseException" /> wird geworfen, 
        /// wenn die Installation auf dem lokalen Rechner unvollständig ist oder die Lizenzdatei
        /// Schäden aufweist.
        /// </exception>
        public static int GetAnzahlArbeitsplaetze(string licenseFile)
        {
            if (String.IsNullOrEmpty(licenseFile))
                throw new ArgumentException(
                    "Keine Lizenzdatei angegeben.", "licenseFile");

            if (!File.Exists(licenseFile))
                throw new FileNotFoundException(
                    "Die Lizenzdatei wurde nicht gefunden.", licenseFile);

            byte[] data;
            try
            {
                // LicDecoder is disposed before the buffer is parsed, so the parsing below must
                // use only the returned bytes.
                using (LicDecoder lc = new LicDecoder())
                {
                    data = lc.LoadLicFile(licenseFile);
                }
            }
            catch (TypeInitializationException tie)
            {
                // The inner exception of a failed type initialiser carries the real cause, so it
                // is passed on in preference to the wrapper.
                if (tie.InnerException != null)
                    throw new VallaliaLicenseException(VallaliaLizenzEnum.UnknownError, 
                        tie.InnerException, tie.InnerException.Message);
                else throw new VallaliaLicenseException(VallaliaLizenzEnum.UnknownError, tie, tie.Message);
            }
            catch (COMException com)
            {
                // This COM error code is read as an incomplete local installation; every other COM
                // error keeps its own message.
                if (com.ErrorCode == -2147221164)
                    throw new VallaliaLicenseException(VallaliaLizenzEnum.UnknownError,
                     "Die lokale Installation ist unvollständig.");
                     
                throw new VallaliaLicenseException(VallaliaLizenzEnum.UnknownError, com, com.Message);
            }

            try
            {
                // Offsets 5 and 7 hold the file version and the licence type as little-endian
                // 16-bit values; a buffer shorter than that throws ArgumentOutOfRangeException,
                // which the catch below turns into "Die Lizenzdatei ist defekt."
                int fileVersion = BitConverter.ToInt16(data, 5);

                switch (fileVersion)
                {
                    case 1:
                    case 2: break;
                    default: throw new VallaliaLicenseException(VallaliaLizenzEnum.KeineLizenzdatei, "Unbekannte Lizenzdatei.");
                }

                int lizenzart = BitConverter.ToInt16(data, 7);
                switch (lizenzart)
                {
                    case 1: // Einzellizenz
                    case 2: // Netzwerk-Lizenz
                    case 4: // Pa-Lizenz
                        break;

                    // A client licence (type 3) has no seat count. It raises
                    // NotSupportedException, which passes through both catch blocks below
                    // unchanged and is not wrapped.
                    case 3: throw new NotSupportedException("In einer Mandantenlizenz gibt es keine Anzahl Arbeitsplätze.");

                    default:
                        throw new VallaliaLicenseException(VallaliaLizenzEnum.KeineLizenzdatei, "Unbekannte Lizenzart.");
                }

                short anzLn = BitConverter.ToInt16(data, 25);
                if (anzLn < 1)
                {
                    throw new VallaliaLicenseException(VallaliaLizenzEnum.KeineLizenzInLizenzdatei, "Keine Lizenznehmer in der Lizenzdatei.");
                }
                // The licensee list starts at offset 27, directly after its 16-bit count at offset
                // 25. Each entry is a 16-bit length followed by that many bytes, so pos moves by
                // length + 2; with two entries of 10 and 6 bytes, pos goes 27 → 39 → 47.
                int pos = 27;
                for (int ln = 0; ln < anzLn; ++ln)
                {
                    int lnLen = BitConverter.ToInt16(data, pos);
                    if (lnLen < 1)
                    {
                        throw new VallaliaLicenseException(VallaliaLizenzEnum.KeineLizenzdatei, "Ungültiger Lizenznehmer in der Lizenzdatei.");
                    }

                    // An entry length below 1 is rejected above, so pos always moves forward and
                    // can never repeat the same position.
                    pos += lnLen + 2;
                }

                int anzahl = 0;
                // anzLn is reused here for the count of main entries, which follows the last
                // licensee directly; it is no longer a count of licensees.
                anzLn = BitConverter.ToInt16(data, pos);
                pos += 2;
                for (int hl = 0; hl < anzLn; ++hl)
                {
                    // The seat count is the Int32 four bytes into each entry. The result is the
                    // largest count found across all main and sub entries, not their sum: entries
                    // of 5 and 3 seats yield 5.
                    int n = BitConverter.ToInt32(data, pos + 4);
                    if (n > anzahl) anzahl = n;
                    // Main entries are 32 bytes long in file version 2 and 28 bytes in version 1,
                    // and a 16-bit sub-entry count follows each one. Changing this stride makes
                    // every later read wrong without raising an error.
                    pos += fileVersion == 2 ? 32 : 28;

                    int anzHl = BitConverter.ToInt16(data, pos);
                    pos += 2;

                    for (int hli = 0; hli < anzHl; ++hli)
                    {
                        n = BitConverter.ToInt32(data, pos + 4);
                        if (n > anzahl) anzahl = n;
                        // Sub entries are 28 bytes long in both file versions.
                        pos += 28;
                    }
                }

                // If there are no main entries, the result is 0; no exception is raised in that
                // case.
                return anzahl;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new VallaliaLicenseException(VallaliaLizenzEnum.KeineLizenzdatei, "Die Lizenzdatei ist defekt.");
            }
            catch (VallaliaLicenseException)
            {
                throw;
            }
        }

        #endregion

        #region Lizenz Einstellungen Operations

        /// <summary>
        /// This is the same lock object the menu wrapper uses. Every call into hmdmenue.dll, and
        /// every temporary change of the client number, has to run under it, because the native
        /// library keeps the current client number as shared state.
        /// </summary>
        internal static object SyncRoot
        {
            get { return Vallalia.Interop.VallaliaMenueWrapper.SyncRoot; }
        }

        /// <summary>
        /// Occurs when the Mandantennummer used for the license route has changed.
        /// </summary>
        [CLSCompliant(false)]
        public static event EventHandler<MandantennummerChangedEventArgs> MandantennummerChanged;

        /// <summary>
        /// Information zur Lizenz des WinMenue auf das der aktuelle Anwender zugreifen darf. 
        /// <para/>
        /// Prüft, ob es sich um eine Standardlizenz (der vallalia-software ag) handelt.
        /// </summary>
        /// <returns>
        /// 	<c>True</c>, wenn es sich um eine vallalia Lizenz handelt.
        /// </returns>
        public static bool IstVallaliaLizenz()
        {
            return IstVallaliaLizenz(Vallalia.Config.Winmenue.ZentralesLaufwerk);
        }

        /// <summary>
        /// Prüft, ob es sich um eine Standardlizenz (der vallalia-software ag) handelt.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn es sich um eine vallalia Lizenz handelt.</returns>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="laufwerk"/> nicht angegeben.
        /// </exception>
        public static bool IstVallaliaLizenz(string laufwerk)
        {
            // In client mode this always returns false without asking the licensee list.
            // IstVallaliaKanzleiLizenz switches to client 0 first, to check the customer licence
            // instead.
            if (MandantModeActive) return false;

            string[] lizenzNehmerList = AlleLizenznehmer(laufwerk);
            foreach (string lizenzNehmer in lizenzNehmerList)
            {
                if (lizenzNehmer.Contains("vallalia-software ag")) return true;
            }
            return false;
        }

        /// <summary>
        /// Prüft, ob es sich um eine TH-Lizenz handelt.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn es sich um eine TH-Lizenz handelt.</returns>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="laufwerk"/> nicht angegeben.
        /// </exception>
        public static bool IstTHLizenz(string laufwerk)
        {
            string[] lizenzNehmerList = AlleLizenznehmer(laufwerk);
            foreach (string lizenzNehmer in lizenzNehmerList)
            {
                if (lizenzNehmer.Contains("Treuhand Hannover")) return true;
            }
            return false;
        }

        /// <summary>
        /// Ermittelt ob eine ETL-Lizenz vorliegt, also Einzellizenz.
        /// </summary>
        /// <returns><c>True</c>, wenn es sich um eine Einzellizenz handelt.</returns>
        public static bool IstETLLizenz()
        {
            return IstETLLizenz(Vallalia.Config.Winmenue.ZentralesLaufwerk);
        }

        /// <summary>
        /// Ermittelt ob eine ETL-Lizenz vorliegt, also Einzellizenz.
        /// </summary>
        /// <param name="appLw">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn es sich um eine Einzellizenz handelt.</returns>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="appLw"/> nicht angegeben.
        /// </exception>
        public static bool IstETLLizenz(string appLw)
        {
            // When a client number is set, the result is never a single-user licence; the licence
            // file on the drive is not read in that case.
            if (Mandantennummer != 0) return false;

            Lizenzarten lizenzArt = GetLizenzArt(appLw);
            return lizenzArt == Lizenzarten.ETL;
        }

        /// <summary>
        /// Gibt an, ob die Lizenz für ein bestimmtes Programm/Unterprogramm liegt.
        /// </summary>
        /// <param name="key">Der Lizenzschlüssel.</param>
        /// <returns><c>True</c>, wenn eine entsprechende Lizenz vorliegt.</returns>
        public static bool HasLizenz(VallaliaLizenzKey key)
        {
            return HasLizenz(key, Vallalia.Config.Winmenue.ZentralesLaufwerk);
        }

        /// <summary>
        /// Gibt an, ob die Lizenz für ein bestimmtes Programm/Unterprogramm liegt.
        /// </summary>
        /// <param name="key">Der Lizenzschlüssel.</param>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn eine entsprechende Lizenz vorliegt.</returns>
        public static bool HasLizenz(VallaliaLizenzKey key, string laufwerk)
        {
            if (key == null) throw new ArgumentNullException("key", "Lizenzschlüssel darf nicht null sein.");

            return HasLizenz(key.Programm, key.Unterprogramm, laufwerk);
        }
        /// <summary>
        /// Gibt an, ob die Lizenz für ein bestimmtes Programm/Unterprogramm liegt.
        /// </summary>
        /// <param name="programmNr">Die Programmnummer.</param>
        /// <param name="unterprogrammNr">Die Unterprogrammnummer.</param>
        /// <returns><c>True</c>, wenn eine entsprechende Lizenz vorliegt.</returns>
        public static bool HasLizenz(int programmNr, int unterprogrammNr)
        {
            return HasLizenz(programmNr, unterprogrammNr, Vallalia.Config.Winmenue.ZentralesLaufwerk);
        }
        /// <summary>
        /// Gibt an, ob die Lizenz für ein bestimmtes Programm/Unterprogramm liegt.
        /// </summary>
        /// <param name="programmNr">Die Programmnummer.</param>
        /// <param name="unterprogrammNr">Die Unterprogrammnummer.</param>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn eine entsprechende Lizenz vorliegt.</returns>
        public static bool HasLizenz(int programmNr, int unterprogrammNr, string laufwerk)
        {
            try
            {
                lock (SyncRoot)
                {
                    VallaliaLizenzEnum lizenz = (VallaliaLizenzEnum)SafeNativeMethods.CheckExistanceLong(
                        laufwerk, programmNr, unterprogrammNr);
                    VallaliaLicenseException exc = VallaliaLicenseException.TranslateErrorCode(lizenz);
                    if (exc != null) throw exc;
                    return (lizenz == VallaliaLizenzEnum.LizenzInOrdnung);
                }
            }
            catch (VallaliaLicenseException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw VallaliaLicenseException.GetInteropException(exc);
            }
        }

        /// <summary>
        /// Prüft, ob eine gültige Lizenz der gewünschten Art vorliegt.
        /// </summary>
        /// <param name="lizenzKey">Der Lizenzschlüssel.</param>
        /// <param name="wmDrive">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn eine gültige Lizenz vorliegt.</returns>
        public static bool LizenzOk(VallaliaLizenzKey lizenzKey, string wmDrive)
        {
            return CheckLizenz(lizenzKey, wmDrive) == VallaliaLizenzEnum.LizenzInOrdnung;
        }

        /// <summary>
        /// Prüft, ob eine gültige Lizenz der gewünschten Art vorliegt.
        /// </summary>
        /// <param name="key">Der Lizenzschlüssel.</param>
        /// <returns><c>True</c>, wenn eine gültige Lizenz vorliegt.</returns>
        public static VallaliaLizenzEnum CheckLizenz(VallaliaLizenzKey key)
        {
            if (key == null) throw new ArgumentNullException("key", "Lizenzschlüssel darf nicht null sein.");

            return CheckLizenz(key, Vallalia.Config.Winmenue.ZentralesLaufwerk);
        }
        /// <summary>
        /// Prüft, ob eine gültige Lizenz der gewünschten Art vorliegt.
        /// </summary>
        /// <param name="key">Der Lizenzschlüssel.</param>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn eine gültige Lizenz vorliegt.</returns>
        public static VallaliaLizenzEnum CheckLizenz(VallaliaLizenzKey key, string laufwerk)
        {
            if (key == null) throw new ArgumentNullException("key", "Lizenzschlüssel darf nicht null sein.");

            return CheckLizenz(key.Programm, key.Unterprogramm, laufwerk);
        }
        /// <summary>
        /// Prüft, ob eine gültige Lizenz der gewünschten Art vorliegt.
        /// </summary>
        /// <param name="programmNr">Programmnummer.</param>
        /// <param name="unterprogrammNr">Unterprogrammnummer.</param>
        /// <returns><c>True</c>, wenn eine gültige Lizenz vorliegt.</returns>
        public static VallaliaLizenzEnum CheckLizenz(
            int programmNr, int unterprogrammNr)
        {
            return CheckLizenz(programmNr, unterprogrammNr,
                Vallalia.Config.Winmenue.ZentralesLaufwerk);
        }
        /// <summary>
        /// Prüft, ob eine gültige Lizenz der gewünschten Art vorliegt.
        /// </summary>
        /// <param name="programmNr">Programmnummer.</param>
        /// <param name="unterprogrammNr">Unterprogrammnummer.</param>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn eine gültige Lizenz vorliegt.</returns>
        public static VallaliaLizenzEnum CheckLizenz(
            int programmNr, int unterprogrammNr, string laufwerk)
        {
            try
            {
                VallaliaLizenzEnum result;
                lock (SyncRoot)
                {
                    result = (VallaliaLizenzEnum)SafeNativeMethods.CheckLizenz(
                    laufwerk, programmNr, unterprogrammNr);
                }

                VallaliaLicenseException exc = VallaliaLicenseException.TranslateErrorCode(result);
                if (exc != null) throw exc;
                else return result;
            }
            catch (VallaliaLicenseException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw VallaliaLicenseException.GetInteropException(exc);
            }
        }

        /// <summary>
        /// Prüft, ob eine gültige Lizenz der gewünschten Art vorliegt und zeigt bei 
        /// ungültiger Lizenz eine Meldung an.
        /// </summary>
        /// <param name="owner">
        /// Objekt das Besitzer eines anzuzeigenden Dialoges sein soll.
        /// </param>
        /// <param name="key">Der anzufragende Lizenzschlüssel.</param>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn eine gültige Lizenz vorliegt.</returns>
        public static bool CheckLizenzDialog(System.Windows.Forms.IWin32Window owner,
            VallaliaLizenzKey key, string laufwerk)
        {
            if (key == null) throw new ArgumentNullException("key", 
                "Lizenzschlüssel darf nicht null sein.");
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Laufwerk darf nicht null oder leer sein.",
                    "laufwerk");

            VallaliaLizenzEnum lizenzArt;
            VallaliaLicenseException lizEx = null;
            
            try
            {
                lizenzArt = CheckLizenz(key, laufwerk);
            }
            catch (VallaliaLicenseException ex)
            {
                lizEx = ex;
                // A licence exception is not passed on; it is shown in the dialog with the status
                // Other, and the method returns false.
                lizenzArt = VallaliaLizenzEnum.Other;
            }

            if (lizenzArt != VallaliaLizenzEnum.LizenzInOrdnung || lizEx != null)
            {
                using (LizenzMessageForm lizenzForm = new LizenzMessageForm(
                    laufwerk, key, lizenzArt, lizEx, false))
                {
                    // Without an owner, the dialog gets its own taskbar entry and is centred on
                    // the screen so it stays visible.
                    if (owner == null)
                    {
                        lizenzForm.ShowInTaskbar = true;
                        lizenzForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                    }
                    lizenzForm.ShowDialog(owner);
                }
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Liefert die Kundennummer.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns>Die Kundennummer.</returns>
        public static Guid Kundennummer(string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Installationslaufwerk angegeben.");
       
            try
            {
                StringBuilder outStr = new StringBuilder(256);

                lock (SyncRoot)
                {
                    if (SafeNativeMethods.GetKundennummer(laufwerk, outStr) > 0)
                    {
                        // The native library writes the customer number as text; new Guid throws
                        // FormatException on anything that cannot be parsed, and the outer catch
                        // wraps that as an interop exception.
                        Guid kundennummer = new Guid(outStr.ToString());
                        return kundennummer;
                    }
                    else
                        throw new VallaliaLicenseException(VallaliaLizenzEnum.Other,
                            "Kundennummer konnte nicht ermittelt werden.");
                }
            }
            catch (VallaliaLicenseException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw VallaliaLicenseException.GetInteropException(exc);
            }
        }

        /// <summary>
        /// Ermittelt eine Liste der zugelassenen Lizenznehmer.
        /// </summary>
        /// <returns>Eine Liste der zugelassenen Lizenznehmer oder ein leeres Array.</returns>
        public static string[] AlleLizenznehmer()
        {
            return AlleLizenznehmer((short)0);
        }
        /// <summary>
        /// Ermittelt eine Liste der zugelassenen Lizenznehmer.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns>Eine Liste der zugelassenen Lizenznehmer oder ein leeres Array.</returns>
        public static string[] AlleLizenznehmer(string laufwerk)
        {
            return AlleLizenznehmer(laufwerk, (short)0);
        }
        /// <summary>
        /// Ermittelt eine Liste der zugelassenen Lizenznehmer.
        /// </summary>
        /// <param name="maxCount">Maximale Anzahl der zurückzugebenden Lizenznehmer 
        /// oder 0 für alle.</param>
        /// <returns>Eine Liste der zugelassenen Lizenznehmer oder ein leeres Array.</returns>
        public static string[] AlleLizenznehmer(short maxCount)
        {
            return AlleLizenznehmer(Vallalia.Config.Winmenue.ZentralesLaufwerk, maxCount);
        }
        /// <summary>
        /// Ermittelt eine Liste der zugelassenen Lizenznehmer.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <param name="maxCount">Maximale Anzahl der zurückzugebenden Lizenznehmer 
        /// oder 0 für alle.</param>
        /// <returns>Eine Liste der zugelassenen Lizenznehmer oder ein leeres Array.</returns>
        public static string[] AlleLizenznehmer(string laufwerk, short maxCount)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException(
                    "Kein Installationslaufwerk angegeben.", "laufwerk");

            lock (SyncRoot)
            {
                // AnzahlLizenznehmer throws if the count is 0 or less, so on success the loop
                // always runs at least once.
                int count = AnzahlLizenznehmer(laufwerk);

                // maxCount 0 (or a value of count or more) returns every licensee; 2 with five
                // licensees returns the first two.
                if (maxCount > 0 && maxCount < count) count = maxCount;

                try
                {
                    List<string> result = new List<string>();
                    for (short i = 1; i <= count; ++i)
                    {
                        System.Text.StringBuilder retStr = new System.Text.StringBuilder(1024);
                        int nLength = SafeNativeMethods.GetLizenznehmer(laufwerk, i, retStr);
                        if (nLength == 0) 
                            throw new VallaliaLicenseException(VallaliaLizenzEnum.Other,
                            String.Format("Lizenznehmer Nummer {0} konnte nicht ermittelt werden.", i));

                        result.Add(retStr.ToString(0, nLength));
                    }
                    return result.ToArray();
                }
                catch (VallaliaLicenseException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    throw VallaliaLicenseException.GetInteropException(exc);
                }
            }
        }

        /// <summary>
        /// Gibt den Namen des Lizenznehmers mit dem angegebenen Index zurück.
        /// </summary>
        /// <param name="index">Index, muss größer 0 sein.</param>
        /// <returns>Name des Lizenznehmers.</returns>
        public static string Lizenznehmer(short index)
        {
            return Lizenznehmer(Vallalia.Config.Winmenue.ZentralesLaufwerk, index);
        }

        /// <summary>
        /// Gibt den Namen des Lizenznehmers mit dem angegebenen Index zurück.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <param name="index">Index, muss größer 0 sein.</param>
        /// <returns>Name des Lizenznehmers.</returns>
        public static string Lizenznehmer(string laufwerk, short index)
        {
            if (index <= 0)
                throw new ArgumentOutOfRangeException("index",
                    "Index muss größer, als 0 sein.");

            lock (SyncRoot)
            {
                // The count is read inside the same lock as the name lookup, so the range check
                // and the lookup see the same state of the native library.
                int count = AnzahlLizenznehmer(laufwerk);

                if (index > count)
                    throw new ArgumentOutOfRangeException("index",
                        String.Format("Index muss kleiner oder gleich Anzahl Lizenznehmer ({0}) sein.",
                        count));

                try
                {
                    StringBuilder retStr = new StringBuilder(1024);
                    int nLength = SafeNativeMethods.GetLizenznehmer(laufwerk, index, retStr);
                    if (nLength < 1)
                        throw new VallaliaLicenseException(VallaliaLizenzEnum.Other,
                            String.Format(
                            "Lizenznehmer Nummer {0} konnte nicht ermittelt werden.",
                            index));

                    return retStr.ToString(0, nLength);
                }
                catch (VallaliaLicenseException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    throw VallaliaLicenseException.GetInteropException(exc);
                }
            }
        }

        /// <summary>
        /// Liefert die Anzahl der Lizenznehmer der WinMenue-Lizenz.
        /// </summary>
        /// <returns>Die Anzahl der Kunden.</returns>
        public static int AnzahlLizenznehmer()
        {
            return AnzahlLizenznehmer(Vallalia.Config.Winmenue.ZentralesLaufwerk);
        }

        /// <summary>
        /// Liefert die Anzahl der Lizenznehmer der WinMenue-Lizenz.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns>Die Anzahl der Kunden.</returns>
        public static int AnzahlLizenznehmer(string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Installationslaufwerk angegeben.");
            
            try
            {
                int result = 0;
                lock (SyncRoot)
                {
                    result = SafeNativeMethods.GetAnzLizenznehmer(laufwerk);
                }
                // A count of 0 is treated as a failure here rather than as "no licensees".
                if (result > 0) return result;
                else
                    throw new VallaliaLicenseException(VallaliaLizenzEnum.Other,
                        "Anzahl der Lizenznehmer konnte nicht ermittelt werden.");
            }
            catch (VallaliaLicenseException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw VallaliaLicenseException.GetInteropException(exc);
            }
        }

        #endregion

        #region Mandantenlizenz

        /// <summary>Mandantennummer der aktuellen Lizenz.</summary>
        [CLSCompliant(false)]
        public static uint Mandantennummer   
        {
            get
            {
                lock (SyncRoot)
                {
                    try
                    {
                        // The native value is an int, and the cast to uint keeps its bits
                        // unchanged; a missing export is reported as its own interop exception,
                        // separate from other failures.
                        return (uint)SafeNativeMethods.GetMandantenNummerForLizenz();
                    }
                    catch (EntryPointNotFoundException)
                    {
                        throw VallaliaLicenseException.GetInteropException();
                    }
                    catch (Exception exc)
                    {
                        throw VallaliaLicenseException.GetInteropException(exc);
                    }
                }
            }
            set
            {
                SetMandantennummer(value, true);
            }
        }

        /// <summary>
        /// With temporary set, only the native library is switched: the ASP client number is not
        /// stored and no MandantennummerChanged event fires. The Kanzlei methods use this to switch
        /// briefly to client 0 and back. Values above int.MaxValue are rejected because they are
        /// passed on as int.
        /// </summary>
        private static void SetMandantennummer(uint value, bool temporary)
        {
            if (value > int.MaxValue) 
                throw new ArgumentOutOfRangeException("Mandantennummer",
                    string.Format("Mandantennummer kann nicht größer als {0} sein.",
                        int.MaxValue));

            lock (SyncRoot)
            {
                try
                {
                    // Reading Mandantennummer enters SyncRoot again. That nested entry is allowed
                    // because Monitor locks are re-entrant on the same thread.
                    uint oldValue = Mandantennummer;

                    if (value != oldValue)
                    {
                        // Ist die Lizenz bereits am Win32-Code angemeldet?
                        if (value != 0)
                        {
                            // A client number other than 0 is accepted only if this process has
                            // loaded that client's licence or the registry already holds it as a
                            // binary value. This stops the native library from being switched to a
                            // client that has no licence data.
                            if (!licensedMandanten.Contains(value) && !IsMandantInRegistry(value))
                                throw new InvalidOperationException(
                                    string.Format("Die Lizenz des Mandanten {0} wurde nicht eingelesen.", 
                                    value));

                            // Win32-Code bekommt die Mandantennummer.                
                            SafeNativeMethods.SetMandantenNummerForLizenz((int)value);
                        }
                        else SafeNativeMethods.SetMandantenNummerForLizenz(0);

                        if (!temporary)
                        {
                            // Mandantennummer für ASP merken.
                            Vallalia.Interop.VallaliaMenueWrapper.ASPMandantNummer = (int)value;

                            // The event fires inside the lock, so handlers run while SyncRoot is
                            // held and should not wait on another thread that needs licence calls.
                            OnMandantennummerChanged(new MandantennummerChangedEventArgs(
                                oldValue, value));
                        }

                        Trace.TraceInformation("ASP Mandantennummer für Lizenz: {0}", value);
                    }
                }
                catch (EntryPointNotFoundException)
                {
                    throw VallaliaLicenseException.GetInteropException();
                }
                catch (VallaliaLicenseException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    throw VallaliaLicenseException.GetInteropException(exc);
                }
            }
        }

        /// <summary>
        /// Überläd die aktuell genutzte Lizenz mit der eines Mandanten. <seealso cref="LoginMandant(Vallalia.Data.VallaliaDbConnection, uint, bool)"/>
        /// </summary>
        /// <param name="wmDrive">Das Installationslaufwerk.</param>
        /// <param name="mandantennummer">Die Nummer des zu ladenden Mandanten.</param>
        /// <param name="activate"><c>True</c>, wenn die Lizenz des Mandanten als die aktuell verwendete gesetzt werden soll.</param>
        [CLSCompliant(false)]
        public static void LoginMandant(string wmDrive, uint mandantennummer, bool activate)
        {
            if (mandantennummer == 0) 
                throw new ArgumentException("Mandantennummer darf nicht 0 sein.");

            if (licensedMandanten.Contains(mandantennummer)) return; // schon geladen

            try
            {
                using (VallaliaDbConnection org = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Org, true))
                {
                    LoginMandant(org, mandantennummer, activate);
                }
            }
            catch (VallaliaLicenseException)
            {
                throw;
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (InvalidOperationException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw new VallaliaLicenseException(VallaliaLizenzEnum.UnknownError, exc,
                    string.Format(
                    "Die ASP-Lizenz des Mandanten Nummer {0} konnte nicht eingelesen werden.", mandantennummer));
            }
        }

        /// <summary>
        /// Überläd die aktuell genutzte Lizenz mit der eines Mandanten. <seealso cref="LoginMandant(string, uint, bool)"/>
        /// </summary>
        /// <param name="org">Connection auf die Orga-Datenbank.</param>
        /// <param name="mandantennummer">Die Nummer des zu ladenden Mandanten.</param>
        /// <param name="activate"><c>True</c>, wenn die Lizenz des Mandanten als die aktuell verwendete gesetzt werden soll.</param>
        [CLSCompliant(false)]
        public static void LoginMandant(VallaliaDbConnection org, uint mandantennummer, bool activate)
        {
            if (mandantennummer == 0)
                throw new ArgumentException("Mandantennummer darf nicht 0 sein.");

            // A client whose licence is already loaded returns at once, even when activate is
            // true, so it is not made the current client. The same early return occurs before the
            // connection is opened in the overload that takes a drive.
            if (licensedMandanten.Contains(mandantennummer)) return; // schon geladen

            if (org == null) throw new ArgumentNullException("org");

            // This is called before the database is read, so it runs again on every load that has
            // not returned early.
            AspMandantAuthenticator.Register();

            byte[] mandantenlizenz;

            try
            {
                // Lizenzdaten aus Orga-Datenbank holen.
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(org,
                    "SELECT LizenzKennung, Lizenz FROM Mandanten WHERE Mandantennummer = @Nr",
                    mandantennummer))
                {
                    if (reader.Read())
                    {
                        // Column 0 (LizenzKennung) equal to 0 means no ASP licence is assigned to
                        // the client. A missing row throws ArgumentException instead, which the
                        // callers pass through unchanged.
                        int lizenzart = VallaliaSQLValues.GetInt(reader, 0);
                        if (lizenzart == 0) throw new VallaliaLicenseException(VallaliaLizenzEnum.KeineLizenz,
                            string.Format("Dem Mandanten Nummer {0} wurde keine ASP-Lizenz zugeordnet.",
                            mandantennummer));

                        mandantenlizenz = (byte[])reader[1];
                    }
                    else throw new ArgumentException(
                        string.Format("Mandant Nummer {0} nicht gefunden.", mandantennummer));
                }
            }
            catch (VallaliaLicenseException)
            {
                throw;
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw new VallaliaLicenseException(VallaliaLizenzEnum.UnknownError, exc,
                    string.Format(
                    "Die ASP-Lizenz des Mandanten Nummer {0} konnte nicht eingelesen werden.", mandantennummer));
            }

            // Lizenzdaten in Registry einlesen.
            try
            {
                // The licence bytes go under HKCU\Software\vallalia\ASP\<client number>\Lizenz.
                // IsMandantInRegistry checks for this same path and value kind, so the two must
                // change together.
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(aspKeyName + @"\" + mandantennummer.ToString()))
                {
                    rk.SetValue("Lizenz", mandantenlizenz, RegistryValueKind.Binary);
                }

                // The client counts as loaded only after the registry write has succeeded.
                // licensedMandanten is changed here outside SyncRoot, while the readers take the
                // lock.
                licensedMandanten.Add(mandantennummer);
            }
            catch (Exception exc)
            {
                throw new VallaliaLicenseException(VallaliaLizenzEnum.UnknownError, exc,
                    "Lizenzdaten konnten nicht gespeichert werden.");
            }

            // Activation happens last, after the data is in the registry, because
            // SetMandantennummer rejects clients it cannot find in either place.
            if (activate) SetMandantennummer(mandantennummer, false);
        }

        /// <summary>
        /// Abfrage, ob eine Lizenz des Mandanten geladen ist.
        /// </summary>
        /// <param name="mandantennummer">Die Mandantennummer.</param>
        /// <returns><c>True</c>, wenn die Lizenz des Mandanten geladen ist.</returns>
        [CLSCompliant(false)]
        public static bool IsMandantLoggedIn(uint mandantennummer)
        {
            lock (SyncRoot)
            {
                return licensedMandanten.Contains(mandantennummer);
            }
        }

        /// <summary>
        /// Abfrage, ob eine Lizenz für einen Mandanten geladen ist.
        /// </summary>
        /// <param name="mandantennummer">Die Mandantennummer.</param>
        /// <param name="includeForeignLogins"><c>True</c>, wenn die Registry geprüft werden
        /// soll. Dies ist der Fall, wenn die Prüfung auf dem Client des AppServers
        /// ausgeführt wird.</param>
        /// <returns><c>True</c>, wenn eine Lizenz des Mandanten geladen ist.</returns>
        [CLSCompliant(false)]
        public static bool IsMandantLoggedIn(uint mandantennummer, bool includeForeignLogins)
        {
            lock (SyncRoot)
            {
                return licensedMandanten.Contains(mandantennummer) ||
                    (includeForeignLogins && IsMandantInRegistry(mandantennummer));
            }
        }

        private static void OnMandantennummerChanged(MandantennummerChangedEventArgs e)
        {
            // The sender is null because the event is static.
            if (MandantennummerChanged != null) MandantennummerChanged(null, e);
        }

        /// <summary>
        /// This list holds only the clients whose licence this process has loaded itself; licences
        /// written to the registry by other processes are found through IsMandantInRegistry.
        /// </summary>
        private static readonly List<uint> licensedMandanten = new List<uint>();

        private static bool IsMandantInRegistry(uint mandantennummer)
        {
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(aspKeyName + @"\" + mandantennummer.ToString()))
            {
                // A key with no Lizenz value makes GetValueKind throw IOException, so this check
                // returns false only when the whole client key is missing.
                return rk != null && rk.GetValueKind("Lizenz") == RegistryValueKind.Binary;
            }
        }

        /// <summary>
        /// Prüft, ob es sich um eine Standardlizenz (der vallalia-software ag) handelt mit
        /// einem Nutzungsrecht außerhalb des Mandantenbetriebes.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn es sich um eine vallalia Lizenz handelt.</returns>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="laufwerk"/> nicht angegeben.
        /// </exception>
        public static bool IstVallaliaKanzleiLizenz(string laufwerk)
        {
            lock (SyncRoot)
            {
                uint origMandant = Mandantennummer;
                try
                {
                    // This is the pattern shared by every Kanzlei method: switch to client 0 so
                    // the native library checks the customer's own licence, then restore the
                    // previous client in finally, even when the check throws. The lock keeps other
                    // threads from seeing client 0 in between. The restore is temporary as well,
                    // so no event fires for either switch.
                    if (origMandant != 0) SetMandantennummer(0, true);

                    return IstVallaliaLizenz(laufwerk);
                }
                finally
                {
                    if (origMandant != 0) SetMandantennummer(origMandant, true);
                }
            }
        }

        /// <summary>
        /// Prüft, ob es sich um eine TH-Lizenz handelt mit
        /// einem Nutzungsrecht außerhalb des Mandantenbetriebes.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn es sich um eine TH-Lizenz handelt.</returns>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="laufwerk"/> nicht angegeben.
        /// </exception>
        public static bool IstTHKanzleiLizenz(string laufwerk)
        {
            lock (SyncRoot)
            {
                uint origMandant = Mandantennummer;
                try
                {
                    if (origMandant != 0) SetMandantennummer(0, true);

                    return IstTHLizenz(laufwerk);
                }
                finally
                {
                    if (origMandant != 0) SetMandantennummer(origMandant, true);
                }
            }
        }

        /// <summary>
        /// Prüft, ob es sich um eine Solbelor Lizenz handelt mit
        /// einem Nutzungsrecht außerhalb des Mandantenbetriebes.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn es sich um eine Solbelor Lizenz handelt.</returns>
        public static bool IsSolbelorKanzleiLizenz(string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Installationslaufwerk angegeben.");

            // The customer number is read in Kanzlei mode, with client 0, and compared with a
            // fixed GUID.
            return KanzleiGuid(laufwerk) == SolbelorGuid;

        }

        private static Guid SolbelorGuid = new Guid("{50e72b65-514a-420b-adfd-fe982daabdd0}");

        private static Guid TellatroGuid = new Guid("{9006E94B-5C57-44AC-8B9C-F7C3462FD34E}");

        /// <summary>
        /// Prüft, ob es sich um eine tellatro365-Lizenz handelt mit
        /// einem Nutzungsrecht außerhalb des Mandantenbetriebes.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn es sich um eine tellatro365-Lizenz handelt.</returns>
        public static bool IsTellatroKanzleiLizenz(string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Installationslaufwerk angegeben.");

            return KanzleiGuid(laufwerk) == TellatroGuid;
        }

        /// <summary>
        /// Gibt an, ob die Lizenz für ein bestimmtes Programm/Unterprogramm liegt mit
        /// einem Nutzungsrecht außerhalb des Mandantenbetriebes.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <param name="lizenzKey">Der Lizenzschlüssel.</param>
        /// <returns><c>True</c>, wenn eine entsprechende Lizenz vorliegt.</returns>
        public static bool HasKanzleiLizenz(string laufwerk, VallaliaLizenzKey lizenzKey)
        {
            lock (SyncRoot)
            {
                uint origMandant = Mandantennummer;
                try
                {
                    if (origMandant != 0) SetMandantennummer(0, true);

                    return HasLizenz(lizenzKey, laufwerk);
                }
                finally
                {
                    if (origMandant != 0) SetMandantennummer(origMandant, true);
                }
            }
        }

        /// <summary>
        /// Prüft, ob eine gültige Lizenz der gewünschten Art vorliegt mit
        /// einem Nutzungsrecht außerhalb des Mandantenbetriebes.
        /// </summary>
        /// <param name="wmDrive">Das Installationslaufwerk.</param>
        /// <param name="lizenzKey">Der Lizenzschlüssel.</param>
        /// <returns><c>True</c>, wenn eine gültige Lizenz vorliegt.</returns>
        public static bool KanzleiLizenzOk(string wmDrive, VallaliaLizenzKey lizenzKey)
        {
            lock (SyncRoot)
            {
                uint origMandant = Mandantennummer;
                try
                {
                    if (origMandant != 0) SetMandantennummer(0, true);

                    return CheckLizenz(lizenzKey, wmDrive) == VallaliaLizenzEnum.LizenzInOrdnung;
                }
                finally
                {
                    if (origMandant != 0) SetMandantennummer(origMandant, true);
                }
            }
        }

        /// <summary>
        /// Prüft, ob eine gültige Lizenz der gewünschten Art vorliegt und zeigt bei 
        /// ungültiger Lizenz eine Meldung an mit
        /// einem Nutzungsrecht außerhalb des Mandantenbetriebes.
        /// </summary>
        /// <param name="owner">
        /// Objekt das Besitzer eines anzuzeigenden Dialoges sein soll.
        /// </param>
        /// <param name="wmDrive">Das Installationslaufwerk.</param>
        /// <param name="lizenzKey">Der anzufragende Lizenzschlüssel.</param>
        /// <returns><c>True</c>, wenn eine gültige Lizenz vorliegt.</returns>
        public static bool CheckKanzleiLizenzDialog(
            System.Windows.Forms.IWin32Window owner, string wmDrive, VallaliaLizenzKey lizenzKey)
        {
            lock (SyncRoot)
            {
                uint origMandant = Mandantennummer;
                try
                {
                    if (origMandant != 0) SetMandantennummer(0, true);

                    return CheckLizenzDialog(owner, lizenzKey, wmDrive);
                }
                finally
                {
                    if (origMandant != 0) SetMandantennummer(origMandant, true);
                }
            }
        }

        /// <summary>
        /// Liefert die Kundennummer mit einem Nutzungsrecht außerhalb des Mandantenbetriebes.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns>Die Kundennummer.</returns>
        public static Guid KanzleiGuid(string laufwerk)
        {
            lock (SyncRoot)
            {
                uint origMandant = Mandantennummer;
                try
                {
                    if (origMandant != 0) SetMandantennummer(0, true);

                    return Kundennummer(laufwerk);
                }
                finally
                {
                    if (origMandant != 0) SetMandantennummer(origMandant, true);
                }
            }
        }

        /// <summary>
        /// Liefert die Kundennummer aus einer Lizenzdatei. Ignoriert die Mandantennummer.
        /// </summary>
        /// <param name="licFileName">Name der Lizenzdatei.</param>
        /// <returns>Die Kundennummer.</returns>
        public static Guid GetGuidFromLicFile(string licFileName)
        {
            if (String.IsNullOrEmpty(licFileName))
                throw new ArgumentException("Kein Dateiname angegeben.");

            if (!File.Exists(licFileName))
                throw new FileNotFoundException("Lizenzdatei nicht gefunden.", licFileName);

            // The file name takes the place of the installation drive in the native call. Unlike
            // KanzleiGuid, the client number is not switched to 0 here.
            return VallaliaLizenz.Kundennummer(licFileName);
        }

        /// <summary>
        /// Abfrage, ob ein Mandantenbetrieb aktiv ist, d.h. eine Mandantennummer ungleich 0
        /// eingestellt ist.
        /// </summary>
        public static bool MandantModeActive
        {
            get
            {
                return Mandantennummer != 0;
            }
        }

        /// <summary>
        /// Gibt an, ob eine Lizenz für den Mandantenbetrieb vorliegt.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns><c>True</c>, wenn die Lizenz für den Mandantenbetrieb vorliegt.</returns>
        public static bool GlobalMandPasswordCheckActive(string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Laufwerk angegeben.");

            lock (SyncRoot)
            {
                // With a client active, the check always passes; otherwise the maintenance status
                // of the GlobalMandPwCheck key decides.
                if (Mandantennummer != 0) return true;

                Int16 status = SafeNativeMethods.CheckPflege(laufwerk,
                   VallaliaLizenzKey.GlobalMandPwCheck.Programm,
                   VallaliaLizenzKey.GlobalMandPwCheck.Unterprogramm);

                return status == (short)Vallalia.Common.VallaliaLizenzEnum.LizenzInOrdnung;
            }
        }

        #endregion

        #region Lizenz Display Operations

        /// <summary>
        /// Zeigt eine Information zur Nutzung der Lizenz im gesamten aktuellen Pool.
        /// </summary>
        /// <param name="parent">Besitzer des zuöffnenden Dialoges.</param>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        public static void ShowLicenceUsageDialog(System.Windows.Forms.IWin32Window parent, string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");

            lock (SyncRoot)
            {
                // A null parent is passed as window handle 0. The handle is cut down to 32 bits
                // because the native signature takes an int.
                SafeNativeMethods.ShowMacEx(Path.Combine(laufwerk, relativeMacFileName),
                    parent == null ? 0 : parent.Handle.ToInt32());
            }
        }

        /// <summary>
        /// Zeigt den Inhalt der Kundenlizenzdatei.
        /// </summary>
        /// <param name="parent">Besitzer des zuöffnenden Dialoges.</param>
        public static void ShowLicenceContentsDialog(System.Windows.Forms.IWin32Window parent)
        {
            using (System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog())
            {
                // The filter only allows files named winhmd.lic, the same name that
                // relativeLicFileName uses under the winhmd folder.
                ofd.Filter = "Lizenzdateien|winhmd.lic";
                ofd.CheckFileExists = true;
                ofd.InitialDirectory = Path.Combine(Vallalia.Config.Winmenue.ZentralesLaufwerk, "winhmd");

                if (ofd.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
                    ShowLicenceContentsDialog(parent, ofd.FileName);
            }
        }

        /// <summary>
        /// Zeigt den Inhalt der angegebenen Kundenlizenzdatei.
        /// </summary>
        /// <param name="parent">Besitzer des zuöffnenden Dialoges.</param>
        /// <param name="licFileName">Lizenzdatei.</param>
        public static void ShowLicenceContentsDialog(System.Windows.Forms.IWin32Window parent, string licFileName)
        {
            if (String.IsNullOrEmpty(licFileName))
                throw new ArgumentException("Keine Lizenzdatei angegeben.", "licFileName");

            lock (SyncRoot)
            {
                SafeNativeMethods.ShowCustLizenz(licFileName,
                    parent == null ? 0 : parent.Handle.ToInt32());
            }
        }

        #endregion

        #region Pflegevertrag

        /// <summary>
        /// Prüft, ob ein Pflegevertrag vorliegt und zeigt die entsprechende Meldung an.
        /// </summary>
        /// <param name="parent">Besitzer eines ggf. anzuzeigenden Dialoges.</param>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <param name="lizenzKey">Der zu prüfende Lizenzschlüssel.</param>
        /// <returns><c>True</c>, wenn der Pflegevertrag gültig ist.</returns>
        public static bool CheckPflegeUI(System.Windows.Forms.IWin32Window parent,
            string laufwerk, VallaliaLizenzKey lizenzKey)
        {
            string message;
            // A null key or drive throws ArgumentException here before any dialog opens. NoInfo
            // means the maintenance contract is missing; any other status other than Ok gets the
            // message about missing usage rights.
            VallaliaLizenzEnum state = CheckPflege(lizenzKey, laufwerk);
            switch (state)
            {
                case VallaliaLizenzEnum.NoInfo:
                    message = Vallalia.Common.Properties.Resources.NoPflege;
                    break;

                case VallaliaLizenzEnum.LizenzInOrdnung:
                    return true;

                default:
                    message = "Sie haben für den Programmbereich " +
                        lizenzKey.Name + " kein Nutzungsrecht.";
                    break;
            }

            System.Windows.Forms.MessageBox.Show(parent, message, "Kein Pflegevertrag",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);

            return false;
        }

        /// <summary>
        /// Prüft, ob ein Pflegevertrag vorliegt.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <param name="lizenzKey">Der zu prüfende Lizenzschlüssel.</param>
        /// <returns><c>True</c>, wenn der Pflegevertrag gültig ist.</returns>
        public static bool CheckPflege(string laufwerk, VallaliaLizenzKey lizenzKey)
        {
            return CheckPflege(lizenzKey, laufwerk) == VallaliaLizenzEnum.LizenzInOrdnung;
        }

        private static VallaliaLizenzEnum CheckPflege(VallaliaLizenzKey lizenzKey, string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Installationslaufwerk angegeben.", "laufwerk");

            if (lizenzKey == null) throw new ArgumentNullException("lizenzKey");

            lock (SyncRoot)
            {
                // Maintenance contracts are always checked against the customer licence; the
                // client number is switched to 0 for the call and restored afterwards.
                uint currentMandant = Mandantennummer;
                try
                {
                    if (currentMandant != 0) SetMandantennummer(0, true);

                    try
                    {
                        return (VallaliaLizenzEnum)SafeNativeMethods.CheckPflege(laufwerk,
                            lizenzKey.Programm, lizenzKey.Unterprogramm);
                    }
                    catch (Exception exc)
                    {
                        throw VallaliaLicenseException.GetInteropException(exc);
                    }
                }
                finally
                {
                    if (currentMandant != 0) SetMandantennummer(currentMandant, true);
                }
            }
        }

        /// <summary>
        /// Zeigt die Meldung für einen abgelaufenen Pflegevertrag an.
        /// </summary>
        /// <param name="parent">Besitzer des anzuzeigenden Dialoges.</param>
        public static void ShowPflegeAbgelaufenDialog(System.Windows.Forms.IWin32Window parent)
        {
            System.Windows.Forms.MessageBox.Show(parent, Vallalia.Common.Properties.Resources.NoPflege,
                "Kein Pflegevertrag", System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Exclamation);
        }

        #endregion

        /// <summary>
        /// Liefert die Lizenzart.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns>Die Art der Lizenz.</returns>
        private static Lizenzarten GetLizenzArt(string laufwerk)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Installationslaufwerk angegeben.");

            try
            {
                Int16 result;
                lock (SyncRoot)
                {
                    result = SafeNativeMethods.GetLizenzArtFromLizenzfile(
                    Path.Combine(laufwerk, relativeLicFileName));
                }
                // Only positive values are valid licence types; 0 or a negative value means the
                // type could not be read from winhmd.lic.
                if (result > 0) return (Lizenzarten)result;
                else
                    throw new VallaliaLicenseException(VallaliaLizenzEnum.Other,
                        "Art der Lizenz konnte nicht ermittelt werden.");
            }
            catch (VallaliaLicenseException)
            {
                throw;
            }
            catch (EntryPointNotFoundException)
            {
                throw VallaliaLicenseException.GetInteropException();
            }
            catch (Exception exc)
            {
                throw VallaliaLicenseException.GetInteropException(exc);
            }
        }

        #region Obsolete

        [Obsolete("CheckKanzleiLizenzDialog verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool KanzleiLizenzDialog(System.Windows.Forms.IWin32Window owner,
            string wmDrive, VallaliaLizenzKey lizenzKey)
        {
            return CheckKanzleiLizenzDialog(owner, wmDrive, lizenzKey);
        }

        /// <summary>
        /// Überprüfung, ob es sich um eine hmSky-Lizenz mit
        /// einem Nutzungsrecht außerhalb des Mandantenbetriebes handelt.
        /// </summary>
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <returns>Wenn eine hmSky-Lizenz vorliegt <c>True</c>, wenn nicht, <c>False</c>.
        /// </returns>
        [Obsolete("hmSky gibt es ab dem 01.01.2013 nicht mehr.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IstHMSkyKanzleiLizenz(string laufwerk)
        {
            lock (SyncRoot)
            {
                uint origMandant = Mandantennummer;
                try
                {
                    if (origMandant != 0) SetMandantennummer(0, true);

                    return IstHMSkyLizenz(laufwerk);
                }
                finally
                {
                    if (origMandant != 0) SetMandantennummer(origMandant, true);
                }
            }
        }


        /// <summary>
        /// Überprüfung, ob es sich um eine hmSky-Lizenz handelt.
        /// </summary>
        /// <returns>Wenn eine hmSky-Lizenz vorliegt <c>True</c>, wenn nicht, <c>False</c>.
        /// </returns>
        [Obsolete("hmSky gibt es ab dem 01.01.2013 nicht mehr.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IstHMSkyLizenz()
        {
            return IstHMSkyLizenz(Vallalia.Config.Winmenue.ZentralesLaufwerk);
        }

        /// <summary>
        /// Überprüfung, ob es sich um eine hmSky-Lizenz handelt.
        /// </summary>
        /// <param name="appLw">Das Installationslaufwerk.</param>
        /// <returns>Wenn eine hmSky-Lizenz vorliegt <c>True</c>, wenn nicht, <c>False</c>.
        /// </returns>
        [Obsolete("hmSky gibt es ab dem 01.01.2013 nicht mehr.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IstHMSkyLizenz(string appLw)
        {
            if (Mandantennummer != 0) return false;

            Lizenzarten lizenzArt = GetLizenzArt(appLw);
            return lizenzArt == Lizenzarten.hmSky;
        }
        #endregion
    }
}
