using System;
using System.IO;
using Microsoft.Win32;

namespace Vallalia.Config
{
	/// <summary>
	/// Die Einstellungen des vallalia-Menüs auf diesem Arbeitsplatz: das zentrale Laufwerk und die lokalen Programmverzeichnisse.
	/// </summary>
	public static class Winmenue
	{
		const string AllgemeinKey = @"Software\vallalia\Allgemein";
		const string InstallKey = @"Software\vallalia";

		/// <summary>
		/// Das zentrale Laufwerk (bzw. Verzeichnis über winhmd) laut Registry des Benutzers, oder null, wenn keines eingetragen ist.
		/// </summary>
		public static string ZentralesLaufwerk
		{
			get { return ReadString(Registry.CurrentUser, AllgemeinKey, "ZentralesLaufwerk"); }
		}

		/// <summary>
		/// Das lokale Programmverzeichnis laut Registry; ohne Eintrag das Verzeichnis über <see cref="LocalAssemblyDir"/>.
		/// </summary>
		public static string LocalVallaliaDir
		{
			get {
				var dir = ReadString(Registry.LocalMachine, InstallKey, "Programmverzeichnis");
				return string.IsNullOrEmpty(dir) ? Path.GetDirectoryName(LocalAssemblyDir) : dir;
			}
		}

		/// <summary>
		/// Das Verzeichnis der .NET-Assemblies, in dem auch diese Bibliothek liegt.
		/// </summary>
		public static string LocalAssemblyDir
		{
			get { return Path.GetDirectoryName(typeof(Winmenue).Assembly.Location); }
		}

		/// <summary>
		/// True, wenn MSG-Dateien über den Vorschauhandler von Outlook angezeigt werden sollen (Registry-Wert 1).
		/// </summary>
		public static bool EnableOutlookPreviewHandler
		{
			get { return ReadString(Registry.CurrentUser, AllgemeinKey, "EnableOutlookPreviewHandler") == "1"; }
		}

		/// <summary>
		/// True, wenn unter dem Verzeichnis eine zentrale Installation liegt (winhmd\programm\vallalia.cfg).
		/// </summary>
		public static bool ContainsWinhmdInstall(string installRoot)
		{
			if (string.IsNullOrEmpty(installRoot)) {
				return false;
			}
			return File.Exists(Path.Combine(Path.Combine(Path.Combine(installRoot, "winhmd"), "programm"), "vallalia.cfg"));
		}

		static string ReadString(RegistryKey root, string keyName, string valueName)
		{
			using (var key = root.OpenSubKey(keyName)) {
				var value = key == null ? null : key.GetValue(valueName);
				return value == null ? null : Convert.ToString(value);
			}
		}
	}
}
