/*
 * Starts a script with a fixed caption for one contact. Its OnRunScript override forwards the
 * banking object and contact to TanGeneratorSync.
 */
using System;
using System.Windows.Forms;

using Galvira.FinTS.Online;

namespace Galvira.FinTS.Forms
{
	public class FinScriptTanGeneratorSync : FinScript
	{
		protected override void OnRunScript(FinOnlineBanking aBanking, FinContact aContact)
		{
			aBanking.TanGeneratorSync(aContact);
		}

		public static void Execute(IWin32Window aParentWindow, FinContact aContact)
		{
			// A null contact is rejected here, before any script object is created or started.
			if (aContact == null)
				throw new ArgumentNullException();

			FinScriptTanGeneratorSync aScript = new FinScriptTanGeneratorSync();
			aScript.StartScript(aParentWindow, "TAN-Generator synchronisieren...", aContact);
		} // Execute
	} // FinScriptTanGeneratorSync
} // Galvira.FinTS.Forms
