/*
 * Pairs one outline position with its optional archive position and turns their differences into
 * selectable entries. The constructor sets the state and the initial selection, then builds
 * position-level entries and, for each Daten of the position, a sorted list of date-bound entries
 * keyed by GueltigAb. Duplicate dates go to the errors out parameter. GetPropertiesDaten returns
 * the list valid at a given date, and the constructor calls it with DateTime.MaxValue to read the
 * text of the latest entry. Ebene can be taken lazily from the archive or from the preceding
 * position of the owning PackageGliederung.
 */
using Vallalia;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace DrariRia.Update.Abgleich.Objects
{
	[System.Serializable]
	[DebuggerDisplay("Nummer: {Nummer}")]
	internal sealed class PackageGliederungPosition
	{
		private readonly PackageGliederung packageGliederung;
		private readonly Vallalia.Rechnungswesen.GliederungPosition position;
		private readonly Vallalia.Rechnungswesen.GliederungPosition positionArchiv;
		/// <summary>
		/// Readonly, so only the constructor sets it; with a nonzero Id and an archive present it
		/// keeps the enum's default value.
		/// </summary>
		private readonly PackageGliederungPositionStates state;
		private readonly List<PropertyGliederungPosition> properties;
		private readonly ReadOnlyCollection<PropertyGliederungPosition> propertiesAsReadOnly;
		private readonly SortedDictionary<System.DateTime, ReadOnlyCollection<PropertyGliederungPositionDaten>> propertiesDaten;
		private readonly string gliederungstext;
		private readonly string gliederungstextProtokoll;

		/// <summary>
		/// Filled on the first Ebene read while AssignEbenen is true and never reset, so later
		/// reordering of Positionen does not change it.
		/// </summary>
		private int? assignedEbene;

		private bool selected;

		/// <summary>
		/// The read-only wrapper is a live view over properties, so entries added later by
		/// CreatePropertieslist show through it.
		/// </summary>
		private PackageGliederungPosition()
		{
			properties = new List<PropertyGliederungPosition>();
			propertiesAsReadOnly = new ReadOnlyCollection<PropertyGliederungPosition>(properties);
			propertiesDaten = new SortedDictionary<System.DateTime, ReadOnlyCollection<PropertyGliederungPositionDaten>>();
		}

		/// <summary>
		/// positionArchiv may be null; errors receives one message per duplicate GueltigAb found in
		/// position.Daten.
		/// </summary>
		internal PackageGliederungPosition(PackageGliederung packageGliederung, Vallalia.Rechnungswesen.GliederungPosition position, Vallalia.Rechnungswesen.GliederungPosition positionArchiv, bool formerlyDeletedPosition, out List<string> errors)
			: this()
		{
			if (packageGliederung == null)
			{
				throw new System.ArgumentNullException(nameof(packageGliederung));
			}
			if (position == null)
			{
				throw new System.ArgumentNullException(nameof(position));
			}

			this.packageGliederung = packageGliederung;
			this.position = position;
			this.positionArchiv = positionArchiv;

			// A zero Id gives New or NewFormerlyDeleted; otherwise a missing archive gives
			// WithoutArchiv.
			if (position.Id == 0)
			{
				if (formerlyDeletedPosition)
				{
					this.state = PackageGliederungPositionStates.NewFormerlyDeleted;
				}
				else
				{
					this.state = PackageGliederungPositionStates.New;
				}
			}
			else if (positionArchiv == null)
			{
				this.state = PackageGliederungPositionStates.WithoutArchiv;
			}

			// State must already be set, because the setter only stores values for New and
			// NewFormerlyDeleted; New starts selected, NewFormerlyDeleted unselected, and any
			// other state stays false.
			this.Selected = this.State != PackageGliederungPositionStates.NewFormerlyDeleted;
			// Must run before the loop below, which reads the propertiesDaten it fills.
			this.CreatePropertieslist(out errors);
			this.gliederungstext = string.Empty;

			// DateTime.MaxValue selects the list with the latest GueltigAb; the text stays empty
			// if there is no Daten or that list has no Gliederungstext entry.
			foreach (var p in this.GetPropertiesDaten(System.DateTime.MaxValue))
			{
				if (p.Property == DisconnectedGliederungPositiondatenProperties.Gliederungstext)
				{
					this.gliederungstext = p.Daten.Gliederungstext;
					break;
				}
			}

			this.gliederungstextProtokoll = Objects.ProtokollGliederung.GetProtokollGliederungstext(this.gliederungstext);
		}

		public bool Selected
		{
			get
			{
				return this.selected;
			}
			set
			{
				// Assignments in other states are ignored without an error.
				if (this.SelectedChangeable)
				{
					this.selected = value;
				}
			}
		}

		public bool SelectedChangeable
		{
			get { return this.State == PackageGliederungPositionStates.New || this.State == PackageGliederungPositionStates.NewFormerlyDeleted; }
		}

		public PackageGliederung PackageGliederung
		{
			get { return this.packageGliederung; }
		}

		public PackageGliederungPositionStates State
		{
			get { return this.state; }
		}

		public int Nummer
		{
			get { return this.position.Nummer; }
		}

		public string Gliederungstext
		{
			get { return this.gliederungstext; }
		}

		internal string GliederungstextProtokoll
		{
			get { return this.gliederungstextProtokoll; }
		}

		public int Ebene
		{
			get
			{
				// With AssignEbenen the level is taken from the archive if present. Otherwise it
				// is inherited from the preceding position when that one has an archive or the
				// same raw Ebene, which can recurse back through the list. Example: the previous
				// position has no archive, raw level 2 and an assigned level 1; this position has
				// raw level 2, so it gets 1. If the position is first in the list or not in it,
				// its own Ebene is used.
				if (this.PackageGliederung.AssignEbenen)
				{
					if (!this.assignedEbene.HasValue)
					{
						if (this.PositionArchiv != null)
						{
							this.assignedEbene = this.PositionArchiv.Ebene;
						}
						else
						{
							var myIndex = this.PackageGliederung.Positionen.IndexOf(this);
							if (myIndex > 0)
							{
								var previousPosition = this.PackageGliederung.Positionen[myIndex - 1];
								if (previousPosition.PositionArchiv != null)
								{
									this.assignedEbene = previousPosition.Ebene;
								}
								else if (previousPosition.Position.Ebene == this.position.Ebene)
								{
									this.assignedEbene = previousPosition.Ebene;
								}
							}
							if (!this.assignedEbene.HasValue)
							{
								this.assignedEbene = this.position.Ebene;
							}
						}
					}
					return this.assignedEbene.Value;
				}
				// Without AssignEbenen the raw level is returned each time and the cache is left
				// untouched.
				return this.position.Ebene;
			}
		}

		public Vallalia.Rechnungswesen.GliederungPosition Position
		{
			get { return this.position; }
		}

		public Vallalia.Rechnungswesen.GliederungPosition PositionArchiv
		{
			get { return this.positionArchiv; }
		}

		public ReadOnlyCollection<PropertyGliederungPosition> Properties
		{
			get { return this.propertiesAsReadOnly; }
		}

		/// <summary>
		/// Picks the largest key not after gueltigAb. Example: keys 01.01.2020 and 01.01.2022 with
		/// gueltigAb 30.06.2021 give the 2020 list. A date before every key returns a new empty
		/// collection, never null.
		/// </summary>
		public ReadOnlyCollection<PropertyGliederungPositionDaten> GetPropertiesDaten(System.DateTime gueltigAb)
		{
			System.DateTime? gefundenAb = null;
			ReadOnlyCollection<PropertyGliederungPositionDaten> gefunden = null;
			foreach (var date in this.propertiesDaten.Keys)
			{
				if (date <= gueltigAb)
				{
					if (!gefundenAb.HasValue || gefundenAb.Value < date)
					{
						gefundenAb = date;
						gefunden = this.propertiesDaten[date];
					}
				}
			}
			if (gefunden == null)
			{
				gefunden = new ReadOnlyCollection<PropertyGliederungPositionDaten>(new List<PropertyGliederungPositionDaten>());
			}

			return gefunden;
		}

		/// <summary>
		/// Keys of the SortedDictionary come in ascending order, so the entries are concatenated
		/// oldest date first.
		/// </summary>
		public ReadOnlyCollection<PropertyGliederungPositionDaten> GetPropertiesDatenAll()
		{
			var result = new List<PropertyGliederungPositionDaten>();
			foreach (var date in this.propertiesDaten.Keys)
			{
				result.AddRange(this.propertiesDaten[date]);
			}

			return result.AsReadOnly();
		}

		/// <summary>
		/// Clears both collections first, so a rerun rebuilds rather than appends. Entries that are
		/// already SelectedDisabled after construction are dropped. For WithoutArchiv the kept ones
		/// are also disabled, so they stay visible but can never be selected.
		/// </summary>
		private void CreatePropertieslist(out List<string> errors)
		{
			errors = new List<string>();
			this.properties.Clear();
			this.propertiesDaten.Clear();
			foreach (DisconnectedGliederungPositionProperties prop in Enum.GetValues(typeof(DisconnectedGliederungPositionProperties)))
			{
				if (prop == DisconnectedGliederungPositionProperties.None)
				{
					continue;
				}
				var ppos = new PropertyGliederungPosition(this, this.position, this.positionArchiv, prop);
				if (!ppos.SelectedDisabled)
				{
					if (this.State == PackageGliederungPositionStates.WithoutArchiv)
					{
						ppos.SelectedDisabled = true;
					}
					this.properties.Add(ppos);
				}
			}
			var sortIdx = GetSortIdx();
			foreach (var pos in this.position.Daten)
			{
				// Archive data for the same GueltigAb, or null when there is no archive position.
				var pos1 = positionArchiv == null ? null : positionArchiv.FindDaten(pos.GueltigAb);
				var ppropsList = new List<PropertyGliederungPositionDaten>();
				foreach (DisconnectedGliederungPositiondatenProperties prop in Enum.GetValues(typeof(DisconnectedGliederungPositiondatenProperties)))
				{
					if (prop == DisconnectedGliederungPositiondatenProperties.None)
					{
						continue;
					}
					PropertyGliederungPositionDaten newProp;
					// Konten, Formel and Gliederungswechsel get their own subclasses; every other
					// value uses the general class.
					if (prop == DisconnectedGliederungPositiondatenProperties.Konten)
					{
						newProp = new PropertyGliederungPositionDatenKonten(this, pos, pos1);
					}
					else if (prop == DisconnectedGliederungPositiondatenProperties.Formel)
					{
						newProp = new PropertyGliederungPositionDatenFormel(this, pos, pos1);
					}
					else if (prop == DisconnectedGliederungPositiondatenProperties.Gliederungswechsel)
					{
						newProp = new PropertyGliederungPositionDatenGliederungswechsel(this, pos, pos1);
					}
					else
					{
						newProp = new PropertyGliederungPositionDaten(this, pos, pos1, prop);
					}
					if (!newProp.SelectedDisabled)
					{
						if (this.State == PackageGliederungPositionStates.WithoutArchiv)
						{
							newProp.SelectedDisabled = true;
						}
						ppropsList.Add(newProp);
					}
				}
				// Each property occurs at most once per list and GetSortIdx gives distinct ranks,
				// so the order is fully determined.
				ppropsList.Sort(delegate (PropertyGliederungPositionDaten x, PropertyGliederungPositionDaten y)
				{
					return sortIdx[x.Property].CompareTo(sortIdx[y.Property]);
				});
				// On a duplicate date the first list is kept and this one is discarded, with a
				// message such as "Position 12 bei Gliederung 3 hat bereits Zeitraumsdaten zum
				// 01.01.2021 erfasst".
				if (this.propertiesDaten.ContainsKey(pos.GueltigAb))
				{
					string msg = string.Format("Position {0} bei Gliederung {1} hat bereits Zeitraumsdaten zum {2:dd.MM.yyyy} erfasst", this.position.Nummer, this.position.Gliederung.Nummer, pos.GueltigAb);
					errors.Add(msg);
					System.Diagnostics.Trace.TraceError(msg);
				}
				else
				{
					this.propertiesDaten.Add(pos.GueltigAb, ppropsList.AsReadOnly());
				}
			}
		}

		/// <summary>
		/// result.Count is the next rank, so the listed values get 0 to 11 in this order and every
		/// other enum value, None included, follows in GetValues order. Listing a value twice would
		/// make Dictionary.Add throw.
		/// </summary>
		private Dictionary<DisconnectedGliederungPositiondatenProperties, int> GetSortIdx()
		{
			var result = new Dictionary<DisconnectedGliederungPositiondatenProperties, int>();
			result.Add(DisconnectedGliederungPositiondatenProperties.Gliederungstext, result.Count);
			result.Add(DisconnectedGliederungPositiondatenProperties.PeriodeSteuernummer, result.Count);
			result.Add(DisconnectedGliederungPositiondatenProperties.PeriodeLandkreisNummer, result.Count);
			result.Add(DisconnectedGliederungPositiondatenProperties.Konten, result.Count);
			result.Add(DisconnectedGliederungPositiondatenProperties.WirdImJahresabschlussGenutzt, result.Count);
			result.Add(DisconnectedGliederungPositiondatenProperties.Gliederungswechsel, result.Count);
			result.Add(DisconnectedGliederungPositiondatenProperties.Summationsschema, result.Count);
			result.Add(DisconnectedGliederungPositiondatenProperties.Formel, result.Count);
			result.Add(DisconnectedGliederungPositiondatenProperties.BetragsuebertragZuSummeBerichtsjahr, result.Count);
			result.Add(DisconnectedGliederungPositiondatenProperties.BetragsuebertragZuSummeStatistikPeriode, result.Count);
			result.Add(DisconnectedGliederungPositiondatenProperties.AnlageKRaumLaenderNr, result.Count);
			result.Add(DisconnectedGliederungPositiondatenProperties.AnlageKAnteilAufNichtAbzugsfG, result.Count);
			foreach (DisconnectedGliederungPositiondatenProperties prop in Enum.GetValues(typeof(DisconnectedGliederungPositiondatenProperties)))
			{
				if (!result.ContainsKey(prop))
				{
					result.Add(prop, result.Count);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns a copy of the keys in ascending order; changing it does not affect
		/// propertiesDaten.
		/// </summary>
		public List<DateTime> GetTimeLine()
		{
			return new List<DateTime>(this.propertiesDaten.Keys);
		}

		/// <summary>
		/// Without a MandantRechtsform every position counts as visible. A null result from the
		/// calculator also counts as visible. The position is hidden only when it is reported
		/// invisible and the archive is either missing or also reported invisible.
		/// </summary>
		internal bool IsVisible(MandantRechtsform mr, EBilanzVersionen? ebilanzVersion)
		{
			if (mr == null)
			{
				return true;
			}
			var result = Vallalia.Rechnungswesen.GliederungCalculator.IsVisible(this.Position, mr, System.DateTime.MinValue, ebilanzVersion);
			if (result.HasValue && !result.Value)
			{
				if (this.PositionArchiv == null)
				{
					return false;
				}
				result = Vallalia.Rechnungswesen.GliederungCalculator.IsVisible(this.PositionArchiv, mr, System.DateTime.MinValue, ebilanzVersion);
				if (result.HasValue && !result.Value)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same text as the DebuggerDisplay attribute.
		/// </summary>
		public override string ToString()
		{
			return "Nummer: " + this.Nummer.ToString();
		}
	}
}
