#region Using Directives

using System;

#endregion

namespace DrariRia.Import
{
	/// <summary>
	/// Legt fest, welche Sachkontenstammdaten übernommen werden sollen.
	/// </summary>
	[Flags]
	public enum SachkontenUebernahme
	{
		/// <summary>
		/// Es sollen keine Sachkonten übernommen werden.
		/// </summary>
		None = 0,

		/// <summary>
		/// Die Liegenden Sachkonten werden Mandantenübergreifend angelegt.
		/// </summary>
		Vorprogramm = 1,

		/// <summary>
		/// Die Eigenschaften der Liegenden Sachkonten werden Mandantenübergreifend angelegt.
		/// </summary>
		EigenschaftenVorprogramm = 2
	}
}
