/*
 * Describes one letter produced for a FullBescheid and shows it as a tax event labelled with its
 * document name. The attachment ids, area number, post book and document id have only getters and
 * are filled together through SetAttIDs. FullBescheid.AddBrief sets the owning Bescheid, through
 * which year and tax case are read.
 */
using System;
using System.Drawing;
using Vallalia.KanzleiLib;

namespace Vallalia.Kanzlei.Bescheide
{
	[Serializable]
	public class BescheidBrief : ISteuerEreignis
	{
		private int bescheidId, vorgAttId;
		private int bereichNr;
		private int postbuchAttId;
		private string templateName, docName;
		private DateTime datum;
		private string empfaengerAdresscode;
		private Stamm.Adresse empfaenger;
		private FullBescheid bescheid;
		private int sbNummer;
		private Kanzlei.Postbuch.Postbuecher postbuch;
		private int belegId;

		#region Properties

		/// <summary>
		/// Datum and SbNummer also serve as the ISteuerEreignis members of the same name.
		/// </summary>
		public DateTime Datum
		{
			get { return this.datum; }
			set { this.datum = value; }
		}

		public string DocName
		{
			get { return this.docName; }
			set { this.docName = value; }
		}

		public string TemplateName
		{
			get { return this.templateName; }
			set { this.templateName = value; }
		}

		public int PostbuchAttId
		{
			get { return this.postbuchAttId; }
		}

		public int BereichNr
		{
			get { return this.bereichNr; }
		}

		public int VorgAttId
		{
			get { return this.vorgAttId; }
		}

		public int BescheidId
		{
			get { return this.bescheidId; }
			internal set { this.bescheidId = value; }
		}

		public string EmpfaengerAdresscode
		{
			get { return this.empfaengerAdresscode; }
			set { this.empfaengerAdresscode = value; }
		}

		public FullBescheid Bescheid
		{
			get { return this.bescheid; }
			internal set { this.bescheid = value; }
		}

		public int SbNummer
		{
			get { return this.sbNummer; }
			internal set { this.sbNummer = value; }
		}

		public int BelegId
		{
			get { return this.belegId; }
		}

		public Kanzlei.Postbuch.Postbuecher Postbuch
		{
			get { return this.postbuch; }
		}

		internal Stamm.Adresse Empfaenger
		{
			get { return this.empfaenger; }
			set { this.empfaenger = value; }
		}

		#endregion		

		/// <summary>
		/// bereichNr is always taken. vorgAttId is taken only when both it and bereichNr are
		/// positive. Post book, document id and attachment id are taken only when pbAttId is
		/// positive; otherwise the earlier values stay. Example: (3, 0, 7, pb, 12) gives BereichNr
		/// 3, an unchanged VorgAttId, PostbuchAttId 7, Postbuch pb and BelegId 12.
		/// </summary>
		protected internal void SetAttIDs(int bereichNr, int vorgAttId, int pbAttId, Kanzlei.Postbuch.Postbuecher postbuch,	int belegId)
		{
			this.bereichNr = bereichNr;
			if (bereichNr > 0 && vorgAttId > 0)
			{
				this.vorgAttId = vorgAttId;
			}
			if (pbAttId > 0)
			{
				this.postbuchAttId = pbAttId;
				this.postbuch = postbuch;
				this.belegId = belegId;
			}
		}

		/// <summary>
		/// Year and tax case both read through Bescheid, so it must be set first.
		/// </summary>
		int ISteuerEreignis.Jahr => ((ISteuerEreignis)this.Bescheid).Jahr;

		Stamm.Kanzlei.Steuerfaelle ISteuerEreignis.Steuerfall => this.Bescheid.Typ.Steuerfall;

		string ISteuerEreignis.Beschreibung => "Brief: " + this.DocName;

		string ISteuerEreignis.Status => string.Empty;

		Image ISteuerEreignis.Symbol => Resources.Envelope;

		bool ISteuerEreignis.Erledigt => false;
	}
}
