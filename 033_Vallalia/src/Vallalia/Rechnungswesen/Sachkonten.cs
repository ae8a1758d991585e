/*
 * Holds a bindable list of Sachkonto and answers lookups through lazily built dictionaries. One
 * group is keyed by Id, Nummer, ArchivKontoId and the Konto itself; a separate index maps each
 * Kontenplan to its Kontonummern. Each Find method builds the cache it needs on first use. Every
 * add, insert, remove, set, clear, sort and filter override drops both caches before delegating to
 * the base, and OnListChanged drops them on most item property changes. Setting Auswertungsdatum
 * pushes the date to every Sachkonto enumerated from the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	[Serializable]
	public class Sachkonten : Vallalia.ComponentModel.BindingListView<Sachkonto>
	{
		public Sachkonten()
		{
		}
		public Sachkonten(System.Collections.Generic.List<Sachkonto> list) : base(list)
		{
		}

		private DateTime auswertungsdatum;
		public DateTime Auswertungsdatum
		{
			get { return auswertungsdatum; }
			set 
			{ 
				auswertungsdatum = value; 
				foreach(Sachkonto k in this)
					k.Auswertungsdatum = value;
			}
		}

		/// <summary>
		/// Created on first read, so the getter never returns null. It is not marked NonSerialized.
		/// </summary>
		private Rechnungswesen.KontenDates kontenDate;
		public Rechnungswesen.KontenDates KontenDate
		{
			get 
			{ 
				if(kontenDate == null) 
					kontenDate = new Vallalia.Rechnungswesen.KontenDates();
				return kontenDate; 
			}
		}

		#region Find
		/// <summary>
		/// Finden
		/// </summary>
		public Sachkonto FindKontoByPlan(long kontenplan, string kontonummer)
		{
			// A null or empty number returns null before any cache is built.
			if(string.IsNullOrEmpty(kontonummer)) return null;
		
			CheckSetCachePlan();

			Dictionary<string, System.Collections.Generic.List<Sachkonto>> kontonummern;
			System.Collections.Generic.List<Sachkonto> konten;

			// The lookup goes by plan first, then by number. When several konten share a number in
			// one plan, the first one added during the build wins. If konto A and then B map
			// "1200" in plan 4, the result is A.
			if(cacheKontenByPlan.TryGetValue(kontenplan, out kontonummern)
				&& kontonummern.TryGetValue(kontonummer, out konten))
			{
				if(konten.Count > 0) 
					return konten[0];
			}
			
			return null;
		}

		public Sachkonto FindKontoByIdxNr(string indexNr)
		{
			CheckSetCacheIdNrKto();
			Sachkonto kto;
			// Looks up by Nummer, where the first Sachkonto with a given Nummer is kept. Returns
			// null when nothing matches.
			cacheKontenByNr.TryGetValue(indexNr, out kto);
			return kto;
		}
		public Sachkonto FindKontoById(long kontoId)
		{
			CheckSetCacheIdNrKto();
			Sachkonto kto;
			// Konten with Id 0 are never indexed, so FindKontoById(0) returns null.
			cacheKontenById.TryGetValue(kontoId, out kto);
			return kto;
		}
		public Sachkonto FindKontoByArchivId(long archivKontoId)
		{
			CheckSetCacheIdNrKto();
			Sachkonto kto;
			// Only ArchivKontoId values above 0 are indexed, and the first konto with each value
			// wins.
			cacheKontenByArchivId.TryGetValue(archivKontoId, out kto);
			return kto;
		}

		public System.Collections.Generic.Dictionary<long, Sachkonto> FindKontenById(System.Collections.Generic.IEnumerable<long> kontenIds)
		{
			CheckSetCacheIdNrKto();

			System.Collections.Generic.Dictionary<long, Sachkonto> kontenDic 
				= new Dictionary<long, Sachkonto>();

			// Unknown ids are skipped and repeated ids are added once. For example, input {5, 5,
			// 9} with only 5 known yields {5: konto}.
			foreach(long kontoId in kontenIds)
			{
				Sachkonto kto;
				if(cacheKontenById.TryGetValue(kontoId, out kto))
					if(!kontenDic.ContainsKey(kontoId))
						kontenDic.Add(kontoId, kto);
			}
			return kontenDic;
		}

		public System.Collections.Generic.List<Sachkonto> FindKontenByFunktion(Kontenfunktionen funktion, long kontenplanNummer)
		{
			System.Collections.Generic.List<Sachkonto> konten = new List<Sachkonto>();
			// Uses a linear scan with no cache, so it needs no invalidation.
			foreach(var kto in this)
			{
				if(kto.Funktion == funktion)
				{
					// A kontenplanNummer of 0 disables the plan filter. Otherwise the konto needs
					// a non-empty number in that plan.
					if(kontenplanNummer == 0)
						konten.Add(kto);
					else if(!string.IsNullOrEmpty(kto.GetKontonummer(kontenplanNummer)))
						konten.Add(kto);
				}
			}

			return konten;
		}
		public bool Contains(Konto konto)
		{
			CheckSetCacheIdNrKto();
			return cacheKonten.ContainsKey(konto);
		}

		/// <summary>
		/// These caches are skipped by serialization, so after deserialization they are null and
		/// get rebuilt on the next lookup.
		/// </summary>
		[NonSerialized]
		private Dictionary<long,Sachkonto> cacheKontenById;
		[NonSerialized]
		private Dictionary<long, Sachkonto> cacheKontenByArchivId;
		[NonSerialized]
		private Dictionary<string,Sachkonto> cacheKontenByNr;
		[NonSerialized]
		private Dictionary<Konto,object> cacheKonten;

		/// <summary>
		/// Maps Kontenplan to Kontonummer to every Sachkonto carrying that number.
		/// </summary>
		[NonSerialized]
		private Dictionary<long,Dictionary<string, List<Sachkonto>>> cacheKontenByPlan;

		private void ClearCache()
		{
			ClearCacheIdNrKto();
			ClearCachePlan();
		}

		private void ClearCacheIdNrKto()
		{
			this.cacheKontenById = null;
			this.cacheKontenByNr = null;
			this.cacheKonten = null;
			this.cacheKontenByArchivId = null;
		}

		internal void ClearCachePlan()
		{
			this.cacheKontenByPlan = null;
		}

		private void CheckSetCacheIdNrKto()
		{
			// All four caches are rebuilt together whenever any one is missing, which keeps them
			// consistent.
			if(cacheKontenById != null && cacheKontenByNr != null 
				&& cacheKonten != null && cacheKontenByArchivId != null) return;
			cacheKontenById = new Dictionary<long, Sachkonto>();
			cacheKontenByNr = new Dictionary<string, Sachkonto>();
			cacheKonten = new Dictionary<Konto, object>();
			cacheKontenByArchivId = new System.Collections.Generic.Dictionary<long, Sachkonto>();

			foreach(Sachkonto kto in this)
			{
				if(kto.Id != 0)
					cacheKontenById.Add(kto.Id, kto);
				if(!cacheKontenByNr.ContainsKey(kto.Nummer))
					cacheKontenByNr.Add(kto.Nummer, kto);
				// The same Konto appearing twice makes this Add throw.
				cacheKonten.Add(kto, null);
				if(kto.ArchivKontoId > 0 && !cacheKontenByArchivId.ContainsKey(kto.ArchivKontoId))
					cacheKontenByArchivId.Add(kto.ArchivKontoId, kto);
			}
		}

		private void CheckSetCachePlan()
		{
			if(cacheKontenByPlan != null) return;

			cacheKontenByPlan = new Dictionary<long, Dictionary<string, List<Sachkonto>>>();
			foreach(Sachkonto kto in this)
			{
				foreach(var kz in kto.Kontenzuordnung)
				{
					// Assignments with an empty number are never indexed.
					if(string.IsNullOrEmpty(kz.Kontonummer)) continue;

					Dictionary<string, List<Sachkonto>> nummern;
					if(!cacheKontenByPlan.TryGetValue(kz.Kontenplan, out nummern))
					{
                        nummern = new Dictionary<string, System.Collections.Generic.List<Sachkonto>>();
						cacheKontenByPlan.Add(kz.Kontenplan, nummern);
					}

					System.Collections.Generic.List<Sachkonto> konten;
					if(!nummern.TryGetValue(kz.Kontonummer, out konten))
					{
						konten = new System.Collections.Generic.List<Sachkonto>();
						nummern.Add(kz.Kontonummer, konten);
					}
					// A konto with two assignments to the same plan and number is listed twice.
					konten.Add(kto);
				}
			}
		}
		#endregion
		
		#region Member
		protected override void OnListChanged(ListChangedEventArgs e)
		{
			// Changes without a descriptor, such as adds and resets, are handled by the list
			// overrides below.
			if(e.PropertyDescriptor != null)
			{
				// Kontenzuordnung only feeds the plan index, so the Id/Nummer caches survive.
				if(string.Equals(e.PropertyDescriptor.Name, "Kontenzuordnung", System.StringComparison.OrdinalIgnoreCase))
				{
					this.ClearCachePlan();
					
				}
				else if(string.Equals(e.PropertyDescriptor.Name, "Changed", System.StringComparison.OrdinalIgnoreCase)
					|| string.Equals(e.PropertyDescriptor.Name, "Auswertungsdatum", System.StringComparison.OrdinalIgnoreCase)
					|| string.Equals(e.PropertyDescriptor.Name, "DisconnectedProperties", System.StringComparison.OrdinalIgnoreCase))
				{
				}
				else if(e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
				{
					this.ClearCache();
				}
			}

			
			// The base always runs, so listeners still receive every event.
			base.OnListChanged(e);
		}

		#endregion

		#region List 

		/// <summary>
		/// Each override here drops both caches before delegating, so the next lookup rebuilds from
		/// the new content and order. Order matters because first-wins picks depend on it.
		/// </summary>
		protected override object AddNewCore()
		{
			ClearCache();
			return base.AddNewCore();
		}

		public override void AddRange(IEnumerable<Sachkonto> collection)
		{
			ClearCache();
			base.AddRange(collection);
		}
		public override void AddRange(System.Collections.IEnumerable collection)
		{
			ClearCache();
			base.AddRange(collection);
		}

		public override void ApplyCustomFilter(Vallalia.ComponentModel.BindingListView<Sachkonto>.ICustomFilter filter)
		{
			ClearCache();
			base.ApplyCustomFilter(filter);
		}
		protected override void ApplyFilter(string filter)
		{
			ClearCache();
			base.ApplyFilter(filter);
		}
		protected override void ApplySortCore(System.ComponentModel.PropertyDescriptor prop, ListSortDirection direction)
		{
			ClearCache();
			base.ApplySortCore(prop, direction);
		}

		public override void CancelNew(int itemIndex)
		{
			ClearCache();
			base.CancelNew(itemIndex);
		}
		protected override void ClearItems()
		{
			ClearCache();
			base.ClearItems();
		}
		public override void EndNew(int itemIndex)
		{
			ClearCache();
			base.EndNew(itemIndex);
		}
		protected override void InsertItem(int index, Sachkonto item)
		{
			ClearCache();
			base.InsertItem(index, item);
		}
		protected override void RemoveItem(int index)
		{
			ClearCache();
			base.RemoveItem(index);
		}
		protected override void RemoveSortCore()
		{
			ClearCache();
			base.RemoveSortCore();
		}
		protected override void SetItem(int index, Sachkonto item)
		{
			ClearCache();
			base.SetItem(index, item);
		}

		#endregion
	}
}
