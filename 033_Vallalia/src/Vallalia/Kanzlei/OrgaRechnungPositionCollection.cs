/*
 * Keeps the positions of one OrgaRechnung numbered from 1 and has the invoice recalculate after
 * every change made outside an initialization phase. After such a change it also rebuilds the
 * expense flat-rate positions. It removes all positions of kind Auslagen, groups the
 * expense-bearing article positions by matter key, computes a fee per group and inserts either one
 * position per group or one summed position. The isInitializing flag is shared by RemoveAll,
 * UpdateAuslagenpauschale and the ISupportInitialize methods, and it keeps their bulk edits from
 * triggering this reaction again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace Vallalia.Kanzlei
	{
	[Serializable]
	public sealed class OrgaRechnungPositionCollection : ObservableCollection<OrgaRechnungPosition>,
		ISupportInitialize, IReadOnlyCollection<IRechnungsposition>, ISerializable
		{
		private readonly OrgaRechnung rechnung;
		private bool isInitializing;

		/// <summary>
		/// Items are added to the inner list directly, so OnCollectionChanged is not raised and
		/// loading neither renumbers nor recalculates.
		/// </summary>
		private OrgaRechnungPositionCollection(SerializationInfo serializationInfo, StreamingContext streamingContext)
			{
			foreach (OrgaRechnungPosition item in (OrgaRechnungPosition[])serializationInfo.GetValue("Items", typeof(OrgaRechnungPosition[])))
				this.Items.Add(item);

			rechnung = (OrgaRechnung)serializationInfo.GetValue("rechnung", typeof(OrgaRechnung));
			}

		[SuppressMessage("Style", "IDE0018:Inlinevariablendeklaration", Justification = "KeyValuePair")]
		internal OrgaRechnungPositionCollection(OrgaRechnung rechnung)
			{
			this.rechnung = rechnung ?? throw new ArgumentNullException(nameof(rechnung));
			}

		internal int RemoveAll(Predicate<OrgaRechnungPosition> predicate)
			{
			if (predicate == null)
				throw new ArgumentNullException(nameof(predicate));

			int index = 0;
			int removed = 0;
			// The prior flag value is kept so that a call made during an outer initialization
			// phase does not clear that phase's flag on exit.
			bool initializing = isInitializing;
			if (!initializing)
				isInitializing = true;

			// The index advances only when nothing was removed, because RemoveAt shifts the next
			// item into the current slot. For [A,B,C] with A and B matching, index 0 is tested
			// three times and C is kept.
			while (index < Count)
				{
				if (predicate(Items[index]))
					{
					RemoveAt(index);
					removed++;
					}
				else
					{
					index++;
					}
				}

			if (!initializing)
				isInitializing = false;

			// Renumbering and recalculation run once after the bulk removal, not once per removed
			// item.
			if (removed > 0)
				{
				Renumber();
				rechnung.Recalc();
				}

			return removed;
			}

		[SuppressMessage("Style", "IDE0018:Inlinevariablendeklaration", Justification = "KeyValuePair")]
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
			{
			base.OnCollectionChanged(e);
			if (isInitializing)
				return;

			Renumber();
			rechnung.Recalc();

			UpdateAuslagenpauschale(rechnung.AuslagenPauschaleArt ?? AuslagenPauschaleArt.None, false);
			}

		/// <summary>
		/// Existing Auslagen positions are always dropped first, so passing None simply clears
		/// them. The method returns false, and sets the invoice's art to None, when the month
		/// counts are inconsistent and throwIfInvalid is false.
		/// </summary>
		internal bool UpdateAuslagenpauschale(AuslagenPauschaleArt art, bool throwIfInvalid)
			{
			RemoveAll(x => x.Art == RgPosArt.Auslagen);
			// BeginInit/EndInit bracket the property assignments of the new position.
			OrgaRechnungPosition CreatePos(UAuftragBase auftrag, int vzrdata, decimal betrag)
				{
				var newpos = new OrgaRechnungPosition(rechnung);
				((ISupportInitialize)newpos).BeginInit();

				newpos.Art = RgPosArt.Auslagen;
				newpos.InitFromArtikel(rechnung.AuslagenGebuehr);
				newpos.Auftrag = auftrag;
				newpos.VZRData = vzrdata;
				newpos.Gesamtbetrag = betrag;

				((ISupportInitialize)newpos).EndInit();
				return newpos;
				}

			// A missing flat-rate master article is acceptable only when no flat rate is
			// requested.
			if (rechnung.AuslagenGebuehr == null)
				{
				if (art == AuslagenPauschaleArt.None)
					return true;
				throw new InvalidOperationException("Es ist kein Stammsatz für die Auslagenpauschale vorhanden.");
				}

			switch (art)
				{
				case AuslagenPauschaleArt.None:
					return true;

				case AuslagenPauschaleArt.Einzeln:
				case AuslagenPauschaleArt.Summe:
					break;

				default:
					throw new NotImplementedException(string.Format("Berechnungsart der Auslagenpauschale {0} unbekannt.", art));
				}

			// If there are no expense-bearing article positions, no flat-rate position is added.
			var angeln = AngelCollection.FromRechnung(this);
			if (angeln.Count == 0)
				return true;

			OrgaRechnungPosition newpos;
			try
				{
				angeln.CheckConsistency(true);
				}
			catch (InvalidOperationException e)
				{
				rechnung.AuslagenPauschaleArt = AuslagenPauschaleArt.None;
				if (throwIfInvalid)
					throw e;

				return false;
				}

			// The flag is set so that the inserts below do not re-enter OnCollectionChanged and
			// rebuild the flat rate recursively.
			isInitializing = true;
			switch (art)
				{
				case AuslagenPauschaleArt.Einzeln:
					{
					int added = 0;
					foreach (var g in angeln.GetGebuehren(rechnung.AuslagenGebuehr))
						{
						newpos = CreatePos(g.Key.Auftrag, g.Key.VZRData, g.Value);
						// LastRow is the 1-based Position of the group's last row, so using it as
						// a 0-based index inserts right after that row. Groups arrive in ascending
						// LastRow order, and added offsets for earlier inserts: LastRow 2 and 5
						// give indexes 2 and 6.
						Insert(g.Key.LastRow + added, newpos);
						added++;
						}

					break;
					}

				case AuslagenPauschaleArt.Summe:
					{
					decimal sum = 0;
					AngelKey refKey = null;
					int refIndex = 0;
					foreach (var g in angeln.GetGebuehren(rechnung.AuslagenGebuehr))
						{
						sum += g.Value;
						refKey = g.Key;
						refIndex = refKey.LastRow;
						}

					// With several groups the summed position is tied to no Auftrag or VZRData. It
					// is inserted after the group with the highest LastRow, for example fees 10.00
					// and 5.50 giving one 15.50 position.
					if (angeln.Count > 1)
						refKey = null;

					newpos = CreatePos(refKey?.Auftrag, refKey?.VZRData ?? 0, sum);
					Insert(refIndex, newpos);
					break;
					}
				}
			isInitializing = false;

			Renumber();
			rechnung.Recalc();
			return true;
			}

		private void Renumber()
			{
			for (int i = 0; i < Count; i++)
				Items[i].Position = i + 1;
			}

		void ISupportInitialize.BeginInit()
			=> isInitializing = true;

		void ISupportInitialize.EndInit()
			=> isInitializing = false;

		IEnumerator<IRechnungsposition> IEnumerable<IRechnungsposition>.GetEnumerator()
			{
			using var enumerator = GetEnumerator();
			while (enumerator.MoveNext())
				yield return enumerator.Current;
			}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
			{
			info.AddValue("Items", Items.ToArray());
			info.AddValue("rechnung", rechnung);
			}

		/// <summary>
		/// Identifies a group by matter id plus Auftrag, or plus VZRData when there is no Auftrag.
		/// VZRData stays 0 whenever an Auftrag is given. LastRow is mutable and takes no part in
		/// equality or the hash.
		/// </summary>
		[ImmutableObject(true)]
		private sealed class AngelKey : IEquatable<AngelKey>
			{
			private readonly long angelId;
			private readonly int hashCode;

			internal AngelKey(long angelId, UAuftragBase auftrag, int vzrData)
				{
				this.angelId = angelId;
				this.Auftrag = auftrag;

				// The matter id goes into the upper 32 bits, and the Auftrag id or vzrData is
				// OR-ed into the lower bits.
				long temp = angelId << 32;
				if (auftrag != null)
					temp |= auftrag.Id;
				else
					{
					this.VZRData = vzrData;
					temp |= vzrData;
					}

				this.hashCode = temp.GetHashCode();
				}

			public int LastRow
				{
				get;
				internal set;
				}

			public UAuftragBase Auftrag
				{
				get;
				}

			public int VZRData
				{
				get;
				}

			public bool Equals(AngelKey other)
				{
				if (ReferenceEquals(this, other))
					return true;

				if (other == null)
					return false;

				return angelId == other.angelId
					&& Auftrag?.Id == other.Auftrag?.Id
					&& VZRData == other.VZRData;
				}

			public override int GetHashCode()
				=> this.hashCode;
			}

		[DebuggerDisplay("Count: {Count}")]
		private sealed class AngelCollection
			{
			private readonly Dictionary<AngelKey, List<OrgaRechnungPosition>> dict;

			private AngelCollection(int capacity)
				{
				dict = new Dictionary<AngelKey, List<OrgaRechnungPosition>>(capacity);
				}

			internal static AngelCollection FromRechnung(OrgaRechnungPositionCollection positions)
				{
				var angelCollection = new AngelCollection(positions.Count);
				// A position without a real matter id (below 1) gets its own negative temporary id
				// (-1, -2, ...), so each such position forms its own group.
				int localTempId = 0;
				foreach (var pos in positions)
					{
					// Only Artikel positions whose article has Auslagen set are grouped; a null
					// Artikel is skipped.
					if (pos.Art != RgPosArt.Artikel
						|| (!pos.Artikel?.Auslagen ?? true))
						continue;

					long angelId = pos.Artikel.AngelegenheitId;
					if (angelId < 1)
						angelId = --localTempId;

					var key = new AngelKey(angelId, pos.Auftrag, pos.VZR.Value);

					if (!angelCollection.dict.TryGetValue(key, out var list))
						angelCollection.dict.Add(key, list = new List<OrgaRechnungPosition>());
					else
						key = angelCollection.dict.Keys.First(k => k.Equals(key));

					key.LastRow = pos.Position;

					list.Add(pos);
					}

				return angelCollection;
				}

			public int Count => dict.Count;

			public bool CheckConsistency(bool throwIfInvalid)
				{
				foreach (var kvp in dict)
					{
					// All positions of a group must share one month count, with null counted as 1.
					int distinctCount = kvp.Value.GroupBy(x => x.AnzahlMonate ?? (short)1).Count();
					if (distinctCount > 1)
						{
						if (throwIfInvalid)
							throw new InvalidOperationException("In einer Angelegenheit müssen die Anzahl Monate identisch sein. Auslagenpauschale nach § 16 kann nicht berechnet werden.");
						return false;
						}
					}
				return true;
				}

			public IEnumerable<KeyValuePair<AngelKey, decimal>> GetGebuehren(OrgaArtikel auslagenGeb)
				{
				CheckConsistency(true);

				// MinGGW acts as a per-month cap and Einzelpreis as a percentage. With a 600
				// total, 3 months, 20% and a cap of 20, the monthly value is 200, giving 40.00,
				// capped to 20, so the fee is 60.
				decimal max = auslagenGeb.MinGGW ?? 0M;
				decimal proz = (auslagenGeb.Einzelpreis ?? 0M) / 100M;

				// The ascending LastRow order is what the insert offset in the Einzeln case
				// depends on.
				foreach (var item in dict.OrderBy(x => x.Key.LastRow))
					{
					short months = item.Value[0].AnzahlMonate ?? 1;
					decimal rgvalue = item.Value.Sum(x => x.Gesamtbetrag ?? 0) / months;

					decimal geb = months * Math.Min(max, Math.Round(rgvalue * proz, 2, MidpointRounding.AwayFromZero));
					yield return new KeyValuePair<AngelKey, decimal>(item.Key, geb);
					}
				}
			}
		}
	}
