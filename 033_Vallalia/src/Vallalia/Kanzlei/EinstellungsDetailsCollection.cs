/*
 * Holds the setting details of one EinstellungsGruppe and keeps each item's Collection back
 * reference in step with membership: it is set on insert and cleared on remove and clear. Details
 * read their group and group id through this reference.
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
	public class EinstellungsDetailsCollection : BindingListView<EinstellungsDetails>
	{
		private readonly EinstellungsGruppe einstellungsGruppe;

		internal EinstellungsDetailsCollection(EinstellungsGruppe einstellungsGruppe)
		{
			this.einstellungsGruppe = einstellungsGruppe ?? throw new ArgumentNullException(nameof(einstellungsGruppe));
		}

		/// <inheritdoc />
		protected override void InsertItem(int index, EinstellungsDetails item)
		{
			if (item == null) throw new ArgumentNullException(nameof(item));

			item.Collection = this;
			base.InsertItem(index, item);
		}

		/// <inheritdoc />
		protected override void RemoveItem(int index)
		{
			// The item is fetched before removal because afterwards the index no longer points to
			// it.
			EinstellungsDetails item = this[index];
			base.RemoveItem(index);
			item.Collection = null;
		}

		/// <inheritdoc />
		protected override void ClearItems()
		{
			// A copy is taken because base.ClearItems empties the list whose items still need
			// their references reset.
			List<EinstellungsDetails> items = new List<EinstellungsDetails>(this);
			base.ClearItems();
			foreach (EinstellungsDetails item in items)
				item.Collection = null;
		}

		/// <inheritdoc />
		public override void AddRange(IEnumerable collection)
		{
			if (collection == null) throw new ArgumentNullException(nameof(collection));

			foreach (EinstellungsDetails item in collection)
				Add(item);
		}

		public EinstellungsGruppe Gruppe => einstellungsGruppe;
	}
}
