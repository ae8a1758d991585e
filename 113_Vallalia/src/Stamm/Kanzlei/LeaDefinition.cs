/*
 * Holds service types (Leistungstyp) and service groups (Leistungsgruppe) by ID and links them
 * lazily. AddLea and AddGroup only store entries and clear isSorted. Every read first calls
 * ReGroup, which sets the Parent and Folgeleistung links on the stored objects themselves. Filter
 * builds a new definition that shares these same objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Stamm.Kanzlei
{
	[Serializable]
	public class LeaDefinition
	{
		readonly Dictionary<int, Leistungstyp> leistungen;
		readonly Dictionary<int, Leistungsgruppe> gruppen;
		/// <summary>
		/// False after any add; read accessors call ReGroup to rebuild the links before answering.
		/// </summary>
		bool isSorted;

		internal LeaDefinition()
		{
			leistungen = new Dictionary<int,Leistungstyp>();
			gruppen = new Dictionary<int,Leistungsgruppe>();
		}

		public ReadOnlyCollection<Leistungstyp> Leistungen
		{
			get
			{
				if (!this.isSorted)
					ReGroup();
				return new List<Leistungstyp>(this.leistungen.Values).AsReadOnly();
			}
		}

		public ReadOnlyCollection<Leistungsgruppe> Gruppen
		{
			get
			{
				if (!this.isSorted)
					ReGroup();
				return new List<Leistungsgruppe>(this.gruppen.Values).AsReadOnly();
			}
		}

		public bool TryGetLea(int leaId, out Leistungstyp lea)
		{
			if (!this.isSorted)
				ReGroup();
			return this.leistungen.TryGetValue(leaId, out lea);
		}

		public bool TryGetGruppe(int gruppeId, out Leistungsgruppe gruppe)
		{
			if (!this.isSorted)
				ReGroup();
			return this.gruppen.TryGetValue(gruppeId, out gruppe);
		}

		#region Filtern
		/// <summary>
		/// Unknown IDs are skipped; for each match its group and that group's parent are copied,
		/// deeper ancestors are not. Repeated IDs simply overwrite.
		/// </summary>
		public LeaDefinition Filter(IEnumerable<int> leaIds)
		{
			LeaDefinition sub = new LeaDefinition();
			foreach (int leaId in leaIds)
			{
				Leistungstyp lt;
				if (TryGetLea(leaId, out lt))
				{
					sub.AddLea(lt);
					if (lt.Parent == null)
						continue;
					sub.AddGroup(lt.Parent);
					if (lt.Parent.Parent != null)
						sub.AddGroup(lt.Parent.Parent);
				}
			}
			return sub;
		}

		public LeaDefinition Filter(Predicate<Leistungstyp> match)
		{
			List<int> leaIds = new List<int>(leistungen.Count);
			foreach (Leistungstyp lt in this.leistungen.Values)
			{
				if (match(lt))
					leaIds.Add(lt.Id);
			}
			return Filter(leaIds);
		}
		#endregion

		#region Interne Methoden (LEA Import)
		internal void AddGroup(Leistungsgruppe g)
		{
			this.gruppen[g.Id] = g;
			this.isSorted = false;
		}

		internal void AddLea(Leistungstyp lea)
		{
			this.leistungen[lea.Id] = lea;
			this.isSorted = false;
		}

		/// <summary>
		/// A group whose ParentId is 0 or not found keeps whatever Parent it already had.
		/// </summary>
		void ReGroup()
		{
			foreach (Leistungsgruppe g in this.gruppen.Values)
			{
				Leistungsgruppe parent;
				if (g.ParentId > 0 && this.gruppen.TryGetValue(g.ParentId, out parent))
					g.Parent = parent;
			}

			foreach (Leistungstyp lea in this.leistungen.Values)
			{
				Leistungsgruppe gruppe;
				// A group ID that cannot be resolved here is reset to 0 on the shared instance, while a
				// Parent link set earlier is left as it is. A follow-up ID is reset only if no
				// Folgeleistung link was set earlier.
				if (this.gruppen.TryGetValue(lea.GruppeId, out gruppe))
					lea.Parent = gruppe;
				else
					lea.GruppeId = 0;

				Leistungstyp folgelea;
				if (this.leistungen.TryGetValue(lea.FolgeleistungId, out folgelea))
					lea.Folgeleistung = folgelea;
				else if (lea.Folgeleistung == null)
					lea.FolgeleistungId = 0;
			}
			this.isSorted = true;
		}
		#endregion
	}
}
