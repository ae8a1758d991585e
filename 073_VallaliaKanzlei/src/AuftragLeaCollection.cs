namespace Vallalia.Kanzlei
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Text;

	using Vallalia.Interfaces;
	using Vallalia.Stamm.Sachbearbeiter;

	///<summary>Business Klasse für LEA Datensätze aggregiert nach Sachbearbeiter.</summary>
	[CLSCompliant( false )]
	[Serializable]
	[SuppressMessage( "Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance" )]
	[DebuggerDisplay("Anzahl SB: {Count}, Total Vorgs: {VorgCount}, Total Stunden: {Stunden}, Total Aufwand: {Aufwand}")]
	public class AuftragLeaCollection : Dictionary<uint, AuftragLea>, ISerializable
	{
		/// <summary>
		/// Only the engagement and the dictionary contents are serialized; the totals, the clip
		/// list and the dates below are rebuilt lazily after deserialization.
		/// </summary>
		private Mandantenauftrag auftrag;
		[NonSerialized, OptionalField]
		private bool calculated;
		[NonSerialized, OptionalField]
		private int vorgCount;
		[NonSerialized, OptionalField]
		private decimal aufwand;
		[NonSerialized, OptionalField]
		private decimal stunden;
		/// <summary>
		/// Null means "not built yet"; AddLeaData resets it whenever a new clerk key is added.
		/// </summary>
		[NonSerialized]
		private string sbNumClip;
		[NonSerialized]
		private DateTime? ersteLea;
		[NonSerialized]
		private DateTime? letzteLea;

		public AuftragLeaCollection( Mandantenauftrag auftrag )
			: this( auftrag, 0 )
		{ }

		public AuftragLeaCollection( Mandantenauftrag auftrag, int capacity )
			: base( capacity )
		{
			// The public constructors reject a null engagement, whereas the protected internal one
			// leaves it unset for callers that assign Auftrag later.
			this.auftrag = auftrag ?? throw new ArgumentNullException( "auftrag" );
		}

		protected internal AuftragLeaCollection( int capacity )
			: base( capacity )
		{}

		protected AuftragLeaCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			this.auftrag = info.GetValue( "auftrag", typeof( Mandantenauftrag ) ) as Mandantenauftrag;
		}

		public Mandantenauftrag Auftrag
		{
			get { return this.auftrag; }
			protected internal set { this.auftrag = value; }
		}

		///<summary>Anzahl </summary>
		public int VorgCount
		{
			get
			{
				// The totals are computed once and cached; AddLeaData clears this flag, so the
				// totals are computed again on the next read after adding data.
				if(false == this.calculated)
				{
					this.ReCalculate();
				}
				return this.vorgCount;
			}
		}

		///<summary>Liefert die summierte Stundenzahl der LEAs aller SB, die für diesen Auftrag Vorgänge haben.</summary>
		public decimal Stunden
		{
			get
			{
				if(false == this.calculated)
				{
					this.ReCalculate();
				}
				return this.stunden;
			}
		}

		///<summary>Liefert die summierte Aufwandsentschädigung der LEAs aller SB, die für diesen Auftrag Vorgänge haben.</summary>
		public decimal Aufwand
		{
			get
			{
				if(false == this.calculated)
				{
					this.ReCalculate();
				}
				return this.aufwand;
			}
		}

		///<summary>Rechnet die die Auftragssummendaten neu aus.</summary>
		public void ReCalculate()
		{
			// Resetting first matters because ReCalculate can be called repeatedly; without it
			// every call would add the sums again.
			this.aufwand = 0;
			this.stunden = 0;
			this.vorgCount = 0;

			foreach(AuftragLea lea in this.Values)
			{
				this.vorgCount += lea.VorgCount;
				this.stunden += lea.Stunden;
				this.aufwand += lea.Aufwand;
			}
			this.calculated = true;
		}

		/// <summary>
		/// Vollständige, durch Komma getrennte ClipBoard-formatierte Liste der SB-Nummern der aktuellen Aggregation.
		/// </summary>
		public string SBNummerClip
		{
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.String.#ctor(System.Char,System.Int32)")]
			get
			{
				if(null == this.sbNumClip)
				{
					if(this.Count > 0)
					{
						// Reserves 11 characters per clerk, e.g. 3 clerks give capacity 33; the
						// builder grows anyway if numbers are longer.
						StringBuilder sb = new StringBuilder( 11 * this.Count ); //»1234NNNN,« würde also bis zu 100.000 SBs speichern...
						foreach(uint sbNummer in this.Keys)
						{
							sb.Append( sbNummer );
							sb.Append( "," );
						}
						// Cuts the trailing comma, e.g. keys 12 and 345 give "12,345"; the order
						// follows the dictionary's key enumeration.
						this.sbNumClip = sb.Length > 0 ? sb.ToString(0,sb.Length-1):string.Empty;
					}
					else
					{
						this.sbNumClip = string.Empty;
					}
				}
				return this.sbNumClip;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			info.AddValue( "auftrag", this.auftrag, typeof( Mandantenauftrag ) );
		}

		/// <summary>
		/// Liefert das Datum des ersten Vorgangs zu diesem Auftrag, über alle Sachbearbeiter betrachtet.
		/// </summary>
		public DateTime DatumErsterVorgang
		{
			get
			{
				// On an empty collection the cache stays null and the getter returns
				// DateTime.MinValue, scanning again on the next call.
				if( false == this.ersteLea.HasValue )
				{
					foreach( var kvp in this.Values )
					{
						// The comparison with a null cache is false, so the HasValue test is what
						// seeds the first value; clerks whose first date is still MinValue are skipped.
						if( kvp.DatumErsterVorgang > DateTime.MinValue && ((kvp.DatumErsterVorgang < this.ersteLea) || false == this.ersteLea.HasValue) )
						{
							this.ersteLea = kvp.DatumErsterVorgang;
						}
					}
				}
				return this.ersteLea.GetValueOrDefault();
			}
		}

		/// <summary>
		/// Liefert das Datum des letzten Vorgangs zu diesem Auftrag, über alle Sachbearbeiter betrachtet.
		/// </summary>
		public DateTime DatumLetzterVorgang
		{
			get
			{
				if( false == this.letzteLea.HasValue )
				{
					foreach( var kvp in this.Values )
					{
						// Unlike the first date, MinValue is skipped when seeding, so clerks
						// without any dated entry do not set the result.
						if( (kvp.DatumLetzterVorgang > this.letzteLea) || (kvp.DatumLetzterVorgang > DateTime.MinValue && false == this.letzteLea.HasValue) )
						{
							this.letzteLea = kvp.DatumLetzterVorgang;
						}
					}
				}
				return this.letzteLea.GetValueOrDefault();
			}
		}

		///<summary>Liefert true, falls der Auftrag Vorgänge anderer Sachbearbeiter als des angegebenen enthält.</summary>
		public bool ContainsFremdVorgs( int ownSbNum )
		{
			// The int is widened for the comparison with the uint keys, so a negative ownSbNum
			// never equals a key and any entry counts as foreign.
			return (this.Count > 0) && this.Keys.Any( x => x != ownSbNum );
		}

		///<summary>
		/// Liefert die Geschäftsvorgangsstunden für einen einzelnen Sachbearbeiter.
		/// </summary>
		public decimal GetStunden( int sbNummer )
		{
			AuftragLea lea;
			// A negative number cast to uint wraps to a large key, which normally is absent, so
			// zero is returned.
			if( false == this.TryGetValue( (uint)sbNummer, out lea ) )
				return decimal.Zero;
			return lea.Stunden;
		}

		internal void AddLeaData( uint sbNummer, int vorgCount, decimal aufwand, decimal stunden, DateTime erstesLEADatum, DateTime letztesLEADatum )
		{
			AuftragLea lea;
			if( false == this.TryGetValue( sbNummer, out lea ) )
			{
				// New clerk: the key set changes, so the cached comma list must be rebuilt.
				lea = new AuftragLea( sbNummer );
				this.Add( sbNummer, lea );
				this.sbNumClip = null;
			}
			lea.Aufwand += aufwand;
			lea.VorgCount += vorgCount;
			lea.Stunden += stunden;
			this.calculated = false;
			// MinValue marks "no date" and is ignored; a clerk's stored MinValue is replaced by
			// the first real date.
			if( erstesLEADatum > DateTime.MinValue )
			{
				if( (erstesLEADatum < lea.DatumErsterVorgang) || (lea.DatumErsterVorgang == DateTime.MinValue) )
				{
					lea.DatumErsterVorgang = erstesLEADatum;
					//datenzurücksetzen, darf neu berechnet werden
					this.ersteLea = null;
				}
			}
			// The date caches are cleared only when a clerk's own boundary actually moves; the
			// sums are marked for recalculation above.
			if( letztesLEADatum > lea.DatumLetzterVorgang )
			{
				lea.DatumLetzterVorgang = letztesLEADatum;
				//datenzurücksetzen, darf neu berechnet werden
				this.letzteLea = null;
			}
		}
	}
}
