namespace Vallalia.Kanzlei
{
	/// <summary>Beschreibt einen kumulierten zusätzlichen Kundeninfo-Datenwert.</summary>
	/// <remarks>
	/// Dieser Datenwert beschreibt die Anzahl der Adressen, die einen Kundeninfo-Wert teilen.
	/// </remarks>
	public class KundenInfoCumulatedValue
	{
		private readonly int count;
		private readonly string value;
		private readonly string displayValue;

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="KundenInfoCumulatedValue"/>-Klasse.
		/// </summary>
		/// <param name="count">Die Anzahl der Adressen.</param>
		/// <param name="value">Der gemeinsame Wert.</param>
		public KundenInfoCumulatedValue(int count, string value)
		{
			// The display text is built once in the constructor. Because the fields are readonly,
			// it always matches Count and Value.
			this.count = count;
			this.value = value;
			// Only CRLF pairs are flattened to spaces, and a lone LF stays. For example, count 3
			// and "A\r\nB" give "A B (bei 3 Adressen)". A null value throws here.
			this.displayValue = $"{value.Replace("\r\n", " ")} (bei {count} Adressen)";
		}

		/// <summary>
		/// Ruft den Wert ab, der von den Adressen geteilt wird.
		/// </summary>
		public string Value => value;

		/// <summary>
		/// Ruft die Anzahl der Adressen ab, die den Wert gemeinsam haben.
		/// </summary>
		public int Count => count;

		/// <summary>
		/// Ruft den für die Anzeige formatierten Wert ab. 
		/// </summary>
		public string DisplayValue => displayValue;
	}
}
