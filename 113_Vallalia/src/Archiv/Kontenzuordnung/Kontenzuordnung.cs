/*
 * Holds a serializable group of accounts and works out one amount from them: it sums each
 * account's value, scales the sum by a percentage share, rounds it, and can clamp it at zero. Most
 * setting changes, and change events from the account list, are passed on through
 * KontenzuordnungChanged. The account list is created on first access to KontenListe, and that is
 * also when its change event is hooked up. Clone copies every setting and clones each account.
 * Equality and the hash code look only at a subset of the settings.
 */
using System;

using Vallalia.Utils;

namespace Vallalia.Archiv.Kontenzuordnung
{
	[Serializable]
	public sealed class Kontenzuordnung: ICloneable, IEquatable<Kontenzuordnung>
	{
		/// <summary>
		/// Event
		/// </summary>
		[field: NonSerialized]
		public event KontenzuordnungChangedEventHandler KontenzuordnungChanged;

		/// <summary>
		/// The defaults are Normal rounding, two decimal places, Soll saldo, a 100 percent share
		/// (factor 1), no restriction and not unique; verwendung and ignoreEbWert stay at 0 and
		/// false.
		/// </summary>
		public Kontenzuordnung ()
		{
			this.runden = RundenArtEnum.Normal;
			this.nachkomma = 2;
			this.saldo = KontenzuordnungSaldoEnum.SollSaldo;
			this.anteil = 100;
			this.restrict = KontenzuordnungRestrictionEnum.Keine;
			this.einzigartig = KontenzuordnungUniqueEnum.Nein;
		}

		/// <summary>
		/// Liste der Kontonummern
		/// </summary>
        public KontenzuordnungKonten  KontenListe
		{
			get
			{
				// The list is created lazily, and the subscription happens only here, once per
				// list. List changes then reach this object's subscribers with the list's own
				// sender.
				if(this.ktnList == null)
				{
                    this.ktnList = new KontenzuordnungKonten();
					this.ktnList.KontoChanged += new KontenzuordnungChangedEventHandler(ktnList_Changed);
				}
				return this.ktnList;
			}
		}

		/// <summary>
		/// Rundung
		/// </summary>
		private RundenArtEnum runden;

		/// <summary>
		/// Nachkommastellen
		/// </summary>
		private short nachkomma;
        
		/// <summary>
		/// Saldo (SH)
		/// </summary>
		private KontenzuordnungSaldoEnum saldo;

		/// <summary>
		/// Prozentual ermittelter Anteil
		/// </summary>
		private decimal anteil;

		/// <summary>
		/// Einschränkung auf Soll/Haben/Soll-Saldo/Haben-Saldo
		/// </summary>
		private KontenzuordnungRestrictionEnum restrict;
        
		/// <summary>
		/// Mit diesem Konto ist die Zuordnung eindeutig (z.B. LFM)
		/// </summary>
		private KontenzuordnungUniqueEnum einzigartig;

		/// <summary>
		/// Verwendung
		/// </summary>
		private short verwendung;

		private bool ignoreEbWert;

        private KontenzuordnungKonten ktnList;

		/// <summary>
		/// Rundung
		/// </summary>
		public short Precision
		{
			get
			{
				return this.nachkomma;
			}
			set
			{
				// The event fires only when the value really differs; Runden, Negativ, Verwendung
				// and IgnoreEbWert follow the same pattern.
				bool changed = this.nachkomma != value;
				this.nachkomma = value;
				if(changed)
				{
					OnKontenzuordnungChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Rundung
		/// </summary>
		public RundenArtEnum Runden
		{
			get
			{
				return this.runden;
			}
			set
			{
				bool changed = this.runden != value;
				this.runden = value;
				if(changed)
				{
					OnKontenzuordnungChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Saldo auf Sollseite
		/// </summary>
		public KontenzuordnungSaldoEnum Negativ
		{
			get
			{
				return this.saldo;
			}
			set
			{
				bool changed = this.saldo != value;
				this.saldo = value;
				if(changed)
				{
					OnKontenzuordnungChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Prozentuale Festlegung des Anteils an dem gezogenen Kontenbestand
		/// Ergibt Multiplikation des Saldos mit diesem Faktor
		/// </summary>
		public decimal Anteil
		{
			get
			{
				return this.anteil;
			}
			set
			{
				// A share of zero is stored as 100. Setting 0 therefore makes GetValue return the
				// unscaled sum.
				decimal val = (value == 0) ? 100 : value;
				bool changed  = this.anteil != val;
				this.anteil = val; 
				if(changed)
				{
					OnKontenzuordnungChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Beschränkung auf Soll-/Habenmittel
		/// </summary>
		public KontenzuordnungRestrictionEnum Beschraenkung
		{
			get
			{
				return this.restrict;
			}
			set
			{
				// Unlike most other setters, this one and Einzigartig raise no change event.
				this.restrict = value;
			}
		}

		/// <summary>
		/// wenn true sind die Beträge nur eindeutig den entsprechenden Planlinien zuzuordnen
		/// </summary>
		public KontenzuordnungUniqueEnum Einzigartig
		{
			get
			{
				return this.einzigartig;
			}
			set
			{
				this.einzigartig = value;
			}
		}

		public short Verwendung
		{
			get
			{
				return this.verwendung;
			}
			set
			{
				bool changed = this.verwendung != value;
				this.verwendung = value;
				if(changed)
				{
					OnKontenzuordnungChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Eröffnungswerte der Konten nicht mitrechnen
		/// </summary>
		public bool IgnoreEbWert
		{
			get
			{
				return this.ignoreEbWert;
			}
			set
			{
				if (this.ignoreEbWert == value) return;
				this.ignoreEbWert = value;
				OnKontenzuordnungChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Legt fest ob dieses Konto neu berechnet wurde oder nicht
		/// </summary>
		public bool Recalc
		{
			get
			{
				// Returns true as soon as any account is flagged; an empty list yields false, and
				// reading this also creates the list.
				foreach (KontenzuordnungKonto ktn in this.KontenListe)
				{
					if(ktn.Recalc)
					{
						return true;
					}
				}
				return false;
			}
			set
			{
				// The value is pushed to every account; with an empty list nothing is stored, so
				// the getter stays false.
				foreach (KontenzuordnungKonto ktn in this.KontenListe)
				{
					ktn.Recalc = value;
				}
			}
		}

		/// <summary>
		/// Liefert Betrag der Einzelzuordnung zurück
		/// </summary>
		public decimal GetValue()
		{
			// Each account supplies its value for the chosen saldo side and the EB flag. The sum
			// is scaled, rounded to Precision places by Runden.Runde, and then optionally clamped.
			decimal aggregatedCurrentValue = default(decimal);
			foreach (KontenzuordnungKonto ktn in this.KontenListe)
			{
				aggregatedCurrentValue += ktn.GetValue(this.saldo, this.IgnoreEbWert); 
			}
			if(this.anteil != 100)
			{
				// This is decimal division, so a share of 50 gives a factor of 0.5. For example, a
				// sum of 100.555 becomes 50.2775 before rounding.
				aggregatedCurrentValue *= anteil/100;
			}

			aggregatedCurrentValue = Vallalia.Utils.Runden.Runde(aggregatedCurrentValue, this.Runden, this.Precision);
			
			// When verwendung is 1, negative results become 0 after rounding, so -12.5 returns 0.
			if(this.verwendung == 1)
			{
				aggregatedCurrentValue = Math.Max(aggregatedCurrentValue, 0);
			}

			return aggregatedCurrentValue;
		}

		private void OnKontenzuordnungChanged(EventArgs e)
		{
			this.OnKontenzuordnungChanged(this, e);		
		}

		private void OnKontenzuordnungChanged(object sender, EventArgs e)
		{
			// Without subscribers nothing is called. The sender is either this object or the
			// account list that raised the change.
			if(this.KontenzuordnungChanged != null)
			{
				this.KontenzuordnungChanged(sender, e);
			}
		}

		private void ktnList_Changed(object sender, EventArgs e)
		{
			this.OnKontenzuordnungChanged(sender, e);
		}

		#region ICloneable Members

		public Object Clone()
		{
			// The new instance has no subscribers yet, so adding the cloned accounts through
			// KontenListe notifies no one.
			Kontenzuordnung res = new Kontenzuordnung();
			res.anteil = this.anteil;
			res.nachkomma = this.nachkomma ;
			res.runden = this.runden;
			res.saldo = this.saldo;
			res.restrict = this.restrict;
			res.einzigartig = this.einzigartig;
			res.verwendung = this.verwendung;
			res.ignoreEbWert = this.ignoreEbWert;
			foreach (KontenzuordnungKonto ktn in this.KontenListe)
			{
				res.KontenListe.Add(ktn.Clone() as KontenzuordnungKonto);
			}
			return res;
		}

		#endregion

		#region IEquatable<Kontenzuordnung> Members

		public bool Equals(Kontenzuordnung other)
		{
			if (other == null)
			{
				return false;
			}
			// Reading KontenListe creates an empty list on either side if it is missing.
			// Beschraenkung, Einzigartig, Verwendung and IgnoreEbWert are not compared.
			if (!this.KontenListe.Equals(other.KontenListe))
			{
				return false;
			}
			if (this.anteil != other.anteil)
			{
				return false;
			}
			if (this.nachkomma != other.nachkomma)
			{
				return false;
			}
			if (this.runden != other.runden)
			{
				return false;
			}
			if (this.saldo != other.saldo)
			{
				return false;
			}
			return true;
		}

		public override bool Equals(Object obj)
		{
			return Equals(obj as Kontenzuordnung);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// The hash leaves out the account list and the fields that Equals ignores, so
				// equal objects still get equal hashes. Unchecked lets the multiply-by-31 steps
				// wrap around on overflow.
				int hash = this.anteil.GetHashCode();
				hash = hash * 31 + this.nachkomma.GetHashCode();
				hash = hash * 31 + this.runden.GetHashCode();
				hash = hash * 31 + this.saldo.GetHashCode();
				return hash;
			}
		}

		#endregion
	}
}
