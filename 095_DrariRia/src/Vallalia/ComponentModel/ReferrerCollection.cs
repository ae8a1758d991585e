using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Die Objekte eines Typs, die über eine Eigenschaft auf ein Objekt verweisen (<see cref="DataLayerService.GetReferences"/>):
	/// die Zahl ist gleich bekannt, die Objekte selbst erst nach <see cref="DataLayerService.LoadReferences"/>
	/// (<see cref="DrariRia.UsageTreeForm"/>).
	/// </summary>
	public class ReferrerCollection : IEnumerable<BaseObject>
	{
		private readonly Type referrerType;
		private readonly PropertyDescriptor property;
		private readonly List<long> ids;
		private readonly List<BaseObject> referrers = new List<BaseObject>();

		internal ReferrerCollection(Type referrerType, PropertyDescriptor property, IEnumerable<long> ids)
		{
			if (referrerType == null) throw new ArgumentNullException("referrerType");
			if (property == null) throw new ArgumentNullException("property");
			this.referrerType = referrerType;
			this.property = property;
			this.ids = new List<long>(ids);
		}

		/// <summary>Der Typ der verweisenden Objekte.</summary>
		public Type ReferrerType
		{
			get { return referrerType; }
		}

		/// <summary>Die Eigenschaft, über die sie verweisen.</summary>
		public PropertyDescriptor Property
		{
			get { return property; }
		}

		/// <summary>Z.B. "Person (Anschrift Rechnung)".</summary>
		public string DisplayName
		{
			get
			{
				// The type's display name as BaseObjectConverter.GetDisplayName gives it.
				var attribute = (DisplayNameAttribute)Attribute.GetCustomAttribute(referrerType, typeof(DisplayNameAttribute), true);
				string typeName = attribute != null && !string.IsNullOrEmpty(attribute.DisplayName) ? attribute.DisplayName : referrerType.Name;
				return typeName + " (" + property.DisplayName + ")";
			}
		}

		/// <summary>Die Zahl der verweisenden Objekte, gelöschte eingeschlossen.</summary>
		public int Count
		{
			get { return ids.Count; }
		}

		/// <summary>Ob die Objekte geladen sind.</summary>
		public bool Loaded { get; private set; }

		internal IList<long> Ids
		{
			get { return ids; }
		}

		internal void SetReferrers(IEnumerable referrerObjects)
		{
			referrers.Clear();
			foreach (BaseObject referrer in referrerObjects)
				referrers.Add(referrer);
			Loaded = true;
		}

		public IEnumerator<BaseObject> GetEnumerator()
		{
			return referrers.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
