/*
 * Takes a snapshot of a Kostenstellengruppe's identity fields, together with extra fields set by
 * the caller and a nested list of further snapshots. GetPropertiesListBrowsable reflects once over
 * properties marked ListBrowsable and caches them in a fixed order.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using System.Reflection;
	using System.Collections.Generic;
	using System.ComponentModel;
	using Vallalia.ComponentModel;
	using System.Diagnostics;

    [Serializable()]
    [DebuggerDisplay("Gruppe Hist: {Am} - {VonDbInitialen} - {VonPlaintext}")]
    public class KostenstellengruppeHistory
    {
		private static List<PropertyInfo> listBrowsableProperties;

		public KostenstellengruppeHistory()
		{
			// HistoryList has only a getter, so it must be created here. The other constructor
			// chains to this one, so the list is never null.
			HistoryList = new List<KostenstellengruppeHistory>();
		}
		public KostenstellengruppeHistory(Kostenstellengruppe gruppe):this()
		{
			if (gruppe == null) { throw new ArgumentNullException(nameof(gruppe)); }
			AssignFrom(gruppe);
		}
		public void AssignFrom(Kostenstellengruppe gruppe)
		{
			// This throws before any field is written, so a null group leaves the snapshot
			// unchanged. IsPublic, VonDbInitialen, VonPlaintext, Am and HistoryList are never
			// overwritten here.
			if (gruppe == null) { throw new ArgumentNullException(nameof(gruppe)); }
			MandantId = gruppe.MandantId;
			Nummer = gruppe.Nummer;
			IstKtr = gruppe.IstKtr;
			Id = gruppe.Id;
			Bezeichnung = gruppe.Bezeichnung;
		}

		#region properties (IListBrowsable)

		[DisplayName("Gruppe")]
		[Description("Gruppe um die es sich handelt.")]
		[ListBrowsable(true)]
		public long Id { get; set; }

		[DisplayName("Bezeichnung")]
		[Description("Bezeichnung der Gruppe")]
		[ListBrowsable(true)]
		public string Bezeichnung { get; set; }

		public long Nummer { get; set; }

		public long MandantId { get; set; }

		public bool IstKtr { get; set; }

		public bool IsPublic { get; set; }

		public string VonDbInitialen { get; set; }

		public string VonPlaintext { get; set; }

		public DateTime Am { get; set; }

		public List<KostenstellengruppeHistory> HistoryList { get; }

		public static PropertyInfo[] GetPropertiesListBrowsable()
		{
			// The static cache is filled on the first call and reused after that.
			if (listBrowsableProperties == null)
			{
				var dict = new Dictionary<string, PropertyInfo>();
				foreach (PropertyInfo prop in typeof(KostenstellengruppeHistory).GetProperties(
					BindingFlags.Instance | BindingFlags.Public))
				{
					var attribs = prop.GetCustomAttributes(typeof(ListBrowsableAttribute), false);
					if (attribs != null && attribs.Length > 0)
					{
						if (attribs[0] is ListBrowsableAttribute lb && lb.Browsable)
						{
							dict.Add(prop.Name, prop);
						}
					}
				}

				var list = new List<PropertyInfo>();
				// Id and Bezeichnung come first, in this order, and any other marked property
				// follows in dictionary order. In this class only those two carry the attribute,
				// so the result is Id, Bezeichnung.
				foreach (var n in new string[]{"Id","Bezeichnung"})
				{
					if (dict.TryGetValue(n, out var p))
					{
						list.Add(p);
						dict.Remove(n);
					}
				}
				if (dict.Count > 0)
				{
					list.AddRange(dict.Values);
				}
				listBrowsableProperties = list;
			}
			// ToArray hands out a fresh array, so callers cannot alter the cached list.
			return listBrowsableProperties.ToArray();
		}

		#endregion

	}
}
