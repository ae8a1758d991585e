/*
 * Reads and writes scan settings from two stores. A per-user INI file, Settings.cfg under the
 * roaming application data folder, holds the platform choice, last source and colour-scan tips,
 * plus one section per scan source keyed by its DisplayValue. Registry values hold on/off
 * switches. Every INI access loads the file afresh and saves writes at once; only the file path,
 * RelaxedTwainMode and a LibTiff disable flag are cached. The static constructor runs the ETL
 * licence check before any member is first used, which can turn LibTiff off for the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Vallalia.Config;
using Vallalia.Drawing;
using Vallalia.Interop;
using Vallalia.Utils.Ini;
using Microsoft.Win32;
using System.Diagnostics;

namespace Vallalia.Kanzlei.Scan
{
	/// <summary>
	/// Einstellungen für das Scannen.
	/// </summary>
	public static class Settings
	{
		#region Interne Felder

		/// <summary>
		/// This is both the upper bound and the replacement for stored Dpi: LoadSourceSettings
		/// turns 0, negatives and anything above 300 into 300.
		/// </summary>
		const int StandardDpi = 300;

		const string ConstSettingsSection = "Settings";
		const string ConstShowColorScanTips = "ShowColorScanTips";

		const string RegKeyName = @"Software\vallalia\Vallalia.Scan";

		#endregion


		#region Interne Felder

		/// <summary>
		/// Filled on the first read of RelaxedTwainMode and kept for the process lifetime.
		/// </summary>
		static bool? relaxedTwainMode;

		static string cfgName;
		/// <summary>
		/// Set by the ETL check or the IsLibTiffDisabled setter. Once it is true, the registry
		/// value is no longer read.
		/// </summary>
		static bool isLibTiffDisabled;

		#endregion


		#region Öffentliche Definitionen

		static Settings()
		{
			CheckEtlLizenz();
		}

		/// <summary>
		/// Gibt die bevorzugte Scan-Technologie
		/// </summary>
		public static TwainPlattform TwainPlattform
		{
			get
			{
				// A missing, non-numeric or undefined enum value falls back to Default. Note that
				// IniFile.GetValue takes the path first, while SetValue takes it last.
				var setting = IniFile.GetValue(GetCfgPath(), ConstSettingsSection, "TwainPlattform", null);
				int val;
				if (string.IsNullOrEmpty(setting) || !int.TryParse(setting, out val) || !Enum.IsDefined(typeof(TwainPlattform), val))
				{
					return TwainPlattform.Default;
				}

				return (TwainPlattform)val;
			}
			set
			{
				// Value 0 is passed as null instead of "0". An empty or missing entry reads back
				// as Default in the getter.
				IniFile.SetValue(ConstSettingsSection, "TwainPlattform", (int)value == 0 ? null : ((int)value).ToString(), GetCfgPath());
			}
		}

		#endregion


		#region Interne Methoden und Eigenschaften

		internal static void LoadSourceSettings(IEnumerable<ScanSource> scanSources, out ScanSource lastUsed)
		{
			var ini = new IniDocument();
			ini.Load(GetCfgPath());

			string lastUsedKey = null;
			var settingsSection = ini.Sections[ConstSettingsSection];
			if (settingsSection != null)
			{
				lastUsedKey = settingsSection.GetValue("LastSource");
			}

			lastUsed = null;
			foreach (var scanSource in scanSources)
			{
				LoadSourceSettings(scanSource, ini);
				// If several sources share the LastSource name, the last one in the sequence wins.
				// lastUsed stays null when there is no match or no Settings section.
				if (scanSource.DisplayValue == lastUsedKey)
				{
					lastUsed = scanSource;
				}
			}
		}

		internal static void SaveSourceSettings(IEnumerable<ScanSource> scanSources)
		{
			// Loads the existing file and saves it whole, so sections not belonging to the given
			// sources, including Settings, are kept.
			var ini = new IniDocument();
			ini.Load(GetCfgPath());

			foreach (var scanSource in scanSources)
			{
				SaveSourceSettings(scanSource, ini);
			}

			ini.Save(GetCfgPath());
		}

		internal static bool ShowColorScanTips
		{
			get
			{
				// Tips are shown by default: a missing section, or a value bool.TryParse rejects,
				// returns true. The setter stores "True" or "False", which TryParse reads back.
				var ini = new IniDocument();
				ini.Load(GetCfgPath());

				var settingsSection = ini.Sections[ConstSettingsSection];
				if (settingsSection == null)
				{
					return true;
				}

				bool showTips;
				if (!bool.TryParse(settingsSection.GetValue(ConstShowColorScanTips), out showTips))
				{
					return true;
				}

				return showTips;
			}
			set
			{
				var ini = new IniDocument();
				ini.Load(GetCfgPath());

				var settingsSection = ini.Sections[ConstSettingsSection];
				if (settingsSection == null)
				{
					// Creates the section on first write, the same way source sections are
					// created.
					settingsSection = new IniSection(ConstSettingsSection);
					ini.Sections.Add(settingsSection);
				}

				settingsSection.Set(ConstShowColorScanTips, value.ToString());

				ini.Save(GetCfgPath());
			}
		}

		[DefaultValue(false)]
		internal static bool IsTwainDisabled
		{
			get
			{
				// diese Einstellung ist nur für die Entwicklung bestimmt
				using (var key = Registry.CurrentUser.OpenSubKey(RegKeyName, false))
				{
					// Only a registry DWORD equal to 1 counts, because the boxed int is compared
					// to 1 with Equals. A string "1", other numbers, or a missing key or value all
					// give false. The other registry flags follow the same rule.
					return Equals(key?.GetValue("DisableTwain"), 1);
				}
			}
		}

		[DefaultValue(false)]
		internal static bool IsLibTiffDisabled
		{
			get
			{
				if (isLibTiffDisabled)
				{
					return true;
				}
				using (var key = Registry.CurrentUser.OpenSubKey(RegKeyName, false))
				{
					return Equals(key?.GetValue("DisableLibTiff"), 1);
				}
			}
			set { isLibTiffDisabled = value; }
		}

		[DefaultValue(false)]
		internal static bool UsePdfA
		{
			get
			{
				using (var key = Registry.CurrentUser.OpenSubKey(RegKeyName, false))
				{
					return Equals(key?.GetValue("UsePdfA"), 1);
				}
			}
		}

		[DefaultValue(false)]
		internal static bool SuppressBlankImages
		{
			get
			{
				// guess: value name "SuppressBlankImages" beside UsePdfA (only WIAController reads it)
				using (var key = Registry.CurrentUser.OpenSubKey(RegKeyName, false))
				{
					return Equals(key?.GetValue("SuppressBlankImages"), 1);
				}
			}
		}

		internal static bool IsTwainWiaBridgeEnabled
		{
			get
			{
				// Reads HKLM through the 32-bit view, so 32-bit and 64-bit processes see the same
				// key. A missing value defaults to 0, meaning false.
				using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
				using (var key = hklm.OpenSubKey(@"Software\vallalia", false))
				{
					return Equals(key?.GetValue("TwainWIA", 0), 1);
				}
			}
		}

		internal static bool RelaxedTwainMode
		{
			get
			{
				// Cached after the first read, so later registry changes are not seen while the
				// process runs.
				if (relaxedTwainMode.HasValue)
				{
					return relaxedTwainMode.Value;
				}

				using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
				using (var key = hklm.OpenSubKey(@"Software\vallalia", false))
				{
					relaxedTwainMode = Equals(key?.GetValue("RelaxedTwainMode", 0), 1);
				}

				return relaxedTwainMode.Value;
			}
		}

		internal static string LastUsedSource
		{
			get { return IniFile.GetValue(GetCfgPath(), ConstSettingsSection, "LastSource", null); }
			set { IniFile.SetValue(ConstSettingsSection, "LastSource", value, GetCfgPath()); }
		}

		private static void LoadSourceSettings(ScanSource scanSource, IniDocument ini)
		{
			// A source without its own section keeps its current values. Each value is applied
			// only if it parses, so one unreadable entry skips just that setting.
			var section = ini.Sections[scanSource.DisplayValue];
			if (section == null)
			{
				return;
			}

			short dpi;
			if (short.TryParse(section.GetValue("Dpi"), out dpi))
			{
				// Example: a stored 600 becomes 300 and 150 stays 150. A number outside the short
				// range fails parsing and leaves Dpi unchanged.
				if (dpi <= 0 || dpi > StandardDpi)
				{
					scanSource.Dpi = StandardDpi;
				}
				else
				{
					scanSource.Dpi = dpi;
				}
			}

			int colorformat;
			if (int.TryParse(section.GetValue("Colorformat"), out colorformat))
			{
				scanSource.ColorFormat = (Farbformat)colorformat;
			}

			if (scanSource.HasBrightness)
			{
				int value;
				if (int.TryParse(section.GetValue("Brightness"), out value))
				{
					scanSource.Brightness = (Drawing.Brightness)value;
				}

				int i;
				if (int.TryParse(section.GetValue("InvertBrightness"), out i))
				{
					// Flags are stored as 1 or 0, and any other integer reads as false.
					scanSource.InvertBrightness = (i == 1);
				}
			}

			int quality;
			if (int.TryParse(section.GetValue("Quality"), out quality))
			{
				scanSource.PictureQuality = (PictureQuality)quality;
			}

			if (scanSource.HasFeeder)
			{
				int feederEnabled;
				if (int.TryParse(section.GetValue("Feeder"), out feederEnabled))
				{
					scanSource.FeederEnabled = (feederEnabled == 1);
				}

				int duplexValue;
				// Duplex is read only for sources that also have a feeder.
				if (scanSource.HasDuplex && int.TryParse(section.GetValue("Duplex"), out duplexValue))
				{
					scanSource.DuplexEnabled = (duplexValue == 1);
				}
			}

			int autoDeskew;
			if (scanSource.HasAutoDeskew && int.TryParse(section.GetValue("AutoDeskew"), out autoDeskew))
			{
				scanSource.AutoDeskew = (autoDeskew == 1);
			}

			int autoRotate;
			if (scanSource.HasAutoRotate && int.TryParse(section.GetValue("AutoRotate"), out autoRotate))
			{
				scanSource.AutoRotate = (autoRotate == 1);
			}
		}

		private static void SaveSourceSettings(ScanSource scanSource, IniDocument ini)
		{
			// Mirrors LoadSourceSettings. Entries for capabilities a source lacks are not written,
			// and any already in the section are left in place.
			var section = ini.Sections[scanSource.DisplayValue];
			if (section == null)
			{
				section = new IniSection(scanSource.DisplayValue);
				ini.Sections.Add(section);
			}

			section.Set("Dpi", scanSource.Dpi.ToString());
			section.Set("Colorformat", ((int)scanSource.ColorFormat).ToString());

			if (scanSource.HasBrightness)
			{
				section.Set("Brightness", ((int)scanSource.Brightness).ToString());
				section.Set("InvertBrightness", scanSource.InvertBrightness ? "1" : "0");
			}
			section.Set("Quality", ((int)scanSource.PictureQuality).ToString());

			if (scanSource.HasFeeder)
			{
				section.Set("Feeder", scanSource.FeederEnabled ? "1" : "0");
				if (scanSource.HasDuplex)
				{
					section.Set("Duplex", scanSource.DuplexEnabled ? "1" : "0");
				}
			}

			if (scanSource.HasAutoDeskew)
			{
				section.Set("AutoDeskew", scanSource.AutoDeskew ? "1" : "0");
			}

			if (scanSource.HasAutoRotate)
			{
				section.Set("AutoRotate", scanSource.AutoRotate ? "1" : "0");
			}
		}

		private static string GetCfgPath()
		{
			// First call creates %AppData%\vallalia\Scan and an empty Settings.cfg; the path is
			// cached afterwards.
			if (cfgName == null)
			{
				string tempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "vallalia", "Scan");
				Directory.CreateDirectory(tempPath);
				tempPath = Path.Combine(tempPath, "Settings.cfg");
				if (!File.Exists(tempPath))
				{
					// Disposing the stream at once closes the handle, so later loads can open the
					// file.
					using (File.Create(tempPath))
					{
					}
				}
				cfgName = tempPath;
			}
			return cfgName;
		}

		private static void CheckEtlLizenz()
		{
			// Without a central drive, the check is skipped and LibTiff stays enabled.
			var laufwerk = Winmenue.ZentralesLaufwerk;
			if (string.IsNullOrEmpty(laufwerk))
			{
				return;
			}
			CheckEtlLizenz(laufwerk);
		}

		internal static void CheckEtlLizenz(string laufwerk)
		{
			try
			{
				// im Fall einer ETL-Umgebung für die nicht-ETL LibTiff deaktivieren.
				if (isLibTiffDisabled)
				{
					return;
				}

				// Only a winhmd folder holding both the licence file and hmdmenue.dll can lead to
				// LibTiff being disabled.
				string root = Path.Combine(laufwerk, "winhmd");
				if (!Directory.Exists(root))
				{
					return;
				}

				string hmdmenueDll = Path.Combine(root, "setup", "system32", "hmdmenue.dll");
				string lic = Path.Combine(root, @"winhmd.lic");
				if (File.Exists(lic) && File.Exists(hmdmenueDll))
				{
					// X64-Prozess benötigt für die Prüfung VallaliaMenue.dll.
					// Da unsere ETL-Umgebung derzeit nur aus 32bit Prozessen benötigt wird wird die Überprüfung sonst übersprungen. 
					if ((IntPtr.Size == 4) || X86Activator.IsAvailable)
					{
						using (VallaliaMenueWrapper hmdmenueWrapper = new VallaliaMenueWrapper(root))
						{
							if (hmdmenueWrapper.IsETLLizenzFile(lic))
							{
								IsLibTiffDisabled = true;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure inside the check is logged as a warning and swallowed, leaving
				// LibTiff enabled.
				Trace.TraceWarning("Fehler bei der Prüfung auf einer ETL-Umgebung auf Laufwerk {0}: {1}", laufwerk, ex);
			}
		}

		#endregion
	}
}
