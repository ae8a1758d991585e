/*
 * Holds the data of one tax notice: taxpayer keys, type and kind, status, deadlines, bank details
 * and the payments it demands. The constructor creates the single NachzahlungErstattung and
 * NachtraeglicheVorauszahlung, each given this notice as owner, and an empty set of quarterly
 * Vorauszahlungen that is filled only through AddVorauszahlung. Most date setters fold any value
 * not later than NullDate.Value into DateTime.MinValue, and the Storniert flag relies on that. The
 * same object is exposed to COM through IComBescheid, to event lists through ISteuerEreignis and
 * to the post book through IPostbuchEntryKey, each through explicit members.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Vallalia.Kanzlei.Postbuch;
using Vallalia.KanzleiLib;
using Vallalia.Stamm.Kanzlei;
using Postbuecher = Vallalia.Kanzlei.Postbuch.Postbuecher;


namespace Vallalia.Kanzlei.Bescheide
{
	[Serializable]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("4444473C-35D9-39EA-A313-B47DB17F3DE0")]
	[System.Diagnostics.DebuggerDisplay("{Id} {Adresscode} {MdNummer} {Typ} {Art} vom {BescheidDatum}")]
	public class BescheidBase : IComBescheid, ISteuerEreignis, IPostbuchEntryKey
	{
		private BescheidArten art;
		private BescheidDefinition typ;
		private int id;
		private string adresscode;
		private DateTime bescheidDatum;
		private int bereichNr;
		private MonatJahr vzr;
		private int betriebsstaette;
		private int gemeindeNr;
		private string flurnummer;
		private bool lastschrift;
		private uint mdNummer;
		private string kassenzeichen;
		private BescheidStatus status;
		private DateTime stornoDatum;
		private int storniertVon;
		private int zustSbNum;
		private int finanzamtNr;
		private string steuernummer;
		private string steuerart;
		private string auftragscode;
		private int laufzettelVorgId;
		private int erfasstVon;
		private DateTime erfasstAm;
		private DateTime fristIntern;
		private DateTime fristAblauf;
		private DateTime rechtsbehelfAm;
		private DateTime eingangsdatum;
		private DateTime geprueftAm;
		private int belegId;
		/// <summary>
		/// Starts as Postbuecher.Undefined instead of the enum's default value.
		/// </summary>
		private Postbuecher postbuch = Postbuecher.Undefined;
		private int bankleitzahl;
		private string bankname, bic, bankKontoNr, iban;
		private DateTime fristBeginn;
		private bool vzLoaded;
		private bool vorbehalt164, vorbehalt165;
		private Versandarten versandart;
		private BescheidVersender eingangVon;
		// Unterstellte Objekte
		private readonly NachzahlungErstattung nachzahlungErstattung;
		private readonly NachtraeglicheVorauszahlung nachtraeglicheVorauszahlung;
		/// <summary>
		/// Keyed by Quartal, so each quarter holds at most one Vorauszahlung and enumeration
		/// follows the key order.
		/// </summary>
		private readonly SortedDictionary<Quartal, Vorauszahlung> vorauszahlungen;
		/// <summary>
		/// Cached read-only snapshot of the values. It is not serialized, so it is null after
		/// deserialization and is rebuilt on the next read.
		/// </summary>
		[NonSerialized]
		private ReadOnlyCollection<Vorauszahlung> roVZ;


		/// <summary>
		/// The child payment objects receive this instance as owner here. The readonly fields are
		/// never replaced afterwards.
		/// </summary>
		public BescheidBase()
		{
			this.nachzahlungErstattung = new NachzahlungErstattung(this);
			this.nachtraeglicheVorauszahlung = new NachtraeglicheVorauszahlung(this);
			this.vorauszahlungen = new SortedDictionary<Quartal, Vorauszahlung>();
		}

		#region Eigenschaften

		[CLSCompliant(false)]
		public virtual uint MdNummer
		{
			get { return this.mdNummer; }
			set { this.mdNummer = value; }
		}

		/// <summary>
		/// Gibt an, ob die Zahlung per Lastschrift erfolgen soll
		/// </summary>
		public virtual bool Lastschrift
		{
			get { return this.lastschrift; }
			set { this.lastschrift = value; }
		}

		public virtual string Flurnummer
		{
			get { return this.flurnummer; }
			set { this.flurnummer = value; }
		}

		public virtual int GemeindeNr
		{
			get { return this.gemeindeNr; }
			set { this.gemeindeNr = value; }
		}

		public virtual int Betriebsstaette
		{
			get { return this.betriebsstaette; }
			set { this.betriebsstaette = value; }
		}

		public virtual MonatJahr VZR
		{
			get { return this.vzr; }
			set { this.vzr = value; }
		}

		public virtual int BereichNr
		{
			get { return this.bereichNr; }
			set { this.bereichNr = value; }
		}

		public virtual DateTime BescheidDatum
		{
			get { return bescheidDatum; }
			set { this.bescheidDatum = value; }
		}

		public virtual string Adresscode
		{
			get { return this.adresscode; }
			set { this.adresscode = value; }
		}

		public virtual int Id
		{
			get { return this.id; }
			set{ this.id = value; }
		}

		/// <summary>Gibt den Bescheidtyp an</summary>
		public virtual BescheidDefinition Typ
		{
			get { return this.typ; }
			protected internal set { this.typ = value; }
		}

		public virtual BescheidArten Art
		{
			get { return this.art; }
			set { this.art = value; }
		}

		public virtual BescheidStatus Status
		{
			get { return this.status; }
			set { this.status = value; }
		}

		public virtual DateTime GeprueftAm
		{
			get { return this.geprueftAm; }
			// Values at or before NullDate.Value become DateTime.MinValue, the single "no date"
			// value. StornoDatum, FristIntern, RechtsbehelfAm and Eingangsdatum use the same rule.
			set { this.geprueftAm = value > NullDate.Value ? value : DateTime.MinValue; }
		}

		public virtual string Kassenzeichen
		{
			get { return this.kassenzeichen; }
			set { this.kassenzeichen = value; }
		}	

		public virtual DateTime StornoDatum
		{
			get { return this.stornoDatum; }
			set { this.stornoDatum = value > NullDate.Value ? value : DateTime.MinValue; }
		}

		public virtual int StorniertVon
		{
			get { return this.storniertVon; }
			set { this.storniertVon = value; }
		}

		public virtual bool Storniert
		{
			// True only for a real cancellation date, because the setter stores every empty date
			// as DateTime.MinValue.
			get { return this.StornoDatum > DateTime.MinValue; }
		}

		public virtual int ZustSbNum
		{
			get { return this.zustSbNum; }
			set { this.zustSbNum = value; }
		}

		public virtual int FinanzamtNr
		{
			get { return this.finanzamtNr; }
			set { this.finanzamtNr = value; }
		}

		public virtual string Steuernummer
		{
			get { return this.steuernummer; }
			set { this.steuernummer = value; }
		}

		public virtual string Steuerart
		{
			get { return this.steuerart; }
			set { this.steuerart = value; }
		}

		public virtual string Auftragscode
		{
			get { return this.auftragscode; }
			set { this.auftragscode = value; }
		}

		public virtual int LaufzettelVorgId
		{
			get { return this.laufzettelVorgId; }
			set { this.laufzettelVorgId = value; }
		}

		public virtual int ErfasstVon
		{
			get { return this.erfasstVon; }
			set { this.erfasstVon = value; }
		}

		public DateTime ErfasstAm
		{
			get { return this.erfasstAm; }
			set { this.erfasstAm = value; }
		}

		public virtual DateTime FristIntern
		{
			get { return this.fristIntern; }
			set { this.fristIntern = value > NullDate.Value ? value : DateTime.MinValue; }
		}
		
		public DateTime RechtsbehelfAm
		{
			get { return this.rechtsbehelfAm; }
			set { this.rechtsbehelfAm = value > NullDate.Value ? value : DateTime.MinValue; }
		}
		
		public virtual DateTime FristBeginn
		{
			get { return this.fristBeginn; }
			// Besides the empty-date rule, the time of day is dropped, so a deadline set to 14:30
			// on a day is stored as midnight of that day. FristAblauf does the same.
			set { this.fristBeginn = value > NullDate.Value ? value.Date : DateTime.MinValue; }
		}

		public virtual DateTime FristAblauf
		{
			get { return this.fristAblauf; }
			set { this.fristAblauf = value > NullDate.Value ? value.Date : DateTime.MinValue; }
		}

		public Postbuecher Postbuch
		{
			get { return this.postbuch; }
			set { this.postbuch = value; }
		}

		public int BelegId
		{
			get { return this.belegId; }
			set { this.belegId = value; }
		}

		public virtual int Bankleitzahl
		{
			get { return this.bankleitzahl; }
			protected internal set { this.bankleitzahl = value; }
		}

		public virtual string Bankname
		{
			get { return this.bankname; }
			set { this.bankname = value; }
		}

		public virtual string IBAN
		{
			get { return this.iban; }
			set { this.iban = value; }
		}

		public virtual string BankKontoNr
		{
			get { return this.bankKontoNr; }
			set { this.bankKontoNr = value; }
		}

		public virtual string BIC
		{
			get { return this.bic; }
			set { this.bic = value; }
		}

		public virtual bool Vorbehalt164
		{
			get { return this.vorbehalt164; }
			set { this.vorbehalt164 = value; }
		}

		public virtual bool Vorbehalt165
		{
			get { return this.vorbehalt165; }
			set { this.vorbehalt165 = value; }
		}

		public virtual DateTime Eingangsdatum
		{
			get { return this.eingangsdatum; }
			set { this.eingangsdatum = value > NullDate.Value ? value : DateTime.MinValue; }
		}

		public virtual Versandarten Versandart
		{
			get { return this.versandart; }
			set { this.versandart = value; }
		}


		public virtual BescheidVersender EingangVon
		{
			get { return this.eingangVon; }
			set { this.eingangVon = value; }
		}


		#endregion

		public virtual bool Erledigt
		{
			// A cancelled notice counts as done whatever its status. Otherwise only Geprueft,
			// Gesperrt and UngeprueftWeiter count as done; every other value, including values not
			// listed, yields false.
			get
			{
				if (this.Storniert) return true;
				switch (this.Status)
				{
					case BescheidStatus.Geprueft:
					case BescheidStatus.Gesperrt:
					case BescheidStatus.UngeprueftWeiter:
						return true;
					case BescheidStatus.GeprueftAbweichung:
					case BescheidStatus.NichtGeprueft:
					case BescheidStatus.None:
					case BescheidStatus.RBHAbw:
					default:
						return false;
				}
			}
		}


		public virtual string BescheidtypBezeichnung => this.Typ?.Bezeichnung;

		public virtual string BescheidtypKurzbezeichnung => this.Typ?.Kurzbezeichnung;

		public virtual NachzahlungErstattung NachzahlungErstattung => this.nachzahlungErstattung;

		public virtual NachtraeglicheVorauszahlung NachtraeglicheVorauszahlung => this.nachtraeglicheVorauszahlung;

		public virtual ReadOnlyCollection<Vorauszahlung> Vorauszahlungen
		{
			get
			{
				// ToList copies the values at the first read. AddVorauszahlung clears the cache so
				// the next read sees the new entry, while a collection handed out earlier keeps
				// its old contents.
				return this.roVZ ?? (this.roVZ = new ReadOnlyCollection<Vorauszahlung>(this.vorauszahlungen.Values.ToList()));
			}
		}

		/// <summary>
		/// Set only by internal code. AddVorauszahlung does not change it.
		/// </summary>
		[ReadOnly(true)]
		[Browsable(false)]
		public bool VorauszahlungenLoaded
		{
			get { return this.vzLoaded; }
			protected internal set { this.vzLoaded = value; }
		}
		
		public string ToShortString()
		{
			// With a Typ, the result is its Kurzbezeichnung, a space and VZR. Without a Typ, only
			// the VZR text is returned.
			if (this.typ != null)
			{
				return this.typ.Kurzbezeichnung + " " + this.VZR;
			}
			return this.VZR.ToString();
		}

		internal void AddVorauszahlung(Vorauszahlung vorauszahlung)
		{
			// SortedDictionary.Add throws ArgumentException for a quarter that is already present,
			// and the cache below is then left as it was.
			this.vorauszahlungen.Add(vorauszahlung.Quartal, vorauszahlung);
			this.roVZ = null;
		}

		#region IComBescheid
		/// <summary>
		/// Explicit cast of the unsigned number. In an unchecked context, values above
		/// Int32.MaxValue come out negative.
		/// </summary>
		int IComBescheid.MdNummer => (int)this.MdNummer;

		decimal IComBescheid.VZR => this.VZR.ToDecimal;

		/// <summary>
		/// Reads typ.Id directly, so Typ must be set before COM callers use this member.
		/// BescheidtypBezeichnung, by contrast, returns null when Typ is missing.
		/// </summary>
		int IComBescheid.Typ => this.typ.Id;

		System.Collections.IEnumerable IComBescheid.Vorauszahlungen => this.Vorauszahlungen;

		/// <summary>
		/// As an event, the notice is dated by its entry date and attributed to the person who
		/// entered it, not by BescheidDatum or ZustSbNum.
		/// </summary>
		DateTime ISteuerEreignis.Datum => this.ErfasstAm;

		/// <summary>
		/// Typ's name followed by the Art value in parentheses, converted through the TypeConverter
		/// registered for BescheidArten. Typ must be set here too, as for Steuerfall below.
		/// </summary>
		string ISteuerEreignis.Beschreibung => this.Typ.Bezeichnung + " (" + TypeDescriptor.GetConverter(typeof(BescheidArten)).ConvertToString(this.Art) + ")";

		string ISteuerEreignis.Status => TypeDescriptor.GetConverter(typeof(BescheidStatus)).ConvertToString(this.Status);

		int ISteuerEreignis.SbNummer => this.ErfasstVon;

		/// <summary>
		/// The event year is the year part of VZR.
		/// </summary>
		int ISteuerEreignis.Jahr => this.VZR.Jahr;

		Steuerfaelle ISteuerEreignis.Steuerfall => this.Typ.Steuerfall;

		Image ISteuerEreignis.Symbol => Resources.Bescheid;

		#endregion

		#region IPostbuchEntryKey

		/// <summary>
		/// The post book key is the document id BelegId, not the notice Id.
		/// </summary>
		int IPostbuchEntryKey.Id => this.BelegId;

		#endregion
	}
}
