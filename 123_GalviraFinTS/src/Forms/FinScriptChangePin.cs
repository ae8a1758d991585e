using System;
using System.Windows.Forms;
using Galvira.FinTS;
using Galvira.FinTS.Forms;
using Galvira.FinTS.Online;

namespace Galvira.FinTS.Forms
{
    /// <summary>
    /// A <c>FinScript</c> subclass that can change the PIN at the cedit institute.
    /// </summary>
    public class FinScriptChangePin : FinScript
    {
        /// <summary>
        /// Called by the <c>FinScript</c> when it is running a script.
        /// Changes the online PIN at the credit institute.
        /// </summary>
        /// <param name="aBanking">
        /// The <c>FinOnlineBanking</c> object to use for communication with the credit institute.
        /// </param>
        /// <param name="aContact">
        /// The specific <c>FinContact</c> from the global scope chosen for the credit institute.
        /// </param>
        protected override void OnRunScript(FinOnlineBanking aBanking, FinContact aContact)
        {
            // Everything about the PIN change, including any prompts, is left to ChangePin; the
            // script adds no dialog handling of its own.
            aBanking.ChangePin(aContact);
        }

        /// <summary>
        /// Executes a <c>FinScriptChangePin</c>.
        /// </summary>
        /// <param name="aParentWindow">
        /// The window to which dialogs and messages belong that may pop up during script execution. Cannot be null.
        /// </param>
        /// <param name="aContact">
        /// The specific <c>FinContact</c> from the global scope chosen for the credit institute.
        /// Cannot be null.
        /// </param>
        public static void Execute(IWin32Window aParentWindow, FinContact aContact)
        {
            // The parent window is not checked here, although the documentation says it cannot be
            // null.
            if (aContact == null)
                throw new ArgumentNullException();
            FinScriptChangePin aScript = new FinScriptChangePin();
            aScript.StartScript(aParentWindow, "Online-PIN ändern...", aContact);
        }
    }
}
