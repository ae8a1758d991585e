using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.Security {
  /// <summary>
  /// Fasst die bekannte Berechtigungen im vallalia-System zusammen.
  /// </summary>
  [Description("Fasst die bekannte Berechtigungen im vallalia-System zusammen.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("8ED3223E-AE97-461e-A380-190D531972CF")]
  [ComVisible(true)]
  [Serializable]
  public enum PrivilegeIDs {

    [Description("Undefiniert.")]
    [Browsable(false)]
    Undefined = 0,

 
    #region ADMIN

  /// <summary>
  /// Gibt an, ob ein Benutzer vollständigen Zugriff hat. Nur ein Benutzer mit administrativen Berechtigungen darf die Benutzerrechte verwalten.
  /// </summary>
    [Description("Gibt an, ob ein Benutzer vollständigen Zugriff hat. Nur ein Benutzer mit administrativen Berechtigungen darf die Benutzerrechte verwalten.")]
    Admin = 1,

    #endregion

      #region ZEITKONTEN

    /// <summary>
    /// Gibt an, ob ein Benutzer die Zeitkonten bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die Zeitkonten bearbeiten darf.")]
    ZeitkontoStarten = 6,

    /// <summary>
    /// Gibt an, ob ein Benutzer die Zeitkonten anderer Sachbearbeiter einsehen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die Zeitkonten anderer Sachbearbeiter einsehen darf.")]
    ZeitkontoAndererSehen = 57,

      #endregion

 
      #region ANLAG

    /// <summary>
    /// Gibt an, ob ein Benutzer die vallalia.anlag eines Mandanten öffnen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die vallalia.anlag eines Mandanten öffnen darf.")]
    StartAnlag = 107,

    /// <summary>
    /// Gibt an, ob ein Benutzer die Auswertungen aus vallalia.anlag öffnen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die Auswertungen aus vallalia.anlag öffnen darf.")]
    AnlagAuswertung = 108,


      #endregion

  
  /// <summary>
  /// Gibt an, ob ein Benutzer allgemeinen Zugriff auf einen Mandanten hat. Ohne diese Berechtigung kann ein Benutzer keinerlei Daten (bis auf den Namen) eines Mandanten sehen.
  /// </summary>
    [Description("Gibt an, ob ein Benutzer allgemeinen Zugriff auf einen Mandanten hat. Ohne diese Berechtigung kann ein Benutzer keinerlei Daten (bis auf den Namen) eines Mandanten sehen.")]
    MandantAccess = 100,

  /// <summary>
  /// Gibt an, ob ein Benutzer die Finanzbuchhaltung eines Mandanten öffnen darf.
  /// </summary>
    [Description("Gibt an, ob ein Benutzer die Finanzbuchhaltung eines Mandanten öffnen darf.")]
    StartFibu = 101,

  /// <summary>
  /// Gibt an, ob ein Benutzer in der Finanzbuchhaltung erfassen darf.
  /// </summary>
    [Description("Gibt an, ob ein Benutzer in der Finanzbuchhaltung erfassen darf.")]
    FibuErfassen = 102,

  /// <summary>
  /// Gibt an, ob ein Benutzer eine Buchung korrigieren darf.
  /// </summary>
    [Description("Gibt an, ob ein Benutzer eine Buchung korrigieren darf.")]
    BuchungKorrigieren = 103,

  /// <summary>
  /// Gibt an, ob ein Benutzer eine Buchung löschen darf.
  /// </summary>
    [Description("Gibt an, ob ein Benutzer eine Buchung löschen darf.")]
    BuchungLoeschen = 104,

  /// <summary>
  /// Gibt an, ob ein Benutzer die Auswertungen in der Finanzbuchhaltung öffnen darf.
  /// </summary>
    [Description("Gibt an, ob ein Benutzer die Auswertungen in der Finanzbuchhaltung öffnen darf.")]
    FibuAuswertung = 105,

  /// <summary>
  /// Gibt an, ob ein Benutzer das Kontoblatt öffnen darf.
  /// </summary>
    [Description("Gibt an, ob ein Benutzer das Kontoblatt öffnen darf.")]
    Kontoblatt = 106,


    /// <summary>
    /// Gibt an, ob der Benutzer UStVa und ZM verwenden darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer UStVa und ZM verwenden darf.")]
    StartUStVaZM = 127,

    /// <summary>
    /// Gibt an, ob der Benutzer UStVa und ZM bereitstellen darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer UStVa und ZM bereitstellen darf.")]
    UStVAZMBereitstellen = 128,

  /// <summary>
  /// Gibt an, ob der Benutzer vallalia.abschluss öffnen darf.
  /// </summary>
    [Description("Gibt an, ob der Benutzer vallalia.abschluss öffnen darf.")]
    StartAbschluss = 120,

  /// <summary>
  /// Gibt an, ob der Benutzer in vallalia.abschluss umbuchen darf.
  /// </summary>
    [Description("Gibt an, ob der Benutzer in vallalia.abschluss umbuchen darf.")]
    AbschlussUmbuchen = 122,

  /// <summary>
  /// Gibt an, ob der Benutzer in vallalia.abschluss Umbuchungen korrigieren darf.
  /// </summary>
    [Description("Gibt an, ob der Benutzer in vallalia.abschluss Umbuchungen korrigieren darf.")]
    AbschlussKorrigieren = 123,

  /// <summary>
  /// Gibt an, ob der Benutzer in vallalia.abschluss Umbuchungen löschen darf.
  /// </summary>
    [Description("Gibt an, ob der Benutzer in vallalia.abschluss Umbuchungen löschen darf.")]
    AbschlussLoeschen = 124,

  /// <summary>
  /// Gibt an, ob der Benutzer in vallalia.abschluss Auswertungen erstellen darf.
  /// </summary>
    [Description("Gibt an, ob der Benutzer in vallalia.abschluss Auswertungen erstellen darf.")]
    AbschlussAuswertungen = 125,


    /// <summary>
    /// Gibt an, ob der Benutzer in vallalia.abschluss latente Steuern öffnen darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer in vallalia.abschluss latente Steuern öffnen darf.")]
    AbschlussLatenteSteuern = 149,

    /// <summary>
    /// Gibt an, ob der Benutzer die Schuldzinsen öffnen darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Schuldzinsen öffnen darf.")]
    AbschlussSchuldzinsen = 139,

    /// <summary>
    /// Gibt an, ob der Benutzer die Ergbenisverwendung öffnen darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Ergbenisverwendung öffnen darf.")]
    AbschlussErgebnisverwendung = 145,


    /// <summary>
    /// Gibt an, ob ein Benutzer den Kontoauszugmanager öffnen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer den Kontoauszugmanager öffnen darf.")]
    Kontoauszugmanager = 111,

    /// <summary>
    /// Gibt an, ob ein Benutzer den Kontoauszugmanager in der Finanzbuchhaltung verwenden darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer den Kontoauszugmanager in der Finanzbuchhaltung verwenden darf.")]
    KontoauszugmanagerInFibu = 112,
    /// <summary>
    /// Gibt an, ob ein Benutzer den Kontoauszugmanager als eigenes Programm verwenden darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer den Kontoauszugmanager als eigenes Programm verwenden darf.")]
    KontoauszugmanagerStandalone = 113,

    /// <summary>
    /// Gibt an, ob ein Benutzer im Kontoauszugmanager-online lokale (clientseitige) Kontoauszüge einlesen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer im Kontoauszugmanager-online lokale (clientseitige) Kontoauszüge einlesen darf.")]
    KontoauszugmanagerOnlineLocalfiles = 144,

    /// <summary>
    /// Gibt an, ob ein Benutzer einen Mandanten auf die neue vallalia.fibu umstellen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer einen Mandanten auf die neue vallalia.fibu umstellen darf.")]
    FibuZuPostgresUmschalten = 114,

    /// <summary>
    /// Gibt an, ob ein Benutzer das vallalia.kassenbuch verwenden darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer das vallalia.kassenbuch verwenden darf.")]
    FibuKassenbuch = 115,

    /// <summary>
    /// Gibt an, ob ein Benutzer die vallalia.faktura verwenden darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die vallalia.faktura verwenden darf.")]
    StartFaktura = 116,

    /// <summary>
    /// Gibt an, ob ein Benutzer in vallalia.faktura Artikel anlegen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer in vallalia.faktura Artikel anlegen darf.")]
    FakturaArtikelanlage = 117,

    /// <summary>
    /// Gibt an, ob ein Benutzer in vallalia.faktura Mengenbezeichnungen anlegen oder bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer in vallalia.faktura Mengenbezeichnungen anlegen oder bearbeiten darf.")]
    FakturaMengenbezeichnung = 118,

    /// <summary>
    /// Gibt an, ob ein Benutzer in vallalia.faktura Kunden anlegen oder bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer in vallalia.faktura Kunden anlegen oder bearbeiten darf.")]
    FakturaKundeBearbeiten = 119,

    /// <summary>
    /// Gibt an, ob ein Benutzer in vallalia.faktura eine Rechnung auf endgültig setzen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer in vallalia.faktura eine Rechnung auf endgültig setzen darf.")]
    FakturaRechnungAufEndgueltigSetzen = 182,

    /// <summary>
    /// Gibt an, ob ein Benutzer in vallalia.faktura Rechnung anlegen oder bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer in vallalia.faktura Rechnung anlegen oder bearbeiten darf.")]
    FakturaRechnungBearbeiten = 181,

    /// <summary>
    /// Gibt an, ob ein Benutzer in vallalia.faktura Rechnung stornieren darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer in vallalia.faktura Rechnung stornieren darf.")]
    FakturaRechnungStornieren = 183,

    /// <summary>
    /// Gibt an, ob ein Benutzer in vallalia.faktura Rechnung verbuchen bzw exportieren darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer in vallalia.faktura Rechnung verbuchen bzw exportieren darf.")]
    FakturaVerbuchenExportieren = 186,

		/// <summary>
		/// Der Anwender darf in der Fibu Dokument-Anhänge bearbeiten
		/// </summary>
		[Description("Der Anwender darf in der Fibu Dokument-Anhänge bearbeiten")]
		FibuDokumente = 190,
		/// <summary>
		/// Der Anwender darf in der Fibu Dokumente an Buchungen anhängen
		/// </summary>
		[Description("Der Anwender darf in der Fibu Dokumente an Buchungen anhängen")]
		FibuDokumenteBuchungAnhaegen = 191,
		/// <summary>
		/// Der Anwender darf in der Fibu Dokumente von Buchungen löschen
		/// </summary>
		[Description("Der Anwender darf in der Fibu Dokumente von Buchungen löschen")]
		FibuDokumenteBuchungLoeschen = 192,
		/// <summary>
		/// Der Anwender darf in der Fibu Dokumente an Gliederungen anhängen
		/// </summary>
		[Description("Der Anwender darf in der Fibu Dokumente an Gliederungen anhängen")]
		FibuDokumenteGliederungAnhaegen = 193,
		/// <summary>
		/// Der Anwender darf in der Fibu Dokumente von Gliederungen löschen
		/// </summary>
		[Description("Der Anwender darf in der Fibu Dokumente von Gliederungen löschen")]
		FibuDokumenteGliederungLoeschen = 194,
		/// <summary>
		/// Der Anwender darf im Abschluss Dokument-Anhänge bearbeiten
		/// </summary>
		[Description("Der Anwender darf im Abschluss Dokument-Anhänge bearbeiten")]
		AbschlussDokumente = 195,
		/// <summary>
		/// Der Anwender darf im Abschluss Dokumente an Buchungen anhängen
		/// </summary>
		[Description("Der Anwender darf im Abschluss Dokumente an Buchungen anhängen")]
		AbschlussDokumenteBuchungAnhaegen = 196,
		/// <summary>
		/// Der Anwender darf im Abschluss Dokumente von Buchungen löschen
		/// </summary>
		[Description("Der Anwender darf im Abschluss Dokumente von Buchungen löschen")]
		AbschlussDokumenteBuchungLoeschen = 197,
		/// <summary>
		/// Der Anwender darf im Abschluss Dokumente an Gliederungen anhängen
		/// </summary>
		[Description("Der Anwender darf im Abschluss Dokumente an Gliederungen anhängen")]
		AbschlussDokumenteGliederungAnhaegen = 198,
		/// <summary>
		/// Der Anwender darf im Abschluss Dokumente von Gliederungen löschen
		/// </summary>
		[Description("Der Anwender darf im Abschluss Dokumente von Gliederungen löschen")]
		AbschlussDokumenteGliederungLoeschen = 199,


    #region ERSTELLUNG

    /// <summary>
    /// Gibt an, ob der Benutzer die Einkommensteuer des Mandanten bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Einkommensteuer des Mandanten bearbeiten darf.")]
    StartESt = 133,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.")]
    EStDrucken = 134,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.")]
    EStElster = 135,

    /// <summary>
    /// Gibt an, ob der Benutzer den Mandanten in vallalia.eür bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer den Mandanten in vallalia.eür bearbeiten darf.")]
    StartEUER = 140,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.")]
    EUERDrucken = 141,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.")]
    EUERElster = 142,

    /// <summary>
    /// Gibt an, ob für diesen Mandanten Werte aus vallalia.est importiert werden dürfen.
    /// </summary>
    [Description("Gibt an, ob für diesen Mandanten Werte aus vallalia.est importiert werden dürfen.")]
    StartTaxPlanner = 143,
 



    /// <summary>
    /// Gibt an, ob der Benutzer die Gewerbesteuer und Körperschaftssteuer des Mandanten bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Gewerbesteuer und Körperschaftssteuer des Mandanten bearbeiten darf.")]
    StartGStSolmeRex = 42,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.")]
    GStSolmeRexDrucken = 43,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.")]
    GStSolmeRexElster = 44,

    /// <summary>
    /// Gibt an, ob der Benutzer die Umsatzsteuer des Mandanten bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Umsatzsteuer des Mandanten bearbeiten darf.")]
    StartUSt = 45,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.")]
    UStDrucken = 46,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.")]
    UStElster = 47,

    /// <summary>
    /// Gibt an, ob der Benutzer die Feststellungserklärung des Mandanten bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Feststellungserklärung des Mandanten bearbeiten darf.")]
    StartFSt = 48,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.")]
    FStDrucken = 49,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.")]
    FStElster = 50,

    /// <summary>
    /// Gibt an, ob der Benutzer die Kapitalertragssteuer des Mandanten bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Kapitalertragssteuer des Mandanten bearbeiten darf.")]
    StartKapSt = 51,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.")]
    KapStDrucken = 52,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.")]
    KapStElster = 53,

    /// <summary>
    /// Gibt an, ob der Benutzer den Lohnsteuerermäßigungsantrag des Mandanten bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer den Lohnsteuerermäßigungsantrag des Mandanten bearbeiten darf.")]
    StartLSE = 54,

    /// <summary>
    /// Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.
    /// </summary>
    [Description("Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.")]
    LSEDrucken = 55,

    #endregion


    #region ADMINISTRIEREN

    /// <summary>
    /// Gibt an, ob der Benutzer die Stammdaten der Kanzleiorganisation bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Stammdaten der Kanzleiorganisation bearbeiten darf.")]
    EditStammdaten = 200,

    /// <summary>
    /// Gibt an, ob der Benutzer die verschiedenen Verrechnungssätze bearbeiten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die verschiedenen Verrechnungssätze bearbeiten darf.")]
    EditVerrechnungssaetze = 201,

    /// <summary>
    /// Gibt an, ob der Benutzer Standardaufträge anlegen darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer Standardaufträge anlegen darf.")]
    CreateStdAuftrag = 202,

    /// <summary>
    /// Gibt an, ob der Benutzer bestehende Standardaufträge verändern darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer bestehende Standardaufträge verändern darf.")]
    EditStdAuftrag = 203,

    /// <summary>
    /// Gibt an, ob der Benutzer bestehende Standardaufträge löschen darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer bestehende Standardaufträge löschen darf.")]
    DeleteStdAuftrag = 204,

    /// <summary>
    /// Gibt an, ob der Benutzer Mandantenaufträge anlegen darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer Mandantenaufträge anlegen darf.")]
    CreateMdAuftrag = 205,

    /// <summary>
    /// Gibt an, ob der Benutzer bestehende Mandantenaufträge verändern darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer bestehende Mandantenaufträge verändern darf.")]
    EditMdAuftrag = 206,

    /// <summary>
    /// Gibt an, ob der Benutzer bestehende Mandantenaufträge löschen darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer bestehende Mandantenaufträge löschen darf.")]
    DeleteMdAuftrag = 207,

    /// <summary>
    /// Gibt an, ob der Benutzer einen Jahreswechsel der Aufträge durchführen darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer einen Jahreswechsel der Aufträge durchführen darf.")]
    Jahreswechsel = 208,

    /// <summary>
    /// Gibt an, ob der Benutzer die Einstellungen für den Jahreswechsel der Aufträge ändern darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Einstellungen für den Jahreswechsel der Aufträge ändern darf.")]
    ChangeJahreswechselSettings = 209,

    #endregion

    
      #region AUSWERTUNGEN

    /// <summary>
    /// Gibt an, ob der Benutzer verschiedene Auswertungen starten darf. Benötigt für die Mandanten- und Sachbearbeiterliste in vallalia.steuercontrol.
    /// </summary>
    [Description("Gibt an, ob der Benutzer verschiedene Auswertungen starten darf. Benötigt für die Mandanten- und Sachbearbeiterliste in vallalia.steuercontrol.")]
    VorgangAuswertungen = 230,

    /// <summary>
    /// Gibt an, ob der Benutzer die LEA-Auswertung starten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die LEA-Auswertung starten darf.")]
    LeaAuswertung = 231,

    /// <summary>
    /// Gibt an, ob der Benutzer die Pauschalen-Auswertung starten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Pauschalen-Auswertung starten darf.")]
    PauschalenAuswertung = 232,

    /// <summary>
    /// Gibt an, ob der Benutzer die Pauschalen/Zeit-Auswertung starten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Pauschalen/Zeit-Auswertung starten darf.")]
    PauschalenZeitAuswertung = 233,

    /// <summary>
    /// Gibt an, ob der Benutzer die Statistik-Auswertung starten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Statistik-Auswertung starten darf.")]
    StatistikAuswertung = 234,

    /// <summary>
    /// Gibt an, ob der Benutzer die Statistik-Übernahme starten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Statistik-Übernahme starten darf.")]
    StatistikUebernahme = 235,

    /// <summary>
    /// Gibt an, ob der Benutzer die Sachbearbeiter-Zeitübersicht starten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer die Sachbearbeiter-Zeitübersicht starten darf.")]
    SachbearbeiterZeituebersicht = 236,






    #endregion



    #region RECHNUNGEN

    /// <summary>
    /// Gibt an, ob der Benutzer das Rechnungsmodul starten darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer das Rechnungsmodul starten darf.")]
    Rechnungsmodul = 250,

    /// <summary>
    /// Gibt an, ob der Benutzer das Rechnungsjournal öffnen darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer das Rechnungsjournal öffnen darf.")]
    Rechnungsjournal = 251,

    /// <summary>
    /// Gibt an, ob der Benutzer Rechnungen drucken darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer Rechnungen drucken darf.")]
    RechnungDrucken = 252,

		/// <summary>
		/// Gibt an, ob der Benutzer eine Rechnung über eRechnung/edbilling bereitstellen darf.
		/// </summary>
		[Description("Gibt an, ob der Benutzer eine Rechnung über eRechnung/edbilling bereitstellen darf.")]
		SendRechnung = 256,
    /// <summary>
    /// Gibt an, ob der Benutzer Rechnungen erstellen darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer Rechnungen erstellen darf.")]
    CreateRechnung = 253,

    /// <summary>
    /// Gibt an, ob der Benutzer bestehende Rechnungen verändern darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer bestehende Rechnungen verändern darf.")]
    EditRechnung = 254,

    /// <summary>
    /// Gibt an, ob der Benutzer bestehende Rechnungen löschen oder stornieren darf.
    /// </summary>
    [Description("Gibt an, ob der Benutzer bestehende Rechnungen löschen oder stornieren darf.")]
    DeleteRechnung = 255,

    #endregion



    #region VORGÄNGE

    #region VORGANGSMODUL

    /// <summary>
    /// This entry opens the case-handling block at 260. Case entries run 261 to 267, case
    /// attachments run 272 to 278, and 268 to 271 are unused. The mail-log block that follows
    /// starts at 300. Within the mail log, external entries use 301 to 307, internal entries 321 to
    /// 329, and provisional entries 341 to 349. The last digit follows the same pattern in each: 1
    /// and 2 create incoming and outgoing entries, 3 and 4 edit them, 5 and 6 delete or cancel
    /// them, and 7 opens attachments. Only the internal and provisional groups also use 8 and 9 for
    /// editing and deleting attachments. Keeping a new member inside its block and pattern keeps
    /// code that reasons about these ranges consistent.
    /// </summary>
    Vorgangsverwaltung = 260,

    /// <summary>
    /// Gibt an, ob ein Benutzer einen Vorgang erfassen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer einen Vorgang erfassen darf.")]
    CreateVorgang = 261,

    /// <summary>
    /// Gibt an, ob ein Benutzer eigene Vorgänge ändern darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer eigene Vorgänge ändern darf.")]
    EditOwnVorgang = 262,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende Vorgänge löschen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende Vorgänge löschen darf.")]
    DeleteOwnVorgang = 263,

    /// <summary>
    /// Gibt an, ob ein Benutzer Vorgänge anderer Sachbearbeiter sehen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer Vorgänge anderer Sachbearbeiter sehen darf.")]
    ViewFremdVorgang = 264,

    /// <summary>
    /// Gibt an, ob ein Benutzer Vorgänge für andere Sachbearbeiter erfassen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer Vorgänge für andere Sachbearbeiter erfassen darf.")]
    CreateFremdVorgang = 265,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende Vorgänge anderer Sachbearbeiter ändern darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende Vorgänge anderer Sachbearbeiter ändern darf.")]
    EditFremdVorgang = 266,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende Vorgänge anderer Sachbearbeiter löschen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende Vorgänge anderer Sachbearbeiter löschen darf.")]
    DeleteFremdVorgang = 267,


    /// <summary>
    /// Gibt an, ob ein Benutzer Vorgang-Anhänge erstellen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer Vorgang-Anhänge erstellen darf.")]
    CreateVorgangAnhang = 272,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge verändern darf (wenn eine Änderung überhaupt möglich ist).
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge verändern darf (wenn eine Änderung überhaupt möglich ist).")]
    EditOwnVorgangAnhang = 273,

    /// <summary>
    /// Gibt an, ob ein Benutzer eigene Vorgang-Anhänge löschen darf (wenn Löschen überhaupt möglich ist).
    /// </summary>
    [Description("Gibt an, ob ein Benutzer eigene Vorgang-Anhänge löschen darf (wenn Löschen überhaupt möglich ist).")]
    DeleteOwnVorgangAnhang = 274,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter in der Anhangsliste überhaupt sehen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter in der Anhangsliste überhaupt sehen darf.")]
    ViewFremdVorgangAnhang = 275,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende Anhänge anderer Sachbearbeiter öffnen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende Anhänge anderer Sachbearbeiter öffnen darf.")]
    OpenFremdVorgangAnhang = 276,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter verändern darf (wenn eine Änderung überhaupt möglich ist).
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter verändern darf (wenn eine Änderung überhaupt möglich ist).")]
    EditFremdVorgangAnhang = 277,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter löschen darf (wenn Löschen überhaupt möglich ist).
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter löschen darf (wenn Löschen überhaupt möglich ist).")]
    DeleteFremdVorgangAnhang = 278,

    #endregion



    #region POSTBUCH

    /// <summary>
    /// Gibt an, ob ein Benutzer überhaupt das Postbuch verwenden darf. Bestimmt auch, ob ein Benutzer in der Liste der Anhänge Postbuch-Anhänge aufgelistet bekommt. Ob er sie auch öffnen kann, ist weiter unten geregelt.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer überhaupt das Postbuch verwenden darf. Bestimmt auch, ob ein Benutzer in der Liste der Anhänge Postbuch-Anhänge aufgelistet bekommt. Ob er sie auch öffnen kann, ist weiter unten geregelt.")]
    StartPostbuch = 300,

    /// <summary>
    /// Gibt an, ob ein Benutzer neue externe Posteingänge erstellen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer neue externe Posteingänge erstellen darf.")]
    CreateEPbEingang = 301,

    /// <summary>
    /// Gibt an, ob ein Benutzer neue externe Postausgänge erstellen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer neue externe Postausgänge erstellen darf.")]
    CreateEPbAusgang = 302,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende externe Posteingänge ändern darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende externe Posteingänge ändern darf.")]
    EditEPbEingang = 303,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende externe Postausgänge ändern darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende externe Postausgänge ändern darf.")]
    EditEPbAusgang = 304,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende externe Posteingänge löschen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende externe Posteingänge löschen darf.")]
    StornoEPbEingang = 305,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende externe Postausgänge löschen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende externe Postausgänge löschen darf.")]
    StornoEPbAusgang = 306,

    /// <summary>
    /// Gibt an, ob ein Benutzer die Anhänge von externen Postbucheinträgen öffnen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die Anhänge von externen Postbucheinträgen öffnen darf.")]
    OpenEPbAnhang = 307,



    /// <summary>
    /// Gibt an, ob ein Benutzer neue interne Posteingänge erstellen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer neue interne Posteingänge erstellen darf.")]
    CreateIPbEingang = 321,

    /// <summary>
    /// Gibt an, ob ein Benutzer neue interne Postausgänge erstellen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer neue interne Postausgänge erstellen darf.")]
    CreateIPbAusgang = 322,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende interne Posteingänge ändern darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende interne Posteingänge ändern darf.")]
    EditIPbEingang = 323,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende interne Postausgänge ändern darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende interne Postausgänge ändern darf.")]
    EditIPbAusgang = 324,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende interne Posteingänge löschen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende interne Posteingänge löschen darf.")]
    DeleteIPbEingang = 325,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende interne Postausgänge löschen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende interne Postausgänge löschen darf.")]
    DeleteIPbAusgang = 326,

    /// <summary>
    /// Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen öffnen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen öffnen darf.")]
    OpenIPbAnhang = 327,

    /// <summary>
    /// Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen ändern darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen ändern darf.")]
    EditIPbAnhang = 328,

    /// <summary>
    /// Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen löschen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die Anhänge von internen Postbucheinträgen löschen darf.")]
    DeleteIPbAnhang = 329,

    

    /// <summary>
    /// Gibt an, ob ein Benutzer neue vorläufige Posteingänge erstellen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer neue vorläufige Posteingänge erstellen darf.")]
    CreateVPbEingang = 341,

    /// <summary>
    /// Gibt an, ob ein Benutzer neue vorläufige Postausgänge erstellen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer neue vorläufige Postausgänge erstellen darf.")]
    CreateVPbAusgang = 342,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende vorläufige Posteingänge ändern darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende vorläufige Posteingänge ändern darf.")]
    EditVPbEingang = 343,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende vorläufige Postausgänge ändern darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende vorläufige Postausgänge ändern darf.")]
    EditVPbAusgang = 344,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende vorläufige Posteingänge löschen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende vorläufige Postausgänge löschen darf.")]
    DeleteVPbEingang = 345,

    /// <summary>
    /// Gibt an, ob ein Benutzer bestehende vorläufige Postausgänge löschen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer bestehende vorläufige Postausgänge löschen darf.")]
    DeleteVPbAusgang = 346,

    /// <summary>
    /// Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen öffnen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen öffnen darf.")]
    OpenVPbAnhang = 347,

    /// <summary>
    /// Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen ändern darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen ändern darf.")]
    EditVPbAnhang = 348,

    /// <summary>
    /// Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen löschen darf.
    /// </summary>
    [Description("Gibt an, ob ein Benutzer die Anhänge von vorläufigen Postbucheinträgen löschen darf.")]
    DeleteVPbAnhang = 349,

    #endregion


    #endregion

  }
}
