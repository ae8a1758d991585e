using System;
using System.Collections.Generic;
using DrariRia;
using Vallalia.ComponentModel;

namespace Vallalia.SearchProviders
{
	/// <summary>
	/// Findet Länder über den ISO-Code (zwei Buchstaben oder numerisch) oder den Namen (<see cref="LandConverter"/>).
	/// </summary>
	public class LandSearchProvider : SearchProvider
	{
		public LandSearchProvider(DataLayerService dataService)
			: base(dataService)
		{
		}

		public override bool Supports(Type type)
		{
			return typeof(Land).IsAssignableFrom(type);
		}

		protected override IEnumerable<string> GetKeys(BaseObject instance)
		{
			Land land = (Land)instance;
			return new[] { land.ISOCode2, land.ISOCodeNum, land.Name };
		}

		protected override string GetName(BaseObject instance)
		{
			return ((Land)instance).Name;
		}
	}
}
