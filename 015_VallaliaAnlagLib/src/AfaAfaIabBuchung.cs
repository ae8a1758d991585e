/*
 * Exposes an IAB booking's entry number, taken from its balance booking when present, otherwise
 * from a positive VB entry number.
 */
using System;
using System.Xml.Serialization;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
	[Serializable]
	public class AfaAfaIabBuchung : AfaIabBuchung
	{
		public AfaAfaIabBuchung()
		{
		}

		public long? Erfassungnummer
		{
			get
			{
				if (BilanzBuchung != null)
				{
					return BilanzBuchung.Nummer;
				}
				if (VbErfassungsnummer > 0)
				{
					return VbErfassungsnummer;
				}
				return null;
			}
		}
	}
}
