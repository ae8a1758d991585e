namespace Vallalia.Utils.Ini
{
	/// <summary>
	/// Die Art der Zeile, auf der ein <see cref="IniReader"/> steht.
	/// </summary>
	public enum IniType
	{
		/// <summary>Eine leere Zeile.</summary>
		Empty,
		/// <summary>Eine Abschnittszeile „[Name]“.</summary>
		Section,
		/// <summary>Eine Zeile „Schlüssel=Wert“.</summary>
		Property,
		/// <summary>Eine Zeile, die mit „;“ oder „#“ beginnt.</summary>
		Comment
	}
}
