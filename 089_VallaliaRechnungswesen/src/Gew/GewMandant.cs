namespace Vallalia.Rechnungswesen.Gew
{
	using DrariRia;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;

	/// <summary>
	/// Encapsulates a list of all gewinnverteilung to the companies partners.
	/// </summary>
	[Serializable()]
	public sealed class GewMandant
	{
		private readonly Mandant mandant;
		private readonly Wirtschaftsjahr wirtschaftsjahr;
		private readonly DateTime stichtag;
		private readonly BuchungBilanzTypen typ;
		private readonly GewVerteilung summe;
		private decimal bilanzergebnis;
		private decimal bilanzverteilung;
		private readonly SortedDictionary<int, GewVerteilung> gesellschafterDict;
		private readonly List<GewVerteilung> gesellschafterList;
		private readonly ReadOnlyCollection<GewVerteilung> gesellschafterListAsReadOnly;

		//**********************************************

		private GewMandant()
		{
			// Keyed by Gesellschafter.Nummer so a second partner with an already used Nummer can
			// be rejected; the sorted order is not used for the list shown to callers.
			this.gesellschafterDict = new SortedDictionary<int, GewVerteilung>();
			// Insertion order of partners; Gesellschafter, RecalcSumme and
			// GetLastGewVerteilungMitRestwert all work on this list, never on the dictionary.
			this.gesellschafterList = new List<GewVerteilung>();
			this.gesellschafterListAsReadOnly = this.gesellschafterList.AsReadOnly();
			// The sum row is a GewVerteilung of its own, owned by this instance, and is never part
			// of the partner list.
			this.summe = new GewVerteilung( this);
			//
			// wir initialisieren erst mal alles mögliche per UserEdit auf modified, damit wir mehr Spielraum bei der Analyse von 
			// Gewinnverteilungen haben UserEdit sollte aber im folgenden nicht statisch umgesetzt werden
			//
			foreach (GewinnverteilungFelder ff in Enum.GetValues( typeof( GewinnverteilungFelder)))
			{
				// None is the empty flag value, so OR-ing it in would change nothing; every
				// other field is marked as user-edited on the sum row.
				if (ff == GewinnverteilungFelder.None)
					continue;
				this.Summe.UserEdit |= ff;
			}
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="GewMandant"/> class.
		/// </summary>
		/// <param name="mandant">The Mandant.</param>
		/// <param name="wirtschaftsjahr">The wirtschaftsjahr (must be in range of stichtag).</param>
		/// <param name="stichtag">The stichtag.</param>
		/// <param name="typ">The typ.</param>
		[EditorBrowsable( EditorBrowsableState.Never)]
		public GewMandant( Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag, BuchungBilanzTypen typ)
			: this()
		{
			if (mandant == null)
				throw new ArgumentNullException( "mandant");
			if (wirtschaftsjahr == null)
				throw new ArgumentNullException( "wirtschaftsjahr");
			// Both bounds are inclusive: a Stichtag on the first or last day of the
			// Wirtschaftsjahr is accepted.
			if (stichtag < wirtschaftsjahr.Beginndatum || stichtag > wirtschaftsjahr.Endedatum)
				throw new ArgumentException( "Der Stichtag liegt außerhalb des Wirtschaftsjahres.", "stichtag");
			if (typ == BuchungBilanzTypen.Undefiniert)
				throw new ArgumentException( "Keinen Typen angegeben.", "typ");
			this.mandant = mandant;
			this.wirtschaftsjahr = wirtschaftsjahr;
			this.stichtag = stichtag;
			this.typ = typ;
		}


		//**********************************************


		/// <summary>
		/// Gets the mandant the Gewinnverteilung belongs to.
		/// </summary>
		/// <value>The mandant.</value>
		public Mandant Mandant { get { return this.mandant; } }
		/// <summary>
		/// Gets the wirtschaftsjahr the Gewinnverteilung belongs to.
		/// </summary>
		/// <value>The wirtschaftsjahr.</value>
		public Wirtschaftsjahr Wirtschaftsjahr { get { return this.wirtschaftsjahr; } }
		/// <summary>
		/// Gets the stichtag the Gewinnverteilung belongs to.
		/// </summary>
		/// <value>The stichtag.</value>
		public DateTime Stichtag { get { return this.stichtag; } }
		/// <summary>
		/// Gets the typ the Gewinnverteilung belongs to.
		/// </summary>
		/// <value>The typ.</value>
		public BuchungBilanzTypen Typ { get { return this.typ; } }

		/// <summary>
		/// Gets a list of all Gewinnverteilungen.
		/// </summary>
		/// <value>The Gewinnverteilung.</value>
		public ReadOnlyCollection<GewVerteilung> Gesellschafter { get { return this.gesellschafterListAsReadOnly; } }

		/// <summary>
		/// Gets or sets the bilanzergebnis of the Mandant.
		/// </summary>
		/// <value>The bilanzergabnis of the Mandant.</value>
		public decimal Bilanzergebnis
		{
			get { return this.bilanzergebnis; }
			set
			{
				this.bilanzergebnis = value;
				// The result is pushed to the sum row and every partner because each GewVerteilung
				// computes its remaining share from its own copy.
				this.summe.Bilanzergebnis = value;
				foreach (GewVerteilung gsf in this.Gesellschafter)
					gsf.Bilanzergebnis = value;
			}
		}

		/// <summary>
		/// Gets the Entnahme anteil of the Mandant.
		/// </summary>
		/// <value>The bilanzergabnis of the Mandant.</value>
		public decimal Bilanzverteilung
		{
			get { return bilanzverteilung; }
			private set
			{
				this.bilanzverteilung = value;
				// Only RecalcSumme sets this value; it is then copied to the sum row and all
				// partners, like Bilanzergebnis.
				this.summe.Bilanzverteilung = value;
				foreach (GewVerteilung gsf in this.Gesellschafter)
					gsf.Bilanzverteilung = value;
			}
		}

		/// <summary>
		/// Gets a Summe from all Gewinnverteilungen.
		/// </summary>
		/// <value>The Summe from all Gewinnverteilungen.</value>
		public GewVerteilung Summe { get { return this.summe; } }

		//**********************************************

		/// <summary>
		/// Fügt einen Gesellschafter ein.
		/// </summary>
		/// <param name="gesellschafter">Der Gesellschafter.</param>
		[EditorBrowsable( EditorBrowsableState.Never)]
		public GewVerteilung AddGesellschafter( Gesellschafter gesellschafter)
		{
			if (gesellschafter == null)
				throw new ArgumentNullException( "gesellschafter");
			GewVerteilung gew = new GewVerteilung( this);
			// A duplicate Nummer yields null here instead of an exception, so callers must check
			// the result.
			if (!AddGesellschafter( gew, gesellschafter))
				return null;
			return gew;
		}

		/// <summary>
		/// Fügt einen Gesellschafter mit seiner Gewinnverteilung ein.
		/// </summary>
		/// <param name="gew">Das neue gew.</param>
		/// <param name="gesellschafter">Der Gesellschafter.</param>
		[EditorBrowsable( EditorBrowsableState.Never)]
		public bool AddGesellschafter( GewVerteilung gew, Gesellschafter gesellschafter)
		{
			if (gew == null)
				throw new ArgumentNullException( "gew");
			if (gesellschafter == null)
				throw new ArgumentNullException( "gesellschafter");
			// A GewVerteilung with Id 0 counts as new and may be bound to any partner; one with an
			// Id must already belong to this partner.
			if (gew.Id != 0 && gew.GesellschafterId != gesellschafter.Id)
				throw new ArgumentException( "Der angegebene Gesellschafter passt nicht zur angegebenen Gewinnverteilung");
			//
			// wir nehmen nur erste Nummer, auch / gerade wenn es mehrere mit gleicher Nummer gibt
			// wenn da auch doppelte auftreten, muss man sie in getrennten Berechnungsläufen behandeln
			//
			if (this.gesellschafterDict.ContainsKey( gesellschafter.Nummer))
				return false;
			// BeginInit/EndInit wrap the setup so the assignments below are applied as one
			// initialisation.
			gew.BeginInit();
			gew.Gesellschafter = gesellschafter;
			gew.Wirtschaftsjahr = this.Wirtschaftsjahr;
			gew.BuchungBilanzTyp = this.Typ;
			// Kept before SetQuote so a Quote the user already set can be restored after the
			// percentage from the capital record is applied.
			decimal saveQuote = gew.Quote;
			StichtagZuordnung<GesellschafterKapital> gsfskap = gew.Gesellschafter.FindKapital( this.Stichtag);
			// No capital record at the Stichtag leaves the Quote unchanged.
			if (gsfskap != null)
				gew.SetQuote( gsfskap.Eigenschaft.GewinnverteilungProzent);
			//
			// altes saveQuote wird wiederhergestellt, wenn User vorher schon gesetzt hatte
			//
			if ((gew.UserEdit & GewinnverteilungFelder.Quote) != GewinnverteilungFelder.None)
				gew.Quote = saveQuote;
			gew.EndInit();
			// Set only after EndInit, so the values set during initialisation above are not
			// recorded as user edits.
			gew.ChangeUserEdit = true;
			// Subscribed only after setup, so the initial values do not each start a recalculation
			// of the sum.
			gew.PropertyChanged += this.gewinnverteilung_PropertyChanged;
			//
			// wir nehmen nur die erste Nummer, aber vorher Liste, da dann jeder zugeordnet wird und eben nur die erste Nummer ihre Wirkung zeigt, die andern interessieren erstmal nicht
			//
			this.gesellschafterDict.Add( gesellschafter.Nummer, gew);
			this.gesellschafterList.Add( gew);
			return true;
		}

		/// <summary>
		/// recalks the summe der gewinnverteilungen
		/// </summary>
		public void RecalcSumme()
		{
			// All fields are reset first because the loop below only adds; without this each call
			// would add onto the previous totals.
			this.summe.Taetigkeitsverguetung = 0;
			this.summe.Tantieme = 0;
			this.summe.Darlehensverzinsung = 0;
			this.summe.Gebrauchsueberlassung = 0;
			this.summe.SonstigeVerguetung = 0;
			this.summe.Quote = 0;
			this.summe.AnteileAnRuecklVeraend = 0;
			this.summe.AnteilAmRestlJahresBilanzErg = 0;
			foreach (GewVerteilung gew in this.Gesellschafter)
			{
				this.summe.Taetigkeitsverguetung += gew.Taetigkeitsverguetung;
				this.summe.Tantieme += gew.Tantieme;
				this.summe.Darlehensverzinsung += gew.Darlehensverzinsung;
				this.summe.Gebrauchsueberlassung += gew.Gebrauchsueberlassung;
				this.summe.SonstigeVerguetung += gew.SonstigeVerguetung;
				// Quotes are added as stored; nothing checks that they reach a full share in
				// total.
				this.summe.Quote += gew.Quote;
				this.summe.AnteileAnRuecklVeraend += gew.AnteileAnRuecklVeraend;
				this.summe.AnteilAmRestlJahresBilanzErg += gew.AnteilAmRestlJahresBilanzErg;
			}
			// Only the five fee fields are taken in advance from the result; Quote and the two
			// share fields are left out. Example: fees 10,000 and interest 2,000 give a
			// Bilanzverteilung of 12,000.
			this.Bilanzverteilung = this.summe.Taetigkeitsverguetung + this.summe.Tantieme + this.summe.Darlehensverzinsung +
				this.summe.Gebrauchsueberlassung + this.summe.SonstigeVerguetung;
		}

		/// <summary>
		/// sucht die letzten Summen, bei der noch etwas zu verteilen ist (immer so verteilen als letztes)
		/// </summary>
		public GewVerteilung GetLastGewVerteilungMitRestwert()
		{
			// Returns null for no partners, so callers must handle a missing result.
			if (this.Gesellschafter == null || this.Gesellschafter.Count == 0)
				return null;
			// Runs backwards so the last partner added with an open remainder is found, who takes
			// the rounding remainder last.
			for (int ix = this.Gesellschafter.Count - 1; ix >= 0; ix--)
			{
				GewVerteilung gewX = this.Gesellschafter[ix];
				// Open remainder = (result − distributed) × Quote − shares already assigned.
				// Example: (100,000 − 20,000) × 0.25 = 20,000; with 15,000 and 5,000 already
				// assigned the remainder is 0 and the partner is skipped.
				if (((gewX.Bilanzergebnis - gewX.Bilanzverteilung) * gewX.Quote) - gewX.AnteileAnRuecklVeraend - gewX.AnteilAmRestlJahresBilanzErg != 0m)
					return gewX;
			}
			return null;
		}

		/// <summary>
		/// Any property change on any partner rebuilds the whole sum, keeping Summe and
		/// Bilanzverteilung in step after each edit.
		/// </summary>
		private void gewinnverteilung_PropertyChanged( object sender, PropertyChangedEventArgs e)
		{
			this.RecalcSumme();
		}
	}
}
