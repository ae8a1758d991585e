/*
 * Wraps a COM component, created from a fixed class id, that reads a license file and returns its
 * bytes. The constructor creates the COM instance. LoadLicFile calls it under the shared
 * VallaliaLizenz.SyncRoot lock and maps its status code to content or an exception. Dispose
 * releases the instance, so LoadLicFile needs a live, undisposed object.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Vallalia.Common
{
	internal sealed class LicDecoder : IDisposable
	{
		private static readonly Guid clsid = new Guid(0x2C417493, 0x192F, 0x4585, 0x94, 0x8B, 0xF2, 0x3B, 0xB3, 0x73, 0x3B, 0xD0);
		/// <summary>
		/// With throwOnError true, a class id that cannot be resolved makes type initialization
		/// throw instead of leaving comType null.
		/// </summary>
		private static readonly Type comType = Type.GetTypeFromCLSID(clsid, true);

		private ILicDecoder decoder;
		
		[DllImport("ole32.dll")]
		private static extern void CoFreeUnusedLibrariesEx(uint unloadDelay, uint reserved);

		public LicDecoder()
		{
			this.decoder = Activator.CreateInstance(comType) as ILicDecoder;
		}

		internal byte[] LoadLicFile(string fileName)
		{
			byte[] content;
			int hresult;
			// Only the COM call is locked, serializing it with every other user of SyncRoot.
			lock (VallaliaLizenz.SyncRoot)
			{
				hresult = this.decoder.LoadLicFile(fileName, out content);
			}
			switch (hresult)
			{
				// Success is -1 here, not 0; -2 and -3 both map to KeineLizenzdatei.
				case -1:
					{
						return content;
					}
				case -2:
					{
						throw new VallaliaLicenseException(VallaliaLizenzEnum.KeineLizenzdatei, "Lizenzdatei ist leer.");
					}
				case -3:
					{
						throw new VallaliaLicenseException(VallaliaLizenzEnum.KeineLizenzdatei, "Lizenzdatei ist defekt.");
					}
				case -4:
					{
						throw new VallaliaLicenseException(VallaliaLizenzEnum.UnknownError, "Unbekannter Fehler.");
					}
				default:
					{
						// Any other code, such as 5, becomes a Win32Exception with that error
						// number.
						throw new Win32Exception(hresult);
					}
			}
		}

		public void Dispose()
		{
			if (this.decoder != null)
			{
				Marshal.ReleaseComObject(this.decoder);
				this.decoder = null;
				// Called after the release, so COM can unload the now unused server library; a
				// delay of 0 requests immediate unloading.
				CoFreeUnusedLibrariesEx(0, 0);
			}
		}

		[ComImport]
        [TypeLibType(4304)]
		[Guid("E042E61D-CCD8-404E-BE8C-807F051C98D3")]
		private interface ILicDecoder
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0x60030000)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			int LoadLicFile([MarshalAs(UnmanagedType.BStr), In] string fileName, out byte[] content);
		}
	}
}
