/*
 * Builds the tree of positions for a fixed-asset report, where each node holds child positions and
 * accounts and receives its parent link when added through its own Add methods. Values are summed
 * recursively: per period through GetBilanzWerte, and as a full movement record through
 * GetAfaWerte. The Get…Width, GetHeight and GetMaxLevel methods measure this tree for layout,
 * building fonts from the node's styles and the owning AfaAuswertung's Offset. Whether a node's
 * children are visited or the node is treated as a leaf depends on comparing OriginalNummerierung
 * with the Verdichtungsform setting.
 */
using Vallalia.Bilanz.Tools;
using static Vallalia.Rechnungswesen.GliederungCalculator;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Bilanz.Auswertung2.Afa
{
    /// <summary>
    /// A node's value is the sum of its child positions and its accounts. Parent and account owner
    /// links are only set when the Add methods are used. Adding through the list returned by
    /// AfaAuswertungPositionen or AfaAuswertungPositionKonten leaves those links unset.
    /// </summary>
    internal class AfaAuswertungPosition
    {
        String nummerierung; //Position
        String bezeichnung; //Positionsbilanz


        /// <summary>
        /// Used for the numbering and label fonts. GetHeight and GetMaxKontoNumWidth also take its
        /// family and size, in regular weight, for account lines.
        /// </summary>
        AuswertungPositionStyle textStyle;
        /// <summary>
        /// Font style used when measuring the amount strings in GetMaxWerteWidth.
        /// </summary>
        AuswertungPositionStyle wertStyle;

        /// <summary>
        /// Owning report. It supplies the font Offset, the report periods and the settings read by
        /// GetMaxLevel.
        /// </summary>
        readonly AfaAuswertung afaAuswertung;

        readonly List<AfaAuswertungPosition> afaAuswertungPositionen = new List<AfaAuswertungPosition>();
        readonly List<AfaAuswertungPositionKonto> afaAuswertungPositionKonten = new List<AfaAuswertungPositionKonto>();

        /// <summary>
        /// Set by AddAfaAuswertungPosition and cleared by RemoveAfaAuswertungPosition. It stays
        /// null for a node that was never added.
        /// </summary>
        AfaAuswertungPosition parent;

        /// <summary>
        /// Compared with Verdichtungsform to decide whether width and level calculations descend
        /// into the children.
        /// </summary>
        uint originalNummerierung;

        /// <summary>
        /// Counts of blank lines. GetHeight turns each one into the measured height of a "T" in the
        /// text font.
        /// </summary>
        uint leerzeilenVor;
        uint leerzeilenNach;

        public AfaAuswertungPosition(AfaAuswertung afaAuswertung)
        {
            this.afaAuswertung = afaAuswertung;
        }

        /// <summary>
        /// string-Darstellung der hier gehaltenen Nummerierung
        /// </summary>
        public string Nummerierung
        {
            get { return nummerierung; }
            set { nummerierung = value; }
        }


        /// <summary>
        /// Bezeichnung der Position oder Gliederung
        /// </summary>
        public string Bezeichnung
        {
            get { return bezeichnung; }
            set { bezeichnung = value; }
        }

        /// <summary>
        /// Gibt die Bilanzwerte in Inventurform für die hier gehaltene Bilanzposition reskursiv zurück
        /// </summary>
        /// <param name="zr"></param>
        /// <returns></returns>
        public decimal GetBilanzWerte(CalcZeitraum zr)
        {
            // Depth-first sum for one period. A node with no children and no accounts returns 0.
            // Each account must hold a value for zr, because its indexer throws
            // KeyNotFoundException otherwise. Example: children worth 100 and 50 plus one account
            // worth 20 give 170.
            decimal summe = default;
            foreach (AfaAuswertungPosition p in AfaAuswertungPositionen)
                summe += p.GetBilanzWerte(zr);

            foreach (AfaAuswertungPositionKonto k in AfaAuswertungPositionKonten)
                summe += k[zr];

            return summe;
        }

        /// <summary>
        /// Funktion nur zu Kontrollzwecken: Rechnet die Werte nach der rekursiv exe aus
        /// </summary>
        /// <returns></returns>
        public ExtendedAfaKontenwert GetAfaWerte()
        {
            // Starts from an empty value and folds in every child's recursive result, then every
            // account's AfaKontenwert. Each step reassigns retValue to the value returned by
            // AfaAuswertungHelper.Addiere.
            ExtendedAfaKontenwert retValue = new ExtendedAfaKontenwert();
            foreach (AfaAuswertungPosition p in AfaAuswertungPositionen)
            {
                ExtendedAfaKontenwert kw = p.GetAfaWerte();
                retValue = AfaAuswertungHelper.Addiere(retValue, kw);
            }
            foreach (AfaAuswertungPositionKonto k in AfaAuswertungPositionKonten)
            {
                ExtendedAfaKontenwert kw = k.AfaKontenwert;
                retValue = AfaAuswertungHelper.Addiere(retValue, kw);
            }

            return retValue;
        }

        /// <summary>
        /// Der Style der Bezeichnung dieser Position
        /// </summary>
        public AuswertungPositionStyle TextStyle
        {
            get { return textStyle; }
            set { textStyle = value; }
        }

        /// <summary>
        /// Der Style des Betrages dieser Position
        /// </summary>
        public AuswertungPositionStyle WertStyle
        {
            get { return wertStyle; }
            set { wertStyle = value; }
        }


        /// <summary>
        /// die Unterpositionen dieser Position
        /// </summary>
        public List<AfaAuswertungPosition> AfaAuswertungPositionen
        {
            get { return afaAuswertungPositionen; }
        }

        /// <summary>
        /// die Konten dieser Position
        /// </summary>
        public List<AfaAuswertungPositionKonto> AfaAuswertungPositionKonten
        {
            get { return afaAuswertungPositionKonten; }
        }

        /// <summary>
        /// Die Auswertung, die dieses Objekt hält
        /// </summary>
        public AfaAuswertung AfaAuswertung
        {
            get { return afaAuswertung; }
        }

        /// <summary>
        /// Das Elternteil dieses Objektes oder Null
        /// </summary>
        public AfaAuswertungPosition Parent
        {
            get { return parent; }
            internal set { parent = value; }
        }

        /// <summary>
        /// Die int-Darstellung der hier gehaltenen Nummerierung
        /// </summary>
        public uint OriginalNummerierung
        {
            get { return originalNummerierung; }
            set { originalNummerierung = value; }
        }


        /// <summary>
        /// Fügt der Gliederung eine neue Position hinzu
        /// </summary>
        /// <param name="pos">die hinzuzufügende Position</param>
        public void AddAfaAuswertungPosition(AfaAuswertungPosition pos)
        {
            // Parent is set before the node is stored. There is no duplicate check and no
            // detaching from a previous parent, so adding the same node twice lists it twice.
            pos.Parent = this;
            afaAuswertungPositionen.Add(pos);
        }

        /// <summary>
        /// Fügt der Position ein neues Konto hinzu
        /// </summary>
        /// <param name="konto">das hinzuzufügende Konto</param>
        public void AddAfaAuswertungPositionKonto(AfaAuswertungPositionKonto konto)
        {
            konto.AfaAuswertungPosition = this;
            afaAuswertungPositionKonten.Add(konto);
        }


        /// <summary>
        /// entfernt eine Unteroposition aus der Auswertung
        /// </summary>
        /// <param name="pos"></param>
        public void RemoveAfaAuswertungPosition(AfaAuswertungPosition pos)
        {
            // Parent is cleared even when pos is not a child here. List.Remove drops only the
            // first occurrence.
            pos.Parent = null;
            if (afaAuswertungPositionen.Contains(pos))
            {
                afaAuswertungPositionen.Remove(pos);
            }
        }

        /// <summary>
        /// entfernt ein Konto aus der Auswertung
        /// </summary>
        /// <param name="konto">das zu entfernende Konto</param>
        public void RemoveAfaAuswertungPositionKonto(AfaAuswertungPositionKonto konto)
        {
            konto.AfaAuswertungPosition = null;
            if (afaAuswertungPositionKonten.Contains(konto))
            {
                afaAuswertungPositionKonten.Remove(konto);
            }
        }

        /// <summary>
        /// Goes through AddAfaAuswertungPosition so that every added node gets its Parent set.
        /// </summary>
        internal void AddAfaAuswertungPositionRange(IEnumerable<AfaAuswertungPosition> positionen)
        {
            foreach (AfaAuswertungPosition pos in positionen)
                AddAfaAuswertungPosition(pos);
        }

        /// <summary>
        /// Pre-order list of all descendants, not including this node. Example: children B (which
        /// has child C) and D give [B, C, D].
        /// </summary>
        internal List<AfaAuswertungPosition> GetFlatList()
        {
            List<AfaAuswertungPosition> list = new List<AfaAuswertungPosition>();
            foreach (AfaAuswertungPosition apos in afaAuswertungPositionen)
            {
                list.Add(apos);
                list.AddRange(apos.GetFlatList());
            }
            return list;
        }

        /// <summary>
        /// Width of this node's numbering in its text font plus 3. Children are visited only while
        /// OriginalNummerierung is below Verdichtungsform. Example: with Verdichtungsform 3, a node
        /// numbered 2 descends and a node numbered 3 does not.
        /// </summary>
        internal int GetMaxNumWidth(AuswertungsEinstellungen einstellungen)
        {
            int max = 0;
            using (Font nump = AuswertungPositionStyle.FromStyle(TextStyle, afaAuswertung.Offset))
            {
                Size sz = InternalTextRenderer.MeasureText(nummerierung, nump);
                sz.Width += 3;
                if (sz.Width > max)
                {
                    max = sz.Width;
                }
            }

            // The enum is cast to uint so the comparison runs on the numeric level values.
            if (OriginalNummerierung < (uint)einstellungen.Verdichtungsform)
            {
                foreach (AfaAuswertungPosition pos in AfaAuswertungPositionen)
                {
                    int i = pos.GetMaxNumWidth(einstellungen);
                    if (i > max)
                        max = i;
                }
            }

            return max;
        }

        /// <summary>
        /// For a node below Verdichtungsform that has children, the result is the maximum over the
        /// children only, and this node's own amounts are not measured. Otherwise the node is
        /// measured as a leaf, with columns chosen by AnlangespiegelArt.
        /// </summary>
        internal int GetMaxWerteWidth(AuswertungsEinstellungen einstellungen)
        {
            int max = 0;
            if ((OriginalNummerierung < (uint)einstellungen.Verdichtungsform) && (afaAuswertungPositionen.Count > 0))
            {
                foreach (AfaAuswertungPosition pos in AfaAuswertungPositionen)
                {
                    int i = pos.GetMaxWerteWidth(einstellungen);
                    if (i > max)
                        max = i;
                }
            }
            else
            {
                // These two periods are read only in the Anlageverzeichnis and ASNetto branches.
                // An invalid period yields the value 0 there.
                CalcZeitraum zraktuell = afaAuswertung.GetAktuellZeitraum();
                CalcZeitraum zrvj = afaAuswertung.GetVorjahrZeitraum();
                using (Font wertsmfont = AuswertungPositionStyle.FromStyle(this.WertStyle, afaAuswertung.Offset))
                {
                    // The movement record is aggregated once and reused for every column measured
                    // below.
                    ExtendedAfaKontenwert Werte = GetAfaWerte();
                    int max_spaltenbreite = 0;
                    bool first = true;
                    // Every report period is formatted with N2. Only the first period in
                    // Zeitraeume is checked against checkvalue = RbwAlt + Zugang + Zuschreibung -
                    // AbgangRBW - AfaLfd - SAfaLfd + Umbuchung. On a mismatch a "*" is appended,
                    // so the measured width includes the marker. Example: RbwAlt 1000, Zugang 200,
                    // AfaLfd 150 and all others 0 give 1050; a period value of 1050 gets no star.
                    foreach (CalcZeitraum zr in afaAuswertung.Zeitraeume)
                    {
                        decimal d = GetBilanzWerte(zr);
                        String s = d.ToString("N2");
                        if (first)
                        {
                            decimal checkvalue = Werte.RbwAlt + Werte.Zugang + Werte.Zuschreibung - Werte.AbgangRBW - Werte.AfaLfd - Werte.SAfaLfd + Werte.Umbuchung;
                            if (checkvalue != d)
                            {
                                s += "*";
                            }
                            first = false;
                        }
                        int w = InternalTextRenderer.MeasureText(s, wertsmfont).Width;
                        if (w > max_spaltenbreite)
                        {
                            max_spaltenbreite = w;
                        }
                    }
                    // Only in the 7-, 8- and 9-column branch does the widest period string feed
                    // into max. The other branches measure their own current and previous-year
                    // strings instead.
                    if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS9Spaltig
                        || einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS8Spaltig
                        || einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS7Spaltig)
                    {
                        if (max_spaltenbreite > max) max = max_spaltenbreite;

                        //AHK alt
                        int rightTabStop = InternalTextRenderer.MeasureText(Werte.AhkAlt.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        //Zugang:
                        rightTabStop = InternalTextRenderer.MeasureText(Werte.Zugang.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        //Abgang:
                        rightTabStop = InternalTextRenderer.MeasureText(Werte.AbgangAHK.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        //AfaKum:
                        rightTabStop = InternalTextRenderer.MeasureText(Werte.AfaKum.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        //Lfd. AFA
                        rightTabStop = InternalTextRenderer.MeasureText(Werte.AfaLfd.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        // The 8- and 9-column forms add the Umbuchung column, and the 9-column
                        // form also adds Zuschreibung.
                        if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS9Spaltig || einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS8Spaltig)
                        {
                            //zU/AbU
                            rightTabStop = InternalTextRenderer.MeasureText(Werte.Umbuchung.ToString("N2"), wertsmfont).Width;
                            if (rightTabStop > max) max = rightTabStop;

                            if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS9Spaltig)
                            {
                                //ZS
                                rightTabStop = InternalTextRenderer.MeasureText(Werte.Zuschreibung.ToString("N2"), wertsmfont).Width;
                                if (rightTabStop > max) max = rightTabStop;
                            }
                        }

                    }
                    else
                    if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.Anlageverzeichnis)
                    {
                        //AHK alt
                        int rightTabStop = InternalTextRenderer.MeasureText(Werte.AhkAlt.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        // Previous-year value for the Anlageverzeichnis. It falls back to 0 when
                        // that period is not valid.
                        decimal zrvj_value = zrvj.IsValid ? this.GetBilanzWerte(zrvj) : 0m;
                        rightTabStop = InternalTextRenderer.MeasureText(zrvj_value.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        // A positive Umbuchung is shown as part of the additions. Example: Zugang
                        // 200 and Umbuchung 50 measure 250.
                        var zu = Werte.Zugang + (Werte.Umbuchung > 0 ? Werte.Umbuchung : 0);
                        rightTabStop = InternalTextRenderer.MeasureText(zu.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        // A negative Umbuchung is subtracted and so enlarges the disposals.
                        // Example: AbgangAHK 100 and Umbuchung -30 measure 130.
                        var ab = Werte.AbgangAHK - (Werte.Umbuchung < 0 ? Werte.Umbuchung : 0);
                        rightTabStop = InternalTextRenderer.MeasureText(ab.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        rightTabStop = InternalTextRenderer.MeasureText(Werte.Zuschreibung.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        // Cumulative depreciation is measured twice: once with SAfaKum split off,
                        // and once as SAfaKum on its own.
                        rightTabStop = InternalTextRenderer.MeasureText((Werte.AfaKum - Werte.SAfaKum).ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        rightTabStop = InternalTextRenderer.MeasureText(Werte.SAfaKum.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        decimal checkvalue = Werte.RbwAlt + Werte.Zugang + Werte.Zuschreibung - Werte.AbgangRBW - Werte.AfaLfd - Werte.SAfaLfd + Werte.Umbuchung;


                        // The current value is starred when it differs from checkvalue, using the
                        // same formula as the first-period check above. An invalid current period
                        // gives 0, which is still compared.
                        decimal zrktl_value = zraktuell.IsValid ? this.GetBilanzWerte(zraktuell) : 0;
                        String zrkml_strvalue = zrktl_value.ToString("N2");
                        if (zrktl_value != checkvalue) zrkml_strvalue += "*";

                        rightTabStop = InternalTextRenderer.MeasureText(zrkml_strvalue, wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;
                    }

                    else
                    if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.ASNetto)
                    {

                        // The net form measures the previous-year value, Zugang, AbgangAHK, AfaLfd
                        // and the starred current value.
                        decimal zrvj_value = zrvj.IsValid ? this.GetBilanzWerte(zrvj) : 0m;
                        //Bruttowert Vj
                        int rightTabStop = InternalTextRenderer.MeasureText(zrvj_value.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        rightTabStop = InternalTextRenderer.MeasureText(Werte.Zugang.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        rightTabStop = InternalTextRenderer.MeasureText(Werte.AbgangAHK.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        rightTabStop = InternalTextRenderer.MeasureText(Werte.AfaLfd.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        decimal checkvalue = Werte.RbwAlt + Werte.Zugang + Werte.Zuschreibung - Werte.AbgangRBW - Werte.AfaLfd - Werte.SAfaLfd + Werte.Umbuchung;
                        decimal zrktl_value = zraktuell.IsValid ? this.GetBilanzWerte(zraktuell) : 0;
                        String zrkml_strvalue = zrktl_value.ToString("N2");
                        if (zrktl_value != checkvalue) zrkml_strvalue += "*";

                        rightTabStop = InternalTextRenderer.MeasureText(zrkml_strvalue, wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;
                    }
                    else
                    if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.ASBrutto)
                    {
                        //AHK alt
                        int rightTabStop = InternalTextRenderer.MeasureText(Werte.AhkAlt.ToString("N2"), wertsmfont).Width;
                        // The gross form measures the acquisition-cost movements first, then the
                        // depreciation and book-value figures listed in the column block below.
                        if (rightTabStop > max) max = rightTabStop;

                        //Zugang:
                        rightTabStop = InternalTextRenderer.MeasureText(Werte.Zugang.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        //Abgang:
                        rightTabStop = InternalTextRenderer.MeasureText(Werte.AbgangAHK.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        //Umbuchung
                        rightTabStop = InternalTextRenderer.MeasureText(Werte.Umbuchung.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        //AHK neu
                        rightTabStop = InternalTextRenderer.MeasureText(Werte.AhkNeu.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        //zusätzliche Leerstrings für die untergeordneten Spalten:
                        rightTabStop = InternalTextRenderer.MeasureText((Werte.AhkAlt - Werte.RbwAlt).ToString("N2"), wertsmfont).Width;
                        // Differences are measured as their own strings. Example: AhkAlt 5000 and
                        // RbwAlt 3200 give 1,800.00.
                        if (rightTabStop > max) max = rightTabStop;

                        rightTabStop = InternalTextRenderer.MeasureText(Werte.AfaLfd.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        rightTabStop = InternalTextRenderer.MeasureText((Werte.AbgangAHK - Werte.AbgangRBW).ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        rightTabStop = InternalTextRenderer.MeasureText(Werte.Zuschreibung.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        rightTabStop = InternalTextRenderer.MeasureText(Werte.AfaKum.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        rightTabStop = InternalTextRenderer.MeasureText(Werte.RbwAlt.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        rightTabStop = InternalTextRenderer.MeasureText(Werte.RbwNeu.ToString("N2"), wertsmfont).Width;
                        if (rightTabStop > max) max = rightTabStop;

                        /* Die Spalten:
                        AHK ALT
                        Zugang
                        Umbuchung
                        Abgang
                        AHK NEU
                        ########
                        Af&Sonst. AfA seit
                        Af&Sonst. AfA
                        Abgang
                        Zuschr. des Gj.
                        Auf&Sonst. AfA Gesamt
                        RBW ALT
                        RBW NEU
                            
                            
                            */

                    }

                }

            }
            // Starts at 0, so a node below Verdichtungsform whose children all measure 0 also
            // returns 0.
            return max;

        }

        /// <summary>
        /// Copies the numbering level, label, styles and blank-line counts from a balance-sheet
        /// position. Children, accounts and the Nummerierung string are not copied, so Nummerierung
        /// stays null until the caller assigns it.
        /// </summary>
        internal static AfaAuswertungPosition PositionFromBilanzPosition(AuswertungsEinstellungen auswertungsEinstellungen, AfaAuswertung afaAuswertung, BilanzAuswertungPosition bilpos)
        {
            AfaAuswertungPosition retValue = new AfaAuswertungPosition(afaAuswertung);
            // The source numbering is cast to uint for the Verdichtungsform comparisons.
            retValue.OriginalNummerierung = (uint)bilpos.OriginalNummerierung;
            retValue.Bezeichnung = bilpos.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez);
            retValue.TextStyle = bilpos.TextStyle;
            retValue.WertStyle = bilpos.WertStyle;
            retValue.LeerzeilenNach = bilpos.LeerzeilenNach;
            retValue.LeerzeilenVor = bilpos.LeerzeilenVor;
            return retValue;
        }

        /// <summary>
        /// Leerzeilen vor der Zeile
        /// </summary>
        public uint LeerzeilenVor
        {
            get { return leerzeilenVor; }
            set { leerzeilenVor = value; }
        }


        /// <summary>
        /// Leerzeilen nac der Zeile
        /// </summary>
        public uint LeerzeilenNach
        {
            get { return leerzeilenNach; }
            set { leerzeilenNach = value; }
        }


        /// <summary>
        /// Height of this node's own rows only; children are not included. Blank lines before and
        /// after count as multiples of the "T" line height. The label is measured wrapped to
        /// proposedSize. Example: one blank line before and one after, line height 15, and a
        /// one-line label of 15 give 45.
        /// </summary>
        internal int GetHeight(Size proposedSize, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            double h = 0;
            double textH, kontoH;
            textH = kontoH = 0;

            //Positionsbezeichnung:
            String bezeichnung = string.IsNullOrEmpty(Bezeichnung) ? "T" : Bezeichnung;

            //Positionsbezeichnung messen:		
            using (Font textstyle = AuswertungPositionStyle.FromStyle(this.TextStyle, afaAuswertung.Offset))
            {
                // Height of one line in the text font, used as the unit for blank lines.
                double hszeile = InternalTextRenderer.MeasureTextD("T", textstyle).Height;
                h += (LeerzeilenVor * hszeile);

                // An empty label is measured as "T", so it still reserves one line.
                textH = InternalTextRenderer.MeasureText(
                    bezeichnung,
                    textstyle,
                    proposedSize,
                    TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak).Height;
                h += (LeerzeilenNach * hszeile);
            }
            if (afaAuswertungPositionKonten.Count > 0)
            {

                //Konten messen:
                using (Font kontostyle = AuswertungPositionStyle.FromStyle(
                    new AuswertungPositionStyle(this.TextStyle.FamilyName, this.TextStyle.Size, FontStyle.Regular),
                    afaAuswertung.Offset))
                {

                    // Line height in the regular-weight account font, used for the optional blank
                    // line and for the extra spacing added below.
                    double hszeile = InternalTextRenderer.MeasureTextD("T", kontostyle).Height;
                    if (auswertungsEinstellungen.LeerzeilenVorKonten)
                    {
                        kontoH += hszeile;
                    }

                    foreach (AfaAuswertungPositionKonto kto in afaAuswertungPositionKonten)
                    {
                        String kontoString;
                        // Each account line holds its number and label when KontoNummerAnzeigen is
                        // set, otherwise the label alone, wrapped like the position label.
                        if (auswertungsEinstellungen.KontoNummerAnzeigen)
                            kontoString = kto.KontoNummer + " " + kto.KontoBezeichnung;

                        else kontoString = kto.KontoBezeichnung;

                        kontoH += InternalTextRenderer.MeasureText(
                            kontoString,
                            kontostyle,
                            proposedSize,
                            TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak).Height;

                    }
                    // Two extra line heights are added only when there is more than one account.
                    if (afaAuswertungPositionKonten.Count > 1) kontoH += hszeile * 2;

                }
            }

            // Fractional heights are summed first and rounded once, so small remainders add up
            // before rounding. Example: 29.2 + 15.4 + 30.6 gives 75.
            return (int)Math.Round(h + textH + kontoH);
        }

        /// <summary>
        /// Widest account number in the regular-weight account font. It recurses into all children
        /// without the Verdichtungsform check that GetMaxNumWidth applies.
        /// </summary>
        internal int GetMaxKontoNumWidth()
        {
            int max = 0;
            using (Font kontonum = AuswertungPositionStyle.FromStyle(
                                    new AuswertungPositionStyle(this.TextStyle.FamilyName, this.TextStyle.Size, FontStyle.Regular),
                                    afaAuswertung.Offset))
            {
                foreach (AfaAuswertungPositionKonto k in AfaAuswertungPositionKonten)
                {
                    Size sz = InternalTextRenderer.MeasureText(k.KontoNummer, kontonum);
                    if (sz.Width > max)
                    {
                        max = sz.Width;
                    }
                }
            }

            foreach (AfaAuswertungPosition pos in AfaAuswertungPositionen)
            {
                int i = pos.GetMaxKontoNumWidth();
                if (i > max)
                    max = i;
            }

            return max;
        }

        /// <summary>
        /// Returns the deepest level reached, stopping at nodes numbered above Verdichtungsform, so
        /// a node equal to it is still counted and descended. Example: Verdichtungsform 2, a call
        /// with level 0 on a node numbered 1 whose only child is numbered 2 with no children gives
        /// 2. If that child were numbered 3 instead, the result would be 1.
        /// </summary>
        internal int GetMaxLevel(int level)
        {
            if (OriginalNummerierung > (uint)afaAuswertung.Einstellungen.Verdichtungsform) return level;
            int max_level = level + 1;
            foreach (AfaAuswertungPosition pos in afaAuswertungPositionen)
            {
                int i = pos.GetMaxLevel(level + 1);
                if (i > max_level) max_level = i;
            }

            return max_level;
        }

    }
}
