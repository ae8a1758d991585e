/*
 * Postbook entry point: InsPostbuch returns false with a fixed German message, and its out error
 * carries that message.
 */
using Vallalia.Rechnungswesen;
using vallalia.workflow3.ui.Models;
using vallalia.workflow3.ui.Models.Bausteine;
using vallalia.workflow3.ui.Properties;
using System.Windows;

namespace vallalia.workflow3.ui.Workers
{
	static class Postbuch
	{
		public static bool InsPostbuch(WorkflowItemModel item, out string error)
		{
			error = "Funktion momentan nicht verfügbar.";
			return false;
		}
	}
}
