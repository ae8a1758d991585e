using System;
using System.Windows.Forms;
using Galvira.FinTS.Online;

namespace Galvira.FinTS.Forms {

	/// <summary>
	/// Provides a script for synchronizing a financial contact relationship.
	/// </summary>
	public class FinScriptSyncContact : FinScript {

		/// <summary>
		/// Overrides the FinScript method to synchronize a financial contact relationship.
		/// </summary>
		protected override void OnRunScript(FinOnlineBanking aBanking, FinContact aContact) {

			aBanking.SyncContact(aContact);
		}
	
		/// <summary>
		/// Synchronizes the specified financial contact relationship.
		/// </summary>
		public static void Execute(IWin32Window aParentWindow, FinContact aContact) {
			// A contact is required because the script runs against it once the dialog starts.
			if (aContact == null) {
				throw new ArgumentNullException();
			}

			FinScriptSyncContact aScript = new FinScriptSyncContact();
			// The caption is shown to the user in German, like the other dialog text.
			aScript.StartScript(aParentWindow, "Bankzugang synchronisieren...", aContact);
		}
	}
}
