/*
 * Represents one line of an OrgaRechnung. Its behaviour depends on the position kind (Art) and on
 * the assigned article's kind. Setters for quantity, unit price, months and rate denominator round
 * or validate the value, and outside initialization they call CalcGesamtBetrag. CalcGesamtBetrag
 * derives Gesamtbetrag and then asks the owning invoice to Recalc. Change notifications keep
 * dependent properties such as VZR, Zehntel and Menge current when Auftrag or Artikel change.
 * GetColumnError checks each column and Error gathers the results, while the explicit
 * IRechnungsposition members turn nullable values into plain defaults.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Vallalia.DbPersist;
using Vallalia.DbPersist.Linq2Sql;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Stamm.Rechnungswesen;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Eine einzelne Rechnungsposition.
	/// </summary>
	[Serializable]
	public class OrgaRechnungPosition : OrgaRgPosBase, IRechnungsposition
	{
		#region Constructors
		public OrgaRechnungPosition()
		{
		}

		/// <summary>
		/// The assignment runs inside a BeginInit/EndInit pair, and the finally block ends
		/// initialization even when the null check throws.
		/// </summary>
		public OrgaRechnungPosition(OrgaRechnung rechnung)
		{
			((ISupportInitialize)this).BeginInit();
			try
			{
				this.Rechnung = rechnung ?? throw new ArgumentNullException(nameof(rechnung));
				this.RechnungLoaded = true;
			}
			finally
			{
				((ISupportInitialize)this).EndInit();
			}
		}
		#endregion

		#region Properties
		public OrgaRechnung Rechnung
		{
			// Yields null when the base holds an invoice that is not an OrgaRechnung.
			get => base.Rechnung as OrgaRechnung;
			set => base.Rechnung = value;
		}

		public override UAuftragBase Auftrag
		{
			get => base.Auftrag;
			set
			{
				// Returning early on an unchanged order avoids a needless VZR notification.
				if (this.Auftrag == value)
				    return;
				base.Auftrag = value;

				if (false == this.Initializing)
				    OnPropertyChanged(nameof(Vallalia.Kanzlei.OrgaRechnungPosition.VZR));
			}
		}

		public Veranlagungszeitraum VZR
		{
			// Takes the period from the assigned order first, otherwise from the stored VZRData.
			// With neither, it falls back to FromInt32(0).
			get => Veranlagungszeitraum.FromInt32(this.Auftrag?.VZRData ?? this.VZRData.GetValueOrDefault());
			set
			{
				// While an order is attached, the value is dropped without error, because the
				// getter would read the order's period anyway.
				if (this.Auftrag != null)
				    return;
				this.VZRData = value.Value;
			}
		}

		public override int? VZRData
		{
			// A positive AuftragId hides the stored period, so for AuftragId 5 this returns null
			// even if a value was saved.
			get => 0L < this.AuftragId ? (int?) null : base.VZRData;
			set => base.VZRData = value;
		}

		public OrgaArtikel Artikel
		{
			get => base.Artikel as OrgaArtikel;
			set
			{
				if (this.Artikel == value)
				    return;
				base.Artikel = value;

				// These four properties are derived from the article's kind or fee table, so
				// listeners must re-read them after the article changes.
				OnPropertyChanged(nameof(Vallalia.Kanzlei.OrgaRechnungPosition.Zehntel));
				OnPropertyChanged(nameof(Vallalia.Kanzlei.OrgaRechnungPosition.CanHaveMenge));
				OnPropertyChanged(nameof(Vallalia.Kanzlei.OrgaRechnungPosition.Menge));
				OnPropertyChanged(nameof(Vallalia.Kanzlei.OrgaRechnungPosition.AnzahlMonate));
			}
		}

		public override decimal? Menge
		{
			// A position that cannot carry a quantity reports null even when the base still holds
			// a value.
			get => false == this.CanHaveMenge ? (decimal?)null : base.Menge;
			set
			{
				if (this.CanHaveMenge == false)
				    return;

				// Decimal places come from the article's NkStMenge, defaulting to 2. With 2
				// places, 1.235 becomes 1.24 under away-from-zero rounding.
				int nachkommastellen = (int) (this.Artikel?.NkStMenge ?? (short) 2);

				if (value.HasValue)
				    value = new Decimal?(Math.Round(value.Value, nachkommastellen, MidpointRounding.AwayFromZero));
				// Compares both the value and whether one is present, so changing from null to 0
				// still counts as a change.
				if (base.Menge.GetValueOrDefault() == value.GetValueOrDefault() & base.Menge.HasValue == value.HasValue)
				    return;

				base.Menge = value;

				// For Wert articles the quantity is the rate numerator, so Zehntel changes with
				// it.
				if (this.Artikel?.Art == ArtikelArt.Wert)
				    OnPropertyChanged(nameof(Vallalia.Kanzlei.OrgaRechnungPosition.Zehntel));

				if (false == this.Initializing)
				    this.CalcGesamtBetrag();
			}
		}

		public bool CanHaveMenge
		{
			get
			{
				// True only for Artikel or Auslagen positions whose article kind is listed below.
				// Text or Rabatt articles, or no article at all, give false.
				switch (this.Art)
				{
					case RgPosArt.Artikel:
					case RgPosArt.Auslagen:
						switch (this.Artikel?.Art)
						{
							case ArtikelArt.Einheit:
							case ArtikelArt.Zeit:
							case ArtikelArt.Pauschale:
							case ArtikelArt.Auslagenpauschale:
							case ArtikelArt.Tabelle:
							case ArtikelArt.Vorschuss:
							case ArtikelArt.Wert:
								return true;
							default:
								return false;
						}
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Unlike assigning Menge, which ignores the value without error, this throws. It also
		/// recalculates even when the rounded value was equal and the setter returned early.
		/// </summary>
		public void SetMenge(decimal value)
		{
			if (this.CanHaveMenge == false)
				throw new InvalidOperationException("Diese Rechnungsposition kann keine Menge haben.");

			this.Menge = value;

			if (false == this.Initializing)
				this.CalcGesamtBetrag();
		}

		public override short? AnzahlMonate
		{
			// Only articles on fee table C have a month count, and it is at least 1. A stored null
			// or 0 reads as 1.
			get => this.Artikel?.StBVVTabelle != StBVVTabelle.C ? (short?)null 
				: Math.Max((short)1, base.AnzahlMonate.GetValueOrDefault());
			set
			{
				// During initialization values below 1 are accepted, so stored data can load
				// without throwing.
				if (false == this.Initializing && value.HasValue && value.Value < 1)
					throw new ArgumentOutOfRangeException(nameof(value), value, "Anzahl Monate muss mindestens 1 sein.");
				if (base.AnzahlMonate.GetValueOrDefault() == value.GetValueOrDefault() && base.AnzahlMonate.HasValue == value.HasValue)
					return;

				base.AnzahlMonate = value;
					
				if (false == this.Initializing)
					this.CalcGesamtBetrag();
			}
		}

		public override decimal? Einzelpreis
		{
			get => base.Einzelpreis;
			set
			{
				// Rounds to the article's NkStPreis places, defaulting to 2. This setter never
				// recalculates; SetEinzelpreis adds that step.
				int nachkommastellen = (int) (this.Artikel?.NkStPreis ?? (short) 2);
						
				if (value.HasValue)
					value = new Decimal?(Math.Round(value.Value, nachkommastellen, MidpointRounding.AwayFromZero));
						
				if (base.Einzelpreis.GetValueOrDefault() == value.GetValueOrDefault() & base.Einzelpreis.HasValue == value.HasValue)
					return;

				base.Einzelpreis = value;
			}
		}

		public void SetEinzelpreis(decimal? value)
		{
			this.Einzelpreis = value;

			if (false == this.Initializing)
				this.CalcGesamtBetrag();
		}

		private void CalcGesamtBetrag()
		{
			switch (this.Artikel?.Art)
			{
				// These kinds keep whatever Gesamtbetrag they already have and skip the invoice
				// Recalc.
				case ArtikelArt.Auslagenpauschale:
				case ArtikelArt.Text:
				case ArtikelArt.Rabatt:
				case ArtikelArt.Tabelle:
					return;
				case ArtikelArt.Einheit:
				case ArtikelArt.Zeit:
				case ArtikelArt.Vorschuss:
				case ArtikelArt.Pauschale:
					// Total is price times quantity rounded to cents. For example, 0.333 × 3 =
					// 0.999 becomes 1.00, and a missing price or quantity clears the total.
					this.Gesamtbetrag = this.Einzelpreis != null && this.Menge != null 
						? new decimal?(Math.Round(this.Einzelpreis.GetValueOrDefault() * this.Menge.GetValueOrDefault(), 2, MidpointRounding.AwayFromZero))
						: new decimal?();
					break;
				case ArtikelArt.Wert:
					// The fee date is the period's first day. Failing that it is DatumVon when set
					// above MinValue, then the invoice date, then today.
					DateTime dateTime = this.VZR.FirstDay;
					if (dateTime == DateTime.MinValue)
						dateTime = this.DatumVon.HasValue && this.DatumVon.Value > DateTime.MinValue.Date 
							? this.DatumVon.Value 
							: (this.Rechnung?.Datum) ?? DateTime.Today;
					short nm = Math.Max((short) 1, this.AnzahlMonate.GetValueOrDefault());
					// The fee is taken from the article's table for that date, using Einzelpreis
					// as the object value and Zehntel as the rate, then multiplied by the months.
					// With nm = 3 that is three times the single fee.
					if (this.Einzelpreis.HasValue && false == this.Zehntel.IsEmpty)
						this.Gesamtbetrag = new decimal?((decimal) nm * this.Artikel.StBVVTabelle.CalcGebuehr(dateTime, this.Einzelpreis.Value, this.Zehntel));
					else
						this.Gesamtbetrag = new decimal?();
					break;
				default:
					return;
			}

			// Only reached for kinds whose total was just derived, so the invoice totals follow
			// the change.
			this.Rechnung?.Recalc();
		}

		public override short? SatzNenner
		{
			// Only Wert articles expose a denominator; for every other kind this reads null.
			get => this.Artikel?.Art == ArtikelArt.Wert ? base.SatzNenner : (short?)null;
			set
			{
				// Outside initialization, a Wert article accepts only 10 or 20; null is rejected
				// as well.
				if (this.Artikel?.Art == ArtikelArt.Wert && false == this.Initializing && (!value.HasValue || (value.GetValueOrDefault() != (short) 10 && value.GetValueOrDefault() != (short)20)))
					throw new ArgumentException("Der Satz-Nenner darf nur 10 oder 20 sein.");

				if (base.SatzNenner.GetValueOrDefault() == value.GetValueOrDefault() && base.SatzNenner.HasValue == value.HasValue)
					return;

				base.SatzNenner = value;

				if (false == this.Initializing)
					this.CalcGesamtBetrag();
			}
		}

		[CLSCompliant(false)]
		public Zehntel Zehntel
		{
			// Pairs Menge as numerator with SatzNenner as denominator, so Menge 7.5 with
			// SatzNenner 10 gives 7.5/10. Empty unless both are set on a Wert position.
			get => (this.CanHaveMenge == false || this.Artikel.Art != ArtikelArt.Wert || !this.Menge.HasValue || !this.SatzNenner.HasValue) ? Zehntel.Empty : new Zehntel(this.Menge.Value, (ushort)this.SatzNenner.Value);
			set
			{
				// Assignments are ignored unless the position can carry a quantity and its article
				// is of kind Wert.
				if (this.CanHaveMenge != false) 
					if (this.Artikel != null && this.Artikel.Art == ArtikelArt.Wert) 
						if (value.IsEmpty)
							this.Menge = null;
						else
						{
							// The denominator is set before the numerator, so the recalculation
							// triggered by Menge already sees the new denominator.
							this.SatzNenner = (short) value.Nenner;
							this.Menge = value.Zaehler;
						}
			}
		}

		public bool CanHaveBetrag
		{
			get
			{
				switch (this.Art)
				{
					case RgPosArt.Artikel: case RgPosArt.Auslagen: 
					case RgPosArt.Zwischensumme: case RgPosArt.ZwischensummeKummuliert:
					case RgPosArt.Rabatt: 
						return true;
					case RgPosArt.None: 
					case RgPosArt.Text: 
						return false;
					default: 
						// Unknown kinds throw instead of defaulting, so new RgPosArt values must
						// be added here.
						throw new NotImplementedException($"Positionsart {this.Art} nicht implementiert.");
				}
			}
		}

		public bool IsSumme
		{
			get
			{
				switch (this.Art)
				{
					case RgPosArt.Zwischensumme:
					case RgPosArt.ZwischensummeKummuliert:
						return true;
					case RgPosArt.None:
					case RgPosArt.Artikel:
					case RgPosArt.Auslagen:
					case RgPosArt.Text:
					case RgPosArt.Rabatt:
						return false;
					default:
						// As in CanHaveBetrag, an unlisted kind throws.
						throw new NotImplementedException($"Positionsart {this.Art} nicht implementiert.");
				}
			}
		}
		#endregion

		#region Methods
		public void InitFromArtikel(OrgaArtikel artikel)
		{
			// The article is set first so that the later setters use its decimal places and kind.
			this.Artikel = artikel;
			if (artikel == null)
				return;

			this.Bezeichnung = artikel.Bezeichnung;
			// Looks up the tax rate valid on the invoice date, or today without an invoice, with
			// plan id 0.
			this.Steuersatz = artikel.ResolvedSteuerschluessel?.FindDatenWithPlanId(Rechnung?.Datum ?? DateTime.Today, 0L)?.Steuersatz;
			
			switch (artikel.Art)
			{
				case ArtikelArt.Einheit:
				case ArtikelArt.Zeit:
					// Copied through the Einzelpreis setter, so it is rounded to the article's
					// price places.
					if (artikel.Einzelpreis != null)
						this.Einzelpreis = new decimal?(artikel.Einzelpreis.Value);
					break;
				case ArtikelArt.Wert:
					if (artikel.SatzNenner.HasValue)
						this.SatzNenner = artikel.SatzNenner;
					// The default rate MidSatz is applied only when the article also supplies a
					// denominator.
					if (artikel.MidSatz != null && artikel.SatzNenner.HasValue)
						this.Zehntel = new Zehntel((decimal) artikel.MidSatz, (ushort)this.SatzNenner.Value);
					break;
			}

			// The resolved cost carrier's number takes precedence; otherwise the resolved number
			// is used directly. SolmeRex below follows the same rule.
			Rechnungswesen.Kostenstelle ktr = artikel.ResolvedKTr;

			if (ktr == null)
				this.KTrNr = artikel.ResolvedKTrNr;
			else
				this.KTrNr = (long?) ktr.Nummer;

			Rechnungswesen.Kostenstelle solmerex = artikel.ResolvedSolmeRex;

			if (solmerex == null)
				this.SolmeRexNr = artikel.ResolvedSolmeRexNr;
			else
				this.SolmeRexNr = (long?) solmerex.Nummer;
		}

		public override string Error
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				// Checks four columns and puts each non-empty message on its own line; the result
				// is an empty string when all pass.
				foreach (string columnName in new[] { nameof(Art), nameof(Artikel), nameof(Einzelpreis), nameof(Zehntel) })
				{
					string columnError = this.GetColumnError(columnName);
					if (!string.IsNullOrEmpty(columnError))
						stringBuilder.AppendLine(columnError);
				}
				
				return stringBuilder.ToString();
			}
		}
		#endregion

		#region ErrorChecking
		protected override string GetColumnError(string columnName)
		{
			switch (columnName)
			{
				case nameof(Art):
					switch (this.Art)
					{
						case RgPosArt.None:
							return "Der Positionstyp muss angegeben werden.";
						case RgPosArt.Artikel:
						case RgPosArt.Auslagen:
						case RgPosArt.Text:
						case RgPosArt.Zwischensumme:
						case RgPosArt.ZwischensummeKummuliert:
						case RgPosArt.Rabatt:
							break;
						default:
							return $"Unbekannter Positionstyp {this.Art}.";
					}
					break;
				case nameof(ArtikelId):
				case nameof(Artikel):
					if ((this.Art == RgPosArt.Artikel || this.Art == RgPosArt.Auslagen) && null == this.Artikel)
						return "Artikel/Gebühr muss angegeben werden.";
					break;
				case nameof(Einzelpreis):
					if (this.Artikel?.Art != ArtikelArt.Wert)
						break;
					if (this.Einzelpreis == null)
						return "Der Gegenstandswert muss angegeben werden.";
					if (this.Einzelpreis.Value < 0m) 
						return "Der Gegenstandswert kann nicht negativ sein.";
					// A minimum object value is enforced only when MinGGW is positive.
					if (this.Artikel.MinGGW > 0m && this.Einzelpreis.Value < this.Artikel.MinGGW)
						return $"Für die Gebühr {this.Artikel.Nummer} beträgt der Mindestgegenstandswert {this.Artikel.MinGGW:N0}.";
					break;
				case nameof(Zehntel):
					if (this.Artikel?.Art != ArtikelArt.Wert)
						break;
					Zehntel zehntel = this.Zehntel;
					if (zehntel.IsEmpty)
						return "Der Satz muss angegeben werden.";
						
					// SatzNenner has a value here, because a non-empty Zehntel requires it. A
					// MinSatz or MaxSatz of zero yields value 0 and so disables that bound.
					Zehntel zehntel2 = new Zehntel(this.Artikel.MinSatz.GetValueOrDefault(), (ushort) this.SatzNenner.Value);
					if (zehntel2.Value > 0m && zehntel.Value < zehntel2.Value)
						return $"Für die Gebühr {this.Artikel.Nummer} beträgt der Mindestsatz {zehntel2}.";
					zehntel2 = new Zehntel(this.Artikel.MaxSatz.GetValueOrDefault(), (ushort) this.SatzNenner.Value);
					if (zehntel2.Value > 0m && zehntel.Value > zehntel2.Value)
						return $"Für die Gebühr {this.Artikel.Nummer} beträgt der Höchstsatz {zehntel2}.";
					break;
			}

			// Columns that pass, or are not handled here, go on to the base checks.
			return base.GetColumnError(columnName);
		}

		string IRechnungsposition.Auftragscode => this.Auftrag?.Auftrag?.Standardauftrag?.Bezeichnung;

		/// <summary>
		/// The explicit interface members below turn nullable fields into their defaults, so a
		/// missing total reads as 0.
		/// </summary>
		decimal IRechnungsposition.Betrag => this.Gesamtbetrag.GetValueOrDefault();

		int IRechnungsposition.StSNr => (int)(this.Steuerschluessel?.Nummer ?? 0L);

		long IRechnungsposition.FibuErfIdErloes
		{
			get => this.BuchungErloesId;
			set => this.BuchungErloesId = value;
		}

		long IRechnungsposition.FibuErfIdSteuer
		{
			get => this.BuchungSteuerId;
			set => this.BuchungSteuerId = value;
		}

		IArtikel IRechnungsposition.Artikel => this.Artikel;

		/// <summary>
		/// Unlike the public VZR, this reads only the order's period and never falls back to the
		/// stored VZRData.
		/// </summary>
		IVeranlagungszeitraum IRechnungsposition.VZR => Veranlagungszeitraum.FromInt32(this.Auftrag?.VZRData ?? 0);

		long IRechnungsposition.ErlKtoNr
		{
			get => this.ErlKtoNr.GetValueOrDefault();
			set => this.ErlKtoNr = new long?(value);
		}

		long IRechnungsposition.SolmeRexNr
		{
			get => this.SolmeRexNr.GetValueOrDefault();
			set => this.SolmeRexNr = new long?(value);
		}

		long IRechnungsposition.KTrNr
		{
			get => this.KTrNr.GetValueOrDefault();
			set => this.KTrNr = new long?(value);
		}

		IRechnung IRechnungsposition.Rechnung => this.Rechnung;

		short IRechnungsposition.AnzahlMonate => this.AnzahlMonate.GetValueOrDefault();

		decimal IRechnungsposition.Steuersatz => this.Steuersatz.GetValueOrDefault();

		#endregion
	}
}
