/*
 * Models an invoice, offer or draft with its positions, payment and dispatch data, and computes
 * its totals. The invoice owns its position collection. AddPosition and ReplacePosition attach a
 * position to this invoice, and the invoice passes initialization and transaction begin, commit
 * and rollback on to the collection or to each position. Recalc runs only while AutoCalcEnabled
 * and fills the three amounts through the static CalculateBetrag. GetColumnError holds the field
 * rules, and Error collects them for a fixed list of columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Vallalia.Exceptions;
using DrariRia;
using Vallalia.FibuErf;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class OrgaRechnung : OrgaRechnungBase, IRechnung
	{
		#region Fields

		readonly OrgaRechnungPositionCollection positionen;
		/// <summary>
		/// Loaded company object; when it is set, ErstelltVonFirmaId reports its Id.
		/// </summary>
		Firma firma;
		/// <summary>
		/// Not serialized, so after deserialization the flag is false and automatic calculation
		/// stays off until it is set again.
		/// </summary>
		[NonSerialized]
		bool autoCalcEnabled;
		
		#endregion Fields

		#region CTor

		public OrgaRechnung()
		{
			positionen = new OrgaRechnungPositionCollection(this);
		}

		#endregion CTor

		#region Properties

		[Browsable(false)]
		public bool AutoCalcEnabled
		{
			get
			{
				// The effective flag. Even when it is switched on, no recalculation happens while
				// initializing or while the invoice is locked (Gesperrt).
				return autoCalcEnabled && !Initializing && !this.Gesperrt;
			}
			set
			{
				autoCalcEnabled = value;
			}
		}

		public override RgTyp Typ
		{
			get
			{
				return base.Typ;
			}
			set
			{
				if (base.Typ == value)
					return;
				base.Typ = value;
				// Bezeichnung is derived from Typ, so listeners must re-read it.
				OnPropertyChanged("Bezeichnung");
			}
		}

		public string TypName
		{
			get
			{
				return TypeDescriptor.GetConverter(typeof(RgTyp)).ConvertToString(Typ);
			}
		}

		public string Bezeichnung
		{
			get
			{
				switch (Typ)
				{
					case RgTyp.Angebot:
						return "Angebot";
					case RgTyp.Entwurf:
						return "Rechnungsentwurf";
					case RgTyp.Rechnung:
						return "Rechnung";
					default:
						// Any type other than the three listed gives an empty name.
						return String.Empty;
				}
			}
		}

		public OrgaRechnungPositionCollection Positionen
		{
			get
			{
				return positionen;
			}
		}

		public override RgStCalcArt StCalcArt
		{
			get
			{
				return base.StCalcArt;
			}
			set
			{
				if (base.StCalcArt == value)
					return;
				base.StCalcArt = value;
				if (AutoCalcEnabled)
					Recalc();
			}
		}

		public override long ErstelltVonFirmaId
		{
			get
			{
				// A loaded Firma wins over the stored id; without one, the base value is returned.
				return Firma?.Id ?? base.ErstelltVonFirmaId;
			}
			set
			{
				if (base.ErstelltVonFirmaId == value)
					return;
				
				base.ErstelltVonFirmaId = value;
				// Drops a loaded company whose Id differs, so the getter does not keep returning
				// the old company's id.
				if (Firma != null && Firma.Id != value)
					Firma = null;
			}
		}

		public Firma Firma
		{
			get
			{
				return firma;
			}
			set
			{
				SetProperty(ref firma, value, nameof(Firma));
			}
		}

		public OrgaArtikel AuslagenGebuehr { get; set; }

		#endregion Properties

		#region Methods

		#region Add/ ReplacePosition

		public void AddPosition(OrgaRechnungPosition position)
		{
			if (position == null)
				throw new ArgumentNullException("position");
			((ISupportInitialize)position).BeginInit();
			// Both links are set inside the position's own BeginInit/EndInit pair before it joins
			// the collection.
			position.Rechnung = this;
			position.RechnungLoaded = true;
			((ISupportInitialize)position).EndInit();
			positionen.Add(position);
		}

		public void ReplacePosition(OrgaRechnungPosition position)
		{
			if (position == null)
				throw new ArgumentNullException("position");
			((ISupportInitialize)position).BeginInit();
			position.Rechnung = this;
			position.RechnungLoaded = true;
			((ISupportInitialize)position).EndInit();
			// Position is 1-based: Position 3 replaces index 2, and that slot must already exist.
			positionen[position.Position - 1] = position;
		}

		#endregion Add/ ReplacePosition

		public void Recalc()
		{
			// Does nothing while auto calculation is off, the invoice is initializing, or it is
			// locked.
			if (!AutoCalcEnabled)
				return;

			decimal netto, steuer;
			CalculateBetrag(this, out netto, out steuer);
			NettoBetrag = netto;
			SteuerBetrag = steuer;
			// The gross amount is always net plus tax, for example 100 + 19 = 119.
			BruttoBetrag = netto + steuer;
		}
		
		public override AuslagenPauschaleArt? AuslagenPauschaleArt
		{
			get
			{
				// The flat-rate expense type only applies when no company is loaded or the company
				// is a Steuerkanzlei. Otherwise null is returned whatever is stored.
				if (Firma == null || Firma.Art == FirmenArt.Steuerkanzlei)
					return base.AuslagenPauschaleArt;
				return null;
			}
			set
			{
				if (base.AuslagenPauschaleArt == value)
					return;
				base.AuslagenPauschaleArt = value;
				if (AutoCalcEnabled)
					Positionen.UpdateAuslagenpauschale(value.GetValueOrDefault(), false);
			}
		}

		public override SepaMandat SepaMandat
		{
			get
			{
				// The mandate is hidden unless the payment type is direct debit; the stored value
				// is kept.
				if (Zahlungsart != RgZahlungsart.Lastschrift)
					return null;
				return base.SepaMandat;
			}
			set
			{
				base.SepaMandat = value;
				// Assigning a mandate switches payment to Lastschrift, and clearing it switches to
				// Ueberweisung. This is skipped during initialization, so a loaded payment type
				// stays as it is.
				if (!Initializing)
					Zahlungsart = value == null ? RgZahlungsart.Ueberweisung : RgZahlungsart.Lastschrift;
			}
		}

		public override long SepaMandatId
		{
			get
			{
				if (Zahlungsart != RgZahlungsart.Lastschrift)
					return 0;
				return base.SepaMandatId;
			}
			set
			{
				base.SepaMandatId = value;
			}
		}

		public override RgZahlungsart Zahlungsart
		{
			get
			{
				return base.Zahlungsart;
			}
			set
			{
				if (base.Zahlungsart == value)
					return;
				base.Zahlungsart = value;
				// The SepaMandat getter depends on Zahlungsart, so listeners are told to re-read
				// it.
				OnPropertyChanged("SepaMandat");
			}
		}

		
		#region ISupportInitialize
		protected override void BeginInitialize()
		{
			base.BeginInitialize();

			((ISupportInitialize)Positionen).BeginInit();
		}

		protected override void EndInitialize()
		{
			base.EndInitialize();

			((ISupportInitialize)Positionen).EndInit();
		}
		#endregion ISupportInitialize
		#region ITransactable

		protected override void BeginTransaction()
		{
			base.BeginTransaction();
			// Each position joins the invoice's transaction, so commit and rollback cover the
			// positions as well.
			foreach (ITransactableObject pos in Positionen)
				pos.Begin();
		}

		protected override void CommitTranscation()
		{
			base.CommitTranscation();
			foreach (ITransactableObject pos in Positionen)
				pos.Commit();
		}

		protected override void RollbackTransaction()
		{
			base.RollbackTransaction();
			foreach (ITransactableObject pos in Positionen)
				pos.Rollback();
		}
		#endregion ITransactable

		public override string Error
		{
			get
			{
				var sb = new StringBuilder();
				// Only these columns are checked. "Positionen" is not in the list, so an empty
				// invoice is reported only when that column is asked for directly.
				string[] names = {
					"Anschrift", "Datum", "Typ", "Zahlungsart", "Versandart", "Vorlage", "Person", "Debitor", "FaelligAm",
					"RdFullName", "RdStrasseNrZusatz", "RdPlzOrt", "Gesperrt", "StCalcArt", "FibuTyp"
				};
				foreach (string name in names)
				{
					string error = GetColumnError(name);
					if (!String.IsNullOrEmpty(error))
						sb.AppendLine(error);
				}
				return sb.ToString();
			}
		}

		protected override string GetColumnError(String columnName)
		{
			// Dates before 1 January 1900, such as an unset DateTime.MinValue, count as missing.
			DateTime minDateTime = new DateTime(1900, 1, 1);
			switch (columnName)
			{
				#region Anschrift
				case "Anschrift":
				case "AnschriftId":
					// Either a loaded object or a positive id satisfies the rule; the same pattern
					// applies to Vorlage, Person and SepaMandat.
					if (Anschrift == null && AnschriftId < 1)
						return "Die Anschrift muss angegeben werden.";
					break;
				#endregion Anschrift

				#region Datum
				case "Datum":
					if (Datum < minDateTime)
						return "Rechnungs- bzw. Angebotsdatum muss angegeben werden.";
					break;
				#endregion Datum

				#region Rechnungstyp
				case "Typ":
					switch (Typ)
					{
						case RgTyp.Entwurf:
						case RgTyp.Angebot:
						case RgTyp.Rechnung:
							break;
						default:
							return string.Format("Unbekannter Rechnungstyp {0}", Typ);
					}
					break;
				#endregion Rechnungstyp

				#region Zahlungsart
				case "Zahlungsart":
				case "SepaMandat":
				case "SepaMandatId":
				case "RdIBAN":
				case "RdMandatsreferenz":
				case "Verwendungszweck":
					switch (Zahlungsart)
					{
						case RgZahlungsart.Ueberweisung:
							break;
						case RgZahlungsart.Lastschrift:
							if (SepaMandat == null && SepaMandatId < 1)
								return "Für die Zahlungsart Lastschrift muss ein SEPA-Mandat angegeben werden.";
							// A null, empty or longer-than-34-character IBAN is rejected; the
							// content itself is not checked.
							if (String.IsNullOrEmpty(RdIBAN) || RdIBAN.Length > 34)
								return "Für die Zahlungsart Lastschrift muss eine gültige IBAN angegeben werden.";
							if (String.IsNullOrEmpty(RdMandatsreferenz))
								return "Für die Zahlungsart Lastschrift muss eine Mandatsreferenz angegeben werden.";
							if (String.IsNullOrEmpty(Verwendungszweck))
								return "Für die Zahlungsart Lastschrift muss ein Verwendungszweck angegeben werden.";
							break;
						// None is reported in the same way as an unknown value.
						case RgZahlungsart.None:
						default:
							return string.Format("Unbekannte Zahlungsart {0}.", Zahlungsart);
					}
					break;
				#endregion Zahlungsart

				#region Versandart
				case "Versandart":
				case "RdMailadresse":
					switch (Versandart)
					{
						case RgVersandart.Internet:
						case RgVersandart.Post:
						case RgVersandart.Papyrus:
						case RgVersandart.Fax:
							break;
						case RgVersandart.Mail:
							if (String.IsNullOrEmpty(RdMailadresse))
								return "Für den Versand per Mail muss eine Mailadresse angegeben werden.";
							break;
						default:
							return "Unbekannte Versandart " + TypeDescriptor.GetConverter(typeof(RgVersandart)).ConvertToInvariantString(Versandart) + ".";
					}
					break;
				#endregion Versandart

				#region Vorlage
				case "Vorlage":
				case "VorlageId":
					if (Vorlage == null && VorlageId < 1)
						return "Die Vorlage muss angegeben werden.";
					break;
				#endregion Vorlage

				#region Person
				case "Person":
				case "PersonId":
					if (Person == null && PersonId < 1)
						return "Der Empfänger muss angegeben werden.";
					break;
				#endregion Person

				#region Debitor
				case "Debitor":
				case "DebitorId":
					// A debtor is required only for final invoices, but a debtor given on any type
					// must have the Debitor account type.
					if (Typ == RgTyp.Rechnung && Debitor == null && DebitorId < 1)
						return "Für eine Rechnung muss zwingend ein Debitor angegeben werden.";
					if (Debitor != null && Debitor.Typ != KontenTypen.Debitor)
						return string.Format("Der Debitor kann nicht vom Typ {0} sein.", Debitor.Typ);
					break;
				#endregion Debitor

				#region Fälligkeitsdatum
				case "FaelligAm":
					// Drafts have no due-date rule, so a missing date on a draft passes.
					if (FaelligAm < minDateTime)
					{
						switch (Typ)
						{
							case RgTyp.Angebot:
								return "Gültigkeistdatum des Angebots muss angegeben werden.";
							case RgTyp.Rechnung:
								return "Fälligkeitsdatum der Rechnung muss angegeben werden.";
						}
					}
					break;
				#endregion Fälligkeitsdatum
						
				#region RdFullName
				case "RdFullName":
					if (String.IsNullOrEmpty(RdFullName))
						return "Der Name des Empfängers muss angegeben werden.";
					break;
				#endregion RdFullName
				
				#region RdStrasseNrZusatz
				case "RdStrasseNrZusatz":
					if (String.IsNullOrEmpty(RdStrasseNrZusatz))
						return "Die Straßen- oder Postfachanschrift muss angegeben werden.";
					break;
				#endregion RdStrasseNrZusatz
				
				#region RdPlzOrt
				case "RdPlzOrt":
					if (String.IsNullOrWhiteSpace(RdPlzOrt)) return "Die Postleitzahl und Ort müssen angegeben werden.";
					break;
				#endregion RdPlzOrt

				#region Gesperrt/ GesperrtAm
				case "Gesperrt":
				case "GesperrtAm":
					if (Gesperrt && GesperrtAm < minDateTime)
						return "Datum der Sperrung muss angegeben werden.";
					break;
				#endregion Gesperrt/ GesperrtAm

				#region StCalcArt
				case "StCalcArt":
					switch (StCalcArt)
					{
						case RgStCalcArt.Horizontal:
						case RgStCalcArt.Vertikal:
							break;
						default:
							return string.Format("Unbekannte Steuerberechnungsart {0}.", StCalcArt);
					}
					break;
				#endregion StCalcArt
				
				#region Fibu
				case "FibuTyp":
				case "FibuUebernahmeAm":
				case "LastschriftUebernahmeAm":
				case "LastschriftBuchung":
				case "LastschriftBuchungId":
					// Any sign of a transfer (a transfer date, a debit booking or its id) requires
					// a Fibu target.
					if (FibuTyp == Vallalia.FibuTyp.None && (FibuUebernahmeAm != null || LastschriftUebernahmeAm != null
						|| LastschriftBuchung != null || LastschriftBuchungId > 0))
						return "Bei einer Fibu- oder Lastschriftübernahme muss das Fibu-Ziel angegeben werden.";

					if ((LastschriftBuchung != null || LastschriftBuchungId > 0) && LastschriftUebernahmeAm == null)
						return "Datum der Lastschriftverbuchung muss angegeben werden.";
					
					break;
				#endregion Fibu

				#region Positionen
				case "Positionen":
					if (Positionen.Count == 0)
					{
						switch (Typ)
						{
							case RgTyp.Angebot:
								return "Das Angebot enthält keine Positionen.";
							case RgTyp.Entwurf:
							case RgTyp.Rechnung:
								return "Die Rechnung enthält keine Positionen.";
						}
					}
					break;
				#endregion Positionen
			}
			// Columns without a rule here, and columns that pass their rule, go on to the base
			// class.
			return base.GetColumnError(columnName);
		}

		public static decimal CalculateBetrag(IRechnung rechnung, out decimal nettoBetrag, out decimal steuerBetrag)
		{
			if (rechnung == null)
				throw new ArgumentNullException(nameof(rechnung));
			// Vertical mode groups positions by tax rate and rounds tax once per group; horizontal
			// mode rounds per position. For example, two net positions of 0.03 at 19% give 0.01 +
			// 0.01 = 0.02 tax in horizontal mode, but 0.06 × 19% = 0.0114, rounded to 0.01, in
			// vertical mode.
			bool isVertikal = rechnung.StCalcArt == RgStCalcArt.Vertikal;
			bool isBrutto = rechnung.IsBrutto;
			nettoBetrag = 0m;
			steuerBetrag = 0m;
			if (isVertikal)
			{
				Dictionary<decimal, Steuergruppe> steuergruppen = new Dictionary<decimal, Steuergruppe>(rechnung.Positionen.Count);
				foreach (var pos in rechnung.Positionen)
				{
					// Zero amounts and positions marked IsSumme add nothing to either total.
					if (pos.Betrag == 0 || pos.IsSumme)
						continue;
					Steuergruppe gruppe;
					if (!steuergruppen.TryGetValue(pos.Steuersatz, out gruppe))
					{
						gruppe = new Steuergruppe(pos.Steuersatz, isBrutto);
						steuergruppen.Add(pos.Steuersatz, gruppe);
					}
					gruppe.AddBetrag(pos.Betrag);
				}
				foreach (var gruppe in steuergruppen.Values)
				{
					nettoBetrag += gruppe.NettoBetrag;
					steuerBetrag += gruppe.SteuerBetrag;
				}
			}
			else
			{
				foreach (var position in rechnung.Positionen)
				{
					if (position.Betrag == 0 || position.IsSumme) continue;
					if (isBrutto)
					{
						// Tax is taken out of a gross amount: 119 at 19% gives 119 × 19 / 119 =
						// 19.00 tax and 100.00 net.
						var st = Math.Round(position.Betrag * position.Steuersatz / (100 + position.Steuersatz), 2, MidpointRounding.AwayFromZero);
						var netto = position.Betrag - st;
						steuerBetrag += st;
						nettoBetrag += netto;
					}
					else
					{
						nettoBetrag += position.Betrag;
						// Tax is added on a net amount: 100 at 19% gives 19.00.
						steuerBetrag += Math.Round(position.Betrag * position.Steuersatz / 100, 2, MidpointRounding.AwayFromZero);
					}
				}
			}
			// The return value equals the gross total, net plus tax.
			return nettoBetrag + steuerBetrag;
		}

		#region IRechnung

		/// <summary>
		/// Maps the interface members onto this invoice's own fields; Adresscode is always null.
		/// </summary>
		string IRechnung.Kundennummer => this.Debitor?.Nummer;
		string IRechnung.FullName => this.RdFullName;

		IReadOnlyCollection<IRechnungsposition> IRechnung.Positionen => this.Positionen;

		long IRechnung.FirmaId => this.ErstelltVonFirmaId;

		long IRechnung.FibuErfIdLastschrift
		{
			get { return this.LastschriftBuchungId; }
			set { this.LastschriftBuchungId = value; }
		}

		string IRechnung.Adresscode => null;

		#endregion IRechnung

		#region Hilfsmethoden
		public void SetPerson(Person person)
		{
			Person = person ?? throw new ArgumentNullException("person");
			// Copies the person's name and profession or sector into the Rd fields as a snapshot
			// taken at call time.
			RdFullName = person.GetFullName();
			RdBerufBranche = person.GetBrancheBeruf();
			Anschrift anschrift = person.GetAnschrift(AnschriftTypes.Rechnungsanschrift);
			// Falls back to the person's best address when no billing address exists.
			if (anschrift == null)
				anschrift = person.GetBestAnschrift();
			Anschrift = anschrift;
			RdStrasseNrZusatz = anschrift.StrassePostfach;
			if (anschrift.IsAusland())
			{
				// For foreign addresses, postcode and town and the country name are upper-cased;
				// RdLand is only set in this branch.
				RdPlzOrt = anschrift?.PLZOrt?.ToUpper();
				RdLand = anschrift?.Land?.Name?.ToUpper();
			}
			else
				RdPlzOrt = anschrift?.PLZOrt;
			// Dispatch type is always reset to Post.
			Versandart = RgVersandart.Post;
		}

		/// <summary>
		/// Accumulates all amounts for one tax rate. Each AddBetrag recomputes tax from the running
		/// total, so rounding is applied to the sum rather than to each amount.
		/// </summary>
		class Steuergruppe
		{
			internal Steuergruppe(decimal prozent, bool isBrutto)
			{
				this.Prozent = prozent;
				this.IsBrutto = isBrutto;
			}

			public decimal Prozent { get; }
			public bool IsBrutto { get; }
			public decimal BruttoBetrag { get; private set; }
			public decimal SteuerBetrag { get; private set; }
			public decimal NettoBetrag { get; private set; }

			internal void AddBetrag(decimal betrag)
			{
				if (this.IsBrutto)
				{
					BruttoBetrag += betrag;
					// Gross example: 59.50 + 59.50 at 19% gives 119.00 × 19 / 119 = 19.00 tax and
					// 100.00 net.
					SteuerBetrag = Math.Round(BruttoBetrag * Prozent / (100 + Prozent), 2, MidpointRounding.AwayFromZero);
					NettoBetrag = BruttoBetrag - SteuerBetrag;
				}
				else
				{
					NettoBetrag += betrag;
					// Net example: 50 + 50 at 19% gives 100 × 19 / 100 = 19.00 tax and 119.00
					// gross.
					SteuerBetrag = Math.Round(NettoBetrag * Prozent / 100, 2, MidpointRounding.AwayFromZero);
					BruttoBetrag = NettoBetrag + SteuerBetrag;
				}
			}
		}
		#endregion Hilfsmethoden
		#endregion Methods
	}
}
