using System;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// A managed property of a Hausverwaltung. Houses, units, unit types, cost rates, settlements
	/// and the other Hausverwaltung records refer to it by reference and id.
	/// </summary>
	[Serializable]
	public class Objekt : BaseObject
	{
		public Objekt() : base() { }
	}
}
