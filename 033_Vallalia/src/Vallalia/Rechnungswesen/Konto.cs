using System;
using System.ComponentModel;

using Vallalia.Utilities;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.AuthLib;
using Vallalia.Data;

using DrariRia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Klasse zur Abbildung von Konten
	/// </summary>
	[System.Serializable]
	public abstract class Konto : BaseObject, ISearchResult
	{
		/// <summary>
		/// Kontenname unter dem das Konto in Rechnungswesen geführt wird.
		/// Dieser Name wird z.B. auf Rechnungen und auf Buchunslisten ausgegeben.
		/// </summary>
		public string BezeichnungFibu
		{
			get
			{
				// Only Sachkonto and Personenkonto carry CurrentDaten, so every other subclass,
				// and either of these without current data, yields an empty string rather than
				// null.
				var sachkonto = this as Sachkonto;
				if (sachkonto != null)
					if (sachkonto.CurrentDaten != null)
						return sachkonto.CurrentDaten.BezeichnungFibu;

				var personenkonto = this as Personenkonto;
				if (personenkonto != null)
					if (personenkonto.CurrentDaten != null)
						return personenkonto.CurrentDaten.BezeichnungFibu;

				// Callers such as ISearchResult.Name rely on never receiving null from this
				// property.
				return String.Empty;
			}
		}

		/// <summary>
		/// Kontenname für das Jahresabschlussbuch unter dem das Konto in Rechnungswesen geführt wird.
		/// </summary>
		public string BezeichnungJAB
		{
			get
			{
				// Same dispatch as BezeichnungFibu, but reads the annual-statement name; the
				// empty-string fallback applies in the same cases.
				var sachkonto = this as Sachkonto;
				if (sachkonto != null)
					if (sachkonto.CurrentDaten != null)
						return sachkonto.CurrentDaten.BezeichnungJAB;

				var personenkonto = this as Personenkonto;
				if (personenkonto != null)
					if (personenkonto.CurrentDaten != null)
						return personenkonto.CurrentDaten.BezeichnungJAB;
				return String.Empty;
			}
		}

		/// <summary>
		/// Kontenname unter dem das Konto in Rechnungswesen geführt im Fremdwährungskreis geführt wird.
		/// </summary>
		public string BezeichnungFremd
		{
			get
			{
				// Same dispatch as BezeichnungFibu for the foreign-currency name; falls back to an
				// empty string when no current data exists.
				var sachkonto = this as Sachkonto;
				if (sachkonto != null)
					if (sachkonto.CurrentDaten != null)
						return sachkonto.CurrentDaten.BezeichnungFremd;

				var personenkonto = this as Personenkonto;
				if (personenkonto != null)
					if (personenkonto.CurrentDaten != null)
						return personenkonto.CurrentDaten.BezeichnungFremd;

				return String.Empty;
			}
		}
		/// <summary>
		/// Kontenname für das Jahresabschlussbuch im Fremdwährungskreis
		/// </summary>
		public string BezeichnungFremdJAB
		{
			get
			{
				// Same dispatch for the foreign-currency annual-statement name, with the same
				// empty-string fallback.
				var sachkonto = this as Sachkonto;
				if (sachkonto != null)
					if (sachkonto.CurrentDaten != null)
						return sachkonto.CurrentDaten.BezeichnungFremdJAB;

				var personenkonto = this as Personenkonto;
				if (personenkonto != null)
					if (personenkonto.CurrentDaten != null)
						return personenkonto.CurrentDaten.BezeichnungFremdJAB;
				return String.Empty;
			}
		}

		#region ISearchResult Members

		long ISearchResult.Id
		{
			get { return Id; }
		}
		string ISearchResult.Number
		{
			get { return Nummer; }
		}
		string ISearchResult.Name
		{
			// Search results show the bookkeeping name, so an account without current data appears
			// with an empty name.
			get { return BezeichnungFibu; }
		}

		#endregion

		/// <summary>
		/// Non-Sachkonten liefern Nummer
		/// </summary>
		/// <returns>Kontonnummer aufgrund der angegebenen Methode bzw. die Personenkontonummer</returns>
		public string GetKontonummer()
		{
			// Personenkonten always use their own number; chart-of-accounts mapping only concerns
			// Sachkonten.
			if (this is Personenkonto)
				return this.Nummer;

			Sachkonto konto = this as Sachkonto;
			// Any Konto that is neither a Personenkonto nor a Sachkonto has no number here and
			// returns null, not an empty string.
			if (konto == null)
				return null;

			// Without a Kontenzuordnung there is nothing to map, so the raw number is the answer.
			if (konto.Kontenzuordnung == null)
				return konto.Nummer;

			// Zuordnung bekannte Kontonummer zurückgeben
			string kontonummer = konto.GetKontonummerById(konto.DefaultKontenplanId);
			// A mapping exists but yields no number for the default chart, so the raw number is
			// returned in parentheses to mark it as unmapped, e.g. "4711" becomes "(4711)".
			if (string.IsNullOrEmpty(kontonummer))
				return "(" + konto.Nummer + ")";
			return kontonummer;
		}

		/// <summary>
		/// Gibt den Nummernsuffix für eine angegebene Stellenanzahl eines Mandanten für Archivkonten zurück.
		/// </summary>
		/// <param name="mandant">Der Mandant mit dessen (Vorstellen-) Nr. der Nummernsuffix zurückgegeben wird.</param>
		/// <param name="stellenNr">Die Anzahl der Stellen der Mandantennr. die im Suffix existieren sollen.</param>
		/// <returns>Den Suffix für den Mandanten mit der angegebenen Stellenanzahl zurück.</returns>
		[CLSCompliant(false)]
		public static string GetMandantNummernSuffix(Mandant mandant, uint stellenNr)
		{
			if (mandant == null)
				throw new ArgumentNullException("mandant");

			// Zero digits requested means no suffix at all; this also avoids the Substring and
			// padding arithmetic below.
			if (stellenNr == 0)
				return String.Empty;

			// String.Concat turns a null Nummer into an empty string, which then pads to all zeros
			// instead of throwing.
			string result = String.Concat(mandant.Nummer);
			// Keeps only the rightmost stellenNr characters or left-pads with zeros. For example,
			// number 12345 with 3 digits gives "345", and 7 with 3 digits gives "007".
			if (result.Length > stellenNr)
				result = result.Substring(result.Length - (int)stellenNr);
			else if (result.Length < stellenNr)
				result = new string('0', (int)stellenNr - result.Length) + result;

			return result;
		}

		/// <summary>
		/// Klasse zur Abbildung von Konten
		/// </summary>
		protected Konto()
		{
		}

		/// <summary>
		/// Nummer dieses Kontos
		/// </summary>
		[Required(true)]
		public virtual string Nummer
		{
			get { return _nummer; }
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Nummer)));
				}
			}
		}

		[Category("Art")]
        [Description("Mandant zu dem dieses Konto gehört, ohne Zuordnung zu einem Mandanten ist dieses Konto ein Archivkonto")]
        [ListBrowsable(false)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Mandant Mandant
		{
			get { return _mandant; }
            set
            {
                // Reference comparison, so assigning a different instance with the same Id still
                // counts as a change.
                if (!ReferenceEquals(_mandant, value))
                {
                    _mandant = value;
                    Changed = true;
                    // Keeps the lazy-loading Id in step with the object. An unsaved Mandant with
                    // Id 0 is indistinguishable from no Mandant.
                    MandantId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Mandant)));
                }
            }
		}

        /// <summary>
        /// Bezugs-Archivkonto (nur wenn dieses Konto ein Mandantenkonto ist).
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Konto ArchivKonto
        {
            get { return _archivKonto; }
            set
            {
                if (!ReferenceEquals(_archivKonto, value))
                {
                    _archivKonto = value;
                    Changed = true;
                    // Keeps ArchivKontoId consistent with the referenced object; null resets it to
                    // 0.
                    ArchivKontoId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ArchivKonto)));
                }
            }
        }

		/// <summary>
		/// Gibt an ob dieses Konto archiviert ist oder nicht
		/// </summary>
		public virtual ArchivKennzeichnen ArchivKz
		{
			get { return _archivKz; }
            set
            {
                if (_archivKz != value)
                {
                    _archivKz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ArchivKz)));
                }
            }
		}

		/// <summary>
		/// Datum ab wann dieses Konto bebucht werden darf
		/// </summary>
		[Category("Buchungsbeschränkung")]
		[System.ComponentModel.DisplayName("Beginn Konto")]
		[Description("Datum ab dem dieses Konto bebucht werden darf")]
		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[ListBrowsable(false)]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime BeginnKonto
		{
			get { return this._beginnKonto; }
            set
            {
                if (_beginnKonto != value)
                {
                    _beginnKonto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(BeginnKonto)));
                }
            }
		}

		/// <summary>
		/// Datum bis wann dieses Konto bebucht werden darf
		/// </summary>
		[Category("Buchungsbeschränkung")]
		[System.ComponentModel.DisplayName("Ende Konto")]
		[Description("Datum bis zu dem dieses Konto bebucht werden darf")]
		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[ListBrowsable(false)]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime EndeKonto
		{
			get { return this._endeKonto; }
            set
            {
                if (_endeKonto != value)
                {
                    _endeKonto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(EndeKonto)));
                }
            }
		}

		/// <summary>
		/// Gibt an ob dieses Konto gesperrt ist oder nicht
		/// </summary>
		[Category("Buchungsbeschränkung")]
		[Description("Temporäre Buchungssperre für dieses Konto")]
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		[ListBrowsable(false)]
		public virtual bool Buchungssperre
		{
			get { return this._buchungssperre; }
            set
            {
                if (_buchungssperre != value)
                {
                    _buchungssperre = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Buchungssperre)));
                }
            }
		}

		/// <summary>
		/// Art dieses Kontos
		/// </summary>
		[Category("Art")]
		[Description("Kontenart dieses Kontos")]
		public virtual Kontenarten Kontenart
		{
			get { return this._kontenart; }
            set
            {
                if (_kontenart != value)
                {
                    _kontenart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Kontenart)));
                }
            }
		}

		/// <summary>
		/// Gibt an ob für dieses Konto die OPOS angezeigt werden sollen oder nicht
		/// </summary>
        [System.ComponentModel.DisplayName("OPOS Anzeigen")]
		[Description("Ob für dieses Konto Offene-Posten ausgewertet werden sollen")]
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		[ListBrowsable(false)]
		public virtual bool AnzeigeOpos
		{
			get { return this._anzeigeOpos; }
            set
            {
                if (_anzeigeOpos != value)
                {
                    _anzeigeOpos = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(AnzeigeOpos)));
                }
            }
		}

		/// <summary>
        /// Zusätzliche Informationen zu diesem Konto
		/// </summary>
        [System.ComponentModel.DisplayName("Konteninformationen")]
        [Description("Informationen zu diesem Konto")]
        [ListBrowsable(false)]
        public virtual string Konteninfo
		{
			get { return this._konteninfo; }
            set
            {
                if (_konteninfo != value)
                {
                    _konteninfo = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Konteninfo)));
                }
            }
		}


		/// <summary>
		/// Gibt an ob Mengen auf dieses Konto gebucht werden können oder nicht
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Menge
		{
			get { return this._menge; }
            set
            {
                if (_menge != value)
                {
                    _menge = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Menge)));
                }
            }
		}


		/// <summary>
		/// Nachkommastellen für diese Konto
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short MengeNachkomma
		{
			get { return this._mengeNachkomma; }
            set
            {
                if (_mengeNachkomma != value)
                {
                    _mengeNachkomma = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(MengeNachkomma)));
                }
            }
		}
		/// <summary>
		/// Gibt an ob dieses Konto ein Anlagenkonto ist oder nicht
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Anlag
		{
			get { return this._anlag; }
            set
            {
                if (_anlag != value)
                {
                    _anlag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Anlag)));
                }
            }
		}

		/// <summary>
		/// Art des Kontos
		/// </summary>
		public virtual KontenTypen Typ
		{
			get { return this._typ; }
			set
			{
				if (this._typ != value)
				{
					this._typ = value;
                    Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Typ)));
				}
			}
		}

		/// <summary>
		/// Gibt an ob Mandant geladen worden ist nicht
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool MandantLoaded
		{
			get { return this._mandantLoaded; }
			set { this._mandantLoaded = value; }
		}
		/// <summary>
		/// Liefert bzw. ändert die Id des Mandant
		/// </summary>
		public virtual long MandantId
		{
			// A loaded Mandant takes precedence over the stored Id, so the getter can differ from
			// _mandantId until the two are synchronised.
			get
			{
				if (this.Mandant != null)
					return this.Mandant.Id;

				return this._mandantId;
			}
			set
			{
				// Compares against the stored field, not the getter, so setting the Id of the
				// already loaded Mandant still counts as a change when the field is stale.
				if (this._mandantId == value)
					return;
				this._mandantId = value;
				OnPropertyChanged("MandantId");
                Changed = true;
				// A loaded Mandant with a different Id would contradict the new Id. It is dropped
				// and marked not loaded so it gets reloaded.
				if ((this._mandant != null) && (this._mandant.Id != value))
				{
					// Setting Mandant to null also drives MandantId to 0 through the Mandant
					// setter, so the requested value must be written back afterwards.
					this.Mandant = null; // den alten Mandanten entfernen, er wird nicht mehr gebraucht.
					this._mandantLoaded = false;
					// Restores the requested Id after the Mandant setter cleared it to 0.
					this._mandantId = value;
					this.OnPropertyChanged("MandantId");
				}
			}
		}
		/// <summary>
		/// Sets the reference and Id directly, without marking the object Changed. This suits
		/// filling in a loaded reference without it counting as an edit.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			this._mandant = value;
			if (value == null)
			{
				this._mandantId = 0;
			}
			else
			{
				this._mandantId = value.Id;
			}

			if (raisePropertyChanged)
				this.OnPropertyChanged("Mandant");
		}

		/// <summary>
		/// Gibt an ob ArchivKonto geladen worden ist nicht
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool ArchivKontoLoaded
		{
			get { return this._archivKontoLoaded; }
			set { this._archivKontoLoaded = value; }
		}
		/// <summary>
		/// Liefert bzw. ändert die Id des ArchivKonto
		/// </summary>
		public virtual long ArchivKontoId
		{
			get
			{
				// A loaded ArchivKonto takes precedence over the stored Id.
				if (this.ArchivKonto != null)
					return this.ArchivKonto.Id;

				return this._archivKontoId;
			}
			set
			{
				if (this._archivKontoId == value)
					return;
				this._archivKontoId = value;
				OnPropertyChanged("ArchivKontoId");
                Changed = true;
				// A loaded ArchivKonto whose Id differs from the new one is discarded and marked
				// not loaded so it is fetched again.
				if ((this._archivKonto != null) && (this._archivKonto.Id != value))
				{
					this.ArchivKonto = null; // das alte Archivkonto entfernen, es wird nicht mehr gebraucht.
					this._archivKontoLoaded = false;
					// Clearing ArchivKonto above set the Id to 0 through its setter, so the
					// requested Id is written back here.
					this._archivKontoId = value;
					this.OnPropertyChanged("ArchivKontoId");
				}
			}
		}
		/// <summary>
		/// Like SetMandant: updates the reference and Id without setting Changed.
		/// </summary>
		protected internal void SetArchivKonto(Konto value, bool raisePropertyChanged)
		{
			this._archivKonto = value;
			if (value == null)
			{
				this._archivKontoId = 0;
			}
			else
			{
				this._archivKontoId = value.Id;
			}

			if (raisePropertyChanged)
				this.OnPropertyChanged("ArchivKonto");
		}

		public static Konto GetInvalid()
		{
			return new InvalidKonto();
		}
		[System.Serializable]
		private class InvalidKonto : Konto
		{
			internal InvalidKonto()
			{
				this.IsInvalid = true;
			}
			public override string ToString()
			{
				string evalObjName = (GetType() + " Id ");
				return evalObjName + Id.ToString() + " nicht gefunden.";
			}
		}
		#region field
		/// <summary>
		/// Kontonummer
		/// </summary>
		private string _nummer;

		/// <summary>
		/// zugehöriger Mandant
		/// </summary>
		private Mandant _mandant;

		/// <summary>
		/// Archivkonto zu dem dieses Konto gehört.
		/// </summary>
		private Konto _archivKonto;

		/// <summary>
		/// Gibt an ob die Daten dieses Kontos archiviert sind oder nicht
		/// </summary>
		private Vallalia.ArchivKennzeichnen _archivKz;

		/// <summary>
		/// Datum ab wann dieses Konto bebuchbar ist
		/// </summary>
		private DateTime _beginnKonto;

		/// <summary>
		/// Datum bis wann dieses Konto bebucht werden darf
		/// </summary>
		private DateTime _endeKonto;

		/// <summary>
		/// Gibt an ob dieses Konto gesperrt ist oder nicht
		/// </summary>
		private bool _buchungssperre;

		/// <summary>
		/// Kontenart
		/// </summary>
		private Kontenarten _kontenart;

		/// <summary>
		/// Gibt an ob die OPOS angezeigt werden sollen oder nicht
		/// </summary>
		private bool _anzeigeOpos;

		/// <summary>
		/// zusätzliche Textinformationen
		/// </summary>
		private string _konteninfo;

		/// <summary>
		/// Gibt an ob Mengen zulässig sind oder nicht
		/// </summary>
		private bool _menge;

		/// <summary>
		/// Nachkommastellen
		/// </summary>
		private short _mengeNachkomma;

		/// <summary>
		/// Gibt an ob dieses Konto ein Anlagenkonto ist oder nicht
		/// </summary>
		private bool _anlag;

		/// <summary>
		/// Kontotyp
		/// </summary>
		private KontenTypen _typ;

		#region lazy loading

		private bool _mandantLoaded;
		private long _mandantId;

		private bool _archivKontoLoaded;
		private long _archivKontoId;

		#endregion

		#endregion

		#region static methods

		/// <summary>
		/// Überprüft zwei Konten auf "inhaltliche" Gleichheit
		/// </summary>
		/// <param name="x">das eine Konto</param>
		/// <param name="y">das andere Konto</param>
		/// <returns>true wenn die Konten inhaltlich gleich sind, ansonsten false</returns>
		public static bool BaseObjectEquals(Konto x, Konto y)
		{
			// Treats null and empty arrays as equal and ignores no property.
			return (BaseObjectEquals(x, y, true, null));
		}
		/// <summary>
		/// Überprüft zwei BaseObjects auf "inhaltliche" Gleichheit.
		/// </summary>
		/// <param name="x">das eine Konto</param>
		/// <param name="y">das andere Konto</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">wenn true wird ein Array der Länge 0 und null als identisch aufgefasst</param>
		/// <param name="ignoreProperty">gibt Eigenschaftsnamen an die bei der Abfrage ignoriert werden sollen.
		/// Wird für einen Namen (string) true zurückgegeben dann wird dieses Abfrage ignoriert.
		/// </param>
		/// <returns>true wenn die Konten inhaltlich gleich sind, ansonsten false</returns>
		public static bool BaseObjectEquals(Konto x, Konto y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Covers both arguments being null as well as the same instance.
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false; // den einen gibt es aber den anderen nicht, also gleich false

			#region Mussfelder überprüfen

			if (ignoreProperty != null && ignoreProperty("Nummer"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.Nummer != y.Nummer)
				return false;

			if (ignoreProperty != null && ignoreProperty("MandantId"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.MandantId != y.MandantId)
				return false;

			if (ignoreProperty != null && ignoreProperty("ArchivKontoId"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.ArchivKontoId != y.ArchivKontoId)
				return false;

			if (ignoreProperty != null && ignoreProperty("ArchivKz"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.ArchivKz != y.ArchivKz)
				return false;

			if (ignoreProperty != null && ignoreProperty("BeginnKonto"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.BeginnKonto != y.BeginnKonto)
				return false;

			if (ignoreProperty != null && ignoreProperty("EndeKonto"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.EndeKonto != y.EndeKonto)
				return false;

			if (ignoreProperty != null && ignoreProperty("Buchungssperre"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.Buchungssperre != y.Buchungssperre)
				return false;

			if (ignoreProperty != null && ignoreProperty("Kontenart"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.Kontenart != y.Kontenart)
				return false;

			if (ignoreProperty != null && ignoreProperty("AnzeigeOpos"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.AnzeigeOpos != y.AnzeigeOpos)
				return false;

			if (ignoreProperty != null && ignoreProperty("Konteninfo"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.Konteninfo != y.Konteninfo)
				return false;

			if (ignoreProperty != null && ignoreProperty("Menge"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.Menge != y.Menge)
				return false;

			if (ignoreProperty != null && ignoreProperty("MengeNachkomma"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.MengeNachkomma != y.MengeNachkomma)
				return false;

			if (ignoreProperty != null && ignoreProperty("Anlag"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.Anlag != y.Anlag)
				return false;

			if (ignoreProperty != null && ignoreProperty("Typ"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.Typ != y.Typ)
				return false;
			#endregion
			// hier angekommen sind alle überprüft worden und keine Abweichungen aufgetreten
			return true;
		}

		#endregion
	}
}
