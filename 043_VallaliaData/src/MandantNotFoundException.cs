/*
 * Argument exception whose message names the Mandant number that was not found; the protected
 * constructor restores it during serialization.
 */
using System;

namespace Vallalia.Data;

[Serializable]
public class MandantNotFoundException : ArgumentException
{
	[CLSCompliant(false)]
	public MandantNotFoundException(uint mandantennummer) : base(string.Format("Mandant Nummer {0} nicht gefunden.", mandantennummer))
	{
	}

	protected MandantNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}
