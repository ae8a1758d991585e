using System;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
	/// <summary>
	/// Beinhaltet die Ausdrucke der Mahnungen.
	/// </summary>
	[Serializable]
	public class MahnungsdruckSimple
	{
		/// <summary>
		/// Plain settable record of a printed dunning notice, with no validation of any field.
		/// </summary>
		private long id;
		private long kontoId;
		private string kontonummer;
		private string kontobezeichnung;
		private string kontoselektion;
		/// <summary>
		/// Die Referenz auf den Ursprungsbeleg.
		/// </summary>
		private long oposBelegId;
		private string oposBelegNr;
		private int mahnzaehler;
		private DateTime mahndatum;
		private long pdfAusdruckId;

		public MahnungsdruckSimple() { }

		public long Id
		{
			get
			{
				return this.id;
			}

			set
			{
				this.id = value;
			}
		}

		public long KontoId
		{
			get
			{
				return this.kontoId;
			}
			set
			{
				this.kontoId = value;
			}
		}

		/// <summary>
		/// Die Kontonummer.
		/// </summary>
		public string Kontonummer
		{
			get
			{
				return this.kontonummer;
			}

			set
			{
				this.kontonummer = value;
			}
		}

		/// <summary>
		/// Die Kontobezeichnung.
		/// </summary>
		public string Kontobezeichnung
		{
			get
			{
				return this.kontobezeichnung;
			}

			set
			{
				this.kontobezeichnung = value;
			}
		}

		/// <summary>
		/// Die KontoSelektion.
		/// </summary>
		public string KontoSelektion
		{
			get
			{
				return this.kontoselektion;
			}

			set
			{
				this.kontoselektion = value;
			}
		}

		public long OposBelegId
		{
			get
			{
				return this.oposBelegId;
			}

			set
			{
				this.oposBelegId = value;
			}
		}

		/// <summary>
		/// Die Belegnummer.
		/// </summary>
		public string OposBelegNr
		{
			get
			{
				return this.oposBelegNr;
			}

			set
			{
				this.oposBelegNr = value;
			}
		}

		/// <summary>
		/// Der neue Mahnzähler, der für den jetzigen (neuen) Ausdruck verwendet wird.
		/// </summary>
		public int Mahnzaehler
		{
			get
			{
				return this.mahnzaehler;
			}

			set
			{
				this.mahnzaehler = value;
			}
		}

		/// <summary>
		/// Mahndatum.
		/// </summary>
		public DateTime Mahndatum
		{
			get
			{
				return this.mahndatum;
			}

			set
			{
				this.mahndatum = value;
			}
		}

		public long PdfAusdruckId
		{
			get
			{
				return this.pdfAusdruckId;
			}

			set
			{
				this.pdfAusdruckId = value;
			}
		}
	}
}
