/*
 * Declares byte-sized enums for client master data: tax kinds for tax offices, reporting
 * intervals, and banded classifications of area, business location, town size, special location
 * and sales area. None sets an explicit number, so every member's value is its position counted
 * from 0, with Undefiniert as 0 in each enum. The banded enums keep their display texts in
 * Description attributes and have no type converter. Reordering or inserting a member changes the
 * values of all the members after it.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Steuerarten für Finanzämter
    /// In der Datenbank abgelegte ZE-Key-Nummern
    /// </summary>
    [Serializable()]
    public enum MandantFinanzamtSteuerArt : byte
    {
        /// <summary>
        /// Zero means no tax kind. Each following member counts up by one, since none sets its own
        /// number.
        /// </summary>
        Undefiniert = 0,
        Betriebssteuernummer,
        Umsatzsteuer,
        Gewerbesteuer,
        Koerperschaftsteuer,
        Einkommensteuer,
        Einkommensteuer_Ehegatte,
        Einheit_und_ges_Feststellung,
        Vermoegensteuer,
        Lohnsteuer,
        Grund_Gewerbesteuer,
        Erbschafts_Schenkungssteuer,
        /// <summary>
        /// Has the value 12. The members from here on continue the implicit count, so their numbers
        /// depend on every member above staying in place.
        /// </summary>
        UmsatzsteuerVA, // guess: appended for SteuernummerCollection.FindUStVAStNummer
        ÜSt, // unused; kept so that the stored values of the members after it stay
        /// <summary>
        /// Has the value 14, one past ÜSt at 13.
        /// </summary>
        GewStMessbetrag, // guess: appended for 078 BausteinGeselMand.cs
        EStV, // guess: appended for 078 BausteinGeselMand.cs
        BauabzugssteuerId, // guess: appended for 095 PersonImporter
        GrunderwerbsteuerId, // guess: appended for 095 PersonImporter
        /// <summary>
        /// Has the value 18, the highest here. A byte holds up to 255, so further members can still
        /// be appended.
        /// </summary>
        SteuerIdNr // guess: appended for 095 PersonImporter
    }

    /// <summary>
    /// Reporting intervals numbered 0 to 3, with Undefiniert as the zero default.
    /// </summary>
    [Serializable()]
    public enum MandantIntervall : byte
    {
        [Description("nicht definiert")]
        Undefiniert = 0,
        [Description("monatlich")]
        Monatlich,
        [Description("vierteljährlich")]
        ViertelJaehrlich,
        [Description("jährlich")]
        Jaehrlich
    }

    /// <summary>
    /// Area bands numbered 0 to 9. Each band's text gives its range; for example, Von_51_Bis_100
    /// has value 2 and shows "51 - 100".
    /// </summary>
    [Serializable()]
    public enum MandantGesFlaeche : byte
    {
        [Description("nicht definiert")]
        Undefiniert = 0,
        [Description("1 - 50")]
        Von_1_Bis_50,
        [Description("51 - 100")]
        Von_51_Bis_100,
        [Description("101 - 150")]
        Von_101_Bis_150,
        [Description("151 - 200")]
        Von_151_Bis_200,
        [Description("201 - 300")]
        Von_201_Bis_300,
        [Description("301 - 400")]
        Von_301_Bis_400,
        [Description("401 - 500")]
        Von_401_Bis_500,
        [Description("501 - 1.000")]
        Von_501_Bis_1000,
        [Description("> 1.001")]
        Ab_1001
    }


    /// <summary>
    /// Business location categories numbered 0 to 9 in declaration order, each with a descriptive
    /// display text.
    /// </summary>
    [Serializable()]
    public enum MandantGeschaeftsLage : byte
    {
        [Description("nicht definiert")]
        Undefiniert = 0,
        [Description("Hauptverkehrslage in der Innenstadt")]
        Hauptverkehrslage_In_Der_Innenstadt,
        [Description("Mittlere Verkehrslage in der Innenstadt")]
        Mittlere_Verkehrslage_In_Der_Innenstadt,
        [Description("Ruhige Verkehrslage in der Innenstadt")]
        Ruhige_Verkehrslage_In_Der_Innenstadt,
        [Description("Hauptverkehrslage im Vorort oder Außenbezirk")]
        Hauptverkehrslage_Im_Vorort_Oder_Aussenbezirk,
        [Description("Nebenverkehrslage im Vorort oder Außenbezirk")]
        Nebenverkehrslage_Im_Vorort_Oder_Aussenbezirk,
        [Description("Lage in abgeschlossener städtischer Randsiedlung")]
        Lage_In_Abgeschlossener_Staedtischer_Randsiedlung,
        [Description("Hauptverkehrslage (in Ort ohne Vorortbildung)")]
        Hauptverkehrslage_In_Ort_Ohne_Vorortbildung,
        [Description("Nebenverkehrslage (in Ort ohne Vorortbildung)")]
        Nebenverkehrslage_In_Ort_Ohne_Vorortbildung,
        [Description("Lage in kleinen Orten ohne Verkehrsbedeutung")]
        Lage_In_Kleinen_Orten_Ohne_Verkehrsbedeutung
    }

    /// <summary>
    /// Town size bands numbered 0 to 8, from Undefiniert through Ab_301.
    /// </summary>
    [Serializable()]
    public enum MandantOrtsGroesse : byte
    {
        [Description("nicht definiert")]
        Undefiniert = 0,
        [Description("< 2.000 Einwohner")]
        Bis_2000,
        [Description("2.001 - 5.000 Einwohner")]
        Von_2001_Bis_5000,
        [Description("5.001 - 10.000 Einwohner")]
        Von_5001_Bis_10000,
        [Description("10.001 - 20.000 Einwohner")]
        Von_10001_Bis_20000,
        [Description("20.001 - 50.000 Einwohner")]
        Von_20001_Bis_50000,
        [Description("50.001 - 100.001 Einwohner")]
        Von_50001_Bis_100000,
        [Description("100.001 - 300.000 Einwohner")]
        Von_100001_Bis_300000,
        [Description("> 300.001 Einwohner")]
        Ab_300001
    } 

    /// <summary>
    /// Special location categories numbered 0 to 5 in declaration order.
    /// </summary>
    [Serializable()]
    public enum MandantSonderLage : byte
    {
        [Description("nicht definiert")]
        Undefiniert = 0,
        [Description("Bahnhofsverkaufstellen und ähnliches")]
        Bahnhofsverkaufsstellen_Und_Aehnliches,
        [Description("Einkaufszentrum")]
        Einkaufszentrum,
        [Description("Flughafen")]
        Flughafen,
        [Description("Messegelände")]
        Messegelaende,
        [Description("Krankenhaus, Alten-, Pflegeheim")]
        Krankenhaus_Oder_Alten_Pflegeheim
    }

    /// <summary>
    /// Sales area bands numbered 0 to 9. The band width grows from 25 to 100 after Von_76_Bis_100,
    /// which has value 4.
    /// </summary>
    [Serializable()]
    public enum MandantVerkaufsFlaeche : byte
    {
        [Description("nicht definiert")]
        Undefiniert = 0,
        [Description("1 - 25")]
        Von_1_Bis_25,
        [Description("26 - 50")]
        Von_26_Bis_50,
        [Description("51 - 75")]
        Von_51_Bis_75,
        [Description("76 - 100")]
        Von_76_Bis_100,
        [Description("101 - 200")]
        Von_101_Bis_200,
        [Description("201 - 300")]
        Von_201_Bis_300,
        [Description("301 - 400")]
        Von_301_Bis_400,
        [Description("401 - 500")]
        Von_401_Bis_500,
        [Description("> 500")]
        Ab_501
    } 
}
