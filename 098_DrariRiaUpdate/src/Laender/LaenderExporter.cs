/*
 * Builds an in-memory, serializable snapshot of every country not marked deleted. It reads their
 * ids, loads each Land through the inherited LandManager loaders, and copies the country into a
 * LandFileData keyed by ISO code. Each LandFileData gets the land's fields and its active
 * Bundesland assignments, each with its active church-tax entries. For EU countries only, it also
 * gets the non-deleted VAT rate sets. The result is the LandFileDatas graph that LaenderFile.Save
 * writes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia;
using Vallalia.Data;
using DrariRia;

namespace DrariRia.Update.Laender
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class LaenderExporter : LandManager
	{
		public LaenderExporter(string laufwerk) : base(laufwerk)
		{
		}

		public LandFileDatas StartExport()
		{
			LandFileDatas lfds = new LandFileDatas();
			List<long> laenderids = new List<long>();
			// Ids are collected first and the reader is disposed before any loader call, so the
			// per-land loads below run only after this reader is closed.
			using(var reader = VallaliaDataConnector.ExecuteReader(this.Connection, "SELECT id FROM land WHERE geloescht = FALSE")) {
				while(reader.Read())
					laenderids.Add(VallaliaSQLValues.GetLong(reader, 0));
			}
			if(laenderids.Count == 0)
				return lfds;
			foreach(long landid in laenderids) {
				Land land = base.LoadLand(landid);
				base.LoadBundeslaender(land);
				base.LoadUmsatzsteuerList(land);
				// An empty or non-numeric ISOCodeNum becomes 0, e.g. "276" gives 276 but "" gives
				// 0; the importer writes that back as the string "0".
				LandFileData lfd = new LandFileData(land.ISOCode2, land.Name, land.EULand, land.Vorwahl, land.PLZFormat, land.Waehrung, (int) land.Kennung,
					land.BezeichnungStaatsangehoerigkeit, land.WaehrungBez, int.TryParse(land.ISOCodeNum, out int isoNum) ? isoNum : 0, land.UStIdLaenderkennung, land.EULandAb, land.EULandBis);
				// The dictionary is keyed by ISO2, so two undeleted lands with the same code make
				// Dictionary.Add throw and abort the whole export.
				lfds.Laender.Add(lfd.ISO2, lfd);
				foreach(StichtagZuordnung<Bundesland> bundeslandZuordnung in land.Bundeslaender) {
					if(!bundeslandZuordnung.Geloescht && !bundeslandZuordnung.Eigenschaft.Geloescht) {
						LandFileDataBl lfdb = new LandFileDataBl(bundeslandZuordnung.Eigenschaft.Nummer, bundeslandZuordnung.Eigenschaft.Kuerzel,
							bundeslandZuordnung.Eigenschaft.Name);
						// LandFileDataBl is a struct, but the copy stored in the dictionary shares
						// its Kirchensteuer list reference with lfdb, so the entries added below
						// still reach the stored copy.
						lfd.Bundeslaender.Add(lfdb.Kuerzel, lfdb);
						foreach(StichtagZuordnung<Vallalia.Steuern.Kirchensteuer> kirchsteuer in bundeslandZuordnung.Eigenschaft.Kirchensteuer) {
							if(!kirchsteuer.Geloescht && !kirchsteuer.Eigenschaft.Geloescht) {
								LandFileDataKs lfdk = new LandFileDataKs(kirchsteuer.GueltigAb, kirchsteuer.GueltigBis, kirchsteuer.Eigenschaft.Konfession,
									kirchsteuer.Eigenschaft.Steuersatz, kirchsteuer.Eigenschaft.Kappung, kirchsteuer.Eigenschaft.Mindestbetrag);
								lfdb.Kirchensteuer.Add(lfdk);
							}
						}
					}
				}
				// Non-EU countries are exported with an empty UmsatzsteuerList even if VAT rows
				// exist for them.
				if(land.EULand) {
					foreach(UmsatzsteuerLand ustl in land.UmsatzsteuerCollection) {
						if(!ustl.Geloescht) {
							lfd.UmsatzsteuerList.Add(new UmsatzsteuerLandFileData(ustl.GueltigAb, ustl.Prozentsatz, ustl.Prozentsatz2, ustl.ErmaessigterSatz,
								ustl.ErmaessigterSatz2, ustl.ErmaessigterSatz3, ustl.SonderSatz, ustl.SonderSatz2, ustl.SonderSatz3, ustl.SonderSatz4, ustl.SonderSatz5, ustl.Steuersatz0));
						}
					}
				}
			}
			return lfds;
		}
	}
}
