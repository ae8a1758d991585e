/*
 * Argument exception whose message names the Bereich number that was not found; the protected
 * constructor restores it during serialization.
 */
using System;

namespace Vallalia.Data;

[Serializable]
public class BereichNotFoundException : ArgumentException
{
	[CLSCompliant(false)]
	public BereichNotFoundException(uint bereichNummer) : base(string.Format("Bereich Nummer {0} nicht gefunden.", bereichNummer))
	{
	}

	protected BereichNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}
