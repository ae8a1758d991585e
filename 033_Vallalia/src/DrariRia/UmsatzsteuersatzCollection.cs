using System;
using System.Collections.ObjectModel;

namespace DrariRia
{
	/// <summary>
	/// Eine Liste von Umsatzsteuergruppen sortiert nach Datum.
	/// </summary>
	[Serializable]
	public class UmsatzsteuersatzCollection : Collection<UmsatzsteuerLand>
	{
		/// <summary>
		/// Fügt ein Element am angegebenen Index in die Sammlung ein.
		/// </summary>
		/// <param name="index">Der nullbasierte Index, an dem item eingefügt werden soll.</param>
		/// <param name="item">Das Objekt, das eingefügt werden soll. Der Wert kann null für Verweistypen sein.</param>
		protected override void InsertItem(int index, UmsatzsteuerLand item)
		{
			// Items are kept sorted with the newest GueltigAb first, and the index the caller asks
			// for is ignored.
			if (item == null)
				throw new ArgumentNullException("item");
			if (item.Geloescht)
				throw new InvalidOperationException("Das hinzufügen eines gelöschten Item ist nicht möglich.");

			// A new item goes before the first item it is strictly later than, so an item with the
			// same date goes after the existing ones, e.g. dates 2020, 2019 plus a new 2019 give
			// 2020, 2019, new 2019.
			for (int i = 0; i < Count; i++)
			{
				if (item.GueltigAb > this[i].GueltigAb)
				{
					base.InsertItem(i, item);
					return;
				}
			}
			base.InsertItem(Count, item);
		}

		/// <summary>
		/// Ersetzt das Element am angegebenen Index.
		/// </summary>
		/// <param name="index">Der nullbasierte Index des zu ersetzenden Elements.</param>
		/// <param name="item">Der neue Wert für das angegebene Element. Der Wert kann null für Verweistypen sein.</param>
		protected override void SetItem(int index, UmsatzsteuerLand item)
		{
			// Replacing in place would bypass the date order, so indexed assignment is rejected.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Gibt die am Stichtag gültige Umsatzsteuer zurück.
		/// </summary>
		/// <param name="stichtag">Das Stichtagsdatum.</param>
		/// <returns>Die am Stichtag gültige Umsatzsteuer oder null.</returns>
		public UmsatzsteuerLand GetUmsatzsteuer(DateTime stichtag)
		{
			for (int i = 0; i < Count; i++)
			{
				UmsatzsteuerLand umsatzsteuer = this[i];
				// Relies on newest-first order: the first entry that starts on or before the key
				// date is the valid rate. Only dates are compared, and the result is null when the
				// key date is before every entry.
				if (stichtag.Date >= umsatzsteuer.GueltigAb.Date)
					return umsatzsteuer;
			}
			return null;
		}
	}
}
