using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Vergleicht Anhänge nach ihrem Schlüssel: Art des Anhangs und <see cref="IAttachment.Id"/>.
	/// Zwei Objekte desselben Anhangs gelten so als gleich, auch wenn sie getrennt geladen wurden.
	/// </summary>
	public sealed class AttachmentKeyEqualityComparer : IEqualityComparer<IAttachment>
	{
		/// <summary>Gibt an, ob beide Anhänge denselben Schlüssel haben.</summary>
		public bool Equals(IAttachment x, IAttachment y)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x is null || y is null)
				return false;
			return x.GetType() == y.GetType() && x.Id == y.Id;
		}

		/// <summary>Gibt den Hashcode des Schlüssels zurück.</summary>
		public int GetHashCode(IAttachment obj)
		{
			return obj is null ? 0 : obj.GetType().GetHashCode() ^ obj.Id.GetHashCode();
		}
	}
}
