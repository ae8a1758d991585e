using System;
using System.Collections;
using System.Reflection;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Hilfsmethoden, um auf die API des InfoSystems im Modul Kanzlei zu
	/// verwenden, ohne auf dessen Stammtypen zu verweisen.
	/// </summary>
	internal class InfoSystemHelper
	{
		/// <summary>
		/// Loaded by name at type initialisation with throwOnError, so a missing assembly surfaces
		/// as a TypeInitializationException on first use of this class.
		/// </summary>
		private static readonly Type infoManagerType = Type.GetType(
			"Vallalia.Stamm.InfoSystem.InfoManager, Vallalia.Stamm.InfoSystemLib", true);

		public static IEnumerable LoadTerminAttachments(Vallalia.Data.VallaliaDbConnection kal, int terminId)
		{
			// The static method is bound by name at runtime; a changed name or signature fails
			// only at the call, as a MissingMethodException.
			return (IEnumerable)infoManagerType.InvokeMember("LoadTerminAttachments",
				BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod, null, null, new object[] { kal, terminId });
		}
	}
}
