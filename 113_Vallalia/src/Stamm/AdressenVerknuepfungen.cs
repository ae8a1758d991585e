/*
 * Holds a bindable list of address links and copies out a new list of only the entries whose
 * Direkt flag is set, keeping their order.
 */
using System;
using Vallalia.ComponentModel;

namespace Vallalia.Stamm
{
	[Serializable]
	public class AdressenVerknuepfungen : BindingListView<AdressenVerknuepfung>
	{
		public AdressenVerknuepfungen DirekteVerknuepfungen
		{
			get
			{
				AdressenVerknuepfungen result = new AdressenVerknuepfungen();

				foreach (AdressenVerknuepfung v in this)
					if (v.Direkt)
						result.Add(v);

				return result;
			}
		}
	}
}
