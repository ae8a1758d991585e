/*
 * Collects every Rechtsform record except the Unknown and Sonstige kinds into a RechtsformDatas,
 * using clones whose ErstelltVonFirmaId is set to 0.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace DrariRia.Update.Rechtsformen
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class RechtsformenExporter : RechtsformManager
	{
		public RechtsformenExporter(string laufwerk) : base(laufwerk)
		{
		}

		public RechtsformDatas StartExport()
		{
			RechtsformDatas rechtsformenDatas = new RechtsformDatas();
			Dictionary<long, Rechtsform> rechtsformen = base.LoadRechtsformen();
			foreach(Rechtsform rf in rechtsformen.Values) {
				if(rf.RF != Vallalia.Rechtsformen.Unknown && rf.RF != Vallalia.Rechtsformen.Sonstige) {
					// The clone, not the loaded record, gets ErstelltVonFirmaId 0, so the records
					// returned by LoadRechtsformen keep their values.
					Rechtsform r = (Rechtsform) rf.Clone(true);
					r.ErstelltVonFirmaId = 0;
					rechtsformenDatas.Rechtsformen.Add(r);
				}
			}
			return rechtsformenDatas;
		}

	}
}
