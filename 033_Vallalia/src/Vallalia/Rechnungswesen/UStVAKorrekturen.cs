using System;
using System.ComponentModel;
using System.Linq;
using Vallalia.ComponentModel;
using DrariRia;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Describes an UstVA Korrektur.
	/// </summary>
	[Serializable()]
	public class UStVAKorrekturen : BaseObject
	{
		#region Static

		/// <summary>
		/// Builds the correction text for a booking. The short form is for grid display, the long
		/// form is for tooltips.
		/// </summary>
		public static string GetUStVAKorrekturText(BuchungBilanzBase bb, bool toolTip)
		{
			// Only financial accounting bookings carry a correction text. All other bookings give
			// an empty string.
			if (bb == null || bb.Typ != BuchungBilanzTypen.Finanzbuchhaltung)
				return string.Empty;
			// This default stays when the booking is not an IBuchung or has no correction list.
			// The short form then shows "-X".
			string aufloesung = (toolTip) ? "UStVA Korrektur nicht ermittelt." : "-X";

			IBuchung b = bb as IBuchung;
			if (b != null && b.UStVAKorrekturZeitraumKorrektur != null)
			{
				// An empty list means no correction was reported. The short form then carries no
				// suffix after the status letter.
				if (b.UStVAKorrekturZeitraumKorrektur.Count == 0)
				{
					aufloesung = (toolTip) ? "Keine UStVA Korrektur gemeldet." : string.Empty;
				}
				else
				{
					// The short text shows only the first correction period. The "*" added below
					// marks that there are more.
					if (!toolTip)
						aufloesung = UStVAKorrekturen.GetUStVAKorrekturZeitraumKorrekturText(b.UStVAKorrekturZeitraumKorrektur[0], !toolTip);
					else
						aufloesung = string.Join(", ", b.UStVAKorrekturZeitraumKorrektur.Where((x) => x != 0).Select((x) => UStVAKorrekturen.GetUStVAKorrekturZeitraumKorrekturText(x, !toolTip)));

					if (!toolTip && b.UStVAKorrekturZeitraumKorrektur.Count > 1)
						aufloesung += "*";

					// The short form is prefixed with "-" and then with the status letter. For
					// example, the result is "O-03.24" or "N-03.24*".
					aufloesung = (toolTip) ? "UStVA Korrektur gemeldet in " + aufloesung + "." : aufloesung.PrependText("-");
				}
			}

			// The status letter depends on which group holds the booking's status. "O" is for the
			// original-period statuses, "N" is for the next-period statuses. Any other status
			// gives an empty text, even when correction periods exist.
			if (UStVAKorrekturen.GetUStVAKorrekturStatuse(true).Any((x) => x == bb.UStVAKorrekturStatus))
			{
				if (toolTip)
					return "Abgabe im Orginal-Zeitraum.\r\n" + aufloesung;
				else
					return "O" + aufloesung;
			}
			if (UStVAKorrekturen.GetUStVAKorrekturStatuse(false).Any((x) => x == bb.UStVAKorrekturStatus))
			{
				if (toolTip)
					return "Abgabe im nächsten Zeitraum." + "\r\n" + aufloesung;
				else
					return "N" + aufloesung;
			}
			
			return string.Empty;
		}

		/// <summary>
		/// The true group holds the statuses shown as "O" in GetUStVAKorrekturText, the false group
		/// those shown as "N". A status added to neither group gets no text there.
		/// </summary>
		public static UStVAKorrektur[] GetUStVAKorrekturStatuse(bool originalMonat)
		{
			if (originalMonat)
				return new UStVAKorrektur[] { UStVAKorrektur.GeloeschtOriginalMonat, UStVAKorrektur.OriginalMonat, UStVAKorrektur.OriginalMonatDatum, UStVAKorrektur.KeineVerrechnungDatum };
			else
				return new UStVAKorrektur[] { UStVAKorrektur.GeloeschtNaechsterMonat, UStVAKorrektur.NaechsterMonat };
		}

		/// <summary>
		/// A period of 0 means "not set" and gives an empty text.
		/// </summary>
		public static string GetUStVAKorrekturZeitraumKorrekturText(int zeitraumKorrektur, bool smallVersion)
		{
			if (zeitraumKorrektur == 0)
				return string.Empty;

			string text = zeitraumKorrektur.ToString();

			// Periods are stored as yyyyMM integers. For example, 202403 becomes "03.24" in the
			// small version and "03.2024" otherwise. A value that does not have six digits is
			// returned unformatted.
			if (text.Length == 6)
				text = text.Substring(4, 2) + "." + ((smallVersion) ? text.Substring(2, 2) : text.Substring(0, 4));

			return text;
		}

		public static int GetUStVAKorrekturZeitraumKorrekturNumber(string zeitraumKorrektur)
		{
			// A null or empty input gives 0, meaning no period.
			if (string.IsNullOrEmpty(zeitraumKorrektur))
				return 0;
			string[] texts = zeitraumKorrektur.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
			// Only "month.year" input is accepted, with a two- or four-digit year. Every malformed
			// input returns 0, the same value that means "no period".
			if (texts.Length != 2 || (texts[1].Length != 2 && texts[1].Length != 4))
				return 0;

			int monat;
			if (!int.TryParse(texts[0], out monat))
				return 0;

			int jahr;
			if (!int.TryParse(texts[1], out jahr))
				return 0;

			// The range check runs before the two-digit year is expanded, so a two-digit year is
			// only checked to be at least 1.
			if (monat < 1 || monat > 12 || jahr < 1 || jahr > 9999)
				return 0;

			// A two-digit year above 80 maps to the 1900s and anything else to the 2000s. For
			// example, "05.85" gives 198505 and "03.24" gives 202403.
			if (texts[1].Length == 2)
			{
				if (jahr > 80)
					jahr = 1900 + jahr;
				else
					jahr = 2000 + jahr;
			}

			// The result uses the same yyyyMM form that GetUStVAKorrekturZeitraumKorrekturText
			// reads. For example, year 2024 and month 3 give 202403.
			return jahr * 100 + monat;
		}

		public static bool ConvertUStVAZeitraumToDate(int zeitraum, out DateTime dt)
		{
			// A period of 0 means "not set". The out value then becomes DateTime.MinValue and the
			// method returns false.
			if (zeitraum == 0)
			{
				dt = DateTime.MinValue;
				return false;
			}

			// The period is read as yyyyMM, so 202403 splits into month 3 and year 2024. The date
			// is set to the last day of that month.
			int monat = zeitraum % 100;
			int jahr = zeitraum / 100;

			// The date is the last day of the period. For example, 202402 gives 29.02.2024.
			dt = new DateTime(jahr, monat, DateTime.DaysInMonth(jahr, monat));
			return true;
		}

		#endregion Static

		#region Constructors

		/// <summary>
		/// Constructor for the class <see cref="T:UStVAKorrekturen"/>.
		/// </summary>
		public UStVAKorrekturen()
		{
		}

		#endregion Constructors

		#region Properties

		private DrariRia.Mandant _mandant;
		/// <summary>
		/// Gets or sets the object Mandant.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(default(DrariRia.Mandant))]
		public virtual DrariRia.Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				if (_mandant != value)
				{
					_mandant = value;
					Changed = true;
					// Setting the object keeps the stored Id in step with it. Null stores 0.
					MandantId = ((value != null) ? value.Id : 0);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
		/// <summary>
		/// Gets or sets the object Wirtschaftsjahr.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(default(DrariRia.Wirtschaftsjahr))]
		public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
		{
			get { return _wirtschaftsjahr; }
			set
			{
				if (_wirtschaftsjahr != value)
				{
					_wirtschaftsjahr = value;
					Changed = true;
					WirtschaftsjahrId = ((value != null) ? value.Id : 0);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}

		private BuchungBilanzBase _buchung;
		/// <summary>
		/// Gets or sets the object Buchung.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(default(BuchungBilanzBase))]
		public virtual BuchungBilanzBase Buchung
		{
			get { return _buchung; }
			set
			{
				if (_buchung != value)
				{
					_buchung = value;
					Changed = true;
					BuchungId = ((value != null) ? value.Id : 0);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Buchung"));
				}
			}
		}

		/// <summary>
		/// Unlike the other references, BuchungTeil has no stored Id. The comparison below checks
		/// it by reference.
		/// </summary>
		private BuchungBilZusatzBetraege _buchungTeil;
		/// <summary>
		/// Gets or sets the object BuchungTeil.
		/// </summary>
		public virtual BuchungBilZusatzBetraege BuchungTeil
		{
			get { return _buchungTeil; }
			set
			{
				if (_buchungTeil != value)
				{
					_buchungTeil = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BuchungTeil"));
				}
			}
		}

		private int _zeitraum;
		/// <summary>
		/// Gets or sets the property Zeitraum.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int Zeitraum
		{
			get { return _zeitraum; }
			set
			{
				if (_zeitraum != value)
				{
					_zeitraum = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zeitraum"));
				}
			}
		}

		private DateTime _datum;
		/// <summary>
		/// Gets or sets the property Datum.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Datum
		{
			get { return _datum; }
			set
			{
				if (_datum != value)
				{
					_datum = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Datum"));
				}
			}
		}

		private Konto _konto;
		/// <summary>
		/// Gets or sets the object Konto.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(default(Konto))]
		public virtual Konto Konto
		{
			get { return _konto; }
			set
			{
				if (_konto != value)
				{
					_konto = value;
					Changed = true;
					KontoId = ((value != null) ? value.Id : 0);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Konto"));
				}
			}
		}

		private Konto _kontoBemessung;
		/// <summary>
		/// Gets or sets the object KontoBemessung.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(default(Konto))]
		public virtual Konto KontoBemessung
		{
			get { return _kontoBemessung; }
			set
			{
				if (_kontoBemessung != value)
				{
					_kontoBemessung = value;
					Changed = true;
					KontoBemessungId = ((value != null) ? value.Id : 0);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoBemessung"));
				}
			}
		}

		private decimal _betrag;
		/// <summary>
		/// Gets or sets the property Betrag.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Betrag
		{
			get { return _betrag; }
			set
			{
				if (_betrag != value)
				{
					_betrag = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Betrag"));
				}
			}
		}

		private decimal _betragBemessung;
		/// <summary>
		/// Gets or sets the property BetragBemessung.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal BetragBemessung
		{
			get { return _betragBemessung; }
			set
			{
				if (_betragBemessung != value)
				{
					_betragBemessung = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BetragBemessung"));
				}
			}
		}

		private SollHabenKennzeichen _sollHaben;
		/// <summary>
		/// Gets or sets the property SollHaben.
		/// </summary>
		public virtual SollHabenKennzeichen SollHaben
		{
			get { return _sollHaben; }
			set
			{
				if (_sollHaben != value)
				{
					_sollHaben = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SollHaben"));
				}
			}
		}

		private Steuerschluessel _steuerschluessel;
		/// <summary>
		/// Gets or sets the object Steuerschluessel.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(default(Steuerschluessel))]
		public virtual Steuerschluessel Steuerschluessel
		{
			get { return _steuerschluessel; }
			set
			{
				if (_steuerschluessel != value)
				{
					_steuerschluessel = value;
					Changed = true;
					SteuerschluesselId = ((value != null) ? value.Id : 0);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuerschluessel"));
				}
			}
		}

		private string _text;
		/// <summary>
		/// Gets or sets the property Text.
		/// </summary>
		public virtual string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Text"));
				}
			}
		}

		private UStVAKorrektur _korrekturstatus;
		/// <summary>
		/// Gets or sets the property Korrekturstatus.
		/// </summary>
		public virtual UStVAKorrektur Korrekturstatus
		{
			get { return _korrekturstatus; }
			set
			{
				if (_korrekturstatus != value)
				{
					_korrekturstatus = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Korrekturstatus"));
				}
			}
		}

		private int _zeitraumKorrektur;
		/// <summary>
		/// Gets or sets the property ZeitraumKorrektur.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int ZeitraumKorrektur
		{
			get { return _zeitraumKorrektur; }
			set
			{
				if (_zeitraumKorrektur != value)
				{
					_zeitraumKorrektur = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZeitraumKorrektur"));
				}
			}
		}

		private short _zaehler;
		/// <summary>
		/// Gets or sets the property Zaehler.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short Zaehler
		{
			get { return _zaehler; }
			set
			{
				if (_zaehler != value)
				{
					_zaehler = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zaehler"));
				}
			}
		}

		private int _uStVAZeitraum;
		/// <summary>
		/// Gets or sets the property UStVAZeitraum.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int UStVAZeitraum
		{
			get { return _uStVAZeitraum; }
			set
			{
				if (_uStVAZeitraum != value)
				{
					_uStVAZeitraum = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UStVAZeitraum"));
				}
			}
		}

		private UStVAAbgabe _uStVAAbgabe;
		/// <summary>
		/// Gets or sets the object UStVAAbgabe.
		/// </summary>
		[DefaultValueAttribute(null)]
		[Description("Abgabedaten der Korrektur")]
		public virtual UStVAAbgabe UStVAAbgabe
		{
			get { return _uStVAAbgabe; }
			set
			{
				if (_uStVAAbgabe != value)
				{
					_uStVAAbgabe = value;
					Changed = true;
					UStVAAbgabeId = ((value != null) ? value.Id : 0);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UStVAAbgabe"));
				}
			}
		}

		private int _kennziffernwechsel;
		/// <summary>
		/// Gets or sets the property Kennziffernwechsel.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int Kennziffernwechsel
		{
			get { return _kennziffernwechsel; }
			set
			{
				if (_kennziffernwechsel != value)
				{
					_kennziffernwechsel = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kennziffernwechsel"));
				}
			}
		}

		private int _sachverhalt13B;
		/// <summary>
		/// Gets or sets the property Sachverhalt13B.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int Sachverhalt13B
		{
			get { return _sachverhalt13B; }
			set
			{
				if (_sachverhalt13B != value)
				{
					_sachverhalt13B = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Sachverhalt13B"));
				}
			}
		}

		private UStVAKorrekturart _korrekturart;
		/// <summary>
		/// Gets or sets the property Korrekturart.
		/// </summary>
		public virtual UStVAKorrekturart Korrekturart
		{
			get { return _korrekturart; }
			set
			{
				if (_korrekturart != value)
				{
					_korrekturart = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Korrekturart"));
				}
			}
		}

		#region Referred Id Properties

		private bool _mandantLoaded;
		/// <summary>
		/// Gets or sets a value indicating whether the referred object Mandant is loaded or not.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		private long _mandantId;
		/// <summary>
		/// Gets or sets the referred Id of the object Mandant.
		/// </summary>
		public virtual long MandantId
		{
			// The loaded object's Id takes precedence over the stored Id. The same holds for the
			// other Id properties.
			get { return (Mandant != null) ? Mandant.Id : _mandantId; }
			set
			{
				if (_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;
					// When the new Id does not match the loaded object, the object is dropped and
					// marked as not loaded. Setting the object to null resets _mandantId to 0
					// through the Mandant setter, so the Id is written again afterwards. The same
					// pattern is used for the other references.
					if (_mandant != null && _mandant.Id != value)
					{
						Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}

		/// <summary>
		/// Sets a new value without changing the state of the object.
		/// </summary>
		/// <param name="value">The new value that has been loaded from the DB or created new within the load pipeline.</param>
		/// <param name="raisePropertyChanged">Flag indincating whether the property changed event shall be raised or not.</param>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			// This loader path sets the field directly, so Changed is not set. PropertyChanged is
			// raised only on request.
			_mandant = value;
			if (value == null)
				_mandantId = 0L;
			else
				_mandantId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Mandant");
		}

		private bool _wirtschaftsjahrLoaded;
		/// <summary>
		/// Gets or sets a value indicating whether the referred object Wirtschaftsjahr is loaded or not.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool WirtschaftsjahrLoaded
		{
			get { return _wirtschaftsjahrLoaded; }
			set { _wirtschaftsjahrLoaded = value; }
		}

		private long _wirtschaftsjahrId;
		/// <summary>
		/// Gets or sets the referred Id of the object Wirtschaftsjahr.
		/// </summary>
		public virtual long WirtschaftsjahrId
		{
			get { return (Wirtschaftsjahr != null) ? Wirtschaftsjahr.Id : _wirtschaftsjahrId; }
			set
			{
				if (_wirtschaftsjahrId != value)
				{
					_wirtschaftsjahrId = value;
					OnPropertyChanged("WirtschaftsjahrId");
					Changed = true;
					if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
					{
						Wirtschaftsjahr = null;
						_wirtschaftsjahrLoaded = false;
						_wirtschaftsjahrId = value;
						OnPropertyChanged("WirtschaftsjahrId");
					}
				}
			}
		}

		/// <summary>
		/// Sets a new value without changing the state of the object.
		/// </summary>
		/// <param name="value">The new value that has been loaded from the DB or created new within the load pipeline.</param>
		/// <param name="raisePropertyChanged">Flag indincating whether the property changed event shall be raised or not.</param>
		protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			_wirtschaftsjahr = value;
			if (value == null)
				_wirtschaftsjahrId = 0L;
			else
				_wirtschaftsjahrId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Wirtschaftsjahr");
		}

		private bool _buchungLoaded;
		/// <summary>
		/// Gets or sets a value indicating whether the referred object Buchung is loaded or not.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool BuchungLoaded
		{
			get { return _buchungLoaded; }
			set { _buchungLoaded = value; }
		}

		private long _buchungId;
		/// <summary>
		/// Gets or sets the referred Id of the object Buchung.
		/// </summary>
		public virtual long BuchungId
		{
			get { return (Buchung != null) ? Buchung.Id : _buchungId; }
			set
			{
				if (_buchungId != value)
				{
					_buchungId = value;
					OnPropertyChanged("BuchungId");
					Changed = true;
					if (_buchung != null && _buchung.Id != value)
					{
						Buchung = null;
						_buchungLoaded = false;
						_buchungId = value;
						OnPropertyChanged("BuchungId");
					}
				}
			}
		}

		/// <summary>
		/// Sets a new value without changing the state of the object.
		/// </summary>
		/// <param name="value">The new value that has been loaded from the DB or created new within the load pipeline.</param>
		/// <param name="raisePropertyChanged">Flag indincating whether the property changed event shall be raised or not.</param>
		protected internal void SetBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
		{
			_buchung = value;
			if (value == null)
				_buchungId = 0L;
			else
				_buchungId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Buchung");
		}

		private bool _kontoLoaded;
		/// <summary>
		/// Gets or sets a value indicating whether the referred object Konto is loaded or not.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool KontoLoaded
		{
			get { return _kontoLoaded; }
			set { _kontoLoaded = value; }
		}

		private long _kontoId;
		/// <summary>
		/// Gets or sets the referred Id of the object Konto.
		/// </summary>
		public virtual long KontoId
		{
			get { return (Konto != null) ? Konto.Id : _kontoId; }
			set
			{
				if (_kontoId != value)
				{
					_kontoId = value;
					OnPropertyChanged("KontoId");
					Changed = true;
					if (_konto != null && _konto.Id != value)
					{
						Konto = null;
						_kontoLoaded = false;
						_kontoId = value;
						OnPropertyChanged("KontoId");
					}
				}
			}
		}

		/// <summary>
		/// Sets a new value without changing the state of the object.
		/// </summary>
		/// <param name="value">The new value that has been loaded from the DB or created new within the load pipeline.</param>
		/// <param name="raisePropertyChanged">Flag indincating whether the property changed event shall be raised or not.</param>
		protected internal void SetKonto(Konto value, bool raisePropertyChanged)
		{
			_konto = value;
			if (value == null)
				_kontoId = 0L;
			else
				_kontoId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Konto");
		}

		private bool _kontoBemessungLoaded;
		/// <summary>
		/// Gets or sets a value indicating whether the referred object KontoBemessung is loaded or not.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool KontoBemessungLoaded
		{
			get { return _kontoBemessungLoaded; }
			set { _kontoBemessungLoaded = value; }
		}

		private long _kontoBemessungId;
		/// <summary>
		/// Gets or sets the referred Id of the object KontoBemessung.
		/// </summary>
		public virtual long KontoBemessungId
		{
			get { return (KontoBemessung != null) ? KontoBemessung.Id : _kontoBemessungId; }
			set
			{
				if (_kontoBemessungId != value)
				{
					_kontoBemessungId = value;
					OnPropertyChanged("KontoBemessungId");
					Changed = true;
					if (_kontoBemessung != null && _kontoBemessung.Id != value)
					{
						KontoBemessung = null;
						_kontoBemessungLoaded = false;
						_kontoBemessungId = value;
						OnPropertyChanged("KontoBemessungId");
					}
				}
			}
		}

		/// <summary>
		/// Sets a new value without changing the state of the object.
		/// </summary>
		/// <param name="value">The new value that has been loaded from the DB or created new within the load pipeline.</param>
		/// <param name="raisePropertyChanged">Flag indincating whether the property changed event shall be raised or not.</param>
		protected internal void SetKontoBemessung(Konto value, bool raisePropertyChanged)
		{
			_kontoBemessung = value;
			if (value == null)
				_kontoBemessungId = 0L;
			else
				_kontoBemessungId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("KontoBemessung");
		}

		private bool _steuerschluesselLoaded;
		/// <summary>
		/// Gets or sets a value indicating whether the referred object Steuerschluessel is loaded or not.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool SteuerschluesselLoaded
		{
			get { return _steuerschluesselLoaded; }
			set { _steuerschluesselLoaded = value; }
		}

		private long _steuerschluesselId;
		/// <summary>
		/// Gets or sets the referred Id of the object Steuerschluessel.
		/// </summary>
		public virtual long SteuerschluesselId
		{
			get { return (Steuerschluessel != null) ? Steuerschluessel.Id : _steuerschluesselId; }
			set
			{
				if (_steuerschluesselId != value)
				{
					_steuerschluesselId = value;
					OnPropertyChanged("SteuerschluesselId");
					Changed = true;
					if (_steuerschluessel != null && _steuerschluessel.Id != value)
					{
						Steuerschluessel = null;
						_steuerschluesselLoaded = false;
						_steuerschluesselId = value;
						OnPropertyChanged("SteuerschluesselId");
					}
				}
			}
		}

		/// <summary>
		/// Sets a new value without changing the state of the object.
		/// </summary>
		/// <param name="value">The new value that has been loaded from the DB or created new within the load pipeline.</param>
		/// <param name="raisePropertyChanged">Flag indincating whether the property changed event shall be raised or not.</param>
		protected internal void SetSteuerschluessel(Steuerschluessel value, bool raisePropertyChanged)
		{
			_steuerschluessel = value;
			if (value == null)
				_steuerschluesselId = 0L;
			else
				_steuerschluesselId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Steuerschluessel");
		}

		private bool _uStVAAbgabeLoaded;
		/// <summary>
		/// Gets or sets a value indicating whether the referred object UStVAAbgabe is loaded or not.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool UStVAAbgabeLoaded
		{
			get { return _uStVAAbgabeLoaded; }
			set { _uStVAAbgabeLoaded = value; }
		}

		private long _uStVAAbgabeId;
		/// <summary>
		/// Gets or sets the referred Id of the object UStVAAbgabe.
		/// </summary>
		public virtual long UStVAAbgabeId
		{
			get { return (UStVAAbgabe != null) ? UStVAAbgabe.Id : _uStVAAbgabeId; }
			set
			{
				if (_uStVAAbgabeId != value)
				{
					_uStVAAbgabeId = value;
					OnPropertyChanged("UStVAAbgabeId");
					Changed = true;
					if (_uStVAAbgabe != null && _uStVAAbgabe.Id != value)
					{
						UStVAAbgabe = null;
						_uStVAAbgabeLoaded = false;
						_uStVAAbgabeId = value;
						OnPropertyChanged("UStVAAbgabeId");
					}
				}
			}
		}

		/// <summary>
		/// Sets a new value without changing the state of the object.
		/// </summary>
		/// <param name="value">The new value that has been loaded from the DB or created new within the load pipeline.</param>
		/// <param name="raisePropertyChanged">Flag indincating whether the property changed event shall be raised or not.</param>
		protected internal void SetUStVAAbgabe(UStVAAbgabe value, bool raisePropertyChanged)
		{
			_uStVAAbgabe = value;
			if (value == null)
				_uStVAAbgabeId = 0L;
			else
				_uStVAAbgabeId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("UStVAAbgabe");
		}

		#endregion Referred Id Properties

		#endregion Properties

		#region BaseObject Overrides

		#region Static

		/// <summary>
		/// Static method for comparing the properties of two BaseObjects.
		/// If only one of the items is null, the result will be false. If both are null, the result will be true.
		/// For the case that both object are not null, the write enabled simple properties of both object are compared.
		/// </summary>
		/// <param name="x">First object to compare.</param>
		/// <param name="y">Second object to compare with.</param>
		public static bool BaseObjectEquals(UStVAKorrekturen x, UStVAKorrekturen y)
		{
			// Null and empty arrays count as equal here, and no property is ignored.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Static method for comparing the properties of two UStVAKorrekturen.
		/// If only one of the items is null, the result will be false. If both are null, the result will be true.
		/// For the case that both object are not null, the write enabled simple properties of both object are compared.
		/// The predicate passed to this method can be used to specify properties that shall not be compared for equality.
		/// </summary>
		/// <param name="x">First object to compare.</param>
		/// <param name="y">Second object to compare with.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Specifies whether null and empty arrays are treated as equal.</param>
		/// <param name="ignoreProperty">A predicate delegate that determines for a given property name whether it should be ignored in the comparison or not.</param>
		public static bool BaseObjectEquals(UStVAKorrekturen x, UStVAKorrekturen y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// Two references to the same object, or two nulls, are equal.
			if (object.ReferenceEquals(x, y))
				return true;

			// When exactly one side is null, the two are not equal.
			if ((x == null) || (y == null))
				return false;

			// RefIds
			if ((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId))
			if ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || (x.WirtschaftsjahrId == y.WirtschaftsjahrId))
			if ((ignoreProperty != null && ignoreProperty("BuchungId")) || (x.BuchungId == y.BuchungId))

			// Referred objects
			if ((ignoreProperty != null && ignoreProperty("BuchungTeil")) || (x.BuchungTeil == y.BuchungTeil))

			// Other properties
			if ((ignoreProperty != null && ignoreProperty("Zeitraum")) || (x.Zeitraum == y.Zeitraum))
			if ((ignoreProperty != null && ignoreProperty("Datum")) || (x.Datum == y.Datum))
			if ((ignoreProperty != null && ignoreProperty("KontoId")) || (x.KontoId == y.KontoId))
			if ((ignoreProperty != null && ignoreProperty("KontoBemessungId")) || (x.KontoBemessungId == y.KontoBemessungId))
			if ((ignoreProperty != null && ignoreProperty("Betrag")) || (x.Betrag == y.Betrag))
			if ((ignoreProperty != null && ignoreProperty("BetragBemessung")) || (x.BetragBemessung == y.BetragBemessung))
			if ((ignoreProperty != null && ignoreProperty("SollHaben")) || (x.SollHaben == y.SollHaben))
			if ((ignoreProperty != null && ignoreProperty("SteuerschluesselId")) || (x.SteuerschluesselId == y.SteuerschluesselId))
			if ((ignoreProperty != null && ignoreProperty("Text")) || (x.Text == y.Text))
			if ((ignoreProperty != null && ignoreProperty("Korrekturstatus")) || (x.Korrekturstatus == y.Korrekturstatus))
			if ((ignoreProperty != null && ignoreProperty("ZeitraumKorrektur")) || (x.ZeitraumKorrektur == y.ZeitraumKorrektur))
			if ((ignoreProperty != null && ignoreProperty("Zaehler")) || (x.Zaehler == y.Zaehler))
			if ((ignoreProperty != null && ignoreProperty("UStVAZeitraum")) || (x.UStVAZeitraum == y.UStVAZeitraum))
			if ((ignoreProperty != null && ignoreProperty("UStVAAbgabeId")) || (x.UStVAAbgabeId == y.UStVAAbgabeId))
			if ((ignoreProperty != null && ignoreProperty("Kennziffernwechsel")) || (x.Kennziffernwechsel == y.Kennziffernwechsel))
			if ((ignoreProperty != null && ignoreProperty("Sachverhalt13B")) || (x.Sachverhalt13B == y.Sachverhalt13B))
			if ((ignoreProperty != null && ignoreProperty("Korrekturart")) || (x.Korrekturart == y.Korrekturart))
            return true;

            return false;
        }

        #endregion Static

        #endregion BaseObject Overrides
    }
}
