/*
 * Declares named argument descriptors for balance-sheet report commands as static ArgumentenNamen
 * fields. Each is built from a numeric identifier, the value type it expects,
 * ValidValues.SingleValue and a name string, and every field here uses SingleValue. The name
 * strings match the field names except for ImportDokument, whose name string is BilImportFile. The
 * NET group uses the consecutive identifiers 340 through 367; seven of them expect Zahl and the
 * remaining twenty-one expect Boolean.
 */
using System;

namespace Vallalia.Beratung
{
	/// <summary>
	/// Static and internal, so the descriptors are shared by all callers in the process and visible
	/// only within this assembly. The field initializers run once, in declaration order, before a
	/// field is first read.
	/// </summary>
	internal static class BerichtBilanzArguments
	{
        /// <summary>
        /// The only Text-typed descriptor here and the only one outside the 340 to 367 range; its
        /// name string differs from the field name.
        /// </summary>
        public static ArgumentenNamen ImportDokument = new ArgumentenNamen(243, ArgumentWerteTyp.Text, ArgumentenNamen.ValidValues.SingleValue, "BilImportFile");

        #region NetCoaNetz DokumentGenerateur
        /// <summary>
        /// NETAnlagenSpiegelArt
        /// </summary>
        public static ArgumentenNamen NETAnlagenSpiegelArt = new ArgumentenNamen(340, ArgumentWerteTyp.Zahl, ArgumentenNamen.ValidValues.SingleValue, "NETAnlagenSpiegelArt");
        /// <summary>
        /// NETAnzahlVorjahre
        /// </summary>
        public static ArgumentenNamen NETAnzahlVorjahre = new ArgumentenNamen(341, ArgumentWerteTyp.Zahl, ArgumentenNamen.ValidValues.SingleValue, "NETAnzahlVorjahre");

        /// <summary>
        /// NETAuswertungstyp
        /// </summary>
        public static ArgumentenNamen NETAuswertungstyp = new ArgumentenNamen(342, ArgumentWerteTyp.Zahl, ArgumentenNamen.ValidValues.SingleValue, "NETAuswertungstyp");
        /// <summary>
        /// NETBilanzBereich
        /// </summary>
        public static ArgumentenNamen NETBilanzBereich = new ArgumentenNamen(343, ArgumentWerteTyp.Zahl, ArgumentenNamen.ValidValues.SingleValue, "NETBilanzBereich");
        /// <summary>
        /// NETDavonPosition
        /// </summary>
        public static ArgumentenNamen NETDavonPosition = new ArgumentenNamen(344, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETDavonPosition");
        /// <summary>
        /// NETDavonPositionVorjahr
        /// </summary>
        public static ArgumentenNamen NETDavonPositionVorjahr = new ArgumentenNamen(345, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETDavonPositionVorjahr");
        /// <summary>
        /// NETKontoNummerAnzeigen
        /// </summary>
        public static ArgumentenNamen NETKontoNummerAnzeigen = new ArgumentenNamen(346, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETKontoNummerAnzeigen");
        /// <summary>
        /// NETLeerzeilenVorKonten
        /// </summary>
        public static ArgumentenNamen NETLeerzeilenVorKonten = new ArgumentenNamen(347, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETLeerzeilenVorKonten");
        /// <summary>
        /// NETNurBewegtePositionen
        /// </summary>
        public static ArgumentenNamen NETNurBewegtePositionen = new ArgumentenNamen(348, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETNurBewegtePositionen");
        /// <summary>
        /// NETNurEbWerte
        /// </summary>
        public static ArgumentenNamen NETNurEbWerte = new ArgumentenNamen(349, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETNurEbWerte");
        /// <summary>
        /// NETVerdichtungsform
        /// </summary>
        public static ArgumentenNamen NETVerdichtungsform = new ArgumentenNamen(350, ArgumentWerteTyp.Zahl, ArgumentenNamen.ValidValues.SingleValue, "NETVerdichtungsform");
        /// <summary>
        /// NETVorspalte
        /// </summary>
        public static ArgumentenNamen NETVorspalte = new ArgumentenNamen(351, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETVorspalte");
        /// <summary>
        /// NETDifferenz
        /// </summary>
        public static ArgumentenNamen NETDifferenz = new ArgumentenNamen(352, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETDifferenz");
        /// <summary>
        /// NETProzent
        /// </summary>
        public static ArgumentenNamen NETProzent = new ArgumentenNamen(353, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETProzent");
        /// <summary>
        /// NETProzentZurSumme
        /// </summary>
        public static ArgumentenNamen NETProzentZurSumme = new ArgumentenNamen(354, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETProzentZurSumme");
        /// <summary>
        /// NETProzentZurGruppe
        /// </summary>
        public static ArgumentenNamen NETProzentZurGruppe = new ArgumentenNamen(355, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETProzentZurGruppe");
        /// <summary>
        /// NETVorjahreSummieren
        /// </summary>
        public static ArgumentenNamen NETVorjahreSummieren = new ArgumentenNamen(356, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETVorjahreSummieren");
        /// <summary>
        /// NETKontoUndFremdbezeichnungAnzeigen
        /// </summary>
        public static ArgumentenNamen NETKontoUndFremdbezeichnungAnzeigen = new ArgumentenNamen(357, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETKontoUndFremdbezeichnungAnzeigen");
        /// <summary>
        /// NETNurFremdbezeichnung
        /// </summary>
        public static ArgumentenNamen NETNurFremdbezeichnung = new ArgumentenNamen(358, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETNurFremdbezeichnung");
        /// <summary>
        /// NETZusatzText
        /// </summary>
        public static ArgumentenNamen NETZusatzText = new ArgumentenNamen(359, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETZusatzText");
        /// <summary>
        /// NETHauptspalteAnpassen
        /// </summary>
        public static ArgumentenNamen NETHauptspalteAnpassen = new ArgumentenNamen(360, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETHauptspalteAnpassen");
        /// <summary>
        /// NETGruppenSummeHauptspalte
        /// </summary>
        public static ArgumentenNamen NETGruppenSummeHauptspalte = new ArgumentenNamen(361, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETGruppenSummeHauptspalte");
        /// <summary>
        /// NETRemoveNewLinesInBez
        /// </summary>
        public static ArgumentenNamen NETRemoveNewLinesInBez = new ArgumentenNamen(362, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETRemoveNewLinesInBez");
        /// <summary>
        /// NETIndentBezRight
        /// </summary>
        public static ArgumentenNamen NETIndentBezRight = new ArgumentenNamen(363, ArgumentWerteTyp.Zahl, ArgumentenNamen.ValidValues.SingleValue, "NETIndentBezRight");
        /// <summary>
        /// NETIndentLeft
        /// </summary>
        public static ArgumentenNamen NETIndentLeft = new ArgumentenNamen(364, ArgumentWerteTyp.Zahl, ArgumentenNamen.ValidValues.SingleValue, "NETIndentLeft");
        /// <summary>
        /// NETHeaderDateFullFormat
        /// </summary>
        public static ArgumentenNamen NETHeaderDateFullFormat = new ArgumentenNamen(365, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETHeaderDateFullFormat");
        /// <summary>
        /// NETTKontenHeader
        /// </summary>
        public static ArgumentenNamen NETTKontenHeader = new ArgumentenNamen(366, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETTKontenHeader");
        /// <summary>
        /// NETBisStichtag
        /// </summary>
        public static ArgumentenNamen NETBisStichtag = new ArgumentenNamen(367, ArgumentWerteTyp.Boolean, ArgumentenNamen.ValidValues.SingleValue, "NETBisStichtag");
        #endregion
    }
}
