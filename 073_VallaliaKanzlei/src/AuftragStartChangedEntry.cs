/*
 * Holds one record of a start date moved from Von to Auf, with Am as a third date and the clerk
 * who moved it, kept as a number and optionally as a loaded clerk object. Both clerk members are
 * hidden from property browsing, so VerschobenVon is the only clerk value shown.
 */
namespace Vallalia.Kanzlei
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;

	///<summary>Eintrag über die Verschiebung des Auftragsbeginns.</summary>
	[Serializable]
	[SuppressMessage( "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible" )]
	internal class AuftragStartChangedEntry
	{
		private DateTime von;
		private DateTime datum;
		private DateTime auf;
		private int sbNummer;
		private Vallalia.Stamm.Sachbearbeiter.Sachbearbeiter sachbearbeiter;

		public DateTime Von
		{
			get
			{
				return this.von;
			}
			set
			{
				this.von = value;
			}
		}

		public DateTime Auf
		{
			get
			{
				return this.auf;
			}
			set
			{
				this.auf = value;
			}
		}

		public DateTime Am
		{
			get
			{
				return this.datum;
			}
			set
			{
				this.datum = value;
			}
		}

		[DisplayName("Verschoben von")]
		public string VerschobenVon
		{
			get
			{
				// With no clerk object set, the text falls back to the stored number; number 42,
				// for example, gives "Sachbearbeiter Nummer 42".
				if(null == this.sachbearbeiter)
				{
					return string.Format("Sachbearbeiter Nummer {0}", this.sbNummer);
				}
				return this.sachbearbeiter.Kurzbezeichnung;
			}
		}

		[Browsable(false)]
		public int SbNummer
		{
			get
			{
				return this.sbNummer;
			}
			set
			{
				this.sbNummer = value;
			}
		}

		[Browsable(false)]
		public Vallalia.Stamm.Sachbearbeiter.Sachbearbeiter Sachbearbeiter
		{
			get
			{
				return this.sachbearbeiter;
			}
			// Only code in this assembly can attach the clerk object, and until it does,
			// VerschobenVon shows the number text.
			internal set
			{
				this.sachbearbeiter = value;
			}
		}

		#region Construktoren
		///<summary>
		///Standardkonstruktor.
		///</summary>
		public AuftragStartChangedEntry()
		{
		}
		#endregion
	}
}
