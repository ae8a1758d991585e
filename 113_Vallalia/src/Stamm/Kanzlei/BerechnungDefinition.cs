using System;
using System.Diagnostics;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Berechnung-Definition.
	/// </summary>
	/// <remarks>Direkter Nachfolger von <see cref="BescheidDefinition"/>; beerbt alle öffentlichen Eigenschaften.</remarks>
	[Serializable]
	[DebuggerDisplay("Berechnung {Id} {Bezeichnung}")]
	public class BerechnungDefinition : BescheidDefinition
	{
		/// <summary>
		/// The row is passed unchanged to BescheidDefinition, which does all parsing.
		/// </summary>
		internal BerechnungDefinition(string[] row) : base(row)
		{}
	}
}
