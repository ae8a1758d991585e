/*
 * Resolves the Sonstiges group of codes for a Baustein into text or RTF. GetKuerzelValue branches
 * on Typ and produces one of the following: a tacho image from an exporter assembly loaded by
 * name, a logo picture, a list of cost centres, an expanded Verknuepfung of other codes, a chart
 * built from a compressed definition, or a chosen text block. Text block templates are loaded once
 * per instance into fachbereichBausteinGruppen. They are then filtered by Fachbereich, by a
 * wildcard selection pattern and by the client's legal form, size class and BerichtsformSingular
 * setting. IsSelectable, SelectionDialog and PreSelection store a chosen template in textbaustein.
 * GetTextbausteineValue inserts that template and clears it, so a selection made beforehand is
 * used without showing a dialog. Images are turned into RTF by placing them in a C1PrintDocument
 * and running the C1 RTF exporter.
 */
namespace Vallalia.Beratung
{
	using System;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;
	using System.Drawing;
	using Image = System.Drawing.Image;
	using System.Windows.Forms;
	using System.IO;
	using System.Reflection;
	using System.Collections;
	using System.ComponentModel;
	using System.Globalization;
	using Vallalia.Connector;
    using Vallalia.Beratung.Objects;
	using Vallalia.Beratung.Abschluss;
	using Vallalia.Beratung.Editoren;
	using Vallalia.Beratung.Filter;
	using Vallalia.Beratung.Design;
	using Vallalia.Common;
	using Vallalia.Hashing;
	using Vallalia.Interfaces;
	using Vallalia.Rechnungswesen.Buchen;
	using DrariRia;
    using Vallalia.Security;
	using C1.C1Preview;
	using C1.C1Preview.Export;
	using C1.Win.C1FlexGrid;
	using C1.C1Zip;
    using SpreadsheetGear;
	using Vallalia.Beratung.Chart2;
    using TXTextControl;

    // >Da serialisierung zusammen mit sysData beim mehrdokumentenladen benötigt wird mus die Attribute beibehalten
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BausteinKuerzelSonstiges : BausteinKuerzelBase
    {
        #region fields
        /// <summary>
        /// Template chosen by SelectionDialog, PreSelection or the dialog inside
        /// GetTextbausteineValue. GetTextbausteineValue inserts it and then sets it back to null,
        /// so each choice is used for one value only.
        /// </summary>
        private FBKorrBaustein textbaustein;
        /// <summary>
        /// Template groups per Fachbereich. They are filled on the first LoadTextbausteine call and
        /// cleared by ClearOnDispose. Later calls reuse the cache whatever source they pass, so the
        /// source of the first call decides which kinds of templates are cached.
        /// </summary>
        private Dictionary<Fachbereich, List<FBVorlagenGruppe>> fachbereichBausteinGruppen;
        #endregion

        #region constructors
        /// <summary>
        /// Only code in the same assembly creates instances; typ decides which of the branches
        /// below the instance serves.
        /// </summary>
        internal BausteinKuerzelSonstiges(BausteinKuerzelTyp typ) : base(typ) { }
		#endregion

		#region properties
        /// <summary>
        /// Every instance reports the Sonstiges group, whatever its Typ.
        /// </summary>
        public override BausteinGruppen Gruppe
        {
            get
            {
                return BausteinGruppen.Sonstiges;
            }
        }

        /// <summary>
        /// Only the Textbausteine type forces flowable RTF; every other type keeps the base class
        /// answer.
        /// </summary>
        public override bool RtfFlowable
        {
            get
            {
                if (this.Typ == BausteinKuerzelTyp.SonstTextbausteine)
                {
                    return true;
                }
                return base.RtfFlowable;
            }
        }
		#endregion

		#region methods
        /// <summary>
        /// Returns one argument set for each handled type, in the order the code syntax lists the
        /// arguments. A Typ without a branch here gets an empty outer list.
        /// </summary>
        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            List<List<ArgumentenNamen>> result = new List<List<ArgumentenNamen>>();

            if (this.Typ == BausteinKuerzelTyp.SonstTacho)
            {
                // Tacho: width and height in cm (Zahl1, Zahl2), a flag handed to the exporter
                // constructor (Boolean1), and two account-finding definitions (Text2, Text3).
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Zahl1, ArgumentenNamen.Zahl2, ArgumentenNamen.Boolean1, ArgumentenNamen.Text2, ArgumentenNamen.Text3 }));
            }
            else if (this.Typ == BausteinKuerzelTyp.SonstLogo)
            {
                // Logo: Zahl3 holds a LogoHerkunft value; missing means Auto.
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Zahl3 }));
            }
            else if (this.Typ == BausteinKuerzelTyp.SonstVerknuepfung)
            {
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Text1 }));
            }
            else if (this.Typ == BausteinKuerzelTyp.SonstDiagramm)
            {
                // Diagramm: Text4 carries the Base64, compressed chart definition read by
                // ConvertToDiagramm; Zahl1 and Zahl2 give its size.
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Text4, ArgumentenNamen.Zahl1, ArgumentenNamen.Zahl2 }));
            }
            else if (Typ == BausteinKuerzelTyp.SonstKostenstelle)
            {
                // Kostenstelle: Zahl5 selects a KostenstellenWerte output form, and Boolean2 adds
                // the label prefix.
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Zahl5, ArgumentenNamen.Boolean2 }));
            }
            else if (this.Typ == BausteinKuerzelTyp.SonstTextbausteine)
            {
                // Textbausteine: Text5 is the wildcard selection pattern, and Zahl6 holds the
                // TextbausteinSources flags.
                result.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Text5, ArgumentenNamen.Zahl6 }));
            }

            return result;
        }

        /// <summary>
        /// Adds exactly one string per call, chosen by Typ: RTF for the tacho, logo and chart, text
        /// for the others. An unknown Typ yields a message string instead of an exception.
        /// </summary>
        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> liResult = new List<string>();

            //sonst_ko_Tacho (#:Tachometer: x, y, nurbuccl, konsfind, diffind:#)
            if (this.Typ == BausteinKuerzelTyp.SonstTacho)
            {
                // The tacho needs a VbMandant address; any other address type gives an empty
                // string, not an error.
                if (baustein.BausteinAdresse.Typ != BausteinAdresse.BausteinAdresseTyp.VbMandant)
                {
                    liResult.Add(string.Empty);
                    return liResult;
                }

                // Math.Abs turns negative sizes positive, and a missing argument counts as 0.
                decimal width = Math.Abs(arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : 0);
                decimal height = Math.Abs(arguments[ArgumentenNamen.Zahl2] != null ? arguments[ArgumentenNamen.Zahl2].Zahl : 0);
                bool nurBuchungsklasse = arguments[ArgumentenNamen.Boolean1] != null ? arguments[ArgumentenNamen.Boolean1].Boolean : false;
                string konsFind = arguments[ArgumentenNamen.Text2] != null ? arguments[ArgumentenNamen.Text2].Text : string.Empty;
                string diffKonsFind = arguments[ArgumentenNamen.Text3] != null ? arguments[ArgumentenNamen.Text3].Text : string.Empty;

                // The DPI of a Graphics made for the desktop handle (IntPtr.Zero) converts cm to
                // pixels. The horizontal DPI is used for both axes; for example, 5 cm at 96 dpi is
                // 5 / 2.54 * 96 ≈ 188.98 px.
                float dpiX = 0;
                using (System.Drawing.Graphics graphics1 = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    dpiX = graphics1.DpiX;
                }

                double widthPixel = C1.C1Preview.Utils.ConvertUnits((double)width, UnitTypeEnum.Cm, UnitTypeEnum.Pixel, 0, dpiX);
                double heightPixel = C1.C1Preview.Utils.ConvertUnits((double)height, UnitTypeEnum.Cm, UnitTypeEnum.Pixel, 0, dpiX);
                // Size.Empty is passed only when both sides are zero or less; otherwise the (int)
                // cast truncates, so 188.98 becomes 188. If only one side is 0, a Size with that
                // side 0 is passed.
                Size size = (widthPixel <= 0 && heightPixel <= 0) ? Size.Empty : new Size((int)widthPixel, (int)heightPixel);

                // konsExcel stays null when Text2 is empty or parses to neither a finding rule nor
                // an account definition, so null rather than an empty list reaches the exporter.
                IEnumerable<ulong> konsExcel = null;
                if (!string.IsNullOrEmpty(konsFind))
                {
                    ExpandKontenFindungDefinition paraKons = new ExpandKontenFindungDefinition();
                    paraKons.SetFromString(konsFind);
                    if (!string.IsNullOrEmpty(paraKons.ParaKontenFindung) || !string.IsNullOrEmpty(paraKons.KontenDefinition))
                    {
                        List<ulong> liKons = new List<ulong>();
                        // Account numbers that do not parse as unsigned integers are dropped one
                        // by one instead of failing the whole list.
                        foreach (BausteinKonto ko in Baustein.GetKonten(baustein, baustein.BausteinAdresse, paraKons.ParaKontenFindung, paraKons.KontenDefinition, 0))
                        {
                            ulong res = 0;
                            if(ulong.TryParse(ko.Nummer, out res))
                                liKons.Add(res);
                        }
                        konsExcel = liKons;
                    }
                }

                // Same expansion for Text3. In the LoadTachoImage call its result is passed before
                // konsExcel.
                IEnumerable<ulong> diffKonsExcel = null;
                if (!string.IsNullOrEmpty(diffKonsFind))
                {
                    ExpandKontenFindungDefinition paraKons = new ExpandKontenFindungDefinition();
                    paraKons.SetFromString(diffKonsFind);
                    if (!string.IsNullOrEmpty(paraKons.ParaKontenFindung) || !string.IsNullOrEmpty(paraKons.KontenDefinition))
                    {
                        List<ulong> liKons = new List<ulong>();
                        foreach (BausteinKonto ko in Baustein.GetKonten(baustein, baustein.BausteinAdresse, paraKons.ParaKontenFindung, paraKons.KontenDefinition, 0))
                        {
                            ulong res = 0;
                            if (ulong.TryParse(ko.Nummer, out res))
                                liKons.Add(res);
                        }
                        diffKonsExcel = liKons;
                    }
                }
                
                //image erzeugen - ExterneDll laden
                string strRtf = string.Empty;

                // The exporter assembly is loaded through a separate AppDomain, and the finally
                // block unloads that domain even when loading, rendering or exporting throws.
                AppDomain domain = AppDomain.CreateDomain("BMExporter");
                try
                {
                    // The exporter type is created by name through reflection, with the program
                    // drive path and the Boolean1 flag as constructor arguments. The cast requires
                    // the created object to implement IDisposable.
                    Assembly exporterAssembly = domain.Load(new AssemblyName("Vallalia.Beratung.BMExporter"));
                    using (IDisposable exporter = (IDisposable)exporterAssembly.CreateInstance("Vallalia.Beratung.Export.Exporter", false, BindingFlags.Instance | BindingFlags.Public, null, new object[] { baustein.VallaliaLw, nurBuchungsklasse }, null, null))
                    {
                        // LoadTachoImage is called late-bound with client, FiBu reference date,
                        // pixel size, difference accounts and accounts, in that order. The
                        // returned object must be an Image.
                        using (Image imgDiag = (Image)exporter.GetType().InvokeMember("LoadTachoImage"
                                                                 , BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod
                                                                 , null
                                                                 , exporter
                                                                 , new object[] { baustein.BausteinAdresse.VbMandant, baustein.StichTagFibu, size, diffKonsExcel, konsExcel }))
                        {
                            // UsePrinterForDefaultPageSettings is static and shared by all
                            // C1PrintDocument instances, so it is switched off only for this
                            // render and restored in finally even when export fails.
                            bool origPrinter = C1PrintDocument.UsePrinterForDefaultPageSettings;
                            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
                            try
                            {
                                using (C1PrintDocument doc = new C1PrintDocument())
                                {
                                    doc.TagOpenParen = "#:";
                                    doc.TagCloseParen = ":#";

                                    // The image is the only body element. Generate lays out the
                                    // document before the exporter writes it.
                                    RenderImage ri = new RenderImage(imgDiag);
                                    doc.Body.Children.Add(ri);
                                    doc.Generate();

                                    // ShowOptions is off, so no options dialog appears. The RTF
                                    // goes into a memory stream and is read back as one string.
                                    RtfExporter rtfExporter = (RtfExporter)ExportProviders.RtfExportProvider.NewExporter();
                                    rtfExporter.ShowOptions = false;
                                    rtfExporter.Document = doc;

                                    using (MemoryStream outStream = new MemoryStream())
                                    {
                                        rtfExporter.Export(outStream);
                                        // Rewind so the reader starts at the beginning of the
                                        // exported data.
                                        outStream.Position = 0;
                                        using (StreamReader reader = new StreamReader(outStream))
                                        {
                                            strRtf = reader.ReadToEnd();
                                        }
                                    }
                                    doc.Clear();
                                }
                            }
                            finally
                            {
                                C1PrintDocument.UsePrinterForDefaultPageSettings = origPrinter;
                            }
                        }
                    }
                }
                finally
                {
                    AppDomain.Unload(domain);
                }

                // strRtf holds the complete RTF document of the one-image page.
                liResult.Add(strRtf);
            }
            //sonst_ko_Kostenstellenfindung (#:Kostenstellenfindung: erwarteter Wert:#)
            else if (this.Typ == BausteinKuerzelTyp.SonstKostenstelle)
            {
                liResult.Add(GetKostenstelleValue(baustein, arguments));
            }
            //sonst_lg_Logo (#:Logo: Auto, Mandant, Kanzlei:#) Auto = Mandant falls vorhanden sonst Kanzlei
            else if (this.Typ == BausteinKuerzelTyp.SonstLogo)
            {
                // A PgMandant address is switched to its linked VbMandant. A Gesellschafter uses
                // AbwVBMandantNr, others use PgMandantVbNummer. A number of 0 or less leaves ba
                // unchanged, so the type check below then returns an empty string.
                BausteinAdresse ba = baustein.BausteinAdresse;
                if (ba.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                {
                    int vbMandantNr = ba.PgMandantVbNummer;
                    if (ba.PgMandant.IsGesellschafter)
                    {
                        vbMandantNr = ba.PgMandant.AbwVBMandantNr;
                    }
                    if (vbMandantNr > 0)
                    {
                        ba = baustein.GetMandant((uint)vbMandantNr, true);
                    }
                }
                // Only a VbMandant provides the DatenPfad used for the client logo, so every other
                // address type yields an empty result.
                if (ba.Typ != BausteinAdresse.BausteinAdresseTyp.VbMandant)
                {
                    liResult.Add(string.Empty);
                    return liResult;
                }

                string strRtf = string.Empty;
                string strLogoPath = string.Empty;
                // Zahl3 is cast straight to LogoHerkunft. A number matching none of the cases
                // falls to the default branch and behaves like Auto.
                LogoHerkunft numLogoOption = arguments[ArgumentenNamen.Zahl3] != null ? (LogoHerkunft)arguments[ArgumentenNamen.Zahl3].Zahl : LogoHerkunft.Auto;

                //Mandantenlogo aus dem Datenpfad des Mandanten
                string strMandLogoPath = Path.Combine(ba.VbMandant.DatenPfad, "rew");
                // The client logo is DatenPfad\rew\bm_mandlogo.jpg. A missing file empties the
                // path, which the Auto case uses to fall back.
                strMandLogoPath = Path.Combine(strMandLogoPath, "bm_mandlogo.jpg");
                if (!File.Exists(strMandLogoPath)) strMandLogoPath = string.Empty;

                //Kanzleilogo aus dem Programmlaufwerk
                string strKanzLogoPath = Path.Combine(baustein.VallaliaLw, @Path.Combine(@"winhmd", @Path.Combine(@"vorlagen", @"grafik")));
                strKanzLogoPath = Path.Combine(strKanzLogoPath, "bm_kanzllogo.jpg");
                if (!File.Exists(strKanzLogoPath)) strKanzLogoPath = string.Empty;

                // Example: Auto with no client file but an office file picks the office logo.
                // Mandant with no client file gives an empty path and so an empty result, with no
                // fallback to the office logo.
                switch (numLogoOption)
                {
                    case LogoHerkunft.Mandant:
                        strLogoPath = strMandLogoPath;
                        break;
                    case LogoHerkunft.Kanzlei:
                        strLogoPath = strKanzLogoPath;
                        break;
                    case LogoHerkunft.Auto:
                    default:
                        strLogoPath = (string.IsNullOrEmpty(strMandLogoPath)) ? strKanzLogoPath : strMandLogoPath;
                        break;
                }

                if (!string.IsNullOrEmpty(strLogoPath))
                {
                    // A temporary text control created from the current one turns the image file
                    // into RTF and is disposed right after.
                    using (InternalTextControl ownTx = InternalTextControl.CreateTx(baustein.GetCurrentTextControl(), false))
                    {
                        ownTx.CreateRtfImage(strLogoPath, out strRtf);
                    }
                }

                //Korrektur von strRtf
                if (!string.IsNullOrEmpty(strRtf))
                {
                    // The RTF is cut down to the first picture group, from '{\pict\' to the first
                    // closing brace after it, and wrapped in a minimal RTF header, so only the
                    // picture is returned. If no picture group is found, the control's full RTF is
                    // returned unchanged.
                    StringComparison strC = StringComparison.OrdinalIgnoreCase;
                    int intChild = strRtf.IndexOf("{\\pict\\", strC);
                    if (intChild > -1)
                    {
                        strRtf = strRtf.Substring(intChild);
                        strRtf = strRtf.Substring(0, strRtf.IndexOf("}") + 1);
                        strRtf = @"{\rtf1\ansi\ansicpg1252\uc1\deff0" + strRtf + "}";
                    }
                }

                liResult.Add(strRtf);
            }
            //sonst_vn_Vernuepfung (#:Vernuepfung: bst1,bst2, !n, bst3, bst2, bst4   [: = Zeilenumbruch; - = einfacher Text]:#)
            else if (this.Typ == BausteinKuerzelTyp.SonstVerknuepfung)
            {
                liResult.Add(GetVerknuepfungValue(baustein, arguments));
            }
            //sonst_dgramm_Diagramm (#:Diagramm: projekt, xinmm, yinmm:#)
            else if (this.Typ == BausteinKuerzelTyp.SonstDiagramm)
            {
                liResult.Add(GetDiagrammValue(baustein, arguments));
            }
            //sonst_textbausteine_Textbausteine (#:Textbausteine: :#)
            else if (this.Typ == BausteinKuerzelTyp.SonstTextbausteine)
            {
                liResult.Add(GetTextbausteineValue(baustein, arguments));
            }
            else
            {
                // Unknown types put a visible message into the text instead of throwing.
                liResult.Add(string.Format("Unbekannter Steuernkürzel {0}!", Typ.Nummer));
            }

            return liResult;
        }

        /// <summary>
        /// Builds text from the cost centres, then the cost units, that are both selected on the
        /// Baustein and known for its address. Each value is added after desc.AppendText(", "), and
        /// the two blocks are joined the same way on result. For example, NummerBezeichnung with
        /// key 10 and name "Verwaltung" adds "10 Verwaltung".
        /// </summary>
        private string GetKostenstelleValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            string result = string.Empty;

            // Zahl5 is cast through int to KostenstellenWerte, and missing means 0. A value
            // matching no case adds nothing, so desc stays empty and no prefix is written.
            KostenstellenWerte were = (KostenstellenWerte)(int)(
                arguments[ArgumentenNamen.Zahl5] != null ? arguments[ArgumentenNamen.Zahl5].Zahl : 0);

            bool showDescription = arguments[ArgumentenNamen.Boolean2] != null ? arguments[ArgumentenNamen.Boolean2].Boolean : false;

            // Kostenstellen holds the selected numbers, and GetKostenstellen supplies number and
            // name pairs for the address. Only pairs found in both are listed, in the order of the
            // lookup.
            if (baustein.Kostenstellen.Count > 0)
            {
                var liKostArr = baustein.GetKostenstellen(baustein.BausteinAdresse);
                var desc = string.Empty;
                foreach (var kostArr in liKostArr)
                {
                    // Keys above int.MaxValue cannot be in the int-based selection. The ||
                    // short-circuits before the (int) cast, so such keys are skipped without being
                    // converted.
                    if (kostArr.Key > int.MaxValue || !baustein.Kostenstellen.Contains((int)kostArr.Key))
                        continue;

                    switch (were)
                    {
                        case KostenstellenWerte.Bezeichnung:
                            desc = desc.AppendText(", ") + kostArr.Value;
                            break;
                        case KostenstellenWerte.Nummer:
                            desc = desc.AppendText(", ") + kostArr.Key;
                            break;
                        case KostenstellenWerte.NummerBezeichnung:
                            desc = desc.AppendText(", ") + kostArr.Key + " " + kostArr.Value;
                            break;
                    }
                }

                // The label prefix is written only when Boolean2 asks for it and at least one
                // entry was found.
                string descPrefix = showDescription && !string.IsNullOrEmpty(desc) ? "Kostenstelle: " : string.Empty;
                result = result.AppendText(", ") + descPrefix + desc;
            }

            // Same procedure for the Kostentraeger selection, appended after the cost-centre text.
            if (baustein.Kostentraeger.Count > 0)
            {
                var liKostArr = baustein.GetKostentraeger(baustein.BausteinAdresse);
                var desc = string.Empty;
                foreach (var kostArr in liKostArr)
                {
                    if (kostArr.Key > int.MaxValue || !baustein.Kostentraeger.Contains((int)kostArr.Key))
                        continue;

                    switch (were)
                    {
                        case KostenstellenWerte.Bezeichnung:
                            desc = desc.AppendText(", ") + kostArr.Value;
                            break;
                        case KostenstellenWerte.Nummer:
                            desc = desc.AppendText(", ") + kostArr.Key;
                            break;
                        case KostenstellenWerte.NummerBezeichnung:
                            desc = desc.AppendText(", ") + kostArr.Key + " " + kostArr.Value;
                            break;
                    }
                }

                string descPrefix = showDescription && !string.IsNullOrEmpty(desc) ? "Kostenträger: " : string.Empty;
                result = result.AppendText(", ") + descPrefix + desc;
            }

            return result;
        }
        #endregion

        #region textbaustein
        /// <summary>
        /// Raises the BausteinFilter event so handlers can fill the filter, then returns the cached
        /// groups that pass it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<Stammdaten.Fachbereich, List<FBVorlagenGruppe>> LoadTextbausteine(Baustein baustein, TextbausteinSources source)
        {
            if (baustein == null)
                throw new ArgumentNullException("baustein");

            BausteinFilterTextbausteine filter = new BausteinFilterTextbausteine(Typ);
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(filter));

            return LoadTextbausteine(baustein, source, filter);
        }

        /// <summary>
        /// Fills the cache once from a FachbereichManager, then returns a new dictionary that holds
        /// the cached lists themselves, not copies. It includes each Fachbereich the filter allows;
        /// a null or disabled filter, or one without numbers, allows all.
        /// </summary>
        private Dictionary<Stammdaten.Fachbereich, List<FBVorlagenGruppe>> LoadTextbausteine(Baustein baustein, TextbausteinSources source, BausteinFilterTextbausteine filter)
        {
            if (this.fachbereichBausteinGruppen == null)
            {
                this.fachbereichBausteinGruppen = new Dictionary<Stammdaten.Fachbereich, List<FBVorlagenGruppe>>();

                using (FachbereichManager mgr = new FachbereichManager(baustein.GetManagerPool()))
                {
                    // Deleted Fachbereiche are removed before any templates are loaded for them,
                    // and an empty set leaves the cache empty but non-null.
                    FachbereichCollection fachbereiche = mgr.LoadFachbereiche(false, false);
                    fachbereiche.RemoveDeleted();
                    if (fachbereiche.Count > 0)
                    {
                        // && binds tighter than ||, so report templates load when source is All
                        // and UseTextbausteineBericht is set, or when the Bericht flag is present
                        // in source.
                        if (baustein.UseTextbausteineBericht && source == TextbausteinSources.All
                            || (source & TextbausteinSources.Bericht) == TextbausteinSources.Bericht)
                        {
                            mgr.LoadVorlagenBerBausteine(fachbereiche);
                            foreach (Fachbereich fach in fachbereiche)
                            {
                                if (fach.VorlagenBerBausteine.Count > 0)
                                {
                                    // A Fachbereich that has both report and correspondence
                                    // templates ends up with both lists merged into one entry.
                                    if (!this.fachbereichBausteinGruppen.ContainsKey(fach))
                                        this.fachbereichBausteinGruppen.Add(fach, new List<FBVorlagenGruppe>(fach.VorlagenBerBausteine));
                                    else
                                        this.fachbereichBausteinGruppen[fach].AddRange(fach.VorlagenBerBausteine);
                                }
                            }
                        }
                        // Mirror of the condition above with UseTextbausteineBericht negated, for
                        // correspondence templates. A Fachbereich gets a key only when it has
                        // templates of a kind that was loaded.
                        if (!baustein.UseTextbausteineBericht && source == TextbausteinSources.All
                            || (source & TextbausteinSources.Korrespondenz) == TextbausteinSources.Korrespondenz)
                        {
                            mgr.LoadVorlagenKorrBausteine(fachbereiche);
                            foreach (Fachbereich fach in fachbereiche)
                            {
                                if (fach.VorlagenKorrBausteine.Count > 0)
                                {
                                    if (!this.fachbereichBausteinGruppen.ContainsKey(fach))
                                        this.fachbereichBausteinGruppen.Add(fach, new List<FBVorlagenGruppe>(fach.VorlagenKorrBausteine));
                                    else
                                        this.fachbereichBausteinGruppen[fach].AddRange(fach.VorlagenKorrBausteine);
                                }
                            }
                        }
                    }
                }
            }

            Dictionary<Stammdaten.Fachbereich, List<FBVorlagenGruppe>> result = new Dictionary<Stammdaten.Fachbereich, List<FBVorlagenGruppe>>();
			foreach (Stammdaten.Fachbereich fb in this.fachbereichBausteinGruppen.Keys)
            {
                if (filter != null 
                    && filter.FilterEnabled 
                    && filter.FachbereichNrs.Count > 0 
                    && !filter.FachbereichNrs.Contains(fb.Nummer))
                    continue;

                result.Add(fb, this.fachbereichBausteinGruppen[fb]);
            }

            return result;
        }

        /// <summary>
        /// Returns null instead of throwing, both when Text5 is empty and when the converted
        /// pattern is not a valid regular expression. GetTextbausteine then finds no templates at
        /// all.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Regex GetTextbausteinRegex(Baustein baustein, ArgumentNameCollection arguments)
        {
            if (baustein == null)
                throw new ArgumentNullException("baustein");
            if (arguments == null)
                throw new ArgumentNullException("arguments");

            string searchPattern = arguments[ArgumentenNamen.Text5] != null ? arguments[ArgumentenNamen.Text5].Text : string.Empty;
            if (string.IsNullOrEmpty(searchPattern))
                return null;

            try
            {
                return new Regex(GetSelektionRegexPattern(searchPattern), RegexOptions.IgnoreCase);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A template passes only when its Selektion matches the pattern. For a PgMandant address,
        /// its legal form, BerichtsformSingular and size class settings must also fit the client.
        /// Without a PgMandant, only the pattern counts.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ValidTextbaustein(Baustein baustein, Regex regex, FBKorrBaustein textbaustein)
        {
            if (baustein == null)
                throw new ArgumentNullException("baustein");
            if (regex == null)
                throw new ArgumentNullException("regex");
            if (textbaustein == null)
                throw new ArgumentNullException("textbaustein");

            if (!regex.IsMatch(textbaustein.Baustein.Selektion))
                return false;

            if (baustein.BausteinAdresse.PgMandant != null)
            {
                // The legal forms and the adviser are loaded on demand because the checks below
                // read them from the client object.
                if (!baustein.BausteinAdresse.PgMandant.MandantRechtsformLoaded)
                {
                    baustein.GetManagerPool().GetManager<MandantManager>().LoadRechtsform(baustein.BausteinAdresse.PgMandant);
                }
                if (baustein.BausteinAdresse.PgMandant.BeraterId > 0 && baustein.BausteinAdresse.PgMandant.Berater == null)
                {
                    baustein.GetManagerPool().GetManager<MandantManager>().LoadBerater(baustein.BausteinAdresse.PgMandant, true);
                }

                bool? bforMandant;
                List<Rechtsformen> selRechtsformen;
                List<RechtsformGroessenklassen> selGroessenklassen;
                textbaustein.Baustein.GetBerichtRechtsform(out bforMandant, out selRechtsformen, out selGroessenklassen);
                // Compares the legal form in force on StichTagBilanz. A client without one, or a
                // template listing no legal forms, passes this check.
                MandantRechtsform rf = baustein.BausteinAdresse.PgMandant.FindRechtsform(baustein.StichTagBilanz);
                if (rf != null && selRechtsformen.Count > 0 && !selRechtsformen.Contains(rf.Rechtsform.RF))
                    return false;
                if (bforMandant.HasValue)
                {
                    // Default on the client defers to the adviser's BerichtsformSingular. If it is
                    // still Default (no adviser), the template's flag is not checked. Example:
                    // template flag true, client Default, adviser false gives False, and the
                    // template is rejected.
                    BooleanDefaultable singular = baustein.BausteinAdresse.PgMandant.BerichtsformSingular;
                    if (singular == BooleanDefaultable.Default && baustein.BausteinAdresse.PgMandant.Berater != null)
                        singular = baustein.BausteinAdresse.PgMandant.Berater.BerichtsformSingular ? BooleanDefaultable.True : BooleanDefaultable.False;
                    if (singular != BooleanDefaultable.Default)
                    {
                        if (bforMandant.Value && singular != BooleanDefaultable.True)
                            return false;
                        if (!bforMandant.Value && singular != BooleanDefaultable.False)
                            return false;
                    }
                }
                // The size class comes from the period containing StichTagBilanz. A missing
                // period, Keine on the period, or an empty template list skips the check.
                BausteinZeitraum zeitr = baustein.GetZeitraeume(baustein.BausteinAdresse).GetZeitraumByDate(baustein.StichTagBilanz);
                if (zeitr != null
                    && zeitr.PgZeitraum != null
                    && zeitr.PgZeitraum.Groessenklasse != RechtsformGroessenklassen.Keine
                    && selGroessenklassen.Count > 0)
                {
                    if (!selGroessenklassen.Contains(zeitr.PgZeitraum.Groessenklasse))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves a key such as "FbKorrId:42" to the template with Id 42 among the valid
        /// templates for the bausteintext arguments. A null filter is passed, so no Fachbereich
        /// restriction applies. A key that does not give a positive id returns null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DrariRia.FBKorrBaustein FindTextbaustein(Baustein baustein, Bausteintext bausteintext, string selectionKey)
        {
            if (baustein == null)
                throw new ArgumentNullException("baustein");

            if (string.IsNullOrEmpty(selectionKey))
                return null;

            long id = GetSelectionId(selectionKey);
            if (id > 0)
            {
                Dictionary<Fachbereich, List<FBKorrBaustein>> dict = GetTextbausteine(baustein, null, bausteintext.GetArguments(baustein.CurrentTextTyp()));
                if (dict.Count > 0)
                {
                    foreach (Fachbereich fb in dict.Keys)
                    {
                        foreach (FBKorrBaustein korr in dict[fb])
                        {
                            if (korr.Id == id)
                                return korr;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the valid templates per Fachbereich. Nested groups are flattened, and each
        /// template is kept only if ValidTextbaustein accepts it. A Baustein that is not an
        /// ITxParser, no cached groups or no usable pattern gives an empty dictionary. Fachbereiche
        /// without a match are left out.
        /// </summary>
        private Dictionary<Fachbereich, List<FBKorrBaustein>> GetTextbausteine(Baustein baustein, BausteinFilterTextbausteine filter, ArgumentNameCollection arguments)
        {
            Dictionary<Fachbereich, List<FBKorrBaustein>> result = new Dictionary<Fachbereich, List<FBKorrBaustein>>();

			if (!(baustein is ITxParser))
                return result;

            // Zahl6 is cast through int to the flags enum, and missing means 0. It only has an
            // effect when the cache is still empty.
            TextbausteinSources sources = (TextbausteinSources)(int)(
                arguments[ArgumentenNamen.Zahl6] != null ? arguments[ArgumentenNamen.Zahl6].Zahl : 0);
            Dictionary<Fachbereich, List<FBVorlagenGruppe>> fbGruppen = LoadTextbausteine(baustein, sources, filter);
            if (fbGruppen.Count == 0)
                return result;

            Regex regex = GetTextbausteinRegex(baustein, arguments);
            if (regex == null)
                return result;

            foreach (Fachbereich fb in fbGruppen.Keys)
            {
                foreach (FBVorlagenGruppe fbgruppe in Fachbereich.GetFlatVorlagenGruppen(fbGruppen[fb].ConvertAll(g => (IFBVorlagenGruppe)g)))
                {
                    IFBVorlagenGruppeBausteine tmp = (IFBVorlagenGruppeBausteine)fbgruppe;
                    foreach (FBKorrBaustein korr in tmp.VorlagenBausteine)
                    {
                        if (!ValidTextbaustein(baustein, regex, korr))
                            continue;

                        List<FBKorrBaustein> liKorr;
                        if (!result.TryGetValue(fb, out liKorr))
                        {
                            liKorr = new List<FBKorrBaustein>();
                            result.Add(fb, liKorr);
                        }
                        liKorr.Add(korr);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Without a preselected template, it raises the filter event, gathers candidates and lets
        /// the user pick one in FormTextbausteine. The chosen template's content is loaded into a
        /// temporary text control, the codes inside it are resolved there, and the result is
        /// returned as a string.
        /// </summary>
        private string GetTextbausteineValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            if (this.textbaustein == null)
            {
                //Textbausteine müssen eingeladen werden

                BausteinFilterTextbausteine filter = new BausteinFilterTextbausteine(Typ);
                baustein.OnBausteinFilter(new BausteinFilterEventArgs(filter));
                Dictionary<Fachbereich, List<FBKorrBaustein>> dict = GetTextbausteine(baustein, filter, arguments);
                // No candidates returns before the script-mode check, so neither case shows a
                // dialog.
                if (dict.Count == 0)
                    return string.Empty;

                #region Berichterstellung per Skript
                if (Vallalia.Security.AuthContext.Mode == AuthenticationMode.CustomScriptMode)
                {
                    return string.Empty;
                }
                #endregion

                // Cancelling leaves textbaustein null, so the method falls through to the empty
                // string at the end.
                using (FormTextbausteine frm = new FormTextbausteine(baustein, dict, baustein.StichTagBilanz, null))
                {
                    if (this.ShowDialog(baustein, frm) == DialogResult.OK)
                    {
                        this.textbaustein = frm.SelectedBaustein;
                    }
                }
            }

            //wenn eine Textbaustein ausgewählt wurde jetzt ersetzen ansonsten - Method brechen und keinen Text einsetzen
            if (this.textbaustein != null)
            {
                // A template without loaded Baustein content gets it loaded here before Inhalt is
                // read.
                if (this.textbaustein.Baustein == null)
                    baustein.GetManagerPool().GetManager<FBKorrBausteinManager>().LoadBaustein(this.textbaustein, true);

                string strTextbaustein;
                using (InternalTextControl ownTx = InternalTextControl.CreateTx(baustein.GetCurrentTextControl(), false))
                {
                    //Undo Einträge löschen
                    ownTx.AllowUndo = false;
                    // The template is loaded into the temporary control. The ITxParser cast then
                    // resolves the codes it contains through the same Baustein, and the control is
                    // saved back to a string.
                    ownTx.LoadFromString(this.textbaustein.Baustein.Inhalt, true);

                    //Bausteine im Textbaustein ersetzen
                    ((ITxParser)baustein).ParseTxTextControl(ownTx, false);
                    ownTx.SaveToString(out strTextbaustein, true);
                }
                // The key of the used template is recorded on the Baustein, and the stored choice
                // is cleared, so the next occurrence of the code needs a new selection.
                baustein.ValueSelektionKey = CreateSelectionKey(this.textbaustein);
                this.textbaustein = null;
                return strTextbaustein;
            }

            return string.Empty;
        }

        /// <summary>
        /// Turns a wildcard pattern into an anchored regex: * and % become .*, ? and _ match one
        /// character, and [! becomes [^ for a negated class. Brackets and * stay unescaped so they
        /// keep these meanings. Example: "A_1*" becomes "^A.1.*$", and "B.?" becomes "^B\..$".
        /// </summary>
        private static string GetSelektionRegexPattern(string searchPattern)
        {
            if (string.IsNullOrEmpty(searchPattern))
                throw new ArgumentException("Leeren Pattern übergeben.");

            // The backslash is escaped first, so the backslashes added for the later characters
            // are not doubled again.
            string[] rep = new string[] { @"\", "$", "^", "{", "}", "(", ")", "|", "+", "." };
            foreach (string r in rep)
                searchPattern = searchPattern.Replace(r, @"\" + r);

            searchPattern = searchPattern.Replace("*", ".*");
            searchPattern = searchPattern.Replace("%", ".*");
            searchPattern = searchPattern.Replace("?", ".");
            searchPattern = searchPattern.Replace("_", ".");
            // Finds "[!" and swaps the "!" for "^". The length stays the same, so the loop index
            // stays valid.
            for (int i = 0; i < searchPattern.Length; ++i)
            {
                if (searchPattern[i] == '[' && searchPattern.Length > i + 1 && searchPattern[i + 1] == '!')
                {
                    searchPattern = searchPattern.Remove(i + 1, 1);
                    searchPattern = searchPattern.Insert(i + 1, "^");
                }
            }

            return "^" + searchPattern + "$";
        }
        #endregion

        #region Verknüpfung
        /// <summary>
        /// Returns the codes found in a Verknuepfung definition after its escapes are decoded.
        /// Invalid text or another code type gives an empty list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<Bausteintext> GetVerknuepfungBausteine(Baustein baustein, Bausteintext bausteintext)
        {
            if (!bausteintext.IsValid 
                || bausteintext.Objekt.Typ != BausteinKuerzelTyp.SonstVerknuepfung)
                return new List<Bausteintext>();

            ArgumentNameCollection args = bausteintext.GetArguments(baustein.CurrentTextTyp());
            string text = args[ArgumentenNamen.Text1] != null ? args[ArgumentenNamen.Text1].Text : string.Empty;
            text = VernuepfungConvertFromDefinition(text);

            return Baustein.GetBausteine(text, baustein.Kuerzel, TextTyp.Normal);
        }

        private string GetVerknuepfungValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            return VerknuepfungParseBausteine(baustein, arguments[ArgumentenNamen.Text1] != null ? arguments[ArgumentenNamen.Text1].Text : string.Empty);
        }

        /// <summary>
        /// Decodes the definition, splits it into lines and resolves the codes line by line. Lines
        /// with codes are tidied and dropped if nothing is left, while lines without codes are kept
        /// as they are. Kept lines are joined with the current line break.
        /// </summary>
        internal static string VerknuepfungParseBausteine(Baustein baustein, string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            string strResult = string.Empty;
            string strLinebreak = baustein.CurrentZeilenumbruch();

            using (StringReader reader = new StringReader(VernuepfungConvertFromDefinition(text)))
            {
                List<string> liZeilen = new List<string>();
                string strZeile;
                while ((strZeile = reader.ReadLine()) != null) liZeilen.Add(strZeile);

                // ReadLine yields no final empty line, so a definition ending in !n gets an extra
                // empty line. Example: "a!n" gives lines "a" and "", so the result is "a" followed
                // by one line break.
                if (text.EndsWith("!n"))
                    liZeilen.Add(string.Empty);

                int count = liZeilen.Count;
                for (int i = 0; i < count; ++i)
                {
                    string strLine = liZeilen[i];
                    List<Bausteintext> liBausteintext = Baustein.GetBausteine(strLine, baustein.Kuerzel, TextTyp.Normal);
                    if (liBausteintext.Count > 0)
                    {
                        foreach (Bausteintext bt in liBausteintext)
                        {
                            // Each code is replaced by its value. Empty values leave stray
                            // separators behind, which the following steps collapse.
                            string strPureReplace = baustein.ParseBausteine(bt.CompleteText, bt.TextTyp);
                            strLine = strLine.Replace(bt.CompleteText, strPureReplace);
                        }
                        // Each loop repeats Replace until the string stops changing; string.Equals
                        // reads the old value before the assignment runs. Example: "X, , Y,"
                        // becomes "X, Y".
                        strLine = strLine.Trim(new char[] { ' ', ',' });
                        while (!string.Equals(strLine, strLine = strLine.Replace("  ", " ")))
                        {
                        }
                        while (!string.Equals(strLine, strLine = strLine.Replace(",,", ",")))
                        {
                        }
                        while (!string.Equals(strLine, strLine = strLine.Replace(", , ", ", ")))
                        {
                        }

                        strLine = strLine.Trim(new char[] { ' ', ',' });
                        if (!string.IsNullOrEmpty(strLine))
                            strResult += strLine + strLinebreak;
                    }
                    else
                        strResult += strLine + strLinebreak;
                }
            }

            // Removes the single line break added after the last kept line.
            if (!string.IsNullOrEmpty(strResult))
                strResult = strResult.Remove(strResult.Length - strLinebreak.Length);

            return strResult;
        }

        /// <summary>
        /// Escapes text for storage in a definition. Existing !', !r and !n are removed first so
        /// they cannot be read back as escapes. Then quotes, CR and LF become !', !r and !n, so a
        /// quote followed by CRLF becomes "!'!r!n".
        /// </summary>
        internal static string VernuepfungConvertToDefinition(string text)
        {
            text = text ?? string.Empty;
            text = text.Replace("!'", string.Empty);
            text = text.Replace("!r", string.Empty);
            text = text.Replace("!n", string.Empty);

            text = text.Replace("\"", "!'");
            text = text.Replace("\r", "!r");
            text = text.Replace("\n", "!n");

            return text;
        }

        /// <summary>
        /// Reverses that escaping. A stored !r!n yields CRLF, which StringReader treats as one line
        /// break.
        /// </summary>
        internal static string VernuepfungConvertFromDefinition(string definition)
        {
            definition = definition ?? string.Empty;
            definition = definition.Replace("!'", "\"");
            definition = definition.Replace("!r", "\r");
            definition = definition.Replace("!n", "\n");

            return definition;
        }
        #endregion

        #region Diagramm
        /// <summary>
        /// Renders the Text4 chart as an RTF picture. Each value's UserData is an Excel formula
        /// whose codes are resolved first, then evaluated in a scratch SpreadsheetGear workbook.
        /// The chart is drawn at the requested size and exported as in the tacho branch. Any
        /// failure is rethrown as ArgumentException naming series, group and formula.
        /// </summary>
        private string GetDiagrammValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            string result = string.Empty;

            string strDiag = arguments[ArgumentenNamen.Text4] != null ? arguments[ArgumentenNamen.Text4].Text : string.Empty;
            decimal width = Math.Abs(arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : 0);
            decimal height = Math.Abs(arguments[ArgumentenNamen.Zahl2] != null ? arguments[ArgumentenNamen.Zahl2].Zahl : 0);
            // A missing or zero size falls back to 50 for each side, converted as cm below.
            width = width > 0 ? width : 50;
            height = height > 0 ? height : 50;

            Diagramm2 diag = ConvertToDiagramm(strDiag);
            if (diag == null)
                return string.Empty;

            float dpiX = 0;
            using (System.Drawing.Graphics graphics1 = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                dpiX = graphics1.DpiX;
            }
            // Convert.ToInt32 rounds to the nearest pixel, whereas the tacho branch truncates with
            // a cast.
            int imgW = Convert.ToInt32(C1.C1Preview.Utils.ConvertUnits((double)width, UnitTypeEnum.Cm, UnitTypeEnum.Pixel, 0, dpiX));
            int imgH = Convert.ToInt32(C1.C1Preview.Utils.ConvertUnits((double)height, UnitTypeEnum.Cm, UnitTypeEnum.Pixel, 0, dpiX));

            //Cache mustr wg erstellung der Exel-Instanz und zurück true
            bool cacheBackup = baustein.InThread;
            // InThread is set to true for the whole evaluation, and finally restores the earlier
            // value.
            baustein.InThread = true;

            //Formatierung der Gleitkommaanzeige wg Excel-Funktionen, sonst kommt Dreck raus
            string prevDeci = Baustein.FormatDecimal;
            // FormatDecimal is static and shared by every Baustein, so the "0.00" format stays in
            // effect until finally restores it.
            Baustein.FormatDecimal = "0.00";

            // With manual calculation and no background calculation, a formula is computed only at
            // the explicit Calculate call below.
            IWorkbook book = SpreadsheetGear.Factory.GetWorkbook(CultureInfo.CurrentCulture);
            book.WorkbookSet.BackgroundCalculation = false;
            book.WorkbookSet.Calculation = Calculation.Manual;
            string serieDesc = string.Empty;
            string excelField = string.Empty;
            string parsedExcelField = string.Empty;
            string groupDesc = string.Empty;
            try
            {
                //Dreck raus, Fehlerpositionen raussuchen
                foreach (ChartSerie serie in diag.Series)
                {
                    // Loops backwards so RemoveAt does not shift indexes still to be visited.
                    // Values whose group number no longer exists in the chart are removed.
                    for (int valueIndex = serie.Values.Count - 1; valueIndex >= 0; --valueIndex)
                    {
                        if (diag.FindGroupOverNumber(serie.Values[valueIndex].ChartGroup.Nummer) == null)
                            serie.Values.RemoveAt(valueIndex);
                    }
                }

                #region Bausteine in den Gruppen und Reihen ersetzen
                foreach (ChartGroup group in diag.ChartGroups)
                {
                    groupDesc = group.Bezeichnung;
                    // Only descriptions containing "#" are parsed for codes.
                    if (!string.IsNullOrEmpty(group.Bezeichnung) && group.Bezeichnung.Contains("#"))
                        group.Bezeichnung = baustein.ParseBausteine(group.Bezeichnung, TextTyp.Normal);
                }

                foreach (ChartSerie serie in diag.Series)
                {
                    serieDesc = serie.Bezeichnung;

                    groupDesc = string.Empty;
                    excelField = string.Empty;
                    parsedExcelField = string.Empty;
                    if (!string.IsNullOrEmpty(serie.Bezeichnung) && serie.Bezeichnung.Contains("#"))
                        serie.Bezeichnung = baustein.ParseBausteine(serie.Bezeichnung, TextTyp.Normal);

                    foreach (ChartSerieValue value in serie.Values)
                    {
                        groupDesc = value.ChartGroup.Bezeichnung;
                        // Each value is reset to 0 first. An empty formula, an error result or an
                        // unparsable result therefore leaves 0.
                        value.Value = 0;
                        excelField = value.UserData;
                        if (!string.IsNullOrEmpty(excelField))
                        {
                            parsedExcelField = baustein.ParseBausteine(excelField, TextTyp.Normal);
                            // Cell A1 of the first sheet holds one formula at a time. For example,
                            // UserData that resolves to "100/4" is evaluated as "=100/4", which
                            // gives 25.
                            book.Worksheets[0].Cells[0, 0].Formula = "=" + parsedExcelField;
                            book.WorkbookSet.Calculate();
                            object objValue = book.Worksheets[0].Cells[0, 0].Value;
                            if (objValue != null && !(objValue is ValueError))
                            {
                                // Numeric results come back as double. Other results, such as
                                // text, are tried with decimal.TryParse in the current culture.
                                if (objValue is double)
                                    value.Value = Convert.ToDecimal(objValue);
                                else
                                {
                                    decimal dec;
                                    if (decimal.TryParse(objValue.ToString(), out dec))
                                        value.Value = dec;
                                }
                            }
                        }
                    }
                }
                #endregion

                // The chart control is sized in pixels before CreateChart draws the diagram, and
                // its image is exported the same way as the tacho image.
                using (ChartControl2 chart = new ChartControl2())
                {
                    using (System.Drawing.Graphics grafics = chart.CreateGraphics())
                    {
                        chart.Size = new Size(imgW, imgH);
                        chart.CreateChart(diag, false);
                        bool origPrinter = C1PrintDocument.UsePrinterForDefaultPageSettings;
                        C1PrintDocument.UsePrinterForDefaultPageSettings = false;
                        try
                        {
                            using (C1PrintDocument doc = new C1PrintDocument())
                            {
                                doc.TagOpenParen = "#:";
                                doc.TagCloseParen = ":#";

                                RenderImage ri = new RenderImage(chart.GetImage());
                                doc.Body.Children.Add(ri);
                                doc.Generate();

                                RtfExporter rtfExporter = (RtfExporter)ExportProviders.RtfExportProvider.NewExporter();
                                rtfExporter.ShowOptions = false;
                                rtfExporter.Document = doc;

                                using (MemoryStream outStream = new MemoryStream())
                                {
                                    rtfExporter.Export(outStream);
                                    outStream.Position = 0;
                                    using (StreamReader reader = new StreamReader(outStream))
                                    {
                                        result = reader.ReadToEnd();
                                    }
                                }
                                doc.Clear();
                            }
                        }
                        finally
                        {
                            C1PrintDocument.UsePrinterForDefaultPageSettings = origPrinter;
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // serieDesc, groupDesc and both formula texts are updated as the loops run, so the
                // message names the item being processed. Errors during rendering report the last
                // values seen.
                throw new ArgumentException(ex.Message + ": In Reihe '" + serieDesc + "' der Gruppe '" + groupDesc + "' ('" + excelField + "' -> '" + parsedExcelField + "')");
            }
            finally
            {
                baustein.InThread = cacheBackup;
                Baustein.FormatDecimal = prevDeci;

                // The workbook is closed whether evaluation succeeded or not.
                if (book != null)
                    book.Close();
            }
        }

        /// <summary>
        /// A non-empty argument is Base64 of compressed text, which is decoded and decompressed
        /// into the chart string. An empty or null argument is handed to TransformStringToD2
        /// unchanged.
        /// </summary>
        internal static Diagramm2 ConvertToDiagramm(string base64)
        {
            if (!string.IsNullOrEmpty(base64))
            {
                using (MemoryStream zipStrm = new MemoryStream(Convert.FromBase64String(base64)))
                {
                    using (C1ZStreamReader rdr = new C1ZStreamReader(zipStrm))
                    {
                        using (StreamReader reader = new StreamReader(rdr))
                        {
                            base64 = reader.ReadToEnd();
                        }
                    }
                }
            }
            return Diagramm2.TransformStringToD2(base64);
        }

        /// <summary>
        /// Inverse of ConvertToDiagramm: the chart's string form is compressed with C1ZStreamWriter
        /// and encoded as Base64.
        /// </summary>
        internal static string ConvertFromDiagramm(Diagramm2 diagramm)
        {
            if (diagramm == null)
                throw new ArgumentNullException("diagramm");

            string content = diagramm.SaveToString();
            using (MemoryStream zipStrm = new MemoryStream())
            {
                using (C1ZStreamWriter wrtr = new C1ZStreamWriter(zipStrm))
                {
                    using (StreamWriter writer = new StreamWriter(wrtr))
                    {
                        writer.Write(content);
                        // Flush moves the buffered text into the compression stream before zipStrm
                        // is read.
                        writer.Flush();
                        return Convert.ToBase64String(zipStrm.ToArray());
                    }
                }
            }
        }
        #endregion

        #region ClearOnDispose
        /// <summary>
        /// Drops the cached template groups, so the next LoadTextbausteine call reloads them with
        /// the source it is given.
        /// </summary>
        protected internal override void ClearOnDispose()
        {
            base.ClearOnDispose();

            this.fachbereichBausteinGruppen = null;
        }
        #endregion

        #region selection
        /// <summary>
        /// For Textbausteine, returns true whenever candidates exist. oneSelectableObject gets a
        /// key only when there is exactly one Fachbereich holding exactly one template, otherwise
        /// null. No candidates, or any other type, goes to the base class.
        /// </summary>
        public override bool IsSelectable(Baustein baustein, Bausteintext bausteintext, out string oneSelectableObject)
        {
            if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.SonstTextbausteine)
            {
                BausteinFilterTextbausteine filter = new BausteinFilterTextbausteine(Typ);
                baustein.OnBausteinFilter(new BausteinFilterEventArgs(filter));
                Dictionary<Fachbereich, List<FBKorrBaustein>> dict = GetTextbausteine(baustein, filter, bausteintext.GetArguments(baustein.CurrentTextTyp()));
                if (dict.Count > 0)
                {
                    Fachbereich fachb = null;
                    foreach (Fachbereich thisFachb in dict.Keys)
                    {
                        if (fachb == null)
                            fachb = thisFachb;
                        else
                        {
                            oneSelectableObject = null;
                            return true;
                        }
                    }
                    // Example: a single Fachbereich whose only template has Id 7 gives
                    // "FbKorrId:7". A second Fachbereich ends the loop above early with null.
                    if (dict[fachb].Count == 1)
                    {
                        oneSelectableObject = CreateSelectionKey(dict[fachb][0]);
                        return true;
                    }

                    oneSelectableObject = null;
                    return true;
                }
            }

            return base.IsSelectable(baustein, bausteintext, out oneSelectableObject);
        }

        /// <summary>
        /// Always false for a pair of Textbausteine codes; every other pair is decided by the base
        /// class.
        /// </summary>
        public override bool SameSelection(Baustein baustein, Bausteintext btCheck1, Bausteintext btCheck2)
        {
            if (btCheck1.Objekt.Typ == BausteinKuerzelTyp.SonstTextbausteine
                && btCheck1.Objekt.Typ == btCheck2.Objekt.Typ)
                return false;

            return base.SameSelection(baustein, btCheck1, btCheck2);
        }

        /// <summary>
        /// In script mode no dialog is shown, and false is returned for every type. For
        /// Textbausteine, the current key preselects a template in the dialog. On OK the choice is
        /// stored in textbaustein and its key returned in selected. Cancel or no candidates fall
        /// through to the base class.
        /// </summary>
        public override bool SelectionDialog(Baustein baustein, Bausteintext bausteintext, ref string selected)
        {
            #region Berichterstellung per Skript
            if (Vallalia.Security.AuthContext.Mode == AuthenticationMode.CustomScriptMode)
            {
                return false;
            }
            #endregion
            
            
            if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.SonstTextbausteine)
            {
                BausteinFilterTextbausteine filter = new BausteinFilterTextbausteine(Typ);
                baustein.OnBausteinFilter(new BausteinFilterEventArgs(filter));
                Dictionary<Fachbereich, List<FBKorrBaustein>> dict = GetTextbausteine(baustein, filter, bausteintext.GetArguments(baustein.CurrentTextTyp()));
                if (dict.Count > 0)
                {
                    FBKorrBaustein curValue = FindTextbaustein(baustein, bausteintext, selected);
                    using (FormTextbausteine frm = new FormTextbausteine(baustein, dict, baustein.StichTagBilanz, curValue))
                    {
                        if (this.ShowDialog(baustein, frm) == DialogResult.OK)
                        {
                            this.textbaustein = frm.SelectedBaustein;
                            selected = CreateSelectionKey(this.textbaustein);
                            return true;
                        }
                    }
                }
            }

            return base.SelectionDialog(baustein, bausteintext, ref selected);
        }

        /// <summary>
        /// Restores a stored key into textbaustein without a dialog. Returns false when the key no
        /// longer matches a valid template.
        /// </summary>
        public override bool PreSelection(Baustein baustein, Bausteintext bausteintext, string selected)
        {
            if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.SonstTextbausteine)
            {
                this.textbaustein = FindTextbaustein(baustein, bausteintext, selected);

                return this.textbaustein != null;
            }

            return base.PreSelection(baustein, bausteintext, selected);
        }
        #endregion

        #region auxiliary
        /// <summary>
        /// The key is "FbKorrId:" followed by the template Id; GetSelectionId reads it back.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CreateSelectionKey(FBKorrBaustein fbkorr)
        {
            if ((object)fbkorr == null)
                throw new ArgumentNullException("fbkorr");
            return "FbKorrId:" + fbkorr.Id;
        }
        /// <summary>
        /// The prefix is compared case-insensitively. A missing or non-numeric rest leaves id at 0,
        /// which FindTextbaustein treats as not found.
        /// </summary>
        private long GetSelectionId(string selectionKey)
        {
            if (!string.IsNullOrEmpty(selectionKey)
                    && selectionKey.StartsWith("FbKorrId:", StringComparison.OrdinalIgnoreCase))
            {
                long id;
                long.TryParse(selectionKey.Substring("FbKorrId:".Length), out id);
                return id;
            }
            return 0;
        }
        #endregion
	}
}
