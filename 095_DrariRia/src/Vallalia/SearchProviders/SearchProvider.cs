using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vallalia.ComponentModel;

namespace Vallalia.SearchProviders
{
	/// <summary>
	/// Findet Objekte eines Typs über einen Suchtext (die Eingabe in eine leere Eigenschaft des Eigenschaftenfensters, siehe
	/// <see cref="BaseObjectConverter"/>): ein Text, der einem Schlüssel des Objekts gleicht, findet nur die Objekte mit
	/// diesem Schlüssel; sonst die, deren Name den Text enthält (ohne Rücksicht auf Groß- und Kleinschreibung).
	/// </summary>
	public abstract class SearchProvider
	{
		private readonly DataLayerService dataService;

		protected SearchProvider(DataLayerService dataService)
		{
			if (dataService == null) throw new ArgumentNullException("dataService");
			this.dataService = dataService;
		}

		protected DataLayerService DataService
		{
			get { return dataService; }
		}

		/// <summary>Ob der Anbieter Objekte des Typs findet.</summary>
		public abstract bool Supports(Type type);

		/// <summary>Die Ids der nicht gelöschten Objekte des Typs, die der Text findet.</summary>
		public IEnumerable<long> FindIds(Type type, string searchText)
		{
			if (type == null) throw new ArgumentNullException("type");
			if (!Supports(type))
				throw new NotSupportedException(GetType().Name + " sucht keine " + type.Name + ".");
			string text = (searchText ?? string.Empty).Trim();
			if (text.Length == 0)
				return new long[0];
			List<BaseObject> all = dataService.GetList(type, null).Cast<BaseObject>().ToList();
			List<long> byKey = all.Where(o => GetKeys(o).Any(k => string.Equals(k, text, StringComparison.OrdinalIgnoreCase))).Select(o => o.Id).ToList();
			if (byKey.Count > 0)
				return byKey;
			return all.Where(o => (GetName(o) ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).Select(o => o.Id).ToList();
		}

		/// <summary>Die Schlüssel des Objekts, die ein Suchtext genau treffen muss (Nummern, Kürzel, Namen).</summary>
		protected abstract IEnumerable<string> GetKeys(BaseObject instance);

		/// <summary>Der Name des Objekts, in dem ein Suchtext ohne Treffer in den Schlüsseln gesucht wird.</summary>
		protected abstract string GetName(BaseObject instance);
	}
}
