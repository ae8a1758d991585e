using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Values are stored, so gaps must stay as they are and new programs need unused numbers.
    /// </summary>
    [Serializable()]
    public enum AuftragProgramme
    {
        /// <summary>
        /// Es ist nichts explizit fokussiert.
        /// </summary>
        Undefined = -1,

        /// <summary>
        /// Manuelle Vergabe eines Auftrags
        /// </summary>
        Manual = 0,

        /// <summary>
        /// Fibu-Vorgang
        /// </summary>
        Fibu,

        /// <summary>
        /// EStErklärung
        /// </summary>
        Einkommensteuer,

        /// <summary>
        /// JA
        /// </summary>
        Jahresabschluss,

        /// <summary>
        /// Konsolidierung (immer Fibu)
        /// </summary>
        Konsolidierung,

        /// <summary>
        /// Anlagenbuchhaltung
        /// </summary>
        Anlagenbuchhaltung,

        /// <summary>
        /// Wissensmanager
        /// </summary>
        Bericht,

        /// <summary>
        /// Kassenbuch
        /// </summary>
        Kassenbuch = 8,

        /// <summary>
        /// Gewerbesteuer
        /// </summary>
        Gewerbesteuer,

        /// <summary>
        /// Umsatzsteuer
        /// </summary>
        Umsatzsteuer,

        /// <summary>
        /// FestSt.-Erklärung
        /// </summary>
        FestStErk,

        /// <summary>
        /// Lohnsteuer-Ermittlung
        /// </summary>
        LStErm,
          
        /// <summary>
        /// Eigenheimzulage/§ 10 e Karteikarten
        /// </summary>
        EigHmZulage,

        ///<summary>
        /// Pers.Kosten
        /// </summary>
        [Obsolete("Gibt es nicht mehr. Es wurde Präsentationsmanager aus ihm.", false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        Vorausberechnung,

        ///<summary>
        /// Ehemals Pers.Kosten. Heutiger Präsentationsmanager
        /// </summary>
        Praesentationsmanager = Vorausberechnung,

        /// <summary>
        /// Körperschaftsteuererklärung
        /// </summary>
        Koerperschaftsteuer,

        /// <summary>
        /// Dateimanager CD
        /// </summary>
        DataSafe = 16,


        /// <summary>
        /// BWA / VeBe / LQs/BTSs
        /// </summary>
        BerManVB = 19,

        /// <summary>
        /// BIRMICIER-Rating
        /// </summary>
        Rating = 20,

        /// <summary>
        /// Wissensmanager
        /// </summary>
        Wissensmanager = 21,

        /// <summary>
        /// AI Auswertungen
        /// </summary>
        AIOBWA = 22,

        /// <summary>
        /// KapErtrSt
        /// </summary>
        KapErtrSt = 23,

        /// <summary>
        /// Value 24 sits between 23 and UstVA 25.
        /// </summary>
        VermAufstellung = 24,

        /// <summary>
        /// UStVA
        /// </summary>
        UstVA = 25,

        /// <summary>
        /// Auftragsmanager
        /// </summary>
        ProzessMgr = 28,

        /// <summary>
        /// Bericht.Net (BWA/VeBe bei TOP 2000)
        /// </summary>
        BerManNet = 29,


        /// <summary>
        /// Auftragsmanager
        /// </summary>
        ProzessMgrII = 30,

        /// <summary>
        /// The next member follows as 32.
        /// </summary>
        ESTpro = 31,

        /// <summary>
        /// Körperschaftsteuererklärung nach eBilanz
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        KoerperschaftsteuerStBil,

        /// <summary>
        /// Jahresabschluss
        /// </summary>
        Abschluss = 33,

        /// <summary>
        /// Values 34 to 41 are explicit and continuous.
        /// </summary>
        Mandantencheck = 34,

        /// <summary>
        /// Elektronische Fibu
        /// </summary>
        EDFibu = 35,

        Kontoblatt = 36,

        FibuOptimierung = 37,

        FibuAuswertungen = 38,

        /// <summary>
        /// Debitorenkonto
        /// </summary>
        Debitorenkonto = 39,

        /// <summary>
        /// Value 42 is left unused.
        /// </summary>
        NetFibu = 40,

        SteuerControl = 41,

        /// <summary>
        /// Kasse
        /// </summary>
        Kasse = 43,

        /// <summary>
        /// Grunsteuer Digital
        /// </summary>
        GrundsteuerDigital = 44,
        
        /// <summary>
        /// Hidden from IntelliSense but kept with value 99.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        BilanzManager = 99,


        /// <summary>
        /// Office program ids leave gaps; 101 and 103 are unused.
        /// </summary>
        MSWord = 100,
        MSExcel = 102,
        MSPPt = 104,
        MSFrontPg = 105,
        MSAccess = 106,
        OpenOffice = 150,

        /// <summary>
        /// Negative value outside the normal program range.
        /// </summary>
        CheckListCustom = -100,

        /// <summary>
        /// Custom programs start at 200.
        /// </summary>
        [Obsolete("Dies ist nur ein Dummy. Ab 200 inklusive benutzerdefinierte Programme.")]
        CustomProgs = 200
    }

}
