using System;
using System.ComponentModel;
using Vallalia.Kanzlei.Text;

namespace Vallalia.Kanzlei.Text20
{
	/// <summary>
	/// Arguements zum Event BeforeRebuildTargetArea
	/// </summary>
	public class BeforeRebuildTargetAreaEventArgs : CancelEventArgs
	{
		private readonly ITxTargetArea area;

		/// <summary>
		/// Erstellt eine neue Instanz von <c>BeforeRebuildTargetAreaEventArgs</c>.
		/// </summary>
		public BeforeRebuildTargetAreaEventArgs (bool cancel, ITxTargetArea area)
			: base (cancel)
		{
			// Rejecting null here means handlers of BeforeRebuildTargetArea can always read Area
			// without checking it. Cancel starts with the value passed in.
			if (area == null)
				throw new ArgumentNullException ("area");
			this.area = area;
		}

		/// <summary>
		/// Die Targetarea, die gleich neu aufbereitet wird.
		/// </summary>
		public ITxTargetArea Area
		{
			get { return this.area; }
		}
	}
}
