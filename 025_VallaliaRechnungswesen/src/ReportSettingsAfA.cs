/*
 * Holds the settings of an AfA report and converts them to and from a delimited settings string.
 * The outer object keeps the report kind (TypeAfA) and the balance source (WertHerkunft), and it
 * owns one WgListe, one FmListe and one IabListe, all created in the constructor. Changes inside a
 * list are raised again on the outer object under the list's property name.
 * CreateInheritedSettings writes the outer fields and then only the list that matches TypeAfA.
 * ParseInheritedSettings reads the outer fields first, so the TypeAfA just parsed decides which
 * list reads the second segment. Each list writes its fields by position and reads them back by
 * index, using defaults for fields that are missing or cannot be parsed.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Einstellungen für AfA-Auswertungen
	/// </summary>
	[Serializable]
	public sealed class ReportSettingsAfA : ReportSettingsBase
	{
		#region private members
		/// <summary>
		/// Balance source. The value Undefiniert is written as an empty field, and an empty or
		/// non-numeric field is read back as Undefiniert.
		/// </summary>
		private BuchungBilanzTypen wertHerkunft;
		/// <summary>
		/// Only reachable through ESt. It is not part of the string built by
		/// CreateInheritedSettings.
		/// </summary>
		private ReportArgumentsAfaESt est;
		/// <summary>
		/// The three lists are created once in the constructor and never replaced. Parsing only
		/// changes their properties, so the PropertyChanged subscriptions made there stay attached
		/// to the live objects.
		/// </summary>
		private readonly WgListe listeWg;
		private readonly FmListe listeFm;
		private readonly IabListe listeIab;

		/// <summary>
		/// Decides which list is serialized and parsed. ParseOwnSettings can overwrite it from a
		/// stored string through the private setter of TypeAfA.
		/// </summary>
		private Design.ReportAfATypes typeAfA;
		#endregion

		#region ctor
		/// <summary>
		/// Subscribes to each list so that an edit to any list field is reported as a change of
		/// this settings object.
		/// </summary>
		internal ReportSettingsAfA(Design.ReportAfATypes typeAfA)
		{
			this.typeAfA = typeAfA;
			listeWg = new WgListe();
			listeWg.PropertyChanged += listeWg_PropertyChanged;
			listeFm = new FmListe();
			listeFm.PropertyChanged += listeFm_PropertyChanged;
			listeIab = new IabListe();
			listeIab.PropertyChanged += listeIab_PropertyChanged;
		}
		#endregion

		public override ReportTypes Type { get { return ReportTypes.AfA; }	}

		#region public properties
		/// <summary>
		/// The setter raises PropertyChanged only when the value differs from the stored one.
		/// </summary>
		[DisplayName("Bilanzwert")]
		[Description("Bestimmt ob die AfA mit Handels- oder Steuerbilanzwerten geliefert werden soll")]
		public override BuchungBilanzTypen WertHerkunft
		{ 
			get { return wertHerkunft; }
			set
			{
				if( wertHerkunft != value )
				{
					wertHerkunft = value;
					OnPropertyChanged( "WertHerkunft");
				}
			} 
		}

		/// <summary>
		/// Handelsbilanz and Steuerbilanz both map to AfaAnlage. Any other value, including
		/// Undefiniert, throws InvalidOperationException. For example, after parsing a string whose
		/// second own-settings field is empty, reading this property throws until WertHerkunft is
		/// set.
		/// </summary>
		public override Vallalia.DokumentHerkunft AuswertungHerkunft
		{
			get
			{
				if( this.WertHerkunft == BuchungBilanzTypen.Handelsbilanz )
					return Vallalia.DokumentHerkunft.AfaAnlage;
				else if( this.WertHerkunft == BuchungBilanzTypen.Steuerbilanz )
					return Vallalia.DokumentHerkunft.AfaAnlage;
				else
					throw new InvalidOperationException( "Bilanzwert " + this.WertHerkunft.ToString() + " für diese Auswertung ungültig.");
			}
		}

		/// <summary>
		/// Maps the AfA report kind to the Kanzlei evaluation type. Eroeffnungsbilanz maps to
		/// WgListe and not to a value of its own. A number parsed into TypeAfA that is not a
		/// defined member falls to None.
		/// </summary>
		public override Vallalia.Kanzlei.ProzAuswertungstyp VallaliaMandantAuswertungstyp
		{
			get
			{
				switch( this.TypeAfA )
				{
					case Design.ReportAfATypes.Abschreibungslisten:
						return Vallalia.Kanzlei.ProzAuswertungstyp.Abschreibungslisten;
					case Design.ReportAfATypes.Anlagengitter:
						return Vallalia.Kanzlei.ProzAuswertungstyp.Anlagengitter;
					case Design.ReportAfATypes.Eroeffnungsbilanz:
						return Vallalia.Kanzlei.ProzAuswertungstyp.WgListe;
					case Design.ReportAfATypes.EntwicklungAnlag:
						return Vallalia.Kanzlei.ProzAuswertungstyp.EntwicklungAnlag;
					case Design.ReportAfATypes.Foerderung:
						return Vallalia.Kanzlei.ProzAuswertungstyp.Foerderung;
					case Design.ReportAfATypes.Investitionsabzugsbetrag:
						return Vallalia.Kanzlei.ProzAuswertungstyp.Investitionsabzugsbetrag;
					case Design.ReportAfATypes.SteuerlichesVerzeichnis:
						return Vallalia.Kanzlei.ProzAuswertungstyp.SteuerlichesVerzeichnis;
					case Design.ReportAfATypes.WgListe:
						return Vallalia.Kanzlei.ProzAuswertungstyp.WgListe;
					default:
						return Vallalia.Kanzlei.ProzAuswertungstyp.None;
				}
			}
		}

		/// <summary>
		/// Forwards to ListeWg for the six kinds whose settings are stored in ListeWg, the same set
		/// used in ParseInheritedSettings and CreateInheritedSettings. For Foerderung,
		/// Investitionsabzugsbetrag or any other value, the getter returns false and the setter
		/// does nothing, so the value in ListeWg stays as it was.
		/// </summary>
		public override bool UseVerdichtungskonto
		{
			get
			{
				switch( this.TypeAfA )
				{
					case Design.ReportAfATypes.WgListe:
					case Design.ReportAfATypes.Abschreibungslisten:
					case Design.ReportAfATypes.EntwicklungAnlag:
					case Design.ReportAfATypes.SteuerlichesVerzeichnis:
					case Design.ReportAfATypes.Anlagengitter:
					case Design.ReportAfATypes.Eroeffnungsbilanz:
						return this.ListeWg.UseVerdichtungskonto;
					default:
						return false;
				}
			}
			set
			{
				switch( this.TypeAfA )
				{
					case Design.ReportAfATypes.WgListe:
					case Design.ReportAfATypes.Abschreibungslisten:
					case Design.ReportAfATypes.EntwicklungAnlag:
					case Design.ReportAfATypes.SteuerlichesVerzeichnis:
					case Design.ReportAfATypes.Anlagengitter:
					case Design.ReportAfATypes.Eroeffnungsbilanz:
						this.ListeWg.UseVerdichtungskonto = value;
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// The private setter is used by ParseOwnSettings when a stored type number is read.
		/// </summary>
		public Design.ReportAfATypes TypeAfA
		{
			get { return typeAfA; }
			private set { typeAfA = value; }
		}

		/// <summary>
		/// Hidden from property grids. Unlike the other setters, this one raises PropertyChanged on
		/// every assignment, even when the same reference is assigned again.
		/// </summary>
		[Browsable(false)]
		public ReportArgumentsAfaESt ESt
		{
			get { return est; }
			set
			{
				est = value;
				OnPropertyChanged( "ESt");
			}
		}

		/// <summary>
		/// Read-only reference. Callers change the WG list through its properties, and each change
		/// bubbles up as "ListeWg".
		/// </summary>
		[DisplayName("WG-Liste")]
		[Description("Einstellungen der WG-Liste")]
		public WgListe ListeWg
		{
			get { return listeWg; }
		}

		[DisplayName("Fördermittelliste")]
		[Description("Einstellungen der Fördermittelliste")]
		public FmListe ListeFm
		{
			get { return listeFm; }
		}

		[DisplayName("IAB-Liste")]
		[Description("Einstellungen für IAB-Liste")]
		public IabListe ListeIab
		{
			get { return listeIab; }
		}
		#endregion

		/// <summary>
		/// Expects the layout written by CreateInheritedSettings: own settings, BigIsolator, list
		/// settings, BigIsolator. Example: own segment "A" and list segment "B" give the parts "A",
		/// "B" and an empty third part, and the third part is ignored.
		/// </summary>
		public override void ParseInheritedSettings(string inhString)
		{
			// Appending string.Empty turns null into "", so Split returns at least one element and
			// the first check always passes. StringSplitOptions.None keeps empty parts, so segment
			// positions stay fixed.
			string[] settings = ( inhString + string.Empty).Split( new string[] { ReportUtils.BigIsolator}, StringSplitOptions.None);
			if( settings.Length > 0 )
				ParseOwnSettings( settings[0]);
			// When the string contains no BigIsolator, only the own settings are read and all
			// three lists keep their current values.
			if( settings.Length > 1 )
			{
				// This set of kinds must match the one in CreateInheritedSettings. Otherwise a
				// list would be written under one kind and read under another.
				if( TypeAfA == Design.ReportAfATypes.Abschreibungslisten ||
					TypeAfA == Design.ReportAfATypes.EntwicklungAnlag ||
					TypeAfA == Design.ReportAfATypes.WgListe ||
					TypeAfA == Design.ReportAfATypes.SteuerlichesVerzeichnis ||
					TypeAfA == Design.ReportAfATypes.Anlagengitter ||
					TypeAfA == Design.ReportAfATypes.Eroeffnungsbilanz)
					this.ListeWg.ParseSettings( settings[1]);
				else if( TypeAfA == Design.ReportAfATypes.Foerderung )
					this.ListeFm.ParseSettings( settings[1]);
				else if( TypeAfA == Design.ReportAfATypes.Investitionsabzugsbetrag )
					this.ListeIab.ParseSettings( settings[1]);
			}
		}

		/// <summary>
		/// Writes only the list that belongs to the current TypeAfA. The other two lists are not
		/// persisted. For a kind outside the three branches, the middle segment stays empty.
		/// </summary>
		public override string CreateInheritedSettings()
		{
			string inhSettings = string.Empty;
			inhSettings += CreateOwnSettings();
			inhSettings += ReportUtils.BigIsolator;
			if( TypeAfA == Design.ReportAfATypes.Abschreibungslisten ||
				TypeAfA == Design.ReportAfATypes.EntwicklungAnlag ||
				TypeAfA == Design.ReportAfATypes.WgListe ||
				TypeAfA == Design.ReportAfATypes.SteuerlichesVerzeichnis ||
				TypeAfA == Design.ReportAfATypes.Anlagengitter ||
				TypeAfA == Design.ReportAfATypes.Eroeffnungsbilanz )
				inhSettings += this.ListeWg.CreateSettings();
			else if( TypeAfA == Design.ReportAfATypes.Foerderung )
				inhSettings += this.ListeFm.CreateSettings();
			else if( TypeAfA == Design.ReportAfATypes.Investitionsabzugsbetrag )
				inhSettings += this.ListeIab.CreateSettings();
			else
				inhSettings += string.Empty;
			// The closing BigIsolator produces an empty third part when parsing, and
			// ParseInheritedSettings skips that part.
			inhSettings += ReportUtils.BigIsolator;
			return inhSettings;
		}

		/// <summary>
		/// When the first field is not a number, TypeAfA keeps its current value. The second field
		/// always overwrites WertHerkunft, and a missing or invalid field resets it to Undefiniert.
		/// </summary>
		private void ParseOwnSettings( string ownSettings)
		{
			int iHelp;
			string[] settings = ( ownSettings + string.Empty).Split( new string[] { ReportUtils.SmallIsolator}, StringSplitOptions.None);

			// A number that is not a defined ReportAfATypes value is still cast and stored.
			// VallaliaMandantAuswertungstyp then yields None for it.
			if( settings.Length > 0 && int.TryParse( settings[0], out iHelp) )
				TypeAfA = (Design.ReportAfATypes)iHelp;
			// This mirrors CreateOwnSettings, which writes nothing for Undefiniert, so an empty
			// field comes back as Undefiniert.
			if( settings.Length > 1 && int.TryParse( settings[1], out iHelp) )
				WertHerkunft = (BuchungBilanzTypen)iHelp;
			else
				WertHerkunft = BuchungBilanzTypen.Undefiniert;
		}

		/// <summary>
		/// TypeAfA is always written as its enum number. WertHerkunft is written only when it is
		/// not Undefiniert, so for Undefiniert the string holds the type number followed by two
		/// SmallIsolators before trimming.
		/// </summary>
		private string CreateOwnSettings()
		{
			string ownSettings = string.Empty;
			ownSettings += (int)TypeAfA;
			ownSettings += ReportUtils.SmallIsolator;
			if( WertHerkunft != BuchungBilanzTypen.Undefiniert )
				ownSettings += (int)WertHerkunft;
			ownSettings += ReportUtils.SmallIsolator;
			ownSettings = ReportUtils.TrimUnusedIsolators( ownSettings, ReportUtils.SmallIsolator);
			return ownSettings;
		}

		#region private event handlers
		/// <summary>
		/// Each handler drops the inner property name and reports only which list changed, so a
		/// listener on the outer object sees "ListeWg", "ListeFm" or "ListeIab".
		/// </summary>
		private void listeWg_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged( "ListeWg");
		}
		private void listeFm_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged( "ListeFm");
		}
		private void listeIab_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged( "ListeIab");
		}

		#endregion

		#region class WgListe
		/// <summary>
		/// Filter and layout options for the WG-based AfA reports. Its fields are stored as a
		/// SmallIsolator-separated string in a fixed order that ParseSettings and CreateSettings
		/// must both keep.
		/// </summary>
		[Serializable]
		public sealed class WgListe : System.ComponentModel.INotifyPropertyChanged
		{
			#region public members
			/// <summary>
			/// The event's backing delegate is excluded from serialization, so subscribers are not
			/// serialized with the list.
			/// </summary>
			[field: NonSerialized]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// The null check skips raising the event when nobody has subscribed.
			/// </summary>
			private void OnPropertyChanged( string propertyName)
			{
				if( PropertyChanged != null )
					PropertyChanged( this, new PropertyChangedEventArgs( propertyName));
			}
			#endregion            

			#region private members
			/// <summary>
			/// A value of 0 means no bound. CreateSettings writes nothing for values of 0 or below,
			/// and parsing an empty field gives 0, so a negative bound is read back as 0.
			/// </summary>
			private Int64 nummerVon;
			private Int64 nummerBis;
			private string konto;
			private string searchInBezeichnung;
			private string searchInSuchname;
			private string kostenstelle;
			private string kostentraeger;
			private bool verdichtetGWG;
			private bool verdichtetGWGPool;
			/// <summary>
			/// The constructor default is WgMitKontensummen, but ParseSettings falls back to
			/// NurWirtschaftsgueter when the field is missing or invalid.
			/// </summary>
			private WgListeGruppierung gruppierung;
			/// <summary>
			/// 0 means no year given. CreateSettings writes the value only when it is greater than
			/// 0.
			/// </summary>
			private int iabGebildetFuer;
			private bool wgsOhneWerteAusblenden;
			private bool konsolidiert;
			private bool konsolidiertEinzelausweis;
			private bool showZusatztext;
			private bool useVerdichtungskonto;
			#endregion

			#region ctor
			/// <summary>
			/// Sets the grouping default used until the first parse.
			/// </summary>
			internal WgListe()
			{
				gruppierung = WgListeGruppierung.WgMitKontensummen;
			}
			#endregion

			#region public methods
			/// <summary>
			/// Like every setter in these lists, it raises PropertyChanged only on a real change,
			/// so parsing a string that matches the current values raises no events.
			/// </summary>
			[DisplayName("Nummer Von")]
			[Description("Angabe wenn Wirtschaftsgüter erst ab einer Nummer gedruckt werden sollen")]
			public Int64 NummerVon
			{
				get { return nummerVon; }
				set
				{
					if( nummerVon != value )
					{
						nummerVon = value;
						OnPropertyChanged( "NummerVon");
					}
				}
			}

			[DisplayName("Nummer Bis")]
			[Description("Angabe wenn Wirtschaftsgüter nur bis zu einer Nummer gedruckt werden sollen")]
			public Int64 NummerBis
			{
				get { return nummerBis; }
				set
				{
					if( nummerBis != value )
					{
						nummerBis = value;
						OnPropertyChanged( "NummerBis");
					}
				}
			}

			/// <summary>
			/// Held unescaped in memory. ConvertToEscaping is applied only when serializing, and
			/// ConvertFromEscaping when parsing.
			/// </summary>
			[DisplayName("Konto")]
			[Description("Angabe wenn Wirtschaftsgüter nur von bestimmte Konten gedruckt werden sollen (Kontenbereichangabe erlaubt, z.B.: '50;51;1000-2000')")]
			public string Konto
			{
				get { return konto; }
				set
				{
					if( konto != value )
					{
						konto = value;
						OnPropertyChanged( "Konto");
					}
				}
			}

			[DisplayName("Suche Bezeichnung")]
			[Description("Sucht in der WG-Bezeichnung nach angegebenem Suchtext")]
			public string SearchInBezeichnung
			{
				get { return searchInBezeichnung; }
				set
				{
					if( searchInBezeichnung != value )
					{
						searchInBezeichnung = value;
						OnPropertyChanged( "SearchInBezeichnung");
					}
				}
			}

			[DisplayName("Suche Suchname")]
			[Description("Sucht im WG-Suchnamen nach angegebenem Suchtext")]
			public string SearchInSuchname
			{
				get { return searchInSuchname; }
				set
				{
					if( searchInSuchname != value )
					{
						searchInSuchname = value;
						OnPropertyChanged( "SearchInSuchname");
					}
				}
			}

			[DisplayName("Kostenstelle")]
			[Description("Angabe wenn Wirtschaftsgüter nur von bestimmte Kostenstellen gedruckt werden sollen (Kostenstellenbereichangabe erlaubt, z.B.: '100;101;200-250'")]
			public string Kostenstelle
			{
				get { return kostenstelle; }
				set
				{
					if( kostenstelle != value )
					{
						kostenstelle = value;
						OnPropertyChanged( "Kostenstelle");
					}
				}
			}

			[DisplayName("Kostenträger")]
			[Description("Angabe wenn Wirtschaftsgüter nur von bestimmte Kostenträger gedruckt werden sollen (Kostenstellenbereichangabe erlaubt, z.B.: '100;101;200-250'")]
			public string Kostentraeger
			{
				get { return kostentraeger; }
				set
				{
					if( kostentraeger != value )
					{
						kostentraeger = value;
						OnPropertyChanged( "Kostentraeger");
					}
				}
			}

			/// <summary>
			/// Stored as "1" when true and as an empty field when false. The same holds for every
			/// bool in this list.
			/// </summary>
			[DisplayName("GWG verdichtet")]
			[Description("Bestimmt ob GWG verdichtet angezeigt werden soll")]
			[TypeConverter( typeof( Vallalia.ComponentModel.JaNeinConverter))]
			public bool VerdichtetGWG
			{
				get { return verdichtetGWG; }
				set
				{
					if( verdichtetGWG != value )
					{
						verdichtetGWG = value;
						OnPropertyChanged( "VerdichtetGWG");
					}
				}
			}

			[DisplayName("GWG-Pool verdichtet")]
			[Description("Bestimmt ob GWG-Pool verdichtet angezeigt werden soll")]
			[TypeConverter( typeof( Vallalia.ComponentModel.JaNeinConverter))]
			public bool VerdichtetGWGPool
			{
				get { return verdichtetGWGPool; }
				set
				{
					if( verdichtetGWGPool != value )
					{
						verdichtetGWGPool = value;
						OnPropertyChanged( "VerdichtetGWGPool");
					}
				}
			}

			[DisplayName("Gruppierung")]
			[Description("Bestimmt ob nur WG's, WG's mit Konten oder nur Konten angezeigt werden sollen")]
			[TypeConverter( typeof( Vallalia.ComponentModel.DescriptiveEnumConverter))]
			public WgListeGruppierung Gruppierung
			{
				get { return gruppierung; }
				set
				{
					if( gruppierung != value )
					{
						gruppierung = value;
						OnPropertyChanged( "Gruppierung");
					}
				}
			}

			[DisplayName("WGs ohne Werte ausblenden")]
			[Description("Wirtschaftsgüter ohne Auswertungswerte ausblenden")]
			[TypeConverter( typeof( Vallalia.ComponentModel.JaNeinConverter))]
			public bool WgsOhneWerteAusblenden
			{
				get { return wgsOhneWerteAusblenden; }
				set
				{
					if( wgsOhneWerteAusblenden != value )
					{
						wgsOhneWerteAusblenden = value;
						OnPropertyChanged( "WgsOhneWerteAusblenden");
					}
				}
			}

			[DisplayName("IAB gebildet für das Jahr")]
			[Description("Gibt an, ob bei IAB-Auswertungen IAB gebildete WGs gebildet in einem Jahr geliefert werden sollen")]
			public int IabGebildetFuer
			{
				get { return iabGebildetFuer; }
				set
				{
					if( iabGebildetFuer != value )
					{
						iabGebildetFuer = value;
						OnPropertyChanged( "IabGebildetFuer");
					}
				}
			}

			[DisplayName("Konsolidiert")]
			[Description("Bestimmt ob die WGs konsolidiert dargestellt werden sollen")]
			[TypeConverter( typeof( Vallalia.ComponentModel.JaNeinConverter))]
			public bool Konsolidiert
			{
				get { return konsolidiert; }
				set
				{
					if( konsolidiert != value )
					{
						konsolidiert = value;
						OnPropertyChanged( "Konsolidiert");
					}
				}
			}

			/// <summary>
			/// ParseSettings and CreateSettings treat this flag on its own. Nothing in this class
			/// forces Konsolidiert to be set as well.
			/// </summary>
			[DisplayName("Konsolidiert Einzelausweis")]
			[Description("Bestimmt wenn die WG's konsolidiert werden ('Konsolidiert' muss gesetzt sein) ob die Konten je Konso-Mandant einzeln ausgewiesen werden sollen")]
			[TypeConverter( typeof( Vallalia.ComponentModel.JaNeinConverter))]
			public bool KonsolidiertEinzelausweis
			{
				get { return konsolidiertEinzelausweis; }
				set
				{
					if( konsolidiertEinzelausweis != value )
					{
						konsolidiertEinzelausweis = value;
						OnPropertyChanged( "KonsolidiertEinzelausweis");
					}
				}
			}

			[DisplayName("Zusatztext")]
			[Description("Bestimmt ob die Bemerkung zu den WGs in einer neuen Zeile angezeigt werden soll")]
			[TypeConverter( typeof( Vallalia.ComponentModel.JaNeinConverter))]
			public bool ShowZusatztext
			{
				get { return showZusatztext; }
				set
				{
					if( showZusatztext != value )
					{
						showZusatztext = value;
						OnPropertyChanged( "ShowZusatztext");
					}
				}
			}

			[DisplayName("Verdichtungskonten verwenden")]
			[Description("Legt fest ob verdicht laut Verdichtungskonten angezeigt werden soll")]
			[TypeConverter( typeof( Vallalia.ComponentModel.JaNeinConverter))]
			public bool UseVerdichtungskonto
			{
				get { return useVerdichtungskonto; }
				set
				{
					if( useVerdichtungskonto != value )
					{
						useVerdichtungskonto = value;
						OnPropertyChanged( "UseVerdichtungskonto");
					}
				}
			}
			#endregion

			/// <summary>
			/// Field positions: 0 NummerVon, 1 NummerBis, 2 Konto, 3 Gruppierung, 4 VerdichtetGWG,
			/// 5 VerdichtetGWGPool, 6 SearchInBezeichnung, 7 SearchInSuchname, 8 Kostenstelle, 9
			/// Kostentraeger, 10 WgsOhneWerteAusblenden, 11 IabGebildetFuer, 12 Konsolidiert, 14
			/// KonsolidiertEinzelausweis, 15 ShowZusatztext, 16 UseVerdichtungskonto. Every field
			/// is assigned, either from the string or from a default.
			/// </summary>
			public void ParseSettings( string settings)
			{
				int iHelp;
				Int64 i64Help;
				// Appending string.Empty turns null into "", so a null or empty input resets every
				// field to its default.
				string[] settings2= ( settings + string.Empty).Split( new string[] { ReportUtils.SmallIsolator}, StringSplitOptions.None);

				// An empty field fails Int64.TryParse and gives 0, which matches how
				// CreateSettings omits bounds of 0 or below.
				if( settings2.Length > 0 && Int64.TryParse( settings2[0], out i64Help) )
					NummerVon = i64Help;
				else
					NummerVon = 0;
				if( settings2.Length > 1 && Int64.TryParse( settings2[1], out i64Help) )
					NummerBis = i64Help;
				else
					NummerBis = 0;
				// String fields are unescaped when present. Otherwise they become string.Empty, so
				// after parsing they are never null.
				if( settings2.Length > 2 && !string.IsNullOrEmpty( settings2[2]) )
					Konto = ReportUtils.ConvertFromEscaping( settings2[2], null );
				else
					Konto = string.Empty;
				// Any integer is cast without a range check, so an undefined number is stored as
				// it is.
				if( settings2.Length > 3 && int.TryParse( settings2[3], out iHelp) )
					Gruppierung = (WgListeGruppierung)iHelp;
				else
					Gruppierung = WgListeGruppierung.NurWirtschaftsgueter;
				// Only the exact number 1 gives true. For example, "2" or "x" both give false.
				if( settings2.Length > 4 && int.TryParse( settings2[4], out iHelp) )
					VerdichtetGWG = iHelp == 1;
				else
					VerdichtetGWG = false;
				if( settings2.Length > 5 && int.TryParse( settings2[5], out iHelp) )
					VerdichtetGWGPool = iHelp == 1;
				else
					VerdichtetGWGPool = false;
				if( settings2.Length > 6 && !string.IsNullOrEmpty( settings2[6]) )
					SearchInBezeichnung = ReportUtils.ConvertFromEscaping( settings2[6], null );
				else
					SearchInBezeichnung = string.Empty;
				if( settings2.Length > 7 && !string.IsNullOrEmpty( settings2[7]) )
					SearchInSuchname = ReportUtils.ConvertFromEscaping( settings2[7], null );
				else
					SearchInSuchname = string.Empty;
				if( settings2.Length > 8 && !string.IsNullOrEmpty( settings2[8]) )
					Kostenstelle = ReportUtils.ConvertFromEscaping( settings2[8], null );
				else
					Kostenstelle = string.Empty;
				if( settings2.Length > 9 && !string.IsNullOrEmpty( settings2[9]) )
					Kostentraeger = ReportUtils.ConvertFromEscaping( settings2[9], null );
				else
					Kostentraeger = string.Empty;
				if( settings2.Length > 10 && int.TryParse( settings2[10], out iHelp) )
					WgsOhneWerteAusblenden = iHelp == 1;
				else
					WgsOhneWerteAusblenden = false;
				if( settings2.Length > 11 && int.TryParse( settings2[11], out iHelp) )
					IabGebildetFuer = iHelp;
				else
					IabGebildetFuer = 0;
				if( settings2.Length > 12 && int.TryParse( settings2[12], out iHelp) )
					Konsolidiert = iHelp == 1;
				else
					Konsolidiert = false;
                // Position 13 is never read. CreateSettings leaves it empty so that the following
                // fields stay at 14 to 16.
                if ( settings2.Length > 14 && int.TryParse( settings2[14], out iHelp) )
					KonsolidiertEinzelausweis = iHelp == 1;
				else
					KonsolidiertEinzelausweis = false;
				if( settings2.Length > 15 && int.TryParse( settings2[15], out iHelp) )
					ShowZusatztext = iHelp == 1;
				else
					ShowZusatztext = false;
				if( settings2.Length > 16 && int.TryParse( settings2[16], out iHelp) )
					UseVerdichtungskonto = iHelp == 1;
				else
					UseVerdichtungskonto = false;
			}

			/// <summary>
			/// Example: NummerVon = 100 with all other fields at their empty or false defaults
			/// gives "100", SmallIsolator, SmallIsolator, the Gruppierung number, then empty
			/// fields, before trimming. Gruppierung is the only field that is always written.
			/// </summary>
			public string CreateSettings()
			{
				string settings = string.Empty;
				if( NummerVon > 0 )
					settings += NummerVon;
				settings += ReportUtils.SmallIsolator;
				if( NummerBis > 0 )
					settings += NummerBis;
				settings += ReportUtils.SmallIsolator;
				if( !string.IsNullOrEmpty( Konto) )
					settings += ReportUtils.ConvertToEscaping( Konto, null);
				settings += ReportUtils.SmallIsolator;
				settings += (int)Gruppierung;
				settings += ReportUtils.SmallIsolator;
				if( VerdichtetGWG )
					settings += 1;
				settings += ReportUtils.SmallIsolator;
				if( VerdichtetGWGPool )
					settings += 1;
				settings += ReportUtils.SmallIsolator;
				if( !string.IsNullOrEmpty( SearchInBezeichnung) )
					settings += ReportUtils.ConvertToEscaping( SearchInBezeichnung, null);
				settings += ReportUtils.SmallIsolator;
				if( !string.IsNullOrEmpty( SearchInSuchname) )
					settings += ReportUtils.ConvertToEscaping( SearchInSuchname, null);
				settings += ReportUtils.SmallIsolator;
				if( !string.IsNullOrEmpty( Kostenstelle) )
					settings += ReportUtils.ConvertToEscaping( Kostenstelle, null);
				settings += ReportUtils.SmallIsolator;
				if( !string.IsNullOrEmpty( Kostentraeger) )
					settings += ReportUtils.ConvertToEscaping( Kostentraeger, null);
				settings += ReportUtils.SmallIsolator;
				if( WgsOhneWerteAusblenden )
					settings += 1;
				settings += ReportUtils.SmallIsolator;
				if( IabGebildetFuer > 0 )
					settings += IabGebildetFuer;
				settings += ReportUtils.SmallIsolator;
				if( Konsolidiert )
					settings += 1;
				settings += ReportUtils.SmallIsolator;
                // This second SmallIsolator leaves slot 13 empty, which ParseSettings skips.
                settings += ReportUtils.SmallIsolator;
				if( KonsolidiertEinzelausweis)
					settings += 1;
				settings += ReportUtils.SmallIsolator;
				if( ShowZusatztext )
					settings += 1;
				settings += ReportUtils.SmallIsolator;
				if( UseVerdichtungskonto )
					settings += 1;
				settings += ReportUtils.SmallIsolator;
				// ParseSettings treats missing trailing fields as defaults, so a shortened string
				// reads back to the same values.
				settings = ReportUtils.TrimUnusedIsolators( settings, ReportUtils.SmallIsolator);
				return settings;
			}
		}
		#endregion

		#region class FmListe
		/// <summary>
		/// Filter options for the Foerderung report. It has the same number, account and text
		/// filters as WgListe, but at other positions, with the text fields at 3 and 4. Strings
		/// written by one list therefore cannot be parsed by the other.
		/// </summary>
		[Serializable]
		public sealed class FmListe : System.ComponentModel.INotifyPropertyChanged
		{
			#region public members
			[field: NonSerialized]
			public event PropertyChangedEventHandler PropertyChanged;

			private void OnPropertyChanged( string propertyName)
			{
				if( PropertyChanged != null )
					PropertyChanged( this, new PropertyChangedEventArgs( propertyName));
			}
			#endregion            

			#region private members
			/// <summary>
			/// As in WgListe, 0 means no bound, and values of 0 or below are not written.
			/// </summary>
			private Int64 nummerVon;
			private Int64 nummerBis;
			private string konto;
			private string searchInBezeichnung;
			private string searchInSuchname;
			private string kostenstelle;
			private string kostentraeger;
			#endregion

			#region ctor
			internal FmListe()
			{
			}
			#endregion

			#region public methods
			[DisplayName("Nummer Von")]
			[Description("Angabe wenn Wirtschaftsgüter erst ab einer Nummer gedruckt werden sollen")]
			public Int64 NummerVon
			{
				get { return nummerVon; }
				set
				{
					if( nummerVon != value )
					{
						nummerVon = value;
						OnPropertyChanged( "NummerVon");
					}
				}
			}

			[DisplayName("Nummer Bis")]
			[Description("Angabe wenn Wirtschaftsgüter nur bis zu einer Nummer gedruckt werden sollen")]
			public Int64 NummerBis
			{
				get { return nummerBis; }
				set
				{
					if( nummerBis != value )
					{
						nummerBis = value;
						OnPropertyChanged( "NummerBis");
					}
				}
			}

			[DisplayName("Konto")]
			[Description("Angabe wenn Wirtschaftsgüter nur von bestimmte Konten gedruckt werden sollen (Kontenbereichangabe erlaubt, z.B.: '50;51;1000-2000')")]
			public string Konto
			{
				get { return konto; }
				set
				{
					if( konto != value )
					{
						konto = value;
						OnPropertyChanged( "Konto");
					}
				}
			}

			[DisplayName("Suche Bezeichnung")]
			[Description("Sucht in der WG-Bezeichnung nach angegebenem Suchtext")]
			public string SearchInBezeichnung
			{
				get { return searchInBezeichnung; }
				set
				{
					if( searchInBezeichnung != value )
					{
						searchInBezeichnung = value;
						OnPropertyChanged( "SearchInBezeichnung");
					}
				}
			}

			[DisplayName("Suche Suchname")]
			[Description("Sucht im WG-Suchnamen nach angegebenem Suchtext")]
			public string SearchInSuchname
			{
				get { return searchInSuchname; }
				set
				{
					if( searchInSuchname != value )
					{
						searchInSuchname = value;
						OnPropertyChanged( "SearchInSuchname");
					}
				}
			}

			[DisplayName("Kostenstelle")]
			[Description("Angabe wenn Wirtschaftsgüter nur von bestimmte Kostenstellen gedruckt werden sollen (Kostenstellenbereichangabe erlaubt, z.B.: '100;101;200-250'")]
			public string Kostenstelle
			{
				get { return kostenstelle; }
				set
				{
					if( kostenstelle != value )
					{
						kostenstelle = value;
						OnPropertyChanged( "Kostenstelle");
					}
				}
			}

			[DisplayName("Kostenträger")]
			[Description("Angabe wenn Wirtschaftsgüter nur von bestimmte Kostenträger gedruckt werden sollen (Kostenstellenbereichangabe erlaubt, z.B.: '100;101;200-250'")]
			public string Kostentraeger
			{
				get { return kostentraeger; }
				set
				{
					if( kostentraeger != value )
					{
						kostentraeger = value;
						OnPropertyChanged( "Kostentraeger");
					}
				}
			}
			#endregion

			/// <summary>
			/// Positions: 0 NummerVon, 1 NummerBis, 2 Konto, 3 SearchInBezeichnung, 4
			/// SearchInSuchname, 5 Kostenstelle, 6 Kostentraeger. Missing or empty fields reset to
			/// 0 or string.Empty.
			/// </summary>
			public void ParseSettings( string settings)
			{
				Int64 i64Help;
				string[] settings2= ( settings + string.Empty).Split( new string[] { ReportUtils.SmallIsolator}, StringSplitOptions.None);

				if( settings2.Length > 0 && Int64.TryParse( settings2[0], out i64Help) )
					NummerVon = i64Help;
				else
					NummerVon = 0;
				if( settings2.Length > 1 && Int64.TryParse( settings2[1], out i64Help) )
					NummerBis = i64Help;
				else
					NummerBis = 0;
				if( settings2.Length > 2 && !string.IsNullOrEmpty( settings2[2]) )
					Konto = ReportUtils.ConvertFromEscaping( settings2[2], null );
				else
					Konto = string.Empty;
				if( settings2.Length > 3 && !string.IsNullOrEmpty( settings2[3]) )
					SearchInBezeichnung = ReportUtils.ConvertFromEscaping( settings2[3], null );
				else
					SearchInBezeichnung = string.Empty;
				if( settings2.Length > 4 && !string.IsNullOrEmpty( settings2[4]) )
					SearchInSuchname = ReportUtils.ConvertFromEscaping( settings2[4], null );
				else
					SearchInSuchname = string.Empty;
				if( settings2.Length > 5 && !string.IsNullOrEmpty( settings2[5]) )
					Kostenstelle = ReportUtils.ConvertFromEscaping( settings2[5], null );
				else
					Kostenstelle = string.Empty;
				if( settings2.Length > 6 && !string.IsNullOrEmpty( settings2[6]) )
					Kostentraeger = ReportUtils.ConvertFromEscaping( settings2[6], null );
				else
					Kostentraeger = string.Empty;
			}

			/// <summary>
			/// Empty strings and bounds of 0 or below are written as empty fields. Escaping is
			/// applied to each non-empty text.
			/// </summary>
			public string CreateSettings()
			{
				string settings = string.Empty;
				if( NummerVon > 0 )
					settings += NummerVon;
				settings += ReportUtils.SmallIsolator;
				if( NummerBis > 0 )
					settings += NummerBis;
				settings += ReportUtils.SmallIsolator;
				if( !string.IsNullOrEmpty( Konto) )
					settings += ReportUtils.ConvertToEscaping( Konto, null);
				settings += ReportUtils.SmallIsolator;
				if( !string.IsNullOrEmpty( SearchInBezeichnung) )
					settings += ReportUtils.ConvertToEscaping( SearchInBezeichnung, null);
				settings += ReportUtils.SmallIsolator;
				if( !string.IsNullOrEmpty( SearchInSuchname) )
					settings += ReportUtils.ConvertToEscaping( SearchInSuchname, null);
				settings += ReportUtils.SmallIsolator;
				if( !string.IsNullOrEmpty( Kostenstelle) )
					settings += ReportUtils.ConvertToEscaping( Kostenstelle, null);
				settings += ReportUtils.SmallIsolator;
				if( !string.IsNullOrEmpty( Kostentraeger) )
					settings += ReportUtils.ConvertToEscaping( Kostentraeger, null);
				settings += ReportUtils.SmallIsolator;
				settings = ReportUtils.TrimUnusedIsolators( settings, ReportUtils.SmallIsolator);
				return settings;
			}
		}
		#endregion

		#region class IabListe
		/// <summary>
		/// Display options for the Investitionsabzugsbetrag report. Its three enum fields are
		/// stored by number and its two flags as "1" or empty.
		/// </summary>
		[Serializable]
		public sealed class IabListe : System.ComponentModel.INotifyPropertyChanged
		{
			#region public members
			[field: NonSerialized]
			public event PropertyChangedEventHandler PropertyChanged;

			private void OnPropertyChanged( string propertyName)
			{
				if( PropertyChanged != null )
					PropertyChanged( this, new PropertyChangedEventArgs( propertyName));
			}
			#endregion            

			#region private members
			/// <summary>
			/// No constructor sets these fields, so until the first parse they hold the zero value
			/// of each enum, which is the first declared member.
			/// </summary>
			private IabListeTyp typ;
			private IabListeFilter filter;
			private IabListeSortierung sortierung;
			private bool sortierungAbsteigend;
			private bool linieNachIab;
			#endregion

			#region ctor
			internal IabListe()
			{
			}
			#endregion

			#region public methods
			[DisplayName("Typ")]
			[Description("Anzeigetyp der IAB-Liste")]
			public IabListeTyp Typ
			{
				get { return typ; }
				set
				{
					if( typ != value )
					{
						typ = value;
						OnPropertyChanged( "Typ");
					}
				}
			}

			[DisplayName("Filter")]
			[Description("Filter der IAB-Liste")]
			public IabListeFilter Filter
			{
				get { return filter; }
				set
				{
					if( filter != value )
					{
						filter = value;
						OnPropertyChanged( "Filter");
					}
				}
			}

			[DisplayName("Sortierung")]
			[Description("Sortierung der IAB-Liste")]
			public IabListeSortierung Sortierung
			{
				get { return sortierung; }
				set
				{
					if( sortierung != value )
					{
						sortierung = value;
						OnPropertyChanged( "Sortierung");
					}
				}
			}

			[DisplayName("Absteigende Sortierung")]
			[Description("Absteigende Sortierung der IAB-Liste")]
			public bool SortierungAbsteigend
			{
				get { return sortierungAbsteigend; }
				set
				{
					if( sortierungAbsteigend != value )
					{
						sortierungAbsteigend = value;
						OnPropertyChanged( "SortierungAbsteigend");
					}
				}
			}

			[DisplayName("Linie nach IAB")]
			[Description("Linie nach jedem IAB/WG")]
			public bool LinieNachIab
			{
				get { return linieNachIab; }
				set
				{
					if( linieNachIab != value )
					{
						linieNachIab = value;
						OnPropertyChanged( "LinieNachIab");
					}
				}
			}
			#endregion

			/// <summary>
			/// Enum.TryParse accepts both member names and the numeric strings that CreateSettings
			/// writes. A numeric string for an undefined member also succeeds and is stored as it
			/// is.
			/// </summary>
			public void ParseSettings( string settings)
			{
				IabListeTyp typ;
				IabListeFilter filter;
				IabListeSortierung sortierung;
				int iHelp;
				string[] settings2= ( settings + string.Empty).Split( new string[] { ReportUtils.SmallIsolator}, StringSplitOptions.None);

				// The fallbacks apply when a field is missing or cannot be parsed: IabBildung,
				// IabWj and Nummer.
				if( settings2.Length > 0 && Enum.TryParse<IabListeTyp>( settings2[0], out typ ) )
					Typ = typ;
				else
					Typ = IabListeTyp.IabBildung;
				if( settings2.Length > 1 && Enum.TryParse<IabListeFilter>( settings2[1], out filter) )
					Filter = filter;
				else
					Filter = IabListeFilter.IabWj;
				if( settings2.Length > 2 && Enum.TryParse<IabListeSortierung>( settings2[2], out sortierung) )
					Sortierung = sortierung;
				else
					Sortierung = IabListeSortierung.Nummer;
				// Only the exact number 1 sets a flag. Anything else clears it.
				if( settings2.Length > 3 && int.TryParse( settings2[3], out iHelp) )
					SortierungAbsteigend = iHelp == 1;
				else
					SortierungAbsteigend = false;
				if( settings2.Length > 4 && int.TryParse( settings2[4], out iHelp) )
					LinieNachIab = iHelp == 1;
				else
					LinieNachIab = false;
			}

			/// <summary>
			/// The three enums are always written as numbers, so the first three fields are never
			/// empty. Only the two flags can be empty.
			/// </summary>
			public string CreateSettings()
			{
				string settings = string.Empty;
				settings += (int)Typ;
				settings += ReportUtils.SmallIsolator;
				settings += (int)Filter;
				settings += ReportUtils.SmallIsolator;
				settings += (int)Sortierung;
				settings += ReportUtils.SmallIsolator;
				if( SortierungAbsteigend )
					settings += 1;
				settings += ReportUtils.SmallIsolator;
				if( LinieNachIab )
					settings += 1;
				settings += ReportUtils.SmallIsolator;
				settings = ReportUtils.TrimUnusedIsolators( settings, ReportUtils.SmallIsolator);
				return settings;
			}
		}
		#endregion

		#region enum IabListeTyp
		/// <summary>
		/// Members take implicit values from 0 in declaration order. Stored strings hold these
		/// numbers, so inserting or reordering members changes what existing strings mean.
		/// </summary>
		[TypeConverter( typeof( Vallalia.ComponentModel.DescriptiveEnumConverter))]
		public enum IabListeTyp
		{
			[Description( "IAB Bildung")]
			IabBildung,

			[Description( "IAB Bildung/Hinzurechnung/Rückgängigmachung")]
			IabBildungHinzurechnungRueckgaengigmachung,

			[Description( "IAB geplante Investitionen")]
			IabGeplant,
		}
		#endregion

		#region enum IabListeFilter
		/// <summary>
		/// Stored by number like IabListeTyp, so the declaration order fixes the meaning of stored
		/// values.
		/// </summary>
		[TypeConverter( typeof( Vallalia.ComponentModel.DescriptiveEnumConverter))]
		public enum IabListeFilter
		{
			[Description( "IAB bis Ende aktuelles WJ")]
			IabWj,

			[Description( "IAB Gesamtübersicht")]
			Gesamt,
			
			[Description( "IAB im aktuellen WJ hinzugerechnet")]
			IabWjHinzugerechnet,

			[Description( "IAB im aktuellen WJ rückgängig")]
			IabWjRueckgaengig,
		}
		#endregion

		#region enum IabListeSortierung
		/// <summary>
		/// Nummer has no Description attribute, unlike the other members.
		/// </summary>
		[TypeConverter( typeof( Vallalia.ComponentModel.DescriptiveEnumConverter))]
		public enum IabListeSortierung
		{
			Nummer,

			[Description( "Jahr der Bildung / Anschaffung")]
			JahrBildungAnschaffung,
		}
		#endregion

		#region enum WgListeGruppierung
		/// <summary>
		/// Stored by number in WgListe strings, with any number cast as it is. Reordering members
		/// changes what existing strings mean.
		/// </summary>
		[TypeConverter( typeof( Vallalia.ComponentModel.DescriptiveEnumConverter))]
		public enum WgListeGruppierung
		{
			[Description( "Nur WG's ohne Summenzeilen")]
			NurWirtschaftsgueter,
			[Description( "WG's mit Kontensummen")]
			WgMitKontensummen,
			[Description( "Nur Konten")]
			NurKonten,
			[Description( "WG's mit Kostenstellensummen")]
			WgMitKostellenstellensummen,
			[Description( "Nur Kostenstellen")]
			NurKostenstellen,
		}
		#endregion
	}
}
