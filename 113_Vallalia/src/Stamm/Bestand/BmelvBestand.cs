/*
 * Holds a list of KontoBestandBase entries under a BmelvHauptgruppe, together with a numeric and a
 * textual subgroup, all fixed at construction. GetBuchungenTiere filters that list down to its
 * KontoBestandTiere entries.
 */
using System.Data.Common;

using Vallalia.Data;
using Vallalia.ComponentModel;

using Vallalia.Rechnungswesen;

namespace Vallalia.Stamm.Bestand
{
	#region BmelvBestand class
	public class BmelvBestand
	{
		readonly BmelvHauptgruppe hg;
		readonly string ugBezeichnung;
		readonly int ugCode;
		readonly BindingListView<KontoBestandBase> buchungen;

		public BmelvBestand(BmelvHauptgruppe hg, int ugCode, string ugBezeichnung, BindingListView<KontoBestandBase> buchungen)
		{
			this.hg = hg;
			this.ugCode = ugCode;
			this.ugBezeichnung = ugBezeichnung;
			this.buchungen = buchungen;
		}

		public BmelvHauptgruppe Hauptgruppe
		{
			get { return hg; }
		}

		public string UgBezeichnung
		{
			get { return ugBezeichnung; }
		}

		public int UgCode
		{
			get { return ugCode; }
		}

		public BindingListView<KontoBestandBase> Buchungen
		{
			get { return buchungen; }
		}

		/// <summary>
		/// Builds a new list on each call, so adding to the result does not change Buchungen. If
		/// Buchungen has no KontoBestandTiere entries, the result is an empty list.
		/// </summary>
		public BindingListView<KontoBestandTiere> GetBuchungenTiere()
		{
			BindingListView<KontoBestandTiere> buchungen =
				new BindingListView<KontoBestandTiere>();
			foreach (KontoBestandBase bestand in Buchungen)
			{
				if (bestand is KontoBestandTiere)
					buchungen.Add((KontoBestandTiere)bestand);
			}
			return buchungen;
		}
	}
	#endregion
}
