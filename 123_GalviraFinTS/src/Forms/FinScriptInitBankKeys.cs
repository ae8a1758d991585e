using System;
using System.Windows.Forms;
using Galvira.FinTS;
using Galvira.FinTS.Online;


namespace Galvira.FinTS.Forms
{
	/// <summary>
	/// Script implementation for initiating a communications dialog with a financial institution
	/// for the purpose of exchanging bank keys. Implemented as a OnlineBanking specific FinScript.
	/// </summary>
	public class FinScriptInitBankKeys : FinScript
	{
		protected override void OnRunScript(FinOnlineBanking aBanking, FinContact aContact)
			{
			aBanking.InitBankKeys(aContact);
			}

		public static void Execute(IWin32Window aParentWindow, FinContact aContact)
			{
			// The contact is checked here because StartScript itself only checks the heading.
			if (aContact == null)
				throw new ArgumentNullException();

			FinScriptInitBankKeys script = new FinScriptInitBankKeys();
			// Blocks until the key exchange dialog has finished and the docket window is closed or
			// hidden.
			script.StartScript(aParentWindow, "Bankschlüssel abrufen...", aContact);
			}
		}
	}
