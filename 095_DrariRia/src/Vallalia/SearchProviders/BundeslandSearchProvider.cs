using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DrariRia;
using Vallalia.ComponentModel;

namespace Vallalia.SearchProviders
{
	/// <summary>
	/// Findet Bundesländer über die Nummer, das Kürzel oder den Namen; <see cref="FindBundesland"/> über die Nummer, die
	/// vorn im amtlichen Gemeindeschlüssel steht (<see cref="GemeindeNummerAnschriftConverter"/>).
	/// </summary>
	public class BundeslandSearchProvider : SearchProvider
	{
		public BundeslandSearchProvider(DataLayerService dataService)
			: base(dataService)
		{
		}

		public override bool Supports(Type type)
		{
			return typeof(Bundesland).IsAssignableFrom(type);
		}

		/// <summary>Das nicht gelöschte Bundesland mit der Nummer; <c>null</c>, wenn es keines gibt.</summary>
		public Bundesland FindBundesland(int nummer)
		{
			return DataService.GetList(typeof(Bundesland), null).Cast<Bundesland>().FirstOrDefault(b => b.Nummer == nummer);
		}

		protected override IEnumerable<string> GetKeys(BaseObject instance)
		{
			Bundesland bundesland = (Bundesland)instance;
			return new[] { bundesland.Nummer.ToString(CultureInfo.InvariantCulture), bundesland.Kuerzel, bundesland.Name };
		}

		protected override string GetName(BaseObject instance)
		{
			return ((Bundesland)instance).Name;
		}
	}
}
