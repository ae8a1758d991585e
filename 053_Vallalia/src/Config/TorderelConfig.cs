using System;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Data;

namespace Vallalia.Config
{
	///<summary>
	/// TORDEREL-Konfiguration
	/// </summary>
	public class TorderelConfig : IniApplicationConfig
	{
		private TorderelConfig()
		{
		}
		
		/// <summary>
		/// TORDEREL-Konfiguration
		/// </summary>
		/// <param name="laufwerk">Laufwerk, auf dem sich die Datei torderel.cfg befindet.</param>
		/// <returns>Informationen über die TORDEREL-Konfiguration</returns>
		/// <exception cref="ArgumentException">Falsches Argument angegeben.</exception>
		public static TorderelConfig GetConfig(string laufwerk)
		{
		    if(String.IsNullOrEmpty(laufwerk))
		        throw new ArgumentException("Kein Installationslaufwerk angegeben.", "laufwerk");
		    // The settings come from torderel.cfg on the given drive.
		    return GetInstance<TorderelConfig>(laufwerk, "torderel.cfg");
		}

		///<summary>EODB Datenbank</summary>
		public string EODBName
		{
			// null is passed as the default. Callers test the result with IsNullOrEmpty.
			get { return GetCentralSetting("Databases", "eodb", null); }
			set { SetCentralSetting("Databases", "eodb", value); }
		}

		/// <summary>
		/// Zeigt einen Dialog an, mit dem die TORDEREL-Konfiguration eingestellt werden kann.
		/// </summary>
		/// <param name="owner">Das <see cref="IWin32Window"/>, das als Fensterbesitzer dient.</param>
		/// <param name="laufwerk">Laufwerk, auf dem sich die Datei torderel.cfg befindet.</param>
		/// <returns><b>true</b>, wenn die Konfiguration gespeichert wurde.</returns>
		/// <exception cref="ArgumentException">Falsches Argument angegeben.</exception>
		public static bool ShowConfigDialog(IWin32Window owner, string laufwerk)
		{
			// Only OK counts as saved, and Cancel or closing the window gives false. The dialog is
			// disposed after it closes.
			using(ConfigDialog dlg = new ConfigDialog(laufwerk))
			    return dlg.ShowDialog(owner) == DialogResult.OK;
		}
	}
}
