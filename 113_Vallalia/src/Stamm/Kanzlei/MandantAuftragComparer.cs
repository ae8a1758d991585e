using System;
using System.Collections.Generic;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Vergleicht Mandantenaufträge nach Adresscode, Auftragscode (ohne Groß-/Kleinschreibung) und Veranlagungszeitraum,
	/// gleich welche Klasse sie darstellt (z. B. Mandantenauftrag und Auftragsschlüssel).
	/// </summary>
	public sealed class MandantAuftragComparer : IEqualityComparer<IMandantenAuftrag>
	{
		public static readonly MandantAuftragComparer Key = new MandantAuftragComparer();

		private MandantAuftragComparer()
		{
		}

		public bool Equals(IMandantenAuftrag x, IMandantenAuftrag y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			return string.Equals(x.Adresscode ?? string.Empty, y.Adresscode ?? string.Empty, StringComparison.OrdinalIgnoreCase)
				&& string.Equals(x.Auftragscode ?? string.Empty, y.Auftragscode ?? string.Empty, StringComparison.OrdinalIgnoreCase)
				&& x.VZR == y.VZR;
		}

		public int GetHashCode(IMandantenAuftrag obj)
		{
			if (obj == null) return 0;
			return string.Join("\t", (obj.Adresscode ?? string.Empty).ToLowerInvariant(),
				(obj.Auftragscode ?? string.Empty).ToLowerInvariant(), obj.VZR.ToString()).GetHashCode();
		}
	}
}
