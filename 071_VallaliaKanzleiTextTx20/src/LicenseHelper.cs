/*
 * Reads license keys saved in the current LicenseManager context for the text control, server text
 * control and spell checker types, using each type's own assembly; none of the methods stores
 * anything.
 */
using System.ComponentModel;
using TXTextControl.Proofing;

namespace Vallalia.Kanzlei.Text.Tx20
{
	internal static class LicenseHelper
	{
		internal static string SetTextControlLicenseKey()
		{
			return LicenseManager.CurrentContext.GetSavedLicenseKey(typeof(InternalTextControl), typeof(InternalTextControl).Assembly);
		}

		internal static string SetServerTextControlLicenseKey()
		{
			return LicenseManager.CurrentContext.GetSavedLicenseKey(typeof(InternalServerTextControl), typeof(InternalServerTextControl).Assembly);
		}

		internal static string SetSpellCheckerlLicenseKey()
		{
			return LicenseManager.CurrentContext.GetSavedLicenseKey(typeof(TXSpellChecker), typeof(TXSpellChecker).Assembly);
		}
	}
}
