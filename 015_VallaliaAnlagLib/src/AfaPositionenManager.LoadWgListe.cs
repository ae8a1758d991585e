/*
 * Builds the depreciation view of one client as a tree: positions, then the accounts assigned to
 * them, then the assets assigned to those accounts. The public GetPositionenBase loads the client,
 * its fiscal years, the ledger accounts and the laws, then fills that tree with LoadWgKontenBase
 * and LoadWgListeBase before LoadBuchungen and LoadIabVernuepfungen. Each level is found through
 * date-stamped assignments effective now, keyed by the ids of the level above, so each step needs
 * the previous one to have filled the collection. LoadWgKonten and LoadWgListe are fuller variants
 * that also load ledger postings, asset changes, documents and detail data. The
 * GetEinkommensteuerPositionen overloads turn an id or a base client into an AfaMandant and pass
 * it on.
 */
using Vallalia.BusinessObjects;
using Vallalia.COM.Interop.License;
using Vallalia.ComponentModel;
using Vallalia.DALC;
using Vallalia.Rechnungswesen;
using DrariRia;
using Mandant = DrariRia.Mandant;
using Vallalia.Stamm;
using Kontenplan = Vallalia.Rechnungswesen.Kontenplan;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Anlag.Lib
{
	/// <summary>
	/// Verantwortlich für die Ladung der verschiedenen Positionen im AfaProgramm
	/// </summary>
	public partial class AfaPositionenManager : WgPositionManager
	{
		/// <summary>
		/// Attaches the assets to the accounts already in col, then loads each live asset's
		/// changes, AHK reductions, detail data, parent, transfer sources, depreciation types and
		/// documents, and resets Changed flags so the loaded state counts as unmodified.
		/// </summary>
		private void LoadWgListe(AfaWgPositionCollection col, GliederungsdatenEnum datenToLoad, AfaAfaGesetzCollection alleGesetze, AfaMandant stammMandant)
		{
			// Caches parent assets by id for this call, so a parent shared by several children is
			// loaded once and all those children point to the same instance.
			Dictionary<long, AfaWirtschaftsgut> parentWgDict = new Dictionary<long, AfaWirtschaftsgut>();
			// A copy of the account ids; with none, nothing below runs and col is left unchanged.
			List<long> kontoIds = new List<long>(col.KontoIds);
			// Asset numbers seen so far, used to report each further occurrence of a number as a
			// duplicate.
			List<long> alleNummern = new List<long>();
			// Ids of assets already handed over to another client; filled only when there are
			// assets to load.
			List<long> existingKonzernTgUebergaben = new List<long>();
			// Wenn keine Konten vorhanden sind, dann brauchen wir hier auch nichts mehr zu tun.
			if (kontoIds.Count > 0)
			{
				// Assignments of assets to accounts as of now, one collection per account id; each
				// entry carries only the asset id until Eigenschaft is set below.
				Dictionary<long, StichtagZuordnungCollection<AfaWirtschaftsgut>> zuordnungen = this.LoadZuordnungCollection<AfaWirtschaftsgut>(kontoIds.ToArray(), DateTime.Now, false, "wgkonto", "wgliste", false, System.Threading.CancellationToken.None);
				AfaWirtschaftsgutManager wgManager = this.GetManager<AfaWirtschaftsgutManager>();
				AfaArtManager afaArtManager = this.GetManager<AfaArtManager>();
				AfaArtGueltigkeitManager afaArtGueltigkeitManager = this.GetManager<AfaArtGueltigkeitManager>();
				AfaWirtschaftsgutChangesManager wgChangesManager = this.GetManager<AfaWirtschaftsgutChangesManager>();
				// Starts empty and is replaced by the loaded changes when assets exist.
				AfaWirtschaftsgutChangesCollection wgChangesCollection = new AfaWirtschaftsgutChangesCollection();
				AfaWgDokumentManager wgDokumentManager = this.GetManager<AfaWgDokumentManager>();
				AfaAfaBuchungAkhMinderungManager afaBuchungAhkMinderungManager = this.GetManager<AfaAfaBuchungAkhMinderungManager>();
				// Stays null when there are no asset ids; it is then never read, because the loop
				// below has no assignments to visit.
				Dictionary<long, List<AfaAfaBuchungAkhMinderung>> akhMinderungCollection = null;
				SachkontenManager sachkontenManager = this.GetManager<SachkontenManager>();

				// Collects every asset id from all accounts so the assets and their related data
				// are each loaded in one batch rather than per asset.
				Dictionary<long, List<AfaWgDokument>> dictWgDokumente = new Dictionary<long, List<AfaWgDokument>>();
				List<long> alleWgIds = new List<long>();
				foreach (StichtagZuordnungCollection<AfaWirtschaftsgut> wgListeCol in zuordnungen.Values)
				{
					foreach (StichtagZuordnung<AfaWirtschaftsgut> wgID in wgListeCol)
					{
						alleWgIds.Add(wgID.EigenschaftId);
					}
				}
				// Stays null when no asset id was found; the assignment loop then has nothing to
				// look up.
				Dictionary<long, AfaWirtschaftsgut> wgsDict = null;
				
				if (alleWgIds.Count > 0)
				{
					// All assets keyed by id; an assignment whose id is absent here is skipped
					// below.
					wgsDict = wgManager.LoadList<AfaWirtschaftsgut>(alleWgIds, null, false);
					// Lade die Wirtschaftsgüter.
					// Änderungen bei den Wirtschaftsgütern auch hereinladen.
					wgChangesCollection = wgChangesManager.GetWirtschaftsgutChangesCollection(alleWgIds, false, alleGesetze);
					// nun alle igendwie entnommenen AHK Minderungen
					akhMinderungCollection = afaBuchungAhkMinderungManager.LoadAfaAfaBuchungAkhMinderungen(alleWgIds, false);
					// ermittlung der Wirtschaftsgüter bei denen bereits eine Übergabe an einen anderen Mandanten stattgefunden hat
					existingKonzernTgUebergaben = wgManager.ExistingZielWirtschaftsgueter(alleWgIds);
					// Lade die Dokumente für die Wirtschaftsgüter.
					dictWgDokumente = wgDokumentManager.LoadWirtschaftsgueterDokumente(alleWgIds, false);
				}
				// Weise der Liste der Konten die gefundenen Wgs zu, sofern diese nicht im gelöschted status sind.
				AfaWirtschaftsgut wg = null;
				// Out targets reused across iterations for the dictionary lookups.
				List<AfaAfaBuchungAkhMinderung> existingAkhMinderung = null;
				List<AfaWgDokument> existingDokuments = null;
				// Pairs each account id with its assignments; accounts not found in col are
				// skipped.
				foreach (KeyValuePair<long, StichtagZuordnungCollection<AfaWirtschaftsgut>> wgsAssocKontoDict in zuordnungen)
				{
					AfaWgKonto wgKonto = col.FindKontoPerId(wgsAssocKontoDict.Key);
					if (wgKonto == null) continue;
					foreach (StichtagZuordnung<AfaWirtschaftsgut> zuordnung in wgsAssocKontoDict.Value)
					{
						// Only assets that the batch load returned are processed.
						if (wgsDict.TryGetValue(zuordnung.EigenschaftId, out wg))
						{
							// A deleted asset with the IAB flag is still recorded in
							// ZugewieseneAlteIab, although it is neither enriched nor attached to
							// the account.
							if (wg.Geloescht && wg.IAB)
							{
								col.ZugewieseneAlteIab.Add(wg);
							}
							if (!wg.Geloescht)
							{
								// Only the changes belonging to this asset's id are added.
								wg.AddWirtschaftsgutChangesRange(wgChangesCollection.GetChangesOfWirtschaftsgut(wg.Id));
								// Each reduction loaded for this asset is linked back to it and
								// marked unchanged, since linking counts as a modification.
								if (akhMinderungCollection.TryGetValue(wg.Id, out existingAkhMinderung))
								{
									wg.AddZusaetzlicheAhkMinderungen(existingAkhMinderung);
									// Iterates the asset's whole ZusaetzlicheAhkMinderungen list,
									// so any reductions it held before this call are relinked and
									// reset as well.
									foreach (AfaAfaBuchungAkhMinderung minderung in wg.ZusaetzlicheAhkMinderungen)
									{
										minderung.Wirtschaftsgut = wg;
										minderung.Changed = false;
									}
								}
								// die Förderdaten
								wgManager.LoadFoerdermittelDaten(wg, true);
								// Gebäudedaten
								wgManager.LoadGebDaten(wg, true);
								// GwStueckdaten
								wgManager.LoadGrStueckDaten(wg, true);
								// Kfzdaten
								wgManager.LoadKfzDaten(wg, true);
								// Kostenstelle
								wgManager.LoadKostenstelle(wg, true);
								// Kostenträger
								wgManager.LoadKostentraeger(wg, true);
								// Every Load call here passes true as its second argument, like
								// the detail loads above.
								wgManager.LoadIABRgmWirtschaftsjahrId(wg, true);
								// Abgangskonto bei Gewinn
								wgManager.LoadAbgangskontoGewinn(wg, true);
								// The gain disposal account's ledger data is loaded only when the
								// account is set and its data is not yet loaded.
								if (wg.AbgangskontoGewinn != null && !wg.AbgangskontoGewinn.DatenLoaded)
								{
									sachkontenManager.LoadSachkontodaten(new Sachkonto[] { wg.AbgangskontoGewinn });
								}
								// Abgangskonto bei Verlust
								wgManager.LoadAbgangskontoVerlust(wg, true);
								// Same rule for the loss disposal account.
								if (wg.AbgangskontoVerlust != null && !wg.AbgangskontoVerlust.DatenLoaded)
								{
									sachkontenManager.LoadSachkontodaten(new Sachkonto[] { wg.AbgangskontoVerlust });
								}
								// A ParentWgId of zero or less means the asset has no parent.
								if (wg.ParentWgId > 0)
								{
									AfaWirtschaftsgut tmpParent = null;
									// On a cache miss the parent is loaded and cached under its
									// own Id; e.g. two children with ParentWgId 5 trigger one load
									// and share one object.
									if (!parentWgDict.TryGetValue(wg.ParentWgId, out tmpParent))
									{
										wg.AfaParentWg = wgManager.LoadWirtschaftsgut(wg.ParentWgId);
										parentWgDict.Add(wg.AfaParentWg.Id, wg.AfaParentWg);
									}
									else
									{
										wg.AfaParentWg = tmpParent;
									}
									// The parent receives the client and its access client on
									// every child visit, including the cached case.
									wg.AfaParentWg.StammMandant = stammMandant;
									wg.AfaParentWg.AccessMandant = stammMandant.AfaAccessMandant;
								}
								wgManager.LoadStandort(wg, true);
								wgManager.LoadWgStandort(wg, true);
								// The transfer source client and source asset are loaded only when
								// their ids are positive.
								if (wg.UebergabeQuellmandantId > 0)
								{
									wgManager.LoadUebergabeQuellmandant(wg, true);
								}
								if (wg.UebergabeQuellWirtschaftsgutId > 0)
								{
									wgManager.LoadUebergabeQuellWirtschaftsgut(wg, true);
								}
								// die Zuordnung und die Eigenschaft muss verclinkt werden, da die Zuordnung nun die eigenschaft schon
								// enthält
								wg.ZuordnungId = zuordnung.Id;
								// True when this asset's id is among the ids of assets already
								// handed over to another client.
								wg.IsFrmenuebergabeQuellWirtschaftsgut = existingKonzernTgUebergaben.Contains(wg.Id);
								zuordnung.Eigenschaft = wg;
								// Same reference as zuordnung, used for the final check before
								// attaching.
								StichtagZuordnung<AfaWirtschaftsgut> toAss = zuordnung;
								// Resolves each of the three depreciation type ids against the
								// laws loaded by the caller; an id of zero or less leaves the
								// property untouched. Setting the type marks the objects changed,
								// so Changed is cleared again.
								if (zuordnung.Eigenschaft.AfaArtId > 0)
								{
									// The lookup result is cast to AfaArt.
									zuordnung.Eigenschaft.AfaArt = (AfaArt)alleGesetze.FindAfaArtPerId(zuordnung.Eigenschaft.AfaArtId);
									zuordnung.Eigenschaft.Changed = false;
									zuordnung.Changed = false;
								}
								// HGB depreciation type, same rule as above.
								if (zuordnung.Eigenschaft.AfaArtHGBId > 0)
								{
									zuordnung.Eigenschaft.AfaArtHGB = (AfaArt)alleGesetze.FindAfaArtPerId(zuordnung.Eigenschaft.AfaArtHGBId);
									zuordnung.Eigenschaft.Changed = false;
									zuordnung.Changed = false;
								}
								// Special depreciation type, same rule.
								if (zuordnung.Eigenschaft.AfaArtSonderId > 0)
								{
									zuordnung.Eigenschaft.AfaArtSonder = (AfaArt)alleGesetze.FindAfaArtPerId(zuordnung.Eigenschaft.AfaArtSonderId);
									zuordnung.Eigenschaft.Changed = false;
									zuordnung.Changed = false;
								}
								// Hinzufügen der Wg Dokumente, sofern welche vorhanden sind
								if (dictWgDokumente.TryGetValue(zuordnung.EigenschaftId, out existingDokuments))
								{
									// Documents are attached only when the batch load found some
									// for this asset id.
									zuordnung.Eigenschaft.AddDokumenteRange(existingDokuments);
								}

								if (!toAss.Eigenschaft.Geloescht)
								{
									// The first occurrence of a number is remembered, each later
									// one is reported: numbers 5, 7, 5, 5 report 5 twice.
									if (alleNummern.Contains(zuordnung.Eigenschaft.Nummer))
									{
										col.AddDoppelteWgNr(zuordnung.Eigenschaft.Nummer);
									}
									else
									{
										alleNummern.Add(zuordnung.Eigenschaft.Nummer);
									}
									// Attaching the assignment marks the account changed, so its
									// flag is cleared right after.
									wgKonto.AddAfaWg(toAss);
									wgKonto.Changed = false;
								}
							}
						}
					}
				}
				// Runs after all accounts are filled, so FindWirtschaftsgut can resolve an IAB
				// link to any asset in col, whichever account holds it.
				foreach (AfaWirtschaftsgut wirtschaftsgut in col.Wirtschaftsgueter)
				{
					wirtschaftsgut.StammMandant = stammMandant;
					if (wirtschaftsgut.IABId > 0)
					{
						// An IABId that matches no asset in col yields whatever FindWirtschaftsgut
						// returns for a miss.
						wirtschaftsgut.IabWg = col.FindWirtschaftsgut(wirtschaftsgut.IABId);
					}
					wirtschaftsgut.Changed = false;
				}
			}
		}

		/// <summary>
		/// Attaches the accounts to the positions in col, supplies missing ledger account ids from
		/// the current chart of accounts, adds the year-end postings and flags accounts that have
		/// no mapping in that chart.
		/// </summary>
		private void LoadWgKonten(AfaWgPositionCollection col, AfaMandant mandant, Dictionary<BuchungBilanzTypen, Dictionary<long, List<BuchungBilanz>>> jvzBuchungen)
		{
			// Account numbers as strings of accounts without a ledger account id; created on first
			// need and kept free of repeats.
			List<string> notExistingKonten = null;
			List<long> wgPosIds = new List<long>(col.PositionIds);
			// Stays null unless the client's current fiscal year has a base year with a chart of
			// accounts and ledger accounts are loaded.
			Kontenplan aktuellerKontenplan = null;
			if (wgPosIds.Count > 0)
			{
				WgKontoManager manager = this.GetManager<WgKontoManager>();
				// Assignments of accounts to positions as of now, keyed by position id.
				Dictionary<long, StichtagZuordnungCollection<AfaWgKonto>> zuordnungen = this.LoadZuordnungCollection<AfaWgKonto>(wgPosIds.ToArray(), DateTime.Now, false, "wgposition", "wgkonten", false, System.Threading.CancellationToken.None);

				List<long> wgKontoIds = new List<long>();
				foreach (StichtagZuordnungCollection<AfaWgKonto> wgKontoDataCol in zuordnungen.Values)
				{
					foreach (StichtagZuordnung<AfaWgKonto> wgKontoData in wgKontoDataCol)
					{
						wgKontoIds.Add(wgKontoData.EigenschaftId);
					}
				}
				// Sachkontenplan muss geladen sein.
				// HINWEIS: Sobald AfA mehr als 1 Wirtschaftsjahr unterstützt, muss für jedes Wirtschaftsjahr ein eigener Kontenplan ermittelt werden.
				if (mandant.AktuellesWirtschaftsjahr != null
					&& mandant.Sachkonten != null && mandant.Sachkonten.Count > 0
					&& mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr != null
					&& mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Kontenplan != null)
				{
					// Der Kontenplan des Basiswirtschaftsjahres des Mandanten entspricht dem Kontenplan im AfA
					aktuellerKontenplan = mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Kontenplan;
				}
				// All accounts of all positions in one batch load.
				Dictionary<long, AfaWgKonto> kontenDict = manager.LoadList<AfaWgKonto>(wgKontoIds, null, false);
				AfaWgKonto konto = null;
				foreach (KeyValuePair<long, StichtagZuordnungCollection<AfaWgKonto>> assKeyValue in zuordnungen)
				{
					// Assignments of positions not in col are skipped.
					AfaWgPosition pos = col.FindPositionPerId(assKeyValue.Key);
					if (pos != null)
					{
						foreach (StichtagZuordnung<AfaWgKonto> assList in assKeyValue.Value)
						{
							// Accounts missing from the batch result are skipped.
							if (kontenDict.TryGetValue(assList.EigenschaftId, out konto))
							{
								StichtagZuordnung<AfaWgKonto> toAss = assList;
								konto.ZuordnungId = assList.Id;
								toAss.Eigenschaft = konto;
								if (!toAss.Eigenschaft.Geloescht)
								{
									// hier hinterlegen
									if (sachkonten != null)
									{
										// Looks up the ledger account by the account number cast
										// to ulong, but only when sachkonten is set.
										assList.Eigenschaft.Sachkonto = sachkonten.GetKonto((ulong)assList.Eigenschaft.Kontonummer);
									}
									// An account without a ledger account id is queued by number
									// for the lookup further down.
									if (assList.Eigenschaft.SachkontoId == 0)
									{
										// nicht einmal ein Sachkonto vorhanden, muss auf jeden fall abgeholt werden.
										if (notExistingKonten == null)
										{
											notExistingKonten = new List<string>();
										}
										if (!notExistingKonten.Contains(assList.Eigenschaft.Kontonummer.ToString()))
										{
											notExistingKonten.Add(assList.Eigenschaft.Kontonummer.ToString());
										}
									}
									// Both flags are cleared because linking above marks them
									// changed.
									assList.Eigenschaft.Changed = false;
									assList.Changed = false;
									pos.AddAfaWgKonto(assList);
								}
							}
						}
					}
				}
				// The lookup needs both numbers to search and a chart of accounts to search in.
				if (notExistingKonten != null && aktuellerKontenplan != null)
				{
					SachkontenManager sachManager = Pool.GetManager<SachkontenManager>();
					KeyValuePair<string, long> tmpKeyValue;
					// Returns pairs of account number and ledger account id for the client and
					// chart number.
					List<KeyValuePair<string, long>> foundValues = sachManager.FindKontoIdWithKontonummer(mandant.Id, aktuellerKontenplan.Nummer, default(ArchivKennzeichnen), notExistingKonten).ToList();
					IEnumerator<KeyValuePair<string, long>> enumerator = foundValues.GetEnumerator();
					konto = null;
					while (enumerator.MoveNext())
					{
						tmpKeyValue = enumerator.Current;
						// For each found number the account FindKonto returns gets the id, which
						// is written to storage with UpdateExisting and then marked unchanged.
						konto = col.FindKonto(tmpKeyValue.Key);
						if (konto != null)
						{
							konto.SachkontoId = tmpKeyValue.Value;
							manager.UpdateExisting(konto);
							konto.Changed = false;
						}
					}
				}
				// Out target reused for the posting lookups.
				List<BuchungBilanz> buchungen = null;
				foreach (AfaWgKonto konto2 in col.Konten)
				{
					// Accounts still without a ledger account id get neither postings nor chart
					// data.
					if (konto2.SachkontoId > 0)
					{
						// For each posting type, postings are stored by ledger account id; an
						// account collects matches from every type.
						foreach (KeyValuePair<BuchungBilanzTypen, Dictionary<long, List<BuchungBilanz>>> dict in jvzBuchungen)
						{
							if (dict.Value.TryGetValue(konto2.SachkontoId, out buchungen))
							{
								konto2.AddJvzBuchungBilanzRange(buchungen);
							}
						}
						// The ledger account comes from the client's loaded accounts, found by id.
						konto2.PgSachkonto = mandant.Sachkonten.FindKontoById(konto2.SachkontoId);
						konto2.PgKontenplan = aktuellerKontenplan;

						// nun muss kontrolliert werden, ob für den Kontenplan im AfA auch eine Kontozuordnung vorhanden ist, wenn nicht muss diese protokolliert werden
						if (aktuellerKontenplan != null && konto2.PgSachkonto != null)
						{
							// An account whose ledger account has no mapping for the current chart
							// number is recorded on col.
							konto2.ExistsKontoIdImKontenPlan = (konto2.PgSachkonto.FindKontozuordnung(aktuellerKontenplan.Nummer) != null);
							if (!konto2.ExistsKontoIdImKontenPlan)
							{
								col.AddKontoOhneZuordnungImKontoplan(konto2);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads with ledger accounts read from the client and without cancellation.
		/// </summary>
		public AfaWgPositionCollection GetPositionenBase(string laufwerk, long mandId, IEnumerable<AfaPositionsTyp> positionsTypen)
		{
			return GetPositionenBase(laufwerk,mandId,positionsTypen,null,null,null,System.Threading.CancellationToken.None);
		}

		/// <summary>
		/// Uses the given ledger, debtor and creditor accounts, without cancellation.
		/// </summary>
		public AfaWgPositionCollection GetPositionenBase(string laufwerk, long mandId, IEnumerable<AfaPositionsTyp> positionsTypen, Sachkonten sachkonten, Debitoren debitoren, Kreditoren kreditoren)
		{
			return GetPositionenBase(laufwerk, mandId, positionsTypen, sachkonten, debitoren, kreditoren, System.Threading.CancellationToken.None);
		}
		/// <summary>
		/// Läd alle benötigen Positionen mit den WGs, den Konten etc. (ursprünglich nur für die Deklaration war, nun wird es aber allgemein benötigt)
		/// </summary>
		/// <param name="laufwerk"></param>
		/// <param name="mandid"></param>
		/// <returns></returns>
		public AfaWgPositionCollection GetPositionenBase(string laufwerk, long mandId, IEnumerable<AfaPositionsTyp> positionsTypen,Sachkonten sachkonten,Debitoren debitoren, Kreditoren kreditoren, System.Threading.CancellationToken cancellationToken)
		{
			// Builds the full tree in order: client, laws, fiscal years, ledger accounts,
			// positions, accounts, assets, postings, IAB links; the token is checked between
			// steps.
			AfaWgPositionCollection result = new AfaWgPositionCollection();
			AfaMandantManager mandManager = this.GetAfaMandantManager();
			Dictionary<long, AfaMandant> mandantenDict = mandManager.LoadMandantDict<AfaMandant>(new long[] { mandId });
			AfaMandant mandant = null;
			// An id the client load does not return raises ArgumentException.
			if (!mandantenDict.TryGetValue(mandId, out mandant))
			{
				throw new ArgumentException("Mandant mit Id " + mandId + "konnte nicht geladen werden.", "mandId");
			}
			WirtschaftsjahrManager wirtschaftsjahrManager = this.GetManager<WirtschaftsjahrManager>();
			AfaBuchungBilanzBaseManager buchungBilanzBaseManager = base.Pool.GetManager<AfaBuchungBilanzBaseManager>();
			AfaGesetzeManager gesetzManager = this.GetManager<AfaGesetzeManager>();
			// The laws are needed later to resolve the depreciation types of the assets.
			AfaAfaGesetzCollection alleGesetze = gesetzManager.LoadGesetze(cancellationToken);

			cancellationToken.ThrowIfCancellationRequested();
			// Fiscal years are loaded only when not yet present; their charts of accounts are
			// loaded in either case.
			if (!mandant.WirtschaftsjahreLoaded)
			{
				mandManager.LoadWirtschaftsjahre(mandant, cancellationToken);
			}
			wirtschaftsjahrManager.LoadKontenplaene(mandant.Wirtschaftsjahre, false);

			cancellationToken.ThrowIfCancellationRequested();
			// One period per non-deleted fiscal year; each call checks whether the year has
			// balance sheet postings and whether the accounting module is active for it.
			foreach (Wirtschaftsjahr jahr in mandant.Wirtschaftsjahre)
			{
				cancellationToken.ThrowIfCancellationRequested();
				if (!jahr.Geloescht)
				{
					
					// The third argument is true only when AbschlussBilanz has exactly two
					// elements.
					AfaZeitraum zeitraum = new AfaZeitraum(jahr,
						buchungBilanzBaseManager.ExistsBilanzBuchungenBase(mandant.Id, jahr.Id, cancellationToken),
						jahr.AbschlussBilanz.Length == 2,
						false,
						false,
						VallaliaFibuAktivChecker.IsActive(Pool, jahr.Id));
					mandant.AddAfaZeitraum(zeitraum, false);
				}
			}
			
			// Without a current year on the base client, the current year is chosen by today's
			// date; otherwise by the end date of the base client's current year.
			if (mandant.BasisMandant.AktuellesWirtschaftsjahr == null)
			{
				// nun das aktuelle wirtschaftsjahr, wenn über das basismandant kein aktuelles wj zur Verfügung steht. Wenn es vorhanden ist, dann einfach kopieren, ansonsten auf auf das heutige Datum setzen
				mandant.SetAktuellesWirtschafsjahr(DateTime.Now);
			}
			else
			{
				mandant.SetAktuellesWirtschafsjahr(mandant.BasisMandant.AktuellesWirtschaftsjahr.Endedatum);
			}
			
			cancellationToken.ThrowIfCancellationRequested();
			// Laden der Sachkontenliste
			if (sachkonten == null && debitoren == null && kreditoren == null)
			{
				mandManager.LoadMandantenSachkonten(mandant,cancellationToken);
			}
			else if (sachkonten != null && debitoren != null && kreditoren != null)
			{
				mandant.Sachkonten.AddRange(sachkonten);
				mandant.NecessaryPersonenkonten.AddRange(debitoren);
				mandant.NecessaryPersonenkonten.AddRange(kreditoren);
			}
			else
			{
				throw new ArgumentException("Entweder Sachkonten, Debitoren und Kreditoren sind zusammen null oder belegt, misch masch gibts nicht.");
			}

			// The client is set on the result before the positions are loaded.
			result.SetMandant(mandant);

			cancellationToken.ThrowIfCancellationRequested();
			// The positions must be in result first, because the account load reads their ids from
			// it.
			result.AddRange(this.LoadAfaWgPositionen<AfaWgPosition>(mandId, positionsTypen, false, cancellationToken));
			cancellationToken.ThrowIfCancellationRequested();
			// Laden der Konten
			LoadWgKontenBase(result, mandant, cancellationToken);

			// Reads the account ids that the previous step placed in result.
			LoadWgListeBase(result, alleGesetze,mandant, cancellationToken);
			cancellationToken.ThrowIfCancellationRequested();
			LoadBuchungen(result, mandant, cancellationToken);

			LoadIabVernuepfungen(result, mandant, cancellationToken);

			return result;
		}

		/// <summary>
		/// Lighter account load: attaches accounts to positions and sets ledger account and chart,
		/// without queuing missing numbers, postings or mapping checks.
		/// </summary>
		private void LoadWgKontenBase(AfaWgPositionCollection col, AfaMandant mandant, System.Threading.CancellationToken cancellationToken)
		{
			List<long> wgPosIds = new List<long>(col.PositionIds);
			Kontenplan aktuellerKontenplan = null;
			// With no positions, nothing is loaded.
			if (wgPosIds.Count > 0)
			{
				WgKontoManager manager = this.GetManager<WgKontoManager>();
				Dictionary<long, StichtagZuordnungCollection<AfaWgKonto>> zuordnungen = this.LoadZuordnungCollection<AfaWgKonto>(wgPosIds.ToArray(), DateTime.Now, false, "wgposition", "wgkonten", false, cancellationToken);

				List<long> wgKontoIds = new List<long>();
				foreach (StichtagZuordnungCollection<AfaWgKonto> wgKontoDataCol in zuordnungen.Values)
				{
					foreach (StichtagZuordnung<AfaWgKonto> wgKontoData in wgKontoDataCol)
					{
						wgKontoIds.Add(wgKontoData.EigenschaftId);
					}
				}
				// Sachkontenplan muss geladen sein.
				// HINWEIS: Sobald AfA mehr als 1 Wirtschaftsjahr unterstützt, muss für jedes Wirtschaftsjahr ein eigener Kontenplan ermittelt werden.
				if (mandant.AktuellesWirtschaftsjahr != null
					&& mandant.Sachkonten != null && mandant.Sachkonten.Count > 0
					&& mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr != null
					&& mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Kontenplan != null)
				{
					// Der Kontenplan des Basiswirtschaftsjahres des Mandanten entspricht dem Kontenplan im AfA
					aktuellerKontenplan = mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Kontenplan;
				}

				// All accounts in one batch, honouring the token.
				Dictionary<long, AfaWgKonto> kontenDict = manager.LoadList<AfaWgKonto>(wgKontoIds, null, false, cancellationToken);
				AfaWgKonto konto = null;
				foreach (KeyValuePair<long, StichtagZuordnungCollection<AfaWgKonto>> assKeyValue in zuordnungen)
				{
					// Checked once per position.
					cancellationToken.ThrowIfCancellationRequested();
					AfaWgPosition pos = col.FindPositionPerId(assKeyValue.Key);
					if (pos != null)
					{
						foreach (StichtagZuordnung<AfaWgKonto> assList in assKeyValue.Value)
						{
							if (kontenDict.TryGetValue(assList.EigenschaftId, out konto))
							{
								StichtagZuordnung<AfaWgKonto> toAss = assList;
								konto.ZuordnungId = assList.Id;
								toAss.Eigenschaft = konto;
								if (!toAss.Eigenschaft.Geloescht)
								{
									// hier hinterlegen
									if (sachkonten != null)
									{
										// Looks up the ledger account by number only when
										// sachkonten is set.
										assList.Eigenschaft.Sachkonto = sachkonten.GetKonto((ulong)assList.Eigenschaft.Kontonummer);
									}
									assList.Eigenschaft.Changed = false;
									assList.Changed = false;
									pos.AddAfaWgKonto(assList);
								}
							}
						}
					}
				}
				foreach (AfaWgKonto konto2 in col.Konten)
				{
					// Accounts with a ledger account id get the client's ledger account and the
					// chart, which is null when the chart could not be chosen.
					if (konto2.SachkontoId > 0)	
					{
						konto2.PgSachkonto = mandant.Sachkonten.FindKontoById(konto2.SachkontoId);
						konto2.PgKontenplan = aktuellerKontenplan;
					}
				}
			}
		}

		/// <summary>
		/// Lighter asset load: attaches live assets to their accounts with parent, client and
		/// depreciation types, without changes, documents, detail data or duplicate checks.
		/// </summary>
		private void LoadWgListeBase(AfaWgPositionCollection col, AfaAfaGesetzCollection alleGesetze, AfaMandant mandant, System.Threading.CancellationToken cancellationToken)
		{
			List<long> kontoIds = new List<long>(col.KontoIds);
			// Wenn keine Konten vorhanden sind, dann brauchen wir hier auch nichts mehr zu tun.
			if (kontoIds.Count == 0) return;
			Dictionary<long, StichtagZuordnungCollection<AfaWirtschaftsgut>> zuordnungen = this.LoadZuordnungCollection<AfaWirtschaftsgut>(kontoIds.ToArray(), DateTime.Now, false, "wgkonto", "wgliste", false, cancellationToken);
			AfaWirtschaftsgutManager wgManager = this.GetManager<AfaWirtschaftsgutManager>();

			List<long> alleWgIds = new List<long>();
			foreach (StichtagZuordnungCollection<AfaWirtschaftsgut> wgListeCol in zuordnungen.Values)
			{
				foreach (StichtagZuordnung<AfaWirtschaftsgut> wgID in wgListeCol)
				{
					alleWgIds.Add(wgID.EigenschaftId);
				}
			}
			Dictionary<long, AfaWirtschaftsgut> wgsDict = null;

			// The batch load runs only when the assignments name at least one asset.
			if (alleWgIds.Count > 0)
			{
				wgsDict = wgManager.LoadList<AfaWirtschaftsgut>(alleWgIds, null, false, cancellationToken);
			}
			cancellationToken.ThrowIfCancellationRequested();
			AfaWirtschaftsgut wg = null;
			foreach (KeyValuePair<long, StichtagZuordnungCollection<AfaWirtschaftsgut>> wgsAssocKontoDict in zuordnungen)
			{
				AfaWgKonto wgKonto = col.FindKontoPerId(wgsAssocKontoDict.Key);
				if (wgKonto == null) continue;
				foreach (StichtagZuordnung<AfaWirtschaftsgut> zuordnung in wgsAssocKontoDict.Value)
				{
					cancellationToken.ThrowIfCancellationRequested();
					// Assets missing from the batch result are skipped.
					if (wgsDict.TryGetValue(zuordnung.EigenschaftId, out wg))
					{
						if (!wg.Geloescht)
						{
							// The parent is loaded for each child, with no cache, so children of
							// one parent get separate instances.
							if (wg.ParentWgId > 0)
							{
								wg.AfaParentWg = wgManager.LoadWirtschaftsgut(wg.ParentWgId, cancellationToken);
							}
							// die Zuordnung und die Eigenschaft muss verclinkt werden, da die Zuordnung nun die eigenschaft schon
							// enthält
							wg.ZuordnungId = zuordnung.Id;
							wg.StammMandant = mandant;
							zuordnung.Eigenschaft = wg;
							StichtagZuordnung<AfaWirtschaftsgut> toAss = zuordnung;
							// Resolves the three depreciation types as in LoadWgListe and clears
							// Changed after each.
							if (zuordnung.Eigenschaft.AfaArtId > 0)
							{
								zuordnung.Eigenschaft.AfaArt = (AfaArt)alleGesetze.FindAfaArtPerId(zuordnung.Eigenschaft.AfaArtId);
								zuordnung.Eigenschaft.Changed = false;
								zuordnung.Changed = false;
							}
							if (zuordnung.Eigenschaft.AfaArtHGBId > 0)
							{
								zuordnung.Eigenschaft.AfaArtHGB = (AfaArt)alleGesetze.FindAfaArtPerId(zuordnung.Eigenschaft.AfaArtHGBId);
								zuordnung.Eigenschaft.Changed = false;
								zuordnung.Changed = false;
							}
							if (zuordnung.Eigenschaft.AfaArtSonderId > 0)
							{
								zuordnung.Eigenschaft.AfaArtSonder = (AfaArt)alleGesetze.FindAfaArtPerId(zuordnung.Eigenschaft.AfaArtSonderId);
								zuordnung.Eigenschaft.Changed = false;
								zuordnung.Changed = false;
							}
							// Only non-deleted assets are attached, after which the account's
							// Changed flag is cleared.
							if (!toAss.Eigenschaft.Geloescht)
							{
								wgKonto.AddAfaWg(toAss);
								wgKonto.Changed = false;
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Liefert die Positionen für Einkommensteuer, wenn eine Mandantid vorhanden ist, wird daraus der zugehörige AfaMandant ermittelt
		/// </summary>
		/// <param name="mandantId"></param>
		/// <returns></returns>
		public AfaWgPositionCollection GetEinkommensteuerPositionen(long mandantId, Steuerarten steuerart, int veranlagungsjahr)
		{
			// Zero is rejected; a positive id loads the client for the given tax type and
			// assessment year; a negative id skips the load and passes null on.
			if (mandantId == 0)
				throw new ArgumentException("mandantid == 0");

			AfaMandantManager mandManager = this.GetAfaMandantManager();

			AfaMandant pgMandant = null;

			if (mandantId > 0 && pgMandant == null)
			{
				pgMandant = mandManager.LoadAfaMandantESt(mandantId, steuerart, veranlagungsjahr, false, Anlagen.Alle, Guid.Empty, string.Empty);
			}
			return GetEinkommensteuerPositionen(pgMandant);
		}

		/// <summary>
		/// Liefert die Positionen für Einkommensteuer, wenn eine Mandantid vorhanden ist, wird daraus der zugehörige AfaMandant ermittelt
		/// </summary>
		/// <param name="mandantId"></param>
		/// <returns></returns>
		public AfaWgPositionCollection GetEinkommensteuerPositionen(long mandantId)
		{
			// Zero is rejected; a positive id loads the client for income tax with assessment year
			// 0; a negative id passes null on.
			if (mandantId == 0)
				throw new ArgumentException("mandantid == 0");

			AfaMandantManager mandManager = this.GetAfaMandantManager();

			AfaMandant pgMandant = null;

			if (mandantId > 0 && pgMandant == null)
			{
				pgMandant = mandManager.LoadAfaMandantESt(mandantId, Steuerarten.Einkommensteuer, 0, false, Anlagen.Alle, Guid.Empty, string.Empty);
			}
			return GetEinkommensteuerPositionen(pgMandant);
		}

		/// <summary>
		/// Liefert die Positionen für Einkommensteuer, notwendig, wenn das AFA Mandant Objekt vorhanden ist.
		/// Wird z.B. für die Datenbrücke von FiBu & Wj -> AfA benötigt
		/// </summary>
		/// <param name="pgMandant"></param>
		/// <returns></returns>
		public AfaWgPositionCollection GetEinkommensteuerPositionen(Mandant pgMandant)
		{
			// A null client raises ArgumentNullException; otherwise its AfaMandant is loaded and
			// passed to the next overload.
			if (pgMandant == null)
				throw new ArgumentNullException("pgMandant");
			AfaMandant afaMandant = this.GetAfaMandantManager().LoadAfaMandant(pgMandant, null, 0, Guid.Empty, Guid.Empty);

			return GetEinkommensteuerPositionen(afaMandant);
		}
	}
}
