using System;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// Schlüssel der geladenen Bescheide eines Bausteins: Adresscode oder Mandantennummer, Bescheiddefinition und Jahr.
	/// </summary>
	internal struct BescheidKey : IEquatable<BescheidKey>
	{
		private readonly string adresscode;
		private readonly int mandantNummer;
		private readonly int bescheidDefinitionId;
		private readonly int jahr;

		public BescheidKey(string adresscode, int bescheidDefinitionId, int jahr)
		{
			this.adresscode = adresscode ?? string.Empty;
			this.mandantNummer = 0;
			this.bescheidDefinitionId = bescheidDefinitionId;
			this.jahr = jahr;
		}

		public BescheidKey(int mandantNummer, int bescheidDefinitionId, int jahr)
		{
			this.adresscode = string.Empty;
			this.mandantNummer = mandantNummer;
			this.bescheidDefinitionId = bescheidDefinitionId;
			this.jahr = jahr;
		}

		public bool Equals(BescheidKey other)
		{
			return string.Equals(adresscode, other.adresscode, StringComparison.Ordinal) && mandantNummer == other.mandantNummer
				&& bescheidDefinitionId == other.bescheidDefinitionId && jahr == other.jahr;
		}

		public override bool Equals(object obj)
		{
			return obj is BescheidKey && Equals((BescheidKey)obj);
		}

		public override int GetHashCode()
		{
			return ((adresscode ?? string.Empty).GetHashCode() * 31 + mandantNummer) * 31 + bescheidDefinitionId * 397 + jahr;
		}
	}
}
