/*
 * Carries AfA laws and their allowed special-AfA entries as one serializable unit, and links each
 * entry's two numeric type ids to the GUIDs of the matching types found in the laws.
 */
using System;
using System.Collections.Generic;

using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Stammdaten.Updater
{
	/// <summary>
	/// Enthält die AfA-Gesetze und die erlaubten Sonder-AfAs
	/// </summary>
	[Serializable]
	public class AfaGesetzDatas
	{
		private readonly List<AfaGesetz> gesetze;
		private readonly List<AfaAfaArtErlaubteSAfa> erlaubteSAfas;

		public AfaGesetzDatas()
		{
			this.gesetze = new List<AfaGesetz>();
			this.erlaubteSAfas = new List<AfaAfaArtErlaubteSAfa>();
		}

		public List<AfaGesetz> Gesetze => this.gesetze;
		public List<AfaAfaArtErlaubteSAfa> ErlaubteSAfas => this.erlaubteSAfas;

		/// <summary>
		/// Scans the laws in list order and keeps the first match for each id, stopping once both
		/// are found. For example, with AfaArtId 5 and ErlaubteSafaArtId 9, law A holding type 5
		/// and law B holding type 9, the entry gets the GUIDs of A's type 5 and B's type 9.
		/// </summary>
		internal void SetErlaubteSAfAsGuids()
		{
			AfaArt afaArt = null;
			AfaArt erlaubteSafaArt = null;

			foreach (var erlaubteSAfa in ErlaubteSAfas)
			{
				// Each entry searches its own pair, so a type found for an entry that stays unresolved is not carried over.
				afaArt = null;
				erlaubteSafaArt = null;
				foreach(var gesetz in Gesetze)
				{
					if (afaArt is null)
					{
						// A miss gives null through the null-conditional, so the next law is tried
						// for this id.
						afaArt = gesetz.GesetzAfaArten.Find(f => f.EigenschaftId == erlaubteSAfa.AfaArtId)?.Eigenschaft;
					}
					if (erlaubteSafaArt is null)
					{
						erlaubteSafaArt = gesetz.GesetzAfaArten.Find(f => f.EigenschaftId == erlaubteSAfa.ErlaubteSafaArtId)?.Eigenschaft;
					}

					if (afaArt is not null && erlaubteSafaArt is not null)
						break;
				}

				// Entries with either id unresolved keep their existing GUIDs.
				if(afaArt is not null && erlaubteSafaArt is not null)
				{
					erlaubteSAfa.AfaArtGuid = afaArt.AfaArtGuid;
					erlaubteSAfa.SAfaArtGuid = erlaubteSafaArt.AfaArtGuid;

					afaArt = null;
					erlaubteSafaArt = null;
				}
			}
		}
	}
}
