using System;
using System.Collections.Generic;
using System.ComponentModel;

using Vallalia.Utilities;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Klasse zur Abbildung von Kontenplänen
	/// </summary>
	[System.Serializable]
	[ArchivStammsatz]
	public class Kontenplan : BaseObject
    {
		/// <summary>
		/// Struktur-Information zu einem AlphaFormat.
		/// </summary>
		[Serializable]
		public sealed class AlphaFormatDescription
		{
			/// <summary>
			/// übergeordneter Kontenplan
			/// </summary>
			private readonly Kontenplan kontenplan;

			/// <summary>
			/// Initialisiert ein neues AlphaFormatDescription-Objekt für ein bestimmtes Kontenplan-Objekt.
			/// </summary>
			/// <param name="kontenplan">Der Kontenplan dessen AlphaFormat beschrieben wird.</param>
			/// <exception cref="ArgumentNullException">Wenn kontenplan null ist.</exception>
			internal AlphaFormatDescription(Kontenplan kontenplan)
			{
				// Every description is bound to exactly one chart; all reads and writes go through
				// this reference.
				this.kontenplan = kontenplan ?? throw new ArgumentNullException(nameof(kontenplan));
			}

			/// <summary>
			/// Der Kontenplan für den das AlphaFormat überprüft wird.
			/// </summary>
			public Kontenplan Kontenplan
			{
				get { return this.kontenplan; }
			}


			/// <summary>
			/// Ermittelt die Artenangabe für eine Stelle.
			/// </summary>
			/// <param name="stelle">Gibt die Stelle an für die die Artenangabe ermittelt werden soll.</param>
			/// <returns>Nemrisch oder alphabetisch.</returns>
			/// <exception cref="ArgumentException">Wenn stelle negativ oder größer als dieser Kontenplan hat.</exception>
			public Kontenplan.AlphaFormatDescriptionTypes GetDescriptionType(int stelle)
			{
				if (stelle < 0)
					throw new ArgumentException("Negative Stellenangabe unzulässig.", "stelle");

				// stelle equal to Stellen is still accepted, although the positions used by
				// SetDescriptionType run from 0 to Stellen - 1.
				if (stelle > kontenplan.Stellen)
					throw new ArgumentException("Stellenangabe ist größer als erlaubte Anzahl Stellen im Kontenplan.", "stelle");

                // AlphaFormat is a semicolon-separated list with one entry per position, e.g.
                // "0;0;1" means positions 0 and 1 are numeric and position 2 is alphabetic.
                // String.Concat turns null into "" so Split never throws.
                string[] parts = String.Concat(kontenplan.AlphaFormat).Split(';');

				// Missing or unrecognised entries fall through to Numerisch, so an empty or short
				// format treats every position as numeric.
				if (parts.Length > stelle)
				{
					switch(parts[stelle].Trim())
					{
						case "0":
							return AlphaFormatDescriptionTypes.Numerisch;
						case "1":
							return AlphaFormatDescriptionTypes.Alpha;
					}
				}

				return AlphaFormatDescriptionTypes.Numerisch;
			}

			/// <summary>
			/// Gibt an ob die Art der Beschreibung für eine Stelle an einem angebenen Kontoindex geändert werden kann.
			/// </summary>
			/// <param name="stelle">Gibt die Stelle an für die die Beschreibungsart ermittelt werden soll.</param>
			/// <param name="descTyp">Der neue Typ (numerisch/alphabetisch) für die Formatierung der Stelle.</param>
			/// <param name="kontonummern">Ein Auflistung von Kontonummern des übergeordneten Kontenplans die überprüft werden sollen.</param>
			/// <param name="errorText">Gibt die ggf. aufgetretenen Fehler bei der Überprüfung zurück.</param>
			/// <returns>True wenn die Beschreibungsart geändert werden kann, ansonsten false.</returns>
			/// <exception cref="ArgumentException">Wenn stelle negativ oder descTyp unknown ist.</exception>
			/// <exception cref="ArgumentNullException">Wenn kontonummern null ist.</exception>
			public bool CanChangeDescriptionType(int stelle, AlphaFormatDescriptionTypes descTyp, IEnumerable<string> kontonummern, out string errorText)
			{
				if (stelle < 0)
					throw new ArgumentException("Negative Stellenangabe unzulässig.", "stelle");

				// Unknow is the zero value of the enum and is rejected as a target type.
				if (descTyp == AlphaFormatDescriptionTypes.Unknow)
					throw new ArgumentException("Unbekannten Beschreibungstypen angegeben.", "descTyp");

				if (kontonummern == null)
					throw new ArgumentNullException("kontonummern");

				// Switching a position to Alpha never needs a check, since numeric characters are
				// also valid there.
				if (descTyp != AlphaFormatDescriptionTypes.Alpha)
				{
					// Wir prüfen Kontonummern des Kontenplans.

					foreach(string kontonummer in kontonummern)
					{
						// Account numbers shorter than the position have no character there and
						// cannot conflict.
						if (kontonummer.Length > stelle)
						{
							if (descTyp == AlphaFormatDescriptionTypes.Numerisch)
							{
								// Only ASCII digits count as numeric; any other character at this
								// position blocks the switch to Numerisch.
								if (kontonummer[stelle] < '0' || kontonummer[stelle] > '9')
								{
									errorText = "Es gibt bereits Konten die an dieser Stelle nicht numerisch sind.";
									return false;
								}
							}
						}
					}
				}

				errorText = null;
				return true;
			}

			/// <summary>
			/// Verändert die Beschreibungsart für eine Stelle im AlphaFormat des Kontenplans.
			/// </summary>
			/// <param name="stelle">Die angegebene Stelle für die die Formatierungsart verändert wird.</param>
			/// <param name="descTyp">Der neue Beschreibungstyp.</param>
			/// <exception cref="ArgumentException">Wenn stelle negativ oder größer Stellenanzahl des Kontenplans oder descTyp unknown.</exception>
			public void SetDescriptionType(int stelle, AlphaFormatDescriptionTypes descTyp)
			{
				if (stelle < 0)
					throw new ArgumentException("Negative Stellenangabe unzulässig.", "stelle");

				if (stelle >= kontenplan.Stellen)
					throw new ArgumentException("Stellenangabe ist größer als erlaubte Anzahl Stellen im Kontenplan.", "stelle");

				if (descTyp == AlphaFormatDescriptionTypes.Unknow)
					throw new ArgumentException("Unbekannten Beschreibungstypen angegeben.", "descTyp");

				// Rebuilds the whole format string so it always has exactly Stellen entries, which
				// also trims longer or fills shorter old formats.
				string newFormat = String.Empty;

				for(int i = 0; i < kontenplan.Stellen; i++)
				{
					// gewünschten Typ für die gewüchsnte Stelle, ansonsten
					// die bekannten Typen an den anderen Stellen belassen.

                    var type = descTyp;
					if (i != stelle)
                        type = GetDescriptionType(i);

                    string format = String.Empty;

                    switch (type)
					{
						case AlphaFormatDescriptionTypes.Numerisch:
							format = "0";
							break;
						case AlphaFormatDescriptionTypes.Alpha:
							format = "1";
							break;
					}

					// The separator is added only between entries, e.g. three positions give
					// "0;1;0".
					newFormat = Strings.AppendText(newFormat, ";") + format;
				}

				// Writing through the property sets Changed and raises PropertyChanged on the
				// chart.
				kontenplan.AlphaFormat = newFormat;
			}
		}

		/// <summary>
		/// Mögliche Beschreibungsarten für Stellen im AlphaFormat
		/// </summary>
		public enum AlphaFormatDescriptionTypes
		{
			/// <summary>
			/// Unbekannt
			/// </summary>
			Unknow = 0,
			/// <summary>
			/// Numerisch (0-9)
			/// </summary>
			Numerisch = 1,
			/// <summary>
			/// Alphabetisch (A-Z, a-z)
			/// </summary>
			Alpha = 2
		}

		/// <summary>
		/// Überprüft alle bekannten Kontonummern dieses Kontenplans ob mit der Eingabe eine HK-Kontos gebildet werded kann.
		/// </summary>
		/// <param name="kontoNummer">Gibt die zu überprüfende Kontonummer an.</param>
		/// <param name="mit100erStelle">Berechnung der letzten Stelle auf Basis des Hauptkonto+100.</param>
		/// <param name="hauptkonto">Das Hauptkonto des angegebenen Kontos.</param>
		/// <param name="rest">Die Speicherstelle für die Nebenkontoberechnung.</param>
		/// <param name="restIdx">Der Index der letzten Verwendung des Nebenkontos.</param>
		/// <returns>True wenn Hauptkonto gebildet werden kann, ansonsten false.</returns>
		public bool CalcHauptKonto(string kontoNummer, bool mit100erStelle, out long hauptkonto, out long rest, out long restIdx)
		{
			// Only the number of positions is taken from this chart; the AlphaFormat plays no part
			// in the calculation.
			return SachkontoFormatNummer.GetKontonummerHauptKonto(kontoNummer, this.Stellen, mit100erStelle, out hauptkonto, out rest, out restIdx);
		}

		/// <summary>
		/// Erzeugt eine Beschreibung für Art-Angaben anhand des geltenden Kontenplanformats.
		/// </summary>
		/// <returns>Beschreibungspuffer für das AlphaFormat</returns>
		public AlphaFormatDescription CreateAlphaFormatDescription()
		{
			// Each call returns a new wrapper with no cached state, so changes to AlphaFormat are
			// visible at once.
			return new AlphaFormatDescription(this);
		}
		/// <summary>
		/// Klasse zur Abbildung von Kontenplänen
		/// </summary>
		public Kontenplan()
		{
		}

		/// <summary>
		/// Gibt die Nummer des Kontenplans an
		/// </summary>
		[Description("Nummer für diesen Kontenplan")]
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual long Nummer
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
		/// <summary>
		/// Gibt eine kurze beschreibende Darstellung des Kontenplans an
		/// </summary>
		[Description("Bezeichnung für diesen Kontenplan")]
		[Required(true)]
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Bezeichnung)));
				}
			}
		}
		/// <summary>
		/// Gibt die anzahl Stellen für die Sachkonten des Kontenplans an.
		/// </summary>
		[System.ComponentModel.DisplayName("Anzahl Stellen Sachkonten")]
		[Description("Anzahl Stellen der Sachkonten für diesen Kontenplan")]
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual short Stellen
		{
			get { return _stellen; }
			set
			{
				if (_stellen != value)
				{
					_stellen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Stellen)));
				}
			}
		}
		/// <summary>
		/// Gibt an von welchem Kontenplan der Kontenplan abgeleitet wurde
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Kontenplan AehnlichKontenplan
		{
			get { return _aehnlichKontenplan; }
			set
			{
				if (!ReferenceEquals(_aehnlichKontenplan, value))
				{
                    this._aehnlichKontenplan = value;
                    Changed = true;
                    // Keeps the lazy-loading Id consistent with the reference; null resets it to
                    // 0.
                    AehnlichKontenplanId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(AehnlichKontenplan)));
				}
			}
		}

		/// <summary>
		/// Gibt den Kontenplantypen an.
		/// </summary>
		public virtual KontenplanTypen Typ
		{
			get { return _typ; }
			set
			{
				if (_typ != value)
				{
					_typ = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Typ)));
				}
			}
		}

		/// <summary>
		/// Das Format der Sachkontonummern.<br />
		/// <b>0</b> Numerischer Text<br />
		/// <b>1</b> Alpha-Text<br />
		/// </summary>
		public virtual string AlphaFormat
		{
			get { return _alphaFormat; }
			set
			{
				if (_alphaFormat != value)
				{
					_alphaFormat = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(AlphaFormat)));
				}
			}
		}

		/// <summary>
		/// Lizenzierte Programmnummer dieses Programms
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int LizProg
		{
			get { return _lizProg; }
			set
			{
				if (_lizProg != value)
				{
					_lizProg = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(LizProg)));
				}
			}
		}

		/// <summary>
		/// Lizenzierte Programmunternummer dieses Programms
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int LizUnterProg
		{
			get { return _lizUnterProg; }
			set
			{
				if (_lizUnterProg != value)
				{
					_lizUnterProg = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(LizUnterProg)));
				}
			}
		}

		#region lazy loading

		[System.ComponentModel.Browsable(false)]
		public bool AehnlichKontenplanLoaded
		{
			get { return this._aehnlichKontenplanLoaded; }
			set { this._aehnlichKontenplanLoaded = value; }
		}
		/// <summary>
		/// Liefert bzw. ändert die Id des AehnlichKontenplan
		/// </summary>
		public virtual long AehnlichKontenplanId
		{
			get
			{
				// A loaded related chart takes precedence over the stored Id.
				if (this.AehnlichKontenplan != null)
					return this.AehnlichKontenplan.Id;

				return this._aehnlichKontenplanId;
			}
			set
			{
				if (this._aehnlichKontenplanId == value)
					return;
				this._aehnlichKontenplanId = value;
				OnPropertyChanged("AehnlichKontenplanId");
                Changed = true;
				// A loaded chart with a different Id is dropped and marked not loaded so the new
				// Id can be resolved again.
				if ((this._aehnlichKontenplan != null) && (this._aehnlichKontenplan.Id != value))
				{
					this.AehnlichKontenplan = null; // den alten Kontenplan entfernen, er wird nicht mehr gebraucht.
					this._aehnlichKontenplanLoaded = false;
					// Clearing AehnlichKontenplan reset the Id to 0 through its setter, so the
					// requested value is written back here.
					this._aehnlichKontenplanId = value;
					this.OnPropertyChanged("AehnlichKontenplanId");
				}
			}
		}
		/// <summary>
		/// Sets the reference without marking the chart Changed, so filling in a loaded reference
		/// is not treated as an edit.
		/// </summary>
		protected internal void SetAehnlichKontenplan(Kontenplan value, bool raisePropertyChanged)
		{
			this._aehnlichKontenplan = value;
			if (value == null)
			{
				this._aehnlichKontenplanId = 0;
			}
			else
			{
				this._aehnlichKontenplanId = value.Id;
			}

			if (raisePropertyChanged)
				this.OnPropertyChanged("AehnlichKontenplan");
		}

		#endregion


		/// <summary>
		/// String-Darstellung Kontenplan
		/// </summary>
		/// <returns>string</returns>
		public override string ToString()
		{
			return (this.Nummer + " " + this.Bezeichnung);
		}
        #region field
		/// <summary>
		/// Nummer dieses Kontenplans
		/// </summary>
		private long _nummer;

		/// <summary>
		/// Bezeichnung dieses Kontenplans
		/// </summary>
		private string _bezeichnung;

		/// <summary>
		/// Anzahl Stellen dieses Kontenplans
		/// </summary>
		private short _stellen;

		/// <summary>
		/// Wenn dieser Kontenplan geändert worden ist, ist dies der Kontenplan von dem dieser abgeleitet worden ist
		/// </summary>
		private Kontenplan _aehnlichKontenplan;

		/// <summary>
		/// Der Typ dieses Kontenplans.
		/// </summary>
		private KontenplanTypen _typ;

		/// <summary>
		/// Format der Stellen.<br/>
		/// "0" numerisch<br/>
		/// "1" alphabetisch<br/>
		/// </summary>
		private string _alphaFormat;

		/// <summary>
		/// Programmnummer der Datei Lizenz.ini
		/// </summary>
		private int _lizProg;

		/// <summary>
		/// Programmunternummer der Datei Lizenz.ini
		/// </summary>
		private int _lizUnterProg;

		#region lazy loading

		private bool _aehnlichKontenplanLoaded;
		private long _aehnlichKontenplanId;

		#endregion

		#endregion

		#region static methods
		/// <summary>
		/// Überprüft zwei Kontenpläne auf "inhaltliche" Gleichheit
		/// </summary>
		/// <param name="x">ein Kontenplan</param>
		/// <param name="y">der andere Kontenplan</param>
		/// <returns>true wenn die Kontenpläne inhaltlich gleich sind, ansonsten false</returns>
		public static bool BaseObjectEquals(Kontenplan x, Kontenplan y)
		{
			return (BaseObjectEquals(x, y, true, null));
		}
		/// <summary>
		/// Überprüft zwei BaseObjects auf "inhaltliche" Gleichheit.
		/// </summary>
		/// <param name="x">ein Kontenplan</param>
		/// <param name="y">der andere der andere Kontenplan</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">wenn true wird ein Array der Länge 0 und null als identisch aufgefasst</param>
		/// <param name="ignoreProperty">gibt Eigenschaftsnamen an die bei der Abfrage ignoriert werden sollen.
		/// Wird für einen Namen (string) true zurückgegeben dann wird dieses Abfrage ignoriert.
		/// </param>
		/// <returns>true wenn die Kontenpläne inhaltlich gleich sind, ansonsten false</returns>
		public static bool BaseObjectEquals(Kontenplan x, Kontenplan y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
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

			if (ignoreProperty != null && ignoreProperty("Bezeichnung"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.Bezeichnung != y.Bezeichnung)
				return false;

			if (ignoreProperty != null && ignoreProperty("Stellen"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.Stellen != y.Stellen)
				return false;

			if (ignoreProperty != null && ignoreProperty("AehnlichKontenplanId"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.AehnlichKontenplanId != y.AehnlichKontenplanId)
				return false;

			if (ignoreProperty != null && ignoreProperty("Typ"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.Typ != y.Typ)
				return false;

			if (ignoreProperty != null && ignoreProperty("AlphaFormat"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.AlphaFormat != y.AlphaFormat)
				return false;

			if (ignoreProperty != null && ignoreProperty("LizProg"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.LizProg != y.LizProg)
				return false;

			if (ignoreProperty != null && ignoreProperty("LizUnterProg"))
			{
				// Abfrage ignorieren überspringen
			}
			else if (x.LizUnterProg != y.LizUnterProg)
				return false;

			#endregion
			// hier angekommen sind alle überprüft worden und keine Abweichungen aufgetreten
			return true;
		}

		#endregion
	}
}
