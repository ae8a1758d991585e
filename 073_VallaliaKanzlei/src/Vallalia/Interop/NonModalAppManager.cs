using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Vallalia.Interop
{
	/// <summary>
	/// Holds the non-modal modules with their program names, so the owner can see which are still
	/// running before it closes.
	/// </summary>
	public class NonModalAppManager
	{
		private readonly List<KeyValuePair<INonModalApp, string>> apps = new List<KeyValuePair<INonModalApp, string>>();

		public void AddNonModalApp(INonModalApp interopInstance, string progName)
		{
			if (interopInstance == null)
			{
				return;
			}
			lock (apps)
			{
				apps.Add(new KeyValuePair<INonModalApp, string>(interopInstance, progName));
			}
		}

		/// <summary>
		/// True when none of the added modules is still running.
		/// </summary>
		public bool CanClose
		{
			get { return GetRunningProgs().Count == 0; }
		}

		/// <summary>
		/// Returns true when the owner may close; otherwise tells the user which programs are
		/// still open and returns false.
		/// </summary>
		public bool CheckRunningProgs(IWin32Window owner)
		{
			List<string> running = GetRunningProgs();
			if (running.Count == 0)
			{
				return true;
			}
			StringBuilder sb = new StringBuilder("Folgende Programme sind noch geöffnet und müssen zuerst beendet werden:");
			sb.AppendLine();
			foreach (string name in running)
			{
				sb.AppendLine();
				sb.Append(name);
			}
			MessageBox.Show(owner, sb.ToString(), "Vallalia", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}

		/// <summary>
		/// Drops the modules that have ended and returns the names of the others.
		/// </summary>
		private List<string> GetRunningProgs()
		{
			lock (apps)
			{
				apps.RemoveAll(a => !a.Key.IsRunning);
				return apps.ConvertAll(a => a.Value);
			}
		}
	}
}
