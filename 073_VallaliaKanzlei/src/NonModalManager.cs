/*
 * Wraps a NonModalAppManager for one owner form: AddNonModalApp and CanClose are passed straight
 * to it, and closing the owner is cancelled when CheckRunningProgs returns false, except during a
 * Windows shutdown.
 */
using Vallalia.Interop;
using System.Windows.Forms;

namespace Vallalia.Kanzlei
{
    internal class NonModalManager : INonModalAppManager
    {
        private readonly Form owner;
        private readonly NonModalAppManager appMgr;

        internal NonModalManager(Form owner)
            : base()
        {
            // With a null owner no closing handler is attached, and only the pass-through members
            // take effect.
            if (owner != null)
            {
                owner.FormClosing += OnOwnerFormClosing;
            }
            this.owner = owner;
            this.appMgr = new NonModalAppManager();
        }

        private void OnOwnerFormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.WindowsShutDown && !appMgr.CheckRunningProgs(owner))
            {
                e.Cancel = true;
            }
        }

        public void AddNonModalApp(INonModalApp interopInstance, string progName)
        {
            appMgr.AddNonModalApp(interopInstance, progName);
        }

        public bool CanClose { get { return appMgr.CanClose; } }
    }
}
