using System;
using System.Collections.Generic;
using System.IO;

namespace Vallalia.Config
{
	/// <summary>
	/// Basis der Konfiguration einer Anwendung in einer Ini-Datei: zentrale Einstellungen in winhmd\programm\&lt;Datei&gt;
	/// der Installation, Einstellungen des Benutzers in einer Datei gleichen Namens in seinem Anwendungsdatenverzeichnis (vallalia).
	/// </summary>
	public abstract class IniApplicationConfig
	{
		static readonly Dictionary<string, IniApplicationConfig> instances = new Dictionary<string, IniApplicationConfig>(StringComparer.OrdinalIgnoreCase);

		IniFile centralIni;
		IniFile myIni;

		/// <summary>
		/// Für <see cref="GetInstance{T}"/>; die Dateien werden dort gesetzt.
		/// </summary>
		protected IniApplicationConfig()
		{
		}

		protected IniApplicationConfig(string laufwerk, string fileName)
		{
			Initialize(laufwerk, fileName);
		}

		/// <summary>
		/// Gibt die Konfiguration der Art T für die Installation auf dem Laufwerk zurück; je Art, Laufwerk und Datei gibt es eine Instanz.
		/// </summary>
		protected static T GetInstance<T>(string laufwerk, string fileName) where T : IniApplicationConfig
		{
			if (string.IsNullOrEmpty(laufwerk)) {
				throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
			}
			var key = typeof(T).FullName + "|" + laufwerk + "|" + fileName;
			lock (instances) {
				IniApplicationConfig instance;
				if (!instances.TryGetValue(key, out instance)) {
					instance = (T)Activator.CreateInstance(typeof(T), true);
					instance.Initialize(laufwerk, fileName);
					instances.Add(key, instance);
				}
				return (T)instance;
			}
		}

		void Initialize(string laufwerk, string fileName)
		{
			if (string.IsNullOrEmpty(laufwerk)) {
				throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
			}
			if (string.IsNullOrEmpty(fileName)) {
				throw new ArgumentException("Kein Dateiname angegeben.", "fileName");
			}
			centralIni = new IniFile(Path.Combine(laufwerk, @"winhmd\programm\" + fileName));
			var userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "vallalia");
			Directory.CreateDirectory(userDir);
			myIni = new IniFile(Path.Combine(userDir, fileName));
		}

		/// <summary>
		/// Die zentrale Datei der Installation.
		/// </summary>
		protected IniFile CentralIni
		{
			get { return centralIni; }
		}

		/// <summary>
		/// Die Datei des Benutzers.
		/// </summary>
		protected IniFile MyIni
		{
			get { return myIni; }
		}

		protected string GetCentralSetting(string section, string key, string defaultValue)
		{
			return centralIni.GetValue(section, key, defaultValue);
		}

		protected T GetCentralSetting<T>(string section, string key, T defaultValue)
		{
			return centralIni.GetValue(section, key, defaultValue);
		}

		/// <summary>
		/// Schreibt eine zentrale Einstellung; null löscht sie.
		/// </summary>
		protected void SetCentralSetting(string section, string key, string value)
		{
			centralIni.SetValue(section, key, value);
		}

		protected void SetCentralSetting<T>(string section, string key, T value)
		{
			centralIni.SetValue(section, key, value);
		}

		protected string GetUserSetting(string section, string key, string defaultValue)
		{
			return myIni.GetValue(section, key, defaultValue);
		}

		protected T GetUserSetting<T>(string section, string key, T defaultValue)
		{
			return myIni.GetValue(section, key, defaultValue);
		}

		/// <summary>
		/// Schreibt eine Einstellung des Benutzers; null löscht sie.
		/// </summary>
		protected void SetUserSetting(string section, string key, string value)
		{
			myIni.SetValue(section, key, value);
		}

		protected void SetUserSetting<T>(string section, string key, T value)
		{
			myIni.SetValue(section, key, value);
		}
	}
}
