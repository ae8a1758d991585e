/*
 * Holds the columns of one DruckVorlage and gives every inserted column a back reference to this
 * list, which the column uses for its position and template. Null items are rejected, and AddRange
 * passes each element through Add so the same rule applies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei.DataAccess;

namespace Vallalia.Kanzlei
{
	/// <inheritdoc />
	[Serializable]
	public class DruckSpalteCollection : BindingListView<DruckSpalte>
	{
		private readonly DruckVorlage druckVorlage;

		internal DruckSpalteCollection(DruckVorlage druckVorlage)
		{
			this.druckVorlage = druckVorlage ?? throw new ArgumentNullException(nameof(druckVorlage));
		}

		/// <inheritdoc />
		protected override void InsertItem(int index, DruckSpalte item)
		{
			if (item == null) throw new ArgumentNullException(nameof(item));

			item.Collection = this;
			base.InsertItem(index, item);
		}

		/// <inheritdoc />
		public override void AddRange(IEnumerable collection)
		{
			if (collection == null) throw new ArgumentNullException(nameof(collection));

			foreach (DruckSpalte item in collection)
				Add(item);
		}

		public DruckVorlage Vorlage => druckVorlage;
	}
}
