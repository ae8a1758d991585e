/*
 * Expands the evaluation shortcuts of group Auswertungen into text. GetKuerzelValue dispatches on
 * Typ to GetAuswertung, GetSchuldzinsen or GetLatenteSteuern, and each returns either generated
 * report content or a German error message as the single list entry. GetAuswertung loads a report
 * by the Guid in argument Text1 and builds its settings from Text2, Text3 and the current text
 * control's font and page layout. It then calculates the tables and renders them through a
 * temporary text control. The Schuldzinsen overrides share state: SelectionDialog may store a
 * print selection in schuldzinsenPrintSelection, and the next GetSchuldzinsen call takes it
 * instead of asking again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Beratung.Objects;
using Vallalia.Beratung.Wrapper.Auswertungen;
using Vallalia.Beratung.Wrapper.LatSteuern;
using Vallalia.Beratung.Wrapper.Schuldzinsen;
using Vallalia.BusinessObjects;
using Vallalia.Kanzlei.Bilanz.BusinessObjects;
using Vallalia.Kanzlei.ManagerBase;
using Vallalia.Korrespondenz.Controls;
using Vallalia.PropertiesStorageApi;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using Vallalia.Stamm;
using C1.C1Preview;
using System.Drawing.Printing;
using Vallalia.Kanzlei.Text;
using Vallalia.Beratung.Wrapper.Auswertungen.Tables;
using ReportBaseEx = Vallalia.Beratung.Wrapper.Auswertungen.ReportBaseEx;
using ReportSettingsBase = Vallalia.Beratung.Wrapper.Auswertungen.ReportSettingsBase;
using ReportViewTxtManager = Vallalia.Beratung.Wrapper.Auswertungen.ReportViewTxtManager;
using PgMandant = DrariRia.Mandant; // the other version's name of the client type

namespace Vallalia.Beratung
{
    /// <summary>
    /// One instance handles the single BausteinKuerzelTyp given to the constructor; every override
    /// branches on that Typ.
    /// </summary>
    [Serializable()]
    internal class BausteinKuerzelAuswertung : BausteinKuerzelBase
    {
        #region fields

        /// <summary>
        /// Print selection left by SelectionDialog for the next GetSchuldzinsen call, which uses it
        /// once and sets it back to null; ClearOnDispose also clears it. Null means no choice is
        /// pending.
        /// </summary>
        private object schuldzinsenPrintSelection;

        #endregion

        #region ctor

        internal BausteinKuerzelAuswertung(BausteinKuerzelTyp typ)
            : base(typ)
        {
        }

        #endregion

        #region private methods

        private String GetAuswertung(Baustein baustein, ArgumentNameCollection arguments)
        {
            InternalTextControl ic = baustein.GetCurrentTextControl();
            // Font and page layout are taken from the current text control, so without one an
            // error text is returned instead of report content.
            if (ic == null) return "Auswertung geht nur in einem RTF-Bericht";

            // The client id comes from PgMandant if present, otherwise it is looked up by the
            // VbMandant number; 0 means neither source produced an id.
            long pgMandantId = 0;
            if (baustein.BausteinAdresse.PgMandant != null) pgMandantId = baustein.BausteinAdresse.PgMandant.Id;
            else if (baustein.BausteinAdresse.VbMandant != null) pgMandantId = baustein.FindPgMandantId((int)baustein.BausteinAdresse.VbMandant.Nummer);
            if (pgMandantId == 0) return "Mandant-Id wurde nicht ermittelt";

            ReportBaseEx report = this.LoadReport(baustein, arguments);
            if (report == null) return "Auswertung konnte nicht geladen werden";

            ReportSettingsBase settings = this.LoadSettings(baustein, arguments, report);
            if (settings == null) return "Auswertungseinstellungen konnten nicht geladen werden";

            settings.ClearHeaderFooter();
            settings.LanguageCultureName = ((baustein.LanguageCulture != null) ? baustein.LanguageCulture.Name : string.Empty);
            settings.Kontenfremdbezeichnung = baustein.Kontenfremdbezeichnung;

            String fontName;
            System.Drawing.FontStyle fontStyle;
            float fontSize;
            ic.GetSelectionFont(out fontName, out fontStyle, out fontSize);
            settings.FontName = fontName;
            // The size returned by GetSelectionFont is divided by 20 before it is stored, e.g. 240
            // becomes 12.
            settings.FontSize = (fontSize / 20f);

            System.Drawing.Size size;
            bool landscape;
            Margins margin;
            // Paper and margins are only overridden when the selection yields a page size;
            // otherwise the loaded settings keep their own.
            if (ic.GetPageSizeFromSelection(out size, out landscape, out margin))
            {
                settings.Landscape = landscape;

                int headerOffset = 0;
                Vallalia.Kanzlei.Text.ITxServerTextControl txc = ic.TextControl as Vallalia.Kanzlei.Text.ITxServerTextControl;
                if (txc != null)
                {
                    // The height of the line at the input position becomes headerOffset, which is
                    // later subtracted from the top margin.
                    Vallalia.Kanzlei.Text.ITxLine line = txc.Lines.GetItem(txc.InputPosition.TextPosition);
                    if (line != null)
                        headerOffset = UnitConverter.TwipToInchHs((int)line.TextBounds.Height);
                }

                // A custom paper size is set so that the page size of the document, converted from
                // twips to daxels, is used instead of a standard format.
                settings.PaperKind = PaperKind.Custom;
                settings.PageWidth = (int)C1.C1Preview.Utils.ConvertUnits(size.Width, UnitTypeEnum.Twip, UnitTypeEnum.Daxel);
                settings.PageHeight = (int)C1.C1Preview.Utils.ConvertUnits(size.Height, UnitTypeEnum.Twip, UnitTypeEnum.Daxel);

                // workaround: set to 0 if sum of top and bottom is >= pageheight
                if ((margin.Top + margin.Bottom) >= size.Height) margin.Top = 0;

                // The header offset is only subtracted when the top margin is larger, so dTop
                // cannot go negative; e.g. Top 1440 with offset 300 gives 1140, while Top 200 with
                // offset 300 stays 200.
                double dTop = margin.Top;
                if (margin.Top > headerOffset) dTop = margin.Top - headerOffset;

                dTop = C1.C1Preview.Utils.ConvertUnits(dTop, UnitTypeEnum.Twip, UnitTypeEnum.Daxel);

                // The converted top margin is divided by 1.9 when it exceeds 60 in portrait or 40
                // in landscape, otherwise it is kept; e.g. portrait dTop 100 gives MarginTop 52
                // after truncation, and dTop 50 gives 50.
                float dMargin = 1;
                if (!landscape) dMargin = dTop > 60 ? (float)1.9 : 1;
                else dMargin = dTop > 40 ? (float)1.9 : 1;

                settings.MarginLeft = (int)C1.C1Preview.Utils.ConvertUnits(margin.Left, UnitTypeEnum.Twip, UnitTypeEnum.Daxel);
                settings.MarginRight = (int)C1.C1Preview.Utils.ConvertUnits(margin.Right, UnitTypeEnum.Twip, UnitTypeEnum.Daxel);
                settings.MarginTop = (int)(dTop / dMargin);
                settings.MarginBottom = (int)C1.C1Preview.Utils.ConvertUnits(margin.Bottom, UnitTypeEnum.Twip, UnitTypeEnum.Daxel);
            }

            // The shared data manager's Programm is switched to the module's program only for the
            // calculation and restored in the finally block, also on the early return or when
            // CalculateReport throws.
            ReportDataManager reportDataManager = baustein.GetAuswManager().GetReportDataManager();
            BausteinProgramme programOld = reportDataManager.Programm;
            reportDataManager.Programm = baustein.Programm;
            ReportTableList table;
            #region calc
            try
            {
                table = reportDataManager.CalculateReport(report, settings, pgMandantId, baustein.StichTagBilanz);
                // A result without tables expands to an empty string, so nothing is inserted.
                if (table == null || table.Tables.Count == 0) return String.Empty;
            }
            finally
            {
                reportDataManager.Programm = programOld;
            }
            #endregion

            ITxParser tx = baustein as ITxParser;
            // isTx picks the output format: the internal Unicode string when the current control
            // is an ITxServerTextControl, otherwise the string from SaveToString.
            bool isTx = tx != null && tx.CurrentTextControl != null && tx.CurrentTextControl.IsITxServerTextControl;

            // The tables are built in a separate temporary control that is disposed together with
            // the manager once the string has been taken.
            using (InternalTextControl itc = InternalTextControl.CreateTx20(false))
            {
                using (ReportViewTxtManager rvtm = new ReportViewTxtManager(baustein.GetManagerPool()))
                {
                    rvtm.CreateTable(table, (Vallalia.Kanzlei.Text.ITxServerTextControl)itc.TextControl);
                    itc.PurgeSimple();

                    string s;
                    if (!isTx) itc.SaveToString(out s, true);
                    else s = itc.CreateInternalUnicodeString();
                    return s;
                }
            }
        }

        /// <summary>
        /// Text1 must hold a Guid string; empty or unparsable text returns null, which
        /// GetAuswertung reports as a load failure.
        /// </summary>
        private ReportBaseEx LoadReport(Baustein baustein, ArgumentNameCollection arguments)
        {
            string report = (arguments[ArgumentenNamen.Text1] != null ? arguments[ArgumentenNamen.Text1].Text : string.Empty);
            if (string.IsNullOrEmpty(report)) return null;

            Guid id;
            try
            {
                id = new Guid(report);
            }
            catch
            {
                return null;
            }

            return baustein.GetAuswManager().GetReportManager().LoadReport(id);
        }

        #region LoadSettings

        /// <returns>null wenn nicht abrufbar, ReportSettingsBase bei weiterer Berechnung</returns>
        private ReportSettingsBase LoadSettings(Baustein baustein, ArgumentNameCollection arguments, ReportBaseEx report)
        {
            // Settings start from the report's defaults; the base settings in Text3 are parsed
            // before the inherited settings in Text2, and either is skipped when empty.
            ReportSettingsBase settings = baustein.GetAuswManager().GetReportManager().CreateSettings(report);
            if (settings == null) return settings;

            #region transfer baseSettings

            string baseSettings = (arguments[ArgumentenNamen.Text3] != null ? arguments[ArgumentenNamen.Text3].Text : string.Empty);
            if (!String.IsNullOrEmpty(baseSettings)) settings.ParseBaseSettings(baseSettings);

            #endregion

            #region transfer inheritedSettings

            string inheritedSettings = (arguments[ArgumentenNamen.Text2] != null ? arguments[ArgumentenNamen.Text2].Text : string.Empty);
            if (!String.IsNullOrEmpty(inheritedSettings)) settings.ParseInheritedSettings(inheritedSettings);

            #endregion

            #region settings -> Von (Wirtschaftsjahr, ...)

            // Without a fiscal period for the balance date, the settings are returned without
            // CheckSettings.
            BausteinZeitraum baZeitraum = baustein.GetZeitraeume(baustein.BausteinAdresse).GetZeitraumByDate(baustein.StichTagBilanz);
            if (baZeitraum == null || baZeitraum.PgZeitraum == null) return settings;
            #endregion

            #region evaluate Booking and BilanzTyp

            BuchungBilanzTypen buchungsArt = BuchungBilanzTypen.Undefiniert;

            // Kontenwert MH1, MH2 and JB map to the booking type of the same name; any other value
            // stays Undefiniert.
            switch (baustein.Kontenwert)
            {
                case KontenwertArt.MH1: buchungsArt = BuchungBilanzTypen.MH1; break;
                case KontenwertArt.MH2: buchungsArt = BuchungBilanzTypen.MH2; break;
                case KontenwertArt.JB: buchungsArt = BuchungBilanzTypen.JB; break;
            }
            // A Planrechnung report in a period with Abschlussart Vorjahr is forced to MH2,
            // whatever Kontenwert says.
            if (report.Type == ReportTypes.Planrechnung && baZeitraum.PgZeitraum.Abschlussart == Abschlussarten.Vorjahr)
                buchungsArt = BuchungBilanzTypen.MH2;

            #endregion

            baustein.GetAuswManager().GetReportManager().CheckSettings(settings, baZeitraum.PgZeitraum, buchungsArt);
            return settings;
        }

        #endregion

        #region Schuldzinsen

        /// <summary>
        /// The print selection is taken, in this order, from a value left by SelectionDialog, from
        /// SingleAnalysis when it succeeds, or from the print selection dialog. In Korrespondenz
        /// mode, or when the dialog is cancelled, an empty string is returned.
        /// </summary>
        private string GetSchuldzinsen(Baustein baustein, ArgumentNameCollection arguments)
        {
            InternalTextControl ic = baustein.GetCurrentTextControl();
            if (ic == null) return "Auswertung geht nur in einem RTF-Bericht";

            String fontName;
            System.Drawing.FontStyle fontStyle;
            float fontSize;
            ic.GetSelectionFont(out fontName, out fontStyle, out fontSize);

            object printSelection;
            // A stored selection is used once and cleared, so a later expansion asks again.
            if (schuldzinsenPrintSelection != null)
            {
                printSelection = schuldzinsenPrintSelection;
                schuldzinsenPrintSelection = null;
            }
            else if (!SchuldzinsenManager.SingleAnalysis(baustein, baustein.BausteinAdresse, out printSelection))
            {
                if (AuthContext.Mode == AuthenticationMode.Korrespondenz) return String.Empty;
                if (!SchuldzinsenManager.ShowDialogPrintSelection(baustein, baustein.BausteinAdresse, out printSelection)) return String.Empty;
            }

            return SchuldzinsenManager.CreateRtf(baustein, baustein.BausteinAdresse, fontName, printSelection);
        }

        #endregion

        #region LatenteSteuern

        private string GetLatenteSteuern(Baustein baustein, ArgumentNameCollection arguments)
        {
            // Zahl1 selects the LatenteSteuernAuswertungen variant and defaults to 0 when absent.
            // Each missing prerequisite returns its own message, while a missing deferred tax
            // record returns an empty string.
            LatenteSteuernAuswertungen variante = (LatenteSteuernAuswertungen)
                (int)(arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : 0);

            InternalTextControl ic = baustein.GetCurrentTextControl();
            if (ic == null) return "Auswertung geht nur in einem RTF-Bericht";

            PgMandant pgMandant = baustein.BausteinAdresse.PgMandant;
            if (pgMandant == null) return "Kein PG Mandant.";

            BausteinZeitraum baZeitraum = baustein.GetZeitraeume(baustein.BausteinAdresse).GetZeitraumByDate(baustein.StichTagBilanz);
            if (baZeitraum == null || baZeitraum.PgZeitraum == null) return "Wirtschaftsjahr wurde nicht ermittelt";

            BausteinKonten konten = baustein.GetSachkonten(baustein.BausteinAdresse);
            if (konten == null || konten.PgSachkonten == null) return "Sachkonten wurde nicht ermittelt";

            int nummer = 0;

            // The balance sheet structure number is loaded by GliederungHBId; an id of 0, or an id
            // that is not found, leaves nummer at 0.
            if (baZeitraum.PgZeitraum.GliederungHBId > 0)
            {
                GliederungBase gl;
                if (baustein.GetManagerPoolEx().GetManager<GliederungBaseManager>()
                    .LoadList(new long[] { baZeitraum.PgZeitraum.GliederungHBId })
                    .TryGetValue(baZeitraum.PgZeitraum.GliederungHBId, out gl))
                    nummer = gl.Nummer;
            }
            if (nummer == 0) return "Bilanzgliederung wurde nicht ermittelt.";

            LatenteSteuern latSteuern = baustein.GetManagerPoolEx().GetManager<Vallalia.Rechnungswesen.LatenteSteuernManager>()
                                            .LoadLatenteSteuern(baZeitraum.PgZeitraum, konten.PgSachkonten);
            if (latSteuern == null) return String.Empty;

            BausteinGliederungCalculator gc = null;
            BausteinGliederung gliederung = baustein.GetGliederung(baustein.BausteinAdresse, nummer);
            // The structure calculator is only requested when the structure was found; a missing
            // structure or calculator ends in the same message.
            if (gliederung != null) gc = baustein.GetGliederungCalculator(baustein.BausteinAdresse, gliederung);

            if (gc == null || gc.PgCalc == null) return "Bilanzgliederungsberechnung wurde nicht ermittelt.";

            string fontName;
            System.Drawing.FontStyle fontStyle;
            float fontSize;
            ic.GetSelectionFont(out fontName, out fontStyle, out fontSize);

            return Wrapper.LatSteuern.LatenteSteuernManager.CreateRtf(baustein, latSteuern, gc.PgCalc, baustein.StichTagBilanz, variante, fontName);
        }

        #endregion

        #endregion

        #region public override methods

        public override BausteinGruppen Gruppe
        {
            get { return BausteinGruppen.Auswertungen; }
        }

        /// <summary>
        /// Auswertung allows Text1 to Text3 as one argument set and AuswLatenteSteuern allows
        /// Zahl1; AuswSchuldzinsen and any other type get an empty list.
        /// </summary>
        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            List<List<ArgumentenNamen>> namen = new List<List<ArgumentenNamen>>();
            if (Typ == BausteinKuerzelTyp.Auswertung)
            {
                namen.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Text1, ArgumentenNamen.Text2, ArgumentenNamen.Text3 }));
            }
            else if (Typ == BausteinKuerzelTyp.AuswSchuldzinsen)
            {
            }
            else if (Typ == BausteinKuerzelTyp.AuswLatenteSteuern)
            {
                namen.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Zahl1 }));
            }
            return namen;
        }

        /// <summary>
        /// Always returns exactly one string; an unexpected type yields an error text containing
        /// Typ.Nummer.
        /// </summary>
        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> baustTexte = new List<string>();
            if (Typ == BausteinKuerzelTyp.Auswertung) baustTexte.Add(this.GetAuswertung(baustein, arguments));
            else if (Typ == BausteinKuerzelTyp.AuswSchuldzinsen) baustTexte.Add(this.GetSchuldzinsen(baustein, arguments));
            else if (Typ == BausteinKuerzelTyp.AuswLatenteSteuern) baustTexte.Add(this.GetLatenteSteuern(baustein, arguments));
            else baustTexte.Add(string.Format("Unbekannter Sachbearbeiterkürzel {0}!", Typ.Nummer));
            return baustTexte;
        }

        #region Schuldzinsen

        /// <summary>
        /// For Schuldzinsen, when SingleAnalysis does not settle the selection, the entry counts as
        /// selectable with no preset object; otherwise the base class decides.
        /// </summary>
        public override bool IsSelectable(Baustein baustein, Bausteintext bausteintext, out string oneSelectableObject)
        {
            if (Typ == BausteinKuerzelTyp.AuswSchuldzinsen)
            {
                object c;
                if (!SchuldzinsenManager.SingleAnalysis(baustein, baustein.BausteinAdresse, out c))
                {
                    oneSelectableObject = null;
                    return true;
                }
            }
            return base.IsSelectable(baustein, bausteintext, out oneSelectableObject);
        }

        public override bool SameSelection(Baustein baustein, Bausteintext btCheck1, Bausteintext btCheck2)
        {
            // Two Schuldzinsen entries never count as the same selection, so each one gets its own
            // choice.
            if (btCheck1.Objekt.Typ == BausteinKuerzelTyp.AuswSchuldzinsen && btCheck1.Objekt.Typ == btCheck2.Objekt.Typ) return false;
            return base.SameSelection(baustein, btCheck1, btCheck2);
        }

        /// <summary>
        /// For Schuldzinsen the dialog is only shown when SingleAnalysis fails, and its result is
        /// kept in schuldzinsenPrintSelection for GetSchuldzinsen. False is returned in
        /// Korrespondenz mode or on cancel; when SingleAnalysis succeeds, the base class handles
        /// it.
        /// </summary>
        public override bool SelectionDialog(Baustein baustein, Bausteintext bausteintext, ref string selected)
        {
            if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.AuswSchuldzinsen)
            {
                object printSelection;
                if (!SchuldzinsenManager.SingleAnalysis(baustein, baustein.BausteinAdresse, out printSelection))
                {
                    if (AuthContext.Mode == AuthenticationMode.Korrespondenz) return false;
                    if (!SchuldzinsenManager.ShowDialogPrintSelection(baustein, baustein.BausteinAdresse, out printSelection)) return false;
                    schuldzinsenPrintSelection = printSelection;
                    return true;
                }
            }

            return base.SelectionDialog(baustein, bausteintext, ref selected);
        }

        public override bool PreSelection(Baustein baustein, Bausteintext bausteintext, string selected)
        {
            // Schuldzinsen entries never take a preselection.
            if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.AuswSchuldzinsen) return false;
            return base.PreSelection(baustein, bausteintext, selected);
        }
         
        #endregion

        #endregion

        protected internal override void ClearOnDispose()
        {
            base.ClearOnDispose();
            
            // A pending print selection is dropped after the base cleanup, so it cannot leak into
            // a later use.
            schuldzinsenPrintSelection = null;
        }
    }
    
}
