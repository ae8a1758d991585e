namespace Vallalia.Stamm
{
	using System;
	using Vallalia.Steuern.EUeR;

	/// <summary>
	/// Zusammenfassende Beschreibung für Mandant.
	/// HINWEIS: Wenn Sie den Namen dieser Klasse ändern, ändern Sie bitte auch den Klassennamen "MandantPropsDC" in der Datei "MandantDC.cs".
	/// </summary>
	[Serializable]
	public class MandantREW 
	{
		///
		/// <summary>
        /// Объект, на базе которого создается новый объект
		/// </summary>
		///
		private readonly MandantBase mand;
		private uint				kontenrahmen;	//Key-ID: TkonRahID
		private MandantVersteuerung	versteuerung;
		private MandantAbschluss	abschluss;
		private Konten				guvKonten;
		private Konten				bilanzKonten;
		private Konten				sachkonten;
		private Konten				sachkontenArchiv;
		private uint				stdBilanzgliederung;
		private uint				stdBwaAuswertung;
		private Steuerschluessels	stss;
		private EUeRKontenSachverhalt[] sachverhalte;
		private Kontenplan			kontenplan;
		private Zeitraeume			zrList;
		private uint				stellensachkonten;
		private DateTime			lastBuchung;
		private bool				isAuswertungsPasswortErforderlich;
		private bool				isAuswertungsPasswortKorrekt;
		private uint				zeitraumBilanz;
		private uint				zeitraumFibu;
		private ulong				sammelkontoDebitor;
		private ulong				sammelkontoKreditor;
		private ulong				euroDifferenzkonto;
		private string				ustBeraterkey;
		private UStVaIntervall		ustVaIntervall;
		private bool				ustScheckDruck;
		private bool				ustFristVerlaengerung;
		private bool				kostenstellen;
		private bool				kostentaeger;

		private int					mahnintervall1;
		private int					mahnintervall2;
		private int					mahnintervall3;
		private int					mahnintervall4;
		private bool				adressenarchiv;
		private bool				korrekturUnterdruecken;
		private bool				kommentarUnterdruecken;
		private bool				belegnummer2Unterdruecken;
		private bool				belegnummer2BilanzUnterdruecken;
		private bool				erfassungsTextMehrzeilig;
		private string				obligoNummerFactoring;
		private bool				oposDebitoren;
		private bool				oposKreditoren;
		private bool				oposSachkonten;
		private bool				solmerexWarnungUnterdruecken;
		
		private bool				eurodataTransferSet;
		private long				eurodataBeraterNummer;
		private long				eurodataMandantenNummer;
		private long				eDBNrFibu;	//TorderelBeraterNr - Fibu
		private long				eDMNrFibu;	//TorderelMandantenNr - Fibu
		private long				eDBNrLohn;	//TorderelBeraterNr - Lohn
		private long				eDMNrLohn;	//TorderelMandantenNr - Lohn
		private long				eDBNrDivers;//TorderelBeraterNr - Sonstige
		private long				eDMNrDivers;//TorderelMandantenNr - Sonstige
		private uint				eDPersonID;
		private string				creditorIdentifier;
		private bool				periodenBuchhaltung;
		private bool				bilanziererNichtNachHGB;
		private bool				useAnlagPro;
		private bool				anzeigeSkontoDaten;
		private bool				afAZugriff;
		private bool				automatischeGewinnverteilung;
		private bool				mabexTeilnahme;
		private bool				archivDebitoren;
		private bool				archivKreditoren;

		private string				ustIdNummer;
		private bool				steuersperre;
		private int					ustHauptbetriebNr;
		private int					steuerschluesselDebitor;
		private int					steuerschluesselKreditor;

		/// <summary>
		/// All lists start unloaded (null) and are fetched on demand. Zero for Kontenrahmen means
		/// no chart of accounts, which blocks tax key and Kontenplan lookups.
		/// </summary>
		internal MandantREW(MandantBase mandant)
		{
			mand					= mandant;
			kontenrahmen			= 0;
			versteuerung			= MandantVersteuerung.Undefiniert;
			abschluss				= MandantAbschluss.Undefiniert;
			stdBilanzgliederung		= 0;
			stss					= null;
			stellensachkonten		= 0;
			zeitraumFibu			= 0;
			zeitraumBilanz			= 0;
		}
		
		public MandantBase Mandant { get { return mand; } }

		public bool UStScheckDruck
		{
			get { return ustScheckDruck; }
			set { ustScheckDruck = value; }
		}

		public UStVaIntervall UStVaIntervall
		{
			get { return ustVaIntervall; }
			set { ustVaIntervall = value; }
		}

		public string UStBeraterKey
		{
			get { return ustBeraterkey; }
			set { ustBeraterkey = value; }
		}

		[CLSCompliant(false)] 
		public uint StdBilanzgliederung
		{
			get { return stdBilanzgliederung; }
			set { stdBilanzgliederung = value; }
		}

		[CLSCompliant(false)] 
		public uint StdBwaAuswertung
		{
			get { return stdBwaAuswertung; }
			set { stdBwaAuswertung = value; }
		}



		public MandantVersteuerung Versteuerung
		{
			get{ return versteuerung;}
			set{ versteuerung = value;}
		}
		
		public MandantAbschluss Abschluss
		{
			get{ return abschluss; }
			set{ abschluss = value; }
		}

		[CLSCompliant(false)]
		public uint Kontenrahmen
		{
			get{ return kontenrahmen; }
			set{ kontenrahmen = value;}
		}

		[CLSCompliant(false)] 
		public uint StellenSachkonten
		{
			get { return stellensachkonten; }
			set { stellensachkonten = value; }
		}

		

		

		#region SachkontenGeladen-Eigenschaft
		/// <summary>
		/// Gibt zurueck, ob die Sachkonten schon geladen sind.
		/// </summary>
		public bool SachkontenGeladen
		{
			// Stays true after the first load. Only the Refresh and Copy methods replace the list,
			// and they keep it loaded.
			get{ return sachkonten != null;}
		}
		#endregion

		#region Wirtschaftsjahre-Eigenschaft
		/// <summary>
		/// Die Wirtschaftsjahre des Mandanten.
		/// </summary>
		public Zeitraeume Wirtschaftsjahre 
		{ 
			get 
			{ 
				return zrList; 
			}
			protected internal set
			{
				zrList = value;
			}
		}
		#endregion

		#region ZeitraeumeGeladen-Eigenschaft
		/// <summary>
		/// Gibt zurueck, ob die Wirtschaftsjahre schon geladen sind.
		/// </summary>
		public bool ZeitraeumeGeladen
		{
			get { return zrList != null;}
		}
		#endregion

		[CLSCompliant(false)] 
		public uint ZeitraumFibu
		{
			get { return zeitraumFibu; }
			set { zeitraumFibu = value; }
		}

		[CLSCompliant(false)] 
		public uint ZeitraumBilanz
		{
			get { return zeitraumBilanz; }
			set { zeitraumBilanz = value; }
		}

		[CLSCompliant(false)]
		public ulong SammelkontoDebitor
		{
			get{ return sammelkontoDebitor;}
			set{ sammelkontoDebitor = value;}
		}
		
		[CLSCompliant(false)]
		public ulong SammelkontoKreditor
		{
			get{ return sammelkontoKreditor;}
			set{ sammelkontoKreditor = value;}
		}

		[CLSCompliant(false)]
		public ulong EuroDifferenzkonto
		{
			get{ return euroDifferenzkonto;}
			set{ euroDifferenzkonto = value;}
		}

		public DateTime LetztesBuchungsdatum
		{
			get{ return lastBuchung;}
			set{ lastBuchung = value;}
		}

		public bool UStFristVerlaengerung
		{
			get { return ustFristVerlaengerung; }
			set { ustFristVerlaengerung = value; }
		}

		public bool Kostenstellen
		{
			get { return kostenstellen; }
			set { kostenstellen = value; }
		}

		public bool Kostentraeger
		{
			get { return kostentaeger; }
			set { kostentaeger = value; }
		}

		public int Mahnintervall1
		{
			get { return mahnintervall1; }
			set { mahnintervall1 = value; }
		}

		public int Mahnintervall2
		{
			get { return mahnintervall2; }
			set { mahnintervall2 = value; }
		}

		public int Mahnintervall3
		{
			get { return mahnintervall3; }
			set { mahnintervall3 = value; }
		}

		public int Mahnintervall4
		{
			get { return mahnintervall4; }
			set { mahnintervall4 = value; }
		}

		public bool Adressenarchiv
		{
			get { return adressenarchiv; }
			internal set { adressenarchiv = value; }
		}

		public bool KorrekturUnterdruecken
		{
			get { return korrekturUnterdruecken; }
			set { korrekturUnterdruecken = value; }
		}

		public bool KommentarUnterdruecken
		{
			get { return kommentarUnterdruecken; }
			set { kommentarUnterdruecken = value; }
		}

		public bool Belegnummer2Unterdruecken
		{
			get { return belegnummer2Unterdruecken; }
			set { belegnummer2Unterdruecken = value; }
		}

		public bool Belegnummer2BilanzUnterdruecken
		{
			get { return belegnummer2BilanzUnterdruecken; }
			set { belegnummer2BilanzUnterdruecken = value; }
		}

		public bool ErfassungsTextMehrzeilig
		{
			get { return erfassungsTextMehrzeilig; }
			set { erfassungsTextMehrzeilig = value; }
		}

		public string ObligoNummerFactoring
		{
			get { return obligoNummerFactoring; }
			set { obligoNummerFactoring = value; }
		}

		public bool OposDebitoren
		{
			get { return oposDebitoren; }
			set { oposDebitoren = value; }
		}

		public bool OposKreditoren
		{
			get { return oposKreditoren; }
			set { oposKreditoren = value; }
		}

		public bool OposSachkonten
		{
			get { return oposSachkonten; }
			set { oposSachkonten = value; }
		}

		public bool SolmerexWarnungUnterdruecken
		{
			get { return solmerexWarnungUnterdruecken; }
			set { solmerexWarnungUnterdruecken = value; }
		}

		
		
		public bool EurodataTransferSet
		{
			get { return eurodataTransferSet; }
			set { eurodataTransferSet = value; }
		}

		public long EurodataBeraterNummer
		{
			get { return eurodataBeraterNummer; }
			set { eurodataBeraterNummer = value; }
		}

		public long EurodataMandantenNummer
		{
			get { return eurodataMandantenNummer; }
			set { eurodataMandantenNummer = value; }
		}

		public long EDBNrFibu
		{
			get { return eDBNrFibu; }
			set { eDBNrFibu = value; }
		}

		public long EDMNrFibu
		{
			get { return eDMNrFibu; }
			set { eDMNrFibu = value; }
		}

		[CLSCompliant(false)] 
		public long EDBNrLohn
		{
			get { return eDBNrLohn; }
			set { eDBNrLohn = value; }
		}

		[CLSCompliant(false)] 
		public long EDMNrLohn
		{
			get { return eDMNrLohn; }
			set { eDMNrLohn = value; }
		}

		[CLSCompliant(false)] 
		public long EDBNrDivers
		{
			get { return eDBNrDivers; }
			set { eDBNrDivers = value; }
		}

		[CLSCompliant(false)] 
		public long EDMNrDivers
		{
			get { return eDMNrDivers; }
			set { eDMNrDivers = value; }
		}

		[CLSCompliant(false)] 
		public uint EDPersonID
		{
			get { return eDPersonID; }
			set { eDPersonID = value; }
		}

		public virtual bool MabexTeilnahme
		{
			get { return mabexTeilnahme; }
			set { mabexTeilnahme = value; }
		}

		public string CreditorIdentifier
		{
			get { return creditorIdentifier; }
			set { creditorIdentifier = value; }
		}

		public bool PeriodenBuchhaltung
		{
			get { return periodenBuchhaltung; }
			set { periodenBuchhaltung = value; }
		}

		public bool BilanziererNichtNachHGB
		{
			get { return bilanziererNichtNachHGB; }
			set { bilanziererNichtNachHGB = value; }
		}

		public bool UseAnlagPro
		{
			get { return useAnlagPro; }
			set { useAnlagPro = value; }
		}

		public bool AnzeigeSkontoDaten
		{
			get { return anzeigeSkontoDaten; }
			set { anzeigeSkontoDaten = value; }
		}

		public bool AfAZugriff
		{
			get { return afAZugriff; }
			set { afAZugriff = value; }
		}

		public bool AutomatischeGewinnverteilung
		{
			get { return automatischeGewinnverteilung; }
			set { automatischeGewinnverteilung = value; }
		}

		public bool ArchivDebitoren
		{
			get { return archivDebitoren; }
			set { archivDebitoren = value; }
		}

		public bool ArchivKreditoren
		{
			get { return archivKreditoren; }
			set { archivKreditoren = value; }
		}
        
		public string UstIdNummer
		{
			get { return ustIdNummer; }
			set { ustIdNummer = value; }
		}

		public bool Steuersperre
		{
			get { return steuersperre; }
			set { steuersperre = value; }
		}

		public int UStHauptbetriebNr
		{
			get { return ustHauptbetriebNr; }
			set { ustHauptbetriebNr = value; }
		}
		
		public int SteuerschluesselDebitor
		{
			get { return steuerschluesselDebitor; }
			set { steuerschluesselDebitor = value; }
		}
		
		public int SteuerschluesselKreditor
		{
			get { return steuerschluesselKreditor; }
			set { steuerschluesselKreditor = value; }
		}

		#region RefreshSachkonten-Methode
		/// <summary>
		/// Aktualisiert die Sachkonten vom Server, wenn diese schon geladen waren.
		/// </summary>
		public void RefreshSachkonten(string laufwerk)
		{
			if(sachkonten != null)
			{
				// Cleared first, so the list stays unloaded if the reload throws.
				sachkonten = null;
				sachkonten = KontenManager.GetKontenMandant(laufwerk, mand.Nummer);
			}
			RefreshBilanzKonten(laufwerk);
			RefreshGuvKonten(laufwerk);
		}
		#endregion

		#region RefreshGuvKonten-Methode
		/// <summary>
		/// Aktualisiert die GuvKonten vom Server, wenn diese schon geladen waren.
		/// </summary>
		public void RefreshGuvKonten(string laufwerk)
		{
			if(guvKonten != null)
			{
				guvKonten = null;
				guvKonten = KontenManager.GetKontenMandant(laufwerk, mand.Nummer, KontoZuordnung.GuV);
			}
		}
		#endregion
		#region RefreshBilanzKonten-Methode
		/// <summary>
		/// Aktualisiert die BilanzKonten vom Server, wenn diese schon geladen waren.
		/// </summary>
		public void RefreshBilanzKonten(string laufwerk)
		{
			if(bilanzKonten != null)
			{
				bilanzKonten = null;
				bilanzKonten = KontenManager.GetKontenMandant(laufwerk, mand.Nummer, KontoZuordnung.Bilanz);
			}
		}
		#endregion

		#region VersteuerungFromString-Methode
		/// <summary>
		/// Ermittelt den Versteuerungswert aus dem dbWert bzgl. der Mandanten-Datenbank.
		/// </summary>
		/// <param name="sVersteuerung">String Repräsentation der Versteuerung</param>
		/// <returns>Aufgelöste Versteuerung</returns>
		public static MandantVersteuerung VersteuerungFromString(string sVersteuerung)
		{
			switch(sVersteuerung.ToLower())
			{
				case "s": return MandantVersteuerung.Soll;
				case "i": return MandantVersteuerung.Ist;
				default: return MandantVersteuerung.Undefiniert;
			}
		}
		#endregion

		#region AbschlussFromString-Methode
		/// <summary>
		/// Ermittelt den Abschlusswert aus dem dbWert bzgl. der Mandanten-Datenbank.
		/// </summary>
		/// <param name="sAbschluss">String Repräsentation des Abschlus</param>
		/// <returns>Aufgelöste Abschlus</returns>
		public static MandantAbschluss AbschlussFromString(string sAbschluss)
		{
			switch(sAbschluss.ToLower())
			{
				case "b": return MandantAbschluss.Bilanzierer;
				case "g": return MandantAbschluss.GuV;
				default: return MandantAbschluss.Undefiniert;
			}
		}
		#endregion

		/// <summary>
		/// Gibt ein Sachkonto zurueck.
		/// </summary>
		/// <param name="laufwerk">Das Datenlaufwerk auf dem das Sachkonto gebucht werden soll</param>
		/// <param name="Kontonummer">Die gewuenschte Kontonummer</param>
		[CLSCompliant(false)]
		public Konto GetSachkonto(string laufwerk, ulong Kontonummer)
		{
			return GetSachkonto(laufwerk, Kontonummer, false);
		}

		/// <summary>
		/// Gibt ein Sachkonto zurueck.
		/// </summary>
		/// <param name="laufwerk">Das Datenlaufwerk auf dem das Sachkonto gebucht werden soll</param>
		/// <param name="Kontonummer">Die gewuenschte Kontonummer</param>
		/// <param name="alsoArchiv">Bestimmt, ob auch in der Kontenrahmentabelle gesucht werden soll</param>
		[CLSCompliant(false)] 
		public Konto GetSachkonto(string laufwerk, ulong Kontonummer, bool alsoArchiv)
		{
			if(sachkonten == null)
			{
				sachkonten = KontenManager.GetKontenMandant(laufwerk, mand.Nummer);
			}

			if(sachkonten.ExistKonto(Kontonummer))
			{
				return sachkonten.GetKonto(Kontonummer);
			}

			if(alsoArchiv)
			{
				if(sachkontenArchiv == null)
				{
					// The archive is chosen by the current Kontenrahmen and cached. A later change
					// of Kontenrahmen does not reload it.
					sachkontenArchiv = KontenManager.GetKontenArchiv(laufwerk, this.Kontenrahmen);
				}

				if(sachkontenArchiv.ExistKonto(Kontonummer))
				{
					return sachkontenArchiv.GetKonto(Kontonummer);
				}
				else
				{
					return null;
				}
			}
			
			return null;
		}

		/// <summary>
		/// Gibt die Bezeichnung eines Kontos zurueck.
		/// </summary>
		/// <param name="laufwerk">Das Datenlaufwerk auf dem das Sachkonto gebucht werden soll</param>
		/// <param name="kontonummer">Die gewuenschte Kontonummer</param>
		/// <returns>Die Bezeichnung des gefundenen Kontos. wenn nichts gefunden wird, leerer String.</returns>
		[CLSCompliant(false)] 
		public string GetKontenbezeichnung(string laufwerk, ulong kontonummer)
		{
			return GetKontenbezeichnung(laufwerk, kontonummer, false);
		}

		/// <summary>
		/// Gibt die Bezeichnung eines Kontos zurueck.
		/// </summary>
		/// <param name="laufwerk">Das Datenlaufwerk auf dem das Sachkonto gebucht werden soll</param>
		/// <param name="kontonummer">Die gewuenschte Kontonummer</param>
		/// <param name="alsoArchiv">Bestimmt, ob auch in der Kontenrahmentabelle gesucht werden soll</param>
		/// <returns>Die Bezeichnung des gefundenen Kontos. wenn nichts gefunden wird, leerer String.</returns>
		[CLSCompliant(false)]
		public string GetKontenbezeichnung(string laufwerk, ulong kontonummer, bool alsoArchiv)
		{
			Konto k = GetSachkonto(laufwerk, kontonummer, alsoArchiv);
			if(k != null)
			{
				return k.BezeichnungFibu;
			}
			else
			{
				return string.Empty;
			}
		}

		///<summary>
		///Kopiert ein Konto aus der Archiv-KonTableist in die Sachkonten des Mandanten.
		///</summary>
		[CLSCompliant(false)] 
		public bool CopyKontoFromArchiv(string laufwerk, ulong ArchivKontonummer)
		{
			if(KontenManager.CopyArchivSachkontoToMandant(
				laufwerk,
				ArchivKontonummer,
				ArchivKontonummer,
				mand.Nummer,
				kontenrahmen))
			{
				if(sachkonten != null)
				{
					sachkonten = null;
					sachkonten = KontenManager.GetKontenMandant(laufwerk, mand.Nummer);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gibt einen Steuerschluessel zurueck, aufgelöst aus dieser Mandantenstammdaten.
		/// </summary>
		/// <param name="SteuerschluesselNummer">Die gewünschte Steuerschluessel-ID</param>
		[CLSCompliant(false)] 
		public Steuerschluessel GetSteuerschluessel(string laufwerk, uint SteuerschluesselNummer)
		{
			// Kontenrahmen is unsigned, so this only catches 0, meaning no chart of accounts is
			// assigned.
			if (kontenrahmen <= 0)
			{
				return null;
			}
			else
			{
				if(stss == null)
				{
					// The collection is built for the drive given on the first call and then
					// reused. Drives passed later have no effect, and neither does a later change
					// of Kontenrahmen.
					stss = new Steuerschluessels(this.kontenrahmen, laufwerk);
				}
			
				return stss.GetSteuerschluessel(SteuerschluesselNummer);
			}
		}
		#region GetSachverhalt-Methoden
		/// <summary>
		/// Liefert die angegebenen Sachverhalt zurück, kombiniert aus dem Sachverhal des Mandanten
		/// und dem Archiv. D.h. im Gegensatz zum GetMandatenSachverhalt, der nur die Sachverhalte
		/// aus der Tabelle MSachMan laed, (s.o.) werden aus der Tabelle KMan zusätzlich die Konten
		/// gelesen und ggfs. gemischt.
		/// </summary>
		[Obsolete("Überladung mit Laufwerk verwenden.", true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[CLSCompliant(false)] 
		public EUeRKontenSachverhalt GetSachverhalt(EUeRSachverhaltEnum Sachverhalt)
		{
			return GetSachverhalt(Vallalia.Config.Winmenue.ZentralesLaufwerk, Sachverhalt);
		}

		[CLSCompliant(false)] 
		public EUeRKontenSachverhalt GetSachverhalt(string laufwerk, EUeRSachverhaltEnum sachverhalt)
		{
			// The array is indexed by enum value minus one, so GemischtGebucht, KorrekturErloes and
			// KorrekturWaren must stay the values 1 to 3 for slots 0 to 2 (as LoadSachverhalte fills them). The entries are created
			// before loading because LoadSachverhalte fills them through ref parameters.
			if(this.sachverhalte == null)
			{
				this.sachverhalte = new EUeRKontenSachverhalt[3];
				this.sachverhalte[ (int)EUeRSachverhaltEnum.GemischtGebucht-1] = new EUeRKontenSachverhalt();
				this.sachverhalte[ (int)EUeRSachverhaltEnum.KorrekturErloes-1] = new EUeRKontenSachverhalt();
				this.sachverhalte[ (int)EUeRSachverhaltEnum.KorrekturWaren-1]      = new EUeRKontenSachverhalt();
				this.LoadSachverhalte();
			}

			// This is null here when LoadSachverhalte failed, and then the call returns null
			// instead of a merged result.
			if(this.sachverhalte != null)
			{
				switch(sachverhalt)
				{
					case EUeRSachverhaltEnum.GemischtGebucht:
					case EUeRSachverhaltEnum.KorrekturErloes:
					case EUeRSachverhaltEnum.KorrekturWaren:
						// The archive side is read again on every call for the current chart of
						// accounts, and a new merged object is returned. Changes to the result are
						// therefore never written back to the client's data.
						return this.GetMixedSachverhalt( this.sachverhalte[ (int)sachverhalt-1 ], KontenSachverhaltManager.LoadSachverhalt(laufwerk, this.Kontenrahmen, sachverhalt ));
					default:
						return null;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Liefert den angefragten Sachverhalt des Mandanten aus seinen Stammdaten.
		/// Beachte: diese werden beim Laden von REW ggf. nur aus dem Archiv gefüllt, ein
		/// Mischen der Sachverhalte ist über GetSachverhalt sonst möglich.
		/// </summary>
		[CLSCompliant(false)] 
		public EUeRKontenSachverhalt GetMandantenSachverhalt(EUeRSachverhaltEnum sv)
		{
			// This uses the same lazy initialisation as GetSachverhalt. It returns the cached
			// client object itself, not a copy, so changes to it show up in SaveSachverhalte.
			if(this.sachverhalte == null)
			{
				this.sachverhalte = new EUeRKontenSachverhalt[3];
				this.sachverhalte[ (int)EUeRSachverhaltEnum.GemischtGebucht-1] = new EUeRKontenSachverhalt();
				this.sachverhalte[ (int)EUeRSachverhaltEnum.KorrekturErloes-1] = new EUeRKontenSachverhalt();
				this.sachverhalte[ (int)EUeRSachverhaltEnum.KorrekturWaren-1]      = new EUeRKontenSachverhalt();
				this.LoadSachverhalte();
			}
			if(this.sachverhalte != null)
			{
				switch(sv)
				{
					case EUeRSachverhaltEnum.GemischtGebucht:
					case EUeRSachverhaltEnum.KorrekturErloes:
					case EUeRSachverhaltEnum.KorrekturWaren:
						// No archive values are merged in here. Fields left at zero stay zero.
						return this.sachverhalte[ (int)sv-1 ];
					default:
						return null;
				}
			}
			else
			{
				return null;
			}
		}

		[CLSCompliant(false)] 
		public void SetSachverhalt(EUeRKontenSachverhalt Sachverhalt)
		{
			if(Sachverhalt != null)
			{
				if(this.sachverhalte == null)
				{
					this.sachverhalte = new EUeRKontenSachverhalt[3];
					this.LoadSachverhalte();
				}
				
				if(this.sachverhalte != null)
				{
					switch(Sachverhalt.Sachverhalt)
					{
						case EUeRSachverhaltEnum.GemischtGebucht:
						case EUeRSachverhaltEnum.KorrekturErloes:
						case EUeRSachverhaltEnum.KorrekturWaren:
							this.sachverhalte[ (int)Sachverhalt.Sachverhalt-1 ].CopyFrom(Sachverhalt);
							break;
						default:
							break;
					}
				}
			}
		}


		/// <summary>
		/// Merges client settings with chart-of-accounts defaults field by field. A zero account
		/// number (or Undefiniert for the kind) on the client side counts as "not set"
		/// and the archive value is used. For example, client KtVoll 0 and archive KtVoll 4400
		/// gives 4400, while client 4410 keeps 4410. A value the client set is never overridden.
		/// </summary>
		private EUeRKontenSachverhalt GetMixedSachverhalt(EUeRKontenSachverhalt MandantenSachverhalt, EUeRKontenSachverhalt ArchivSachverhalt)
		{
			EUeRKontenSachverhalt Mixed = new EUeRKontenSachverhalt();

			// Undefiniert on the client side counts as "no own choice", so the archive's
			// kind takes its place.
			if(MandantenSachverhalt.Sachverhalt == EUeRSachverhaltEnum.Undefiniert)
			{
				Mixed.Sachverhalt	= ArchivSachverhalt.Sachverhalt;
			}
			else
			{
				Mixed.Sachverhalt	= MandantenSachverhalt.Sachverhalt;
			}

			if(MandantenSachverhalt.GktErm == 0)
			{
				Mixed.GktErm		= ArchivSachverhalt.GktErm;
			}
			else
			{
				Mixed.GktErm		= MandantenSachverhalt.GktErm;
			}

			if(MandantenSachverhalt.GktErmSt == 0)
			{
				Mixed.GktErmSt		= ArchivSachverhalt.GktErmSt;
			}
			else
			{
				Mixed.GktErmSt		= MandantenSachverhalt.GktErmSt;
			}

			if(MandantenSachverhalt.GktKein == 0)
			{
				Mixed.GktKein		= ArchivSachverhalt.GktKein;
			}
			else
			{
				Mixed.GktKein		= MandantenSachverhalt.GktKein;
			}

			if(MandantenSachverhalt.GktVoll == 0)
			{
				Mixed.GktVoll		= ArchivSachverhalt.GktVoll;
			}
			else
			{
				Mixed.GktVoll		= MandantenSachverhalt.GktVoll;
			}

			if(MandantenSachverhalt.GktVollSt == 0)
			{
				Mixed.GktVollSt		= ArchivSachverhalt.GktVollSt;
			}
			else
			{
				Mixed.GktVollSt		= MandantenSachverhalt.GktVollSt;
			}

			if(MandantenSachverhalt.KtErm == 0)
			{
				Mixed.KtErm			= ArchivSachverhalt.KtErm;
			}
			else
			{
				Mixed.KtErm			= MandantenSachverhalt.KtErm;
			}

			if(MandantenSachverhalt.KtErmSt == 0)
			{
				Mixed.KtErmSt		= ArchivSachverhalt.KtErmSt;
			}
			else
			{
				Mixed.KtErmSt		= MandantenSachverhalt.KtErmSt;
			}

			if(MandantenSachverhalt.KtKein == 0)
			{
				Mixed.KtKein		= ArchivSachverhalt.KtKein;
			}
			else
			{
				Mixed.KtKein		= MandantenSachverhalt.KtKein;
			}

			if(MandantenSachverhalt.KtVoll == 0)
			{
				Mixed.KtVoll		= ArchivSachverhalt.KtVoll;
			}
			else
			{
				Mixed.KtVoll		= MandantenSachverhalt.KtVoll;
			}

			if(MandantenSachverhalt.KtVollSt == 0)
			{
				Mixed.KtVollSt		= ArchivSachverhalt.KtVollSt;
			}
			else
			{
				Mixed.KtVollSt		= MandantenSachverhalt.KtVollSt;
			}

			return Mixed;
		}


		/// <summary>
		/// Writes all three kinds together as soon as any one is modified, then clears every flag
		/// so the next call writes nothing until something changes again. Nothing happens if the
		/// entries were never loaded.
		/// </summary>
		public void SaveSachverhalte(string laufwerk)
		{
			if(this.sachverhalte != null)
			{
				// Assumes all three entries are present. They are always created by GetSachverhalt
				// and GetMandantenSachverhalt before loading.
				if(this.sachverhalte[0].Modified || this.sachverhalte[1].Modified || this.sachverhalte[2].Modified)
				{
					// The flags are cleared only after this call returns. If the call throws, the
					// entries remain marked as modified.
					MandantenManager.SetMandantensachverhalte(laufwerk, mand.Nummer, this.sachverhalte[0],this.sachverhalte[1],this.sachverhalte[2]);
					this.sachverhalte[0].Modified=false;
					this.sachverhalte[1].Modified=false;
					this.sachverhalte[2].Modified=false;
				}
			}
		}
		#endregion

		/// <summary>
		/// Prüft ob der aktuelle Benutzer das Auswertungspasswort kennt.
		/// </summary>
		/// <param name="owner">Das passende Owner Fenster für das Passwortdialogfenster. Oder null.</param>
		/// <returns>true wenn für Datenzugriff berechtigt, sonst false.</returns>
		public bool CheckAuswertungsPasswort(System.Windows.Forms.IWin32Window owner)
		{
			// The flag is read fresh on every call from the client's Mandant database, which holds
			// its Passwoerter table.
			using(Vallalia.Data.VallaliaDbConnection con = Vallalia.Data.VallaliaConnection.GetConnection(Vallalia.Data.VallaliaDbTypEnum.Mandant, Vallalia.Config.Winmenue.ZentralesLaufwerk, mand.Nummer))
			{
				this.isAuswertungsPasswortErforderlich = AuswertungsPasswort.IsPasswortVorhanden(con);
			}
			if(this.isAuswertungsPasswortErforderlich)
			{
				if(!this.isAuswertungsPasswortKorrekt)
				{
					// The dialog gets IsPasswort as its check callback. Its returned text is
					// checked once more so that the cached flag only turns true on a successful
					// login.
					string pw = Common.PasswortDialog.GetPasswort(owner, "Auswertungspasswort", "Bitte geben Sie das Passwort ein \r\n" + this.mand.ToString(), new Common.PasswortDialog.IsPasswort(this.IsPasswort));
					this.isAuswertungsPasswortKorrekt =  this.IsPasswort(pw);
				}

				return this.isAuswertungsPasswortKorrekt;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Gibt an ob das korrekte Passwort für diesen Mandanten vorhanden ist.
		/// </summary>
		internal bool IsAuswertungsPasswortKorrekt
		{
			get{ return this.isAuswertungsPasswortKorrekt;}
			set{ this.isAuswertungsPasswortKorrekt=value;}
		}

		/// <summary>
		/// Fills the three preallocated entries in place through ref. If the load reports failure,
		/// the whole array is dropped, so callers see null and the next access allocates and tries
		/// to load again.
		/// </summary>
		private void LoadSachverhalte()
		{
			if(!MandantenManager.GetMandantenSachverhalte(mand.Nummer, ref this.sachverhalte[0],ref this.sachverhalte[1],ref this.sachverhalte[2]))
			{
				this.sachverhalte = null;
			}
		}

		private bool IsPasswort(string pw)
		{
			return (AuswertungsPasswort.LoginMandant(this.mand,pw)==LoginMandantEnum.LOGIN_SUCCESS);
		}

		#region Veraltete Eigenschaften
		/// <summary>
		/// Die Wirtschaftsjahre des Mandanten.
		/// </summary>
		[Obsolete("Eigenschaften Wirtschaftsjahre, ZeitraeumeGeladen und MandantenManager verwenden.", true)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Zeitraeume Zeitraeume
		{
			get
			{
				// Loads the fiscal years from the central drive on first access only.
				if(zrList == null)
					zrList = ZeitraumManager.GetZeitraeume(Vallalia.Config.Winmenue.ZentralesLaufwerk, mand.Nummer);
				return zrList;
			}
			internal set
			{
				zrList= value;
			}
		}

		/// <summary>
		/// Objekt mit den Sachkonten des Mandanten.
		/// </summary>
		[Obsolete("Vallalia.Stamm.KontenManager.GetKontenMandant verwenden.", false)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Konten Sachkonten
		{
			get
			{
				// Uses the same cache as GetSachkonto, so whichever loads first decides which
				// drive the list comes from.
				if(sachkonten == null)
				{
					sachkonten = KontenManager.GetKontenMandant(Vallalia.Config.Winmenue.ZentralesLaufwerk, mand.Nummer);
				}
				return sachkonten;
			}
			internal set
			{
				sachkonten = value;
			}
		}
		#endregion

		#region Veraltete Methoden
		/// <summary>
		/// Diese Eigenschaft stellt fest, ob für den Mandanten ein Auswertungspasswort
		/// aktiviert ist.
		/// </summary>
		[Obsolete("AuswertungsPasswort verwenden.", true)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsAuswertungsPasswortErforderlich
		{
			get
			{
				// In eine separate Klasse gerätelt, da diese Methode zu oft aufgerufen wird und somit wenn direkt
				//  implementiert, einen Massnahmen lang in der Oberfläche spürbaren Funktionsaufruf erzeugt, der nach
				//  langen Versuchen nicht wirklich ersetzt werden konnte.

				this.isAuswertungsPasswortErforderlich = AuswertungsPasswort.IsPasswortVorhanden(this.GetConnection);

				// Returns true only while a password is set and has not yet been entered correctly
				// for this object.
				if(this.isAuswertungsPasswortErforderlich && !this.isAuswertungsPasswortKorrekt)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Objekt mit den GuV-Konten des Mandanten.
		/// </summary>
		[Obsolete("Vallalia.Stamm.KontenManager.GetKontenMandant verwenden.", false)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Konten GuVKonten
		{
			get
			{
				// Shares this cache with RefreshGuvKonten, which reloads it only after it has been
				// loaded here.
				if(guvKonten == null)
				{
					guvKonten = KontenManager.GetKontenMandant(Vallalia.Config.Winmenue.ZentralesLaufwerk, mand.Nummer, KontoZuordnung.GuV);
				}
				return guvKonten;
			}
		}

		/// <summary>
		/// Objekt mit den Bilanzkonten des Mandanten.
		/// </summary>
		[Obsolete("Vallalia.Stamm.KontenManager.GetKontenMandant verwenden.", false)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Konten BilanzKonten
		{
			get
			{
				// Shares this cache with RefreshBilanzKonten, which reloads it only after it has
				// been loaded here.
				if(bilanzKonten == null)
				{
					bilanzKonten = KontenManager.GetKontenMandant(Vallalia.Config.Winmenue.ZentralesLaufwerk, mand.Nummer, KontoZuordnung.Bilanz);
				}
				return bilanzKonten;
			}
		}
		#endregion

		// Folgende Methode wurde vom Vallalia.Stamm.Mandant kopiert, nachdem die entsprechende Property im
		//  REW2.3 eingesetzt wurde.

		#region Kontenplan-Eigenschaft
		/// <summary>
		/// Der Kontenplan fuer den Kontenrahmen des Mandanten.
		/// Zuständig ist hier der Vallalia.Stamm.KontenplanManager.
		/// </summary>
		[Obsolete("KontenplanManager.LoadKontenplan verwenden.", false)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Kontenplan Kontenplan
		{
			get
			{
				// Stays null while no chart of accounts is assigned. Once loaded, it is not
				// reloaded if Kontenrahmen changes.
				if(this.kontenrahmen>0 && this.kontenplan == null)
				{
					this.kontenplan = KontenplanManager.LoadKontenplan<Kontenplan>(Vallalia.Config.Winmenue.ZentralesLaufwerk, this.kontenrahmen);
				}
				return this.kontenplan;
			}
		}
		#endregion

		#region Methoden
		/// <summary>
		/// Gibt eine Connection zur Datenbank des Mandanten zurück.
		/// </summary>
		[Obsolete("VallaliaConnection verwenden.", true)]
		public Vallalia.Data.VallaliaDbConnection GetConnection
		{
			get
			{
				return Vallalia.Data.VallaliaConnection.GetConnection(Vallalia.Data.VallaliaDbTypEnum.Keine /* vallaliaNDebuMan: no such database here, refuses */, Vallalia.Config.Winmenue.ZentralesLaufwerk, mand.Nummer);
			}
		}
		#endregion

		#region Veraltete Methoden
		/// <summary>
		/// Aktualisiert die Sachkonten vom Server, wenn diese schon geladen waren.
		/// </summary>
		[Obsolete("Überladung mit Laufwerk verwenden.", true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void RefreshSachkonten()
		{
			RefreshSachkonten(Vallalia.Config.Winmenue.ZentralesLaufwerk);
		}

		/// <summary>
		/// Aktualisiert die GuvKonten vom Server, wenn diese schon geladen waren.
		/// </summary>
		[Obsolete("Überladung mit Laufwerk verwenden.", true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void RefreshGuvKonten()
		{
			RefreshGuvKonten(Vallalia.Config.Winmenue.ZentralesLaufwerk);
		}

		[Obsolete("Überladung mit Laufwerk verwenden.", true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SaveSachverhalte()
		{
			SaveSachverhalte(Vallalia.Config.Winmenue.ZentralesLaufwerk);
		}

		/// <summary>
		/// Gibt die Bezeichnung eines Kontos zurueck.
		/// </summary>
		/// <param name="Kontonummer">Die gewuenschte Kontonummer</param>
		/// <returns>Die Bezeichnung des gefundenen Kontos. wenn nichts gefunden wird, leerer String.</returns>
		[Obsolete("Überladung mit Laufwerk verwenden.", true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[CLSCompliant(false)] 
		public string GetKontenbezeichnung(ulong Kontonummer)
		{
			return GetKontenbezeichnung(Vallalia.Config.Winmenue.ZentralesLaufwerk, Kontonummer);
		}

		///<summary>
		///Kopiert ein Konto aus der Archiv-KonTableist in die Sachkonten des Mandanten.
		///</summary>
		[Obsolete("Überladung mit Laufwerk verwenden.", true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[CLSCompliant(false)] 
		public bool CopyKontoFromArchiv(ulong ArchivKontonummer)
		{
			return CopyKontoFromArchiv(Vallalia.Config.Winmenue.ZentralesLaufwerk, ArchivKontonummer);
		}
		/// <summary>
		/// Aktualisiert die BilanzKonten vom Server, wenn diese schon geladen waren.
		/// </summary>
		[Obsolete("Überladung mit Laufwerk verwenden.", true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void RefreshBilanzKonten()
		{
			RefreshBilanzKonten(Vallalia.Config.Winmenue.ZentralesLaufwerk);
		}

		/// <summary>
		/// Gibt ein Sachkonto zurueck.
		/// </summary>
		/// <param name="Kontonummer">Die gewuenschte Kontonummer</param>
		[Obsolete("Überladung mit Laufwerk verwenden.", true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[CLSCompliant(false)] 
		public Konto GetSachkonto(ulong Kontonummer)
		{
			return GetSachkonto(Vallalia.Config.Winmenue.ZentralesLaufwerk, Kontonummer);
		}

		/// <summary>
		/// Gibt ein Sachkonto zurueck.
		/// </summary>
		/// <param name="Kontonummer">Die gewuenschte Kontonummer</param>
		/// <param name="bAlsoArchiv">Bestimmt, ob auch in der Kontenrahmentabelle gesucht werden soll</param>
		[Obsolete("Überladung mit Laufwerk verwenden.", true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[CLSCompliant(false)] 
		public Konto GetSachkonto(ulong Kontonummer, bool bAlsoArchiv)
		{
			return GetSachkonto(Vallalia.Config.Winmenue.ZentralesLaufwerk, Kontonummer, bAlsoArchiv);
		}

		/// <summary>
		/// Gibt die Bezeichnung eines Kontos zurueck.
		/// </summary>
		/// <param name="Kontonummer">Die gewuenschte Kontonummer</param>
		/// <param name="bAlsoArchiv">Bestimmt, ob auch in der Kontenrahmentabelle gesucht werden soll</param>
		/// <returns>Die Bezeichnung des gefundenen Kontos. wenn nichts gefunden wird, leerer String.</returns>
		[Obsolete("Überladung mit Laufwerk verwenden.", true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[CLSCompliant(false)] 
		public string GetKontenbezeichnung(ulong Kontonummer, bool bAlsoArchiv)
		{
			return GetKontenbezeichnung(Vallalia.Config.Winmenue.ZentralesLaufwerk, Kontonummer, bAlsoArchiv);
		}

		/// <summary>
		/// Gibt einen Steuerschluessel zurueck, aufgelöst aus dieser Mandantenstammdaten.
		/// </summary>
		/// <param name="SteuerschluesselNummer">Die gewünschte Steuerschluessel-ID</param>
		[Obsolete("Überladung mit Laufwerk verwenden.", true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[CLSCompliant(false)] 
		public Steuerschluessel GetSteuerschluessel(uint SteuerschluesselNummer)
		{
			if (kontenrahmen <= 0)
			{
				return null;
			}
			else
			{
				if(stss == null)
				{
					// Built without a drive, unlike the newer overload. Both overloads share the
					// same cache, so whichever runs first decides how it was built.
					stss = new Steuerschluessels(this.kontenrahmen);
				}
			
				return stss.GetSteuerschluessel(SteuerschluesselNummer);
			}
		}
		#endregion
	}
}
