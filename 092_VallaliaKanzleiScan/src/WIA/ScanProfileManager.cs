/*
 * Holds a COM scan profile manager created from a fixed CLSID and released in Dispose.
 * ProfileExists looks for a profile by name among one device's profiles and makes it the default
 * if it is not already. CreateVallaliaProfil builds the "DirectScan" profile for a source and
 * makes it the default. Errors during creation are traced and swallowed.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.WIA
{
	public sealed class ScanProfileManager : IDisposable
	{
		public const string Hmdprofilname = "DirectScan";

		private IScanProfileMgr _comObject;

		public ScanProfileManager()
		{
			Type type = Type.GetTypeFromCLSID(new Guid("CB0FC8E5-686A-478B-A252-FDECF8E167B7"));
			_comObject = (IScanProfileMgr)Activator.CreateInstance(type);
		}

		[CLSCompliant(false)]
		public uint ProfileCount
		{
			get
			{
				return _comObject.GetNumProfiles();
			}
		}

		[CLSCompliant(false)]
		public uint GetProfileCount(string deviceId)
		{
			return _comObject.GetNumProfilesforDeviceID(deviceId);
		}

		public bool ProfileExists(string name, string deviceId)
		{
			// The count sizes the array, and the call may update it through ref. The finally block
			// releases each of those entries even when a match returns early. A device with no
			// profiles gives an empty array and false.
			uint count = this.GetProfileCount(deviceId);
			IScanProfile[] profiles = new IScanProfile[count];
			Marshal.ThrowExceptionForHR(_comObject.GetProfilesforDeviceID(deviceId, ref count, profiles));
			try
			{
				for (int i = 0; i < count; i++)
				{
					IScanProfile profile = profiles[i];
					if (profile.GetName() == name)
					{
						if (!profile.IsDefault())
						{
							_comObject.SetDefault(profile);
						}
						return true;
					}
				}
			}
			finally
			{
				for (int i = 0; i < count; i++)
				{
					Marshal.FinalReleaseComObject(profiles[i]);
				}
			}
			return false;
		}

		internal void CreateVallaliaProfil(WIASource source)
		{
			try
			{
				// feeder oder flatbed? Einzug oder direkt von der Glasplatte?
				Guid categoryId = (source.HasFeeder) ? WiaCategory.FEEDER : WiaCategory.FLATBED;

				IScanProfile scanProfile;
				using (_comObject.CreateProfile(source.DeviceId, Hmdprofilname, categoryId).Wrap(out scanProfile))
				{

					WiaProperty[] properties = new WiaProperty[11];
					PropVariant[] values = new PropVariant[11];


					properties[0] = WiaProperty.DPS_PAGE_SIZE;
					properties[1] = WiaProperty.IPS_XEXTENT;
					properties[2] = WiaProperty.IPS_YEXTENT;
					properties[3] = WiaProperty.IPS_XRES;
					properties[4] = WiaProperty.IPA_DATATYPE;
					properties[5] = WiaProperty.IPA_TYMED;
					properties[6] = WiaProperty.IPA_FORMAT;
					properties[7] = WiaProperty.IPS_BRIGHTNESS;
					properties[8] = WiaProperty.IPS_CONTRAST;
					properties[9] = WiaProperty.DPS_DOCUMENT_HANDLING_SELECT;
					properties[10] = WiaProperty.IPS_SEGMENTATION;

					const int a4 = 2;

					try
					{
					values[0].SetValue(a4);
					// 2480×3507 pixels is A4 (210×297 mm) at the 300 dpi set below: 210 / 25.4 ×
					// 300 ≈ 2480.
					values[1].SetValue(2480);
					values[2].SetValue(3507);
					values[3].SetValue(300);
					values[4].SetValue(WiaIpaDatatype.WIA_DATA_THRESHOLD);
					values[5].SetValue(WiaTYMED.TYMED_MULTIPAGE_FILE);
					values[6].SetValue(WiaFormat.wiaFormatTIFF);
					values[7].SetValue(0);
					values[8].SetValue(0);
					values[9].SetValue(HandlingSelectEnum.ScanFrontOnly);
					values[10].SetValue(0);


					scanProfile.SetProperty(11, properties, values);
					scanProfile.Save();
					_comObject.SetDefault(scanProfile);
					}
					finally
					{
						// Clearing frees any CoTaskMem a setter allocated, even if SetProperty or
						// Save throws.
						for (int i = 0; i < values.Length; i++)
						{
							values[i].Clear();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError("Fehler beim anlegen eines WIA-Profils: {0}", ex.ToString());
			}
		}



		public void Dispose()
		{
			// Repeat calls return early once the object has been released.
			if (this._comObject == null) return;
			Marshal.ReleaseComObject(this._comObject);
			this._comObject = null;
		}
	}
}
