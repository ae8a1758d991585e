using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Values are explicit and likely stored; never renumber, reuse or reorder them, and give each
    /// new source the next free number.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum Buchungsquellen
    {
        Unbekannt = 0,
        Dialogerfassung = 1,
        Jahreswechsel = 2,
        [Description("Übergabe Umbuchungen aus Jahresabschluss")]
        UebergabeUmbAusJAB = 3,
        Anlag = 4,
        Dauerbuchung = 5,
        [Description("CSV-Import")]
        ImportCSV = 6,
        [Description("vallalia.workflow")]
        Workflow = 7,
        [Description("vallalia.workflow (vallalia.online)")]
        WorkflowOnline = 8,
        [Description("automatische Umbuchungen")]
        AutoUmbuchungen = 9,
        [Description("automatische Gewinnverteilung")]
        GewinnverteilungAuto = 10,
        [Description("manuelle Gewinnverteilung")]
        GewinnverteilungManuell = 11,
        Schuldzinsen = 12,
        [Description("Latente Steuern")]
        LatenteSteuern = 13,
        [Description("Dialogerfassung (vallalia.online)")]
        DialogerfassungOnline = 14,
        [Description("Übernahme Buchungen aus Vorprogramm")]
        ImportVorprogrammBuchung = 15,
        [Description("Übernahme Kontenwert aus Vorprogramm")]
        ImportVorprogrammKontowert = 16,
        /// <summary>
        /// The member name is spelled as it stands; renaming it breaks code and text parsing that
        /// uses the name.
        /// </summary>
        [Description("Vortrag aus Jahresabschluss")]
        VotragAusJahresabschluss = 17,
        Clearing = 18,
        Kontoblatt = 19,
        Faktura = 20,
        [Description("Faktura (vallalia.online)")]
        FakturaOnline = 21,
        Kassenbuch = 22,
        Kontoauszugsmanager = 23,
        /// <summary>
        /// Label differs from the name; grids show the label.
        /// </summary>
        [Description("Kontenmanager (Kontoblatt mittel)")]
        Kontenmanager = 24,
        Rechnungsabgrenzung = 25,
        [Description("Übernahme der Rechnungen aus der Kanzleiverwaltung")]
        Kanzleirechnungen = 26,
        [Description("Dialogerfassung Dokumentenpool")]
        DialogDokPool = 27,
        [Description("Dialogerfassung Dokumentenpool vallalia.workflow")]
        DialogDokPoolWorkflow = 28,
        [Description("Dialogerfassung Dokumentenpool vallalia.SkyMaster")]
        DialogDokPoolSkyMaster = 29,
        [Description("Dialogerfassung Dokumentenpool vallalia.dts")]
        DialogDokPoolDTS = 30,
        [Description("Dialogerfassung Dokumentenpool vallalia.e-rechnung")]
        DialogDokPoolERechnung = 31,
        [Description("Import SBS Lohn")]
        ImportSBSLohn = 32,
        [Description("Autom. Buchungen aus UStVA/SVZ")]
        UStVAVerbuchung = 33,
        AfA360 = 34, // guess: appended for 015 AfaBuchungBilanzFibuManager.AfaFibuSolmeRex.cs
        Afa = 35, // guess: appended for 015 AfaBuchungBilanzFibuManager.CreateAfaFibu.cs
        Anlagen = 36, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungSolmeRex.cs
        AnlagenloderManuell = 37, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungKonto.cs
        Wirtschaftsgüter = 38, // guess: appended for 015 AfaBuchungBilanzManager.JaAbschreibung.cs
        automatisch_erzeugt = 39, // guess: appended for 015 AfaBuchungBilanzManager.ManuelleAfaKorrektur.cs
        üAbschluss = 40, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
        Programm = 41, // guess: appended for 088 BuchungBilanzManager.LoadUStVAMinderungen.cs
        Rechnungswesen = 42, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        VollbeschreibungNeueBuchung = 43, // guess: appended for 088 BuchungBilanzManager.Korrekturen.cs
        NeueBuchungFromWorkflow = 44, // guess: appended for 088 BuchungBilanzManager.SaveOpos.cs
        NeueBuchungFromWorkflow_OCR = 45, // guess: appended for 088 BuchungBilanzManager.SaveOpos.cs
        UstVAKorrekturAutoSplit = 46, // guess: appended for 088 BuchungBilanzManager.SaveOposZahlung.cs
        PortalReisekostenabrechnung = 47, // guess: appended for 088 BuchungBilanzManager.SaveOposZahlung.cs
        PortalRechnungBuecher = 48, // guess: appended for 088 BuchungBilanzManager.SaveOposZahlung.cs
        Vortragsabgleich = 49, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        Warenwirtschaft = 50, // guess: appended for 088 BuchungBilanzManager.UStVASecond.cs
        ImportPool = 51, // guess: appended for 088 BuchungBilanzManager.cs
        UistVa = 52, // guess: appended for 088 BuchungBilanzManager.cs
        AbcHG = 53, // guess: appended for 088 BuchungBilanzManager.cs
        Scan = 54, // guess: appended for 090 BuchungUtils
        PlugIn = 55, // guess: appended for 090 BuchungUtils
        DatenImportPg = 56, // guess: appended for 090 BuchungMaskeBaseManagement
        MANUELL_WEB_SOLMEREX = 57, // guess: appended for 090 SolmeRexBuchhaltungManuellMaskeModel (manual cost-centre posting entered online)
    }
}
