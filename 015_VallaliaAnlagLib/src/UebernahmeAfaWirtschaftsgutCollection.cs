/*
 * Builds and holds the list of fixed assets taken over from an earlier asset program into the
 * existing position and account tree in positionen. Some constructors load the list at once
 * through SetUebernameliste, which runs one mapping method per old record; others leave it empty
 * for later calls to AddTsenitWirtschaftsgueter, AddAddisonWirtschaftsgueter or
 * AddContaxWirtschaftsgueter. Each mapping method resolves the depreciation methods for the Hb
 * (Handelsbilanz) and Sb (Steuerbilanz) views and clamps remaining life. It then either places a
 * new entry under a position and account, or links the entry to an existing asset and copies
 * missing takeover bookings onto it. The query members filter the list by taken-over view, by
 * difference entries or by assets still to add, and enumeration sorts the list once before
 * yielding it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Vallalia.Rechnungswesen;
using Vallalia.Data;
using Vallalia.Common;

namespace Vallalia.Anlag.Lib
{
	/// <summary>
	/// Entries are attached to AfaWgKonto objects taken from or added to positionen, so the
	/// position tree and this collection refer to the same entry objects.
	/// </summary>
	[Serializable]	
	public class UebernahmeAfaWirtschaftsgutCollection : IEnumerable<UebernahmeAfaWirtschaftsgut>
	{
		/// <summary>
		/// Mapped takeover entries; null until SetUebernameliste or one of the Add methods creates
		/// it, and a later source record may be mapped onto an entry already in it when number and
		/// account match.
		/// </summary>
		private List<UebernahmeAfaWirtschaftsgut> list;
		/// <summary>
		/// New assets of the Access path: SetUebernahmeWg is the only method that adds to it, and
		/// GetWirtschaftsgueterToAdd reads it.
		/// </summary>
		private List<UebernahmeAfaWirtschaftsgut> wgToAdd;
		/// <summary>
		/// Tells GetEnumerator whether list must be sorted first; SetUebernameliste clears it and
		/// Sort sets it.
		/// </summary>
		private bool isSorted;
		private AfaAccessMandant accessMand;
		private AfaMandant stammMand;
		private AfaWgPositionCollection positionen;
		private AfaAfaGesetzCollection gesetze;
		/// <summary>
		/// Maps the numeric WgArt of a source record to the Guid of a position in positionen;
		/// filled by IntitPositionenDict.
		/// </summary>
		private Dictionary<int, System.Guid> positionenDict;
		/// <summary>
		/// Source method records keyed by AlteAfaArtNr; the mapping methods use it to attach
		/// AccessAfaArt to an entry whose Sb method is known.
		/// </summary>
		private Dictionary<long, AccessAfaArt> accessAfaArten;
		private string laufwerk;
		private List<UebernahmeIAB> iabs;
		/// <summary>
		/// Tax register entries per period; SetUebernahmeWg reads the lists for the last locked
		/// period and for the current period.
		/// </summary>
		private Dictionary<AfaZeitraum, List<UebernahmeSteuerlichesVerzeichnis>> steurlichesVerz;
		/// <summary>
		/// Wirtschaftsjahr of the last register entry applied in SetUebernahmeWg; stays at its
		/// default 0 when no record matched a register entry.
		/// </summary>
		private int wirtschaftsjahrSteuerlichesVerzeichnis;
		/// <summary>
		/// Cut-off date: Access records with a full disposal before it are skipped, Contax records
		/// receive it as UebernahmeDatum, and the 12-month write-off checks compare against it.
		/// </summary>
		private DateTime uebernahmeStichtag;
		/// <summary>
		/// True: methods are looked up by the record's numeric codes and remaining life is
		/// recomputed. False: methods come from the Guids stored on the record and the stored
		/// remaining life is kept, except on the Torderel path when isFibuAktiv is set.
		/// </summary>
		private bool afaArtenAlteAnlag;
		/// <summary>
		/// Latches to true once any Addison entry reports IsAddisonIab; nothing in this class
		/// resets it.
		/// </summary>
		private bool existingAddisonIab;
		private bool ignoreAddisonGdpduSrDatei;
		/// <summary>
		/// WG numbers that AddTsenitWirtschaftsgueter saw more than once; created only by the two
		/// constructors that load no list.
		/// </summary>
		private readonly List<long> doppelteWgNrs;
		/// <summary>
		/// Set only by the FiBu constructor; remaining life then counts from the start of the
		/// current FiBu year instead of the selected period of the Access mandant.
		/// </summary>
		private bool isFibuAktiv;
		
		/// <summary>
		/// Access takeover: loads all old assets and the free IAB entries at once. A null tax
		/// register becomes an empty dictionary so the lookups in SetUebernahmeWg need no null
		/// check, while iabs is walked by both SetUebernameliste and SetUebernahmeWg and must not
		/// be null.
		/// </summary>
		public UebernahmeAfaWirtschaftsgutCollection(string laufwerk, AfaAccessMandant accessMandant, AfaMandant stammMandant, AfaWgPositionCollection bestehendePositionen, AfaAfaGesetzCollection gesetze, Dictionary<long, AccessAfaArt> accessAfaArten, List<UebernahmeIAB> iabs, Dictionary<AfaZeitraum, List<UebernahmeSteuerlichesVerzeichnis>> steuerlVerz, DateTime uebernahmeStichtag)
		{
			// laufwerk opens the ManagerPool in SetUebernameliste, so it is checked before any
			// state is set.
			if (laufwerk == null)
			{
				throw new ArgumentNullException("laufwerk");
			}
			this.laufwerk = laufwerk;
			
			this.accessMand = accessMandant;
			this.stammMand = stammMandant;
			this.positionen = bestehendePositionen;
			this.positionen.IsUebernahmeCollection = true;
			
			this.gesetze = gesetze;
			this.accessAfaArten = accessAfaArten;
			this.iabs = iabs;
			
			if (steuerlVerz != null)
			{
				this.steurlichesVerz = steuerlVerz;
			}
			else
			{
				this.steurlichesVerz = new Dictionary<AfaZeitraum, List<UebernahmeSteuerlichesVerzeichnis>>();
			}
			
			this.wgToAdd = new List<UebernahmeAfaWirtschaftsgut>();
			this.uebernahmeStichtag = uebernahmeStichtag;			
			this.afaArtenAlteAnlag = true;
			
			// Must run before SetUebernameliste, whose mapping methods read positionenDict.
			IntitPositionenDict();
			
			SetUebernameliste(AfaVorprogramm.Access);			
		}
		
		/// <summary>
		/// Takeover through the Torderel path. afaArtenAlteAnlag chooses between old numeric
		/// depreciation codes and the Guids stored on the record.
		/// </summary>
		public UebernahmeAfaWirtschaftsgutCollection(string laufwerk, AfaAccessMandant accessMandant, AfaMandant stammMandant, AfaWgPositionCollection bestehendePositionen, AfaAfaGesetzCollection gesetze, Dictionary<long, AccessAfaArt> accessAfaArten, DateTime uebernahmeStichtag, bool afaArtenAlteAnlag)
		{
			if (laufwerk == null)
			{
				throw new ArgumentNullException("laufwerk");
			}
			this.laufwerk = laufwerk;
			
			this.accessMand = accessMandant;
			this.stammMand = stammMandant;
			this.positionen = bestehendePositionen;
			this.gesetze = gesetze;
			this.accessAfaArten = accessAfaArten;
			this.uebernahmeStichtag = uebernahmeStichtag;
			this.afaArtenAlteAnlag = afaArtenAlteAnlag;
			
			IntitPositionenDict();
			
			SetUebernameliste(AfaVorprogramm.Torderel);			
		}
		
		/// <summary>
		/// FiBu takeover through the Torderel path. No Access mandant or source method table is
		/// given, so accessAfaArten stays null (SetUebernahmeWgTorderel guards that lookup) and
		/// accessMand stays null, which GetRestnutzungsdauerHb and GetRestnutzungsdauerSb do not
		/// read because isFibuAktiv is set. Methods come from the record Guids since
		/// afaArtenAlteAnlag keeps its default false.
		/// </summary>
		public UebernahmeAfaWirtschaftsgutCollection(string laufwerk, AfaMandant stammMandant, AfaWgPositionCollection bestehendePositionen, AfaAfaGesetzCollection gesetze)
		{
			if (laufwerk == null)
			{
				throw new ArgumentNullException("laufwerk");
			}
			this.laufwerk = laufwerk;
			
			this.stammMand = stammMandant;
			this.positionen = bestehendePositionen;
			this.gesetze = gesetze;
			// The cut-off date is the start of the current FiBu year, the same date the
			// remaining-life calculation counts from on this path.
			this.uebernahmeStichtag = stammMandant.AktuellesWirtschaftsjahrFiBu.Beginndatum;
			
			// Must be set before SetUebernameliste, since the mapping reads it while computing
			// remaining life.
			this.isFibuAktiv = true;
			
			IntitPositionenDict();
			
			SetUebernameliste(AfaVorprogramm.Torderel);			
		}
		
		/// <summary>
		/// Loads the list for the given vorprogramm and matches methods by the Guids stored on each
		/// record.
		/// </summary>
		public UebernahmeAfaWirtschaftsgutCollection(string laufwerk, AfaAccessMandant accessMandant, AfaMandant stammMandant, AfaWgPositionCollection bestehendePositionen, AfaAfaGesetzCollection gesetze, Dictionary<long, AccessAfaArt> accessAfaArten, DateTime uebernahmeStichtag, AfaVorprogramm vorprogramm)
		{
			if (laufwerk == null)
			{
				throw new ArgumentNullException("laufwerk");
			}
			this.laufwerk = laufwerk;
			
			this.accessMand = accessMandant;
			this.stammMand = stammMandant;
			this.positionen = bestehendePositionen;
			this.gesetze = gesetze;
			this.accessAfaArten = accessAfaArten;
			this.afaArtenAlteAnlag = false;
			this.uebernahmeStichtag = uebernahmeStichtag;
			
			IntitPositionenDict();
			
			SetUebernameliste(vorprogramm);			
		}
		
		/// <summary>
		/// Sets up an empty collection for the import paths: no list is loaded, and doppelteWgNrs
		/// is created for AddTsenitWirtschaftsgueter; list stays null until an Add method creates
		/// it.
		/// </summary>
		public UebernahmeAfaWirtschaftsgutCollection(string laufwerk, AfaMandant stammMandant, AfaWgPositionCollection bestehendePositionen, AfaAfaGesetzCollection gesetze, DateTime uebernahmeStichtag, AfaVorprogramm vorprogramm)
		{
			if (laufwerk == null)
			{
				throw new ArgumentNullException("laufwerk");
			}
			this.laufwerk = laufwerk;
			
			this.stammMand = stammMandant;
			this.positionen = bestehendePositionen;
			this.gesetze = gesetze;
			this.uebernahmeStichtag = uebernahmeStichtag;
			this.doppelteWgNrs = new List<long>();						
			IntitPositionenDict();			
		}
		
		/// <summary>
		/// Like the previous constructor but without a drive or method table; nothing here opens a
		/// ManagerPool, and the Add methods take their pool from the caller.
		/// </summary>
		public UebernahmeAfaWirtschaftsgutCollection(AfaMandant stammMandant, AfaWgPositionCollection bestehendePositionen, DateTime uebernahmeStichtag, AfaVorprogramm vorprogramm)
		{
			this.stammMand = stammMandant;
			this.positionen = bestehendePositionen;
			this.uebernahmeStichtag = uebernahmeStichtag;
			this.doppelteWgNrs = new List<long>();						
			IntitPositionenDict();			
		}
		
		/// <summary>
		/// Exposes the same positionen instance to which the mapping attached new accounts and
		/// entries.
		/// </summary>
		public AfaWgPositionCollection PositionenToSave
		{
			get { return positionen; }
		}
		
		/// <summary>
		/// True as soon as one entry is taken over in either view; walks list directly, so it needs
		/// a loaded list and does not sort it.
		/// </summary>
		public bool HasUebernommeneWg
		{
			get
			{
				foreach (UebernahmeAfaWirtschaftsgut uWg in list)
				{
					if (uWg.UebernommenSb || uWg.UebernommenHb)
					{
						return true;
					}
				}
				return false;
			}
		}
		
		public bool ExistingAddisonIab
		{
			get { return existingAddisonIab; }
		}
		
		public bool IgnoreAddisonGdpduSrDatei
		{
			get { return ignoreAddisonGdpduSrDatei; }
			set { ignoreAddisonGdpduSrDatei = value; }
		}

		/// <summary>
		/// The internal list itself, not a copy; its order is the sorted one only after an
		/// enumeration has run.
		/// </summary>
		public List<UebernahmeAfaWirtschaftsgut> List
		{
			get { return list; }
		}
		
		/// <summary>
		/// Lazily yields new assets allowed for the requested view. Only Handelsbilanz and
		/// Steuerbilanz yield anything; HandelsSteueBilanz matches neither check.
		/// </summary>
		public IEnumerable<UebernahmeAfaWirtschaftsgut> GetWirtschaftsgueterToAdd(BetrachtungBilanz ba)
		{
			foreach (UebernahmeAfaWirtschaftsgut wgadd in wgToAdd)
			{
				if (ba == BetrachtungBilanz.Handelsbilanz && wgadd.UebernahmeHbErlaubt)
				{
					yield return wgadd;
				}
				
				if (ba == BetrachtungBilanz.Steuerbilanz && wgadd.UebernahmeSbErlaubt)
				{
					yield return wgadd;
				}
			}
		}
		
		/// <summary>
		/// Counts by running the iterator to the end, so each call walks wgToAdd again.
		/// </summary>
		public int CountWirtschaftsgueterToAdd(BetrachtungBilanz ba)
		{
			var count = 0;
			foreach (var wgadd in this.GetWirtschaftsgueterToAdd(ba))
			{
				count++;
			}
			return count;
		}

		/// <summary>
		/// Flag für doppelte WG-Nummerm in Tsenit 6 & 7
		/// </summary>
		public bool ExistsDoppelteWgNummer
		{
			// Filled by AddTsenitWirtschaftsgueter; RenummerierenTsenitWgs returns early when this
			// is false.
			get { return doppelteWgNrs.Count > 0; }
		}

		/// <summary>
		/// Yields in raw list order, without sorting and without dropping entries that share a
		/// number.
		/// </summary>
		public IEnumerable<UebernahmeAfaWirtschaftsgut> UebernommeneWirtschaftgueter
		{
			get
			{
				foreach (UebernahmeAfaWirtschaftsgut uWg in list)
				{
					if (uWg.UebernommenSb || uWg.UebernommenHb)
					{
						yield return uWg;
					}
				}
			}
		}
		
		/// <summary>
		/// Entries taken over in the requested view that have no difference entry; a null
		/// diffCollection makes every entry count as difference-free. Only the first entry per
		/// Nummer is kept, and HandelsSteueBilanz returns an empty list because neither check
		/// matches.
		/// </summary>
		public IEnumerable<UebernahmeAfaWirtschaftsgut> GetUebernommeneWirtschaftgueter(BetrachtungBilanz ba, UebernahmeAfaDifferenzWirtschaftsgutCollection diffCollection)
		{
			var result = new List<UebernahmeAfaWirtschaftsgut>();
			
			foreach (UebernahmeAfaWirtschaftsgut uWg in list)
			{
				var diff = diffCollection?.Find(uWg.Nummer);
				if (diff == null)
				{
					if (ba == BetrachtungBilanz.Handelsbilanz && uWg.UebernommenHb && !result.Exists(find => {return find.Nummer == uWg.Nummer; }))
					{
						result.Add(uWg);
					}
					if (ba == BetrachtungBilanz.Steuerbilanz && uWg.UebernommenSb && !result.Exists(find => {return find.Nummer == uWg.Nummer; }))
					{							
						result.Add(uWg);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Counterpart for entries that do have a difference entry; diffCollection is used without
		/// a null check, so callers must pass one.
		/// </summary>
		public IEnumerable<UebernahmeAfaWirtschaftsgut> GetUebernommeneWirtschaftgueterMitDifferenzen(BetrachtungBilanz ba, UebernahmeAfaDifferenzWirtschaftsgutCollection diffCollection)
		{
			var result = new List<UebernahmeAfaWirtschaftsgut>();
			
			foreach (UebernahmeAfaWirtschaftsgut uWg in list)
			{
				var diff = diffCollection.Find(uWg.Nummer);
				if (diff != null)
				{
					if (ba == BetrachtungBilanz.Handelsbilanz && uWg.UebernommenHb && !result.Exists(find => { return find.Nummer == uWg.Nummer; }))
					{
						result.Add(uWg);
					}
					if (ba == BetrachtungBilanz.Steuerbilanz && uWg.UebernommenSb && !result.Exists(find => { return find.Nummer == uWg.Nummer; }))
					{	
						result.Add(uWg);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Entries not taken over in the requested view. For HandelsSteueBilanz an entry qualifies
		/// if it is missing in either view, and the Nummer check keeps it from being added twice
		/// when both tests hit.
		/// </summary>
		public IEnumerable<UebernahmeAfaWirtschaftsgut> GetNichtUebernommeneWg(BetrachtungBilanz ba)
		{
			var result = new List<UebernahmeAfaWirtschaftsgut>();
			
			foreach (UebernahmeAfaWirtschaftsgut uWg in list)
			{
				if (ba == BetrachtungBilanz.Handelsbilanz || ba == BetrachtungBilanz.HandelsSteueBilanz)
				{
					if (!uWg.UebernommenHb && !result.Exists(find => {return find.Nummer == uWg.Nummer; }))
					{
						result.Add(uWg);
					}
				}
				if (ba == BetrachtungBilanz.Steuerbilanz || ba == BetrachtungBilanz.HandelsSteueBilanz)
				{
					if (!uWg.UebernommenSb && !result.Exists(find => {return find.Nummer == uWg.Nummer; }))
					{							
						result.Add(uWg);
					}
				}

			}
			return result;
		}
		
		public int WirtschaftsjahrSteuerlichesVerzeichnis
		{
			get { return wirtschaftsjahrSteuerlichesVerzeichnis; }
		}
				
		/// <summary>
		/// Applies cached manual adjustments by WG number. When an entry was taken over in only one
		/// view, the other view's remaining book value and life are filled from the adjustment.
		/// Every entry with an adjustment is flagged ManuellChanged, and an entry without one gets
		/// Anpassung null because TryGetValue writes the default on a miss.
		/// </summary>
		public void SetUebernahmeAnpassungen(Dictionary<long, UebernahmeAnpassung> anpassungenCache)
		{
			UebernahmeAnpassung anpassung = null;
			foreach (UebernahmeAfaWirtschaftsgut uWg in this.list)
			{
				anpassungenCache.TryGetValue(uWg.Nummer, out anpassung);
				uWg.Anpassung = anpassung;
				
				if (anpassung != null)
				{
					if (uWg.UebernommenHb && !uWg.UebernommenSb)
					{						
						uWg.RestbuchwertSb = anpassung.RbwSb;
						uWg.RestNdSb = anpassung.RndSb;
						uWg.ManuellChanged = true;
					}
					
					if (uWg.UebernommenSb && !uWg.UebernommenHb)
					{
						uWg.RestbuchwertHb = anpassung.RbwHb;
						uWg.RestNdHb = anpassung.RndHb;
					}
					uWg.ManuellChanged = true;
				}	
			}
		}
		
		/// <summary>
		/// Linear search by number alone, returning the first match; the private overload also
		/// compares the account.
		/// </summary>
		internal UebernahmeAfaWirtschaftsgut Find(long nummer)
		{
			foreach (UebernahmeAfaWirtschaftsgut uWg in this.list)
			{
				if (uWg.Nummer == nummer)
				{
					return uWg;
				}
			}			
			return null;
		}
		
		/// <summary>
		/// Fixed table from the source WgArt codes 0 to 8 to position Guids; the mapping methods
		/// pass the looked-up Guid to positionen.FindPosition.
		/// </summary>
		private void IntitPositionenDict()
		{
			this.positionenDict = new Dictionary<int, System.Guid>();
			this.positionenDict.Add(0, new Guid("76388dae-1fca-4cdf-a855-795f39c7add4"));
			this.positionenDict.Add(1, new Guid("f5edd506-5a71-476a-b1e5-d7d4167f0156"));
			this.positionenDict.Add(2, new Guid("915cb384-e7d3-4c65-9ea1-756b1574a1f5"));
			this.positionenDict.Add(3, new Guid("e6f8dd85-c65f-4e96-85f0-7bafa46111d9"));
			this.positionenDict.Add(4, new Guid("93de8558-da3a-410a-a45c-8dcbfade7e8c"));
			this.positionenDict.Add(5, new Guid("caadbdbd-53b0-4351-b827-c50f27a07f97"));
			this.positionenDict.Add(6, new Guid("629366fb-d5be-4b07-a93d-fe84da46351c"));
			this.positionenDict.Add(7, new Guid("c87bc361-e670-4d6d-aae6-8387f852a94d"));
			this.positionenDict.Add(8, new Guid("787a4e78-ce46-430e-928b-eba2cbe19b62"));
		}
		
		/// <summary>
		/// Fills list from stammMand.AlteWirtschaftsgueter with the mapping method for vorprogramm,
		/// all inside one ManagerPool on laufwerk that is disposed at the end. An existing list is
		/// appended to, not replaced, and other vorprogramm values add nothing. isSorted is cleared
		/// so the next enumeration sorts.
		/// </summary>
		private void SetUebernameliste(AfaVorprogramm vorprogramm)
		{
			if (list == null)
			{
				list = new List<UebernahmeAfaWirtschaftsgut>();
			}
			using (var pool = new ManagerPool(laufwerk))
			{
				if (vorprogramm == AfaVorprogramm.Access)
				{
					foreach (AccessWirtschaftgut aWg in stammMand.AlteWirtschaftsgueter)
					{
						//Vollabgang & Vorjahre werden nicht mit übernommen
						if (!aWg.HasVollabgang || (aWg.HasVollabgang && aWg.BuchungsdatumVollabgang >= uebernahmeStichtag))
						{							
							// A disposal dated one day before the cut-off drops the record; one
							// dated on the cut-off itself keeps it.
							UebernahmeAfaWirtschaftsgut uWg = SetUebernahmeWg(pool, aWg);
							list.Add(uWg);
						}
					}
					
					// Adds IAB entries that belong to no asset yet, provided year, planned cost
					// and percentage are all set and positionen holds no temporary asset with
					// those three values, so an IAB already present is not added twice. Such
					// entries are built around an empty AccessWirtschaftgut and go into list only,
					// not into wgToAdd.
					foreach (UebernahmeIAB iab in iabs)
					{
						if (!iab.WgNummer.HasValue)
						{
							if (iab.FuerWj.HasValue)
							{
								if (iab.VorrausAhk.HasValue)
								{
									if (iab.Prozent.HasValue)
									{
										if (!positionen.ExistTemporaeresWg(iab.FuerWj.Value, iab.VorrausAhk.Value, iab.Prozent.Value))
										{
											UebernahmeAfaWirtschaftsgut uWg = new UebernahmeAfaWirtschaftsgut(new AccessWirtschaftgut(), iab, null);
											this.list.Add(uWg);
										}
									}
								}
							}
						}
					}
				}
				
				else if (vorprogramm == AfaVorprogramm.Torderel)
				{			
					// Every record is mapped on this path; there is no disposal filter as in the
					// Access branch.
					foreach (AccessWirtschaftgut aWg in stammMand.AlteWirtschaftsgueter)
					{
						UebernahmeAfaWirtschaftsgut uWg = SetUebernahmeWgTorderel(pool, aWg);
						list.Add(uWg);
					}	
				}
				else if (vorprogramm == AfaVorprogramm.Agenda)
				{
					foreach (AccessWirtschaftgut aWg in stammMand.AlteWirtschaftsgueter)
					{
						UebernahmeAfaWirtschaftsgut uWg = SetUebernahmeWgAgenda(pool, aWg);
						list.Add(uWg);
					}	
				}
				else if (vorprogramm == AfaVorprogramm.Voks)
				{
					foreach (AccessWirtschaftgut aWg in stammMand.AlteWirtschaftsgueter)
					{
						UebernahmeAfaWirtschaftsgut uWg = SetUebernahmeWgVoks(pool, aWg);
						list.Add(uWg);
					}	
				}
			}
			this.isSorted = false;
		}
		
		/// <summary>
		/// Maps one Torderel record: it picks the depreciation methods per balance sheet, computes
		/// remaining life and book value, and assigns position and account, or matches the record
		/// to an existing asset.
		/// </summary>
		private UebernahmeAfaWirtschaftsgut SetUebernahmeWgTorderel(ManagerPool pool, AccessWirtschaftgut aWg)
		{
			long codeHb = 0;
			long codeSb = 0;
			AccessAfaArt accessArt = null;
			// A second record with the same number and account reuses the entry already mapped and
			// only refreshes its Safa figures; everything after this point is recomputed on that
			// entry.
			var uWg = Find(aWg.WgNummer, aWg.Konto);
			if (uWg == null)
			{
				uWg = new UebernahmeAfaWirtschaftsgut(aWg, null, null);
			}
			else
			{
				uWg.AccessWg.SafaVolumen = aWg.SafaVolumen;
				uWg.AccessWg.SafaVerbraucht = aWg.SafaVerbraucht;
				uWg.AccessWg.SafaEnde = aWg.SafaEnde;
			}
			uWg.Vorprogramm = AfaVorprogramm.Torderel;
			// Movability starts unknown and is set from the position only when a new asset is
			// placed below.
			uWg.WgBeweglichkeit = AfaWgBeweglichkeit.Unbekannt;
			uWg.Nummer = aWg.WgNummer;
			// Matched by number and account in positionen; when found, the entry is linked to that
			// asset instead of being placed under a position and account at the end.
			uWg.ExistingWg = positionen.FindWirtschaftsgutPerNummer(aWg.WgNummer, aWg.Konto);
			
			codeHb = aWg.AfaCode; 
			codeSb = aWg.AfaCodeSr;			
			
			// Any view other than pure Steuerbilanz carries an Hb method, so the combined view
			// passes here too.
			if (aWg.Betrachtung != BetrachtungBilanz.Steuerbilanz)
			{
				if (afaArtenAlteAnlag)
				{
					uWg.AfaArtHGB = (AfaAfaArt)this.gesetze.FindAfaArt(codeHb);
					if (uWg.AfaArtHGB != null)
					{
						Trace.TraceInformation(string.Format("AfaCode {0} Guid: {1}", codeHb, uWg.AfaArtHGB.AfaArtGuid));
					}
				}
				else 
				{
					if (aWg.AfaArtHrGuid != Guid.Empty)
					{
						uWg.AfaArtHGB = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.AfaArtHrGuid);
						// The one-month cap acts on aWg.Restnutzungsdauer, which the recomputation
						// below replaces when isFibuAktiv is set.
						CheckSetSofortabschreibungEinMonatHb(aWg, uWg);
					}

				}
				
				// A DegressivGenau Hb method is swapped for the one FindDegLinAfaArtHb finds by
				// the record's percentage, but only without an Hb takeover booking; if nothing
				// matches, AfaArtHGB becomes null.
				if (uWg.AfaArtHGB != null && uWg.AfaArtHGB.Gueltigkeiten.Count > 0 && 
				    uWg.AfaArtHGB.Gueltigkeiten[0].Eigenschaft.BerechnungHGB != null && 
				    uWg.AfaArtHGB.Gueltigkeiten[0].Eigenschaft.BerechnungHGB.Folgejahre == ArtenAfa.DegressivGenau && uWg.UebernahmeBuchungHb == null)
				{
					uWg.AfaArtHGB = FindDegLinAfaArtHb(aWg);
				}
				
				//beim Hb immer RND berechnen
				if (afaArtenAlteAnlag || this.isFibuAktiv)
				{
					aWg.Restnutzungsdauer = GetRestnutzungsdauerHb(uWg); 			
				}
	
				// Clamped to 0, which happens when the elapsed months exceed the method's total.
				if (aWg.Restnutzungsdauer < 0) 
				{
					aWg.Restnutzungsdauer = 0;
				}
	
				// With WgErinnerungswert 1 and Restbuchwert 1 the asset is treated as fully
				// depreciated, so its remaining life is set to 0.
				if (aWg.WgErinnerungswert == 1 && aWg.Restbuchwert == 1)
				{
					aWg.Restnutzungsdauer = 0;
				}
				
				uWg.RestNdHb = aWg.Restnutzungsdauer;
				uWg.RestbuchwertHb = aWg.Restbuchwert;
			}
			
			// Combined view: the same record also gets an Sb method, a special method and Sb
			// figures, with the book value shared between both views.
			if (aWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
			{
				if (afaArtenAlteAnlag)
				{
					uWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(codeSb);
					if (uWg.AfaArt != null)
					{
						Trace.TraceInformation(string.Format("AfaCode {0} Guid: {1}", codeSb, uWg.AfaArt.AfaArtGuid));
					}
				}
				else 
				{
					if (aWg.AfaArtSrGuid != Guid.Empty)
					{
						uWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.AfaArtSrGuid);
						CheckSetSofortabschreibungEinMonatSb(aWg, uWg);
						CheckSetSofortabschreibung12MonateSb(aWg, uWg);
					}					
				}
				
				// Because && binds tighter than ||, this remaps either a DegressivGenau Sb method
				// with no Sb takeover booking, or any entry whose Sb takeover booking exists while
				// Sb takeover is not allowed.
				if (uWg.AfaArt != null && uWg.AfaArt.Gueltigkeiten.Count > 0 &&
				    uWg.AfaArt.Gueltigkeiten[0].Eigenschaft.BerechnungEStG != null &&
				    uWg.AfaArt.Gueltigkeiten[0].Eigenschaft.BerechnungEStG.Folgejahre == ArtenAfa.DegressivGenau  
				    && uWg.UebernahmeBuchungSb == null || (uWg.UebernahmeBuchungSb != null && !uWg.UebernahmeSbErlaubt))
				{
					uWg.AfaArt = FindDegLinAfaArtSb(aWg);
				}
				
				// The special method follows the same mode switch, from SafaCode or SafaArtSrGuid,
				// and is not remapped.
				if (afaArtenAlteAnlag)
				{
					uWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaCode);
					if (uWg.AfaArtSonder != null)
					{
						Trace.TraceInformation(string.Format("AfaCode {0} Guid: {1}", aWg.SafaCode, uWg.AfaArtSonder.AfaArtGuid));
					}
				}
				else 
				{
					if (aWg.SafaArtSrGuid != Guid.Empty)
					{
						uWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaArtSrGuid);
					}
				}
				
				uWg.RestbuchwertSb = aWg.Restbuchwert;
				
				if (afaArtenAlteAnlag || this.isFibuAktiv)
				{
					//Hier ND von StichtagZuordnung nehmen
					aWg.Restnutzungsdauer = GetRestnutzungsdauerSb(uWg);
					
				}
				
				if (aWg.Restnutzungsdauer < 0) 
				{
					aWg.Restnutzungsdauer = 0;
				}
	
				if (aWg.WgErinnerungswert == 1 && aWg.Restbuchwert == 1)
				{
					aWg.Restnutzungsdauer = 0;
				}
				
				uWg.RestNdSb = aWg.Restnutzungsdauer;
			}
			
			// Pure Steuerbilanz record.
			if (aWg.Betrachtung == BetrachtungBilanz.Steuerbilanz)
			{
				if (afaArtenAlteAnlag)
				{
					uWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(codeSb);
					if (uWg.AfaArt != null)
					{
						Trace.TraceInformation(string.Format("AfaCode {0} Guid: {1}", codeSb, uWg.AfaArt.AfaArtGuid));
					}
					// Outside Bilmog periods the Hb view mirrors the Sb method and book value, and
					// its remaining life comes from the Sb calculation.
					if (!stammMand.AktuellerAfaZeitraum.IsBilmog)
					{
						uWg.AfaArtHGB = uWg.AfaArt;
						uWg.RestbuchwertHb = aWg.Restbuchwert;

						if (aWg.Restnutzungsdauer < 0) 
						{
							aWg.Restnutzungsdauer = 0;
						}
			
						if (aWg.WgErinnerungswert == 1 && aWg.Restbuchwert == 1)
						{
							aWg.Restnutzungsdauer = 0;
						}
						
						// Uses the Sb helper because AfaArtHGB was just set to the Sb method; a
						// result of -3 months becomes 0.
						uWg.RestNdHb = Math.Max(0, GetRestnutzungsdauerSb(uWg));
						
						CheckSetSofortabschreibungEinMonatHb(aWg, uWg);
						CheckSetSofortabschreibung12MonateHb(aWg, uWg);
					}
				}
				else
				{
					if (aWg.AfaArtSrGuid != Guid.Empty)
					{
						uWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.AfaArtSrGuid);
						CheckSetSofortabschreibungEinMonatSb(aWg, uWg);
						CheckSetSofortabschreibung12MonateSb(aWg, uWg);
						
						if (!stammMand.AktuellerAfaZeitraum.IsBilmog)
						{
							uWg.AfaArtHGB = uWg.AfaArt;
							
							//beim Hb immer RND von der AfaArt holen wenn FiBu aktiv ist
							if (this.isFibuAktiv)
							{
								aWg.Restnutzungsdauer = GetRestnutzungsdauerSb(uWg);
							}
							uWg.RestbuchwertHb = aWg.Restbuchwert;
						
							if (aWg.Restnutzungsdauer < 0) 
							{
								aWg.Restnutzungsdauer = 0;
							}
				
							if (aWg.WgErinnerungswert == 1 && aWg.Restbuchwert == 1)
							{
								aWg.Restnutzungsdauer = 0;
							}
							
							uWg.RestNdHb = aWg.Restnutzungsdauer;
							
							CheckSetSofortabschreibungEinMonatHb(aWg, uWg);
							CheckSetSofortabschreibung12MonateHb(aWg, uWg);
						}
					}
				}

				// Same operator precedence as in the combined view: DegressivGenau without Sb
				// booking, or an Sb booking whose takeover is not allowed.
				if (uWg.AfaArt != null && uWg.AfaArt.Gueltigkeiten.Count > 0 && 
				    uWg.AfaArt.Gueltigkeiten[0].Eigenschaft.BerechnungEStG != null && 
				    uWg.AfaArt.Gueltigkeiten[0].Eigenschaft.BerechnungEStG.Folgejahre == ArtenAfa.DegressivGenau && 
				    uWg.UebernahmeBuchungSb == null || (uWg.UebernahmeBuchungSb != null && !uWg.UebernahmeSbErlaubt))
				{
					uWg.AfaArt = FindDegLinAfaArtSb(aWg);
				}
				
				if (afaArtenAlteAnlag)
				{
					uWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaCode);
					if (uWg.AfaArtSonder != null)
					{
						Trace.TraceInformation(string.Format("AfaCode {0} Guid: {1}", aWg.SafaCode, uWg.AfaArtSonder.AfaArtGuid));
					}
				}
				else
				{
					if (aWg.SafaArtSrGuid != Guid.Empty)
					{
						uWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaArtSrGuid);
					}
				}
				
				//beim Sb immer RND holen wenn FiBu aktiv ist oder Access 
				if (afaArtenAlteAnlag || this.isFibuAktiv)
				{
					//Hier Rnd von StichtagZuordnung holen
					aWg.Restnutzungsdauer = GetRestnutzungsdauerSb(uWg); 
				}	

				if (aWg.Restnutzungsdauer < 0) 
				{
					aWg.Restnutzungsdauer = 0;
				}
	
				if (aWg.WgErinnerungswert == 1 && aWg.Restbuchwert == 1)
				{
					aWg.Restnutzungsdauer = 0;
				}
				
				uWg.RestNdSb = aWg.Restnutzungsdauer;
				uWg.RestbuchwertSb = aWg.Restbuchwert;
			}
			
			// accessAfaArten is null with the FiBu constructor, hence the guard; the key is the
			// old numeric method number of the Sb method.
			if (uWg.AfaArt != null && accessAfaArten != null)
			{
				if (accessAfaArten.TryGetValue(uWg.AfaArt.AlteAfaArtNr, out accessArt))
				{
					uWg.AccessAfaArt = accessArt;
				}
			}
			
			// New asset: it is placed under the position for its WgArt and under its account,
			// creating the account when positionen has none with that number.
			if (uWg.ExistingWg == null)
			{
				Guid positionsGuid;
				positionenDict.TryGetValue(aWg.WgArt, out positionsGuid);
				
				AfaWgPosition position = positionen.FindPosition(positionsGuid);
				if (position != null)
				{
					uWg.Position = position;
				}	
				global::Vallalia.Anlag.Lib.AfaWgKonto konto = positionen.FindKonto(aWg.Konto);
				if (konto != null)
				{
					StichtagZuordnung<AfaWirtschaftsgut> sta = new StichtagZuordnung<AfaWirtschaftsgut>();
					// position is dereferenced here, so the record's WgArt must map to a position
					// that exists in positionen.
					uWg.WgBeweglichkeit = position.IsBeweglich ? AfaWgBeweglichkeit.beweglich : AfaWgBeweglichkeit.unbeweglich;
					sta.Eigenschaft = uWg;
					konto.AddAfaWg(sta);
					uWg.WgKonto = konto;
				}
				else
				{
					konto = new Vallalia.Anlag.Lib.AfaWgKonto();
					konto.Kontonummer = aWg.Konto;
					
					StichtagZuordnung<AfaWirtschaftsgut> sta = new StichtagZuordnung<AfaWirtschaftsgut>();
					uWg.WgBeweglichkeit = position.IsBeweglich ? AfaWgBeweglichkeit.beweglich : AfaWgBeweglichkeit.unbeweglich;
					sta.Eigenschaft = uWg;
					konto.AddAfaWg(sta);
					uWg.WgKonto = konto;

					// A newly created account is linked into the position only here; an account
					// found by FindKonto is already part of the tree.
					StichtagZuordnung<AfaWgKonto> za = new StichtagZuordnung<AfaWgKonto>();
					za.Eigenschaft = konto;
					position.AddAfaWgKonto(za);
				}				
			}
			else
			{
				// Only a stored asset (Id above 0) has saved bookings to load before the takeover
				// bookings are compared.
				if (uWg.ExistingWg.Id > 0)
				{
					//loading saved Buchungen
					uWg.ExistingWg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(pool, uWg.ExistingWg.Id).Values);
					uWg.ExistingWg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(pool, uWg.ExistingWg.Id).Values);
				}
				
				// Takeover bookings are copied onto the existing asset only where it has none, so
				// bookings already on it are kept.
				if (uWg.UebernahmeBuchungHb != null || uWg.UebernahmeBuchungSb != null)
				{
					if (uWg.ExistingWg.UebernahmeBuchungHb == null)
					{
						uWg.ExistingWg.UebernahmeBuchungHb = uWg.UebernahmeBuchungHb;
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungSb == null)
					{
						uWg.ExistingWg.UebernahmeBuchungSb = uWg.UebernahmeBuchungSb;
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungSb != null)
					{
						// The existing asset's Sb method is replaced when missing or when its id
						// differs; it is looked up again from the record's numeric AfaCode and
						// gets the entry's AccessAfaMonate.
						if (uWg.ExistingWg.AfaArt == null || (uWg.ExistingWg.AfaArtId != uWg.AfaArtId))
						{
							uWg.ExistingWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.AfaCode);
							uWg.ExistingWg.AfaMonate = uWg.AccessAfaMonate;
						}
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungHb != null)
					{
						if (uWg.ExistingWg.AfaArtHGB == null || (uWg.ExistingWg.AfaArtHGBId != uWg.AfaArtHGBId))
						{
						    // The existing asset's Hb method is set from the entry's Sb method
						    // AfaArt, with months from AccessAfaMonate.
						    uWg.ExistingWg.AfaArtHGB = uWg.AfaArt;
						    uWg.ExistingWg.AfaMonateHGB = uWg.AccessAfaMonate;
						}
					}
					
					// A special method is filled in only when the existing asset has none.
					if (uWg.ExistingWg.AfaArtSonder == null)
					{
						uWg.ExistingWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaCode);
					}
				}
			}
			
			return uWg;
		}
		
		/// <summary>
		/// Agenda variant of SetUebernahmeWgTorderel. A declining-balance method is remapped only when
		/// the record's percentage differs from the method's maximum rate, and the lookup allows
		/// 0.01 tolerance.
		/// </summary>
		private UebernahmeAfaWirtschaftsgut SetUebernahmeWgAgenda(ManagerPool pool, AccessWirtschaftgut aWg)
		{
			long codeHb = 0;
			long codeSb = 0;
			AccessAfaArt accessArt = null;
			// Same reuse and Safa refresh of an already mapped entry as on the Torderel path.
			var uWg = Find(aWg.WgNummer, aWg.Konto);
			if (uWg == null)
			{
				uWg = new UebernahmeAfaWirtschaftsgut(aWg, null, null);
			}
			else
			{
				uWg.AccessWg.SafaVolumen = aWg.SafaVolumen;
				uWg.AccessWg.SafaVerbraucht = aWg.SafaVerbraucht;
				uWg.AccessWg.SafaEnde = aWg.SafaEnde;
			}
			uWg.Vorprogramm = AfaVorprogramm.Agenda;
			uWg.WgBeweglichkeit = AfaWgBeweglichkeit.Unbekannt;
			uWg.Nummer = aWg.WgNummer;
			uWg.ExistingWg = positionen.FindWirtschaftsgutPerNummer(aWg.WgNummer, aWg.Konto);
			
			codeHb = aWg.AfaCode;
			codeSb = aWg.AfaCodeSr;
			
			if (aWg.Betrachtung != BetrachtungBilanz.Steuerbilanz)
			{
				if (this.afaArtenAlteAnlag)
				{
					uWg.AfaArtHGB = (AfaAfaArt)this.gesetze.FindAfaArt(codeHb);
				}
				else 
				{
					if (aWg.AfaArtHrGuid != System.Guid.Empty)
					{
						uWg.AfaArtHGB = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.AfaArtHrGuid);
						// Unlike the Torderel path, the 12-month check also runs for the Hb method
						// here.
						CheckSetSofortabschreibungEinMonatHb(aWg, uWg);
						CheckSetSofortabschreibung12MonateHb(aWg, uWg);
					}
				}
				
				// With a DegAfaMaxProzent of 25, a record at Prozent 25 keeps its method, while
				// one at 20 is sent to FindDegLinAfaArtAgendaHb.
				if (uWg.AfaArtHGB != null && uWg.AfaArtHGB.Gueltigkeiten.Count > 0 && 
				    uWg.AfaArtHGB.Gueltigkeiten[0].Eigenschaft.BerechnungHGB != null && 
				    uWg.AfaArtHGB.Gueltigkeiten[0].Eigenschaft.BerechnungHGB.Folgejahre == ArtenAfa.DegressivGenau &&
				    aWg.Prozent != uWg.AfaArtHGB.Gueltigkeiten[0].Eigenschaft.BerechnungHGB.DegAfaMaxProzent)
				{
					uWg.AfaArtHGB = FindDegLinAfaArtAgendaHb(aWg);
				}
				//beim Hb immer RND berechnen
				if (this.afaArtenAlteAnlag)
				{
					aWg.Restnutzungsdauer = GetRestnutzungsdauerHb(uWg); 
				}
				if (aWg.Restnutzungsdauer < 0) 
				{
					aWg.Restnutzungsdauer = 0;
				}
				if (aWg.WgErinnerungswert == 1 && aWg.Restbuchwert == 1)
				{
					aWg.Restnutzungsdauer = 0;
				}
				uWg.RestNdHb = aWg.Restnutzungsdauer;
				uWg.RestbuchwertHb = aWg.Restbuchwert;
			}
			
			if (aWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
			{
				if (this.afaArtenAlteAnlag)
				{
					uWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(codeSb);
				}
				else
				{
					if (aWg.AfaArtSrGuid != System.Guid.Empty)
					{
						uWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.AfaArtSrGuid);
						CheckSetSofortabschreibungEinMonatSb(aWg, uWg);
						CheckSetSofortabschreibung12MonateSb(aWg, uWg);
					}
				}
				
				if (uWg.AfaArt != null && uWg.AfaArt.Gueltigkeiten.Count > 0 && 
				    uWg.AfaArt.Gueltigkeiten[0].Eigenschaft.BerechnungEStG != null && 
				    uWg.AfaArt.Gueltigkeiten[0].Eigenschaft.BerechnungEStG.Folgejahre == ArtenAfa.DegressivGenau &&
				    aWg.Prozent != uWg.AfaArt.Gueltigkeiten[0].Eigenschaft.BerechnungEStG.DegAfaMaxProzent)
				{
					uWg.AfaArt = FindDegLinAfaArtAgendaSb(aWg);
				}
				
				if (this.afaArtenAlteAnlag)
				{
					uWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaCode);
				}
				else
				{
					if (aWg.SafaArtSrGuid != System.Guid.Empty)
					{
						uWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaArtSrGuid);
					}
				}
				
				uWg.RestbuchwertSb = aWg.Restbuchwert;
				
				if (this.afaArtenAlteAnlag)
				{
					aWg.Restnutzungsdauer = GetRestnutzungsdauerSb(uWg); 
				}
	
				if (aWg.Restnutzungsdauer < 0) 
				{
					aWg.Restnutzungsdauer = 0;
				}
	
				if (aWg.WgErinnerungswert == 1 && aWg.Restbuchwert == 1)
				{
					aWg.Restnutzungsdauer = 0;
				}
				
				uWg.RestNdSb = aWg.Restnutzungsdauer;
			}
			
			// Pure Steuerbilanz: here the Hb mirror outside Bilmog exists only in Guid mode,
			// unlike the Torderel path.
			if (aWg.Betrachtung == BetrachtungBilanz.Steuerbilanz)
			{
				if (this.afaArtenAlteAnlag)
				{
					uWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(codeSb);
				}
				else
				{
					if (aWg.AfaArtSrGuid != System.Guid.Empty)
					{
						uWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.AfaArtSrGuid);
						CheckSetSofortabschreibungEinMonatSb(aWg, uWg);
						CheckSetSofortabschreibung12MonateSb(aWg, uWg);
						if (!stammMand.AktuellerAfaZeitraum.IsBilmog)
						{
							uWg.AfaArtHGB = uWg.AfaArt;
							uWg.RestbuchwertHb = aWg.Restbuchwert;

							if (aWg.Restnutzungsdauer < 0) 
							{
								aWg.Restnutzungsdauer = 0;
							}
				
							if (aWg.WgErinnerungswert == 1 && aWg.Restbuchwert == 1)
							{
								aWg.Restnutzungsdauer = 0;
							}
							
							uWg.RestNdHb = aWg.Restnutzungsdauer;
							
							CheckSetSofortabschreibungEinMonatHb(aWg, uWg);
							CheckSetSofortabschreibung12MonateHb(aWg, uWg);
						}
					}
				}
				
				if (uWg.AfaArt != null && uWg.AfaArt.Gueltigkeiten.Count > 0 && 
				    uWg.AfaArt.Gueltigkeiten[0].Eigenschaft.BerechnungEStG != null && 
				    uWg.AfaArt.Gueltigkeiten[0].Eigenschaft.BerechnungEStG.Folgejahre == ArtenAfa.DegressivGenau &&
				    aWg.Prozent != uWg.AfaArt.Gueltigkeiten[0].Eigenschaft.BerechnungEStG.DegAfaMaxProzent)
				{
					uWg.AfaArt = FindDegLinAfaArtAgendaSb(aWg);
				}
				
				if (this.afaArtenAlteAnlag)
				{
					uWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaCode);
				}
				else
				{
					if (aWg.SafaArtSrGuid != System.Guid.Empty)
					{
						uWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaArtSrGuid);
					}
				}
				
				if (this.afaArtenAlteAnlag)
				{
					aWg.Restnutzungsdauer = GetRestnutzungsdauerSb(uWg); 
				}
				if (aWg.Restnutzungsdauer < 0) 
				{
					aWg.Restnutzungsdauer = 0;
				}
	
				if (aWg.WgErinnerungswert == 1 && aWg.Restbuchwert == 1)
				{
					aWg.Restnutzungsdauer = 0;
				}
				uWg.RestNdSb = aWg.Restnutzungsdauer;
				uWg.RestbuchwertSb = aWg.Restbuchwert;
			}
			// accessAfaArten is used without a null check, so this path needs the method table.
			if (uWg.AfaArt != null)
			{
				if (this.accessAfaArten.TryGetValue(uWg.AfaArt.AlteAfaArtNr, out accessArt))
				{
					uWg.AccessAfaArt = accessArt;
				}
			}
			
			// Placement of new entries and the update of existing assets follow the Torderel path
			// step for step.
			if (uWg.ExistingWg == null)
			{
				Guid positionsGuid;
				this.positionenDict.TryGetValue(aWg.WgArt, out positionsGuid);
				AfaWgPosition position = this.positionen.FindPosition(positionsGuid);
				if (position != null)
				{
					uWg.Position = position;
				}	
				global::Vallalia.Anlag.Lib.AfaWgKonto konto = this.positionen.FindKonto(aWg.Konto);
				if (konto != null)
				{
					StichtagZuordnung<AfaWirtschaftsgut> sta = new StichtagZuordnung<AfaWirtschaftsgut>();
					uWg.WgBeweglichkeit = position.IsBeweglich ? AfaWgBeweglichkeit.beweglich : AfaWgBeweglichkeit.unbeweglich;
					sta.Eigenschaft = uWg;
					konto.AddAfaWg(sta);
					uWg.WgKonto = konto;
				}
				else
				{
					
					konto = new Vallalia.Anlag.Lib.AfaWgKonto();
					konto.Kontonummer = aWg.Konto;
					StichtagZuordnung<AfaWirtschaftsgut> sta = new StichtagZuordnung<AfaWirtschaftsgut>();
					uWg.WgBeweglichkeit = position.IsBeweglich ? AfaWgBeweglichkeit.beweglich : AfaWgBeweglichkeit.unbeweglich;
					sta.Eigenschaft = uWg;
					konto.AddAfaWg(sta);
					uWg.WgKonto = konto;
					
					StichtagZuordnung<AfaWgKonto> za = new StichtagZuordnung<AfaWgKonto>();
					za.Eigenschaft = konto;
					position.AddAfaWgKonto(za);
				}				
			}
			else
			{
				if (uWg.ExistingWg.Id > 0)
				{
					//loading saved Buchungen
					uWg.ExistingWg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(pool, uWg.ExistingWg.Id).Values);
					uWg.ExistingWg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(pool, uWg.ExistingWg.Id).Values);
				}
				
				if (uWg.UebernahmeBuchungHb != null || uWg.UebernahmeBuchungSb != null)
				{
					if (uWg.ExistingWg.UebernahmeBuchungHb == null)
					{
						uWg.ExistingWg.UebernahmeBuchungHb = uWg.UebernahmeBuchungHb;
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungSb == null)
					{
						uWg.ExistingWg.UebernahmeBuchungSb = uWg.UebernahmeBuchungSb;
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungSb != null)
					{
						if (uWg.ExistingWg.AfaArt == null || (uWg.ExistingWg.AfaArtId != uWg.AfaArtId))
						{
							uWg.ExistingWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.AfaCode);
							uWg.ExistingWg.AfaMonate = uWg.AccessAfaMonate;
						}
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungHb != null)
					{
						if (uWg.ExistingWg.AfaArtHGB == null || (uWg.ExistingWg.AfaArtHGBId != uWg.AfaArtHGBId))
						{
						    uWg.ExistingWg.AfaArtHGB = uWg.AfaArt;
						    uWg.ExistingWg.AfaMonateHGB = uWg.AccessAfaMonate;
						}
					}
					
					if (uWg.ExistingWg.AfaArtSonder == null)
					{
						uWg.ExistingWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaCode);
					}
				}
			}
			
			return uWg;
		}
	
		/// <summary>
		/// Voks variant of the record mapping. Handelsbilanz records get only an Hb method, while
		/// Steuerbilanz and HandelsSteueBilanz records share one Sb branch, in which the combined
		/// view copies the Sb method and remaining life into Hb. No DegressivGenau remapping is
		/// done, a reused entry also refreshes AhkMinderungIAB, and placement and the update of
		/// existing assets follow the Torderel path.
		/// </summary>
		private UebernahmeAfaWirtschaftsgut SetUebernahmeWgVoks(ManagerPool pool, AccessWirtschaftgut aWg)
		{
			long codeHb = 0;
			long codeSb = 0;
			AccessAfaArt accessArt = null;
			var uWg = Find(aWg.WgNummer, aWg.Konto);
			if (uWg == null)
			{
				uWg = new UebernahmeAfaWirtschaftsgut(aWg, null, null);
			}
			else
			{
				uWg.AccessWg.SafaVolumen = aWg.SafaVolumen;
				uWg.AccessWg.SafaVerbraucht = aWg.SafaVerbraucht;
				uWg.AccessWg.SafaEnde = aWg.SafaEnde;
				uWg.AccessWg.AhkMinderungIAB = aWg.AhkMinderungIAB;
			}
			uWg.Vorprogramm = AfaVorprogramm.Voks;
			uWg.WgBeweglichkeit = AfaWgBeweglichkeit.Unbekannt;
			uWg.Nummer = aWg.WgNummer;
			uWg.ExistingWg = positionen.FindWirtschaftsgutPerNummer(aWg.WgNummer, aWg.Konto);

			codeHb = aWg.AfaCode;
			codeSb = aWg.AfaCodeSr;			
			
			// Only pure Handelsbilanz lands here, unlike the other paths, where the combined view
			// also passes through the Hb block.
			if (aWg.Betrachtung == BetrachtungBilanz.Handelsbilanz)
			{
				if (this.afaArtenAlteAnlag)
				{
					uWg.AfaArtHGB = (AfaAfaArt)this.gesetze.FindAfaArt(codeHb);
				}
				else 
				{
					if (aWg.AfaArtHrGuid != System.Guid.Empty)
					{
						uWg.AfaArtHGB = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.AfaArtHrGuid);
						CheckSetSofortabschreibungEinMonatHb(aWg, uWg);
						CheckSetSofortabschreibung12MonateHb(aWg, uWg);
					}
				}
				
				//beim Hb immer RND berechnen
				if (this.afaArtenAlteAnlag)
				{
					aWg.Restnutzungsdauer = GetRestnutzungsdauerHb(uWg); 
				}
				if (aWg.Restnutzungsdauer < 0) 
				{
					aWg.Restnutzungsdauer = 0;
				}
	
				if (aWg.WgErinnerungswert == 1 && aWg.Restbuchwert == 1)
				{
					aWg.Restnutzungsdauer = 0;
				}
				
				uWg.RestNdHb = aWg.Restnutzungsdauer;
				uWg.RestbuchwertHb = aWg.Restbuchwert;
			}
			
			if (aWg.Betrachtung == BetrachtungBilanz.Steuerbilanz || aWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
			{
				if (this.afaArtenAlteAnlag)
				{
					uWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(codeSb);
					uWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaCode);
					
					if (aWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
					{
						// In code mode the combined view takes the Sb method for Hb without
						// running the write-off checks.
						uWg.AfaArtHGB = uWg.AfaArt;
					}
				}
				else
				{
					if (aWg.AfaArtSrGuid != System.Guid.Empty)
					{
						uWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.AfaArtSrGuid);
						CheckSetSofortabschreibungEinMonatSb(aWg, uWg);
						CheckSetSofortabschreibung12MonateSb(aWg, uWg);
						
						if (aWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
						{
							uWg.AfaArtHGB = uWg.AfaArt;
							
							CheckSetSofortabschreibungEinMonatHb(aWg, uWg);
							CheckSetSofortabschreibung12MonateHb(aWg, uWg);
						}
					}
					
					if (aWg.SafaArtSrGuid != System.Guid.Empty)
					{
						uWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaArtSrGuid);
					}
				}
				
				uWg.RestbuchwertSb = aWg.Restbuchwert;
				
				if (this.afaArtenAlteAnlag)
				{
					aWg.Restnutzungsdauer = GetRestnutzungsdauerSb(uWg); 
				}
				if (aWg.Restnutzungsdauer < 0) 
				{
					aWg.Restnutzungsdauer = 0;
				}
	
				if (aWg.WgErinnerungswert == 1 && aWg.Restbuchwert == 1)
				{
					aWg.Restnutzungsdauer = 0;
				}
				
				uWg.RestNdSb = aWg.Restnutzungsdauer;
				
				// The combined view takes the clamped Sb remaining life for Hb as well.
				if (aWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
				{
					uWg.RestNdHb = aWg.Restnutzungsdauer;
				}
			}
			
			if (uWg.AfaArt != null)
			{
				if (this.accessAfaArten.TryGetValue(uWg.AfaArt.AlteAfaArtNr, out accessArt))
				{
					uWg.AccessAfaArt = accessArt;
				}
			}

			if (uWg.ExistingWg == null)
			{
				Guid positionsGuid;
				this.positionenDict.TryGetValue(aWg.WgArt, out positionsGuid);
				AfaWgPosition position = this.positionen.FindPosition(positionsGuid);
				if (position != null)
				{
					uWg.Position = position;
				}	
				global::Vallalia.Anlag.Lib.AfaWgKonto konto = this.positionen.FindKonto(aWg.Konto);
				if (konto != null)
				{
					StichtagZuordnung<AfaWirtschaftsgut> sta = new StichtagZuordnung<AfaWirtschaftsgut>();
					uWg.WgBeweglichkeit = position.IsBeweglich ? AfaWgBeweglichkeit.beweglich : AfaWgBeweglichkeit.unbeweglich;
					sta.Eigenschaft = uWg;
					konto.AddAfaWg(sta);
					uWg.WgKonto = konto;
				}
				else
				{
					
					konto = new Vallalia.Anlag.Lib.AfaWgKonto();
					konto.Kontonummer = aWg.Konto;
					StichtagZuordnung<AfaWirtschaftsgut> sta = new StichtagZuordnung<AfaWirtschaftsgut>();
					uWg.WgBeweglichkeit = position.IsBeweglich ? AfaWgBeweglichkeit.beweglich : AfaWgBeweglichkeit.unbeweglich;
					sta.Eigenschaft = uWg;
					konto.AddAfaWg(sta);
					uWg.WgKonto = konto;

					StichtagZuordnung<AfaWgKonto> za = new StichtagZuordnung<AfaWgKonto>();
					za.Eigenschaft = konto;
					position.AddAfaWgKonto(za);
				}				
			}
			else
			{
				if (uWg.ExistingWg.Id > 0)
				{
					//loading saved Buchungen
					uWg.ExistingWg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(pool, uWg.ExistingWg.Id).Values);
					uWg.ExistingWg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(pool, uWg.ExistingWg.Id).Values);
				}
				
				if (uWg.UebernahmeBuchungHb != null || uWg.UebernahmeBuchungSb != null)
				{
					if (uWg.ExistingWg.UebernahmeBuchungHb == null)
					{
						uWg.ExistingWg.UebernahmeBuchungHb = uWg.UebernahmeBuchungHb;
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungSb == null)
					{
						uWg.ExistingWg.UebernahmeBuchungSb = uWg.UebernahmeBuchungSb;
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungSb != null)
					{
						if (uWg.ExistingWg.AfaArt == null || (uWg.ExistingWg.AfaArtId != uWg.AfaArtId))
						{
							uWg.ExistingWg.AfaArt = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.AfaCode);
							uWg.ExistingWg.AfaMonate = uWg.AccessAfaMonate;
						}
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungHb != null)
					{
						if (uWg.ExistingWg.AfaArtHGB == null || (uWg.ExistingWg.AfaArtHGBId != uWg.AfaArtHGBId))
						{
						    uWg.ExistingWg.AfaArtHGB = uWg.AfaArt;
						    uWg.ExistingWg.AfaMonateHGB = uWg.AccessAfaMonate;
						}
					}
					
					if (uWg.ExistingWg.AfaArtSonder == null)
					{
						uWg.ExistingWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaCode);
					}
				}
			}
			
			return uWg;
		}
		
		/// <summary>
		/// Saves a cost centre through AccessDataManager once per number: numbers already in
		/// kostenstellen are skipped, and a saved one is recorded there so later assets with the
		/// same number do not save it again.
		/// </summary>
		private void AddKostenstelle(VallaliaDbConnection mandCon, Vallalia.Stamm.Kostenstelle solmeRexToAdd, Dictionary<int, Vallalia.Stamm.Kostenstelle> kostenstellen)
		{
			if (kostenstellen == null)
			{
				kostenstellen = new Dictionary<int, Vallalia.Stamm.Kostenstelle>();
			}
			if (kostenstellen.ContainsKey(solmeRexToAdd.Nummer))
			{
				return;
			}
			AccessDataManager.SaveKostenstelle(mandCon, solmeRexToAdd);
			kostenstellen.Add(solmeRexToAdd.Nummer, solmeRexToAdd);
		}
		
		/// <summary>
		/// Maps one Tsenit record. Every entry goes under the AfaInventar position and the account
		/// KontoNr, and the account is created and attached if needed; without an AfaInventar
		/// position only the existing asset is looked up. Views already taken over reuse the
		/// existing asset's methods, otherwise the Tsenit method ids are converted through
		/// tsenitafaarten.
		/// </summary>
		private UebernahmeAfaWirtschaftsgut SetUebernahmeWgTsenit(TsenitImportWirtschaftsgut aWg, ManagerPool pool, List<TsenitAfaArt> tsenitafaarten)
		{
			// Reusing an entry mapped from an earlier record with the same number and account
			// refreshes only the special-depreciation fields, Wg_Bmgl_Betrag and KumAfa.
			var uWg = Find(aWg.WgNr, (int)aWg.KontoNr);
			if (uWg == null)
			{
				uWg = new UebernahmeAfaWirtschaftsgut(aWg, this.stammMand);
			}
			else
			{
				uWg.TsenitWg.SonderAfaArt = aWg.SonderAfaArt;
				uWg.TsenitWg.SonderAfaBetrag = aWg.SonderAfaBetrag;
				uWg.TsenitWg.Wg_Bmgl_Betrag = aWg.Wg_Bmgl_Betrag;
				uWg.TsenitWg.Wg_SoAfA_RestBetrag = aWg.Wg_SoAfA_RestBetrag;
				uWg.TsenitWg.SonderAfaLaufend = aWg.SonderAfaLaufend;
				uWg.TsenitWg.KumAfa = aWg.KumAfa;
			}
			uWg.ExistingWg = this.positionen.FindWirtschaftsgutPerNummer(aWg.WgNr, (int)aWg.KontoNr);
			
			global::Vallalia.Anlag.Lib.AfaWgKonto konto = null;
			Vallalia.Stamm.Kostenstelle kostenstelle = null;
			AfaWgPosition gruppenPosition = null;
			gruppenPosition = this.positionen.FindPositionPerType(AfaPositionsTyp.AfaInventar);
			if (gruppenPosition != null)
			{
				uWg.Position = gruppenPosition;
				konto = positionen.FindKonto(aWg.KontoNr);
				if (konto == null)
				{
					konto = new Vallalia.Anlag.Lib.AfaWgKonto();
					konto.Kontonummer = (int)aWg.KontoNr;
					
					StichtagZuordnung<AfaWgKonto> sza = new StichtagZuordnung<AfaWgKonto>();
					sza.Eigenschaft = konto;
					gruppenPosition.AddAfaWgKonto(sza as StichtagZuordnung<AfaWgKonto>);
				}
				
				if (aWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz || aWg.Betrachtung == BetrachtungBilanz.Handelsbilanz)
				{
					// A taken-over Hb view reuses the existing asset's method; this reads
					// ExistingWg, so it must have been found above.
					if (uWg.UebernommenHb)
					{
						uWg.AfaArtHGB =  uWg.ExistingWg.AfaArtHGB;
					}
					else
					{
						uWg.AfaArtHGB = (AfaAfaArt)this.ConvertTsenitAfaArt(aWg.AfaArt, decimal.Zero, tsenitafaarten, false);
					}
				}

				if (aWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz || aWg.Betrachtung == BetrachtungBilanz.Steuerbilanz)
				{
					if (uWg.UebernommenSb)
					{
						uWg.AfaArt = uWg.ExistingWg.AfaArt;
						uWg.AfaArtSonder = uWg.ExistingWg.AfaArtSonder;
					}
					else
					{
						// A not yet taken-over Sb view gets total and remaining life in months
						// from the record before the ids are converted; the special method is
						// converted with converSafa set.
						uWg.TsenitWg.NutzungsdauerCalculated = aWg.GetMonateNutzungsdauer();
						uWg.TsenitWg.BuchwertBeginnWj = aWg.BuchwertEndeWj;
						uWg.TsenitWg.RndCalculated = aWg.GetMonateRestNutzungsdauer();					
						uWg.AfaArt = (AfaAfaArt)this.ConvertTsenitAfaArt(aWg.AfaArt, decimal.Zero, tsenitafaarten, false);
						uWg.AfaArtSonder = (AfaAfaArt)this.ConvertTsenitAfaArt(aWg.SonderAfaArt, decimal.Zero, tsenitafaarten, true);
					}
				}
				
				uWg.WgKonto = konto;
				
				kostenstelle = new Vallalia.Stamm.Kostenstelle();
				
				uWg.WgKonto = konto;
				uWg.VbKostenstellenNr = kostenstelle.Nummer;
				
				// Only a new entry is added to the account; an existing asset keeps its place and
				// gets the booking and method update below instead.
				if (uWg.ExistingWg == null)
				{
					StichtagZuordnung<AfaWirtschaftsgut> sta = new StichtagZuordnung<AfaWirtschaftsgut>();
					sta.Eigenschaft = uWg;
					konto.AddAfaWg(sta);
				}
				else
				{
					if (uWg.ExistingWg.Id > 0)
					{
						//loading saved Buchungen
						uWg.ExistingWg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(pool, uWg.ExistingWg.Id).Values);
						uWg.ExistingWg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(pool, uWg.ExistingWg.Id).Values);
					}
					
					if (uWg.UebernahmeBuchungHb != null || uWg.UebernahmeBuchungSb != null)
					{
						if (uWg.ExistingWg.UebernahmeBuchungHb == null)
						{
							uWg.ExistingWg.UebernahmeBuchungHb = uWg.UebernahmeBuchungHb;
						}
						
						if (uWg.ExistingWg.UebernahmeBuchungSb == null)
						{
							uWg.ExistingWg.UebernahmeBuchungSb = uWg.UebernahmeBuchungSb;
						}
						
						if (uWg.ExistingWg.UebernahmeBuchungSb != null)
						{
							if (uWg.ExistingWg.AfaArt == null || (uWg.ExistingWg.AfaArtId != uWg.AfaArtId))
							{
								// Here the existing asset's methods are converted from the Tsenit
								// ids rather than looked up by a numeric code.
								uWg.ExistingWg.AfaArt = (AfaAfaArt)this.ConvertTsenitAfaArt(aWg.AfaArt, decimal.Zero, tsenitafaarten, false);
								uWg.ExistingWg.AfaMonate = uWg.AccessAfaMonate;
							}
						}
						
						if (uWg.ExistingWg.UebernahmeBuchungHb != null)
						{
							if (uWg.ExistingWg.AfaArtHGB == null || (uWg.ExistingWg.AfaArtHGBId != uWg.AfaArtHGBId))
							{
							    uWg.ExistingWg.AfaArtHGB = (AfaAfaArt)this.ConvertTsenitAfaArt(aWg.AfaArt, decimal.Zero, tsenitafaarten, false);
							    uWg.ExistingWg.AfaMonateHGB = uWg.AccessAfaMonate;
							}
						}
						
						if (uWg.ExistingWg.AfaArtSonder == null)
						{
							uWg.ExistingWg.AfaArtSonder = (AfaAfaArt)this.ConvertTsenitAfaArt(aWg.SonderAfaArt, decimal.Zero, tsenitafaarten, true);
						}
					}
				}
			}
			return uWg;
		}
		
		/// <summary>
		/// Maps one Contax record; several records can describe one asset, and a later one with the
		/// same inventory number and account joins the first entry's ContaxWgs. Placement under
		/// AfaInventar and GegenkontoVallalia mirrors the Tsenit path, but an existing asset gets
		/// no booking or method update here. SetContaxAfaArt runs last and fills one method slot
		/// from this record.
		/// </summary>
		private UebernahmeAfaWirtschaftsgut SetUebernahmeWgContax(ContaxImportWirtschaftsgut importWirtschaftsgut, ManagerPool pool)
		{
			var uWg = Find(importWirtschaftsgut.Inventarnummer, importWirtschaftsgut.GegenkontoVallalia);
			
			if (uWg == null)
			{
				uWg = new UebernahmeAfaWirtschaftsgut(importWirtschaftsgut, this.stammMand);
			}
			else
			{
				uWg.ContaxWgs.Add(importWirtschaftsgut);
			}
			
			uWg.ExistingWg = this.positionen.FindWirtschaftsgutPerNummer(importWirtschaftsgut.Inventarnummer, importWirtschaftsgut.GegenkontoVallalia);
			
			Vallalia.Anlag.Lib.AfaWgKonto konto = null;
			AfaWgPosition gruppenPosition = null;
			gruppenPosition = this.positionen.FindPositionPerType(AfaPositionsTyp.AfaInventar);
			if (gruppenPosition != null)
			{
				uWg.Position = gruppenPosition;
				konto = positionen.FindKonto(importWirtschaftsgut.GegenkontoVallalia);
				if (konto == null)
				{
					konto = new Vallalia.Anlag.Lib.AfaWgKonto();
					konto.Kontonummer = importWirtschaftsgut.GegenkontoVallalia;
					
					StichtagZuordnung<AfaWgKonto> sza = new StichtagZuordnung<AfaWgKonto>();
					sza.Eigenschaft = konto;
					gruppenPosition.AddAfaWgKonto(sza);
				}
				
				uWg.WgKonto = konto;
				
				// The cost centre number comes straight from the record; no cost centre is saved
				// on this path.
				uWg.VbKostenstellenNr = importWirtschaftsgut.Kostenstelle_Bab;
				
				if (uWg.ExistingWg == null)
				{
					StichtagZuordnung<AfaWirtschaftsgut> sta = new StichtagZuordnung<AfaWirtschaftsgut>();
					sta.Eigenschaft = uWg;
					konto.AddAfaWg(sta);
				}
			}
			
			SetContaxAfaArt(uWg, importWirtschaftsgut);

			return uWg;
		}

		/// <summary>
		/// Picks the method slot by Satzart: Handelsrechtlich fills AfaArtHGB, Steuerlich fills
		/// AfaArt, and both special kinds fill AfaArtSonder. A record without VerknuepfungAfaArt
		/// sets that slot to null, and any other Satzart leaves the entry unchanged.
		/// </summary>
		private void SetContaxAfaArt(UebernahmeAfaWirtschaftsgut u, ContaxImportWirtschaftsgut impWg)
		{
			switch (impWg.Satzart)
			{
				case ContaxSatzart.Handelsrechtlich:
					{
						u.AfaArtHGB = impWg.VerknuepfungAfaArt != null ? impWg.VerknuepfungAfaArt.VallaliaAfaArt : null;
						break;
					}
				case ContaxSatzart.Steuerlich:
					{
						u.AfaArt = impWg.VerknuepfungAfaArt != null ? impWg.VerknuepfungAfaArt.VallaliaAfaArt : null;
						break;
					}
				case ContaxSatzart.SonderAfaHandelsrechtlich:
				case ContaxSatzart.SonderAfaSteuerlich:
					{
						u.AfaArtSonder = impWg.VerknuepfungAfaArt != null ? impWg.VerknuepfungAfaArt.VallaliaAfaArt : null;
						break;
					}	
			}
		}
		
		/// <summary>
		/// Maps one Addison record. Unlike the other paths, the existing asset is matched by number
		/// only, and the record's cost centre is saved through AddKostenstelle when new. Methods
		/// are converted by name and AfaSatz through addisonAfaArten, special methods by name
		/// alone.
		/// </summary>
		private UebernahmeAfaWirtschaftsgut SetUebernahmeWgAddison(AddisonImportWg aWg, ManagerPool pool, VallaliaDbConnection mandCon, Dictionary<int, Vallalia.Stamm.Kostenstelle> kostenstellen, List<AddisonAfaArt> addisonAfaArten)
		{
			var uWg = Find(aWg.WgNr, aWg.FibuKonto);
			if (uWg == null)
			{
				uWg = new UebernahmeAfaWirtschaftsgut(aWg, this.stammMand);
			}
			else
			{
				uWg.AddisonWg.Safa = aWg.Safa;
				uWg.AddisonWg.SAfaBez = aWg.SAfaBez;
				uWg.AddisonWg.SAfaGesamt = aWg.SAfaGesamt;
				uWg.AddisonWg.SafaBeginn = aWg.SafaBeginn;
				uWg.AddisonWg.SAfaWj = aWg.SAfaWj;
				uWg.AddisonWg.AfaKum = aWg.AfaKum;
				
				// An AhkAbzug booking in GdpduBuchungCollection sets the cost reduction amount and
				// marks its reason as AhkMinderung.
				AddisonGdpduBuchung abzug = aWg.GdpduBuchungCollection.Find(AfaWgBuchungsart.AhkAbzug);
				if (abzug != null)
				{
					uWg.AddisonWg.AhkAbzugsbetrag = abzug.Betrag;
					uWg.AddisonWg.GrundAhkAbzug = AfaGrundAhkAbzug.AhkMinderung;
				}
				
				uWg.AddisonWg.BetragNichtAusgeschoepfteSafa = aWg.BetragNichtAusgeschoepfteSafa;
			}
			
			uWg.ExistingWg = this.positionen.FindWirtschaftsgutPerNummer(aWg.WgNr);
			
			Vallalia.Anlag.Lib.AfaWgKonto konto = null;
			Vallalia.Stamm.Kostenstelle kostenstelle = null;
			AfaWgPosition gruppenPosition = null;
			gruppenPosition = this.positionen.FindPositionPerType(AfaPositionsTyp.AfaInventar);
			if (gruppenPosition != null)
			{
				uWg.Position = gruppenPosition;
				konto = positionen.FindKonto(aWg.FibuKonto);
				if (konto == null)
				{
					konto = new Vallalia.Anlag.Lib.AfaWgKonto();
					konto.Kontonummer = aWg.FibuKonto;
					
					StichtagZuordnung<AfaWgKonto> sza = new StichtagZuordnung<AfaWgKonto>();
					sza.Eigenschaft = konto;
					gruppenPosition.AddAfaWgKonto(sza);
				}
				
				if (aWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz || aWg.Betrachtung == BetrachtungBilanz.Handelsbilanz)
				{
					if (uWg.UebernommenHb)
					{
						uWg.AfaArtHGB =  uWg.ExistingWg.AfaArtHGB;
					}
					else
					{
						uWg.AfaArtHGB = (AfaAfaArt)this.ConvertAddisonAfaArt(aWg.AfaArt, aWg.AfaSatz, addisonAfaArten, false);
					}
				}

				if (aWg.Betrachtung == BetrachtungBilanz.HandelsSteueBilanz || aWg.Betrachtung == BetrachtungBilanz.Steuerbilanz)
				{
					if (uWg.UebernommenSb)
					{
						uWg.AfaArt = uWg.ExistingWg.AfaArt;
						uWg.AfaArtSonder = uWg.ExistingWg.AfaArtSonder;
					}
					else
					{
						// The record's Sb figures are copied onto the entry before the methods are
						// converted, and the same cost reduction check runs as for a reused entry.
						uWg.AddisonWg.NutzungsdauerSb = aWg.NutzungsdauerSb;
						uWg.AddisonWg.BuchwertBegWjSb = aWg.BuchwertBegWjSb;
						uWg.AddisonWg.NutzungsdauerSb = aWg.NutzungsdauerSb;
						uWg.AddisonWg.BuchwertEndeWjSb = aWg.BuchwertEndeWjSb;
						uWg.AddisonWg.ProzAhk = aWg.ProzAhk;
						uWg.AddisonWg.UmbuchungenWjBrutto = aWg.UmbuchungenWjBrutto;
						uWg.AddisonWg.UmbuchungenWjNetto = aWg.UmbuchungenWjNetto;
						uWg.AddisonWg.ZugaengeWj = aWg.ZugaengeWj;
						uWg.AddisonWg.ZuschreibuchngenVj = aWg.ZuschreibuchngenVj;
						uWg.AddisonWg.ZuschreibungenWj = aWg.ZuschreibungenWj;
						
						AddisonGdpduBuchung abzug = aWg.GdpduBuchungCollection.Find(AfaWgBuchungsart.AhkAbzug);
						if (abzug != null)
						{
							uWg.AddisonWg.AhkAbzugsbetrag = abzug.Betrag;
							uWg.AddisonWg.GrundAhkAbzug = AfaGrundAhkAbzug.AhkMinderung;
						}
						
						uWg.AfaArt = (AfaAfaArt)this.ConvertAddisonAfaArt(aWg.AfaArt, aWg.AfaSatz, addisonAfaArten, false);
						uWg.AfaArtSonder = (AfaAfaArt)this.ConvertAddisonAfaArt(aWg.Safa, aWg.AfaSatz, addisonAfaArten, true);
					}
				}
				
				uWg.WgKonto = konto;
				
				kostenstelle = new Vallalia.Stamm.Kostenstelle();
				kostenstelle.Nummer = aWg.SolmeRexNr;
				kostenstelle.Bezeichnung = aWg.SolmeRexBezeichung;
				
				this.AddKostenstelle(mandCon, kostenstelle, kostenstellen);

				uWg.WgKonto = konto;
				uWg.VbKostenstellenNr = kostenstelle.Nummer;
				
				if (uWg.ExistingWg == null)
				{
					StichtagZuordnung<AfaWirtschaftsgut> sta = new StichtagZuordnung<AfaWirtschaftsgut>();
					sta.Eigenschaft = uWg;
					konto.AddAfaWg(sta);
				}
				else
				{
					if (uWg.ExistingWg.Id > 0)
					{
						//loading saved Buchungen
						uWg.ExistingWg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(pool, uWg.ExistingWg.Id).Values);
						uWg.ExistingWg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(pool, uWg.ExistingWg.Id).Values);
					}
					
					if (uWg.UebernahmeBuchungHb != null || uWg.UebernahmeBuchungSb != null)
					{
						if (uWg.ExistingWg.UebernahmeBuchungHb == null)
						{
							uWg.ExistingWg.UebernahmeBuchungHb = uWg.UebernahmeBuchungHb;
						}
						
						if (uWg.ExistingWg.UebernahmeBuchungSb == null)
						{
							uWg.ExistingWg.UebernahmeBuchungSb = uWg.UebernahmeBuchungSb;
						}
						
						if (uWg.ExistingWg.UebernahmeBuchungSb != null)
						{
							if (uWg.ExistingWg.AfaArt == null || (uWg.ExistingWg.AfaArtId != uWg.AfaArtId))
							{
								uWg.ExistingWg.AfaArt = (AfaAfaArt)this.ConvertAddisonAfaArt(aWg.AfaArt, aWg.AfaSatz, addisonAfaArten, false);
								uWg.ExistingWg.AfaMonate = uWg.AccessAfaMonate;
							}
						}
						
						if (uWg.ExistingWg.UebernahmeBuchungHb != null)
						{
							if (uWg.ExistingWg.AfaArtHGB == null || (uWg.ExistingWg.AfaArtHGBId != uWg.AfaArtHGBId))
							{
							    uWg.ExistingWg.AfaArtHGB = (AfaAfaArt)this.ConvertAddisonAfaArt(aWg.AfaArt, aWg.AfaSatz, addisonAfaArten, false);
							    uWg.ExistingWg.AfaMonateHGB = uWg.AccessAfaMonate;
							}
						}
						
						if (uWg.ExistingWg.AfaArtSonder == null)
						{
							uWg.ExistingWg.AfaArtSonder = (AfaAfaArt)this.ConvertAddisonAfaArt(aWg.Safa, aWg.AfaSatz, addisonAfaArten, true);
						}
					}
				}
			}
			
			if (!this.existingAddisonIab)
			{
				this.existingAddisonIab = uWg.IsAddisonIab;
			}
			
			return uWg;
		}
		
		/// <summary>
		/// Appends one entry per Addison record without a duplicate check. Existing cost centres
		/// are loaded once and indexed by number, keeping the first of duplicate numbers, so
		/// AddKostenstelle saves only numbers the mandant does not have yet.
		/// </summary>
		public void AddAddisonWirtschaftsgueter(AddisonImportCollection col, ManagerPool pool, VallaliaDbConnection mandCon, List<AddisonAfaArt> afaArten)
		{
			if (this.list == null)
			{
				this.list = new List<UebernahmeAfaWirtschaftsgut>();
			}
			
			var ks = Vallalia.Stamm.KostenstellenManager.LoadKostenstellen(mandCon);
			var kostenstellen = new Dictionary<int, Vallalia.Stamm.Kostenstelle>();
			foreach (Vallalia.Stamm.Kostenstelle solmerex in ks)
			{
				if (!kostenstellen.ContainsKey(solmerex.Nummer))
				{
					kostenstellen.Add(solmerex.Nummer, solmerex);	
				}
			}			
			
			foreach (AddisonImportWg aWg in col)
			{
				this.list.Add(this.SetUebernahmeWgAddison(aWg, pool, mandCon, kostenstellen, afaArten));
			}
		}

		/// <summary>
		/// Appends every Tsenit entry, including ones whose number is already in list; such numbers
		/// go into doppelteWgNrs so RenummerierenTsenitWgs can assign new numbers later.
		/// </summary>
		public void AddTsenitWirtschaftsgueter(IEnumerable<TsenitImportWirtschaftsgut> wirtschaftsgueter, ManagerPool pool, List<TsenitAfaArt> afaArten)
		{
			if (this.list == null)
			{
				this.list = new List<UebernahmeAfaWirtschaftsgut>();
			}
			foreach (TsenitImportWirtschaftsgut aWg in wirtschaftsgueter)
			{
				var uwg = this.SetUebernahmeWgTsenit(aWg, pool, afaArten);
				if (uwg != null)
				{
					//Doppelte Wg-Nr auf den Bestand prüfen
					if (this.list.Exists(find => { return find.Nummer == uwg.Nummer; }))
					{
						this.doppelteWgNrs.Add(uwg.Nummer);
					}
					
					this.list.Add(uwg);
				}
			}
		}
		
		/// <summary>
		/// Only delegates to PrepareKonten; calling it before AddContaxWirtschaftsgueter lets both
		/// views of an asset carry the same account when Find and FindKonto look them up.
		/// </summary>
		public void PrepareWirtschaftsgueter(ContaxImportWirtschaftsgutCollection wirtschaftsgueter)
		{
			this.PrepareKonten(wirtschaftsgueter);
		}

		/// <summary>
		/// Korrekt auf die Wirtschaftsgüter aufteilen
		/// </summary>
		public void PrepareKonten(ContaxImportWirtschaftsgutCollection wirtschaftsgueter)
		{
			// Inventory numbers already handled, so each group of records is aligned once.
			var perInv = new List<int>();
			
			foreach (ContaxImportWirtschaftsgut impWg in wirtschaftsgueter)
			{
				if (!perInv.Contains(impWg.Inventarnummer))
				{
					var wgs = wirtschaftsgueter.FindPerInventarNr(impWg.Inventarnummer);
					perInv.Add(impWg.Inventarnummer);
					var esteurlichWg = wgs.FirstOrDefault(x => x.Satzart == ContaxSatzart.Steuerlich);
					var harndelsrechtlichWg = wgs.FirstOrDefault(x => x.Satzart == ContaxSatzart.Handelsrechtlich);
					// Aligned only when both a Steuerlich and a Handelsrechtlich record exist and
					// at least one has an account, and the Sb account wins: Sb 0 with Hb 420 gives
					// both 420, Sb 480 with Hb 0 gives both 480, Sb 480 with Hb 420 gives both
					// 480.
					if (esteurlichWg != null && harndelsrechtlichWg != null)
					{
						if (esteurlichWg.GegenkontoVallalia != 0 || harndelsrechtlichWg.GegenkontoVallalia != 0)
						{
							if (esteurlichWg.GegenkontoVallalia == 0 && harndelsrechtlichWg.GegenkontoVallalia > 0)
							{
								esteurlichWg.GegenkontoVallalia = harndelsrechtlichWg.GegenkontoVallalia;
							}
							else if (esteurlichWg.GegenkontoVallalia > 0 && harndelsrechtlichWg.GegenkontoVallalia == 0)
							{
								harndelsrechtlichWg.GegenkontoVallalia = esteurlichWg.GegenkontoVallalia;
							}
							else if (esteurlichWg.GegenkontoVallalia > 0 && harndelsrechtlichWg.GegenkontoVallalia != esteurlichWg.GegenkontoVallalia)
							{
								harndelsrechtlichWg.GegenkontoVallalia = esteurlichWg.GegenkontoVallalia;
							}
						}	
					}
				}
			}
		}
		/// <summary>
		/// Stamps each record with the cut-off date and maps it; the entry is appended only if no
		/// entry with its Nummer is in list yet, so later records of the same asset only enrich the
		/// first entry's ContaxWgs.
		/// </summary>
		public void AddContaxWirtschaftsgueter(ContaxImportWirtschaftsgutCollection wirtschaftsgueter, ManagerPool pool)
		{
			if (this.list == null)
			{
				this.list = new List<UebernahmeAfaWirtschaftsgut>();
			}
			
			foreach (ContaxImportWirtschaftsgut impWg in wirtschaftsgueter)
			{
				impWg.UebernahmeDatum = this.uebernahmeStichtag;
				var uwg = this.SetUebernahmeWgContax(impWg, pool);
				if (uwg != null)
				{
					if (!this.list.Exists(find => { return find.Nummer == uwg.Nummer; }))
					{
						this.list.Add(uwg);
					}
				}
			}
		}

		/// <summary>
		/// Gives every entry whose number was seen twice a new number, the first occurrence
		/// included.
		/// </summary>
		public void RenummerierenTsenitWgs()
		{
			if (!this.ExistsDoppelteWgNummer) return;
			foreach (var uwg in this.list)
			{
				if (this.doppelteWgNrs.Contains(uwg.Nummer))
				{
					uwg.Nummer = this.GetNewTsenitWgNummer(uwg);
				}
			}
		}
		
		/// <summary>
		/// Builds a number from the account followed by the WG number, zero-padded between them to
		/// six digits in total. KontoNr 420 and WgNr 15 give 420015; KontoNr 12345 and WgNr 678
		/// already have 8 digits and give 12345678. If parsing fails or yields 0, the original WgNr
		/// is returned.
		/// </summary>
		private long GetNewTsenitWgNummer(UebernahmeAfaWirtschaftsgut uwg)
		{
			//Alle Zahlen auf 6 ergänzen
			string newWgNr = uwg.TsenitWg.KontoNr.ToString();
			int len = 6;
			int lenKonto = uwg.TsenitWg.KontoNr.ToString().Length;
			int lenWg = uwg.TsenitWg.WgNr.ToString().Length;
			
			if (lenKonto + lenWg > 6) len = lenKonto + lenWg;

			long newWgNr1 = 0;
			
			long l1 = lenKonto + lenWg;
			long l2 = len - l1;
			
			for (int i = 1; i <= l2; i++)
			{
				newWgNr +="0";
			}
			
			newWgNr += uwg.TsenitWg.WgNr.ToString();
			long.TryParse(newWgNr, out newWgNr1);
			
			if (newWgNr1 == 0) newWgNr1 = uwg.TsenitWg.WgNr;
			return newWgNr1;
		}
		/// <summary>
		/// Resolves a source method name. With a percentage list and converSafa false, an entry of
		/// that name wins only if one listed percentage equals prozenteAfa, otherwise the search
		/// goes on; an entry without percentages, or any name match when converSafa is set, is
		/// returned at once. An empty name or no match gives null.
		/// </summary>
		private AfaAfaArt ConvertAddisonAfaArt(string afaArt, decimal prozenteAfa, List<AddisonAfaArt> afaArten, bool converSafa)
		{
			if (string.IsNullOrEmpty(afaArt))
			{
				return null;	
			}
						
			foreach (AddisonAfaArt aArt in afaArten)
			{
				if (aArt.AddisonBezeichnung == afaArt)
				{
					if (aArt.AfaProzente.Count > 0 && !converSafa)
					{
						foreach (decimal prozent in aArt.AfaProzente)
						{
							if (prozent == prozenteAfa)
							{
								return this.gesetze.FindAfaArt(aArt.VallaliaGuid);
							}
						}
					}
					else
					{
							return this.gesetze.FindAfaArt(aArt.VallaliaGuid);	
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the method of the first entry whose Afa_id equals afaArtId; id 0 gives null.
		/// </summary>
		private AfaAfaArt ConvertTsenitAfaArt(int afaArtId, decimal prozenteAfa, List<TsenitAfaArt> afaArten, bool converSafa)
		{
			if (afaArtId == 0)
			{
				return null;	
			}
			
			foreach (TsenitAfaArt aArt in afaArten)
			{
				if (aArt.Afa_id == afaArtId)
				{
					return this.gesetze.FindAfaArt(aArt.VallaliaGuid);
				}
			}
			return null;
		}
		
		/// <summary>
		/// For an Hb method whose validity at BeginnAbschreibung has an Abschreibungsdauer of 1,
		/// AfaMonateHGB becomes 1 and remaining life is capped at 1, so AfaMonateHGB 12 with
		/// Restnutzungsdauer 8 becomes 1 and 1. Nothing changes when AfaMonateHGB is already 1 or
		/// below.
		/// </summary>
		private void CheckSetSofortabschreibungEinMonatHb(AccessWirtschaftgut aWg, UebernahmeAfaWirtschaftsgut u)
		{
			if (u.AfaArtHGB != null)
			{
				Vallalia.Rechnungswesen.AfaArtGueltigkeit g = ((AfaAfaArt)u.AfaArtHGB).FindGueltigkeit(u.BeginnAbschreibung);
				if (g != null && g.BerechnungHGB != null)
				{
					// Sonderabschreibung 12 Monate -> aber 1 Monat
					if (g.BerechnungHGB.Abschreibungsdauer == 1 && u.AfaMonateHGB > 1) // weil sonst die 12 Monate angerechnet werden ?!
					{
						u.AfaMonateHGB = g.BerechnungHGB.Abschreibungsdauer;
						// RND für die Sofortabschreibung genau ein Monat
						if (aWg.Restnutzungsdauer > 1)
						{
							aWg.Restnutzungsdauer = 1;
						}
					}
				}	
			}
		}		
		
		/// <summary>
		/// For a GWG Hb method with a 12-month Abschreibungsdauer and AfaMonateHGB 12, remaining
		/// life above 1 is set to 0 once the cut-off date lies after the end of the period
		/// containing the acquisition date, or directly when stammMand has no such period. A
		/// remaining life of exactly 1 is left as it is.
		/// </summary>
		private void CheckSetSofortabschreibung12MonateHb(AccessWirtschaftgut aWg, UebernahmeAfaWirtschaftsgut u)
		{
			if (u.AfaArtHGB != null && u.AfaArtHGB.IsGWG)
			{
				Vallalia.Rechnungswesen.AfaArtGueltigkeit g = ((AfaAfaArt)u.AfaArtHGB).FindGueltigkeit(u.BeginnAbschreibung);
				if (g != null && g.BerechnungHGB != null)
				{
					var zeitraum = stammMand.ZeitraumCollection.GetZeitraumByDate(aWg.AnschaffungsDatum);
					if (zeitraum != null)
					{
						if (g.BerechnungHGB.Abschreibungsdauer == 12 && u.AfaMonateHGB == 12 && this.uebernahmeStichtag > zeitraum.Ende)		
						{
							// Sofortabschreibung 12 Monate -> RND = 0 
							if (aWg.Restnutzungsdauer > 1)
							{
								aWg.Restnutzungsdauer = 0;
							}	
						}	
					}
					else
					{
						if (g.BerechnungHGB.Abschreibungsdauer == 12 && u.AfaMonateHGB == 12)			
						{
							// Sofortabschreibung 12 Monate -> RND = 0 
							if (aWg.Restnutzungsdauer > 1)
							{
								aWg.Restnutzungsdauer = 0;
							}	
						}						
					}
				}	
			}
		}
		
		/// <summary>
		/// Sb counterpart of the 12-month check, reading AfaArt, BerechnungEStG and AfaMonate.
		/// </summary>
		private void CheckSetSofortabschreibung12MonateSb(AccessWirtschaftgut aWg, UebernahmeAfaWirtschaftsgut u)
		{
			if (u.AfaArt != null && u.AfaArt.IsGWG)
			{
				Vallalia.Rechnungswesen.AfaArtGueltigkeit g = ((AfaAfaArt)u.AfaArt).FindGueltigkeit(u.BeginnAbschreibung);
				if (g != null && g.BerechnungEStG != null)
				{
					var zeitraum = stammMand.ZeitraumCollection.GetZeitraumByDate(aWg.AnschaffungsDatum);
					if (zeitraum != null)
					{
						if (g.BerechnungEStG.Abschreibungsdauer == 12 && u.AfaMonate == 12 && this.uebernahmeStichtag > zeitraum.Ende)		
						{
							// Sofortabschreibung 12 Monate -> RND = 0 
							if (aWg.Restnutzungsdauer > 1)
							{
								aWg.Restnutzungsdauer = 0;
							}	
						}	
					}
					else
					{
						if (g.BerechnungEStG.Abschreibungsdauer == 12 && u.AfaMonate == 12)			
						{
							// Sofortabschreibung 12 Monate -> RND = 0 
							if (aWg.Restnutzungsdauer > 1)
							{
								aWg.Restnutzungsdauer = 0;
							}	
						}						
					}
				}	
			}
		}		

		/// <summary>
		/// Sb counterpart of the one-month check, changing AfaMonate; static because it reads no
		/// instance state.
		/// </summary>
		private static void CheckSetSofortabschreibungEinMonatSb(AccessWirtschaftgut aWg, UebernahmeAfaWirtschaftsgut u)
		{
			if (u.AfaArt != null)
			{
				Vallalia.Rechnungswesen.AfaArtGueltigkeit g = ((AfaAfaArt)u.AfaArt).FindGueltigkeit(u.BeginnAbschreibung);
				if (g != null && g.BerechnungEStG != null)
				{
					// Sonderabschreibung 12 Monate -> aber 1 Monat
					if (g.BerechnungEStG.Abschreibungsdauer == 1 && u.AfaMonate > 1) // weil sonst die 12 Monate angerechnet werden ?!
					{
						u.AfaMonate = g.BerechnungEStG.Abschreibungsdauer;
						// RND für die Sofortabschreibung genau ein Monat
						if (aWg.Restnutzungsdauer > 1)
						{
							aWg.Restnutzungsdauer = 1;
						}
					}
				}	
			}
		}
		
		/// <summary>
		/// Searches every validity of every method for a DegressivGenau Hb rate that, multiplied by
		/// the straight-line percentage nd, rounds to the record's Prozent. With MonateAfa 120, nd
		/// is 100 / 10 = 10, so a Satz of 2.5 matches Prozent 25.00. Below 12 months nd stays 0 and
		/// only Prozent 0 can match; the first hit is returned, otherwise null.
		/// </summary>
		private AfaAfaArt FindDegLinAfaArtHb(AccessWirtschaftgut aWg)
		{
			decimal nd = 0;
			if (aWg.MonateAfa >= 12)
			{
				nd = 100m / (aWg.MonateAfa / 12);
			}
			foreach (AfaAfaArt art in this.gesetze.AfaArten)
			{
				foreach (StichtagZuordnung<Vallalia.Rechnungswesen.AfaArtGueltigkeit> sa in art.Gueltigkeiten)
				{
					if (sa.Eigenschaft.BerechnungHGB != null && sa.Eigenschaft.BerechnungHGB.Folgejahre == ArtenAfa.DegressivGenau)
					{
						if (Math.Round(sa.Eigenschaft.BerechnungHGB.Satz * nd, 2) == aWg.Prozent)
						{
							return art;
						}
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Sb counterpart of FindDegLinAfaArtHb, reading BerechnungEStG.
		/// </summary>
		private AfaAfaArt FindDegLinAfaArtSb(AccessWirtschaftgut aWg)
		{
			decimal nd = 0;
			if (aWg.MonateAfa >= 12)
			{
				nd = 100m / (aWg.MonateAfa / 12);
			}
			foreach (AfaAfaArt art in this.gesetze.AfaArten)
			{
				foreach (StichtagZuordnung<Vallalia.Rechnungswesen.AfaArtGueltigkeit> sa in art.Gueltigkeiten)
				{
					if (sa.Eigenschaft.BerechnungEStG != null && sa.Eigenschaft.BerechnungEStG.Folgejahre == ArtenAfa.DegressivGenau)
					{
						if (Math.Round(sa.Eigenschaft.BerechnungEStG.Satz * nd, 2) == aWg.Prozent)
						{
							return art;
						}
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// An exact DegAfaMaxProzent match wins first; otherwise a rounded rate of 25.00 accepts
		/// any Prozent from 24.99 to 25.01. Methods are tried in order and the first hit is
		/// returned, otherwise null.
		/// </summary>
		private AfaAfaArt FindDegLinAfaArtAgendaHb(AccessWirtschaftgut aWg)
		{
			decimal nd = 0;
			if (aWg.MonateAfa >= 12)
			{
				nd = 100m / (aWg.MonateAfa / 12);
			}
			decimal abw = 0.01m;
			decimal prozVonND = 0;
			decimal prozNegVonND = 0;
			foreach (AfaAfaArt art in this.gesetze.AfaArten)
			{
				foreach (StichtagZuordnung<Vallalia.Rechnungswesen.AfaArtGueltigkeit> sa in art.Gueltigkeiten)
				{
					if (sa.Eigenschaft.BerechnungHGB != null && sa.Eigenschaft.BerechnungHGB.Folgejahre == ArtenAfa.DegressivGenau)
					{
						if (sa.Eigenschaft.BerechnungHGB.DegAfaMaxProzent == aWg.Prozent)
						{
							return art;
						}
						else
						{
							if (sa.Eigenschaft.BerechnungHGB != null && sa.Eigenschaft.BerechnungHGB.Folgejahre == ArtenAfa.DegressivGenau)
							{
								decimal afaRate = Math.Round(sa.Eigenschaft.BerechnungHGB.Satz * nd, 2);
								prozVonND = afaRate + abw;
								prozNegVonND = afaRate - abw;
								if (aWg.Prozent <= prozVonND && aWg.Prozent >= prozNegVonND)
								{
									return art;
								}
							}
						}
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Sb counterpart of FindDegLinAfaArtAgendaHb, reading BerechnungEStG.
		/// </summary>
		private AfaAfaArt FindDegLinAfaArtAgendaSb(AccessWirtschaftgut aWg)
		{
			decimal nd = 0;
			if (aWg.MonateAfa >= 12)
			{
				nd = 100m / (aWg.MonateAfa / 12);
			}
			decimal abw = 0.01m;
			decimal prozVonND = 0;
			decimal prozNegVonND = 0;
			foreach (AfaAfaArt art in this.gesetze.AfaArten)
			{
				foreach (StichtagZuordnung<Vallalia.Rechnungswesen.AfaArtGueltigkeit> sa in art.Gueltigkeiten)
				{
					if (sa.Eigenschaft.BerechnungEStG != null && sa.Eigenschaft.BerechnungEStG.Folgejahre == ArtenAfa.DegressivGenau)
					{
						if (sa.Eigenschaft.BerechnungEStG.DegAfaMaxProzent == aWg.Prozent)
						{
							return art;
						}
						else
						{
							if (sa.Eigenschaft.BerechnungEStG != null && sa.Eigenschaft.BerechnungEStG.Folgejahre == ArtenAfa.DegressivGenau)
							{
								decimal afaRate = Math.Round(sa.Eigenschaft.BerechnungEStG.Satz * nd, 2);
								prozVonND = afaRate + abw;
								prozNegVonND = afaRate - abw;
								if (aWg.Prozent <= prozVonND && aWg.Prozent >= prozNegVonND)
								{
									return art;
								}
							}
						}
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Remaining Hb life in months: AfaMonate minus the months elapsed from BeginnAbschreibung
		/// to the start of the current FiBu year when isFibuAktiv is set, else to the start of the
		/// Access mandant's selected period. The count is exact unless the method is a pool GWG
		/// whose first year does not count in full, which counts whole years including the first. A
		/// negative count returns the full AfaMonate, and a negative result is clamped by the
		/// callers.
		/// </summary>
		private int GetRestnutzungsdauerHb(UebernahmeAfaWirtschaftsgut uwg)
		{
			if (uwg.AfaMonate == 0)
			{
				return 0;
			}
			int result = 0;
			var gueltigkeit = uwg.GetGueltigkeitHB();
			if (gueltigkeit == null) return 0;
			
			if (isFibuAktiv)
			{
				if ((uwg.AfaArtHGB != null && !uwg.AfaArtHGB.IsPoolGwg) || (gueltigkeit.BerechnungHGB != null && gueltigkeit.BerechnungHGB.ErstesJahr == AfaErstesJahr.vollstaendig))
				{
					// With AfaMonate 60, a start in March of year Y and a period beginning in
					// January of Y+3, 36 + 1 - 3 = 34 months have elapsed and 26 remain; the
					// whole-year branch below counts 48 and leaves 12.
					result = 12 * (this.stammMand.AktuellesWirtschaftsjahrFiBu.Beginndatum.Year - uwg.BeginnAbschreibung.Year) +
						this.stammMand.AktuellesWirtschaftsjahrFiBu.Beginndatum.Month - uwg.BeginnAbschreibung.Month;
				}
				else
				{
					result = 12 * (this.stammMand.AktuellesWirtschaftsjahrFiBu.Beginndatum.Year - uwg.BeginnAbschreibung.Year + 1);
				}
			}
			else
			{
				if ((uwg.AfaArtHGB != null && !uwg.AfaArtHGB.IsPoolGwg) || (gueltigkeit.BerechnungHGB != null && gueltigkeit.BerechnungHGB.ErstesJahr == AfaErstesJahr.vollstaendig))
				{
					result = 12 * (this.accessMand.AktSelectedZeitraum.Beginn.Year - uwg.BeginnAbschreibung.Year) +
						this.accessMand.AktSelectedZeitraum.Beginn.Month - uwg.BeginnAbschreibung.Month;
				}
				else
				{
					result = 12 * (this.accessMand.AktSelectedZeitraum.Beginn.Year - uwg.BeginnAbschreibung.Year + 1);
				}
			}
			
			if (result < 0)
			{
				return uwg.AfaMonate;
			}
			else
			{
				return uwg.AfaMonate - result;
			}
		}
		
		/// <summary>
		/// Sb counterpart reading AfaArt, GetGueltigkeit and BerechnungEStG; the month arithmetic
		/// is the same as for Hb.
		/// </summary>
		private int GetRestnutzungsdauerSb(UebernahmeAfaWirtschaftsgut uwg)
		{
			if (uwg.AfaMonate == 0)
			{
				return 0;
			}
			int result = 0;
			var gueltigkeit = uwg.GetGueltigkeit();
			if (gueltigkeit == null) return 0;
			
			if (isFibuAktiv)
			{
				if ((uwg.AfaArt != null && !uwg.AfaArt.IsPoolGwg) || (gueltigkeit.BerechnungEStG != null && gueltigkeit.BerechnungEStG.ErstesJahr == AfaErstesJahr.vollstaendig))
				{
					result = 12 * (this.stammMand.AktuellesWirtschaftsjahrFiBu.Beginndatum.Year - uwg.BeginnAbschreibung.Year) +
						this.stammMand.AktuellesWirtschaftsjahrFiBu.Beginndatum.Month - uwg.BeginnAbschreibung.Month;
				}
				else
				{
					result = 12 * (this.stammMand.AktuellesWirtschaftsjahrFiBu.Beginndatum.Year - uwg.BeginnAbschreibung.Year + 1);
				}
			}
			else
			{
				if ((uwg.AfaArt != null && !uwg.AfaArt.IsPoolGwg) || (gueltigkeit.BerechnungEStG != null && gueltigkeit.BerechnungEStG.ErstesJahr == AfaErstesJahr.vollstaendig))
				{
					result = 12 * (this.accessMand.AktSelectedZeitraum.Beginn.Year - uwg.BeginnAbschreibung.Year) +
						this.accessMand.AktSelectedZeitraum.Beginn.Month - uwg.BeginnAbschreibung.Month;
				}
				else
				{
					result = 12 * (this.accessMand.AktSelectedZeitraum.Beginn.Year - uwg.BeginnAbschreibung.Year + 1);
				}
			}
			
			if (result < 0)
			{
				return uwg.AfaMonate;
			}
			else
			{
				return uwg.AfaMonate - result;
			}
		}
		
		/// <summary>
		/// Maps one Access record. The IAB and the tax register entries of the last locked and the
		/// current period are matched by WG number and handed to the entry. Sb methods come from
		/// the register when the Sb view is not yet taken over and an entry exists, else from the
		/// numeric code, and only new assets are queued in wgToAdd.
		/// </summary>
		private UebernahmeAfaWirtschaftsgut SetUebernahmeWg(ManagerPool pool, AccessWirtschaftgut aWg)
		{
			// Its result keys the register lookup and decides Bilmog below, so stammMand needs at
			// least one locked period.
			AfaZeitraum aktZeitraum = stammMand.ZeitraumCollection.GetLetztenGesperrtenAfaZeitraum();
			var iab = this.iabs.Find(find => { return find.WgNummer == aWg.WgNummer; });
			List<UebernahmeSteuerlichesVerzeichnis> steuerlVerz = null;
			List<UebernahmeSteuerlichesVerzeichnis> steuerlVerz2 = null;

			UebernahmeSteuerlichesVerzeichnis stvSJ = null;
			UebernahmeSteuerlichesVerzeichnis stvJ = null;
			
			// TryGetValue leaves the list null when a period has no entries, which the checks
			// below rely on.
			this.steurlichesVerz.TryGetValue(aktZeitraum, out steuerlVerz);
			this.steurlichesVerz.TryGetValue(stammMand.AktuellerAfaZeitraum, out steuerlVerz2);

			if (steuerlVerz != null)
			{
				stvSJ = steuerlVerz.Find(find => { return find.WgNummer == aWg.WgNummer; });
			}
			
			if (steuerlVerz2 != null)
			{
				stvJ = steuerlVerz2.Find(find => { return find.WgNummer == aWg.WgNummer; });
			}

			
			UebernahmeAfaWirtschaftsgut uWg = new UebernahmeAfaWirtschaftsgut(aWg, iab, stvSJ);
			if (stvJ != null)
			{
				// The current-period register entry is kept apart from the one passed to the
				// constructor.
				uWg.WgSteuerlVerzUebernahmejahr = stvJ;
			}
			uWg.Vorprogramm = AfaVorprogramm.Access;
			
			AccessAfaArt accessArt = null;
			long accessCode = 0;
			uWg.ExistingWg = this.positionen.FindWirtschaftsgutPerNummer(aWg.WgNummer);
			
			// A positive AfaCodeNeueAfaArt takes precedence over AfaCode as the numeric method
			// code.
			if (aWg.AfaCodeNeueAfaArt > 0)
			{
				accessCode = aWg.AfaCodeNeueAfaArt;
			}
			else
			{
				accessCode = aWg.AfaCode;
			}
			
			// The Hb view is filled for every record except a pure Steuerbilanz one in a Bilmog
			// period; remaining life and book value are copied only when an Hb method was found.
			if (aWg.Betrachtung != BetrachtungBilanz.Steuerbilanz || (aWg.Betrachtung == BetrachtungBilanz.Steuerbilanz && !aktZeitraum.IsBilmog))
			{
				if (!uWg.UebernommenHb)
				{
					uWg.AfaArtHGB = (AfaAfaArt)gesetze.FindAfaArt(accessCode);
				}
				else
				{
					uWg.AfaArtHGB = uWg.ExistingWg.AfaArtHGB;
				}
				if (uWg.AfaArtHGB != null)
				{
					uWg.RestNdHb = aWg.Restnutzungsdauer;
					uWg.RestbuchwertHb = aWg.Restbuchwert;
				}
			}
			
		
			if (!uWg.UebernommenSb)
			{
				// With a register entry the Sb and special methods come from it, and its
				// Wirtschaftsjahr is recorded for WirtschaftsjahrSteuerlichesVerzeichnis.
				if (uWg.WgSteuerlVerz != null)
				{
					uWg.AfaArt = gesetze.FindAfaArt(uWg.WgSteuerlVerz.AfaArt);
					uWg.AfaArtSonder = gesetze.FindSonderAfaArt(uWg.WgSteuerlVerz.AfaArtSonder);
					this.wirtschaftsjahrSteuerlichesVerzeichnis = uWg.WgSteuerlVerz.Wirtschaftsjahr;
					
					//Anpassung Stichtag Sonderabschreibung aus Steuerlichen Verzeichnis
					if (uWg.AfaArtSonder != null && uWg.UebernahmeBuchungSb != null)
					{
						// The special-depreciation cut-off becomes the last day of the month in
						// which the Access period ends, in the year of the last special year:
						// acquisition in year Y with SondAfaJahre 5 gives year Y+4.
						var tmpDate = uWg.Anschaffungsdatum.AddYears (uWg.AfaArtSonder.Gueltigkeiten[0].Eigenschaft.BerechnungEStG.SondAfaJahre - 1);
						uWg.UebernahmeBuchungSb.SonderAfaStichtag =new DateTime(tmpDate.Year, this.accessMand.AktSelectedZeitraum.Ende.Month, DateTime.DaysInMonth(tmpDate.Year, this.accessMand.AktSelectedZeitraum.Ende.Month));
					}
				}
				else
				{
					uWg.AfaArt = (AfaAfaArt)gesetze.FindAfaArt(accessCode);
					uWg.AfaArtSonder = (AfaAfaArt)this.gesetze.FindAfaArt(aWg.SafaCode);
				}
			}
			else
			{
				// A taken-over Sb view keeps the existing asset's methods, so ExistingWg must be
				// set in that case.
				uWg.AfaArt = uWg.ExistingWg.AfaArt;
				uWg.AfaArtSonder = uWg.ExistingWg.AfaArtSonder;
				if (uWg.WgSteuerlVerz != null)
				{
					this.wirtschaftsjahrSteuerlichesVerzeichnis = uWg.WgSteuerlVerz.Wirtschaftsjahr;
				}
			}
			
			if (uWg.AfaArt != null)
			{
				if (accessAfaArten.TryGetValue(uWg.AfaArt.AlteAfaArtNr, out accessArt))
				{
					uWg.AccessAfaArt = accessArt;
				}
			}
			
			if (uWg.ExistingWg == null)
			{
				Guid positionsGuid;
				this.positionenDict.TryGetValue(aWg.WgArt, out positionsGuid);
				
				AfaWgPosition position = this.positionen.FindPosition(positionsGuid);
				if (position != null)
				{
					uWg.Position = position;
				}	
				global::Vallalia.Anlag.Lib.AfaWgKonto konto = this.positionen.FindKonto(aWg.Konto);
				if (konto != null)
				{
					StichtagZuordnung<AfaWirtschaftsgut> sta = new StichtagZuordnung<AfaWirtschaftsgut>();
					sta.Eigenschaft = uWg;
					konto.AddAfaWg(sta);
					uWg.WgKonto = konto;
				}
				else
				{
					
					konto = new Vallalia.Anlag.Lib.AfaWgKonto();
					konto.Kontonummer = aWg.Konto;
					StichtagZuordnung<AfaWirtschaftsgut> sta = new StichtagZuordnung<AfaWirtschaftsgut>();
					sta.Eigenschaft = uWg;
					konto.AddAfaWg(sta);
					uWg.WgKonto = konto;
					
					StichtagZuordnung<AfaWgKonto> za = new StichtagZuordnung<AfaWgKonto>();
					za.Eigenschaft = konto;
					position.AddAfaWgKonto(za);
				}

				// The only place an entry is queued as a new asset; IAB placeholders and the other
				// paths never reach wgToAdd.
				wgToAdd.Add(uWg);
			}
			else
			{	
				if (uWg.ExistingWg.Id > 0)
				{
					//loading saved Buchungen
					uWg.ExistingWg.RefreshAfaBuchungenHb(AfaLoader.LoadAfaBuchungen(pool, uWg.ExistingWg.Id).Values);
					uWg.ExistingWg.RefreshAfaBuchungenSb(AfaLoader.LoadAfaBuchungenSB(pool, uWg.ExistingWg.Id).Values);
				}
				
				if (uWg.UebernahmeBuchungHb != null || uWg.UebernahmeBuchungSb != null)
				{
					if (uWg.ExistingWg.UebernahmeBuchungHb == null)
					{
						uWg.ExistingWg.UebernahmeBuchungHb = uWg.UebernahmeBuchungHb;
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungSb == null)
					{
						uWg.ExistingWg.UebernahmeBuchungSb = uWg.UebernahmeBuchungSb;
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungSb != null)
					{
						// Unlike the other paths, the existing asset's methods are filled only
						// when missing, not when their ids differ.
						if (uWg.ExistingWg.AfaArt == null)
						{
							uWg.ExistingWg.AfaArt = (AfaAfaArt)gesetze.FindAfaArt(aWg.AfaCode);
							uWg.ExistingWg.AfaMonate = uWg.AccessAfaMonate;
						}
					}
					
					if (uWg.ExistingWg.UebernahmeBuchungHb != null)
					{
						if (uWg.ExistingWg.AfaArtHGB == null)
						{
						    uWg.ExistingWg.AfaArtHGB = uWg.AfaArt;
						    uWg.ExistingWg.AfaMonateHGB = uWg.AccessAfaMonate;
						}
					}
					
					if (uWg.ExistingWg.AfaArtSonder == null)
					{
						uWg.ExistingWg.AfaArtSonder = (AfaAfaArt)gesetze.FindAfaArt(aWg.SafaCode);
					}
				}
			}
			
			return uWg;
		}
		
		/// <summary>
		/// Yields nothing while list is null; otherwise it sorts once on first use and yields the
		/// live list, so changing the list during enumeration throws as with any List.
		/// </summary>
		public IEnumerator<UebernahmeAfaWirtschaftsgut> GetEnumerator()
		{
			if (this.list == null)
			{
				yield break;
			}
			else
			{
				if (!this.isSorted)
				{
					this.Sort();
				}
				foreach (UebernahmeAfaWirtschaftsgut uWg in this.list)
				{
					yield return uWg;
				}
			}
		}
		
		/// <summary>
		/// Puts entries without Hb takeover permission first, since false sorts before true, then
		/// orders by Nummer; List.Sort is not stable, so entries equal in both keys may change
		/// places.
		/// </summary>
		private void Sort()
		{
			if (this.list == null)
			{
				return;
			}
			
			this.list.Sort(delegate(UebernahmeAfaWirtschaftsgut x, UebernahmeAfaWirtschaftsgut y)
			               {
			               	int result = 0;
			               	result = x.UebernahmeHbErlaubt.CompareTo(y.UebernahmeHbErlaubt);
			               	if (result == 0)
			               	{
			               		return x.Nummer.CompareTo(y.Nummer);
			               	}
			               	return result;
			               });
			this.isSorted = true;
		}
		
		/// <summary>
		/// Match on number and AccessKonto, used by the mapping methods to reuse an entry created
		/// by an earlier record; list must already exist.
		/// </summary>
		private UebernahmeAfaWirtschaftsgut Find(long wgNummer, int kontoNummer)
		{
			foreach (UebernahmeAfaWirtschaftsgut uWg in this.list)
			{
				if (uWg.Nummer == wgNummer && uWg.AccessKonto == kontoNummer)
				{
					return uWg;
				}
			}
			return null;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		
		/// <summary>
		/// Enumerates through GetEnumerator, so the list is sorted as a side effect; returns true
		/// at the first entry with IsInvalidVoksIabHr.
		/// </summary>
		public bool ExistingInvalidIabHr()
		{
			foreach (UebernahmeAfaWirtschaftsgut uWg in this)
			{
				if (uWg.IsInvalidVoksIabHr) return true;
			}
			return false;
		}
	}
}
