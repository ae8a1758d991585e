/*
 * Writes a LandFileDatas snapshot back into the databases. StartImport first runs ImportLaender in
 * one transaction on the manager's connection. There each country is found by ISO code, undeleted
 * if needed, and inserted or updated; then its Bundeslaender, optionally their church-tax entries,
 * and its VAT rate sets are merged. Bundeslaender and church taxes are synchronised both ways, so
 * active records missing from the file are removed, while VAT sets are only added or updated. A
 * second transaction on a separate organisation-database connection then adjusts or adds rows of
 * the laender table.
 */
using System;
using System.Data.Common;
using Vallalia;
using Vallalia.Data;
using Vallalia.Steuern;
using DrariRia;

namespace DrariRia.Update.Laender
{
	internal sealed class LaenderImporter : LandManager
	{
		public LaenderImporter(ManagerPool pool) : base(pool)
		{
		}
		
		[ReadWriteDbAccess]
		public void StartImport(LandFileDatas laenderDatas, bool importKirchensteuern)
		{
			// The land data is committed here, before the organisation connection is opened, so a
			// failure in the second block does not undo it; Commit is skipped when
			// StartTransaction returned null.
			using(DbTransaction txn = this.Connection.StartTransaction()) {
				this.ImportLaender(laenderDatas, importKirchensteuern);
				if(txn != null)
					txn.Commit();
			}

			// Die Ländertabelle "laender" (Laenderkennung, Landesvorwahl, ...) liegt in der Organisationsdatenbank (113 LaenderManager liest sie dort).
			using(var l3 = new VallaliaDbConnection(Laufwerk, VallaliaDbTypEnum.Org, false)) {
				using(var txn = l3.StartTransaction()) {
					foreach(LandFileData landData in laenderDatas.Laender.Values) {
						// - lieber den Satz so richten, wie wir ihn benoetigen - nicht das Land-Update, welches ihm gesendet wurde - wir kennen die auswertungsDB besser, als der programmierer im HQ -:)
						if(landData.Kennung != (int)KnownLand.Unbekannt) {
							// Leading zeros are stripped from the value that gets stored, e.g.
							// "0043" becomes "43"; the untrimmed value is still used to find an
							// existing row.
							string vorwahl = landData.Vorwahl.TrimStart('0');
							bool hasVorwahl;
							using(var vorwahlReader = VallaliaDataConnector.ExecuteReader(l3, "SELECT laenderkennung FROM laender WHERE laenderkennung=@kennung AND landesvorwahl=@landesvorwahl", landData.ISO2, landData.Vorwahl))
								hasVorwahl = vorwahlReader.Read();
							// A row holding this code and the untrimmed prefix is rewritten to the
							// trimmed one, e.g. ("AT", "0043") becomes ("AT", "43").
							if(hasVorwahl) {
								VallaliaDataConnector.ExecuteNonQuery(l3, "UPDATE laender SET landesvorwahl=@landesvorwahlNeu WHERE laenderkennung=@kennung AND landesvorwahl=@landesvorwahl", vorwahl, landData.ISO2, landData.Vorwahl);
							}
							else {
								// - nur schauen, ob das land schon vorhanden ist oder ob wir es neu anlegen:
								bool hasLand;
								using(var mandantenReader = VallaliaDataConnector.ExecuteReader(l3, "SELECT laenderkennung FROM laender WHERE laenderkennung=@kennung", landData.ISO2))
									hasLand = mandantenReader.Read();
								// Only a code with no row at all is inserted; a row with the same
								// code but a different prefix is left unchanged.
								if(!hasLand) {
									const string INSERTSQL = "INSERT INTO laender(laenderkennung, Landesbezeichnung, Landesvorwahl, WaehrungKuerzel, KennzeichenEGLand)" +
										" VALUES(@laenderkennung, @Landesbezeichnung, @Landesvorwahl, @WaehrungKuerzel, @KennzeichenEGLand)";
									VallaliaDataConnector.ExecuteNonQuery(l3, INSERTSQL, landData.ISO2, landData.Name, vorwahl, landData.Waehrung, landData.EULand);
								}
							}
						}
					}
					if(txn != null)
						txn.Commit();
				}
			}
		}

		private void ImportLaender(LandFileDatas laenderDatas, bool importKirchensteuern)
		{
			foreach(LandFileData landData in laenderDatas.Laender.Values) {
				// Looks the country up by ISO code with false, then with true, and builds a new
				// Land only when both calls return null; a found but deleted record is revived
				// below rather than duplicated.
				Land land = base.LoadLand(landData.ISO2, false);
				if(land == null)
					land = base.LoadLand(landData.ISO2, true);
				if(land == null)
					land = new Land();
				land.ISOCode2 = landData.ISO2;
				land.Name = landData.Name;
				land.EULand = landData.EULand;
				land.Vorwahl = landData.Vorwahl;
				land.PLZFormat = landData.PLZFormat;
				land.Waehrung = landData.Waehrung;
				land.Kennung = (KnownLand) landData.Kennung;
				land.BezeichnungStaatsangehoerigkeit = landData.BezeichnungStaatsangehoerigkeit;
				land.WaehrungBez = landData.Waehrungsbezeichnung;
				// ISONum 0, which the exporter writes for an empty or non-numeric code, is stored
				// as the string "0".
				land.ISOCodeNum = landData.ISONum.ToString();
				land.UStIdLaenderkennung = landData.UStIdLaenderkennung;
				land.EULandAb = landData.EULandAb ?? DateTime.MinValue;
				land.EULandBis = landData.EULandBis ?? DateTime.MinValue;
				// The flag is also cleared in memory so the object matches the row that Undelete
				// restored.
				if(land.Geloescht) {
					base.Undelete(land.Id);
					land.Geloescht = false;
				}
				// Id 0 marks a Land created above; an existing one is written only when its
				// Changed flag is set, so an unchanged country causes no update.
				if(land.Id == 0) {
					base.InsertNew(land);
				}
				else if(land.Changed) {
					base.UpdateExisting(land);
				}
				ImportBundeslaender(land, landData, importKirchensteuern);
				ImportUmsatzsteuerList(land, landData);
			}
		}

		/// <summary>
		/// Merges the file's VAT rate sets into the country. A file set matches a stored one by
		/// GueltigAb alone, and then all of the stored set's rates are overwritten; otherwise a new
		/// UmsatzsteuerLand linked to the land is inserted. Stored sets that are absent from the
		/// file are never removed.
		/// </summary>
		private void ImportUmsatzsteuerList(Land land, LandFileData ld)
		{
			var USTMan = this.Pool.GetManager<UmsatzsteuerLandManager>();
			// The collection is loaded only once per Land object, so the search below compares
			// against the stored sets.
			if(!land.UmsatzsteuerListLoaded)
				base.LoadUmsatzsteuerList(land);

			foreach(UmsatzsteuerLandFileData file in ld.UmsatzsteuerList) {
				bool isExisting = false;

				foreach(UmsatzsteuerLand existingSteuersatz in land.UmsatzsteuerCollection) {
					if(existingSteuersatz.GueltigAb == file.GueltigAb) {
						isExisting = true;

						existingSteuersatz.Prozentsatz = file.Prozentsatz;
						existingSteuersatz.Prozentsatz2 = file.Prozentsatz2;
						existingSteuersatz.ErmaessigterSatz = file.ErmaessigterSatz;
						existingSteuersatz.ErmaessigterSatz2 = file.ErmaessigterSatz2;
						existingSteuersatz.ErmaessigterSatz3 = file.ErmaessigterSatz3;
						existingSteuersatz.SonderSatz = file.SonderSatz;
						existingSteuersatz.SonderSatz2 = file.SonderSatz2;
						existingSteuersatz.SonderSatz3 = file.SonderSatz3;
						existingSteuersatz.SonderSatz4 = file.SonderSatz4;
						existingSteuersatz.SonderSatz5 = file.SonderSatz5;
						existingSteuersatz.Steuersatz0 = file.Steuersatz0;
						// The set is written back only when Changed is set after the assignments
						// above.
						if(existingSteuersatz.Changed)
							USTMan.UpdateExisting(existingSteuersatz);
						// Only the first stored set with that date is updated; two file sets with
						// the same date would both be applied to it, and the later one wins.
						break;
					}
				}

				if(!isExisting) {
					UmsatzsteuerLand newSteuersatz = new UmsatzsteuerLand();
					newSteuersatz.Land = land;
					newSteuersatz.GueltigAb = file.GueltigAb;
					newSteuersatz.Prozentsatz = file.Prozentsatz;
					newSteuersatz.Prozentsatz2 = file.Prozentsatz2;
					newSteuersatz.ErmaessigterSatz = file.ErmaessigterSatz;
					newSteuersatz.ErmaessigterSatz2 = file.ErmaessigterSatz2;
					newSteuersatz.ErmaessigterSatz3 = file.ErmaessigterSatz3;
					newSteuersatz.SonderSatz = file.SonderSatz;
					newSteuersatz.SonderSatz2 = file.SonderSatz2;
					newSteuersatz.SonderSatz3 = file.SonderSatz3;
					newSteuersatz.SonderSatz4 = file.SonderSatz4;
					newSteuersatz.SonderSatz5 = file.SonderSatz5;
					newSteuersatz.Steuersatz0 = file.Steuersatz0;
					USTMan.InsertNew(newSteuersatz);
				}
			}
		}

		/// <summary>
		/// Merges the file's Bundeslaender into the country, matching active assignments by Nummer
		/// and case-insensitive Kuerzel. Matched records are updated. An unmatched file entry
		/// becomes a new Bundesland with an assignment from DateTime.MinValue to DateTime.MaxValue.
		/// Afterwards every active assignment with no counterpart in the file is removed together
		/// with its Bundesland.
		/// </summary>
		private void ImportBundeslaender(Land land, LandFileData ld, bool importKirchensteuern)
		{
			string kuerzel = string.Empty;
			int nummer = 0;
			// The predicate reads kuerzel and nummer from the enclosing method, so the loop must
			// set both before each Find; e.g. after kuerzel = "xy" and nummer = 9, it matches an
			// active assignment with Kuerzel "XY" and Nummer 9.
			Predicate<StichtagZuordnung<Bundesland>> pred = delegate(StichtagZuordnung<Bundesland> item) {
				return !item.Geloescht && !item.Eigenschaft.Geloescht && item.Eigenschaft.Nummer == nummer && string.Equals(item.Eigenschaft.Kuerzel, kuerzel, StringComparison.OrdinalIgnoreCase);
			};
			BundeslandManager man = base.GetManager<BundeslandManager>();
			foreach(LandFileDataBl ldbl in ld.Bundeslaender.Values) {
				kuerzel = ldbl.Kuerzel;
				nummer = ldbl.Nummer;
				Bundesland bundesland = null;
				StichtagZuordnung<Bundesland> bundeslandZuordnung = land.Bundeslaender.Find(pred);
				if(bundeslandZuordnung != null) {
					bundesland = bundeslandZuordnung.Eigenschaft;
				}
				else {
					bundesland = new Bundesland();
					bundeslandZuordnung = land.AddBundeslaender(bundesland, DateTime.MinValue, DateTime.MaxValue);
				}
				bundesland.Nummer = ldbl.Nummer;
				bundesland.Kuerzel = ldbl.Kuerzel;
				bundesland.Name = ldbl.Name;
				if(bundesland.Geloescht) {
					man.Undelete(bundesland.Id);
					bundesland.Geloescht = false;
				}
				if(bundesland.Id == 0) {
					man.InsertNew(bundesland);
				}
				else if(bundesland.Changed) {
					man.UpdateExisting(bundesland);
				}
				// An assignment with Id 0 is stored with the land and Bundesland ids, and the
				// returned id is kept on it. An existing assignment is written only when its
				// Changed flag is set.
				if(bundeslandZuordnung.Id == 0) {
					bundeslandZuordnung.Id = AddBundeslaender(bundeslandZuordnung.GueltigAb, bundeslandZuordnung.GueltigBis, land.Id, bundesland.Id);
				}
				else if(bundeslandZuordnung.Changed) {
					base.ModifyBundeslaender(bundeslandZuordnung);
				}
				// Church taxes are merged only on request; with false, the stored church-tax
				// entries of the Bundesland stay untouched.
				if(importKirchensteuern) {
					ImportKirchensteuern(bundesland, ldbl);
				}
			}
			// Second pass: every active assignment is checked against the file with the same
			// Nummer/Kuerzel rule as the predicate. E.g. an active "XY" with no "XY" in the file
			// has its Bundesland removed and its assignment deleted.
			foreach(StichtagZuordnung<Bundesland> bundesl in land.Bundeslaender) {
				if(!bundesl.Geloescht && !bundesl.Eigenschaft.Geloescht) {
					bool found = false;
					foreach(LandFileDataBl ldbl in ld.Bundeslaender.Values) {
						if(bundesl.Eigenschaft.Nummer == ldbl.Nummer && string.Equals(bundesl.Eigenschaft.Kuerzel, ldbl.Kuerzel, StringComparison.OrdinalIgnoreCase)) {
							found = true;
							break;
						}
					}
					if(!found) {
						man.RemoveExisting(bundesl.Eigenschaft);
						RemoveBundeslaender(bundesl.Id);
					}
				}
			}
		}

		/// <summary>
		/// Merges the church-tax entries of one Bundesland in the same way, matching on GueltigAb,
		/// GueltigBis and Konfession. Because the period is part of the key, a file entry whose
		/// GueltigBis differs from the stored one by a single day does not match it. A new entry is
		/// then added, and the old one is removed in the second pass.
		/// </summary>
		private void ImportKirchensteuern(Bundesland bundesland, LandFileDataBl ldbl)
		{
			Konfessionen konfession = Konfessionen.Unbekannt;
			DateTime gueltigAb = DateTime.MinValue;
			DateTime gueltigBis = DateTime.MaxValue;
			// Like the Bundesland predicate, it reads konfession, gueltigAb and gueltigBis as they
			// were set in the loop just before Find.
			Predicate<StichtagZuordnung<Kirchensteuer>> pred = delegate(StichtagZuordnung<Kirchensteuer> item) {
				return !item.Geloescht && !item.Eigenschaft.Geloescht && item.GueltigAb == gueltigAb && item.GueltigBis == gueltigBis && item.Eigenschaft.Konfession == konfession;
			};
			BundeslandManager man = base.GetManager<BundeslandManager>();
			KirchensteuerManager man2 = base.GetManager<KirchensteuerManager>();
			foreach(LandFileDataKs ldk in ldbl.Kirchensteuer) {
				konfession = ldk.Konfession;
				gueltigAb = ldk.GueltigAb;
				gueltigBis = ldk.GueltigBis;
				Kirchensteuer ks = null;
				StichtagZuordnung<Kirchensteuer> ksz = bundesland.Kirchensteuer.Find(pred);
				if(ksz != null) {
					ks = ksz.Eigenschaft;
				}
				else {
					ks = new Kirchensteuer();
					ksz = bundesland.AddKirchensteuer(ks, ldk.GueltigAb, ldk.GueltigBis);
				}
				// On a match, Steuersatz, Kappung and Mindestbetrag are the only values that can
				// actually change, since the other three form the key.
				ksz.GueltigAb = ldk.GueltigAb;
				ksz.GueltigBis = ldk.GueltigBis;
				ksz.Eigenschaft.Konfession = ldk.Konfession;
				ksz.Eigenschaft.Steuersatz = ldk.Steuersatz;
				ksz.Eigenschaft.Kappung = ldk.Kappung;
				ksz.Eigenschaft.Mindestbetrag = ldk.Mindestbetrag;
				if(ks.Geloescht) {
					man2.Undelete(ks.Id);
					ks.Geloescht = false;
				}
				if(ks.Id == 0) {
					man2.InsertNew(ks);
				}
				else if(ks.Changed) {
					man2.UpdateExisting(ks);
				}
				// A new assignment is stored with the Bundesland and church-tax ids, and the
				// returned id is kept on it; an existing one is written only when Changed is set.
				if(ksz.Id == 0) {
					ksz.Id = man.AddKirchensteuer(ksz.GueltigAb, ksz.GueltigBis, bundesland.Id, ks.Id);
				}
				else if(ksz.Changed) {
					man.ModifyKirchensteuer(ksz);
				}
			}
			// Any active entry without an equal GueltigAb, GueltigBis and Konfession in the file
			// is removed, both the Kirchensteuer record and its assignment.
			foreach(StichtagZuordnung<Kirchensteuer> ksz in bundesland.Kirchensteuer) {
				if(!ksz.Geloescht && !ksz.Eigenschaft.Geloescht) {
					bool found = false;
					foreach(LandFileDataKs ldk in ldbl.Kirchensteuer) {
						if(ksz.GueltigAb == ldk.GueltigAb && ksz.GueltigBis == ldk.GueltigBis && ksz.Eigenschaft.Konfession == ldk.Konfession) {
							found = true;
							break;
						}
					}
					if(!found) {
						man2.RemoveExisting(ksz.Eigenschaft);
						man.RemoveKirchensteuer(ksz.Id);
					}
				}
			}
		}
	}
}
