using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Steuerbereiche
    {
        [Description("Undefiniert")]
        Undefiniert = 0,
        [Description("Umsatzsteuer")]
        UST = 1,
        [Description("Vorsteuer")]
        VST = 2,
        [Description("EU mit Vorsteuerabzug")]
        EUmVST = 3,
        [Description("EU ohne Vorsteuerabzug")]
        EUoVST = 4,
        /// <summary>
        /// Display texts refer to §13B and §13A; A13 also has a trailing space in its text.
        /// </summary>
        [Description("§13B mit Vorsteuerabzug")]
        B13mVST = 5,
        [Description("§13B ohne Vorsteuerabzug")]
        B13oVST = 6,
        [Description("§13A ")]
        A13 = 7,
        [Description("Steuersperre")]        
        Steuersperre = 8,
        /// <summary>
        /// Sondermeldung has no Description and is shown by its bare name.
        /// </summary>
        Sondermeldung = 9,
        // Die Vorsteuerbereiche der Steuerschlüssel (Steuerschluessel.IsSteuerbereichVorsteuer).
        VorsteuerNormal = 10,
        VorsteuerRed = 11,
        VorsteuerUSt1 = 12,
        VorsteuerUSt2 = 13,
        VorsteuerUSt3 = 14,
        VorsteuerUSt4 = 15,
        EUSteuerpflichtig = 17, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
        OSS = 18, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        InnergemeinschaftlicherErwerb = 19, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        InnergemeinschaftlicheLieferung = 20, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        IgErwerbOhneUmsatzsteuer = 21, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        IgLieferungOhneUmsatzsteuer = 22, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        Dreiecksgeschaeft = 23, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        FNF = 24, // guess: appended for 088 BuchungBilanzManager.BerechnungSteuer.cs
        AnpassungMwstSatz = 25, // guess: appended for 088 BuchungBilanzManager.BerechnungSkonto.cs
        Grunderwerbsteuer = 26, // guess: appended for 088 BuchungBilanzManager.BerechnungSkonto.cs
        Unbewegt = 27, // guess: appended for 088 BuchungBilanzManager.BerechnungSkonto.cs
        Vsteuer_OSS = 29, // guess: appended for 088 BuchungBilanzManager.CheckBerechnung.cs
        AutomatischeVerrechnung = 30, // guess: appended for 088 BuchungBilanzManager.cs
        AutomatischeVerrechnungNurInWeltspalte = 31, // guess: appended for 088 BuchungBilanzManager.cs
        InnergemEUSteuerpflichtEU = 32, // guess: appended for 090 BuchungUtils
        InnergemEUSteuerpflichtEUAnders = 33, // guess: appended for 090 BuchungUtils
        InnergemEUSteuerfreiEU = 34, // guess: appended for 090 BuchungUtils
        AusserhalbEU = 35, // guess: appended for 090 BuchungUtils
        AusserhalbEUSteuerfrei = 36, // guess: appended for 090 BuchungUtils
        PauschalisierungLandForst = 37, // guess: appended for 090 BuchungUtils
        Innergemeinschaftlich = 38, // guess: appended for 090 BuchungUtils
        SonstigeLeistung = 39, // guess: appended for 090 BuchungUtils
    }
}
