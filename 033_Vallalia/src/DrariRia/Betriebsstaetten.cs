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

		/// <summary>
		/// A new establishment (the client editor's "+") is one of the client's, made as MandantManager.LoadBetriebsstaetten
		/// makes the loaded ones, with a Guid of its own.
		/// </summary>
		protected override object AddNewCore()
		{
			var neu = new Betriebsstaette { Guid = Guid.NewGuid(), Mandant = Mandant, MandantLoaded = true, UnternehmenLoaded = true };
			Add(neu);
			return neu;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			removed = true;
		}
	}
}
