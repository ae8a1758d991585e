/*
 * Maps a tax type, and for some types a year, to its ...Mand and ...Berw database kinds, the
 * folder of its print forms, the path of its calculation workbook and the name of a per-period
 * data table. For Gewerbesteuer, the workbook and both database choices switch to the
 * Koerperschaftsteuer variants from 2005 on. Paths are built by appending folders to
 * Winmenue.ZentralesLaufwerk.
 */
namespace Vallalia.Steuern.Formular
{
    using Vallalia.Config;
    using Vallalia.Data;
    using System;

    [CLSCompliant(false)]
    public static class SteuerArt
    {
        #region SteuerDB's

        /// <summary>
        /// Marked obsolete as an error, so any call fails to compile; its body passes 2004, which
        /// for Gewerbesteuer selects the pre-2005 database.
        /// </summary>
        [Obsolete("Das Veranlagungsjahr ist zwingend notwendig", true)]
        public static VallaliaDbTypEnum GetMandDbFromSteuerArt(SteuerArtEnum StArt)
        {
            return GetMandDbFromSteuerArt(StArt, 2004);
        }

        /// <summary>
        /// DB abhängig vom Steuerjahr ermitteln
        /// </summary>
        /// <param name="stArt"></param>
        /// <param name="jahr"></param>
        /// <returns></returns>
        public static VallaliaDbTypEnum GetMandDbFromSteuerArt(SteuerArtEnum stArt, ushort jahr)
        {
            // Steuerarten sind mit den Datenbanken noch gekoppelt
            VallaliaDbTypEnum retVal = VallaliaDbTypEnum.SteuerUndefiniert;
            // Tax types without a case here, and any value outside the enum, give
            // SteuerUndefiniert.
            switch (stArt)
            {
                case SteuerArtEnum.Eigenheimzulage:
                    retVal = VallaliaDbTypEnum.SteuerEigenheimzulageMand;
                    break;
                case SteuerArtEnum.Einkommensteuer:
                    retVal = VallaliaDbTypEnum.SteuerEinkommensteuerMand;
                    break;
                case SteuerArtEnum.Feststellung:
                    retVal = VallaliaDbTypEnum.SteuerFeststellungMand;
                    break;
                case SteuerArtEnum.Gewerbesteuer:
                    // From 2005 on, trade tax shares the corporation-tax database, e.g. 2004 gives
                    // SteuerGewerbesteuerMand and 2005 gives SteuerKoerperschaftsteuerMand.
                    if (jahr < 2005) { retVal = VallaliaDbTypEnum.SteuerGewerbesteuerMand; }
                    else { retVal = VallaliaDbTypEnum.SteuerKoerperschaftsteuerMand; }
                    break;
                case SteuerArtEnum.Kapitalertragsteuer:
                    retVal = VallaliaDbTypEnum.SteuerKapitalertragsteuerMand;
                    break;
                case SteuerArtEnum.Koerperschaftsteuer:
                    retVal = VallaliaDbTypEnum.SteuerKoerperschaftsteuerMand;
                    break;
                case SteuerArtEnum.Lohnsteuerermaessigung:
                    retVal = VallaliaDbTypEnum.SteuerLohnsteuerermaessigungMand;
                    break;
                case SteuerArtEnum.Umsatzsteuer:
                    retVal = VallaliaDbTypEnum.SteuerUmsaetzeMand;
                    break;
            }
            return retVal;
        }

        [Obsolete("Das Veranlagungsjahr ist zwingend notwendig", true)]
        public static VallaliaDbTypEnum GetDataDbFromSteuerArt(SteuerArtEnum StArt)
        {
            return GetDataDbFromSteuerArt(StArt, 2004);
        }

        public static VallaliaDbTypEnum GetDataDbFromSteuerArt(SteuerArtEnum stArt, ushort jahr)
        {
            // Steuerarten sind mit den Datenbanken noch gekoppelt
            VallaliaDbTypEnum retVal = VallaliaDbTypEnum.SteuerUndefiniert;
            // Same mapping as GetMandDbFromSteuerArt, including the switch at 2005, but to the
            // ...Berw members.
            switch (stArt)
            {
                case SteuerArtEnum.Eigenheimzulage:
                    retVal = VallaliaDbTypEnum.SteuerEigenheimzulageBerw;
                    break;
                case SteuerArtEnum.Einkommensteuer:
                    retVal = VallaliaDbTypEnum.SteuerEinkommensteuerBerw;
                    break;
                case SteuerArtEnum.Feststellung:
                    retVal = VallaliaDbTypEnum.SteuerFeststellungBerw;
                    break;
                case SteuerArtEnum.Gewerbesteuer:
                    if (jahr < 2005) { retVal = VallaliaDbTypEnum.SteuerGewerbesteuerBerw; }
                    else { retVal = VallaliaDbTypEnum.SteuerKoerperschaftsteuerBerw; }
                    break;
                case SteuerArtEnum.Kapitalertragsteuer:
                    retVal = VallaliaDbTypEnum.SteuerKapitalertragsteuerBerw;
                    break;
                case SteuerArtEnum.Koerperschaftsteuer:
                    retVal = VallaliaDbTypEnum.SteuerKoerperschaftsteuerBerw;
                    break;
                case SteuerArtEnum.Lohnsteuerermaessigung:
                    retVal = VallaliaDbTypEnum.SteuerLohnsteuerermaessigungBerw;
                    break;
                case SteuerArtEnum.Umsatzsteuer:
                    retVal = VallaliaDbTypEnum.SteuerUmsaetzeBerw;
                    break;
            }
            return retVal;
        }
        #endregion

        /// <summary>
        /// Pfad, wo die Formulare zu dem entsprechenden Steuerformular liegen.
        /// </summary>
        /// <param name="stArt"></param>
        /// <returns></returns>
        public static string GetFormularPfad(SteuerArtEnum stArt)
        { // lauft in D:\winhmd\daten\est\forms> z.B: FormularDruck_Daten.fdf

            string formularPfad = Winmenue.ZentralesLaufwerk;
            // Only Einkommensteuer gets a subfolder; any other type returns the central drive path
            // itself. Folders are appended without a separator, so that path is expected to end
            // with one.
            if (stArt == SteuerArtEnum.Einkommensteuer)
            {
                formularPfad += @"winhmd\daten\est\forms\";
            }

            return formularPfad;
        }

        public static string GetVtsPfad(SteuerArtEnum stArt, ushort jahr)
        {
            string pfad = Winmenue.ZentralesLaufwerk + @"winhmd\daten\";
            ushort tmpJahr;
            // The year becomes two digits, e.g. 1999 gives 99 and 2004 gives 4, which the format
            // below writes as "04". So 2004 with Einkommensteuer yields est\winest04.vts.
            if (jahr < 2000) { tmpJahr = ((ushort)(jahr - 1900)); }
            else { tmpJahr = ((ushort)(jahr - 2000)); }
            // Types other than the three listed return just the winhmd\daten\ folder.
            switch (stArt)
            {
                case SteuerArtEnum.Einkommensteuer:
                    pfad += @"est\winest" + tmpJahr.ToString("00") + ".vts";
                    break;
                case SteuerArtEnum.Gewerbesteuer:
                    // Trade tax from 2005 on uses the corporation tax workbook, e.g. 2006 gives
                    // solmerex\winkst06.vts.
                    if (jahr < 2005) { pfad += @"gst\wingst" + tmpJahr.ToString("00") + ".vts"; }
                    else { pfad += @"solmerex\winkst" + tmpJahr.ToString("00") + ".vts"; }
                    break;
                case SteuerArtEnum.Koerperschaftsteuer:
                    // Koerperschaftsteuer uses the solmerex\winkst file name for every year, e.g.
                    // 2003 gives winkst03.vts.
                    pfad += @"solmerex\winkst" + tmpJahr.ToString("00") + ".vts";
                    break;
            }

            return pfad;
        }

        /// <summary>
        /// Gibt den Namen der Datentabelle abhängig von der Steuerart
        /// und dem Zeitraum zurück
        /// </summary>
        /// <param name="stArt">Steuerart</param>
        /// <param name="jahrOrZeitraum">nummer</param>
        /// <returns>Name z.B. 0001</returns>
        public static string GetNameDatenTabelle(SteuerArtEnum stArt, ushort jahrOrZeitraum)
        {
            // Nummer interpolieren z.B. 0001
            return jahrOrZeitraum.ToString("0000");
        }

        /// <summary>
        /// Matches what GetNameDatenTabelle returns for 0. That method pads any number to four
        /// digits whatever the tax type, e.g. 12 gives "0012" and 2005 gives "2005".
        /// </summary>
        public static string ReferenzNameDatenTabelle { get { return "0000"; } }
    }
}
