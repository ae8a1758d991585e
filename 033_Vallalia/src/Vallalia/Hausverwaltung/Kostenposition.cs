using System;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// A cost position of a Hausverwaltung. Houses, units, owners and special costs refer to it by
	/// reference and id.
	/// </summary>
	[Serializable]
	public class Kostenposition : BaseObject
	{
		public Kostenposition() : base() { }
	}
}
