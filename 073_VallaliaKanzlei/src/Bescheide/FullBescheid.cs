/*
 * Extends the notice with its change history, its letters and the responsible clerk's name.
 * AddAenderung and AddBrief set the back reference on each item before storing it. Aenderungen is
 * a read-only view over the live list, so it shows later additions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Vallalia.Stamm.Sachbearbeiter;

namespace Vallalia.Kanzlei.Bescheide
{
	[Serializable]
	public class FullBescheid : BescheidBase
	{
		private readonly List<BescheidAenderung> aenderungen;
		private readonly ReadOnlyCollection<BescheidAenderung> roAenderungen;
		private readonly List<BescheidBrief> briefe;
		private string zustaendiger;

		public FullBescheid()
		{
			this.aenderungen = new List<BescheidAenderung>();
			this.roAenderungen = this.aenderungen.AsReadOnly();
			this.briefe = new List<BescheidBrief>();
		}

		#region Properties
		[DisplayName("Zuständiger")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string Zustaendiger
		{
			get
			{
				// Looked up once and then cached. ZustSbNum 0 yields "niemand" and an unknown
				// number yields an empty string; later changes to ZustSbNum are not reflected.
				if (this.zustaendiger == null)
				{
					if (this.ZustSbNum != 0)
					{
						this.zustaendiger = SachbearbeiterCache.GetName(this.ZustSbNum);
						if (this.zustaendiger == null)
						{
							this.zustaendiger = string.Empty;
						}
					}
					else
					{
						this.zustaendiger = "niemand";
					}
				}
				return this.zustaendiger;
			}
		}

		public ReadOnlyCollection<BescheidAenderung> Aenderungen			
		{
			get { return this.roAenderungen; }
		}

		internal void AddAenderung(BescheidAenderung aenderung)
		{
			aenderung.Bescheid = this;
			this.aenderungen.Add(aenderung);
		}

		internal void AddBrief(BescheidBrief brief)
		{
			brief.Bescheid = this;
			this.briefe.Add(brief);
		}
		#endregion
	}
}
