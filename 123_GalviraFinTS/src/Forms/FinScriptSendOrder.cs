using System;
using System.Windows.Forms;
using Galvira.FinTS;
using Galvira.FinTS.Online;

namespace Galvira.FinTS.Forms
{
    /// <summary>
    /// A <c>FinScript</c> to submit one or more orders to the credit institute.
    /// </summary>
    public class FinScriptSendOrder : FinScript
    {
        /// <summary>
        /// Called by the <c>FinScript</c> when it is running a script.
        /// Sends one or more orders to the credit institute.
        /// </summary>
        /// <param name="aBanking">
        /// The <c>FinOnlineBanking</c> object to use for communication with the credit institute.
        /// </param>
        /// <param name="aContact">
        /// The specific <c>FinContact</c> from the global scope chosen for the credit institute.
        /// </param>
        protected override void OnRunScript(FinOnlineBanking aBanking, FinContact aContact)
        {
            FinOnlineBankingResult nResult;

            // Anmelden
            nResult = aBanking.BeginDialog(aContact, m_sCustID, false);
            // If the dialog cannot be opened, the script returns without calling TermDialog, so no
            // dialog is left to end.
            if (nResult != FinOnlineBankingResult.Ok)
                return;

            // Auftrag senden
            int nTanReqd;
            bool fWithTan;
            // Orders go out in array order within one dialog; the first order that does not return
            // Ok stops the loop, and every order after it is never sent.
            foreach (FinOrder aOrder in m_vOrders)
            {
                // The BPD give the TAN requirement per order type; any value above zero counts as
                // needing a TAN.
                nTanReqd = aContact.BPD.TanRequired(aOrder.OrderType);
                // A TAN is only requested for PIN/TAN contacts, so other contacts send every order
                // without a TAN whatever the BPD say.
                fWithTan = (aContact.IsPinTan && (nTanReqd > 0));
                nResult = aBanking.SendOrder(aOrder, fWithTan);
                if (nResult != FinOnlineBankingResult.Ok)
                    break;
            }

            // Abmelden
            aBanking.TermDialog();
        }

        /// <summary>
        /// Executes a <c>FinScriptSendOrder</c> that sends a single order to a credit institute.
        /// </summary>
        /// <param name="aParentWindow">
        /// The window to which dialogs and messages belong that may pop up during script execution. Cannot be null.
        /// </param>
        /// <param name="aContact">
        /// The specific <c>FinContact</c> from the global scope chosen for the credit institute.
        /// Cannot be null.
        /// </param>
        /// <param name="aOrder">
        /// The <c>FinOrder</c> to send to the credit institute.
        /// Cannot be null.
        /// </param>
        /// <param name="sCustID">
        /// The alphanumeric customer ID for the credit institute.
        /// Can be null if none is required.
        /// </param>
        public static void Execute(
            IWin32Window aParentWindow,
            FinContact aContact,
            FinOrder aOrder,
            string sCustID)
        {
            // The parent window is not checked here, although the documentation says it cannot be
            // null.
            if (aContact == null || aOrder == null)
                throw new ArgumentNullException();
            FinScriptSendOrder aScript = new FinScriptSendOrder(aOrder, sCustID);
            aScript.StartScript(aParentWindow, "Auftrag senden...", aContact);
        }

        /// <summary>
        /// Executes a <c>FinScriptSendOrder</c> that can send multiple orders to a credit institute.
        /// </summary>
        /// <param name="aParentWindow">
        /// The window to which dialogs and messages belong that may pop up during script execution. Cannot be null.
        /// </param>
        /// <param name="aContact">
        /// The specific <c>FinContact</c> from the global scope chosen for the credit institute.
        /// Cannot be null.
        /// </param>
        /// <param name="vOrders">
        /// An array of <c>FinOrder</c> objects to send to the credit institute.
        /// Cannot be null.
        /// </param>
        /// <param name="sCustID">
        /// The alphanumeric customer ID for the credit institute.
        /// Can be null if none is required.
        /// </param>
        public static void Execute(
            IWin32Window aParentWindow,
            FinContact aContact, 
            FinOrder[] vOrders,
            string sCustID)
        {
            // An empty array passes this check; the script then opens and closes a dialog without
            // sending anything.
            if (aContact == null || vOrders == null)
                throw new ArgumentNullException();
            FinScriptSendOrder aScript = new FinScriptSendOrder(vOrders, sCustID);
            aScript.StartScript(aParentWindow, "Aufträge senden...", aContact);
        }

        /// <summary>
        /// Constructor. Used by other static Execute() methods.
        /// </summary>
        /// <param name="aOrder">
        /// The order to send. Must not be null.
        /// </param>
        /// <param name="sCustID">
        /// The customer ID, or null if none is required.
        /// </param>
        public FinScriptSendOrder(FinOrder aOrder, string sCustID)
        {
            if (aOrder == null)
                throw new ArgumentNullException();
            // A single order is wrapped in a one-element array, so OnRunScript handles both
            // constructors the same way.
            m_vOrders = new FinOrder[1];
            m_vOrders[0] = aOrder;
            m_sCustID = sCustID;
        }

        /// <summary>
        /// Constructor. Used by other static Execute() methods.
        /// </summary>
        /// <param name="vOrders">
        /// An array of orders to send. Must not be null.
        /// </param>
        /// <param name="sCustID">
        /// The customer ID, or null if none is required.
        /// </param>
        public FinScriptSendOrder(FinOrder[] vOrders, string sCustID)
        {
            if (vOrders == null)
                throw new ArgumentNullException();
            // The caller's array is kept, not copied, so changing it before the script runs
            // changes what gets sent.
            m_vOrders = vOrders;
            m_sCustID = sCustID;
        }

        private FinOrder[] m_vOrders;
        private string m_sCustID;
    }
}
