// Aus den Aufrufern (Notiz, NotizManager) geschrieben.
using System;
using Vallalia.ApplicationServices;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Die Leistungserfassungen eines Vorgangs.
	/// </summary>
	[Serializable]
	[CLSCompliant(false)]
	public class LeaErfassungCollection : Vallalia.ComponentModel.BindingListView<ILeaErfassung>
	{
		/// <summary>
		/// Die Summe der erfassten Zeiten.
		/// </summary>
		public TimeSpan TotalTime
		{
			get
			{
				TimeSpan total = TimeSpan.Zero;
				foreach (ILeaErfassung lea in this)
					total += lea.Zeit;
				return total;
			}
		}
	}
}
