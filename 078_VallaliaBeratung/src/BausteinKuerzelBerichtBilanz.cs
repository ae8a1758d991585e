/*
 * Produces the content for two report placeholders: an external RTF or Word file imported as RTF
 * text, or a generated balance-sheet evaluation. GetKuerzelValue chooses by placeholder type. The
 * import path resolves a client data-folder token in the file name, checks the extension and
 * converts the file through a temporary text control. The evaluation path asks the block, through
 * the OnBericht event, for the chart of accounts number, loads that chart and picks one of two
 * generators depending on whether the chart has a PgGlied. Both generators take font and page
 * layout from the current text selection, map the placeholder arguments onto a settings object and
 * validate it before generating RTF.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Vallalia.Kanzlei.Forms;
using Vallalia.Kanzlei.Import;
using Vallalia.Rechnungswesen2;
using Vallalia.Rechnungswesen2.Objects;
using Vallalia.Rechnungswesen2.Types.Verzeichnis;
using DrariRia;
using System.Drawing.Printing;
using Vallalia.Bilanz.Auswertung2;
using System.Drawing;
using Vallalia.Beratung.Objects;
using Vallalia.Kanzlei.Text;
using Vallalia.Bilanz.ImportMT940;

namespace Vallalia.Beratung
{
	/// <summary>
	/// Handles the BerImportDocument and BerBilanzauswertung placeholder types; other types yield
	/// no arguments and no values.
	/// </summary>
	internal class BausteinKuerzelBerichtBilanz : BausteinKuerzelBase
	{
		public BausteinKuerzelBerichtBilanz(BausteinKuerzelTyp typ) : base(typ)
		{			
		}

		/// <summary>
		/// Returns one argument set for each supported type, and an empty outer list for any other
		/// type.
		/// </summary>
		public override List<List<ArgumentenNamen>> GetAllowedArguments()
		{
			List<List<ArgumentenNamen>> args = new List<List<ArgumentenNamen>>();
			if(Typ == BausteinKuerzelTyp.BerImportDocument)
			{
				args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[]{BerichtBilanzArguments.ImportDokument}));
			}
			else if(Typ == BausteinKuerzelTyp.BerBilanzauswertung)
			{
				// The evaluation accepts the full set of NET arguments. Which of them are required
				// is decided in the two generator methods, not here.
				args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[]{
					BerichtBilanzArguments.NETAnlagenSpiegelArt,
					BerichtBilanzArguments.NETAnzahlVorjahre,
					BerichtBilanzArguments.NETBilanzBereich,
					BerichtBilanzArguments.NETDavonPosition,
					BerichtBilanzArguments.NETDavonPositionVorjahr,
					BerichtBilanzArguments.NETKontoNummerAnzeigen,
					BerichtBilanzArguments.NETLeerzeilenVorKonten,
					BerichtBilanzArguments.NETNurBewegtePositionen,
					BerichtBilanzArguments.NETNurEbWerte,
					BerichtBilanzArguments.NETVerdichtungsform,
					BerichtBilanzArguments.NETVorspalte,
					BerichtBilanzArguments.NETAuswertungstyp,
					BerichtBilanzArguments.NETDifferenz,
					BerichtBilanzArguments.NETProzent,
					BerichtBilanzArguments.NETProzentZurSumme,
					BerichtBilanzArguments.NETProzentZurGruppe,
					BerichtBilanzArguments.NETVorjahreSummieren,
					BerichtBilanzArguments.NETKontoUndFremdbezeichnungAnzeigen,
					BerichtBilanzArguments.NETNurFremdbezeichnung,
					BerichtBilanzArguments.NETZusatzText,
					BerichtBilanzArguments.NETHauptspalteAnpassen,
					BerichtBilanzArguments.NETGruppenSummeHauptspalte,
					BerichtBilanzArguments.NETRemoveNewLinesInBez,
					BerichtBilanzArguments.NETIndentBezRight,
					BerichtBilanzArguments.NETIndentLeft,
					BerichtBilanzArguments.NETHeaderDateFullFormat,
					BerichtBilanzArguments.NETTKontenHeader,
					BerichtBilanzArguments.NETBisStichtag}));
			}
			return args;
		}

		/// <summary>
		/// The returned list is empty when the import yields an empty string, or for any other
		/// type. Import failures come back as a message text, so they do appear in the list.
		/// </summary>
		public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
		{
			List<string> values = new List<string>();
			if(Typ == BausteinKuerzelTyp.BerImportDocument)
			{
				string import = ImportFile(baustein, arguments);
				if(!String.IsNullOrEmpty(import))
					values.Add(import);
			}
			else if(Typ == BausteinKuerzelTyp.BerBilanzauswertung)
			{
				string auswertung = GetBilanAuswertungNET(baustein, arguments);
                // Removes every occurrence of the RTF control word \blipupi96 from the generated
                // text before it is returned.
                auswertung = auswertung.Replace("\\blipupi96", "");
				if(!String.IsNullOrEmpty(auswertung))
					values.Add(auswertung);
			}
			return values;
		}

		public override BausteinGruppen Gruppe
		{
			get
			{
				return BausteinGruppen.Bericht;
			}
		}		

		#region Hilfsmethoden

		/// <summary>
		/// Failures return a German message string instead of throwing, so the message ends up in
		/// the document text.
		/// </summary>
		private string ImportFile(Baustein baustein, ArgumentNameCollection arguments)
		{	
			ArgumentName argumentFile = arguments[BerichtBilanzArguments.ImportDokument];
			// A missing argument gives an empty path, which fails the File.Exists check below and
			// produces the "not found" message.
			string file = argumentFile != null ? argumentFile.Text : "";
            
			// The path is lowercased before the "[m]" token is searched for, so "[M]" also
			// matches. The data path inserted afterwards keeps its own casing.
			file = file.ToLower();
			
			// Example: with DatenPfad "D1", the argument "[M]Bericht.rtf" becomes "[m]bericht.rtf"
			// and then "D1\bericht.rtf".
			if(file.Contains("[m]"))
			{
                // The client is resolved in order: the block's direct client first, then the
                // number stored on the linked client, or the alternative number when that client
                // is a partner.
                Vallalia.Stamm.Mandant mandant = baustein.BausteinAdresse.VbMandant;
                if (mandant == null && baustein.BausteinAdresse.PgMandant != null)
                {
                    int vbMandantNummer = baustein.BausteinAdresse.PgMandantVbNummer;
                    if (baustein.BausteinAdresse.PgMandant.IsGesellschafter)
                        vbMandantNummer = baustein.BausteinAdresse.PgMandant.AbwVBMandantNr;

                    // Numbers of 0 or less are not looked up. If no client is found, the token
                    // stays in the path and the existence check then reports the file as missing.
                    if (vbMandantNummer > 0)
                    {
                        BausteinAdresse baMand = baustein.GetMandant((uint)vbMandantNummer, true);
                        if (baMand != null)
                            mandant = baMand.VbMandant;
                    }
                }
				if(mandant!= null)
					file = file.Replace("[m]",mandant.DatenPfad+"\\");
			}
			if(!File.Exists(file))
				return string.Format("Konnte Datei '{0}' nicht finden!", file);

			// The extension test ignores case, so ".RTF" and ".Doc" pass; any other extension
			// returns the "could not load" message.
			string fileExtension = Path.GetExtension(file);
			if(string.Compare(fileExtension, ".rtf", true) != 0 &&
				string.Compare(fileExtension, ".doc", true) != 0)
				return string.Format("Konnte Datei '{0}' nicht laden!", file);

			// The content is read only to sniff the RTF header. A .doc file whose text starts with
			// "{\rtf" is therefore loaded as RTF, and anything else goes to the Word loader.
			string content = File.ReadAllText(file);
			string retVal = "";
			// A temporary control based on the current one does the conversion and is disposed
			// after the text has been saved to retVal.
			using(InternalTextControl txt = InternalTextControl.CreateTx(baustein.GetCurrentTextControl(), false))
			{
				txt.AllowUndo = false;
				if(content.StartsWith("{\\rtf"))
					txt.LoadFromFileRtf(file);
				else
					txt.LoadFromFileMsWord(file);

				// Runs PurgeSimple on the loaded text and then saves the control's content as a
				// string, which becomes the return value.
				txt.PurgeSimple();
				txt.SaveToString(out retVal, true);
			}
			return retVal;
		}

		/// <summary>
		/// Selects the generator: a chart with a PgGlied goes to the calculator-based path, any
		/// other chart to the path keyed by client and chart number.
		/// </summary>
		private string GetBilanAuswertungNET(Baustein baustein, ArgumentNameCollection arguments)
		{
			BerichtEventArgs e = new BerichtEventArgs(Typ);
			// The event handlers fill e.Gliederung. If it stays 0, an ArgumentException stops
			// generation; a number that cannot be loaded also throws.
			baustein.OnBericht(e);

			uint gliederung = e.Gliederung;
			if(gliederung == 0)
				throw new ArgumentException("Keine Bilanzgliederung angegeben!");

			BausteinGliederung bausteinGliederung = baustein.GetGliederung(baustein.BausteinAdresse, (int)gliederung);
			if(bausteinGliederung == null)
				throw new ArgumentException("Gliederung " + gliederung + " konnte nicht geladen werden!");

            InternalTextControl txt = baustein.GetCurrentTextControl();
            if(bausteinGliederung.PgGlied != null)
            {
                BausteinGliederungCalculator gliedCalc = baustein.GetGliederungCalculator(baustein.BausteinAdresse, bausteinGliederung);
                return GetBilanAuswertungNETPostgre(baustein, arguments, gliedCalc.PgCalc, txt);
            }
            else
			    return GetBilanAuswertungNETAccess(baustein, arguments, gliederung, txt);            
		}

        /// <summary>
        /// Builds evaluation settings from the current selection and the placeholder arguments,
        /// validates them and lets the controller render RTF for the given calculator.
        /// </summary>
        private static string GetBilanAuswertungNETPostgre(Baustein baustein, ArgumentNameCollection arguments, Vallalia.Rechnungswesen.GliederungCalculator gliedCalc, InternalTextControl txt)
        {
            // Default page settings are kept unless the selection reports a page size.
            PageSettings pageSettings = new PageSettings();
            AuswertungPositionStyle style = null;
            if(txt != null)
            {
                string fontName;
                FontStyle fontStyle;
                float fontSize;
                txt.GetSelectionFont(out fontName, out fontStyle, out fontSize);
                // The reported font size is divided by 20, so a value of 200 becomes size 10.
                style = new AuswertungPositionStyle(fontName, fontSize / 20f, fontStyle);

                Size pageSize;
                bool landscape;
                Margins pageMargins;
                // A custom paper size, margins and orientation are taken from the selection only
                // when the call returns true.
                if(txt.GetPageSizeFromSelection(out pageSize, out landscape, out pageMargins))
                {
                    pageSettings.PaperSize = new PaperSize("Custom", pageSize.Width, pageSize.Height);
                    pageSettings.Margins = pageMargins;
                    pageSettings.Landscape = landscape;
                }
            }
            // Without a text control, the style falls back to Arial 10 regular.
            if(style == null)
                style = new AuswertungPositionStyle("Arial", 10, FontStyle.Regular);
            AuswertungsEinstellungen einstellungen = new AuswertungsEinstellungen();
            einstellungen.PageSettings = pageSettings;
            einstellungen.Style = style;
            einstellungen.BilanzStichtag = baustein.StichTagBilanz;

            ArgumentName anlagenspiegelArt = arguments[BerichtBilanzArguments.NETAnlagenSpiegelArt];
            ArgumentName anzahlVorjahre = arguments[BerichtBilanzArguments.NETAnzahlVorjahre];
            ArgumentName auswertungstyp = arguments[BerichtBilanzArguments.NETAuswertungstyp];
            ArgumentName bilanzBereich = arguments[BerichtBilanzArguments.NETBilanzBereich];
            ArgumentName davonPosition = arguments[BerichtBilanzArguments.NETDavonPosition];
            ArgumentName davonPositionVorjahr = arguments[BerichtBilanzArguments.NETDavonPositionVorjahr];
            ArgumentName kontonummer = arguments[BerichtBilanzArguments.NETKontoNummerAnzeigen];
            ArgumentName leerzeilenVorKonten = arguments[BerichtBilanzArguments.NETLeerzeilenVorKonten];
            ArgumentName nurBewegtePositionen = arguments[BerichtBilanzArguments.NETNurBewegtePositionen];
            ArgumentName nurEbWerte = arguments[BerichtBilanzArguments.NETNurEbWerte];
            ArgumentName verdichtungsform = arguments[BerichtBilanzArguments.NETVerdichtungsform];
            ArgumentName vorspalte = arguments[BerichtBilanzArguments.NETVorspalte];
            ArgumentName differenz = arguments[BerichtBilanzArguments.NETDifferenz];
            ArgumentName prozent = arguments[BerichtBilanzArguments.NETProzent];
            ArgumentName prozentSumme = arguments[BerichtBilanzArguments.NETProzentZurSumme];
            ArgumentName prozentGruppe = arguments[BerichtBilanzArguments.NETProzentZurGruppe];
            ArgumentName vorjahreSummieren = arguments[BerichtBilanzArguments.NETVorjahreSummieren];
            ArgumentName kontoFremdbez = arguments[BerichtBilanzArguments.NETKontoUndFremdbezeichnungAnzeigen];
            ArgumentName nurFremdbez = arguments[BerichtBilanzArguments.NETNurFremdbezeichnung];
            ArgumentName zusatzText = arguments[BerichtBilanzArguments.NETZusatzText];
            ArgumentName hauptspalteAnpassen = arguments[BerichtBilanzArguments.NETHauptspalteAnpassen];
            ArgumentName gruppenSummeHaupt = arguments[BerichtBilanzArguments.NETGruppenSummeHauptspalte];
            ArgumentName removeNewLines = arguments[BerichtBilanzArguments.NETRemoveNewLinesInBez];
            ArgumentName indentRight = arguments[BerichtBilanzArguments.NETIndentBezRight];
            ArgumentName indentLeft = arguments[BerichtBilanzArguments.NETIndentLeft];
            ArgumentName dateFormat = arguments[BerichtBilanzArguments.NETHeaderDateFullFormat];
            ArgumentName tKontenHeader = arguments[BerichtBilanzArguments.NETTKontenHeader];
            ArgumentName bisStichtag = arguments[BerichtBilanzArguments.NETBisStichtag];

            // Auswertungsart (E: GuV, H: Bilanz, A: Anlagenspiegel, I: Spaltenauswertung)
            if(auswertungstyp == null)
                throw new InvalidOperationException("Auswertungstyp wurde nicht definiert!");
            // For profit-and-loss and fixed-asset evaluations, any given balance area is replaced
            // by the matching fixed area, so the check below passes without the argument.
            if(auswertungstyp.Zahl == (int)Vallalia.Bilanz.Auswertung2.Auswertung.Gewinn_und_Verlust)
                bilanzBereich = new ArgumentName(new Argument(((int)BilanzBereich.GuV).ToString(), ArgumentWerteTyp.Zahl), BerichtBilanzArguments.NETBilanzBereich);
            else if(auswertungstyp.Zahl == (int)Vallalia.Bilanz.Auswertung2.Auswertung.Anlagespiegel)
                bilanzBereich = new ArgumentName(new Argument(((int)BilanzBereich.Anlagenspiegel).ToString(), ArgumentWerteTyp.Zahl), BerichtBilanzArguments.NETBilanzBereich);

            // BI, GU, AS/EIGEN, AS/EF
            if(bilanzBereich == null || bilanzBereich.Zahl == 0)
                throw new InvalidOperationException("Bilanzbereich wurde nicht definiert!");

            // ungefilterter Testausdruck ist einstufig, Fremdbezeichnungsansicht zweistufig, Kontenansicht dreistufig, Stichwortansicht vierstufig
            if(verdichtungsform == null || verdichtungsform.Zahl == 0)
                throw new InvalidOperationException("Verdichtungsform wurde nicht definiert!");

            // Only the evaluation type, balance area and condensation form are required. Of the
            // others, a missing year count defaults to 1, missing flags to false and missing
            // indents to 0.
            einstellungen.AuswertungsTyp = (Auswertung)(int)auswertungstyp.Zahl;
            einstellungen.AnzahlVorjahre = anzahlVorjahre != null ? (ushort)anzahlVorjahre.Zahl : (ushort)1;
            // A missing fixed-asset type maps to 0. The check after the mapping relies on 0
            // reading as Undefiniert for fixed-asset evaluations.
            einstellungen.AnlangespiegelArt = (Vallalia.Bilanz.Auswertung2.AnlagenspiegelArt)(anlagenspiegelArt != null ? (int)anlagenspiegelArt.Zahl : 0);
            einstellungen.BilanzBereich = (Vallalia.Bilanz.Auswertung2.BilanzBereich)(int)bilanzBereich.Zahl;
            einstellungen.DavonPosition = davonPosition != null ? davonPosition.Boolean : false; 
            einstellungen.DavonPositionVorjahr = davonPositionVorjahr != null ? davonPositionVorjahr.Boolean : false;
            einstellungen.KontoNummerAnzeigen = kontonummer != null ? kontonummer.Boolean : false; 
            einstellungen.LeerzeilenVorKonten = leerzeilenVorKonten != null ? leerzeilenVorKonten.Boolean : false; 
            einstellungen.NurBewegtePositionen = nurBewegtePositionen != null ? nurBewegtePositionen.Boolean : false;
            einstellungen.NurEbWerte = nurEbWerte != null ? nurEbWerte.Boolean : false; 
            einstellungen.Verdichtungsform = (Vallalia.Bilanz.Auswertung2.AuswertungsVerdichtung)(int)verdichtungsform.Zahl;
            einstellungen.Vorspalte = vorspalte != null ? vorspalte.Boolean : false; 
            einstellungen.Differenz = differenz != null ? differenz.Boolean : false;
            einstellungen.ProzentDifferenz = prozent != null ? prozent.Boolean : false;
            einstellungen.ProzentZurSumme = prozentSumme != null ? prozentSumme.Boolean : false;
            einstellungen.ProzentZurGruppe = prozentGruppe != null ? prozentGruppe.Boolean : false;
            einstellungen.VorjahreSummieren = vorjahreSummieren != null ? vorjahreSummieren.Boolean : false;
            einstellungen.KontoUndFremdbezeichnungAnzeigen = kontoFremdbez != null ? kontoFremdbez.Boolean : false;
            einstellungen.NurFremdbezeichnung = nurFremdbez != null ? nurFremdbez.Boolean : false; 
            einstellungen.ZusatzText = zusatzText != null ? zusatzText.Boolean : false; 
            einstellungen.HauptspalteAnpassen = hauptspalteAnpassen != null ? hauptspalteAnpassen.Boolean : false; 
            einstellungen.GruppenSummeHaupt = gruppenSummeHaupt != null ? gruppenSummeHaupt.Boolean : false;
            einstellungen.RemoveNewLinesInBez = removeNewLines != null ? removeNewLines.Boolean : false; 
            einstellungen.IndentBezRight = indentRight != null ? Convert.ToInt32(indentRight.Zahl) : 0; 
            einstellungen.IndentLeft = indentLeft != null ? Convert.ToInt32(indentLeft.Zahl) : 0;
            einstellungen.HeaderDateFullFormat = dateFormat != null ? dateFormat.Boolean : false;
            einstellungen.TKontenHeader = tKontenHeader != null ? tKontenHeader.Boolean : false;
            einstellungen.BisStichtag = bisStichtag != null ? bisStichtag.Boolean : false;

            // The account value type is copied only when it is neither SaldoInklVorlaeufige nor
            // the enum default; otherwise the settings keep their own value.
            if(baustein.Kontenwert != KontenwertArt.SaldoInklVorlaeufige && baustein.Kontenwert != default(KontenwertArt))
                einstellungen.WertArt = baustein.Kontenwert;

            // Set to true for every evaluation, whatever the arguments say.
            einstellungen.NurBerichtendePositionen = true;

            // Stops fixed-asset evaluations that have no defined fixed-asset type.
            if(einstellungen.AuswertungsTyp == Vallalia.Bilanz.Auswertung2.Auswertung.Anlagespiegel &&
               einstellungen.AnlangespiegelArt == AnlagenspiegelArt.Undefiniert)
                throw new InvalidOperationException("Anlagenspiegel Art wurde nicht definiert!");

            ITxServerTextControl txSrvCtrl = null;
            InternalTextControl txServer = null;
            // A server-side copy of the text control is made only when the current control
            // supports that interface; otherwise the controller gets null.
            if(txt != null && txt.IsITxServerTextControl)
            {
                txServer = InternalTextControl.CreateTx(txt, false);
                txSrvCtrl = txServer.TextControl as ITxServerTextControl;
            }

            // A using block over a null variable does nothing on exit, so the copy is disposed
            // only when one was created.
            using(txServer)
            {
                // other version: (VallaliaLw, pool, connection pool, ...); this AuswertungController takes the pool alone
                return AuswertungController.GeneriereAuswertungRTFEx(baustein.GetManagerPoolEx(),
                                                                    gliedCalc,
                                                                    einstellungen,
                                                                    txSrvCtrl);
            }
        }

		/// <summary>
		/// Mirrors the previous method on the older evaluation types. Here profit and loss maps to
		/// Ergebnisbereich, no account value type is applied, and the controller is addressed by
		/// client number and chart number.
		/// </summary>
		private static string GetBilanAuswertungNETAccess(Baustein baustein, ArgumentNameCollection arguments, uint gliederungNr, InternalTextControl txt)
		{
			PageSettings pageSettings = new PageSettings();
			Bilanz.Auswertung.AuswertungPositionStyle style = null;
			if(txt != null)
			{
				string fontName;
				FontStyle fontStyle;
				float fontSize;
				txt.GetSelectionFont(out fontName, out fontStyle, out fontSize);
				// Takes the font in the same way as the other path: the size is divided by 20,
				// with Arial 10 regular as the fallback.
				style = new Bilanz.Auswertung.AuswertungPositionStyle(fontName, fontSize / 20f, fontStyle);

				Size pageSize;
				bool landscape;
				Margins pageMargins;
				if(txt.GetPageSizeFromSelection(out pageSize, out landscape, out pageMargins))
				{
					pageSettings.PaperSize = new PaperSize("Custom", pageSize.Width, pageSize.Height);
					pageSettings.Margins = pageMargins;
					pageSettings.Landscape = landscape;
				}
			}
			if(style == null)
				style = new Bilanz.Auswertung.AuswertungPositionStyle("Arial", 10, FontStyle.Regular);
			Bilanz.Auswertung.AuswertungsEinstellungen einstellungen = new Bilanz.Auswertung.AuswertungsEinstellungen();
			einstellungen.PageSettings = pageSettings;
			einstellungen.Style = style;
			einstellungen.BilanzStichtag = baustein.StichTagBilanz;

			ArgumentName anlagenspiegelArt = arguments[BerichtBilanzArguments.NETAnlagenSpiegelArt];
			ArgumentName anzahlVorjahre = arguments[BerichtBilanzArguments.NETAnzahlVorjahre];
			ArgumentName auswertungstyp = arguments[BerichtBilanzArguments.NETAuswertungstyp];
			ArgumentName bilanzBereich = arguments[BerichtBilanzArguments.NETBilanzBereich];
			ArgumentName davonPosition = arguments[BerichtBilanzArguments.NETDavonPosition];
			ArgumentName davonPositionVorjahr = arguments[BerichtBilanzArguments.NETDavonPositionVorjahr];
			ArgumentName kontonummer = arguments[BerichtBilanzArguments.NETKontoNummerAnzeigen];
			ArgumentName leerzeilenVorKonten = arguments[BerichtBilanzArguments.NETLeerzeilenVorKonten];
			ArgumentName nurBewegtePositionen = arguments[BerichtBilanzArguments.NETNurBewegtePositionen];
			ArgumentName nurEbWerte = arguments[BerichtBilanzArguments.NETNurEbWerte];
			ArgumentName verdichtungsform = arguments[BerichtBilanzArguments.NETVerdichtungsform];
			ArgumentName vorspalte = arguments[BerichtBilanzArguments.NETVorspalte];
			ArgumentName differenz = arguments[BerichtBilanzArguments.NETDifferenz];
			ArgumentName prozent = arguments[BerichtBilanzArguments.NETProzent];
			ArgumentName prozentSumme = arguments[BerichtBilanzArguments.NETProzentZurSumme];
			ArgumentName prozentGruppe = arguments[BerichtBilanzArguments.NETProzentZurGruppe];
			ArgumentName vorjahreSummieren = arguments[BerichtBilanzArguments.NETVorjahreSummieren];
			ArgumentName kontoFremdbez = arguments[BerichtBilanzArguments.NETKontoUndFremdbezeichnungAnzeigen];
			ArgumentName nurFremdbez = arguments[BerichtBilanzArguments.NETNurFremdbezeichnung];
			ArgumentName zusatzText = arguments[BerichtBilanzArguments.NETZusatzText];
			ArgumentName hauptspalteAnpassen = arguments[BerichtBilanzArguments.NETHauptspalteAnpassen];
			ArgumentName gruppenSummeHaupt = arguments[BerichtBilanzArguments.NETGruppenSummeHauptspalte];
			ArgumentName removeNewLines = arguments[BerichtBilanzArguments.NETRemoveNewLinesInBez];
			ArgumentName indentRight = arguments[BerichtBilanzArguments.NETIndentBezRight];
			ArgumentName indentLeft = arguments[BerichtBilanzArguments.NETIndentLeft];
			ArgumentName dateFormat = arguments[BerichtBilanzArguments.NETHeaderDateFullFormat];
			ArgumentName tKontenHeader = arguments[BerichtBilanzArguments.NETTKontenHeader];
			ArgumentName bisStichtag = arguments[BerichtBilanzArguments.NETBisStichtag];

			// Auswertungsart (E: GuV, H: Bilanz, A: Anlagenspiegel, I: Spaltenauswertung)
			if(auswertungstyp == null)
				throw new InvalidOperationException("Auswertungstyp wurde nicht definiert!");
			// As in the other path, the evaluation type overrides the balance area, but profit and
			// loss maps to Ergebnisbereich here.
			if(auswertungstyp.Zahl == (int)Bilanz.Auswertung.Auswertung.Gewinn_und_Verlust)
				bilanzBereich = new ArgumentName(new Argument(((int)Bilanz.Auswertung.BilanzBereich.Ergebnisbereich).ToString(), ArgumentWerteTyp.Zahl), BerichtBilanzArguments.NETBilanzBereich);
			else if(auswertungstyp.Zahl == (int)Bilanz.Auswertung.Auswertung.Anlagespiegel)
				bilanzBereich = new ArgumentName(new Argument(((int)Bilanz.Auswertung.BilanzBereich.Anlagenspiegel).ToString(), ArgumentWerteTyp.Zahl), BerichtBilanzArguments.NETBilanzBereich);

			// BI, GU, AS/EIGEN, AS/EF
			if(bilanzBereich == null || bilanzBereich.Zahl == 0)
				throw new InvalidOperationException("Bilanzbereich wurde nicht definiert!");

			// ungefilterter Testausdruck ist einstufig, Fremdbezeichnungsansicht zweistufig, Kontenansicht dreistufig, Stichwortansicht vierstufig
			if(verdichtungsform == null || verdichtungsform.Zahl == 0)
				throw new InvalidOperationException("Verdichtungsform wurde nicht definiert!");

			// Missing optional arguments get the same defaults as in the other path: 1 prior year,
			// false flags and 0 indents.
			einstellungen.AuswertungsTyp = (Vallalia.Bilanz.Auswertung.Auswertung)(int)auswertungstyp.Zahl;
			einstellungen.AnzahlVorjahre = anzahlVorjahre != null ? (ushort)anzahlVorjahre.Zahl : (ushort)1;
			einstellungen.AnlangespiegelArt = (Vallalia.Bilanz.Auswertung.AnlagenspiegelArt)(anlagenspiegelArt != null ? (int)anlagenspiegelArt.Zahl : 0);
			einstellungen.BilanzBereich = (Vallalia.Bilanz.Auswertung.BilanzBereich)(int)bilanzBereich.Zahl;
			einstellungen.DavonPosition = davonPosition != null ? davonPosition.Boolean : false;
			einstellungen.DavonPositionVorjahr = davonPositionVorjahr != null ? davonPositionVorjahr.Boolean : false;
			einstellungen.KontoNummerAnzeigen = kontonummer != null ? kontonummer.Boolean : false;
			einstellungen.LeerzeilenVorKonten = leerzeilenVorKonten != null ? leerzeilenVorKonten.Boolean : false;
			einstellungen.NurBewegtePositionen = nurBewegtePositionen != null ? nurBewegtePositionen.Boolean : false;
			einstellungen.NurEbWerte = nurEbWerte != null ? nurEbWerte.Boolean : false;
			einstellungen.Verdichtungsform = (Vallalia.Bilanz.Auswertung.AuswertungsVerdichtung)(int)verdichtungsform.Zahl;
			einstellungen.Vorspalte = vorspalte != null ? vorspalte.Boolean : false;
			einstellungen.Differenz = differenz != null ? differenz.Boolean : false;
			einstellungen.ProzentDifferenz = prozent != null ? prozent.Boolean : false;
			einstellungen.ProzentZurSumme = prozentSumme != null ? prozentSumme.Boolean : false;
			einstellungen.ProzentZurGruppe = prozentGruppe != null ? prozentGruppe.Boolean : false;
			einstellungen.VorjahreSummieren = vorjahreSummieren != null ? vorjahreSummieren.Boolean : false;
			einstellungen.KontoUndFremdbezeichnungAnzeigen = kontoFremdbez != null ? kontoFremdbez.Boolean : false;
			einstellungen.NurFremdbezeichnung = nurFremdbez != null ? nurFremdbez.Boolean : false;
			einstellungen.ZusatzText = zusatzText != null ? zusatzText.Boolean : false;
			einstellungen.HauptspalteAnpassen = hauptspalteAnpassen != null ? hauptspalteAnpassen.Boolean : false;
			einstellungen.GruppenSummeHaupt = gruppenSummeHaupt != null ? gruppenSummeHaupt.Boolean : false;
			einstellungen.RemoveNewLinesInBez = removeNewLines != null ? removeNewLines.Boolean : false;
			einstellungen.IndentBezRight = indentRight != null ? Convert.ToInt32(indentRight.Zahl) : 0;
			einstellungen.IndentLeft = indentLeft != null ? Convert.ToInt32(indentLeft.Zahl) : 0;
			einstellungen.HeaderDateFullFormat = dateFormat != null ? dateFormat.Boolean : false;
			einstellungen.TKontenHeader = tKontenHeader != null ? tKontenHeader.Boolean : false;
			einstellungen.BisStichtag = bisStichtag != null ? bisStichtag.Boolean : false;

			// Always true here as well.
			einstellungen.NurBerichtendePositionen = true;

			// This check runs after the mapping because a missing argument yields
			// AnlagenspiegelArt.Undefiniert.
			if(einstellungen.AuswertungsTyp == Bilanz.Auswertung.Auswertung.Anlagespiegel &&
			   einstellungen.AnlangespiegelArt == Bilanz.Auswertung.AnlagenspiegelArt.Undefiniert)
				throw new InvalidOperationException("Anlagenspiegel Art wurde nicht definiert!");

			// The server control copy is made and disposed in the same way as in the other path.
			ITxServerTextControl txSrvCtrl = null;
			InternalTextControl txServer = null;
			if(txt != null && txt.IsITxServerTextControl)
			{
				txServer = InternalTextControl.CreateTx(txt, false);
				txSrvCtrl = txServer.TextControl as ITxServerTextControl;
			}

			using(txServer)
			{
				// The controller takes the block's VallaliaLw and the number of the block's direct
				// client together with the chart number.
				return Bilanz.Auswertung.AuswertungController.GeneriereAuswertungRTFEx(baustein.VallaliaLw,
																	baustein.BausteinAdresse.VbMandant.Nummer,
																	gliederungNr,
																	einstellungen,
																	txSrvCtrl);
			}
		}

		#endregion
	}
}
