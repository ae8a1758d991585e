/*
 * Saves every Rechtsform from a RechtsformDatas through the inherited SaveRechtsform in one
 * transaction, which is committed only after all of them were saved.
 */
using System.Data.Common;
using DrariRia;
using Vallalia;

namespace DrariRia.Update.Rechtsformen
{
	internal sealed class RechtsformenImporter : RechtsformManager
	{
		public RechtsformenImporter(ManagerPool pool) : base(pool)
		{
		}
		public void StartImport(RechtsformDatas rechtsformenDatas)
		{
			using(DbTransaction txn = this.Connection.StartTransaction()) {
				foreach(Rechtsform rf in rechtsformenDatas.Rechtsformen) {
					// Reset again on import, so a record saved this way carries ErstelltVonFirmaId
					// 0 even if the file held another value.
					rf.ErstelltVonFirmaId = 0;
					base.SaveRechtsform(rf);
				}
				if(txn != null)
					txn.Commit();
			}
		}
	}
}
