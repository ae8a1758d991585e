/*
 * Adds two serializable Guid properties, AfaArtGuid and SAfaArtGuid, to AfaArtErlaubteSAfa.
 */
using Vallalia.Rechnungswesen;
using System;

namespace Vallalia.Anlag.Lib
{
	[Serializable]
	public class AfaAfaArtErlaubteSAfa : AfaArtErlaubteSAfa
	{
		public Guid AfaArtGuid { get; set; }

		public Guid SAfaArtGuid { get; set; }
	}
}
