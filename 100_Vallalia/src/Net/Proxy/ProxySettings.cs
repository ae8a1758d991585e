using System;
using System.Globalization;
using System.IO;
using Vallalia.Config;

namespace Vallalia.Net.Proxy
{
	/// <summary>
	/// Die Proxy-Einstellungen einer Installation, im Abschnitt [Proxy] ihrer winhmd\programm\vallalia.cfg
	/// (Schlüssel wie in den Einstellungen des Portal-Proxys). Jede Änderung wird sofort in die Datei geschrieben.
	/// </summary>
	public sealed class ProxySettings
	{
		const string Section = "Proxy";
		readonly IniFile ini;

		ProxySettings(IniFile ini)
		{
			this.ini = ini;
		}

		/// <summary>
		/// Gibt die Einstellungen der Installation auf dem Laufwerk (bzw. im Verzeichnis über winhmd) zurück.
		/// </summary>
		public static ProxySettings GetSettings(string laufwerk)
		{
			if (string.IsNullOrEmpty(laufwerk)) {
				throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
			}
			return new ProxySettings(new IniFile(Path.Combine(laufwerk, @"winhmd\programm\vallalia.cfg")));
		}

		public bool UseProxy
		{
			get { return GetBool("UseProxy", false); }
			set { ini.SetValue(Section, "UseProxy", value.ToString()); }
		}

		/// <summary>
		/// True, wenn der Proxy des Systems (Internet Explorer) verwendet wird statt <see cref="Server"/> und <see cref="Port"/>.
		/// </summary>
		public bool UseIESettings
		{
			get { return GetBool("UseIESettings", true); }
			set { ini.SetValue(Section, "UseIESettings", value.ToString()); }
		}

		public bool UseCredentials
		{
			get { return GetBool("UsePassword", false); }
			set { ini.SetValue(Section, "UsePassword", value.ToString()); }
		}

		public string Server
		{
			get { return ini.GetValue(Section, "Server", string.Empty); }
			set { ini.SetValue(Section, "Server", value ?? string.Empty); }
		}

		public int Port
		{
			get { return ini.GetValue(Section, "Port", 8080); }
			set { ini.SetValue(Section, "Port", value.ToString(CultureInfo.InvariantCulture)); }
		}

		public string User
		{
			get { return ini.GetValue(Section, "User", string.Empty); }
			set { ini.SetValue(Section, "User", value ?? string.Empty); }
		}

		public string Password
		{
			get { return ini.GetValue(Section, "Password", string.Empty); }
			set { ini.SetValue(Section, "Password", value ?? string.Empty); }
		}

		bool GetBool(string key, bool defaultValue)
		{
			bool value;
			return bool.TryParse(ini.GetValue(Section, key, null), out value) ? value : defaultValue;
		}
	}
}
