/*
 * Holds one form page: its id, the image file drawn behind it, its fields, the ids of the forms
 * before and after it, and the values and F1Book it shares with the other forms of its container.
 * Fields are loaded from FormularManager the first time Felder is read, so rendering or SetSpalte
 * triggers that load and needs Art and the id to be right by then. The page is output in one of
 * two ways. RenderToPrintDocument places the image and each printable field value directly into a
 * C1PrintDocument. RenderFormular builds a RenderGraphics holding the scaled image and one
 * RenderText per field.
 */
using System;
using System.Drawing;

using C1.C1Preview;


namespace Vallalia.Steuern.Formular
{
    /// <summary>
    /// Stellt ein nicht änderungsfähiges VTS-Formular dar
    /// </summary>
    public class Formular
    {
        /// <summary>
        /// Readonly and set only by the constructor; Formulare uses it as the key of the form in
        /// its sorted list, so it must stay unique within one container.
        /// </summary>
        readonly int    id;
        string          name, datei;
        FormularFelder  felder;
        /// <summary>
        /// Hold the ids of the neighbouring forms in a chain. The constructor starts both at -1,
        /// and HasPrev/HasNext treat any value of 0 or below as no neighbour.
        /// </summary>
        short           prev, next;
        F1Book          f1book;
        FeldWerte       werte;
        SteuerArtEnum   art;
        int             kennung;
        /// <summary>
        /// Only stored and returned here; no rendering code in this class reads it.
        /// </summary>
        int             offset;

        /// <summary>
        /// Formulare.GetFormulareByKennung collects all forms whose value equals a given number.
        /// </summary>
        public int Kennung
        {
            get{ return kennung; }
            set{ kennung = value; }
        }

        /// <summary>
        /// Selects the folder the image is loaded from and the fields FormularManager returns.
        /// Changing it after Felder is loaded does not reload the fields.
        /// </summary>
        public SteuerArtEnum Art
        {
            get{ return art; }
            set{ art = value; }
        }

        /// <summary>
        /// The Formulare.Werte setter assigns the same FeldWerte instance to every form of the
        /// container, so changes made through one form are seen by all.
        /// </summary>
        public FeldWerte Werte
        {
            get{ return this.werte; }
            set{ this.werte = value; }
        }

        /// <summary>
        /// Offset der Anzeige
        /// </summary>
        public int Offset
        {
            get{ return offset; }
            set{ offset = value; }
        } // Offset

        /// <summary>
        /// Zugriff auf das Template
        /// </summary>
        public F1Book F1book
        {
            get{ return this.f1book; }
            set{ this.f1book = value; }
        }

        public int ID  { get{ return this.id; } }

        public string Name
        {
            get{ return this.name; }
            set{ this.name = value; }
        }

        public string Datei
        {
            get{ return this.datei; }
            set{ this.datei = value; }
        }

        /// <summary>
        /// Lazy load: the first read calls FormularManager with the current Art and id. Setting
        /// null forces a reload on the next read, while Formulare.Item sets it through its offset
        /// overload instead.
        /// </summary>
        public FormularFelder Felder
        {
            get
            {
                if(this.felder == null)
                    this.felder = FormularManager.GetFormularFelder(art, this.id, this);

                return this.felder;
            } // get
            set{ this.felder = value; }
        } // Felder

        public short Next
        {
            get{ return this.next; }
            set{ this.next = value; }
        }

        public short Prev
        {
            get{ return this.prev; }
            set{ this.prev = value; }
        }

        /// <summary>
        /// Zeigt an, ob bei diesem Formular ein Vorgänger gesetzt ist
        /// </summary>
        public bool HasPrev
        {
            // A value of 0 also counts as no predecessor, not only the initial -1.
            get{ return (this.prev > 0); }
        } // HasPrev

        /// <summary>
        /// Zeigt an, ob bei diesem Formular ein Nachfolger gesetzt ist
        /// </summary>
        public bool HasNext
        {
            get{ return (this.next > 0); }
        } // HasNext

        /// <summary>
        /// Lets Formulare.Item test for fields without loading them, which reading Felder would do.
        /// </summary>
        public bool IsFelderLoaded
        {
            get{ return (this.felder != null); }
        } // IsFelderLoaded

        public bool IsWerteLoaded
        {
            get{ return (this.werte != null); }
        } // IsWerteLoaded

        /// <summary>
        /// Each read builds a new document: StartDoc, render, EndDoc and Generate. Every access
        /// therefore repeats the image load and the rendering.
        /// </summary>
        public C1.C1Preview.C1PrintDocument PrintDocument
        {
            get
            {
                C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
                doc.StartDoc();
                this.RenderToPrintDocument(doc);
                doc.EndDoc();
                doc.Generate();
                return doc;
            }
        } // PrintDocument


        /// <summary>
        /// Constructor
        /// </summary>
        public Formular(int id)
        {
            // -1 marks a missing neighbour; Formulare.GetFirstFormular treats Prev < 0 as the
            // start of a chain.
            this.id = id;
            this.prev = -1;
            this.next = -1;
        } // Constructor



        /// <summary>
        /// Needs the template image file and the fields to be available; a null document throws
        /// ArgumentException before anything is changed.
        /// </summary>
        public void RenderToPrintDocument(C1PrintDocument printDoc)
        {
            if(printDoc == null)
                throw new ArgumentException("RenderToPrintDocument:printDoc darf nicht NULL sein", "printDoc");

            // All units are World, which is the unit the field rectangles are given in, and the
            // margins are zero. This way a field's X/Y is measured from the page corner.
            printDoc.DefaultUnit = UnitTypeEnum.World;
            PageLayout PageLayout = new PageLayout();

            PageLayout.PageSettings = new C1PageSettings();
            PageLayout.PageSettings.BottomMargin = new Unit(0, UnitTypeEnum.World);
            PageLayout.PageSettings.TopMargin = new Unit(0, UnitTypeEnum.World);
            PageLayout.PageSettings.LeftMargin = new Unit(0, UnitTypeEnum.World);
            PageLayout.PageSettings.RightMargin = new Unit(0, UnitTypeEnum.World);
            PageLayout.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
            PageLayout.PageSettings.Landscape = false;

            printDoc.PageLayouts.Default = PageLayout;
            
            // The image is read from the Art's form folder plus Datei and placed at the origin
            // with a fixed size of 11878 by 16798 World units.
            RenderImage img = new RenderImage(this.Datei);
            img.Image = Image.FromFile(SteuerArt.GetFormularPfad(art) + this.datei);                        
            img.Style.Padding.All = new Unit(0, UnitTypeEnum.World);
            
            printDoc.RenderDirect(new Unit(0, UnitTypeEnum.World), new Unit(0, UnitTypeEnum.World), img, new Unit(11878, UnitTypeEnum.World), new Unit(16798, UnitTypeEnum.World));

            // Page size less the right and bottom margins, which are zero here. A field whose
            // top-left corner is not inside this area is skipped.
            double pageW = PageLayout.PageSettings.Width.ConvertUnit(UnitTypeEnum.World) - PageLayout.PageSettings.RightMargin.ConvertUnit(UnitTypeEnum.World);
            double pageH = PageLayout.PageSettings.Height.ConvertUnit(UnitTypeEnum.World) - PageLayout.PageSettings.BottomMargin.ConvertUnit(UnitTypeEnum.World);

            // These settings change the document's own style, which every field reuses. Each
            // switch branch therefore sets the alignment again before rendering.
            printDoc.Style.Font = new Font("Arial", 9);
		    printDoc.Style.TextColor = Color.FromArgb(0, 0, 255);
            printDoc.Style.Padding.All = new Unit(0, UnitTypeEnum.Millimeter);
            
            foreach(FormularFeld feld in this.Felder)
            {
                // Fields of the three Kein_Druck types are never printed, and fields with an empty
                // display value are skipped.
                if(feld.InputTyp != FormularInputTypEnum.Kein_Druck_Datum && feld.InputTyp != FormularInputTypEnum.Kein_Druck_Text && feld.InputTyp != FormularInputTypEnum.Kein_Druck_Zahl)
                {
                    string wert = feld.WertForDisplay;
                    if(wert.Length > 0)
                    {
                        Rectangle rect = feld.Rectangle(null);               
                        Unit x = new Unit(rect.X, UnitTypeEnum.World);
                        Unit y = new Unit(rect.Y, UnitTypeEnum.World);
                        
                        if(pageW > rect.X && pageH > rect.Y)
                        {
                            switch(feld.InputTyp)
                            {
                                case FormularInputTypEnum.Zahl_Mit_Nk:
                                {
                                    printDoc.Style.TextAlignHorz = AlignHorzEnum.Right;

                                    // With Zusatzposition > 0 the box is split: the left part
                                    // holds the integer part, the right Zusatzposition units hold
                                    // the decimal part. Example: X=1000, Width=1500,
                                    // Zusatzposition=300 and a comma culture with value "1234,56"
                                    // print "1234" at 1000 with width 1200 and "56" at 2200 with
                                    // width 300.
                                    if(feld.Zusatzposition > 0)
                                    {
                                        rect.Width = rect.Width - feld.Zusatzposition;
                                        // Split at the current culture's decimal separator. If the
                                        // value has none, only wertCent[0] exists and nothing goes
                                        // into the decimal area.
                                        string[] wertCent = wert.Split(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray());
                                        printDoc.RenderDirectText(x, y, wertCent[0], new Unit(rect.Width,
                                            UnitTypeEnum.World),
                                            new Unit(rect.Height, UnitTypeEnum.World),
                                            printDoc.Style);

                                        if(wertCent.Length > 1)
                                        {
                                            // Width was already reduced, so X + Width is where the
                                            // decimal area begins.
                                            rect.X = rect.X + rect.Width;
                                            rect.Width = feld.Zusatzposition;
                                            printDoc.RenderDirectText(new Unit(rect.X, UnitTypeEnum.World), y, wertCent[1],
                                                new Unit(rect.Width, UnitTypeEnum.World),
                                                new Unit(rect.Height, UnitTypeEnum.World),
                                                printDoc.Style);
                                        } // if
                                    } // if
                                    else
                                    {
                                        printDoc.RenderDirectText(x, y, wert, new Unit(rect.Width,
                                            UnitTypeEnum.World),
                                            new Unit(rect.Height, UnitTypeEnum.World),
                                            printDoc.Style);
                                    } // else
                                    break;    
                                } // case
                              // These numeric types are printed right-aligned into the whole box,
                              // without the split.
                              case FormularInputTypEnum.Zahl_Ohne_Nk:
                              case FormularInputTypEnum.SPECIAL_Zahl_Ohne_Nk:
                              case FormularInputTypEnum.SPECIAL_Zahl_Mit_Nk:
                              {
                                    printDoc.Style.TextAlignHorz = AlignHorzEnum.Right;
                                    printDoc.RenderDirectText(x, y, wert, new Unit(rect.Width,
                                        UnitTypeEnum.World),
                                        new Unit(rect.Height, UnitTypeEnum.World),
                                        printDoc.Style);
                                    break;
                              } // case
                              // Any other input type is printed left-aligned.
                              default:
                              {
                                    printDoc.Style.TextAlignHorz = AlignHorzEnum.Left;
                                    printDoc.RenderDirectText(x, y, wert, new Unit(rect.Width,
                                        UnitTypeEnum.World),
                                        new Unit(rect.Height, UnitTypeEnum.World),
                                        printDoc.Style);
                                    break;
                              } // default
                            } // switch
                           
                        } // if                    
                    } // if
                } // if
            } // foreach
        } // RenderToPrintDocument

        /// <summary>
        /// Draws into optGraph, or into a new RenderGraphics if it is null, and returns it. Values
        /// come from GetWertForDisplay(gesellschafterOffset). An exception there is traced and
        /// leaves the value empty, so that field is skipped instead of stopping the whole form.
        /// </summary>
        public RenderObject RenderFormular(Rectangle bounds, RenderGraphics optGraph, bool moveX, int gesellschafterOffset)
        {
            RenderGraphics renderGraph = optGraph ?? new RenderGraphics();
            
            //one page size               
            renderGraph.Height = "page.height";
            renderGraph.Width = "page.Width";

            // The image is scaled into bounds and disposed after drawing; the texts are child
            // objects and are placed in World units independent of bounds.
            using(Image img = Image.FromFile(SteuerArt.GetFormularPfad(art) + this.datei))
            {
                renderGraph.Graphics.DrawImage(img, bounds);

                foreach(FormularFeld feld in this.Felder)
                {
                    if(feld.InputTyp != FormularInputTypEnum.Kein_Druck_Datum && feld.InputTyp != FormularInputTypEnum.Kein_Druck_Text && feld.InputTyp != FormularInputTypEnum.Kein_Druck_Zahl)
                    {
                        string wert = string.Empty;
                        try
                        {
                            wert = feld.GetWertForDisplay(gesellschafterOffset);
                        } // try
                        catch(Exception e)
                        {
                            System.Diagnostics.Trace.TraceError(e.ToString());
                        } // catch

                        if(!string.IsNullOrEmpty(wert))
                        {
                            Font font =  new Font("Arial", 10, FontStyle.Bold);
                            {
                                RenderText text = new RenderText(wert, font, AlignHorzEnum.Right);
                                Rectangle rect = feld.Rectangle(null);
                                int offsetX = 0;
                                // Math.Ceiling gives 792, 792*1440 is 1140480, and integer
                                // division by 96 gives 11880. The multiplication comes first, so
                                // no fraction is lost. Every text moves right by that amount.
                                if(moveX)
                                    offsetX = (int)Math.Ceiling(791.9010620117188) * 1440 / 96;
                                text.X = new Unit(rect.X+offsetX, UnitTypeEnum.World);
                                text.Y = new Unit(rect.Y, UnitTypeEnum.World);
                                text.Width = new Unit(rect.Width, UnitTypeEnum.World);
                                text.Height = new Unit(rect.Height, UnitTypeEnum.World);
                                // The constructor already set Right; this switch sets left
                                // alignment for non-numeric fields. Unlike the print path,
                                // decimals are not split here.
                                switch(feld.InputTyp)
                                {
                                    case FormularInputTypEnum.Zahl_Ohne_Nk:
                                    case FormularInputTypEnum.Zahl_Mit_Nk:
                                    case FormularInputTypEnum.SPECIAL_Zahl_Ohne_Nk:
                                    case FormularInputTypEnum.SPECIAL_Zahl_Mit_Nk:
                                    {
                                        text.Style.TextAlignHorz = AlignHorzEnum.Right;
                                        break;
                                    } // case
                                    default:
                                    {
                                        text.Style.TextAlignHorz = AlignHorzEnum.Left;
                                        break;
                                    } // default
                                } // switch
                            
                                renderGraph.Children.Add(text);
                            } // Font
                        } // if
                    } // if
                } // foreach
            } // using Image            

            return renderGraph;
        } // RenderFormular


        /// <summary>
        /// Overwrites the column of every field on the given sheet; reading Felder loads the fields
        /// if needed.
        /// </summary>
        [System.CLSCompliant(false)]
        public void SetSpalte(ushort sheet, ushort spalte)
        {
            foreach(FormularFeld feld in this.Felder)
            {
                if(feld.Koordinaten.Blatt == sheet)
                    feld.Koordinaten.Spalte = spalte;
            } // foreach
        } // SetSpalte
        
        /// <summary>
        /// Same as above, but for all fields regardless of their sheet.
        /// </summary>
        [System.CLSCompliant(false)]
        public void SetSpalte(ushort spalte)
        {
            foreach(FormularFeld feld in this.Felder)
                feld.Koordinaten.Spalte = spalte;
        } // SetSpalte

    } // class Formular
} // namespace
