using System;

namespace Vallalia.Data;

[Serializable]
public class BereichUnavailableException : InvalidOperationException
{
	public BereichUnavailableException(int bereichNummer) : base(string.Format("Bereich Nummer {0} ist nicht erreichbar.", bereichNummer))
	{
	}

	protected BereichUnavailableException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}
