/*
 * Models one client's order for a period, backed by an optional Standardauftrag template that
 * supplies the order code, a fallback description and the rule for the half-finished flag.
 * Assigned case workers are held twice: in a list for ordered, read-only access and in a
 * dictionary keyed by number for lookups. Every add, remove and clear keeps both collections in
 * step. Planned hours are the sum over the workers, cached until a change to the workers marks the
 * cache stale.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Vallalia.Stamm.Kanzlei
{
	///<summary>Auftrage eines Mandanten</summary>
	[Serializable]
	public class MandantenAuftrag : MandantenAuftragBase
	{
		/// <summary>Für internen Gebrauch.</summary>
		[Obsolete("Internal use only.",true)] public MandantenAuftrag() : this(null) // für XmlSerializer
		{}
		
		/// <summary>
		/// A null template is accepted; such an order reports IsValid false and keeps its own code
		/// and description.
		/// </summary>
		public MandantenAuftrag(Standardauftrag standardauftrag)
		{
			sachbearbeiter = new List<AuftragSachbearbeiter>();
			sbDict = new Dictionary<uint,AuftragSachbearbeiter>();
			this.Standardauftrag = standardauftrag;
		}

		private Standardauftrag standardauftrag;

		public Standardauftrag Standardauftrag
		{
			get { return standardauftrag; }
			// Setting a template copies its code into the stored Auftragscode, so the code
			// survives if the template is later cleared; setting null leaves the last code in
			// place.
			protected internal set
			{
				if(value != standardauftrag)
				{
					standardauftrag = value;
					OnPropertyChanged("Standardauftrag");
					if(value != null) Auftragscode = value.Code;
				}
			}
		}

		/// <summary>
		/// While a template is set, its code wins over the stored one, so assigning Auftragscode
		/// has no visible effect until the template is null.
		/// </summary>
		public override string Auftragscode
		{
			get
			{
				if(standardauftrag != null)
					return standardauftrag.Code;
				return base.Auftragscode;
			}
			set
			{
				base.Auftragscode = value;
			}
		}

		public override string Bezeichnung
		{
			get
			{
				// A non-empty own description wins; if the own one is null or empty, the
				// template's description is used, and without a template the empty own value is
				// returned.
				if (!string.IsNullOrEmpty(base.Bezeichnung)) return base.Bezeichnung;
				if (standardauftrag != null) return standardauftrag.Bezeichnung;
				return base.Bezeichnung;
			}
			set { base.Bezeichnung = value; }
		}

		public override bool Halbfertig
		{
			get { return base.Halbfertig; }
			set
			{
				if (Halbfertig == value) return;
				// Once the order is Fertig or Abgerechnet the flag is frozen; otherwise it changes
				// only when the template allows half-finished orders, and without a template every
				// assignment is ignored.
				switch (DefinedStatus)
				{
					case VorgangStatus.Abgerechnet:
					case VorgangStatus.Fertig:
						return;

					default:
						if (Standardauftrag != null && Standardauftrag.HalbfertigErlaubt)
							base.Halbfertig = value;
						break;
				}				
			}
		}

		/// <summary>
		/// Must always hold the same workers as sbDict, which enforces one entry per Nummer.
		/// </summary>
		private readonly List<AuftragSachbearbeiter> sachbearbeiter;
		private readonly Dictionary<uint, AuftragSachbearbeiter> sbDict;

		/// <summary>
		/// Not serialized, so after deserialization it is null and the getter rebuilds the wrapper
		/// from the list.
		/// </summary>
		[NonSerialized]
		[OptionalField]
		private ReadOnlyCollection<AuftragSachbearbeiter> roSachbearbeiter;

		public ReadOnlyCollection<AuftragSachbearbeiter> Sachbearbeiter
		{
			get
			{
				if(roSachbearbeiter == null)
				{
					// The wrapper is a live view, so later adds and removes show through it
					// without recreating it.
					roSachbearbeiter = sachbearbeiter.AsReadOnly();
				}
				return roSachbearbeiter;
			}
		}

		public int SachbearbeiterCount => sachbearbeiter.Count;

		public bool IsValid => standardauftrag != null;

		[CLSCompliant(false)]
		public bool IsSachbearbeiterZugeordnet(uint sbNummer)
		{
			return sbDict.ContainsKey(sbNummer);
		}

		[CLSCompliant(false)]
		public bool TryGetSachbearbeiter(uint nummer, out AuftragSachbearbeiter sachbearbeiter)
		{
			return sbDict.TryGetValue(nummer, out sachbearbeiter);
		}

		public DateTime GetPlanBeginn(int sbNummer)
		{
			AuftragSachbearbeiter sb;
			// A worker found with a PlanBeginn of its own returns that date; a worker whose date
			// is DateTime.MinValue, or a number not assigned, falls back to the order's
			// PlanBeginn. A negative number is cast to a large uint and so finds no worker.
			if(sbDict.TryGetValue((uint)sbNummer, out sb) && sb.PlanBeginn != DateTime.MinValue)
				return sb.PlanBeginn;
			return PlanBeginn;
		}

		/// <summary>
		/// The cache fields are not serialized; after deserialization planstundenCalculated is
		/// false, so the first read recomputes the sum.
		/// </summary>
		[NonSerialized]
		[OptionalField]
		private decimal planstunden;

		[NonSerialized]
		[OptionalField]
		private bool planstundenCalculated;

		public virtual decimal Planstunden
		{
			get
			{
				if(!planstundenCalculated)
					RecalcPlanstunden();

				return planstunden;
			}
		}

		/// <summary>
		/// Sums each worker's Planstunden, e.g. workers with 3.5 and 2 give 5.5; with no workers
		/// the result is 0.
		/// </summary>
		public virtual void RecalcPlanstunden()
		{
			planstunden = 0;
			foreach(var sb in Sachbearbeiter)
				planstunden += sb.Planstunden;
			planstundenCalculated = true;
		}

		protected internal bool PlanstundenCalculated
		{
			get { return planstundenCalculated; }
			set { planstundenCalculated = false; }
		}

		public override string ToString()
		{
			return string.Format("{0}/{1} für {2}",
				Auftragscode, VZR, Adresscode);
		}
		
		/// <summary>
		/// Builds a placeholder with no template, so IsValid is false and Auftragscode and
		/// Bezeichnung return exactly the values given here.
		/// </summary>
		public static MandantenAuftrag GetInvalidAuftrag(string adresscode, string auftragscode, MonatJahr vzr)
		{
			return new MandantenAuftrag(null){
				Adresscode = adresscode,
				Auftragscode = auftragscode,
				VZR = vzr,
				Bezeichnung = "Nicht existierender Auftrag"
			};
		}

		protected internal void AddSachbearbeiter(AuftragSachbearbeiter auftragSb)
		{
			if(auftragSb == null)
				throw new ArgumentNullException(nameof(auftragSb));
			// Duplicate numbers are rejected before either collection changes, keeping the list
			// and the dictionary aligned.
			if(sbDict.ContainsKey(auftragSb.Nummer))
				throw new ArgumentException(string.Format("Sachbearbeiter Nummer {0} ist bereits dem Auftrag zugeordnet", auftragSb.Nummer));
			sachbearbeiter.Add(auftragSb);
			sbDict.Add(auftragSb.Nummer, auftragSb);
			// Marks the cached hours stale so the next Planstunden read includes the new worker.
			planstundenCalculated = false;
		}

		public void AssignStdSachbearbeiter()
		{
			if(standardauftrag == null) throw new InvalidOperationException("Der Standardauftrag wurde nicht angegeben.");
			// Only numbers not yet assigned are added, so repeated calls or earlier manual
			// assignments create no duplicates; the int numbers are cast to uint for the
			// dictionary key.
			foreach(var nummer in standardauftrag.Sachbearbeiter)
			{
				if(!sbDict.ContainsKey((uint)nummer))
					AddSachbearbeiter(new AuftragSachbearbeiter(this){Nummer = (uint)nummer});
			}
		}

		protected internal void ClearSachbearbeiter()
		{
			sachbearbeiter.Clear();
			sbDict.Clear();
			planstundenCalculated = false;
		}

		protected internal bool RemoveSachbearbeiter(AuftragSachbearbeiter sachbearbeiter)
		{
			if(sachbearbeiter == null) return false;
			// The list removal decides success; the dictionary entry is dropped by Nummer only
			// when the list actually held this worker.
			if(this.sachbearbeiter.Remove(sachbearbeiter))
			{
				planstundenCalculated = false;
				sbDict.Remove(sachbearbeiter.Nummer);
				return true;
			}
			return false;
		}
	}


}
