/*
 * Produces a date for a placeholder, chosen by the area (Aktiva, Passiva, Aufwand, Ertrag) of the
 * position currently being reported. The Text1 argument holds a list of Positionszeitraum settings
 * in a custom string format. FromStringPositionszeitraeume turns that list into one entry per
 * area. ToStringPositionszeitraeume writes settings back and merges areas with identical settings
 * into one flag value. GetKuerzelValue asks the Baustein through OnBericht for the current
 * Gliederung and Position, looks up the position's area, takes that area's setting or the Default
 * one, and formats the resulting date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

using Vallalia.ComponentModel;
using Vallalia.Beratung.Design;
using Vallalia.Beratung.Objects;

namespace Vallalia.Beratung
{
	/// <summary>
	/// Beschreibung für Positionszeitraum.
	/// </summary>
	class BausteinKuerzelPositionszeitraum : BausteinKuerzelBase
	{
		#region Constructors

		public BausteinKuerzelPositionszeitraum(BausteinKuerzelTyp typ) : base(typ) { }

		#endregion Constructors

		#region Properties

		public override BausteinGruppen Gruppe
		{
			get { return BausteinGruppen.Zeitraumsdaten; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Only Positionzeitraum takes an argument: Text1, which carries the encoded settings list.
		/// </summary>
		public override List<List<ArgumentenNamen>> GetAllowedArguments()
		{
			List<List<ArgumentenNamen>> retValue = new List<List<ArgumentenNamen>>();
			if (Typ == BausteinKuerzelTyp.Positionzeitraum)
			{
				retValue.Add(new List<ArgumentenNamen>(new[] { ArgumentenNamen.Text1 }));
			}
			return retValue;
		}

		public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
		{
			string value = string.Empty;
			if (Typ == BausteinKuerzelTyp.Positionzeitraum)
			{
				// The Baustein fills in Gliederung and Position through OnBericht. Zero in either
				// one means there is no position, and the value stays empty.
				BerichtEventArgs berichtParams = new BerichtEventArgs(Typ);
				baustein.OnBericht(berichtParams);

				BausteinGliederungPosition gPos = null;
				// Positions are looked up only for a Mandant address.
				if (berichtParams.Gliederung != 0 && berichtParams.Position != 0
					&& baustein.BausteinAdresse.IsMandant)
				{
					BausteinGliederung bGliederung = baustein.GetGliederung(baustein.BausteinAdresse, (int)berichtParams.Gliederung);
					if (bGliederung != null) gPos = bGliederung.FindPosByNummer((int)berichtParams.Position);
				}

				if (gPos != null)
				{
					PositionBereich bereich = PositionBereich.Default;
					// Bereich values not listed here keep Default, so only the Default setting can
					// apply to them.
					switch (gPos.Bereich)
					{
						case GliederungBereich.Aktiva:
							bereich = PositionBereich.Aktiva;
							break;
						case GliederungBereich.Passiva:
							bereich = PositionBereich.Passiva;
							break;
						case GliederungBereich.Aufwand:
							bereich = PositionBereich.Aufwand;
							break;
						case GliederungBereich.Ertrag:
							bereich = PositionBereich.Ertrag;
							break;
					}

					string argZeitraeume = arguments[ArgumentenNamen.Text1] != null ? arguments[ArgumentenNamen.Text1].Text : string.Empty;
					Dictionary<PositionBereich, Positionszeitraum> zeitraueme = FromStringPositionszeitraeume(argZeitraeume);

					Positionszeitraum zeitraum;
					// Positionsspez keine Einstellung gefunden -> Defaultselection
					if (!zeitraueme.TryGetValue(bereich, out zeitraum) && bereich != PositionBereich.Default)
						zeitraueme.TryGetValue(PositionBereich.Default, out zeitraum);

					// If no setting matches, zeitraum stays null and the value stays empty.
					if (zeitraum != null)
					{
						DateTime datetime = DateTime.MinValue;
						// Each DatumTyp picks a Kuerzel type and a reference date: the Bilanz
						// types use StichTagBilanz and the Fibu types use StichTagFibu. The
						// Stichtag cases pass this placeholder's own Typ. Zeitraum and
						// ZeitraumMonat are passed on unchanged. DatumTyp.None leaves the date at
						// MinValue.
						switch (zeitraum.Typ)
						{
							case DatumTyp.BilanzBeginnWj:
								datetime = baustein.GetZeitraumDateTimeEx(
									baustein.BausteinAdresse, BausteinKuerzelTyp.WJBeginn, baustein.StichTagBilanz,
									zeitraum.Zeitraum, zeitraum.ZeitraumMonat, false);
								break;
							case DatumTyp.BilanzEndeWj:
								datetime = baustein.GetZeitraumDateTimeEx(
									baustein.BausteinAdresse, BausteinKuerzelTyp.WJEnde, baustein.StichTagBilanz,
									zeitraum.Zeitraum, zeitraum.ZeitraumMonat, false);
								break;
							case DatumTyp.BilanzStichtag:
								datetime = baustein.GetZeitraumDateTimeEx(
									baustein.BausteinAdresse, Typ, baustein.StichTagBilanz,
									zeitraum.Zeitraum, zeitraum.ZeitraumMonat, false);
								break;
							case DatumTyp.FibuBeginnWj:
								datetime = baustein.GetZeitraumDateTimeEx(
									baustein.BausteinAdresse, BausteinKuerzelTyp.WJBeginnFibu, baustein.StichTagFibu,
									zeitraum.Zeitraum, zeitraum.ZeitraumMonat, false);
								break;
							case DatumTyp.FibuEndeWj:
								datetime = baustein.GetZeitraumDateTimeEx(
									baustein.BausteinAdresse, BausteinKuerzelTyp.WJEndeFibu, baustein.StichTagFibu,
									zeitraum.Zeitraum, zeitraum.ZeitraumMonat, false);
								break;
							case DatumTyp.FibuStichtag:
								datetime = baustein.GetZeitraumDateTimeEx(
									baustein.BausteinAdresse, Typ, baustein.StichTagFibu,
									zeitraum.Zeitraum, zeitraum.ZeitraumMonat, false);
								break;
						}
						// MinValue means no date. Otherwise the format defaults to dd.MM.yyyy when
						// Formatierung is empty.
						if (datetime != DateTime.MinValue)
							value = datetime.ToString(string.IsNullOrEmpty(zeitraum.Formatierung) ? "dd.MM.yyyy" : zeitraum.Formatierung);
					}
				}
			}

			// The list always holds exactly one entry, which may be empty.
			List<string> retValue = new List<string>();
			retValue.Add(value);

			return retValue;
		}

		#region string-Collection uses custom format
		/// <summary>
		/// Splits the text at SepZrList and parses each non-empty piece. A Default entry is stored
		/// under Default. A flag combination is split into one copy per set flag; for example,
		/// '3;1;-1;;' gives separate Aktiva and Passiva entries, both BilanzBeginnWj with Zeitraum
		/// -1. A piece without exactly five fields parses as a Default entry. Dictionary.Add throws
		/// ArgumentException when two pieces cover the same area.
		/// </summary>
		internal static Dictionary<PositionBereich, Positionszeitraum> FromStringPositionszeitraeume(string aufbau)
		{
			Dictionary<PositionBereich, Positionszeitraum> retValue = new Dictionary<PositionBereich, Positionszeitraum>();

			if (string.IsNullOrEmpty(aufbau)) return retValue;

			// Substrings extrahieren
			string[] zeitraueme = aufbau.Split(new string[] { SepZrList }, StringSplitOptions.None);
			foreach (string zeitraum in zeitraueme)
			{
				if (string.IsNullOrEmpty(zeitraum)) continue;
				Positionszeitraum pz = new Positionszeitraum();
				pz.FromString(zeitraum);

				if (pz.Bereich == PositionBereich.Default) retValue.Add(pz.Bereich, pz);
				else
				{
					foreach (PositionBereich bereich in Enum.GetValues(typeof(PositionBereich)))
					{
						if (bereich == PositionBereich.Default)
							continue;

						if ((pz.Bereich & bereich) != 0)
						{
							// Parsing afresh for each area keeps the entries as separate objects,
							// so changing one area's entry does not affect the others.
							Positionszeitraum pzNew = new Positionszeitraum();
							pzNew.FromString(zeitraum);
							pzNew.Bereich = bereich;
							retValue.Add(pzNew.Bereich, pzNew);
						}
					}
				}
			}

			return retValue;
		}

		/// <summary>
		/// Takes entries one at a time from a copy of the list and drops invalid ones. A
		/// non-Default entry absorbs every later non-Default entry with the same settings by OR-ing
		/// their Bereich, and the absorbed entries are removed so they are not written again.
		/// Example: Aktiva and Ertrag with equal settings become one entry with Bereich 5. The OR
		/// changes Bereich on the caller's object.
		/// </summary>
		internal static string ToStringPositionszeitraeume(IEnumerable<Positionszeitraum> collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");

			List<Positionszeitraum> temp = new List<Positionszeitraum>(collection);

			string retValue = string.Empty;
			while (temp.Count > 0)
			{
				Positionszeitraum zr = temp[0];
				temp.RemoveAt(0);

				if (!zr.ValidSettings)
					continue;

				if (zr.Bereich != PositionBereich.Default)
				{
					List<Positionszeitraum> pzList = new List<Positionszeitraum>();
					foreach (Positionszeitraum pzCheck in temp)
					{
						if (pzCheck.Bereich == PositionBereich.Default)
							continue;

						if (zr.SameSettings(pzCheck))
							pzList.Add(pzCheck);
					}

					if (pzList.Count > 0)
					{
						foreach (Positionszeitraum pz in pzList)
						{
							zr.Bereich |= pz.Bereich;
							temp.Remove(pz);
						}
					}
				}

				// Entries are joined with SepZrList, the same separator
				// FromStringPositionszeitraeume splits on.
				retValue = Common.Strings.AppendText(retValue, SepZrList) + zr.ToString();
			}
			return retValue;
		}
		#endregion string-Collection uses custom format
		#endregion Methods

		#region Member

		/// <summary>
		/// SepZr separates the five fields of one setting, and SepZrList separates settings. A ';'
		/// in Formatierung makes FromString find more than five fields and skip the entry; a '|'
		/// splits the entry apart.
		/// </summary>
		private const string SepZr = ";";
		private const string SepZrList = "|";

		#endregion Member

		#region Nested Types

		/// <summary>
		/// These are flag values, so one stored setting can cover several areas. Default 0 means no
		/// specific area.
		/// </summary>
		[Flags]
		[TypeConverter(typeof(DescriptiveEnumConverter))]
		internal enum PositionBereich
		{
			[Description("Standard")]
			Default = 0,
			Aktiva = 1,
			Passiva = 2,
			Ertrag = 4,
			Aufwand = 8,
		}

		[TypeConverter(typeof(DescriptiveEnumConverter))]
		internal enum DatumTyp
		{
			[Description("Undefiniert")]
			None = 0,
			[Description("(Bilanz) Beginn Wirtschaftsjahr")]
			BilanzBeginnWj,
			[Description("(Bilanz) Ende Wirtschaftsjahr")]
			BilanzEndeWj,
			[Description("(Bilanz) Stichtag")]
			BilanzStichtag,
			[Description("(Fibu) Beginn Wirtschaftsjahr")]
			FibuBeginnWj,
			[Description("(Fibu) Ende Wirtschaftsjahr")]
			FibuEndeWj,
			[Description("(Fibu) Stichtag")]
			FibuStichtag,
		}

		/// <summary>
		/// Holds one date setting. Each setter raises PropertyChanged only when the value actually
		/// changes.
		/// </summary>
		internal sealed class Positionszeitraum : INotifyPropertyChanged
		{
			#region Properties, IPropertyChanged

			[TypeConverter(typeof(DescriptiveEnumConverter))]
			[DisplayName("Positionsbereich")]
			[RefreshProperties(RefreshProperties.All)]
			public PositionBereich Bereich
			{
				get { return bereich; }
				set
				{
					if (bereich != value)
					{
						bereich = value;
						OnPropertyChanged("Bereich");
					}
				}
			}

			[DisplayName("Datumstyp")]
			[RefreshProperties(RefreshProperties.All)]
			public DatumTyp Typ
			{
				get { return typ; }
				set
				{
					if (typ != value)
					{
						typ = value;
						OnPropertyChanged("Typ");
					}
				}
			}

			[DisplayName("Zeitraum +/-")]
			[Description("Bestimmen Sie den Zeitraum für die Wertefindung"
				+ "(-1 Vorzeitraum, 0 akt. Zeitraum, +1 Planzeitraum)")]
			[RefreshProperties(RefreshProperties.All)]
			public int Zeitraum
			{
				get { return zeitraum; }
				set
				{
					if (zeitraum != value)
					{
						zeitraum = value;
						OnPropertyChanged("Zeitraum");
					}
				}
			}

			[DisplayName("Zeitraum Monat +/-")]
			[Description("Bestimmen Sie den Zeitraum für die Wertefindung "
				+ "(-1 Vormonat, 0 akt. Monat, +1 Planmonat)")]
			[RefreshProperties(RefreshProperties.All)]
			public int ZeitraumMonat
			{
				get { return zeitraumMonat; }
				set
				{
					if (zeitraumMonat != value)
					{
						zeitraumMonat = value;
						OnPropertyChanged("ZeitraumMonat");
					}
				}
			}

			[Editor(typeof(FormatEditor), typeof(UITypeEditor))]
			[FormatEditor.Format(FormatEditor.FormatTyp.DateTime)]
			[Description("Formatierung / Darstellungsform")]
			[RefreshProperties(RefreshProperties.All)]
			public string Formatierung
			{
				get { return formatierung; }
				set
				{
					if (formatierung != value)
					{
						formatierung = value;
						OnPropertyChanged("Formatierung");
					}
				}
			}

			/// <summary>
			/// Bereich is ignored here, so an entry with only an area set counts as empty and is
			/// skipped on writing.
			/// </summary>
			public bool ValidSettings
			{
				get
				{
					return (Typ != DatumTyp.None || Zeitraum != 0 || ZeitraumMonat != 0)
						|| !string.IsNullOrEmpty(Formatierung);
				}
			}

			public event PropertyChangedEventHandler PropertyChanged;

			private void OnPropertyChanged(string propertyName)
			{
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}

			#endregion Properties, IPropertyChanged

			#region Member

			private PositionBereich bereich = PositionBereich.Default;
			private DatumTyp typ = DatumTyp.None;
			private int zeitraum = 0;
			private int zeitraumMonat = 0;
			private string formatierung;

			#endregion Member

			#region Methods

			/// <summary>
			/// Compares every field except Bereich, which is what lets ToStringPositionszeitraeume
			/// merge areas. A null argument throws ArgumentNullException.
			/// </summary>
			internal bool SameSettings(Positionszeitraum other)
			{
				if (other == null) throw new ArgumentNullException("other");
				return typ == other.typ
					&& zeitraum == other.zeitraum
					&& zeitraumMonat == other.zeitraumMonat
					&& string.Equals(formatierung, other.formatierung);
			}

			/// <summary>
			/// Writes five fields separated by SepZr, leaving default values empty. Example: Aktiva
			/// with FibuStichtag and nothing else gives '1;6;;;'.
			/// </summary>
			public override string ToString()
			{
				string val = string.Empty;
				if (Bereich != PositionBereich.Default) val += (int)Bereich;

				val += SepZr;
				if (Typ != DatumTyp.None) val += (int)Typ;

				val += SepZr;
				if (Zeitraum != 0) val += Zeitraum;

				val += SepZr;
				if (ZeitraumMonat != 0) val += ZeitraumMonat;

				val += SepZr;
				val += Formatierung;

				return val;
			}

			/// <summary>
			/// Requires exactly five fields; otherwise nothing changes. Empty or non-numeric fields
			/// keep their current value, which matches ToString writing defaults as empty fields.
			/// </summary>
			public void FromString(string funkString)
			{
				if (string.IsNullOrEmpty(funkString)) return;

				string[] values = funkString.Split(new string[] { SepZr }, StringSplitOptions.None);
				if (values.Length != 5) return;

				int intValue;
				if (values.Length > 0 && int.TryParse(values[0], out intValue))
					bereich = (PositionBereich)intValue;

				if (values.Length > 1 && int.TryParse(values[1], out intValue))
					typ = (DatumTyp)intValue;

				if (values.Length > 2 && int.TryParse(values[2], out intValue))
					zeitraum = intValue;

				if (values.Length > 3 && int.TryParse(values[3], out intValue))
					zeitraumMonat = intValue;

				if (values.Length > 4)
					formatierung = values[4];
			}

			#endregion Methods
		}

		#endregion Nested Types
	}
}
