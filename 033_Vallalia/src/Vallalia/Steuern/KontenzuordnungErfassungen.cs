/*
 * Holds the entries recorded for one account assignment, keyed by booking id plus an optional
 * additional-amount kind, with keys compared case-insensitively. Entries with a nonzero Id are
 * only flagged Geloescht when removed or cleared, while entries with Id zero are dropped outright.
 * EnumerateValid and CountValid skip flagged entries. GetValidErfassung first looks up the key,
 * then recycles a flagged entry through GetUnused, and only then creates and adds a new entry.
 */
using System;
using System.Collections.Generic;

using Vallalia.Framework;

namespace Vallalia.Steuern
{
	[System.Serializable]
	public class KontenzuordnungErfassungen
	{
		private readonly Dictionary<string, KontenzuordnungErfassung> erfassungen;
		private readonly KontenzuordnungKonto ktoZo;

		public KontenzuordnungErfassungen(KontenzuordnungKonto ktoZo)
		{
			this.ktoZo = ktoZo;
			// Keys come only from GetKey, so two entries collide exactly when booking id and
			// additional-amount kind match.
			erfassungen = new Dictionary<string, KontenzuordnungErfassung>(StringComparer.OrdinalIgnoreCase);
		}

		public IEnumerable<KontenzuordnungErfassung> Enumerate { get { return erfassungen.Values; } }

		public IEnumerable<KontenzuordnungErfassung> EnumerateValid
		{
			get
			{
				foreach (var erfassung in erfassungen.Values)
				{
					if (!erfassung.Geloescht)
					{
						yield return erfassung;
					}
				}
			}
		}

		public int CountValid
		{
			get
			{
				int ret = 0;

				foreach (var erfassung in erfassungen.Values)
				{
					if (!erfassung.Geloescht)
					{
						ret++;
					}
				}

				return ret;
			}
		}

		public void Add(KontenzuordnungErfassung erfassung)
		{
			if (erfassung == null)
			{
				throw new ArgumentNullException("erfassung");
			}

			// An entry that already names an owning assignment keeps it; only a missing owner is
			// filled in.
			if (erfassung.KtoZo == null)
			{
				erfassung.KtoZo = ktoZo;
			}

			erfassung.Geloescht = false;

			var key = GetKey(erfassung.BuchungId, erfassung.ZusatzBetr);
			// An existing entry under the same key is replaced rather than making Dictionary.Add
			// throw.
			if (erfassungen.ContainsKey(key))
			{
				erfassungen.Remove(key);
			}
			erfassungen.Add(key, erfassung);
		}

		public virtual void Remove(long buchungId, BuchungBilZusatzBetraege zus)
		{
			KontenzuordnungErfassung erfassung;
			if (!erfassungen.TryGetValue(GetKey(buchungId, zus), out erfassung))
			{
				return;
			}

			// Entries with a nonzero Id stay in the dictionary, flagged, so Enumerate still
			// returns them.
			if (erfassung.Id == 0)
			{
				erfassungen.Remove(GetKey(buchungId, zus));
				return;
			}

			erfassung.Geloescht = true;
		}

		public virtual void Clear()
		{
			// Removal is deferred, because changing the dictionary while enumerating it throws.
			var toRemove = new List<KontenzuordnungErfassung>();

			foreach (var erfassung in erfassungen)
			{
				if (erfassung.Value.Id == 0)
				{
					toRemove.Add(erfassung.Value);
				}
				else
				{
					erfassung.Value.Geloescht = true;
				}
			}

			foreach (var erfassung in toRemove)
			{
				erfassungen.Remove(GetKey(erfassung.BuchungId, erfassung.ZusatzBetr));
			}
		}

		public KontenzuordnungErfassung Find(long buchungId, BuchungBilZusatzBetraege zus)
		{
			KontenzuordnungErfassung ret;
			erfassungen.TryGetValue(GetKey(buchungId, zus), out ret);
			return ret;
		}

		public KontenzuordnungErfassung GetValidErfassung(long buchungId, BuchungBilZusatzBetraege zus)
		{
			var key = GetKey(buchungId, zus);
			KontenzuordnungErfassung ret;

			if (erfassungen.TryGetValue(key, out ret))
			{
				// A flagged entry found by key is revived rather than replaced.
				ret.Geloescht = false;
				return ret;
			}

			ret = GetUnused(buchungId, zus);
			if (ret != null)
			{
				return ret;
			}

			ret = new KontenzuordnungErfassung
			{
				BuchungId = buchungId,
				ZusatzBetr = zus
			};

			Add(ret);
			return ret;
		}

		public KontenzuordnungErfassung GetUnused(long buchungId, BuchungBilZusatzBetraege zus)
		{
			// The values are copied because the loop re-keys an entry inside the dictionary.
			var erfassungenTemp = new List<KontenzuordnungErfassung>(erfassungen.Values);
			foreach (var erfassung in erfassungenTemp)
			{
				if (erfassung.Geloescht)
				{
					// The old key must be removed before BuchungId and ZusatzBetr change, since
					// the key is derived from them.
					erfassungen.Remove(GetKey(erfassung.BuchungId, erfassung.ZusatzBetr));
					erfassung.BuchungId = buchungId;
					erfassung.ZusatzBetr = zus;
					erfassung.Geloescht = false;
					erfassungen.Add(GetKey(buchungId, zus), erfassung);
					return erfassung;
				}
			}
			return null;
		}

		private static string GetKey(long buchungId, BuchungBilZusatzBetraege zus)
		{
			// For example, 42 with Undefiniert gives "42"; any other kind gives "42." followed by
			// the enum's formatted name.
			var ret = buchungId.ToString();
			if (zus != BuchungBilZusatzBetraege.Undefiniert)
				ret += string.Format(".{0}", zus);
			return ret;
		}
	}
}
