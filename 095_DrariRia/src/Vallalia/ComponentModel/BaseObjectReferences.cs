using System;
using System.Collections.Generic;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Die Verweise auf ein Objekt, je verweisendem Typ und Eigenschaft eine <see cref="ReferrerCollection"/>
	/// (<see cref="DataLayerService.GetReferences"/>).
	/// </summary>
	public class BaseObjectReferences
	{
		private readonly BaseObject instance;
		private readonly List<ReferrerCollection> referrers;

		internal BaseObjectReferences(BaseObject instance, IEnumerable<ReferrerCollection> referrers)
		{
			if (instance == null) throw new ArgumentNullException("instance");
			this.instance = instance;
			this.referrers = new List<ReferrerCollection>(referrers);
		}

		/// <summary>Das Objekt, auf das verwiesen wird.</summary>
		public BaseObject Instance
		{
			get { return instance; }
		}

		/// <summary>Die Verweise, auch die ohne verweisende Objekte (Zahl 0).</summary>
		public IList<ReferrerCollection> Referrers
		{
			get { return referrers.AsReadOnly(); }
		}
	}
}
