/*
 * Groups the three settings parts and stores them under
 * HKCU\Software\vallalia\BeratungsManagerTacho in the registry. TachoSettings creates each part
 * once and only exposes it, so the dialog and its caller work on the same instances. LoadSettings
 * starts from the constructor defaults and overwrites each value found in the registry;
 * SaveSettings writes all eight values and creates the keys when they are missing.
 */
using System;
using Microsoft.Win32;

namespace Vallalia.Beratung.Tacho
{
    internal class TachoSettings
    {
	    private readonly TachoLiquiSettings liquiditaet;
	    private readonly TachoErgebnisSettings ergebnis;
	    private readonly TachoAussenSettings aussenstaende;

        internal TachoSettings()
        {
	        this.liquiditaet = new TachoLiquiSettings();
	        this.ergebnis = new TachoErgebnisSettings();
	        this.aussenstaende = new TachoAussenSettings();
        }

        public TachoLiquiSettings Liquiditaet => this.liquiditaet;

        public TachoErgebnisSettings Ergebnis => this.ergebnis;

        public TachoAussenSettings Aussenstaende => this.aussenstaende;
    }

    internal static class TachoSettingsManager
    {
        /// <summary>
        /// Opens HKCU\Software\vallalia\BeratungsManagerTacho. Create opens Software writable and
        /// creates missing keys; WriteMode sets write access on the last key when it already
        /// exists.
        /// </summary>
        private static RegistryKey RegistryPfad(Boolean WriteMode, Boolean Create)
        {
            RegistryKey target = null;
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software", Create);
            if ((target = rk.OpenSubKey("vallalia", true)) == null)
            {
                if (Create)
                    target = rk.CreateSubKey("vallalia");
            }
            // Each level closes its parent once the child is open, so only the final key comes
            // back open, and callers must dispose it, as both callers below do with using.
            rk.Close();
            rk = target;

            // When vallalia is missing and Create is false, rk is null here and null is returned.
            if (rk != null)
            {
	            if ((target = rk.OpenSubKey( "BeratungsManagerTacho", WriteMode )) == null)
	            {
		            if (Create)
			            target = rk.CreateSubKey( "BeratungsManagerTacho" );
	            }
	            rk.Close();
	            rk = target;
            }

            target = null;
            return rk;
        }
        /// <summary>
        /// SetValue stores Byte, Boolean and Decimal values, which are not Int32, as strings made
        /// by ToString, such as True or a decimal in the current culture's format. LoadSettings
        /// parses them back with Convert, so a decimal written under one culture may read back
        /// differently under another.
        /// </summary>
        public static void SaveSettings(TachoSettings settings)
        {
            using (RegistryKey rk = RegistryPfad(true, true))
            {
	            if (rk != null)
	            {
		            rk.SetValue("LiquiYellowProz", settings.Liquiditaet.YellowProz);
		            rk.SetValue("ErgYellowProz", settings.Ergebnis.YellowProz);
		            rk.SetValue("ErgUseManualVor", settings.Ergebnis.UseManualVorjahr);
		            rk.SetValue("ErgVorjahr", settings.Ergebnis.Vorjahr);
		            rk.SetValue("AussenYellowProz", settings.Aussenstaende.YellowProz);
		            rk.SetValue("AussenUseManualVor", settings.Aussenstaende.UseManualVorjahr);
		            rk.SetValue("AussenFordVor", settings.Aussenstaende.ForderungenVorjahr);
		            rk.SetValue("AussenVerbVor", settings.Aussenstaende.VerbindlichkeitenVorjahr);
	            }
            }
        }

        /// <summary>
        /// Returns the defaults (10, 0, false) when the key does not exist; otherwise each missing
        /// value falls back to the default passed to GetValue. A stored value Convert cannot
        /// handle, such as a percentage of 300 or non-numeric text, throws, and the exception
        /// propagates to the caller.
        /// </summary>
        public static TachoSettings LoadSettings()
        {
            TachoSettings settings = new TachoSettings();

            using (RegistryKey rk = RegistryPfad(false, false))
            {
	            if (rk != null)
	            {
		            settings.Liquiditaet.YellowProz = Convert.ToByte( rk.GetValue( "LiquiYellowProz", settings.Liquiditaet.YellowProz ) );
		            settings.Ergebnis.YellowProz = Convert.ToByte( rk.GetValue( "ErgYellowProz", settings.Ergebnis.YellowProz ) );
		            settings.Ergebnis.UseManualVorjahr = Convert.ToBoolean( rk.GetValue( "ErgUseManualVor", settings.Ergebnis.UseManualVorjahr ) );
		            settings.Ergebnis.Vorjahr = Convert.ToDecimal( rk.GetValue( "ErgVorjahr", settings.Ergebnis.Vorjahr ) );
		            settings.Aussenstaende.YellowProz = Convert.ToByte( rk.GetValue( "AussenYellowProz", settings.Aussenstaende.YellowProz ) );
		            settings.Aussenstaende.UseManualVorjahr = Convert.ToBoolean( rk.GetValue( "AussenUseManualVor", settings.Aussenstaende.UseManualVorjahr ) );
		            settings.Aussenstaende.ForderungenVorjahr = Convert.ToDecimal( rk.GetValue( "AussenFordVor", settings.Aussenstaende.ForderungenVorjahr ) );
		            settings.Aussenstaende.VerbindlichkeitenVorjahr = Convert.ToDecimal( rk.GetValue( "AussenVerbVor", settings.Aussenstaende.VerbindlichkeitenVorjahr ) );
	            }
            }

            return settings;
        }
    }
}
