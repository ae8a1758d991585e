using System;
using System.Linq;
using Vallalia.ComponentModel;

namespace DrariRia
{
	/// <summary>
	/// The permanent establishments (Betriebsstätten) of a client (Mandant).
	/// </summary>
	[Serializable]
	public class Betriebsstaetten : BindingListView<BetriebsstaetteBase>
	{
		private bool removed;

		public Betriebsstaetten(Mandant mandant)
		{
			Mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
		}

		/// <summary>The client the establishments belong to.</summary>
		public Mandant Mandant { get; }

		/// <summary>True when an establishment was removed, or one of them holds unsaved changes.</summary>
		public bool Changed
		{
			get { return removed || this.Any(b => b.Changed); }
			set
			{
				removed = value;
				if (!value)
				{
					foreach (BetriebsstaetteBase b in this)
						b.Changed = false;
				}
			}
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			removed = true;
		}
	}
}
