/*
 * Static startup helpers: migrate both settings stores once, guarded by a flag, and register the
 * help item mapper with advanced help on.
 */
using Vallalia.Workflow;
using vallalia.workflow3.ui.Properties;
using vallalia.workflow3.ui.Helpers;
using Vallalia.Common.Ui.Interfaces;

namespace vallalia.workflow3.ui
{
	public static class Factory
	{
		public static void UpgradeSettings()
		{
			if (!Settings.Default.SettingsNeedUpdate)
			{
				return;
			}
			PcSettings.Default.Upgrade();
			Settings.Default.Upgrade();
			// Cleared only after both upgrades, so later calls return at once.
			Settings.Default.SettingsNeedUpdate = false;
		}

		public static void InitHelpSystem()
		{
			Vallalia.Common.Ui.Main.HelpItemMapper = new HelpItemMapper();
			Vallalia.Common.Ui.Main.AdvancedHelp = true;
		}
	}
}
