namespace Vallalia.Kanzlei.Web
{
	using System.Runtime.Serialization;
	
	
	[System.Runtime.Serialization.DataContractAttribute(Name="PrivilegeId", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum PrivilegeId : int
	{
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Undefined = 0,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Admin = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FirmaAccess = 20,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditSachbearbeiter = 78,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditSbStdSatz = 98,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditWebUsers = 188,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Rewe = 19,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartElsterPool = 14,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ElsterPoolStamm = 15,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ExportSteuerberater = 26,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartAspOpos = 37,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartGiro = 38,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartFinanzen = 39,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartFinanzenLiquiditaet = 40,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Lohn = 41,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OnlineSearch = 99,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OnlineSearchViewAllDocs = 187,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DokumenteLoeschenVorschlagen = 210,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Reserved5 = 211,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DokumenteLoeschen = 212,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Orga = 2,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CockpitProStarten = 5,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VallaliaMandantSupervisor = 7,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VallaliaMandantArchivStarten = 56,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VallaliaMandantArchivvorlageBearbeiten = 93,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VallaliaMandantMandantenvorlageLoeschen = 94,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		NetArchivMandantAnlegen = 58,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ZeitkontoStarten = 6,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ZeitkontoAndererSehen = 57,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartVallaliaSearch = 36,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditKorrBausteine = 213,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CrmStarten = 217,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartWorkflow = 3,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowExperte = 4,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowVerwalten = 8,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowPrueferGruppenBearbeiten = 9,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowEditPreviewDoc = 10,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowOpenDoc = 11,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowSaveAs = 12,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowSend = 13,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowProgrammeStarten = 60,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowProgrammeStartenCockpitPro = 61,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowProgrammeStartenExport = 62,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowProgrammeStartenVallaliaSearch = 63,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowProgrammeStartenOpos = 64,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowProgrammeStartenGiro = 65,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowProgrammeStartenFinanzen = 66,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowProgrammeStartenFinanzenLiq = 67,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowProgrammeStartenLohn = 68,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WorkflowProgrammeStartenKalender = 69,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditWorkflows = 270,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PepStarten = 86,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PepBearbeiten = 87,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PepStammdatenBearbeiten = 88,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Steuern = 18,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartSteuerControl = 16,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		SteuerControlSetings = 17,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditCentralStamm = 21,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditBankFinaGemLnd = 22,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditGliederungen = 23,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditArtikel = 24,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditBeraterdaten = 25,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditFachbereiche = 27,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Reserved1 = 28,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditKontenArchiv = 29,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Reserved4 = 30,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditPersonen = 31,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditMandanten = 32,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditMandantentyp = 214,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Reserved2 = 33,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Reserved3 = 34,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DesignZIS = 35,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AddressTerminator = 240,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditOrgaMandantNr = 247,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditReweArchiv = 79,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditMahnbriefArchiv = 90,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditInfoBriefArchiv = 92,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditOrgaStammdaten = 96,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditStandardAuftrag = 95,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartBundesanzeigerVerwaltungVersand = 215,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditBundesanzeigerZugangsdaten = 225,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditBundesanzeigerMandantVerknuepfung = 226,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditScanSettings = 224,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KalenderStarten = 70,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KalStammAnlegen = 71,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KalStammEdit = 72,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KalStammDelete = 73,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ViewFremdGroupTermin = 74,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateFremdGroupTermin = 75,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditFremdGroupTermin = 76,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteFremdGroupTermin = 77,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ViewFremdGroupAufgabe = 80,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateFremdGroupAufgabe = 81,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditFremdGroupAufgabe = 82,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteFremdGroupAufgabe = 83,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KrankTermineVerwalten = 84,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KrankTermineBearbeiten = 85,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartSachbearbeiterUebersicht = 246,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantAccess = 100,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantRewe = 110,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartFibu = 101,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuErfassen = 102,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		BuchungKorrigieren = 103,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		BuchungLoeschen = 104,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OposManuell = 248,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuAuswertung = 105,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Kontoblatt = 106,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartAnlag = 107,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AnlagAuswertung = 108,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KontoAbstimmen = 109,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Kontoauszugmanager = 111,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KontoauszugmanagerInFibu = 112,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Reserved6 = 113,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KontoauszugmanagerOnlineLocalfiles = 144,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KontoauszugmanagerAdminMandantSettings = 222,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KontoauszugmanagerBankbewegungenLoeschen = 229,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KontoauszugmanagerBankbewegungenBuchen = 237,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OposSuche = 249,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OposSucheDebitoren = 257,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OposSucheKreditoren = 258,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OposSucheSachkonten = 259,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuKostenstellenbuchhaltung = 223,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuZuPostgresUmschalten = 114,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuStartKassenbuch = 115,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartFaktura = 116,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FakturaArtikelanlage = 117,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FakturaMengenbezeichnung = 118,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FakturaKundeBearbeiten = 119,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FakturaRechnungBearbeiten = 181,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FakturaRechnungAufEndgueltigSetzen = 182,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FakturaRechnungStornieren = 183,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FakturaVerbuchenExportieren = 186,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartAbschluss = 120,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartBundesanzeiger = 121,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		BundesanzeigerVersand = 216,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussUmbuchen = 122,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussKorrigieren = 123,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussLoeschen = 124,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussAuswertungen = 125,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartBericht = 126,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartUStVaZM = 127,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		UStVAZMBereitstellen = 128,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		UStVAZMElster = 129,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuDokumente = 190,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuDokumenteBuchungAnhaegen = 191,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuDokumenteBuchungLoeschen = 192,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuDokumenteGliederungAnhaegen = 193,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuDokumenteGliederungLoeschen = 194,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussDokumente = 195,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussDokumenteBuchungAnhaegen = 196,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussDokumenteBuchungLoeschen = 197,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussDokumenteGliederungAnhaegen = 198,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussDokumenteGliederungLoeschen = 199,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussHandelsbilanz = 136,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussSteuerbilanz = 137,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussStGewErm = 138,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussSchuldzinsen = 139,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussErgebnisverwendung = 145,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussKapitalkontenentwicklung = 146,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussEBilanz = 147,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussEBilanzElster = 148,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussDiFin = 220,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussDiFinVersand = 221,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		AbschlussLatenteSteuern = 149,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ReweKommentare = 178,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ReweKommentareBearbeiten = 179,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartMahnwesen = 180,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartPruefungsexport = 239,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartOposExport = 244,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Hausverwaltung = 130,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Zahlungsverkehr = 59,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuStartKassenbuchAnfangsbestaende = 184,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FibuStartKassenbuchEinstellungen = 185,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditMahnbrief = 91,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantSteuern = 131,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		SteuerControl = 132,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartESt = 133,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EStDrucken = 134,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EStElster = 135,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartEUER = 140,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EUERDrucken = 141,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EUERElster = 142,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartTaxPlanner = 143,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartGStSolmeRex = 42,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		GStSolmeRexDrucken = 43,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		GStSolmeRexElster = 44,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartUSt = 45,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		UStDrucken = 46,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		UStElster = 47,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartFSt = 48,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FStDrucken = 49,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FStElster = 50,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartKapSt = 51,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KapStDrucken = 52,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		KapStElster = 53,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartLSE = 54,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		LSEDrucken = 55,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantOrga = 150,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflow = 151,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowErfassen = 152,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowDokumente = 153,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowRechnungen = 154,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowWeiterberechnung = 155,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowGutschriften = 156,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowEigeneBearbeiten = 157,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowEigeneDokumente = 158,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowEigeneDokumenteAendern = 159,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowEigeneDokumentePruefen = 160,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowEigeneDokumenteStornieren = 161,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowEigeneRechnungen = 162,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowEigeneRechnungenAendern = 163,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowEigeneRechnungenPruefen = 164,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowEigeneRechnungenStornieren = 165,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleBearbeiten = 166,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleDokumente = 167,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleDokumenteAendern = 168,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleDokumenteInsPostbuch = 169,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleDokumenteStornieren = 170,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleDokumenteArchiv = 171,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleRechnungen = 172,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleRechnungenAendern = 173,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleRechnungenBuchen = 174,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleRechnungenBezahlen = 175,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleRechnungenStornieren = 176,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantWorkflowAlleRechnungenArchiv = 177,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		NetArchivPersonalCockpit = 89,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VallaliaMandantMandantStarten = 97,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditStammdaten = 200,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditVerrechnungssaetze = 201,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateStdAuftrag = 202,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditStdAuftrag = 203,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteStdAuftrag = 204,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateMdAuftrag = 205,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditMdAuftrag = 206,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteMdAuftrag = 207,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Jahreswechsel = 208,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ChangeJahreswechselSettings = 209,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		VorgangAuswertungen = 230,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		LeaAuswertung = 231,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PauschalenAuswertung = 232,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		PauschalenZeitAuswertung = 233,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StatistikAuswertung = 234,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StatistikUebernahme = 235,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		SachbearbeiterZeituebersicht = 236,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Mandantenkalkulation = 189,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Rechnungsmodul = 250,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Rechnungsjournal = 251,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		RechnungDrucken = 252,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		SendRechnung = 256,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateRechnung = 253,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditRechnung = 254,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteRechnung = 255,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Vorgangsverwaltung = 260,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateVorgang = 261,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditOwnVorgang = 262,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteOwnVorgang = 263,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ViewFremdVorgang = 264,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ViewFremdVorgangZeit = 245,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateFremdVorgang = 265,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditFremdVorgang = 266,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteFremdVorgang = 267,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateVorgangAnhang = 272,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditOwnVorgangAnhang = 273,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteOwnVorgangAnhang = 274,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ViewFremdVorgangAnhang = 275,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OpenFremdVorgangAnhang = 276,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditFremdVorgangAnhang = 277,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteFremdVorgangAnhang = 278,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditKundeninfo = 227,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditKundeninfoStruct = 228,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftStart = 500,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftKundenanlage = 501,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftAnnahmestelleanlage = 502,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftAnsichtAnnahmestelle = 504,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftAnsichtAbholung = 505,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftAnsichtWarenannahme = 506,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftAnsichtVerteiler = 507,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftAnsichtRechnungsdruck = 508,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftProvision = 509,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftZeitraumsrechnung = 510,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftAnsichtLieferung = 511,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftSucheAuftragspositionen = 512,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftReporting = 513,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftArtikel = 514,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftOpos = 515,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftFibuTransfer = 516,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftExportImport = 517,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		WarenwirtschaftAuftragErstellen = 518,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartPostbuch = 300,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateVPbEingang = 341,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateVPbAusgang = 342,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditVPbEingang = 343,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditVPbAusgang = 344,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteVPbEingang = 345,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteVPbAusgang = 346,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OpenVPbAnhang = 347,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditVPbAnhang = 348,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteVPbAnhang = 349,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateEPbEingang = 301,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateEPbAusgang = 302,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditEPbEingang = 303,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditEPbAusgang = 304,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StornoEPbEingang = 305,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StornoEPbAusgang = 306,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OpenEPbAnhang = 307,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateIPbEingang = 321,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateIPbAusgang = 322,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditIPbEingang = 323,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditIPbAusgang = 324,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteIPbEingang = 325,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteIPbAusgang = 326,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OpenIPbAnhang = 327,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditIPbAnhang = 328,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteIPbAnhang = 329,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		FirstTicketManager = 1000,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ReadTickets = 1002,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CreateTickets = 1003,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		DeleteTickets = 1004,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditTickets = 1005,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		TicketStammdaten = 1006,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OpenDocument = 400,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ChangeDocument = 401,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ReadZisGruppenwerte = 218,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditZisGruppenwerte = 219,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MandantExport = 238,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartMandantExport = 241,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		SendEinspruch = 268,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartEinspruch = 269,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		SendNachdigal = 279,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		StartNachdigal = 280,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		EditHebesaetze = 242,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Smartdocu = 243,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MaxPrivilegeId = 65536,
	}
}
